/*
 * What a read of a missing key or index returns. It reads as empty (Value "", AsInt 0, further
 * reads give more lazy creators).
 */
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// The node that was read (a container or another lazy creator).
        /// </summary>
        private JSONNode m_Node;
        /// <summary>
        /// The key that was read; null for an index.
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

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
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
