/*
 * An exception type that adds no members of its own; each constructor passes its message, inner
 * exception or serialization data unchanged to the base Exception.
 */
using System;

namespace VideoOS.PriteTia.EventServerDiscoveryPlugin {

    [Serializable]
    public class EventServerDiscoveryException : Exception {
        public EventServerDiscoveryException() {
        }

        public EventServerDiscoveryException(string message)
            : base( message ) {
        }

        public EventServerDiscoveryException(string message, Exception innerException)
            : base( message, innerException ) {
        }

        /// <summary>
        /// Rebuilds an instance from serialized data, which the Serializable attribute above calls
        /// for.
        /// </summary>
        protected EventServerDiscoveryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base( info, context ) {
        }
    }
}
