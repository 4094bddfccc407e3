using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Class implementing serialize / deserialize on a <see cref="CertificateSelection"/> instance.
    /// </summary>
    public static class CertificateSelectionSerializer
    {
        /// <summary>
        /// Returns a serialized xml string from this instance. This string can be used to restore the state of the instance in combination with <see cref="Deserialize"/>.
        /// </summary>
        /// <param name="value">value object to serialize</param>
        /// <exception cref="ArgumentNullException"><paramref name="value" /> is null.</exception>
        /// <returns>serialized xml as string</returns>
        public static string SerializeAsString(this CertificateSelection value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The invariant culture keeps formatted values the same on every machine.
            using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                Serializer.Serialize(sw, value);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Restore a <see cref="CertificateSelection"/> instance by deserializing an xml string containing a serialized representation of the entire instance.
        /// </summary>
        /// <param name="value">string with serialized xml content</param>
        /// <exception cref="ArgumentNullException"><paramref name="value" /> is null.</exception>
        /// <returns></returns>
        public static CertificateSelection Deserialize(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The serializer writes to a StringWriter, which declares UTF-16, so the string is
            // re-encoded as UTF-16 without a byte order mark to match that declaration.
            Encoding unicodeWithoutBom = new UnicodeEncoding(false, false); // UTF-16LE without BOM

            byte[] serializedValue = unicodeWithoutBom.GetBytes(value);

            using (Stream stream = new System.IO.MemoryStream(serializedValue))
            {
                return (CertificateSelection)Serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// One shared XmlSerializer avoids building the serializer type for each call.
        /// </summary>
        static XmlSerializer Serializer { get; } = new XmlSerializer(typeof(CertificateSelection));
    }
}
