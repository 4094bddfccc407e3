/*
 * Exception for the ObsoleteItemType reason. It stores no extra data and forwards an optional
 * description and inner exception to MapCommandException.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("ObsoleteItemType")]
    public class MapCommandObsoleteItemTypeException : MapCommandException
    {
        /// <summary>
        /// The reason value is reused as the first base argument when the caller gives no
        /// description.
        /// </summary>
        public MapCommandObsoleteItemTypeException() : base(MapCommandErrorReason.ObsoleteItemType, MapCommandErrorReason.ObsoleteItemType) { }
        public MapCommandObsoleteItemTypeException(String errorDescription) : base(errorDescription, MapCommandErrorReason.ObsoleteItemType) { }
        public MapCommandObsoleteItemTypeException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.ObsoleteItemType, innerException) { }
        /// <summary>
        /// Used by the runtime when the exception is deserialized.
        /// </summary>
        protected MapCommandObsoleteItemTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
