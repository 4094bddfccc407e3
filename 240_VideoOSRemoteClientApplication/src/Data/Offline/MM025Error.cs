using System;
using VideoOS.Common.Proxy.Server;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Describes a failed call against a database of type Mm025, carrying the reason code alongside
    /// the source identity held by the base class.
    /// </summary>
    internal class MM025Error : DatabaseError
    {
        /// <summary>
        /// Identify why MM025 API call failed
        /// </summary>
        public ErrorCodes ErrorCode { get; private set; }

        /// <summary>
        /// Type of database (always <see cref="VideoOS.Common.Proxy.Server.OfflineDatabaseType.MM025"/>
        /// for this implementation
        /// </summary>
        public override OfflineDatabaseType DatabaseType
        {
            get { return OfflineDatabaseType.MM025; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MM025Error"/> class.
        /// </summary>
        /// <param name="sourceId">Identifies media database</param>
        /// <param name="errorCode">Why error occurred.</param>
        public MM025Error(Guid sourceId, ErrorCodes errorCode)
            : base(sourceId)
        {
            // The code is fixed at construction and cannot change afterwards.
            ErrorCode = errorCode;
        }

    }
}
