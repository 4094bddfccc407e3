using System.IO;
using System.Text;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// StringWriter reports UTF-16 by default; overriding Encoding changes the encoding an XML
    /// writer declares in its header.
    /// </summary>
    public class EncodedStringWriter : StringWriter
    {
        private readonly Encoding _encoding = Encoding.UTF8; // Default is UTF8 just so we spcifify an encoding in XML header specified

        public EncodedStringWriter()
        {
        }

        public EncodedStringWriter(Encoding encoding)
        {
            _encoding = encoding;
        }

        public override Encoding Encoding => _encoding;
    }
}
