using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Unlike the other types here, this derives straight from Exception, so it has no error code
    /// or VMO id.
    /// </summary>
    [Serializable]
    public class AuthorizationServerException : Exception
    {
        /// <summary>
        /// Constructor 1.
        /// </summary>
        public AuthorizationServerException()
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        public AuthorizationServerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        public AuthorizationServerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected AuthorizationServerException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
