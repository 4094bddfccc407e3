/*
 * Supplies the ports, text encodings and XmlReader/XmlWriter settings for the two recorder
 * flavours, plus an indented layout for display output. Each Build method returns a new settings
 * object, so a caller can change its copy without affecting anyone else.
 */
using System.Text;
using System.Xml;

namespace Calbevia.AxWrapper.ImageServer
{
    public static class Defaults
    {
        public const string XmlDeclaration = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
        public const int CorporateRecorderPort = 7563;
        public const int EnterpriseRecorderPort = 80;

        private static readonly Encoding _Utf8NoBomEncoding = new UTF8Encoding(false);
        /// <summary>
        /// The corporate flavour writes UTF-8 without a byte order mark.
        /// </summary>
        private static readonly Encoding _CorporateEncoding = _Utf8NoBomEncoding;
        /// <summary>
        /// Encoding.Default is the process's default encoding, which varies by platform and
        /// runtime, so enterprise output bytes are not fixed.
        /// </summary>
        private static readonly Encoding _EnterpriseEncoding = Encoding.Default;

        public static Encoding Utf8NoBomEncoding
        {
            get { return _Utf8NoBomEncoding; }
        }

        public static Encoding CorporateEncoding
        {
            get { return _CorporateEncoding; }
        }

        public static Encoding EnterpriseEncoding
        {
            get { return _EnterpriseEncoding; }
        }

        /// <summary>
        /// Human-readable output: two-space indentation with CRLF line breaks.
        /// </summary>
        public static XmlWriterSettings BuildDisplayXmlWriterSettings()
        {
            return new XmlWriterSettings
            {
                Encoding = Utf8NoBomEncoding,
                Indent = true,
                IndentChars = Constants.Indent,
                NewLineChars = Constants.NewLine,
            };
        }

        public static XmlReaderSettings BuildCorporateXmlReaderSettings()
        {
            // Plain default reader settings, with no options changed.
            return new XmlReaderSettings
            {
            };
        }

        public static XmlWriterSettings BuildCorporateXmlWriterSettings()
        {
            return new XmlWriterSettings
            {
                Encoding = CorporateEncoding,
                Indent = false,
                NewLineHandling = NewLineHandling.Entitize,
            };
        }

        public static XmlReaderSettings BuildEnterpriseXmlReaderSettings()
        {
            return new XmlReaderSettings
            {
            };
        }

        public static XmlWriterSettings BuildEnterpriseXmlWriterSettings()
        {
            return new XmlWriterSettings
            {
                Encoding = EnterpriseEncoding,
                Indent = false,
                NewLineHandling = NewLineHandling.Entitize,
                OmitXmlDeclaration = true,
            };
        }
    }
}
