/*
 * Turns objects into XML text with XmlSerializer and back, and wraps the same text as UTF-16
 * bytes. The byte methods only chain the string ones, so the two directions match.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    using System.IO;
    using System.Text;
    using System.Xml.Serialization;

    public static class SerializationExtensions
    {

        /// <summary>
        /// Serialize (toSerialize) object
        /// to string with xml format
        /// </summary>
        public static string XmlSerialize<T>(this T toSerialize)
        {
            // The serializer is built from the runtime type, not T, so a derived object is written
            // with its own members.
            var xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (var textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }
        /// <summary>
        /// Deserialize (toDeserialize) string with
        /// xml format to specific type obect.
        /// </summary>
        public static T XmlDeserialize<T>(this string toDeserialize)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));

            using (var textReader = new StringReader(toDeserialize))
            {
                return (T)xmlSerializer.Deserialize(textReader);
            }
        }

        public static byte[] ByteSerialize<T>(this T toSerialize)
        {
            // Encoding.Unicode is UTF-16 little-endian, and ByteDeserialize decodes with the same
            // encoding.
            return Encoding.Unicode.GetBytes(toSerialize.XmlSerialize());
        }

        public static T ByteDeserialize<T>(this byte[] toDeserialize)
        {
            return Encoding.Unicode.GetString(toDeserialize).XmlDeserialize<T>();
        }
    }
}
