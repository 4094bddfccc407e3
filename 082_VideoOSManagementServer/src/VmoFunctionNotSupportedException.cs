using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A function that an object does not support was called (VMO60311).
    /// </summary>
    [Serializable]
    public class VmoFunctionNotSupportedException : VmoServerServiceException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        public VmoFunctionNotSupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">underlying exception</param>
        public VmoFunctionNotSupportedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        protected VmoFunctionNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
