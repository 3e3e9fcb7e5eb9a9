/*
 * The leaf node of a JSON tree. It keeps its text and whether that text is a quoted string or a
 * bare literal (a number, true, false or null), so both ToString forms write it back as it was
 * read. Parse makes one for every string, number and literal it meets.
 */
namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        /// <summary>
        /// The text; null only for the JSON literal null.
        /// </summary>
        private string m_Data;
        /// <summary>
        /// True for a string, false for a number or literal.
        /// </summary>
        private bool m_Quoted;

        internal JSONData(string aData, bool aQuoted)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string Value
        {
            get { return m_Data; }
        }

        public override string ToString()
        {
            if (m_Data == null)
                return "null";
            if (m_Quoted)
                return "\"" + Escape(m_Data) + "\"";
            return m_Data;
        }

        public override string ToString(string aPrefix)
        {
            return ToString();
        }
    }
}
