/*
 * Adapts the SQL resource component base for server admin use: the connection-lost, debug and
 * warning log hooks do nothing, debug is reported off, database exceptions are rethrown unchanged,
 * and trace output goes to System.Diagnostics.Trace.
 */
using System;
using VideoOS.Utilities.Database;


namespace VideoOS.Server.Admin.Utilities
{
    internal class ServerAdminResourceComponent : VideoOS.Utilities.Database.SqlResourceComponent
    {
        protected ServerAdminResourceComponent(ISqlConnectionManager sqlConnectionManager) : base(sqlConnectionManager, 2000, 20)
        {
        }
        protected override void AddLogEntryDatabaseConnectionLost()
        {

        }

        protected override void LogDebug(string entry)
        {

        }

        protected override void LogWarning(string entryFormat, params object[] args)
        {

        }

        protected override bool IsDebugEnabled => false;

        /// <summary>
        /// Rethrows the same exception object rather than wrapping it, so catch blocks that check
        /// DatabaseException.Number still see the server's error number.
        /// </summary>
        protected override void MapException(DatabaseException ex) => throw ex;

        protected override void Trace(Exception ex) => System.Diagnostics.Trace.WriteLine(ex);

        protected override void Trace(string entry) => System.Diagnostics.Trace.WriteLine(entry);
    }
}
