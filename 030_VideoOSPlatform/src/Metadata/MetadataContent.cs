using System;
using System.Text;

namespace VideoOS.Platform.Metadata
{
    /// <summary>
    /// One metadata packet as received from a metadata device: an XML document in UTF-8.
    /// </summary>
    public class MetadataContent
    {
        private readonly byte[] _content;

        /// <summary>
        /// Creates the content from the bytes received.
        /// </summary>
        public MetadataContent(byte[] content)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            _content = content;
        }

        /// <summary>
        /// The bytes as received.
        /// </summary>
        public byte[] GetMetadataBytes()
        {
            return _content;
        }

        /// <summary>
        /// The metadata as an ONVIF metadata stream document.
        /// </summary>
        public MetadataStream GetMetadataStream()
        {
            using (var reader = new System.IO.StringReader(GetMetadataString()))
            {
                return (MetadataStream)new System.Xml.Serialization.XmlSerializer(typeof(MetadataStream)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The metadata as a string.
        /// </summary>
        public string GetMetadataString()
        {
            // A byte order mark, if any, is not part of the document text.
            string text = Encoding.UTF8.GetString(_content);
            return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
        }
    }
}
