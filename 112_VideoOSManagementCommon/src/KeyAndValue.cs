using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class used to provide a key/value pair in a serializable form.
    /// </summary>
    /// <remarks>Typically you will use the <see cref="ToXml(KeyAndValue[])"/> and <see cref="FromXml(string)"/> methods instead of using the serialization functionality provided by the framework.</remarks>
    public class KeyAndValue
    {
        #region Properties

        /// <summary>
        /// Get or set the key part of the pair.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Get or set the value part of the pair.
        /// </summary>
        public object Value { get; set; }

        #endregion

        /// <summary>
        /// Construct a new key and value pair without a key or value.
        /// </summary>
        public KeyAndValue()
        {
        }

        /// <summary>
        /// Construct a new KeyAndValue where <see cref="Key"/> = <paramref name="key"/> and <see cref="Value"/> = <paramref name="value"/>.
        /// </summary>
        /// <param name="key">The key part of the pair.</param>
        /// <param name="value">The value part of the pair.</param>
        public KeyAndValue(string key, object value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Serialize the key and value pair to XML.
        /// </summary>
        /// <param name="list">List of key and value pairs to convert to XML.</param>
        /// <returns>The key and value pair serialized using <see cref="XmlSerializer"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="list"/> is null.</exception>
        public static string ToXml(IEnumerable<KeyAndValue> list)
        {
            // A null list throws ArgumentNullException from ToArray.
            return ToXml(list.ToArray());
        }

        /// <summary>
        /// Convert the <see cref="KeyAndValue"/> to a serialized XML string using <see cref="XmlSerializer"/>.
        /// </summary>
        /// <param name="array">Array of key and value pairs.</param>
        /// <returns>The key and value pair serialized using <see cref="XmlSerializer"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="array"/> is null.</exception>
        public static string ToXml(KeyAndValue[] array)
        {
            using (MemoryStream str = new MemoryStream())
            {
                // The serializer is built for KeyAndValue arrays, so every Value must be a type
                // XmlSerializer can handle. Unknown runtime types fail at Serialize.
                XmlSerializer ser = new XmlSerializer(typeof(KeyAndValue[]));
                ser.Serialize(str, array);
                // The stream is rewound so the reader starts at the beginning of the written XML.
                str.Position = 0;
                using (StreamReader rdr = new StreamReader(str))
                {
                    return rdr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Create an array of key and value pairs by deserializing the provided XML string.
        /// </summary>
        /// <param name="xml">String serialized using <see cref="XmlSerializer"/>.</param>
        /// <returns>Array of key and value pairs.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="xml"/> is null.</exception>
        public static KeyAndValue[] FromXml(string xml)
        {
            using (StringReader rdr = new StringReader(xml))
            {
                XmlSerializer ser = new XmlSerializer(typeof(KeyAndValue[]));
                // This throws InvalidOperationException on XML that does not match the KeyAndValue
                // array shape.
                return (KeyAndValue[])ser.Deserialize(rdr);
            }
        }
    }
}
