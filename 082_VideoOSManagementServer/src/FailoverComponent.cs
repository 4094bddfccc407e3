/*
 * Reads and writes failover server records through stored procedures. Each public method prepares
 * a named procedure, binds its parameters and executes it inside a lambda handed to
 * Connection.ExecuteRetryable, so the prepare, bind and execute steps always run together in that
 * order within the one call. Query methods turn each row into a FailoverServer through the nested
 * FailoverServerColumns mapper, which pairs property names with the database column names. The
 * single-row query and the by-ids query reject result shapes that do not match what they asked
 * for, while the write methods just run the procedure and return.
 */
using System;
using System.Collections.Generic;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Gets its statement preparation, parameter binding and execution helpers from
    /// GeminiResourceComponent, and holds no state of its own beyond the static column binders.
    /// </summary>
    internal sealed class FailoverComponent : GeminiResourceComponent, IFailoverServerComponent
    {
        /// <summary>
        /// Returns Guid.Empty when the procedure yields no scalar rather than throwing.
        /// </summary>
        public Guid QueryAssociatedRecorderId(string failoverId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_failover_main_recorder");
                BindGuidType("@IDFailoverServer", failoverId);
                // A null scalar casts to a null string and takes the Guid.Empty branch; non-null
                // text must be in a form the Guid constructor accepts or it throws.
                var id = (string)ExecuteScalar();
                return id != null ? new Guid(id) : Guid.Empty;
            });
        }

        /// <summary>
        /// Returns every row as a FailoverServer; an empty result gives an empty array, not null.
        /// </summary>
        public FailoverServer[] QueryFailoverServers(string parentId, bool useServerGroupFilter)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_failover_servers");
                // The boolean tells the procedure whether to filter by the group id bound next.
                BindBoolean("@FilterOnServerGroup", useServerGroupFilter);
                BindGuidType("@IDServerGroup", parentId);
                var reader = ExecuteReader();
                var failoverServers = new List<FailoverServer>();
                while (reader.Read())
                    failoverServers.Add(FailoverServerColumns.Bind(reader));
                return failoverServers.ToArray();
            });
        }

        /// <summary>
        /// Expects zero or one row: zero gives null, one gives the mapped server.
        /// </summary>
        public FailoverServer QueryFailoverServer(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_failover_server_by_id");
                BindGuidType("@IDFailoverServer", id);
                var reader = ExecuteReader();
                if (!reader.Read())
                    return null;
                FailoverServer failoverServer = FailoverServerColumns.Bind(reader);
                // A second row, or any further result set after the first row, throws
                // DatabaseConfigExtraRowsException instead of silently returning the first match.
                if (reader.Read() || reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return failoverServer;
            });
        }

        /// <summary>
        /// All requested ids must be found or the whole call fails; there is no partial result.
        /// </summary>
        public FailoverServer[] QueryFailoverServersByIds(string[] failoverServerIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_failover_server_by_ids");
                BindIdTable("@IDFailoverServerIds", failoverServerIds);
                DatabaseDataReader reader = ExecuteReader();
                List<FailoverServer> servers = new List<FailoverServer>();
                int count = 0;
                while (reader.Read())
                {
                    servers.Add(FailoverServerColumns.Bind(reader));
                    count++;
                }
                // The check compares rows against array entries, so each entry, duplicates
                // included, must produce its own row. For example, 3 ids in and 2 rows back throws
                // FailoverServerNotFoundException.
                if (count != failoverServerIds.Length)
                    throw new FailoverServerNotFoundException();
                return servers.ToArray();
            });
        }

        /// <summary>
        /// Writes a new failover server under the given parent and returns its id.
        /// </summary>
        public string CreateFailoverServer(string parentId, FailoverServer failoverServer)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The id is filled in on the caller's object, so the caller sees it after the
                // call. If the lambda runs a second time, the id set on the first run is kept
                // because it is no longer empty.
                if (string.IsNullOrEmpty(failoverServer.Id))
                    failoverServer.Id = Guid.NewGuid().ToString();
                PrepareStoredProcedure("create_failover_server");
                BindGuidType("@pkid", failoverServer.Id);
                BindGuidType("@ServiceId", failoverServer.ServiceId);
                BindGuidType("@parent_id", parentId);
                BindNameType("@Name", failoverServer.Name);
                BindDescription("@Description", failoverServer.Description);
                BindNameType("@HostName", failoverServer.HostName);
                // Position is stored in the GroupSequence column, which FailoverServerColumns
                // reads back as Int16.
                BindInt("@GroupSequence", failoverServer.Position);
                BindInt("@UdpPort", failoverServer.UdpPort);
                BindDescription("@DatabaseLocation", failoverServer.DatabasePath);
                // ClientEncryptionEnabled maps to the CertificateConfigured column, both here and
                // when reading.
                BindBoolean("@CertificateConfigured", failoverServer.ClientEncryptionEnabled);
                BindNameType("@WebServerHostName", failoverServer.WebServerHostName);
                BindInt("@WebServerPort", failoverServer.WebServerPort);
                ExecuteNonQuery();
                return failoverServer.Id;
            });
        }

        /// <summary>
        /// Only the fields bound below are written. Position goes through MoveToGroup, and the
        /// certificate and web server settings go through SetRecorderInformation.
        /// </summary>
        public void UpdateFailoverServer(FailoverServer failoverServer)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_failover_server");
                BindGuidType("@IDFailoverServer", failoverServer.Id);
                BindNameType("@Name", failoverServer.Name);
                BindDescription("@Description", failoverServer.Description);
                BindGuidType("@HotStandbyRecorderId", failoverServer.HotStandbyRecorderId);
                BindNameType("@HostName", failoverServer.HostName);
                BindInt("@UdpPort", failoverServer.UdpPort);
                BindDescription("@DatabaseLocation", failoverServer.DatabasePath);
                BindBoolean("@PublicAccessEnabled", failoverServer.PublicAccessEnabled);
                BindNameType("@PublicWebServerHostName", failoverServer.PublicWebServerHostName);
                BindInt("@PublicWebServerPort", failoverServer.PublicWebServerPort);
                BindNameType("@MulticastServerAddress", failoverServer.MulticastServerAddress);
                BindBoolean("@Enabled", failoverServer.Enabled);
                ExecuteNonQuery();
            });
        }

        public void DeleteFailoverServer(string failoverServerId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_failover_server");
                BindGuidType("@IDFailoverServer", failoverServerId);
                ExecuteNonQuery();
            });
        }

        public void MoveToGroup(string id, string targetGroupId, int insertAtPosition)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("move_failover_server");
                BindGuidType("@IDFailoverServer", id);
                BindGuidType("@IDTargetGroup", targetGroupId);
                // The int is narrowed to short under the default unchecked context. Values outside
                // -32768..32767 wrap, so 40000 becomes -25536.
                BindShort("@InsertAtPosition", (short)insertAtPosition);
                ExecuteNonQuery();
            });
        }

        public void SetEnabled(string id, bool enabled)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("change_failover_server_enabled");
                BindGuidType("@IDFailoverServer", id);
                BindBoolean("@Enabled", enabled);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Stores the values a recorder reports about itself: certificate use, web server address
        /// and port, version and time zone name.
        /// </summary>
        public void SetRecorderInformation(string id, bool clientEncryptionEnabled, string webserverHostName, int webserverPort, string version, string timeZone)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("set_failover_recorder_information");
                BindGuidType("@IDFailoverServer", id);
                BindBoolean("@CertificateConfigured", clientEncryptionEnabled);
                BindNameType("@WebServerHostName", webserverHostName);
                BindInt("@WebServerPort", webserverPort);
                BindNameType("@Version", version);
                BindNameType("@TimeZoneName", timeZone);
                ExecuteNonQuery();
            });
        }

        #region Private - Columns

        /// <summary>
        /// Turns the current reader row into a FailoverServer, using one static binder per column.
        /// </summary>
        private static class FailoverServerColumns
        {
            public static FailoverServer Bind(DatabaseDataReader reader)
            {
                // HotStandbyRecorderId falls back to the Guid.Empty text when the binder returns
                // null. DatabasePath falls back to an empty string, and CreatedDate-style defaults
                // are not applied here.
                var failoverServer = new FailoverServer
                {
                    Id = IdFailoverServer.GetString(reader, false),
                    HotStandbyRecorderId = HotStandbyRecorderId.GetString(reader, true) ?? Guid.Empty.ToString(),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader, true),
                    Position = Position.GetInt16(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    RelationIds = RelationIds.GetString(reader),
                    HostName = HostName.GetString(reader, true),
                    UdpPort = UdpPort.GetInt32(reader),
                    DatabasePath = DatabaseLocation.GetString(reader, true, string.Empty),
                    ClientEncryptionEnabled = CertificateConfigured.GetBoolean(reader),
                    WebServerHostName = WebServerHostName.GetString(reader),
                    WebServerPort = WebServerPort.GetInt32(reader),
                    PublicAccessEnabled = PublicAccessEnabled.GetBoolean(reader),
                    PublicWebServerHostName = PublicWebServerHostName.GetString(reader),
                    PublicWebServerPort = PublicWebServerPort.GetInt32(reader),
                    MulticastServerAddress = MulticastServerAddress.GetString(reader),
                    Enabled = Enabled.GetBoolean(reader),
                    ServiceId = RecordingServerServiceId.GetString(reader, false)
                };
                return failoverServer;
            }

            /// <summary>
            /// Each binder's column name must match a column returned by all three query procedures
            /// that this mapper serves.
            /// </summary>
            private static DatabaseColumnBinder IdFailoverServer = new DatabaseColumnBinder("IDFailoverServer");
            private static DatabaseColumnBinder HotStandbyRecorderId = new DatabaseColumnBinder("HotStandbyRecorderId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            /// <summary>
            /// The Position property is read from the GroupSequence column.
            /// </summary>
            private static DatabaseColumnBinder Position = new DatabaseColumnBinder("GroupSequence");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder HostName = new DatabaseColumnBinder("HostName");
            private static DatabaseColumnBinder UdpPort = new DatabaseColumnBinder("UdpPort");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");
            /// <summary>
            /// The DatabasePath property is read from the DatabaseLocation column.
            /// </summary>
            private static DatabaseColumnBinder DatabaseLocation = new DatabaseColumnBinder("DatabaseLocation");
            private static DatabaseColumnBinder CertificateConfigured = new DatabaseColumnBinder("CertificateConfigured");
            private static DatabaseColumnBinder WebServerHostName = new DatabaseColumnBinder("WebServerHostName");
            private static DatabaseColumnBinder WebServerPort = new DatabaseColumnBinder("WebServerPort");
            private static DatabaseColumnBinder PublicAccessEnabled = new DatabaseColumnBinder("PublicAccessEnabled");
            private static DatabaseColumnBinder PublicWebServerHostName = new DatabaseColumnBinder("PublicWebServerHostName");
            private static DatabaseColumnBinder PublicWebServerPort = new DatabaseColumnBinder("PublicWebServerPort");
            /// <summary>
            /// The ServiceId property is read from the IDRecordingServerService column.
            /// </summary>
            private static DatabaseColumnBinder RecordingServerServiceId = new DatabaseColumnBinder("IDRecordingServerService");
            private static DatabaseColumnBinder RelationIds = new DatabaseColumnBinder("RelationIds");
            private static DatabaseColumnBinder MulticastServerAddress = new DatabaseColumnBinder("MulticastServerAddress");
        }

        #endregion Private - Columns
    }
}
