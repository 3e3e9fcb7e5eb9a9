/*
 * The leaf node of a JSON tree. It keeps its text and whether that text is a quoted string or a
 * bare literal (a number, true, false or null), so both ToString forms write it back as it was
 * read. Parse makes one for every string, number and literal it meets.
 */
using System.Globalization;
using System.IO;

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

        public JSONData(string aData) : this(aData, true) { }
        public JSONData(int aData) : this(aData.ToString(CultureInfo.InvariantCulture), false) { }
        public JSONData(double aData) : this(aData.ToString("R", CultureInfo.InvariantCulture), false) { }
        public JSONData(bool aData) : this(aData ? "true" : "false", false) { }

        internal JSONData(string aData, bool aQuoted)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string Value
        {
            get { return m_Data; }
        }

        protected internal override void SetData(string aData, bool aQuoted)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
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

        public override void Serialize(BinaryWriter aWriter)
        {
            int i;
            double d;
            // Strings keep their text; literals are written as their typed value.
            if (m_Data == null)
            {
                aWriter.Write((byte)JSONBinaryTag.NullValue);
            }
            else if (m_Quoted)
            {
                aWriter.Write((byte)JSONBinaryTag.Value);
                aWriter.Write(m_Data);
            }
            else if (m_Data == "true" || m_Data == "false")
            {
                aWriter.Write((byte)JSONBinaryTag.BoolValue);
                aWriter.Write(m_Data == "true");
            }
            else if (int.TryParse(m_Data, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                aWriter.Write((byte)JSONBinaryTag.IntValue);
                aWriter.Write(i);
            }
            else
            {
                double.TryParse(m_Data, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                aWriter.Write((byte)JSONBinaryTag.DoubleValue);
                aWriter.Write(d);
            }
        }
    }
}
