/*
 * Exception for the MapNotFound reason. It carries only an optional description and inner
 * exception, both forwarded to MapCommandException.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("MapNotFound")]
    public class MapCommandMapNotFoundException : MapCommandException
    {
        /// <summary>
        /// Without a description, the reason value is used for both base arguments.
        /// </summary>
        public MapCommandMapNotFoundException() : base(MapCommandErrorReason.MapNotFound, MapCommandErrorReason.MapNotFound) { }
        public MapCommandMapNotFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.MapNotFound) { }
        public MapCommandMapNotFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.MapNotFound, innerException) { }
        /// <summary>
        /// Deserialization constructor required for this [Serializable] type.
        /// </summary>
        protected MapCommandMapNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
