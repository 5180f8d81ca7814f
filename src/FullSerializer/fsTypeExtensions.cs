/*
 * Builds C#-style names for Type objects, including nested and generic types, plus thin wrappers
 * over Type's interface, abstract and generic flags. The overloads chain: the flagless one calls
 * the namespace overload with false, and the three-argument one post-processes its result.
 */
using System;
using System.Linq;

namespace FullSerializer
{
    public static class fsTypeExtensions
    {
        public static string CSharpName(this Type type)
        {
            return CSharpName(type, false);
        }

        public static string CSharpName(this Type type, bool includeNamespace, bool ensureSafeDeclarationName)
        {
            string result = CSharpName(type, includeNamespace);

            if (ensureSafeDeclarationName)
            {
                // For example, List<int> becomes List_int_, usable as an identifier.
                result = result.Replace('>', '_')
                    .Replace('<', '_')
                    .Replace('.', '_')
                    .Replace(',', '_');
            }

            return result;
        }

        public static string CSharpName(this Type type, bool includeNamespace)
        {
            // Only these six types get C# keyword aliases; others such as long keep the reflected
            // name Int64.
            if (type == typeof (void))
                return "void";
            if (type == typeof (int))
                return "int";
            if (type == typeof (float))
                return "float";
            if (type == typeof (bool))
                return "bool";
            if (type == typeof (double))
                return "double";
            if (type == typeof (string))
                return "string";

            if (type.IsGenericParameter)
                return type.ToString();

            string name = "";
            var genericArgs = type.GetGenericArguments().AsEnumerable();
            if (type.IsNested)
            {
                // The outer type is named without namespace, and reflection repeats its generic
                // arguments on the nested type, so they are skipped to avoid listing them twice.
                name += type.DeclaringType.CSharpName() + ".";
                if (type.DeclaringType.GetGenericArguments().Length > 0)
                    genericArgs = genericArgs.Skip(type.DeclaringType.GetGenericArguments().Length);
            }

            if (genericArgs.Any() == false)
                name += type.Name;
            else
            {
                // Dictionary`2 loses its arity suffix, giving Dictionary<string,int> with no space
                // after the comma.
                int trimIndex = type.Name.IndexOf('`');
                if (trimIndex > 0)
                    name += type.Name.Substring(0, trimIndex);

                name += "<" + string.Join(",", genericArgs.Select(t => CSharpName(t, includeNamespace)).ToArray()) + ">";
            }

            // The namespace is added once at the front, so Ns.Outer.Inner keeps inner parts
            // unprefixed.
            if (includeNamespace && type.Namespace != null)
                name = type.Namespace + "." + name;

            return name;
        }

        public static bool IsInterface(this Type type)
        {
            return type.IsInterface;
        }

        public static bool IsAbstract(this Type type)
        {
            return type.IsAbstract;
        }

        public static bool IsGenericType(this Type type)
        {
            return type.IsGenericType;
        }
    }
}
