/*
 * Base record for per-source database errors, keyed by source id and carrying an abstract database
 * type, plus a variant for failures that have no specific code.
 */
using System;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal abstract class DatabaseError
    {
        public System.Guid SourceId { get; private set; }
        public abstract OfflineDatabaseType DatabaseType { get; }

        public DatabaseError(System.Guid sourceId) { SourceId = sourceId; }
    }

    internal class UnknownDatabaseError : DatabaseError
    {
        public UnknownDatabaseError(System.Guid sourceId) : base(sourceId) { }
        public override OfflineDatabaseType DatabaseType { get; }
    }
}
