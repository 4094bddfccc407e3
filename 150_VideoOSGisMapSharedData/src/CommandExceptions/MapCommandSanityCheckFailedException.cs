/*
 * Exception for the SanityCheckFailed reason. Its constructors differ only in whether a
 * description and an inner exception are forwarded along with that fixed reason.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("SanityCheckFailed")]
    public class MapCommandSanityCheckFailedException : MapCommandException
    {
        public MapCommandSanityCheckFailedException() : base(MapCommandErrorReason.SanityCheckFailed, MapCommandErrorReason.SanityCheckFailed) { }
        public MapCommandSanityCheckFailedException(String errorDescription) : base(errorDescription, MapCommandErrorReason.SanityCheckFailed) { }
        /// <summary>
        /// Keeps the exception that caused the failure as the inner exception while still reporting
        /// SanityCheckFailed as the reason.
        /// </summary>
        public MapCommandSanityCheckFailedException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.SanityCheckFailed, innerException) { }
        protected MapCommandSanityCheckFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
