    /*
     * Represents a JSON object as a string-keyed dictionary of child nodes, and adds a static
     * Parse entry that hands text to JSONNode.Parse. Key and index access, Add and the Remove
     * overloads all read or change the same m_Dict. The text and binary writers walk it in its
     * enumeration order and recurse into each child's own writer.
     */
    using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

namespace Utility.SimpleJSON
{
    // / Represenation of a JSONClass structure
    public class JSONClass : JSONNode, IEnumerable
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        /// <summary>
        /// Reading a missing key adds nothing and returns a JSONLazyCreator bound to this object
        /// and that key; writing replaces or adds the entry.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                if (m_Dict.ContainsKey(aKey))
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

        /// <summary>
        /// Positions follow the dictionary's enumeration order, and ElementAt walks to them from
        /// the start. An index out of range reads as null and is ignored on write.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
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

        /// <summary>
        /// A null or empty key stores the item under a fresh GUID string, so such items never
        /// replace one another.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(System.Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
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

        /// <summary>
        /// Removes the first entry whose value compares equal with ==. When none matches, First
        /// throws and the catch returns null.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        /// <summary>
        /// Yields whole key/value pairs, while Children yields only the values.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        /// <summary>
        /// A comma goes before every entry but the first, because the string is just "{" (length 1)
        /// until an entry is appended. Entries whose Value is null print as null.
        /// </summary>
        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                if (result.Length > 2)
                    result += ", ";

                if (N.Value.Value != null)
                    result += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
				else
					{
						result += "\"" + Escape(N.Key) + "\":" + "null";
					}
               
            }
            result += "}";
            return result;
        }

        /// <summary>
        /// Each entry goes on its own line, indented by aPrefix plus three spaces, and children get
        /// that longer prefix. The result starts as "{ ", so the comma check is against 3.
        /// </summary>
        public override string ToString(string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + "   ";
                result += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        /// <summary>
        /// Indents by (prefix + 1) * 2 spaces: prefix 0 gives 2 spaces for top-level entries and
        /// the closing brace. Each child is written with prefix + 1, so it gets 4.
        /// </summary>
        public override string ToJSON(int prefix)
        {
            string s = new string(' ', (prefix + 1) * 2);
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + s;
                result += string.Format("\"{0}\": {1}", N.Key, N.Value.ToJSON(prefix + 1));
            }
            result += "\n" + s + "}";
            return result;
        }

        /// <summary>
        /// Writes the class tag byte, the entry count as an int, then each key string followed by
        /// its child's serialized form, so a reader must take them in that order.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    }
    // / Static helper class to parse JSON text.
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

}
