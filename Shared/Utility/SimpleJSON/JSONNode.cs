using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Utility.SimpleJSON
{
    /// <summary>
    /// Base of every node. Reads never throw on a missing or mistyped path: the indexers give a
    /// JSONLazyCreator, whose Value is null and whose As* values are 0 or false, and that compares
    /// equal to null. AsArray and AsObject give null unless the node really is an array or object.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { }
        }

        /// <summary>
        /// The text of a value node: a string without quotes, or a number, true or false as
        /// written. Objects and arrays give "", a JSON null and a missing node give null.
        /// </summary>
        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        /// <summary>
        /// Adds without a key: appends to an array; an object stores the item under a new GUID.
        /// </summary>
        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return null;
        }

        public virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        /// <summary>
        /// Indented JSON; prefix is the nesting depth, each level two spaces deeper.
        /// </summary>
        public virtual string ToJSON(int prefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>
        /// True for a JSON null and for a missing node; == null tests this.
        /// </summary>
        internal virtual bool IsNull
        {
            get { return false; }
        }

        public virtual int AsInt
        {
            get
            {
                int result;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    return result;
                // A number written with a fraction or exponent, e.g. 3.0, is cut to its whole part.
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    && d >= int.MinValue && d <= int.MaxValue)
                    return (int)d;
                return 0;
            }
        }

        public virtual float AsFloat
        {
            get
            {
                float result;
                if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                    return result;
                return 0f;
            }
        }

        public virtual double AsDouble
        {
            get
            {
                double result;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                    return result;
                return 0.0;
            }
        }

        public virtual decimal AsDecimal
        {
            get
            {
                decimal result;
                if (decimal.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                    return result;
                return 0m;
            }
        }

        /// <summary>
        /// "true" and "false" in any letter case; anything else, "1" included, is false.
        /// </summary>
        public virtual bool AsBool
        {
            get
            {
                bool result;
                if (bool.TryParse(Value, out result))
                    return result;
                return false;
            }
        }

        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public virtual JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            if (ReferenceEquals(d, null))
                return null;
            return d.Value;
        }

        /// <summary>
        /// Against null: true for a C# null, a JSON null and a missing node. Against a string:
        /// compares Value. Between nodes: the same node, or both null in the sense above.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aIsNull = ReferenceEquals(a, null) || a.IsNull;
            if (ReferenceEquals(b, null))
                return aIsNull;
            if (b is JSONNode)
                return aIsNull && ((JSONNode)b).IsNull;
            if (b is string)
                return !aIsNull && a.Value == (string)b;
            return false;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Escapes a string for use between JSON quotes: quote, backslash and control characters.
        /// </summary>
        internal static string Escape(string aText)
        {
            if (aText == null)
                return "";
            StringBuilder result = new StringBuilder(aText.Length + 8);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': result.Append("\\\""); break;
                    case '\\': result.Append("\\\\"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Parses one JSON value (object, array, string, number, true, false or null) surrounded
        /// by optional whitespace. Numbers, true and false are kept as their text. Malformed or
        /// empty text throws a FormatException.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
                throw new ArgumentNullException("aJSON");
            int pos = 0;
            // A byte order mark left at the start of downloaded text is skipped.
            if (aJSON.Length > 0 && aJSON[0] == '\uFEFF')
                pos = 1;
            SkipWhiteSpace(aJSON, ref pos);
            JSONNode result = ParseValue(aJSON, ref pos);
            SkipWhiteSpace(aJSON, ref pos);
            if (pos < aJSON.Length)
                throw ParseError(aJSON, pos, "unexpected text after the value");
            return result;
        }

        private static JSONNode ParseValue(string aJSON, ref int pos)
        {
            if (pos >= aJSON.Length)
                throw ParseError(aJSON, pos, "value expected");
            char c = aJSON[pos];
            if (c == '{')
                return ParseObject(aJSON, ref pos);
            if (c == '[')
                return ParseArray(aJSON, ref pos);
            if (c == '"')
                return new JSONData(ParseString(aJSON, ref pos));
            return ParseLiteral(aJSON, ref pos);
        }

        private static JSONNode ParseObject(string aJSON, ref int pos)
        {
            JSONClass result = new JSONClass();
            pos++;
            SkipWhiteSpace(aJSON, ref pos);
            if (pos < aJSON.Length && aJSON[pos] == '}')
            {
                pos++;
                return result;
            }
            while (true)
            {
                SkipWhiteSpace(aJSON, ref pos);
                if (pos >= aJSON.Length || aJSON[pos] != '"')
                    throw ParseError(aJSON, pos, "key string expected");
                string key = ParseString(aJSON, ref pos);
                SkipWhiteSpace(aJSON, ref pos);
                if (pos >= aJSON.Length || aJSON[pos] != ':')
                    throw ParseError(aJSON, pos, "':' expected");
                pos++;
                SkipWhiteSpace(aJSON, ref pos);
                // The indexer, not Add, so an empty key stays "" and a repeated key keeps the last value.
                result[key] = ParseValue(aJSON, ref pos);
                SkipWhiteSpace(aJSON, ref pos);
                if (pos >= aJSON.Length)
                    throw ParseError(aJSON, pos, "'}' expected");
                if (aJSON[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (aJSON[pos] == '}')
                {
                    pos++;
                    return result;
                }
                throw ParseError(aJSON, pos, "',' or '}' expected");
            }
        }

        private static JSONNode ParseArray(string aJSON, ref int pos)
        {
            JSONArray result = new JSONArray();
            pos++;
            SkipWhiteSpace(aJSON, ref pos);
            if (pos < aJSON.Length && aJSON[pos] == ']')
            {
                pos++;
                return result;
            }
            while (true)
            {
                SkipWhiteSpace(aJSON, ref pos);
                result.Add(ParseValue(aJSON, ref pos));
                SkipWhiteSpace(aJSON, ref pos);
                if (pos >= aJSON.Length)
                    throw ParseError(aJSON, pos, "']' expected");
                if (aJSON[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (aJSON[pos] == ']')
                {
                    pos++;
                    return result;
                }
                throw ParseError(aJSON, pos, "',' or ']' expected");
            }
        }

        /// <summary>
        /// Reads a quoted string starting at the opening quote and leaves pos after the closing one.
        /// </summary>
        private static string ParseString(string aJSON, ref int pos)
        {
            StringBuilder result = new StringBuilder();
            pos++;
            while (pos < aJSON.Length)
            {
                char c = aJSON[pos++];
                if (c == '"')
                    return result.ToString();
                if (c != '\\')
                {
                    result.Append(c);
                    continue;
                }
                if (pos >= aJSON.Length)
                    break;
                char e = aJSON[pos++];
                switch (e)
                {
                    case '"': result.Append('"'); break;
                    case '\\': result.Append('\\'); break;
                    case '/': result.Append('/'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > aJSON.Length
                            || !int.TryParse(aJSON.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw ParseError(aJSON, pos, "four hex digits expected after \\u");
                        result.Append((char)code);
                        pos += 4;
                        break;
                    default:
                        throw ParseError(aJSON, pos - 1, "unknown escape \\" + e);
                }
            }
            throw ParseError(aJSON, pos, "unterminated string");
        }

        private static JSONNode ParseLiteral(string aJSON, ref int pos)
        {
            int start = pos;
            while (pos < aJSON.Length && (char.IsLetterOrDigit(aJSON[pos]) || aJSON[pos] == '-' || aJSON[pos] == '+' || aJSON[pos] == '.'))
                pos++;
            string token = aJSON.Substring(start, pos - start);
            if (token == "null")
                return new JSONData(null, true);
            if (token == "true" || token == "false" || IsNumber(token))
                return new JSONData(token, true);
            throw ParseError(aJSON, start, token.Length == 0 ? "value expected" : "unknown value '" + token + "'");
        }

        /// <summary>
        /// JSON number grammar: -?(0|[1-9][0-9]*)(.[0-9]+)?([eE][+-]?[0-9]+)?
        /// </summary>
        private static bool IsNumber(string aToken)
        {
            int i = 0;
            int n = aToken.Length;
            if (i < n && aToken[i] == '-')
                i++;
            if (i >= n || !IsDigit(aToken[i]))
                return false;
            if (aToken[i] == '0')
                i++;
            else
                while (i < n && IsDigit(aToken[i]))
                    i++;
            if (i < n && aToken[i] == '.')
            {
                i++;
                if (i >= n || !IsDigit(aToken[i]))
                    return false;
                while (i < n && IsDigit(aToken[i]))
                    i++;
            }
            if (i < n && (aToken[i] == 'e' || aToken[i] == 'E'))
            {
                i++;
                if (i < n && (aToken[i] == '+' || aToken[i] == '-'))
                    i++;
                if (i >= n || !IsDigit(aToken[i]))
                    return false;
                while (i < n && IsDigit(aToken[i]))
                    i++;
            }
            return i == n;
        }

        private static bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        private static void SkipWhiteSpace(string aJSON, ref int pos)
        {
            while (pos < aJSON.Length && (aJSON[pos] == ' ' || aJSON[pos] == '\t' || aJSON[pos] == '\n' || aJSON[pos] == '\r'))
                pos++;
        }

        private static FormatException ParseError(string aJSON, int pos, string aMessage)
        {
            return new FormatException("JSON parse error at position " + pos + ": " + aMessage);
        }
    }
}
