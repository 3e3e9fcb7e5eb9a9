// Stands in for UnityEngine.JsonUtility: JSON to and from an object's public fields
// (System.Text.Json; properties and [NonSerialized] fields are left out, key names match exactly).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = MakeOptions();

        static JsonSerializerOptions MakeOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                TypeInfoResolver = resolver
            };
        }

        /// <summary>
        /// Private fields marked [SerializeField] never appear here, since IncludeFields adds
        /// public fields only; Unity's JsonUtility reads and writes them.
        /// </summary>
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo field = info.Properties[i].AttributeProvider as FieldInfo;
                if (field == null || (field.Attributes & FieldAttributes.NotSerialized) != 0)
                {
                    info.Properties.RemoveAt(i);
                }
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>
        /// Empty text gives a fresh object with default fields; text that is not JSON throws
        /// ArgumentException.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
            }
            try
            {
                // Top-level arrays and primitive types deserialize here, whereas Unity's
                // JsonUtility accepts only an object (a class or struct) at the top.
                return JsonSerializer.Deserialize(json, type, compact);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), compact);
        }
    }
}
