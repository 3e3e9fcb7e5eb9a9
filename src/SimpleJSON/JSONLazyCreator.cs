/*
 * What a read of a missing key or index returns. It reads as empty (Value "", AsInt 0, further
 * reads give more lazy creators), and the first write through it creates the node in its parent:
 * node["a"]["b"] = "x" makes a JSONClass under "a" holding "b", node["a"][0] = "x" makes a
 * JSONArray, and node["a"].Value = "x" or .AsInt = 5 makes a JSONData.
 */
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// The node the created value goes into (a container or another lazy creator).
        /// </summary>
        private JSONNode m_Node;
        /// <summary>
        /// The key under which it goes; null to append (array reads).
        /// </summary>
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
            m_Key = null;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (m_Key == null)
                m_Node.Add(aVal);
            else
                m_Node[m_Key] = aVal;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                JSONArray tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                JSONClass tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // A keyed add creates an object, a keyless one (an append) an array.
            if (string.IsNullOrEmpty(aKey))
            {
                JSONArray tmp = new JSONArray();
                tmp.Add(aItem);
                Set(tmp);
            }
            else
            {
                JSONClass tmp = new JSONClass();
                tmp.Add(aKey, aItem);
                Set(tmp);
            }
        }

        protected internal override void SetData(string aData, bool aQuoted)
        {
            Set(new JSONData(aData, aQuoted));
        }

        public override string ToString()
        {
            return "";
        }

        public override string ToString(string aPrefix)
        {
            return "";
        }
    }
}
