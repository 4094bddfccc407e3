/*
 * Exception for the LayerNotFound reason that carries no extra data, only an optional description
 * and inner exception, which it forwards to MapCommandException.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("LayerNotFound")]
    public class MapCommandLayerNotFoundException : MapCommandException
    {
        /// <summary>
        /// With no description given, the reason value is passed in both base argument positions.
        /// </summary>
        public MapCommandLayerNotFoundException() : base(MapCommandErrorReason.LayerNotFound, MapCommandErrorReason.LayerNotFound) { }
        public MapCommandLayerNotFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.LayerNotFound) { }
        public MapCommandLayerNotFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.LayerNotFound, innerException) { }
        /// <summary>
        /// Deserialization constructor that the serialization runtime calls for this [Serializable]
        /// type.
        /// </summary>
        protected MapCommandLayerNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
