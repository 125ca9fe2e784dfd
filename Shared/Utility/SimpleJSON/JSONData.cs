using System.IO;

namespace Utility.SimpleJSON
{
    /// <summary>
    /// A value node holding its text. A node made from a string is written as a quoted string;
    /// a number, true, false or null read by the parser is written back bare, as it was read.
    /// A null text is written as null.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Literal;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        internal JSONData(string aData, bool aLiteral)
        {
            m_Data = aData;
            m_Literal = aLiteral;
        }

        /// <summary>
        /// Setting the text makes the node a string.
        /// </summary>
        public override string Value
        {
            get { return m_Data; }
            set
            {
                m_Data = value;
                m_Literal = false;
            }
        }

        internal override bool IsNull
        {
            get { return m_Data == null; }
        }

        public override string ToString()
        {
            if (m_Data == null)
                return "null";
            if (m_Literal)
                return m_Data;
            return "\"" + Escape(m_Data) + "\"";
        }

        public override string ToString(string aPrefix)
        {
            return ToString();
        }

        public override string ToJSON(int prefix)
        {
            return ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data ?? "");
        }
    }
}
