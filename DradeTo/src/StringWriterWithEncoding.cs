/*
 * A StringWriter that reports the encoding passed to its constructor, so an XmlTextWriter writing
 * to it puts that encoding in the XML declaration.
 */
using System;
using System.IO;
using System.Text;

namespace DradeTo
{
    /// <summary>
    /// String writer that reports the encoding given to it.
    /// </summary>
    internal class StringWriterWithEncoding : StringWriter
    {
        private Encoding m_encoding;

        public StringWriterWithEncoding(Encoding enc)
        {
            m_encoding = enc;
        }

        public override Encoding Encoding
        {
            get
            {
                return m_encoding;
            }
        }
    }
}
