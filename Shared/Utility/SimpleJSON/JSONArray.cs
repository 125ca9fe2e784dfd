/*
 * Keeps its nodes in one List and gives them out by index, in order through Children or foreach,
 * or as text or bytes. Reading an index outside the list gives a fresh JSONLazyCreator, which
 * calls this array's Add only once something is written to it. The keyless Add from JSONNode
 * passes an empty key to Add(string, JSONNode), which here appends. ToString is compact,
 * ToString(prefix) indents with a given string, ToJSON indents by depth, and Serialize writes a
 * tag, the count and then each entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Utility.SimpleJSON
{
    /// <summary>
    /// Ordered list of nodes. Enumerating it yields the nodes themselves.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable
    {
        /// <summary>
        /// Entries may be C# null, since the indexer setter stores whatever it is given; the three
        /// text writers print such an entry as null.
        /// </summary>
        private List<JSONNode> m_List = new List<JSONNode>();

        /// <summary>
        /// An index outside the list reads as a JSONLazyCreator (0, false, null Value, == null),
        /// so callers may read a fixed number of entries from a shorter array. Writing outside the
        /// list appends.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                // For example, arr[5] = x on a two-entry array stores x at index 2, so Count
                // becomes 3; a negative index also appends.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// The key is ignored; the item is appended.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            // Matches by reference, so a different node with the same content is not found; only
            // the first occurrence is removed.
            int index = m_List.FindIndex(n => ReferenceEquals(n, aNode));
            if (index < 0)
                return null;
            m_List.RemoveAt(index);
            return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string result = "[";
            foreach (JSONNode N in m_List)
            {
                // The text grows past "[" only once the first entry is written, so the separator
                // goes before every entry but the first.
                if (result.Length > 1)
                    result += ", ";
                result += ReferenceEquals(N, null) ? "null" : N.ToString();
            }
            result += "]";
            return result;
        }

        public override string ToString(string aPrefix)
        {
            string result = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + "   ";
                result += ReferenceEquals(N, null) ? "null" : N.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "]";
            return result;
        }

        /// <summary>
        /// Same layout as JSONClass.ToJSON: entries and the closing bracket are indented
        /// (prefix + 1) * 2 spaces.
        /// </summary>
        public override string ToJSON(int prefix)
        {
            // Prefix 0 gives 2 spaces and prefix 1 gives 4; children get prefix + 1, so each
            // nesting level indents two more.
            string s = new string(' ', (prefix + 1) * 2);
            string result = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + s;
                result += ReferenceEquals(N, null) ? "null" : N.ToJSON(prefix + 1);
            }
            result += "\n" + s + "]";
            return result;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // BinaryWriter writes the count as a four-byte int, so a reader takes the tag, then
            // the count, then that many child nodes in order.
            aWriter.Write(m_List.Count);
            foreach (JSONNode N in m_List)
                N.Serialize(aWriter);
        }
    }
}
