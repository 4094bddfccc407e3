/*
 * Brings the stored permission masks for one user id and security namespace in the Central
 * SecurityPermissionsTable into line with a given set of item masks. It reads the current rows,
 * splits the difference into items to remove, add and update, and then applies each list in its
 * own retryable transaction. One lock serializes the whole read, compare and write cycle within
 * the process. Errors are logged and never reach the caller. Because each write step catches its
 * own errors, a failed step does not stop the ones after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient.Server;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Platform.Proxy.SecurityApi;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    internal static class SecurityPermissionRepository
    {
        /// <summary>
        /// These names appear both in the SQL text and in the bound parameters, so the two must
        /// stay identical.
        /// </summary>
        private const string userIdParam = "@UserId";
        private const string secParam = "@SecNS";
        private const string itemIdParam = "@ItemId";
        private const string maskParam = "@Mask";
        private const string itemIdsParam = "@itemIds";
        /// <summary>
        /// Names the table-valued parameter type used by the DELETE join. Its column is UniqueId,
        /// which matches the SqlMetaData below.
        /// </summary>
        private const string uniqueIdentifierListTypeName = "[Central].[UniqueIdentifierListType]";

        private static object _lock = new object();

        internal static void StoreSecurityPermissionData(string userId, Guid securityNamespaceId, ObjectPermissionsModel[] items)
        {
            try
            {
                lock (_lock)
                {
                    // ToDictionary throws on a duplicate item id or a null array. The outer catch
                    // only logs this, so no row is read or written in that case.
                    var permissions = items.ToDictionary(i => i.id, i => i.mask);
                    // If reading fails the exception is caught below and nothing is written.
                    var existing = ReadCurrentSettings(userId, securityNamespaceId);
                    var toBeAdded = new List<ItemIdMask>();
                    var toBeRemoved = new List<Guid>();
                    var toBeUpdated = new List<ItemIdMask>();

                    foreach (var keyValuePair in permissions)
                    {
                        // For example, existing {A:1, B:2, D:5} and incoming {A:1, B:3, C:4} give
                        // an update of B to 3, an add of C, and a removal of D; A stays untouched.
                        if (existing.TryGetValue(keyValuePair.Key, out var mask))
                        {
                            if (keyValuePair.Value != mask)
                            {
                                toBeUpdated.Add(new ItemIdMask(keyValuePair.Key, keyValuePair.Value));
                            }
                        }
                        else
                        {
                            toBeAdded.Add(new ItemIdMask(keyValuePair.Key, keyValuePair.Value));
                        }
                    }

                    foreach (var keyValuePair in existing)
                    {
                        if (!permissions.ContainsKey(keyValuePair.Key))
                        {
                            toBeRemoved.Add(keyValuePair.Key);
                        }
                    }

                    // The three lists hold disjoint item ids, so the order of the calls does not
                    // change which rows end up stored. Each call swallows its own failure, so a
                    // failed removal still lets the adds and updates run.
                    RemovePermissions(userId, securityNamespaceId, toBeRemoved);
                    AddPermissions(userId, securityNamespaceId, toBeAdded);
                    UpdatePermissions(userId, securityNamespaceId, toBeUpdated);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller gets no signal that the store did not
                // happen.
                Log.Error(nameof(SecurityPermissionRepository), ex.Message);
            }
        }

        /// <summary>
        /// Logs and rethrows any read error, so the retry wrapper sees the failure.
        /// </summary>
        private static Dictionary<Guid, ulong> ReadCurrentSettings(string userId, Guid securityNamespaceId)
        {
            // Returns a map from item id to mask for the given user and namespace, or an empty map
            // when no rows match.
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                try
                {
                    using (var cmd = connection.CreateCommand())
                    {

                        cmd.CommandText = $"SELECT ItemId, Mask FROM [Central].[SecurityPermissionsTable] " +
                                                    $"WHERE [SID] = {userIdParam} AND [SecNS] = {secParam} ";

                        cmd.AddParameter(new DatabaseParameter(userIdParam, System.Data.SqlDbType.VarChar, 128) { Value = userId });
                        cmd.AddParameter(new DatabaseParameter(secParam, System.Data.SqlDbType.UniqueIdentifier) { Value = securityNamespaceId});

                        var guidReader = new DatabaseColumnBinder("ItemId");
                        var maskReader = new DatabaseColumnBinder("Mask");

                        Dictionary<Guid, ulong> currents = new Dictionary<Guid, ulong>();
                        using (var reader = cmd.ExecuteReader(System.Data.CommandBehavior.Default))
                        {
                            while (reader.Read())
                            {
                                Guid itemId = guidReader.GetGuid2(reader);
                                // Mask is stored as BIGINT. The cast to ulong reverses the
                                // unchecked long cast used on write, so masks with the top bit set
                                // round-trip; for example, long.MinValue reads back as
                                // 0x8000000000000000.
                                ulong mask = (ulong)maskReader.GetInt64(reader);
                                // The indexer lets a repeated ItemId row overwrite the earlier one
                                // instead of throwing.
                                currents[itemId] = mask;
                            }
                        }
                        return currents;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(nameof(SecurityPermissionRepository), ex.Message);
                    throw;
                }
                return new Dictionary<Guid, ulong>();
            });

        }

        private static void RemovePermissions(string userId, Guid securityNamespaceId, List<Guid> toBeRemoved)
        {
            if (toBeRemoved == null || toBeRemoved.Count == 0)
            {
                return;
            }
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    // Rolling back and rethrowing lets the failure leave ExecuteRetryable and
                    // reach the logging catch below.
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (var cmd = connection.CreateCommand())
                            {
                                // All listed ids are deleted in one statement by joining the
                                // table-valued parameter against the table.
                                cmd.CommandText = $"DELETE spt " +
                                                  $"  FROM [Central].[SecurityPermissionsTable] spt " +
                                                  $" INNER JOIN {itemIdsParam} ids ON ids.[UniqueId] = spt.[ItemId]" +
                                                  $" WHERE spt.[SID] = {userIdParam} AND spt.[SecNS] = {secParam} ";
                                cmd.AddParameter(new DatabaseParameter(userIdParam, System.Data.SqlDbType.VarChar, 128) { Value = userId });
                                cmd.AddParameter(new DatabaseParameter(secParam, System.Data.SqlDbType.UniqueIdentifier) { Value = securityNamespaceId });
                                // The guard above means the list is non-empty here, so
                                // GuidListParameter takes its record-array path.
                                cmd.AddParameter(GuidListParameter(itemIdsParam, toBeRemoved));
                                cmd.ExecuteNonQuery();

                                transaction.Commit();
                            }
                        }
                        catch
                        {
                            transaction.Rollback();
                            throw;
                        }


                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(SecurityPermissionRepository), $"Error removing permissions: {e.Message}");
            }
        }

        private static void AddPermissions(string userId, Guid securityNamespaceId, List<ItemIdMask> toBeAdded)
        {
            if (toBeAdded == null || toBeAdded.Count == 0)
            {
                return;
            }
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.CommandText = $"INSERT INTO [Central].[SecurityPermissionsTable] (SID, SecNS, ItemId, Mask) VALUES ({userIdParam}, {secParam}, {itemIdParam}, {maskParam})";
                                foreach (var item in toBeAdded)
                                {
                                    // One command is reused for every row, so its parameters are
                                    // cleared first and each execution binds only one set of
                                    // values.
                                    cmd.Command.Parameters.Clear();
                                    cmd.AddParameter(new DatabaseParameter(userIdParam, System.Data.SqlDbType.VarChar, 128) { Value = userId });
                                    cmd.AddParameter(new DatabaseParameter(secParam, System.Data.SqlDbType.UniqueIdentifier) { Value = securityNamespaceId });
                                    cmd.AddParameter(new DatabaseParameter(itemIdParam, System.Data.SqlDbType.UniqueIdentifier) { Value = item.ItemId });
                                    // The unchecked cast keeps all 64 bits, so ulong.MaxValue is
                                    // stored as -1 rather than overflowing.
                                    cmd.AddParameter(new DatabaseParameter(maskParam, System.Data.SqlDbType.BigInt) { Value = unchecked((long)item.Mask) });
                                    cmd.Prepare();
                                    cmd.ExecuteNonQuery();
                                }

                                // The commit comes after the loop, so one failing insert rolls
                                // back every insert in this call.
                                transaction.Commit();
                            }
                        }
                        catch 
                        {
                            transaction.Rollback();
                            throw;
                        }
                        
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(SecurityPermissionRepository), $"Error adding permissions: {e.Message}");
            }
        }

        private static void UpdatePermissions(string userId, Guid securityNamespaceId, List<ItemIdMask> toBeUpdated)
        {
            if (toBeUpdated == null || toBeUpdated.Count == 0)
            {
                return;
            }
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (var cmd = connection.CreateCommand())
                            {
                                // Each statement touches only the row matching user, namespace and
                                // item. If that row has vanished in the meantime, zero rows change
                                // and no error is raised.
                                cmd.CommandText = $"UPDATE [Central].[SecurityPermissionsTable] SET [Mask] = {maskParam} " +
                                                  $"WHERE [SID] = {userIdParam} AND [SecNS] = {secParam} AND [ItemId] = {itemIdParam}";
                                foreach (var item in toBeUpdated)
                                {
                                    cmd.Command.Parameters.Clear();
                                    cmd.AddParameter(new DatabaseParameter(userIdParam, System.Data.SqlDbType.VarChar, 128) { Value = userId });
                                    cmd.AddParameter(new DatabaseParameter(secParam, System.Data.SqlDbType.UniqueIdentifier) { Value = securityNamespaceId });
                                    cmd.AddParameter(new DatabaseParameter(itemIdParam, System.Data.SqlDbType.UniqueIdentifier) { Value = item.ItemId });
                                    cmd.AddParameter(new DatabaseParameter(maskParam, System.Data.SqlDbType.BigInt) { Value = unchecked((long)item.Mask) });
                                    cmd.Prepare();
                                    cmd.ExecuteNonQuery();
                                }
                                // As with the inserts, one failing update rolls back every update
                                // in this call.
                                transaction.Commit();
                            }
                        }
                        catch 
                        {
                            transaction.Rollback();
                            throw;
                        }
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(SecurityPermissionRepository), $"Error updating permissions: {e.Message}");
            }
        }

        /// <summary>
        /// Builds a structured parameter of the table type. A null list binds DBNull, an empty list
        /// binds a null Value, and any other list binds an array of one-column records.
        /// </summary>
        internal static DatabaseParameter GuidListParameter(string parameterName, IList<Guid> guids)
        {
            if (guids == null)
            {
                return new DatabaseParameter(parameterName, System.Data.SqlDbType.Structured) { TypeName = uniqueIdentifierListTypeName, Value = DBNull.Value };
            }
            if (guids.Count == 0)
            {
                return new DatabaseParameter(parameterName, System.Data.SqlDbType.Structured) { TypeName = uniqueIdentifierListTypeName, Value = null };
            }

            // The column name must match the UniqueId column that the DELETE joins on.
            var metaData = new SqlMetaData("UniqueId", System.Data.SqlDbType.UniqueIdentifier);
            var records = guids.Select(g =>
            {
                var record = new SqlDataRecord(metaData);
                record.SetGuid(0, g);
                return record;
            });
            // ToArray builds every record at once, before the parameter is handed to the command.
            return new DatabaseParameter(parameterName, System.Data.SqlDbType.Structured) { TypeName = uniqueIdentifierListTypeName, Value = records.ToArray() };
        }

        /// <summary>
        /// Pairs an item id with the mask to write for it in the add and update lists.
        /// </summary>
        private sealed class ItemIdMask
        {
            public Guid ItemId { get; set; }
            public ulong Mask { get; set; }

            internal ItemIdMask(Guid itemId, ulong mask)
            {
                this.ItemId = itemId;
                this.Mask = mask;
            }
        }
    }
}
