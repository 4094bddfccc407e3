/*
 * Caches one DataContractSerializer per type, so later Create calls for a type return the instance
 * built first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    internal static class SerializerFactory
    {
        private static readonly Dictionary<Type,DataContractSerializer> Serializers=new Dictionary<Type, DataContractSerializer>();

        internal static DataContractSerializer Create(Type type)
        {
            // Locking stops two threads from both missing a type and calling Add twice, which
            // would throw.
            lock (Serializers)
            {
                if (!Serializers.ContainsKey(type))
                {
                    Serializers.Add(type, new DataContractSerializer(type));
                }
                return Serializers[type];
            }
        }
    }
}
