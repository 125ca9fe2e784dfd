/*
 * A JSON object node that keeps its members in a string-keyed dictionary and supports lookup by
 * key or position, removal, and text and binary output. Reading a missing key returns a
 * JSONLazyCreator tied to this object and key instead of null. ToString gives compact or prefixed
 * text, ToJSON indents two spaces per level, and Serialize writes a tagged binary form, each
 * recursing into child nodes. The static JSON class passes parsing on to JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Utility.SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        /// <summary>
        /// Setting an existing key replaces its value, and setting a new key adds it.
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
        /// Position follows the dictionary's enumeration order, which is not guaranteed to match
        /// insertion order after removals. Out-of-range indexes read as null, and writes to them
        /// are ignored.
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
        /// A null or empty key stores the item under a new GUID string, so keyless adds never
        /// collide, while a repeated named key overwrites the old value.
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

        /// <summary>
        /// Removes the first member whose value equals aNode. First throws when nothing matches,
        /// and the catch turns that into null.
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

        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }

        public override string ToString()
        {
            string tmp = "{";
            foreach (var item in m_Dict)
            {
                // A length above 2 means at least one member has been written, so commas go only
                // between members.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += "\"" + JSONNode.Escape(item.Key) + "\":" + item.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }


        public override string ToString(string aPrefix)
        {
            string tmp = "{ ";
            foreach (var item in m_Dict)
            {
                // The string starts as "{ " (length 2), so a comma is added only once the first
                // member has made it longer than 3.
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += "\"" + JSONNode.Escape(item.Key) + "\" : " + item.Value.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }

        public override string ToJSON(int prefix)
        {
            // Indentation is (prefix+1)*2 spaces: GetStatsJSON's call with 0 indents top-level
            // members by 2 spaces and a nested object's members by 4, with the closing brace at
            // the same depth as its members.
            string s = new string(' ', (prefix + 1) * 2);
            string tmp = "{ ";
            foreach (var item in m_Dict)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + s;
                tmp += string.Format("\"{0}\": {1}", item.Key, item.Value.ToJSON(prefix + 1));
            }
            tmp += "\n" + s + "}";
            return tmp;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // The layout is the Class tag byte, then the member count as a 32-bit int, then each
            // key as a BinaryWriter length-prefixed string followed by its value's own
            // serialization.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write((int)m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    }

     /// <summary>
     /// A static entry point that passes straight through to JSONNode.Parse.
     /// </summary>
     public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
