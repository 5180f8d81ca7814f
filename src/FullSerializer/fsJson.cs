using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FullSerializer {
    /// <summary>
    /// Small JSON helper over Newtonsoft.Json that writes what Unity would serialize: fields that
    /// are public or carry [SerializeField], never properties or [NonSerialized] fields.
    /// </summary>
    public static class fsJson {
        #region Settings
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
            ContractResolver = new fsFieldResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        private class fsFieldResolver : DefaultContractResolver {
            protected override List<MemberInfo> GetSerializableMembers(Type _type) {
                var members = new List<MemberInfo>();
                // Walks the base types as well, since private fields of a base are not returned
                // through the derived type.
                for (var type = _type; type != null && type != typeof(object); type = type.BaseType) {
                    members.InsertRange(0, type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo _member, MemberSerialization _memberSerialization) {
                var property = base.CreateProperty(_member, _memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
        #endregion

        #region Public
        public static string Serialize(object _value, bool _pretty) {
            return JsonConvert.SerializeObject(_value, _pretty ? Formatting.Indented : Formatting.None, settings);
        }

        /// <summary>
        /// Returns default (null for classes) when the text is empty or not valid JSON for T.
        /// </summary>
        public static T Deserialize<T>(string _json) {
            try {
                return string.IsNullOrWhiteSpace(_json) ? default : JsonConvert.DeserializeObject<T>(_json, settings);
            }
            catch (JsonException _e) {
                Debug.LogWarning("fsJson: " + _e.Message);
                return default;
            }
        }
        #endregion
    }
}
