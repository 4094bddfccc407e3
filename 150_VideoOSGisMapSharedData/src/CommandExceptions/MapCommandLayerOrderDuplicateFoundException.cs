/*
 * Exception for the LayerOrderDuplicateFound reason. Its constructors differ only in whether they
 * forward a description and an inner exception to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("LayerOrderDuplicateFound")]
    public class MapCommandLayerOrderDuplicateFoundException : MapCommandException
    {
        public MapCommandLayerOrderDuplicateFoundException() : base(MapCommandErrorReason.LayerOrderDuplicateFound, MapCommandErrorReason.LayerOrderDuplicateFound) { }
        public MapCommandLayerOrderDuplicateFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.LayerOrderDuplicateFound) { }
        public MapCommandLayerOrderDuplicateFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.LayerOrderDuplicateFound, innerException) { }
        /// <summary>
        /// Lets the base restore its state when an instance is deserialized.
        /// </summary>
        protected MapCommandLayerOrderDuplicateFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
