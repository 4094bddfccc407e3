/*
 * Exception for the NonUniqueMapId reason. The public constructors differ only in whether they
 * forward a description and an inner exception to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("NonUniqueMapId")]
    public class MapCommandNonUniqueMapIdException : MapCommandException
    {
        /// <summary>
        /// Passes the reason value twice: once in the position that later overloads use for the
        /// description, and once as the reason.
        /// </summary>
        public MapCommandNonUniqueMapIdException() : base(MapCommandErrorReason.NonUniqueMapId, MapCommandErrorReason.NonUniqueMapId) { }
        public MapCommandNonUniqueMapIdException(String errorDescription) : base(errorDescription, MapCommandErrorReason.NonUniqueMapId) { }
        public MapCommandNonUniqueMapIdException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.NonUniqueMapId, innerException) { }
        /// <summary>
        /// Deserialization hook that defers entirely to the base.
        /// </summary>
        protected MapCommandNonUniqueMapIdException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
