/*
 * The base of every JSON tree node. JSONArray and JSONClass override the indexers, Add, Remove,
 * Childs, Count, both ToString forms and Serialize; JSONData holds strings, numbers and literals;
 * JSONLazyCreator stands for a missing key or index. The base gives the defaults for nodes that
 * are not containers, Value and the AsInt and AsDouble readings, Escape for string output, and
 * Parse, a full JSON text parser (objects, arrays, strings with escapes, numbers, true, false,
 * null).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// Reading any index of a node that does not override this gives a JSONLazyCreator pointing
        /// back at this node, so a chained read such as node[0]["x"] never returns null; writing is
        /// dropped.
        /// </summary>
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { }
        }

        /// <summary>
        /// The same as the int indexer, except that the lazy creator also keeps aKey.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { }
        }

        /// <summary>
        /// Nodes without children report 0.
        /// </summary>
        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem) { }

        /// <summary>
        /// Passes "" as the key, so on a node that does not override Add(string, JSONNode) the item
        /// is silently not stored.
        /// </summary>
        public void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        /// <summary>
        /// Removing by key from a node that is not a container finds nothing and gives null.
        /// </summary>
        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        /// <summary>
        /// Removing by index gives null here for the same reason.
        /// </summary>
        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        /// <summary>
        /// Gives aNode back unchanged, so the caller cannot tell from the result whether anything
        /// was removed.
        /// </summary>
        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        /// <summary>
        /// An iterator that yields nothing, so a foreach over a value or a missing node runs zero
        /// times.
        /// </summary>
        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        /// <summary>
        /// The text of a value node; "" for containers and missing nodes, null for a JSON null.
        /// </summary>
        public virtual string Value
        {
            get { return ""; }
        }

        /// <summary>
        /// Reads the integer form first and falls back to AsDouble only when that fails.
        /// </summary>
        public int AsInt
        {
            get
            {
                int v;
                // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
                // decimal point, and InvariantCulture keeps the result the same under every device
                // language; "42" gives 42 here.
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    return v;
                // "3.9" fails the integer parse, gets 3.9 from AsDouble and is truncated toward
                // zero to 3; "-3.9" becomes -3; text that is not a number, "" and a JSON null give
                // 0.
                return (int)AsDouble;
            }
        }

        public double AsDouble
        {
            get
            {
                double v;
                // NumberStyles.Float accepts a decimal point and an exponent but no thousands
                // separators, so "1e3" gives 1000 and "1,000" fails.
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                // Containers, missing nodes, true, false and a JSON null (Value null) all end up
                // here as 0.
                return 0.0;
            }
        }

        /// <summary>
        /// Compact form.
        /// </summary>
        public override string ToString()
        {
            // Nodes that do not override this print as nothing.
            return "";
        }

        /// <summary>
        /// Indented form: children on their own lines, three spaces deeper than aPrefix.
        /// </summary>
        public virtual string ToString(string aPrefix)
        {
            // Nodes without children have no indentation to add, so they fall back to the compact
            // form.
            return ToString();
        }

        /// <summary>
        /// Writes nothing for a node that does not override it; JSONData and JSONLazyCreator do
        /// not.
        /// </summary>
        public virtual void Serialize(BinaryWriter aWriter) { }

        /// <summary>
        /// Escapes a text for the inside of a JSON string literal.
        /// </summary>
        public static string Escape(string aText)
        {
            // A null text gives "", not "null"; JSONData checks for null itself before calling
            // this, and the caller adds the surrounding quotes.
            if (aText == null)
                return "";
            // Length + 2 is only the starting capacity; escapes make the builder grow as needed.
            StringBuilder sb = new StringBuilder(aText.Length + 2);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses a JSON text; throws FormatException with the position when it is not valid JSON.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            // The whole text must be exactly one value: leading and trailing whitespace is
            // allowed, anything else after the value is not.
            if (aJSON == null)
                throw new ArgumentNullException("aJSON");
            int pos = 0;
            JSONNode result = ParseValue(aJSON, ref pos);
            SkipSpace(aJSON, ref pos);
            // In "1 2", the number ends at 1 and SkipSpace stops at 2, so this throws at position
            // 2.
            if (pos < aJSON.Length)
                throw Error(pos, "unexpected text after the value");
            return result;
        }

        /// <summary>
        /// Chooses the kind of value by its first character that is not whitespace; each branch
        /// leaves pos just past the value it read.
        /// </summary>
        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length)
                throw Error(pos, "a value expected");
            // The caller's check guarantees pos is inside the text here.
            char c = s[pos];
            if (c == '{')
                return ParseObject(s, ref pos);
            if (c == '[')
                return ParseArray(s, ref pos);
            if (c == '"')
                return new JSONData(ParseString(s, ref pos), true);
            // A value may start only with '-' or a digit, so "+1" and ".5" reach the final error.
            if (c == '-' || (c >= '0' && c <= '9'))
                return new JSONData(ParseNumber(s, ref pos), false);
            // The literals are matched case-sensitively, so "True" is an error. Only the prefix is
            // checked: "truex" reads as true, and the extra 'x' then fails in the caller.
            if (Match(s, ref pos, "true"))
                return new JSONData("true", false);
            if (Match(s, ref pos, "false"))
                return new JSONData("false", false);
            // Its Value is null, which both ToString forms print as null.
            if (Match(s, ref pos, "null"))
                return new JSONData(null, false);
            // The position reported is that of the offending character.
            throw Error(pos, "unexpected character '" + c + "'");
        }

        /// <summary>
        /// Entered with pos on the '{'.
        /// </summary>
        private static JSONNode ParseObject(string s, ref int pos)
        {
            JSONClass obj = new JSONClass();
            pos++;
            SkipSpace(s, ref pos);
            // An empty object is taken only right after '{'; from then on each member must be a
            // key, ':', a value and then ',' or '}'.
            if (pos < s.Length && s[pos] == '}')
            {
                pos++;
                return obj;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                // Also catches a trailing comma: in {"a":1,} the character after the comma is '}',
                // not a key.
                if (pos >= s.Length || s[pos] != '"')
                    throw Error(pos, "a key string expected");
                string key = ParseString(s, ref pos);
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != ':')
                    throw Error(pos, "':' expected");
                pos++;
                // The indexer, not Add: Add would store an empty key under a GUID.
                obj[key] = ParseValue(s, ref pos);
                SkipSpace(s, ref pos);
                // A comma loops back for another member, and '}' ends the object; anything else,
                // including the end of the text, is an error.
                if (pos < s.Length && s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (pos < s.Length && s[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                throw Error(pos, "',' or '}' expected");
            }
        }

        /// <summary>
        /// Entered with pos on the '['; it mirrors ParseObject but has no keys.
        /// </summary>
        private static JSONNode ParseArray(string s, ref int pos)
        {
            JSONArray arr = new JSONArray();
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == ']')
            {
                pos++;
                return arr;
            }
            while (true)
            {
                // Goes through Add(JSONNode), which passes an empty key. A trailing comma as in
                // [1,] reaches ParseValue at ']' and fails there as an unexpected character.
                arr.Add(ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (pos < s.Length && s[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                // Missing separators such as [1 2] stop here at the second value.
                throw Error(pos, "',' or ']' expected");
            }
        }

        /// <summary>
        /// Reads a string literal starting at its opening quote and returns its unescaped text.
        /// </summary>
        private static string ParseString(string s, ref int pos)
        {
            StringBuilder sb = new StringBuilder();
            // Steps over the opening quote; on return, pos is just past the closing quote.
            pos++;
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == '"')
                    return sb.ToString();
                // A raw control character, such as an unescaped newline, is rejected, and pos - 1
                // reports its own position.
                if (c < ' ')
                    throw Error(pos - 1, "control character in string");
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                // A backslash as the last character leaves the loop and is reported as an
                // unterminated string.
                if (pos >= s.Length)
                    break;
                char e = s[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier,
                            CultureInfo.InvariantCulture, out code))
                            throw Error(pos, "four hex digits expected after \\u");
                        sb.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        throw Error(pos - 1, "unknown escape '\\" + e + "'");
                }
            }
            // Reached only when the text runs out before a closing quote; pos is then the text
            // length.
            throw Error(pos, "unterminated string");
        }

        /// <summary>
        /// Reads a number (-?int(.frac)?(e[+-]?exp)?) and returns its text.
        /// </summary>
        private static string ParseNumber(string s, ref int pos)
        {
            // Entered on '-' or a digit. "-12.5e+3" is read as '-' (pos 1), digits 12 (pos 3), '.'
            // and 5 (pos 5), 'e', '+' and 3 (pos 8).
            int start = pos;
            if (s[pos] == '-')
                pos++;
            // A lone "-" fails here; leading zeros such as "007" are accepted.
            if (SkipDigits(s, ref pos) == 0)
                throw Error(pos, "digit expected");
            if (pos < s.Length && s[pos] == '.')
            {
                pos++;
                if (SkipDigits(s, ref pos) == 0)
                    throw Error(pos, "digit expected after '.'");
            }
            if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E'))
            {
                pos++;
                if (pos < s.Length && (s[pos] == '+' || s[pos] == '-'))
                    pos++;
                if (SkipDigits(s, ref pos) == 0)
                    throw Error(pos, "digit expected in exponent");
            }
            // The text is returned unconverted; AsInt and AsDouble convert it when it is read.
            return s.Substring(start, pos - start);
        }

        /// <summary>
        /// Gives the number of ASCII digits skipped; 0 means none were found at pos.
        /// </summary>
        private static int SkipDigits(string s, ref int pos)
        {
            int start = pos;
            while (pos < s.Length && s[pos] >= '0' && s[pos] <= '9')
                pos++;
            return pos - start;
        }

        private static bool Match(string s, ref int pos, string word)
        {
            // Ordinal comparison clipped at the end of s: "tru" at the end of the text is shorter
            // than "true", so it does not match and pos is left unchanged.
            if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0)
                return false;
            pos += word.Length;
            return true;
        }

        /// <summary>
        /// Only space, tab, newline and carriage return are skipped; a non-breaking space, for
        /// example, makes the next step report an error.
        /// </summary>
        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && (s[pos] == ' ' || s[pos] == '\t' || s[pos] == '\n' || s[pos] == '\r'))
                pos++;
        }

        /// <summary>
        /// Only builds the exception for the callers to throw; the position is a 0-based character
        /// index into the text.
        /// </summary>
        private static FormatException Error(int pos, string what)
        {
            return new FormatException("JSON parse error at " + pos + ": " + what);
        }
    }
}
