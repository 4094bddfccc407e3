using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when the user was not properly authenticated.
    /// </summary>
    [MapCommandException("InvalidAuthentication")]
    [Serializable]
    public class MapCommandInvalidAuthenticationException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidAuthenticationException"/>.
        /// </summary>
        public MapCommandInvalidAuthenticationException()
            : base(MapCommandErrorReason.InvalidAuthentication, MapCommandErrorReason.InvalidAuthentication)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidAuthenticationException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandInvalidAuthenticationException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.InvalidAuthentication)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidAuthenticationException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandInvalidAuthenticationException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.InvalidAuthentication, innerException)
        {
        }
        
        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandInvalidAuthenticationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
