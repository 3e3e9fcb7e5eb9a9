/*
 * Holds the two container kinds of a JSON tree: JSONArray keeps children in a list and JSONClass
 * keeps them in a string-keyed dictionary, and both derive from JSONNode so the indexers, Add,
 * Remove and Childs work on either. Reads of a missing position or key return a new
 * JSONLazyCreator instead of throwing, while writes past the end of an array append. Output comes
 * as a compact string, as an indented string whose prefix grows by three spaces per level, or as
 * binary data (a tag byte, a count, then the children written recursively). JSON.Parse forwards
 * text to JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// Ordered JSON array; keys are ignored everywhere, so string-keyed writes and Add simply
    /// append.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable
    {
        /// <summary>
        /// Backing list; its order is the output order for both ToString forms and for Serialize.
        /// </summary>
        private List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray() { }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range reads, negative indexes included, return a new JSONLazyCreator tied
                // to this array instead of throwing.
                if(aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // Any index outside 0..Count-1 appends instead of failing: with 2 items, setting
                // [5] or [-1] puts the value at position 2.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                // Arrays have no keys, so every string lookup yields a new JSONLazyCreator, even
                // for a key that was just written.
                return new JSONLazyCreator(this);
            }
            set
            {
                // The key is discarded and the value appended.
                m_List.Add(value);
            }
        }

        public override int Count
        {
            get
            {
                return m_List.Count;
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            // Returns null for a bad index, otherwise the removed node; later items shift down by
            // one.
            if(aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            // Returns aNode whether or not it was in the list.
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        } 
        /// <summary>
        /// Lets foreach walk the array directly, yielding the same nodes as Childs.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // "[ " is 2 characters long, so a separator is added only after the first element
                // has been written.
                if(tmp.Length > 2)
                    tmp+=", ";
                tmp += N.ToString();
            }
            tmp+=" ]";
            return tmp;
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if(tmp.Length > 3)
                    tmp+=", ";
                // Each element goes on its own line, indented three spaces past aPrefix, and the
                // closing bracket returns to aPrefix.
                tmp += "\n" + aPrefix+"   ";
                tmp+=N.ToString(aPrefix+"   ");
            }
            tmp+= "\n" + aPrefix + "]";
            return tmp;
        }
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // Layout: tag byte, Int32 element count, then each child's own serialization in list
            // order.
            aWriter.Write(m_List.Count);
            for(int i = 0; i < m_List.Count; i++)
                m_List[i].Serialize(aWriter);
        }
    } // End of JSONArray

    /// <summary>
    /// JSON object backed by a dictionary; writing to an existing key replaces its value, so keys
    /// stay unique.
    /// </summary>
    public class JSONClass : JSONNode, IEnumerable
    {
        private Dictionary<string,JSONNode> m_Dict = new Dictionary<string,JSONNode>();

        public JSONClass() { }
        public override JSONNode this[string aKey]
        {
            get 
            {
                // A missing key gives a JSONLazyCreator that carries the key.
                if(m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }
        public override JSONNode this[int aIndex] 
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                // Positional access walks the dictionary with ElementAt, so it costs O(n) per call
                // and follows the dictionary's enumeration order; out of range gives null on read
                // and is ignored on write.
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // A null or empty key stores the item under a new GUID string so it is kept, not
            // rejected; any other key replaces or inserts.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            // Returns the removed node, or null when the key is absent.
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // First throws when no entry holds aNode, and the catch turns that into a null
                // return; only the first matching entry is removed.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach(KeyValuePair<string,JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }
        public IEnumerator GetEnumerator()
        {
            // Unlike Childs, this yields KeyValuePair entries, so foreach sees both keys and
            // values.
            foreach(KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString()
        {
            string tmp = "{";
            foreach (KeyValuePair<string,JSONNode> N in m_Dict)
            {
                if(tmp.Length > 2)
                    tmp+=", ";
                // Keys go through Escape; values write themselves with their own ToString.
                tmp += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
            }
            tmp+="}";
            return tmp;
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "{ ";
            foreach (KeyValuePair<string,JSONNode> N in m_Dict)
            {
                if(tmp.Length > 3)
                    tmp+=", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            tmp+= "\n" + aPrefix + "}";
            return tmp;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            // Layout: tag byte, Int32 entry count, then for each entry the key as a
            // length-prefixed BinaryWriter string followed by the value's serialization.
            aWriter.Write(m_Dict.Count);
            foreach(string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    } // End of JSONClass

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
