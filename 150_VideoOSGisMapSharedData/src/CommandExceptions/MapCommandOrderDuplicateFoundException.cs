/*
 * Exception for the OrderDuplicateFound reason, which carries no payload beyond an optional
 * description and inner exception passed to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("OrderDuplicateFound")]
    public class MapCommandOrderDuplicateFoundException : MapCommandException
    {
        /// <summary>
        /// When no description is given, the reason value takes the description position as well as
        /// the reason position.
        /// </summary>
        public MapCommandOrderDuplicateFoundException() : base(MapCommandErrorReason.OrderDuplicateFound, MapCommandErrorReason.OrderDuplicateFound) { }
        public MapCommandOrderDuplicateFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.OrderDuplicateFound) { }
        public MapCommandOrderDuplicateFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.OrderDuplicateFound, innerException) { }
        /// <summary>
        /// Deserialization constructor that the runtime invokes for [Serializable] types.
        /// </summary>
        protected MapCommandOrderDuplicateFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
