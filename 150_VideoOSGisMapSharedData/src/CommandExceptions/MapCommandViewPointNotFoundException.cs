/*
 * Exception for the ViewPointNotFound reason. It carries only an optional description and inner
 * exception, forwarded to the base together with that reason.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("ViewPointNotFound")]
    public class MapCommandViewPointNotFoundException : MapCommandException
    {
        /// <summary>
        /// With no description given, the reason value is passed as both base arguments.
        /// </summary>
        public MapCommandViewPointNotFoundException() : base(MapCommandErrorReason.ViewPointNotFound, MapCommandErrorReason.ViewPointNotFound) { }
        public MapCommandViewPointNotFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.ViewPointNotFound) { }
        public MapCommandViewPointNotFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.ViewPointNotFound, innerException) { }
        /// <summary>
        /// Deserialization constructor that the runtime uses to rebuild this [Serializable]
        /// exception.
        /// </summary>
        protected MapCommandViewPointNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
