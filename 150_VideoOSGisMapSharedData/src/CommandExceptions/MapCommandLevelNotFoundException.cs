/*
 * Exception for the LevelNotFound reason. It adds no data of its own and only forwards an optional
 * description and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("LevelNotFound")]
    public class MapCommandLevelNotFoundException : MapCommandException
    {
        /// <summary>
        /// The parameterless form passes the reason value in both base argument positions.
        /// </summary>
        public MapCommandLevelNotFoundException() : base(MapCommandErrorReason.LevelNotFound, MapCommandErrorReason.LevelNotFound) { }
        public MapCommandLevelNotFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.LevelNotFound) { }
        public MapCommandLevelNotFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.LevelNotFound, innerException) { }
        /// <summary>
        /// Needed by the runtime to rebuild the exception during deserialization.
        /// </summary>
        protected MapCommandLevelNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
