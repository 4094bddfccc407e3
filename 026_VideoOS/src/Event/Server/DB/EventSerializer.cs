using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using VideoOS.Platform;
using VideoOS.Utilities;

namespace VideoOS.Event.Server.DB
{
    /// <summary>
    /// Provides deserialization functionality based on cached DataContractSerializers.
    /// </summary>
    public static class EventSerializer
    {
        #region Serializer methods

        /// <summary>
        /// One lock guards the cache for both lookups; the dictionary is not thread-safe alone.
        /// </summary>
        private static object _serializerLock = new object();
        private static Dictionary<Type, DataContractSerializer> _serializers = new Dictionary<Type, DataContractSerializer>();

        /// <summary>
        /// Builds each serializer once per type and reuses it, since construction is costly.
        /// </summary>
        private static DataContractSerializer GetSerializer<T>() where T : class
        {
            lock (_serializerLock)
            {
                Type type = typeof(T);
                DataContractSerializer serializer;
                if (!_serializers.TryGetValue(type, out serializer))
                {
                    serializer = new DataContractSerializer(type);
                    _serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        /// <summary>
        /// Same cache as the generic form, so a type looked up either way shares one serializer.
        /// </summary>
        private static DataContractSerializer GetSerializer(Type type)
        {
            lock (_serializerLock)
            {
                DataContractSerializer serializer;
                if (!_serializers.TryGetValue(type, out serializer))
                {
                    serializer = new DataContractSerializer(type);
                    _serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        /// <summary>
        /// Deserialize a class from a DataContractSerialized xml string to a type T
        /// </summary>
        /// <typeparam name="T">Type to serialize back into from xml</typeparam>
        /// <param name="messageXml">xml to convert back to object of type T</param>
        /// <returns>A deserialized instance of type T</returns>
        public static T Deserialize<T>(string messageXml) where T : class
        {
            // The string is encoded as UTF-8 bytes, so the XML must not declare another encoding.
            // A null string throws.
            using (MemoryStream memoryStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(messageXml)))
            {
                // Returns null if the stored root type cannot be cast to T, instead of throwing.
                return GetSerializer<T>().ReadObject(memoryStream) as T;
            }
        }

        /// <summary>
        /// Deserialize a class from a DataContractSerialized stream to a type T
        /// </summary>
        /// <param name="stream">Stream to convert back to object of specified type</param>
        /// <param name="type">The type to serialize into</param>
        /// <returns>A deserialized instance of type T</returns>
        public static object Deserialize(Stream stream, Type type)
        {
            // The stream is not disposed here; the caller owns it.
            return GetSerializer(type).ReadObject(stream);
        }
        #endregion
    }
}
