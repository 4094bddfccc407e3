/*
 * Exception for the SqlDatabase reason. It adds no data and forwards an optional description and
 * inner exception to MapCommandException.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("SqlDatabase")]
    public class MapCommandSqlDatabaseException : MapCommandException
    {
        public MapCommandSqlDatabaseException() : base(MapCommandErrorReason.SqlDatabase, MapCommandErrorReason.SqlDatabase) { }
        public MapCommandSqlDatabaseException(String errorDescription) : base(errorDescription, MapCommandErrorReason.SqlDatabase) { }
        /// <summary>
        /// Attaches the underlying exception as the inner exception so its details stay reachable
        /// alongside the SqlDatabase reason.
        /// </summary>
        public MapCommandSqlDatabaseException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.SqlDatabase, innerException) { }
        protected MapCommandSqlDatabaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
