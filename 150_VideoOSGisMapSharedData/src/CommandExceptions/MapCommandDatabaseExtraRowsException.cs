using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when an operation returns the wrong number of rows. 
    /// </summary>
    [MapCommandException("DatabaseExtraRows")]
    [Serializable]
    public class MapCommandDatabaseExtraRowsException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandDatabaseExtraRowsException"/>.
        /// </summary>
        public MapCommandDatabaseExtraRowsException()
            : base(MapCommandErrorReason.DatabaseExtraRows, MapCommandErrorReason.DatabaseExtraRows)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandDatabaseExtraRowsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandDatabaseExtraRowsException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.DatabaseExtraRows)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandDatabaseExtraRowsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandDatabaseExtraRowsException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.DatabaseExtraRows, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandDatabaseExtraRowsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
