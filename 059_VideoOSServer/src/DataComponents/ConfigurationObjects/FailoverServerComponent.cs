/*
 * Reads all failover server rows returned by the query_failover_servers stored procedure and turns
 * each into a FailoverServer object. QueryFailoverServers builds and runs the procedure call
 * inside a lambda handed to Connection.ExecuteRetryable. The nested FailoverServerColumns class
 * maps one reader row at a time, using one static DatabaseColumnBinder per column. Database
 * failures go through MapException and are then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal sealed class FailoverServerComponent : VmoResourceComponent
    {
        public FailoverServerComponent()
        {
        }

        /// <summary>
        /// Returns one element per row; when the procedure yields no rows the result is an empty
        /// array, not null.
        /// </summary>
        public FailoverServer[] QueryFailoverServers()
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    // Preparing, binding and executing all happen inside the lambda, so each run
                    // of it builds a fresh command instead of reusing parameters from an earlier
                    // run.
                    PrepareStoredProcedure("query_failover_servers");
                    // Filtering by server group is switched off here, yet the group id is still
                    // bound, as Guid.Empty, so the procedure always receives both parameters.
                    BindBoolean("@FilterOnServerGroup", false);
                    BindGuidType("@IDServerGroup", Guid.Empty);
                    var databaseDataReader = ExecuteReader();
                    var failoverServerList = new List<FailoverServer>();
                    while (databaseDataReader.Read())
                        failoverServerList.Add(FailoverServerColumns.Bind(databaseDataReader));

                    return failoverServerList.ToArray();
                });
            }
            catch (DatabaseException ex)
            {
                // If MapException returns instead of throwing, the bare throw rethrows the
                // original DatabaseException with its stack trace intact.
                MapException(ex);
                throw;
            }
        }

        // ReSharper disable once ClassNeverInstantiated.Local
        private static class FailoverServerColumns
        {
            public static FailoverServer Bind(DatabaseDataReader reader)
            {
                var result = new FailoverServer();
                // The id column is read as text and parsed, so text that is not in a Guid format
                // makes the Guid constructor throw FormatException.
                result.Id = new Guid(IDFailoverServer.GetString(reader));
                result.Name = Name.GetString(reader);
                result.Description = Description.GetString(reader, true);
                result.HostName = HostName.GetString(reader, true);
                // The Int32 is narrowed to ushort; in C#'s default unchecked context only the low
                // 16 bits are kept, so 70000 would become 4464.
                result.UdpPort = (ushort) UdpPort.GetInt32(reader);
                result.GroupSequence = GroupSequence.GetInt16(reader);
                result.Enabled = Enabled.GetBoolean(reader);
                // DatabaseLocation is the only column read with a third argument, an empty string.
                result.DatabaseLocation = DatabaseLocation.GetString(reader, true, "");
                result.LastModified = LastModified.GetDateTime(reader);
                result.CertificateConfigured = CertificateConfigured.GetBoolean(reader);
                result.WebServerHostName = WebServerHostName.GetString(reader);
                result.WebServerPort = WebServerPort.GetInt32(reader);
                result.PublicAccessEnabled = PublicAccessEnabled.GetBoolean(reader);
                result.PublicWebServerHostName = PublicWebServerHostName.GetString(reader);
                result.PublicWebServerPort = PublicWebServerPort.GetInt32(reader);

                return result;
            }

            /// <summary>
            /// Static field initialisers run before the class's static fields are first used, so
            /// Bind can use these binders although they are declared after it.
            /// </summary>
            private static DatabaseColumnBinder IDFailoverServer = new DatabaseColumnBinder("IDFailoverServer");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder HostName = new DatabaseColumnBinder("HostName");
            private static DatabaseColumnBinder UdpPort = new DatabaseColumnBinder("UdpPort");
            private static DatabaseColumnBinder GroupSequence = new DatabaseColumnBinder("GroupSequence");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder DatabaseLocation = new DatabaseColumnBinder("DatabaseLocation");
            private static DatabaseColumnBinder CertificateConfigured = new DatabaseColumnBinder("CertificateConfigured");
            private static DatabaseColumnBinder WebServerHostName = new DatabaseColumnBinder("WebServerHostName");
            private static DatabaseColumnBinder WebServerPort = new DatabaseColumnBinder("WebServerPort");
            private static DatabaseColumnBinder PublicAccessEnabled = new DatabaseColumnBinder("PublicAccessEnabled");
            private static DatabaseColumnBinder PublicWebServerHostName = new DatabaseColumnBinder("PublicWebServerHostName");
            private static DatabaseColumnBinder PublicWebServerPort = new DatabaseColumnBinder("PublicWebServerPort");
        }
    }
}
