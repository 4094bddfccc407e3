/*
 * Reads and updates evidence-lock data through stored procedures. It covers yes/no checks for a
 * device or a recording server, the device and recorder rows for a set of lock IDs, listings of
 * lock IDs, and writing per-device sizes for one lock. Each public method wraps its database work
 * in Connection.ExecuteRetryable. On DatabaseException it calls MapException and then rethrows the
 * original exception. Sizes are sent as a table-valued parameter built from SqlDataRecord rows,
 * whose layout is fixed by one shared metadata array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient.Server;
using VideoOS.Common.Integration.Command;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class EvidenceLockComponent : VmoResourceComponent, IEvidenceLockComponent
    {
        public EvidenceLockComponent()
        {
        }

        /// <summary>
        /// The device ID is sent as an NVarChar of length 256. The scalar is unboxed directly to
        /// bool, so a null or DBNull result throws instead of reading as false.
        /// </summary>
        public bool DeviceHasEvidenceLock(string deviceId)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("device_has_markeddata");
                    BindString("@IDDevice", deviceId, 256, false, SqlDbType.NVarChar);
                    return (bool)ExecuteScalar();
                });
            }
            catch (DatabaseException e)
            {
                MapException(e);
                throw;
            }
        }

        /// <summary>
        /// Returns one DeviceEvidenceLockData per row the procedure returns, in the order the
        /// procedure returns them.
        /// </summary>
        public List<DeviceEvidenceLockData> QueryDeviceEvidenceLocks(IEnumerable<Guid> evidenceLockIds)
        {
            var evidenceLocks = new List<DeviceEvidenceLockData>();
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("device_evidence_lock_query_by_ids");
                    BindIdTable("@evidence_lock_ids", evidenceLockIds);
                    DatabaseDataReader reader = ExecuteReader();
                    while (reader.Read())
                    {
                        evidenceLocks.Add(DeviceEvidenceLockColumns.Bind(reader));
                    }
                    return evidenceLocks;
                });
            }
            catch (DatabaseException e)
            {
                MapException(e);
                throw;
            }
        }

        /// <summary>
        /// Reads the first column of each row as a Guid. The list is created inside the lambda, so
        /// every attempt starts empty. No rows gives an empty list, not null.
        /// </summary>
        public List<Guid> QueryAllEvidenceLockIds()
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    var ids = new List<Guid>();
                    PrepareStoredProcedure("markeddata_query_all_ids");

                    var reader = ExecuteReader();
                    while (reader.Read())
                    {
                        ids.Add(reader.GetGuid(0));
                    }
                    return ids;
                });
            }
            catch (DatabaseException e)
            {
                MapException(e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same scalar-to-bool pattern as DeviceHasEvidenceLock, keyed by a recorder ID
        /// bound as a Guid.
        /// </summary>
        public bool RecorderHasLockedDeviceDataDistribution(Guid id)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("recording_server_has_locked_device_data_distribution");
                    BindGuidType("@recorder_id", id);
                    return (bool)ExecuteScalar();
                });
            }
            catch (DatabaseException e)
            {
                MapException(e);
                throw;
            }
        }

        /// <summary>
        /// Returns true whenever it returns at all. Failures surface as exceptions, never as a
        /// false result.
        /// </summary>
        public bool UpdateEvidenceLockSize(Guid evidenceLockId, IEnumerable<DeviceEvidenceLockSize> deviceEvidenceLockSizes)
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("markeddata_update_sizes");
                    BindGuidType("@IDMarkedData", evidenceLockId);
                    BindEvidenceLockSizeTable("@StickerSizes", deviceEvidenceLockSizes);
                    ExecuteNonQuery();
                    return true;
                });
            }
            catch (DatabaseException e)
            {
                MapException(e);
                throw;
            }
        }

        /// <summary>
        /// A null sequence is replaced with an empty one, so the table parameter is still sent,
        /// with zero rows. Each size becomes one SqlDataRecord, and ToList fills the row list
        /// before binding, so the source is enumerated once. The table type name
        /// tvp_StickerSizeTable must exist in the database with a matching column layout.
        /// </summary>
        private DatabaseParameter BindEvidenceLockSizeTable(string parameterName, IEnumerable<DeviceEvidenceLockSize> deviceEvidenceLockSizes)
        {
            deviceEvidenceLockSizes = deviceEvidenceLockSizes ?? Enumerable.Empty<DeviceEvidenceLockSize>();
            Func<DeviceEvidenceLockSize, SqlDataRecord> bindSizeRow = stickers => BindDeviceEvidenceLockSizeRow(stickers, _metadataEvidenceLockSize);
            return BindTable(parameterName, "tvp_StickerSizeTable", deviceEvidenceLockSizes.Select(bindSizeRow).ToList(), true);
        }

        /// <summary>
        /// The order of this array sets the ordinals that BindDeviceEvidenceLockSizeRow writes to:
        /// IDDevice at 0 as uniqueidentifier and Size at 1 as bigint.
        /// </summary>
        private static readonly SqlMetaData[] _metadataEvidenceLockSize =
        {
            new SqlMetaData("IDDevice", SqlDbType.UniqueIdentifier),
            new SqlMetaData("Size", SqlDbType.BigInt)
        };

        /// <summary>
        /// Writes DeviceId to ordinal 0 and Size to ordinal 1. Reordering the metadata array
        /// without changing these indexes would put values into the wrong columns or fail on a type
        /// mismatch.
        /// </summary>
        private static SqlDataRecord BindDeviceEvidenceLockSizeRow(DeviceEvidenceLockSize value, SqlMetaData[] type)
        {
            var row = new SqlDataRecord(type);
            row.SetGuid(0, value.DeviceId);
            row.SetInt64(1, value.Size);
            return row;
        }

        /// <summary>
        /// The using block disposes the reader once all rows are read, and also when reading
        /// throws. No rows gives an empty list, not null.
        /// </summary>
        public IEnumerable<Guid> QueryEvidenceLockIdsWithoutSize()
        {
            try
            {
                return Connection.ExecuteRetryable(() =>
                {
                    var ids = new List<Guid>();
                    PrepareStoredProcedure("markeddata_query_ids_without_size");
                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ids.Add(reader.GetGuid(0));
                        }
                    }
                    return ids;
                });
            }
            catch (DatabaseException e)
            {
                MapException(e);
                throw;
            }
        }

        private static class DeviceEvidenceLockColumns
        {
            private static readonly DatabaseColumnBinder IDMarkedData = new DatabaseColumnBinder("IDMarkedData");
            private static DatabaseColumnBinder IDDevice = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder IDRecorder = new DatabaseColumnBinder("IDRecorder");

            /// <summary>
            /// Maps the reader's current row, so Read must already have returned true.
            /// </summary>
            internal static DeviceEvidenceLockData Bind(DatabaseDataReader reader)
            {
                return new DeviceEvidenceLockData
                {
                    IdEvidenceLock = IDMarkedData.GetGuid2(reader),
                    IdDevice = IDDevice.GetStringAsGuid(reader),
                    IdRecorder = IDRecorder.GetStringAsGuid(reader)
                };
            }
        }
    }

    /// <summary>
    /// One flat result row that pairs an evidence-lock ID with the device and recorder IDs from the
    /// same row.
    /// </summary>
    internal sealed class DeviceEvidenceLockData
    {
        public Guid IdEvidenceLock { get; set; }
        public Guid IdRecorder { get; set; }
        public Guid IdDevice { get; set; }
    }
}
