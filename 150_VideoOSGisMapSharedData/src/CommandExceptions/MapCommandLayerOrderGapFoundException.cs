/*
 * Exception for the LayerOrderGapFound reason. Each public constructor fixes that reason and can
 * also forward a description and an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("LayerOrderGapFound")]
    public class MapCommandLayerOrderGapFoundException : MapCommandException
    {
        /// <summary>
        /// The reason value also fills the first base argument, the position where the next
        /// overload passes the caller's description.
        /// </summary>
        public MapCommandLayerOrderGapFoundException() : base(MapCommandErrorReason.LayerOrderGapFound, MapCommandErrorReason.LayerOrderGapFound) { }
        public MapCommandLayerOrderGapFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.LayerOrderGapFound) { }
        public MapCommandLayerOrderGapFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.LayerOrderGapFound, innerException) { }
        protected MapCommandLayerOrderGapFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
