using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when a needed argument is null.
    /// </summary>
    [MapCommandException("ArgumentIsNull")]
    [Serializable]
    public class MapCommandArgumentNullException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of the MapCommandArgumentNullException class
        /// </summary>
        public MapCommandArgumentNullException()
            : base(MapCommandErrorReason.ArgumentIsNull, MapCommandErrorReason.ArgumentIsNull)
        {
        }

        /// <summary>
        /// Creates a new instance of the MapCommandArgumentNullException class
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandArgumentNullException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.ArgumentIsNull)
        {
        }

        /// <summary>
        /// Creates a new instance of the MapCommandArgumentNullException class
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandArgumentNullException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.ArgumentIsNull, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandArgumentNullException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
