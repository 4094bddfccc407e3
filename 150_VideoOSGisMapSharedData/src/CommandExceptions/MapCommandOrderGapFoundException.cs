/*
 * Exception for the OrderGapFound reason. Its constructors forward an optional description and
 * inner exception to MapCommandException together with that fixed reason.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("OrderGapFound")]
    public class MapCommandOrderGapFoundException : MapCommandException
    {
        public MapCommandOrderGapFoundException() : base(MapCommandErrorReason.OrderGapFound, MapCommandErrorReason.OrderGapFound) { }
        public MapCommandOrderGapFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.OrderGapFound) { }
        /// <summary>
        /// Wraps the underlying exception as the inner exception while reporting the OrderGapFound
        /// reason.
        /// </summary>
        public MapCommandOrderGapFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.OrderGapFound, innerException) { }
        protected MapCommandOrderGapFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
