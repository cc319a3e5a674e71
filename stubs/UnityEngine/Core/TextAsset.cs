// Stands in for UnityEngine.TextAsset: a text or binary file loaded from Resources.
using System.Text;

namespace UnityEngine
{
    /// <summary>The contents of a text or binary resource file.</summary>
    public class TextAsset : Object
    {
        #region Fields
        private readonly byte[] m_Bytes;
        #endregion

        #region Constructors
        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }
        #endregion

        #region Properties
        /// <summary>The file as UTF-8 text, without a byte-order mark.</summary>
        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }
        #endregion

        public override string ToString()
        {
            return text;
        }
    }
}
