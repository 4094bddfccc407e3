using System;
using System.Collections.Generic;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    /// <summary>
    /// Caches host objects per key so an object reached along several paths maps to one host.
    /// </summary>
    internal class SerializationContext
    {
        private readonly Dictionary<string, object> _hostObjects = new Dictionary<string, object>();

        public AutomationObjectSerializationOptions Options { get; }

        public SerializationContext(AutomationObjectSerializationOptions options)
        {
            Options = options;
        }

        public THostObject GetOrAddHostObject<THostObject>(string keyPrefix, object obj, Func<THostObject> factory)
        {
            // Keys use hash codes, so distinct objects with equal hashes share a host, and a null
            // obj throws.
            var key = GetKey(keyPrefix, obj);
            if (!_hostObjects.TryGetValue(key, out var hostObject))
            {
                hostObject = factory();
                _hostObjects.Add(key, hostObject);
            }

            // Throws InvalidCastException if the same key was cached earlier with a different host
            // type.
            return (THostObject)hostObject;
        }

        private static string GetKey(string keyPrefix, object obj)
        {
            // Invariant formatting keeps negative hash codes in a stable form, like "p-42".
            return FormattableString.Invariant($"{keyPrefix}{obj.GetHashCode()}");        
        }
    }
}
