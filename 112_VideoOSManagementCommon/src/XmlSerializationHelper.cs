using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Provides helper-methods for XML serializing and deserializing objects
    /// </summary>
    internal static class XmlSerializationHelper
    {
        /// <summary>
        /// Deserializes an object from an XML string
        /// </summary>
        /// <typeparam name="T">The type of object</typeparam>
        /// <param name="xml">The XML containing the object</param>
        /// <returns>An object</returns>
        public static T FromXml<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof (T));

            using (var reader = new StringReader(xml))
            {
                return (T) serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Serializes an object to an XML string
        /// </summary>
        /// <typeparam name="T">The type of object</typeparam>
        /// <param name="object">The object to serialize</param>
        /// <returns>An XML string</returns>
        public static string ToXml<T>(T @object)
        {
            // The culture is switched for the thread while serializing and always restored in
            // finally, even if Serialize throws.
            var prevCulture = Thread.CurrentThread.CurrentCulture;

            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                var serializerNamespaces = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops the default xsi and xsd
                // namespace declarations from being written.
                serializerNamespaces.Add(string.Empty, string.Empty);

                using (var stream = new MemoryStream())
                {
                    serializer.Serialize(stream, @object, serializerNamespaces);
                    // The bytes are decoded as UTF-8, which matches the serializer's default
                    // encoding for a stream.
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevCulture;
            }
        }
    }
}
