// Stands in for Sfs2X.Entities.Data.SFSObject, SmartFox's typed key/value data object.
using System;
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Entities.Data
{
    public class SFSObject
    {
        // Each value keeps the type it was put with, so a get of another type fails as on the wire.
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Only these five types have typed puts; the library also stores longs, arrays and nested
        /// objects, which here only PutRaw can insert.
        /// </summary>
        public void PutUtfString(string key, string value) { values[key] = value; }
        public void PutInt(string key, int value) { values[key] = value; }
        public void PutFloat(string key, float value) { values[key] = value; }
        public void PutDouble(string key, double value) { values[key] = value; }
        public void PutBool(string key, bool value) { values[key] = value; }

        public string GetUtfString(string key) { return Get<string>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public float GetFloat(string key) { return Get<float>(key); }
        public double GetDouble(string key) { return Get<double>(key); }
        public bool GetBool(string key) { return Get<bool>(key); }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public string[] GetKeys()
        {
            return new List<string>(values.Keys).ToArray();
        }

        public string GetDump()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (var pair in values)
            {
                if (sb.Length > 1)
                {
                    sb.Append(", ");
                }
                object v = pair.Value is SFSObject o ? o.GetDump() : pair.Value;
                sb.Append(pair.Key).Append(" (").Append(pair.Value.GetType().Name).Append("): ").Append(v);
            }
            return sb.Append("}").ToString();
        }

        public override string ToString()
        {
            return GetDump();
        }

        T Get<T>(string key)
        {
            object value;
            if (!values.TryGetValue(key, out value))
            {
                return default(T);
            }
            if (!(value is T))
            {
                throw new InvalidCastException("SFSObject key '" + key + "' holds " + value.GetType().Name + ", not " + typeof(T).Name);
            }
            return (T)value;
        }

        internal object GetRaw(string key)
        {
            return values[key];
        }

        internal void PutRaw(string key, object value)
        {
            values[key] = value;
        }
    }
}
