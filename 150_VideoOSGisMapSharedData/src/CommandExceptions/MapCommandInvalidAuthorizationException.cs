using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when the user is not authorized.  
    /// </summary>
    [MapCommandException("InvalidAuthorization")]
    [Serializable]
    public class MapCommandInvalidAuthorizationException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidAuthorizationException"/>.
        /// </summary>
        public MapCommandInvalidAuthorizationException()
            : base(MapCommandErrorReason.InvalidAuthorization, MapCommandErrorReason.InvalidAuthorization)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidAuthorizationException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandInvalidAuthorizationException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.InvalidAuthorization)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidAuthorizationException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandInvalidAuthorizationException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.InvalidAuthorization, innerException)
        {
        }
        
        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandInvalidAuthorizationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
