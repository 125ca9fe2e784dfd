/*
 * Stores a JSON object as a string-keyed dictionary of child nodes, with positional access in the
 * dictionary's enumeration order, removal by key, position or node reference, and text and binary
 * output. Reading a missing key returns a JSONLazyCreator tied to this object and the key instead
 * of null, and leaves the dictionary unchanged. The three text writers differ in spacing and
 * indentation; ToJSON writes keys as stored while both ToString forms pass them through Escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Utility.SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                if (m_Dict.ContainsKey(aKey))
                {
                    return m_Dict[aKey];
                }
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                m_Dict[aKey] = value;
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range indexes return null, unlike a missing key; ElementAt walks the
                // dictionary, so each positional access is linear in Count.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                {
                    return null;
                }
                return m_Dict.ElementAt(aIndex).Value;
            }
            // An out-of-range set is ignored and never adds an entry.
            set
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                {
                    return;
                }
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
            // A null or empty key gets a fresh GUID string, so unnamed items become separate
            // entries; a named key replaces any existing entry.
            if (string.IsNullOrEmpty(aKey))
            {
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
            }
            else
            {
                m_Dict[aKey] = aItem;
            }
        }

        public override JSONNode Remove(string aKey)
        {
            if (!m_Dict.ContainsKey(aKey))
            {
                return null;
            }
            JSONNode removed = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return removed;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
            {
                return null;
            }
            KeyValuePair<string, JSONNode> entry = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(entry.Key);
            return entry.Value;
        }

        /// <summary>
        /// Matches by reference, not by value; First throws when nothing matches, and the catch
        /// turns that into null.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                KeyValuePair<string, JSONNode> entry = m_Dict.Where(pair => ReferenceEquals(pair.Value, aNode)).First();
                m_Dict.Remove(entry.Key);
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
                foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
                {
                    yield return pair.Value;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                yield return pair;
            }
        }

        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                // The result starts as "{" (length 1), so a greater length means a pair has been
                // written and needs a comma.
                if (result.Length > 2)
                {
                    result += ", ";
                }
                result += "\"" + Escape(pair.Key) + "\":" + pair.Value.ToString();
            }
            result += "}";
            return result;
        }

        public override string ToString(string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                // Starts as "{ " (length 3), so a greater length means a pair is already written.
                if (result.Length > 3)
                {
                    result += ", ";
                }
                result += "\n" + aPrefix + "   ";
                result += "\"" + Escape(pair.Key) + "\" : " + pair.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        public override string ToJSON(int prefix)
        {
            // Two spaces per level plus one: prefix 0 gives 2 spaces, prefix 1 gives 4; the
            // closing brace uses the same indent as the pairs.
            string indent = new string(' ', (prefix + 1) * 2);
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
            {
                if (result.Length > 3)
                {
                    result += ", ";
                }
                result += "\n" + indent;
                result += string.Format("\"{0}\": {1}", pair.Key, pair.Value.ToJSON(prefix + 1));
            }
            result += "\n" + indent + "}";
            return result;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Tag byte 2 marks an object, followed by the entry count, then each key string and
            // its node's own serialized form, recursively.
            aWriter.Write((byte)2);
            aWriter.Write(m_Dict.Count);
            foreach (string key in m_Dict.Keys)
            {
                aWriter.Write(key);
                m_Dict[key].Serialize(aWriter);
            }
        }
    }
}
