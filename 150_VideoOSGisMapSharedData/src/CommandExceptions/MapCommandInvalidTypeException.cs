using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when trying to use a non-existing map type.
    /// </summary>
    
    [MapCommandException("InvalidType")]
    [Serializable]
    public class MapCommandInvalidTypeException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidTypeException"/>.
        /// </summary>
        public MapCommandInvalidTypeException()
            : base(MapCommandErrorReason.InvalidType, MapCommandErrorReason.InvalidType)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidTypeException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandInvalidTypeException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.InvalidType)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandInvalidTypeException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandInvalidTypeException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.InvalidType, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandInvalidTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
