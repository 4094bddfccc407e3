/*
 * Exception for the OperationNotSupported reason. Each public constructor fixes that reason, and
 * callers can add a description and an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("OperationNotSupported")]
    public class MapCommandOperationNotSupportedException : MapCommandException
    {
        public MapCommandOperationNotSupportedException() : base(MapCommandErrorReason.OperationNotSupported, MapCommandErrorReason.OperationNotSupported) { }
        public MapCommandOperationNotSupportedException(String errorDescription) : base(errorDescription, MapCommandErrorReason.OperationNotSupported) { }
        /// <summary>
        /// Keeps the causing exception as the inner exception while still reporting the
        /// OperationNotSupported reason.
        /// </summary>
        public MapCommandOperationNotSupportedException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.OperationNotSupported, innerException) { }
        protected MapCommandOperationNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
