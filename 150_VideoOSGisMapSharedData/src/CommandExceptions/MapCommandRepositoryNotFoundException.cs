/*
 * Exception for the RepositoryNotFound reason. It carries only an optional description and inner
 * exception, both handed to the MapCommandException base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("RepositoryNotFound")]
    public class MapCommandRepositoryNotFoundException : MapCommandException
    {
        /// <summary>
        /// The reason value fills both base argument positions when the caller gives no
        /// description.
        /// </summary>
        public MapCommandRepositoryNotFoundException() : base(MapCommandErrorReason.RepositoryNotFound, MapCommandErrorReason.RepositoryNotFound) { }
        public MapCommandRepositoryNotFoundException(String errorDescription) : base(errorDescription, MapCommandErrorReason.RepositoryNotFound) { }
        public MapCommandRepositoryNotFoundException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.RepositoryNotFound, innerException) { }
        /// <summary>
        /// The serialization runtime calls this constructor to restore an instance.
        /// </summary>
        protected MapCommandRepositoryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
