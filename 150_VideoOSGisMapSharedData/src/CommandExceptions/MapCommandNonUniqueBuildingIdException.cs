/*
 * Exception for the NonUniqueBuildingId reason. Every public constructor passes that reason to the
 * base, with an optional description and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("NonUniqueBuildingId")]
    public class MapCommandNonUniqueBuildingIdException : MapCommandException
    {
        public MapCommandNonUniqueBuildingIdException() : base(MapCommandErrorReason.NonUniqueBuildingId, MapCommandErrorReason.NonUniqueBuildingId) { }
        public MapCommandNonUniqueBuildingIdException(String errorDescription) : base(errorDescription, MapCommandErrorReason.NonUniqueBuildingId) { }
        public MapCommandNonUniqueBuildingIdException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.NonUniqueBuildingId, innerException) { }
        /// <summary>
        /// The serialization runtime calls this constructor to rebuild the exception from
        /// SerializationInfo.
        /// </summary>
        protected MapCommandNonUniqueBuildingIdException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
