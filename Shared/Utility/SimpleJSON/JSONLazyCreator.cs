using System.Collections.Generic;
using System.IO;

namespace Utility.SimpleJSON
{
    /// <summary>
    /// Stands for a node that is not there: a missing key of an object, an index past the end of
    /// an array, or a path below such a node. It reads as missing (Value null, As* 0 or false,
    /// == null true) and adds nothing to its parent until something is written to it, or it is
    /// read as an array or object, which creates one, empty (a loop over a missing list runs no
    /// times). Then it puts the new node where it was read from (under its key, or at
    /// the end of the array) and forwards later reads and writes to that node.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node = null;
        private string m_Key = null;
        private JSONNode m_Created = null;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (m_Key == null)
                m_Node.Add(aVal);
            else
                m_Node[m_Key] = aVal;
            m_Created = aVal;
        }

        /// <summary>
        /// The node already created here, or aNew after placing it in the parent.
        /// </summary>
        private JSONNode Create(JSONNode aNew)
        {
            if (ReferenceEquals(m_Created, null))
                Set(aNew);
            return m_Created;
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (!ReferenceEquals(m_Created, null))
                    return m_Created[aIndex];
                return new JSONLazyCreator(this);
            }
            set { Create(new JSONArray())[aIndex] = value; }
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                if (!ReferenceEquals(m_Created, null))
                    return m_Created[aKey];
                return new JSONLazyCreator(this, aKey);
            }
            set { Create(new JSONClass())[aKey] = value; }
        }

        public override void Add(JSONNode aItem)
        {
            Create(new JSONArray()).Add(aItem);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            Create(new JSONClass()).Add(aKey, aItem);
        }

        public override string Value
        {
            get
            {
                if (!ReferenceEquals(m_Created, null))
                    return m_Created.Value;
                return null;
            }
            set
            {
                if (!ReferenceEquals(m_Created, null))
                    m_Created.Value = value;
                else
                    Set(new JSONData(value));
            }
        }

        public override int Count
        {
            get { return ReferenceEquals(m_Created, null) ? 0 : m_Created.Count; }
        }

        public override IEnumerable<JSONNode> Children
        {
            get { return ReferenceEquals(m_Created, null) ? new JSONNode[0] : m_Created.Children; }
        }

        public override JSONArray AsArray
        {
            get { return (ReferenceEquals(m_Created, null) ? Create(new JSONArray()) : m_Created) as JSONArray; }
        }

        public override JSONClass AsObject
        {
            get { return (ReferenceEquals(m_Created, null) ? Create(new JSONClass()) : m_Created) as JSONClass; }
        }

        internal override bool IsNull
        {
            get { return ReferenceEquals(m_Created, null) || m_Created.IsNull; }
        }

        /// <summary>
        /// A missing node is written as null.
        /// </summary>
        public override string ToString()
        {
            return ReferenceEquals(m_Created, null) ? "null" : m_Created.ToString();
        }

        public override string ToString(string aPrefix)
        {
            return ReferenceEquals(m_Created, null) ? "null" : m_Created.ToString(aPrefix);
        }

        public override string ToJSON(int prefix)
        {
            return ReferenceEquals(m_Created, null) ? "null" : m_Created.ToJSON(prefix);
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            if (!ReferenceEquals(m_Created, null))
            {
                m_Created.Serialize(aWriter);
                return;
            }
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write("");
        }
    }
}
