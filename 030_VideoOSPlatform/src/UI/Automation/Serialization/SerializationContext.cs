/*
 * Keeps, for one serialization run, a cache of host objects keyed by a prefix and an object's
 * identity. Every path that reaches the same object with the same prefix therefore writes into the
 * same host. Identities are sequential integers drawn from a single counter: reference objects get
 * theirs through a weak table and boxed values through a dictionary, so the two kinds never share
 * an id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class SerializationContext
    {
        private readonly Dictionary<string, object> _hostObjects = new Dictionary<string, object>();
        /// <summary>
        /// ConditionalWeakTable matches keys by reference and does not keep them alive, so objects
        /// that are equal but distinct still get separate ids.
        /// </summary>
        private readonly ConditionalWeakTable<object, object> _objectIds = new ConditionalWeakTable<object, object>();
        private readonly Dictionary<object, object> _valueIds = new Dictionary<object, object>();
        private int _nextObjectId;

        public AutomationObjectSerializationOptions Options { get; }

        public SerializationContext(AutomationObjectSerializationOptions options)
        {
            Options = options;
        }

        public THostObject GetOrAddHostObject<THostObject>(string keyPrefix, object obj, Func<THostObject> factory)
        {
            // Keys use a per-instance id, so each distinct object gets its own host, and a null
            // obj throws. Boxed values have no identity of their own, so equal values share an id.
            object id;
            if (obj.GetType().IsValueType)
            {
                if (!_valueIds.TryGetValue(obj, out id))
                {
                    id = _nextObjectId++;
                    _valueIds.Add(obj, id);
                }
            }
            else
            {
                // The factory runs only the first time a given instance is seen; later calls
                // return the stored id.
                id = _objectIds.GetValue(obj, _ => (object)_nextObjectId++);
            }
            var key = GetKey(keyPrefix, id);
            if (!_hostObjects.TryGetValue(key, out var hostObject))
            {
                hostObject = factory();
                _hostObjects.Add(key, hostObject);
            }

            // If a key was first filled with a different host type, for example a List where an
            // ExpandoObject is now requested, this cast throws.
            return (THostObject)hostObject;
        }

        private static string GetKey(string keyPrefix, object obj)
        {
            // The id is a boxed int whose hash code is the int itself, so prefix "p" with id 3
            // gives the key "p3", formatted in the invariant culture.
            return FormattableString.Invariant($"{keyPrefix}{obj.GetHashCode()}");        
        }
    }
}
