// Stand-in for Unity's JsonUtility (UnityEngine): fills the serialized fields (public and
// [SerializeField] ones) by their exact names, leaves missing ones at their defaults and never
// touches properties. Newtonsoft.Json does the parsing.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
    public static class JsonUtility {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json) {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>Invalid JSON (or a value of the wrong kind) throws ArgumentException, as in Unity.</summary>
        public static object FromJson(string json, Type type) {
            if (string.IsNullOrWhiteSpace(json)) {
                throw new ArgumentException("JSON parse error: The document is empty.");
            }
            try {
                return JsonConvert.DeserializeObject(json, type, settings);
            } catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is OverflowException) {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private class FieldResolver : DefaultContractResolver {
            private readonly FieldReader reader = new FieldReader();

            protected override JsonObjectContract CreateObjectContract(Type objectType) {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (objectType != typeof(object)) {
                    contract.Converter = reader;
                }
                return contract;
            }
        }

        private class FieldReader : JsonConverter {
            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType) {
                return true;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
                if (reader.TokenType == JsonToken.Null) {
                    return null;
                }
                JObject json = JObject.Load(reader);
                // A type derived from MonoBehaviour is created here as well, with no GameObject
                // behind it; Unity's FromJson throws ArgumentException for such types and asks for
                // FromJsonOverwrite instead.
                object result = Activator.CreateInstance(objectType, true);
                foreach (FieldInfo field in Cloner.SerializedFields(objectType)) {
                    JToken value;
                    if (json.TryGetValue(field.Name, out value) && !(value.Type == JTokenType.Null && field.FieldType.IsValueType)) {
                        field.SetValue(result, value.ToObject(field.FieldType, serializer));
                    }
                }
                return result;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
                throw new NotSupportedException();
            }
        }
    }
}
