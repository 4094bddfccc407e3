/*
 * Writes and removes enterprise items, global events and per-user item rights in a central SQL
 * Server database through stored procedures, and reads back a server's disabled devices. Each
 * public method runs one stored procedure inside
 * DBConnectionManager.SqlConnectionManager.ExecuteRetryable. The lambda passed to it creates,
 * fills and disposes its own command, so nothing from one attempt carries into another. Write
 * methods log a failure and rethrow it. ReadDisabledDevices logs the failure and returns whatever
 * list it holds. The two injected dependencies are never used for SQL; they are only handed to
 * each BaseItem built from a disabled-device row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.Data.SqlClient.Server;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Stateless apart from the two injected references, so one instance can serve any number of
    /// calls; all database access goes through the static DBConnectionManager rather than through
    /// injected state.
    /// </summary>
    public class ItemHandler : IItemHandler
    {
        /// <summary>
        /// Never read by this class; it is passed on to every BaseItem that ReadDisabledDevices
        /// creates.
        /// </summary>
        private readonly IAuditLogger _auditLogger;
        /// <summary>
        /// Likewise passed only to the BaseItem instances built in ReadDisabledDevices.
        /// </summary>
        private readonly IConfigFilterManager _configFilterManager;

        /// <summary>
        /// Both dependencies are required, because BaseItem construction later depends on them.
        /// </summary>
        public ItemHandler(IAuditLogger auditLogger, IConfigFilterManager configFilterManager)
        {
            // Rejecting null here makes a missing dependency fail at construction, not later while
            // reading disabled devices.
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
        }

        /// <summary>
        /// Sends every argument unchanged to [Central].[AddItemEnterprise]. What happens on a
        /// duplicate ID is decided by that procedure, not here.
        /// </summary>
        public void AddItem(Guid ID, Guid serverID, string name, string displayName, Guid type, DateTime lastChanged)
        {
            try
            {
                // Whatever retrying ExecuteRetryable does, each attempt reruns this whole lambda,
                // including building the command and its parameters.
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[AddItemEnterprise]"))
                        {
                            // Without StoredProcedure the command text would be run as a SQL batch
                            // instead of being called as a procedure name with named parameters.
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@id", SqlDbType.UniqueIdentifier) {Value = ID},
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@name", SqlDbType.NVarChar) {Value = name},
                                new DatabaseParameter("@type", SqlDbType.UniqueIdentifier) {Value = type},
                                new DatabaseParameter("@displayname", SqlDbType.NVarChar) {Value = displayName},
                                new DatabaseParameter("@lastchanged", SqlDbType.DateTime) { Value = lastChanged } );

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, so the stack trace survives only through the rethrow
                // below.
                Log.Error("ItemHandler", "Failed to add enterprise item to database with item name = " + name + ". Exception: " + ex.Message);
                // A bare throw keeps the original stack trace for the caller, which has to handle
                // the failure itself.
                throw;
            }
        }

        /// <summary>
        /// Same as AddItem plus a rights argument. The string is sent typed as XML, so its shape
        /// must match what [Central].[AddItemWithRightsEnterprise] expects, and malformed XML fails
        /// on the server.
        /// </summary>
        public void AddItemWithRights(Guid ID, Guid serverID, string name, string displayName, Guid type, string rights, DateTime lastChanged)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[AddItemWithRightsEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@id", SqlDbType.UniqueIdentifier) {Value = ID},
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@name", SqlDbType.NVarChar) {Value = name},
                                new DatabaseParameter("@type", SqlDbType.UniqueIdentifier) {Value = type},
                                new DatabaseParameter("@displayname", SqlDbType.NVarChar) {Value = displayName},
                                new DatabaseParameter("@rights", SqlDbType.Xml) { Value = rights },
                                new DatabaseParameter("@lastchanged", SqlDbType.DateTime) { Value = lastChanged });

                            cmd.ExecuteNonQuery();
                        }
                    }

                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to add enterprise item with rights to database with item name = " + name + ". Exception: " + ex.Message);
                throw;
            }
        }

        public virtual bool AddItemRights(Guid userId, Guid serverId, IEnumerable<Guid> itemIds)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[AddItemRightsEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandTimeout = 300; // 5 minutes timeout because it can take a while to add rights for many items
                            
                            // A Structured parameter is a table-valued parameter. Each row carries
                            // one GUID in a single UniqueIdentifier column named UniqueId, built
                            // from the metadata below.
                            var uniqueIdParameter = new DatabaseParameter("@items", SqlDbType.Structured);
                            // Added without a value; it becomes an output parameter further down,
                            // before execution.
                            var results = new DatabaseParameter("@result", SqlDbType.Int);
                            
                            cmd.AddParameters(
                                new DatabaseParameter("@userid", SqlDbType.UniqueIdentifier) {Value = userId},
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverId},
                                uniqueIdParameter,
                                results);

                            // Prepare metadata for Table Value Parameter
                            SqlMetaData uniqueIdType = new SqlMetaData("UniqueId", SqlDbType.UniqueIdentifier);

                            // Any and the Select below each enumerate itemIds, so a lazily built
                            // sequence is run twice. An empty sequence sends null for @items
                            // instead of an empty set of records.
                            if (itemIds.Any())
                            {
                                // Fill Table Value Parameter with ids
                                var parameter = itemIds
                                    .Select((g) => { var dataRecord = new SqlDataRecord(uniqueIdType); dataRecord.SetGuid(0, g); return dataRecord; })
                                    .ToList();

                                // Each SqlDataRecord shares the same metadata and holds its GUID
                                // at ordinal 0. Three ids therefore become three rows in @items.
                                uniqueIdParameter.Value = parameter.ToArray();
                            }
                            else
                            {
                                uniqueIdParameter.Value = null;
                            }

                            // Must be set before ExecuteNonQuery so the value the procedure
                            // assigns comes back in results.Value.
                            results.Direction = ParameterDirection.Output;

                            cmd.ExecuteNonQuery();

                            // Example: an output of 2 gives "2", which parses to 2 and returns
                            // true; 0 returns false. A DBNull output gives an empty string, so
                            // int.Parse throws. An exception that escapes ExecuteRetryable is
                            // logged and rethrown by the catch below.
                            return int.Parse(results.Value.ToString(), CultureInfo.InvariantCulture) > 0;
                        }
                    }

                );
                
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to add enterprise item rights to database with userID = " + userId + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Takes the same arguments as AddItem but calls [Central].[AddItemFullRightsEnterprise].
        /// Which rights that means is defined by the procedure.
        /// </summary>
        public void AddItemFullRights(Guid ID, Guid serverID, string name, string displayName, Guid type, DateTime lastChanged)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        // Written inside the lambda, so this debug line appears once per attempt,
                        // not once per call.
                        Log.Debug("ItemHandler", "Adding item rights for: " + name);

                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[AddItemFullRightsEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@id", SqlDbType.UniqueIdentifier) {Value = ID},
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@name", SqlDbType.NVarChar) {Value = name},
                                new DatabaseParameter("@type", SqlDbType.UniqueIdentifier) {Value = type},
                                new DatabaseParameter("@displayname", SqlDbType.NVarChar) {Value = displayName},
                                new DatabaseParameter("@lastchanged", SqlDbType.DateTime) { Value = lastChanged } );

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                // The text matches AddItem's message, so the log line alone does not tell the two
                // methods apart.
                Log.Error("ItemHandler", "Failed to add enterprise item to database with item name = " + name + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Unlike the item methods, no display name is sent; only id, server, name, type and
        /// timestamp reach [Central].[AddEventEnterprise].
        /// </summary>
        public void AddGlobalEvent(Guid ID, Guid serverID, string name, Guid type, DateTime lastChanged)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[AddEventEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@id", SqlDbType.UniqueIdentifier) {Value = ID},
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@name", SqlDbType.NVarChar) {Value = name},
                                new DatabaseParameter("@type", SqlDbType.UniqueIdentifier) {Value = type},
                                new DatabaseParameter("@lastchanged", SqlDbType.DateTime) { Value = lastChanged} );

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to add enterprise global event to database with event name = " + name + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Passes only a server id and a timestamp. Which items count as obsolete relative to that
        /// timestamp is decided entirely by [Central].[ItemCleanupEnterprise].
        /// </summary>
        public void ItemsCleanup(Guid serverID, DateTime timestamp)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[ItemCleanupEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@timestamp", SqlDbType.DateTime) { Value = timestamp} );

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to cleanup obsolete enterprise items with serverID = " + serverID + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Event counterpart of ItemsCleanup, taking the same two arguments but calling
        /// [Central].[EventCleanupEnterprise].
        /// </summary>
        public void EventsCleanup(Guid serverID, DateTime timestamp)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[EventCleanupEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@timestamp", SqlDbType.DateTime) { Value = timestamp});

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to cleanup obsolete enterprise events with serverID = " + serverID + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// recordingServerIDs is a string sent as XML, so it must be well-formed XML in the form
        /// the procedure parses. The item type is not a parameter and is always Kind.Server.
        /// </summary>
        public void ServerItemCleanup(Guid serverID, String recordingServerIDs)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[ServerItemCleanupEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            // Kind.Server, from VideoOS.Platform, fixes @itemtype, so this call
                            // only ever targets server-kind items under the given parent server.
                            cmd.AddParameters(
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverID },
                                new DatabaseParameter("@recordingserverids", SqlDbType.Xml) { Value = recordingServerIDs },
                                new DatabaseParameter("@itemtype", SqlDbType.UniqueIdentifier) { Value = Kind.Server});

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to cleanup obsolete enterprise recording server with parent serverID = " + serverID + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Virtual, like the other remove and read methods, so a subclass can override it. Removes
        /// one user's item rights on one server through [Central].[RemoveItemRightsEnterprise].
        /// </summary>
        public virtual void RemoveItemRights(Guid serverID, Guid userID)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[RemoveItemRightsEnterprise]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(
                                new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverID},
                                new DatabaseParameter("@userid", SqlDbType.UniqueIdentifier) { Value = userID } );

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to remove all item rights for userID = " + userID + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends only the server id; the scope of removal is whatever [Central].[RemoveAllItems]
        /// does for that server.
        /// </summary>
        public virtual void RemoveAllItems(Guid serverId)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[RemoveAllItems]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverId});

                            cmd.ExecuteNonQuery();
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Log.Error("ItemHandler", "Failed to remove all items on serverId = " + serverId + ". Exception: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Unlike the write methods this never rethrows: a database error yields an empty or
        /// partial list, so callers cannot tell failure from having no disabled devices.
        /// </summary>
        public virtual IEnumerable<BaseItem> ReadDisabledDevices(Guid serverId)
        {
            // Initialised here so the method returns a non-null list even if no attempt ever
            // reaches the lambda.
            List<BaseItem> items = new List<BaseItem>();

            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                    {
                        // Replaced at the start of each attempt, so a retried run starts empty
                        // instead of appending the same rows again.
                        items = new List<BaseItem>();
                        using (DatabaseCommand cmd = connection.CreateCommand("[Central].[GetDisabledDevices]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.AddParameters(new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) {Value = serverId});

                            using (DatabaseDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // These defaults mark a column as missing; the check below
                                    // drops any row that keeps one of them.
                                    Guid sID  = Guid.Empty;
                                    Tuple<ItemType, int> itemType = null;
                                    Guid id = Guid.Empty;
                                    String itemName = null;

                                    // Nulls are checked by column name, but ID, ServerID and Type
                                    // are then read by fixed ordinals 0, 1 and 4. The procedure's
                                    // result set must keep ID first, ServerID second and Type
                                    // fifth.
                                    if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                                        itemName = reader.GetString(reader.GetOrdinal("Name"));
                                    if (!reader.IsDBNull(reader.GetOrdinal("ID")))
                                        id = reader.GetGuid(0);
                                    if (!reader.IsDBNull(reader.GetOrdinal("ServerID")))
                                        sID = reader.GetGuid(1);
                                    if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                                        itemType = EventServerTypes.EventServerTypeToItemType(reader.GetGuid(4));

                                    // A row survives only if all four values are present; for
                                    // example, a row with a NULL Name or an unmapped Type is
                                    // skipped silently.
                                    if (sID != Guid.Empty && itemType != null && id != Guid.Empty && itemName != null)
                                    {
                                        // The id is used twice, once as its string form and once
                                        // as the GUID. Both injected dependencies go to every
                                        // item.
                                        BaseItem newItem = new BaseItem(sID, itemType.Item1, id.ToString(), itemName, id, _auditLogger, _configFilterManager);
                                        // Item2 of the mapped tuple is the subtype, set after
                                        // construction because the constructor takes only the
                                        // ItemType.
                                        newItem.Subtype = itemType.Item2;
                                        items.Add(newItem);
                                    }
                                }
                            }
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                // Logged and not rethrown. Rows read before a failure in the last attempt stay in
                // items and are returned.
                Log.Error("ItemHandler", "Reading disabled devices from database failed. Exception: " + ex.Message);
            }
            // Returns the list built by the last attempt that ran, or the empty list from the
            // start if none did.
            return items;
        }
    }
}
