/*
 * Represents a JSON object as a dictionary of named child nodes. Reading a missing key returns a
 * JSONLazyCreator rather than null. Integer indexing and removal walk the dictionary with
 * ElementAt, so positions follow its enumeration order, and out-of-range indices give null or are
 * ignored. The two ToString forms, ToJSON and the binary Serialize each recurse into the child
 * nodes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
namespace Utility.SimpleJSON
{
    public class JSONClass: JSONNode, IEnumerable
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                // The getter never adds the key; it returns a new JSONLazyCreator bound to this
                // object and the key.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set
            {
                // The setter overwrites or inserts, so assigning to an absent key adds it.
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
                // ElementAt enumerates from the start on each call, so indexed access costs time
                // linear in Count.
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                // An out-of-range set does nothing, so it cannot be used to append.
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
                // Entries are matched with JSONNode's == operator; First throws when nothing
                // matches and the catch turns that into null. Only the first matching entry is
                // removed.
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

        public IEnumerator GetEnumerator()
        {
            // Enumerating the object yields KeyValuePair entries, while Children yields only the
            // values.
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // result starts as "{" with length 1, so the separator is added only before the
                // second and later entries, giving {"a":1, "b":2}; an empty object gives "{}".
                if (result.Length > 2)
                    result += ", ";
                result += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
            }
            result += "}";
            return result;
        }

        public override string ToString(string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // "{ " has length 2, so the check is false before the first entry and true
                // afterwards, which puts ", " before each later entry's newline.
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + "   ";
                result += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        public override string ToJSON(int prefix)
        {
            // Indents entries by two spaces per level plus two; prefix 0 indents entries and the
            // closing brace by 2 spaces.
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

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Writes the Class tag byte, the entry count as a 4-byte int, then for each entry its
            // length-prefixed key string followed by the child's own serialized form.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    }
}
