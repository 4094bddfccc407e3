using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when trying to modify, remove or reference an item that does not exists.
    /// </summary>
    [MapCommandException("ItemNotFound")]
    [Serializable]
    public class MapCommandItemNotFoundException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemNotFoundException"/>.
        /// </summary>
        public MapCommandItemNotFoundException()
            : base(MapCommandErrorReason.ItemNotFound, MapCommandErrorReason.ItemNotFound)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemNotFoundException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandItemNotFoundException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.ItemNotFound)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemNotFoundException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandItemNotFoundException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.ItemNotFound, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandItemNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
