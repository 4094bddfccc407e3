/*
 * Defines the service channel's exception hierarchy. ServiceChannelException derives from
 * System.Exception, and the address-invalid and communication exceptions derive from it, so one
 * catch of the base type handles both. Each class offers the empty, message and message-with-inner
 * constructors plus the protected serialization constructor.
 */
namespace VideoOS.Server.ServiceChannel {
    using VideoOS.Server.ServiceChannel;
    
    
    /// <summary>
    /// Carries no data beyond the base exception, so callers can tell it apart only by its type.
    /// </summary>
    [System.Serializable]
    public class ServiceAddressInvalidException : ServiceChannelException {
        public ServiceAddressInvalidException() {
        }
        
        public ServiceAddressInvalidException(string message) : 
                base(message) {
        }
        
        public ServiceAddressInvalidException(string message, System.Exception inner) : 
                base(message, inner) {
        }

        /// <summary>
        /// Needed alongside [Serializable] so the runtime formatter can rebuild the exception from
        /// SerializationInfo; it forwards everything to the base, as the class adds no fields.
        /// </summary>
        protected ServiceAddressInvalidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
    }

    [System.Serializable]
    public class ServiceChannelCommunicationException : ServiceChannelException {
        public ServiceChannelCommunicationException() {
        }
        
        public ServiceChannelCommunicationException(string message) : 
                base(message) {
        }
        
        public ServiceChannelCommunicationException(string message, System.Exception inner) : 
                base(message, inner) {
        }

        protected ServiceChannelCommunicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
    }

    /// <summary>
    /// Common base of both channel exceptions above; catching it also catches either derived type.
    /// </summary>
    [System.Serializable]
    public class ServiceChannelException : System.Exception {
        public ServiceChannelException() {
        }
        
        public ServiceChannelException(string message) : 
                base(message) {
        }
        
        public ServiceChannelException(string message, System.Exception inner) : 
                base(message, inner) {
        }

        protected ServiceChannelException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
    }
}
