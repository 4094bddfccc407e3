/*
 * Converts a T to a Base64 string and back by running it through BinaryFormatter over an in-memory
 * stream. The constructor rejects any T whose type is not marked serializable, so a wrong type
 * fails when the encoder is built rather than on the first Encode.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Globalization;

namespace VideoOS.Utilities.Formatting
{
    /// <summary>
    ///     Encoding a data container into a Base 64 coded string representation
    /// </summary>
    public class Base64Encoder<T> : IBase64Encoder<T>
    {
        public Base64Encoder()
        {
            if (!typeof(T).IsSerializable)
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "{0} is not serializable", typeof(T).Name));
        }

        /// <summary>
        ///     Encodes the data container
        /// </summary>
        /// <param name="data">Data container to encode</param>
        /// <returns>String containing base 64 encoded data container</returns>
        public string Encode(T data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, data);
                stream.Flush();
                // ToArray copies only the bytes written, not the stream's spare capacity.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        ///     Decode the input string back into the original data container
        /// </summary>
        /// <param name="encodedData">Base 64 encoded data container</param>
        /// <returns>Original data container instance</returns>
        public T Decode(string encodedData)
        {
            // A string that is not valid Base64 throws FormatException here, before
            // deserialization. A payload of another type fails at the cast with
            // InvalidCastException.
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(encodedData)))
            {
                BinaryFormatter bf = new BinaryFormatter();
                return (T)bf.Deserialize(stream);
            }
        }
    }
}
