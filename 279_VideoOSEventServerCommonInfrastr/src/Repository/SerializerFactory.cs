/*
 * Caches one DataContractSerializer per Type. It builds the serializer on the first request for
 * that type and returns the same instance on every later request.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    public static class SerializerFactory
    {
        /// <summary>
        /// A plain Dictionary, so Create takes its lock.
        /// </summary>
        private static readonly Dictionary<Type, DataContractSerializer> Serializers = new Dictionary<Type, DataContractSerializer>();

        public static DataContractSerializer Create(Type type)
        {
            // The lock covers both the lookup and the insert, so concurrent first calls for one
            // type cannot add it twice. A null type makes the dictionary throw
            // ArgumentNullException.
            lock (Serializers)
            {
                if (!Serializers.TryGetValue(type, out var serializer))
                {
                    serializer = new DataContractSerializer(type);
                    Serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }
}
