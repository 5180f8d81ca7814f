// Stand-in for Unity's serialization as Instantiate and AddComponent use it: which fields are serialized, how they are copied (plain replacement for the engine; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // the serializable flags are what Unity reads too

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly s_stubs = typeof(Object).Assembly;

        // A new instance with the field initialisers run (parameterless constructor, private too).
        internal static object NewInstanceOf(Type _t)
        {
            if (_t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(_t, true);
            return RuntimeHelpers.GetUninitializedObject(_t);
        }
        internal static Object NewInstance(Type _t) => (Object)NewInstanceOf(_t);

        // Serialized fields of a type: Unity's rules for the game's types (public or [SerializeField], not [NonSerialized], not readonly,
        // of a serializable type); in the stand-in's own engine and plug-in types private fields and dictionaries count too.
        internal static FieldInfo[] Fields(Type _t)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(_t, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type t = _t; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(fi)) list.Add(fi);
                return s_fields[_t] = list.ToArray();
            }
        }
        private static bool IsSerialized(FieldInfo _f)
        {
            if ((_f.Attributes & FieldAttributes.NotSerialized) != 0 || _f.IsLiteral || _f.IsInitOnly || typeof(Delegate).IsAssignableFrom(_f.FieldType)) return false;
            bool stub = _f.DeclaringType.Assembly == s_stubs;
            if (!stub && !_f.IsPublic && _f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(_f.FieldType, 0, stub);
        }
        private static bool IsSerializableType(Type _t, int _depth, bool _stub)
        {
            if (_t.IsPrimitive || _t.IsEnum || _t == typeof(string) || typeof(Object).IsAssignableFrom(_t)) return true;
            if (_t.IsArray) return _t.GetArrayRank() == 1 && (_stub || _depth == 0) && IsSerializableType(_t.GetElementType(), _depth + 1, _stub);
            Type g = _t.IsGenericType ? _t.GetGenericTypeDefinition() : null;
            if (g == typeof(List<>)) return (_stub || _depth == 0) && IsSerializableType(_t.GetGenericArguments()[0], _depth + 1, _stub);
            if (g == typeof(Dictionary<,>)) return _stub && Array.TrueForAll(_t.GetGenericArguments(), a => IsSerializableType(a, _depth + 1, _stub));
            if (_t.IsValueType && (_stub || _t.Assembly == s_stubs)) return true;
            if (_t.IsAbstract || _t.IsInterface || _t.Namespace?.StartsWith("System") == true) return false;
            return Ser(_t) && !_t.IsGenericTypeDefinition;
        }

        private static bool Ser(Type _t) => (_t.Attributes & TypeAttributes.Serializable) != 0;

        internal static void CopyFields(object _src, object _dst, Dictionary<Object, Object> _map, int _depth = 0)
        {
            foreach (var f in Fields(_src.GetType())) f.SetValue(_dst, CopyValue(f.GetValue(_src), _map, _depth));
        }

        // Values by copy: lists, arrays, dictionaries and serializable classes deep; Unity objects re-pointed into the clone when mapped.
        internal static object CopyValue(object _v, Dictionary<Object, Object> _map, int _depth)
        {
            switch (_v)
            {
                // A null string or null serializable-class field stays null in the copy. Unity's
                // Instantiate gives an empty string or a new default instance there, because its
                // serializer does not keep null for those.
                case null: return null;
                case Object o: return _map.TryGetValue(o, out var m) ? m : o;
                case string _: return _v;
                case Array a:
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), _map, _depth + 1), i);
                    return na;
                }
                case IDictionary d:
                {
                    var nd = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = CopyValue(e.Value, _map, _depth + 1);
                    return nd;
                }
                case IList l when _v.GetType().IsGenericType && _v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                {
                    var nl = (IList)Activator.CreateInstance(_v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, _map, _depth + 1));
                    return nl;
                }
            }
            // The copy is rebuilt from the value's runtime type, so a derived instance stays
            // derived. Unity's serializer, without [SerializeReference], rebuilds the field as its
            // declared type, so the clone would get only the base part.
            Type t = _v.GetType();
            if (t.IsValueType || _depth > 10 || !Ser(t) || t.Namespace?.StartsWith("System") == true) return _v;
            object n = NewInstanceOf(t);
            CopyFields(_v, n, _map, _depth + 1);
            return n;
        }

        // Fields Unity's serializer would never leave null on a new component or asset: strings, lists, arrays, serializable classes.
        internal static void FillDefaults(object _o, int _depth)
        {
            if (_depth > 7) return;
            foreach (var f in Fields(_o.GetType()))
            {
                if (f.GetValue(_o) != null || f.DeclaringType.Assembly == s_stubs) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && Ser(t) && t.Namespace?.StartsWith("System") != true)
                {
                    v = NewInstanceOf(t);
                    FillDefaults(v, _depth + 1);
                }
                if (v != null) f.SetValue(_o, v);
            }
        }
    }
}
