/*
 * Wraps the marked-data stored procedures. Each method prepares one procedure, binds its
 * parameters, and either executes it or reads rows. Database errors are passed to MapException and
 * then rethrown. Sticker sizes are sent as a table-valued parameter whose two columns are defined
 * by _metadataStickerSize. MarkedDataColumns turns reader rows into ids or EvidenceLockRestoreData
 * values. Device lookups and deletion use the same per-device query, and the paged search feeds
 * the restore flow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Microsoft.Data.SqlClient.Server;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Resource component.
    /// </summary>
    internal sealed class MarkedDataDeviceComponent : VmoResourceComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkedDataDeviceComponent"/> class.
        /// </summary>
        /// <param name="connectionString">A database connection string.</param>
        public MarkedDataDeviceComponent(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Determines if protected by evidence lock or removed data from the metadata collection.
        /// </summary>
        /// <param name="deviceId">The device guid.</param>
        /// <param name="isProtected">Search only protected marked data. -1 - no condition, 1 - only protected marked data.</param>
        /// <returns>True if the device is in the metadata collection; otherwise false.</returns>
        public bool DeviceExists(string deviceId, int isProtected)
        {
            // Loads every matching id just to test whether at least one exists.
            return 0 < GetMetadataByDevice(deviceId, isProtected).Count;
        }

        /// <summary>
        /// Create evidence lock from restore
        /// </summary>
        public void CreateEvidenceLock(string id, string retentionId, string[] devices, string userName, string header, DateTime startTime, DateTime endTime, DateTime expire, IEnumerable<StickerSize> stickerSizes, Guid sessionId)
        {
            try
            {
                PrepareStoredProcedure("create_markeddata");
                // id must be a Guid string, or new Guid throws FormatException before the database
                // is called.
                BindGuidType("@IDMarkedData", new Guid(id));
                BindString("@IDRetention", retentionId, 50, true, SqlDbType.NVarChar);
                BindIdTable("@IDDevices", devices);
                // The restored marker text is used for both the reference and the description.
                BindNameType("@Reference", Properties.Resources.EvidenceLock_Restored);
                BindNameType("@UserName", userName);
                BindLongNameType("@Header", header);
                BindDescription("@Description", Properties.Resources.EvidenceLock_Restored);
                BindInt("@MarkDataType", (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData);
                // Times are stored as ticks. TagTime reuses the start time.
                BindLong("@StartTime", startTime.Ticks);
                BindLong("@TagTime", startTime.Ticks);
                BindLong("@EndTime", endTime.Ticks);
                BindBoolean("@Protected", true);
                BindInt("@RetentionType", (int)OptionType.UserDefined);
                // Units of -1 go with the explicit-expiry retention type (OptionType.UserDefined);
                // the actual expiry is carried by @RetentionExpire.
                BindInt("@RetentionUnits", -1);
                BindLong("@RetentionExpire", expire.Ticks);
                // The protection size is the sum of all sticker sizes. stickerSizes must not be
                // null here, because Sum runs before the null-tolerant table binding.
                BindLong("@ProtectionSize", stickerSizes.Sum(ss => ss.Size));
                BindStickerSizeTable("@StickerSizes", stickerSizes);
                BindGuidType("@session_id", sessionId);

                ExecuteNonQuery();
            }
            catch (DatabaseException ex)
            {
                // MapException is given the chance to translate the error. If it returns, the
                // original exception is rethrown unchanged.
                MapException(ex);
                throw;
            }
        }

        DatabaseParameter BindStickerSizeTable(string parameterName, IEnumerable<StickerSize> stickerSizes)
        {
            // A null sequence becomes an empty table instead of failing.
            stickerSizes = stickerSizes ?? Enumerable.Empty<StickerSize>();

            return BindTable(
                parameterName,
                "tvp_StickerSizeTable",
                stickerSizes.Select(stickers => BindStickerSizeRow(stickers, _metadataStickerSize)).ToList(),
                true
            );
        }

        private static SqlDataRecord BindStickerSizeRow(StickerSize value, SqlMetaData[] type)
        {
            // The ordinals follow _metadataStickerSize: 0 is the device Guid and 1 is the size as
            // a 64-bit integer.
            SqlDataRecord record = new SqlDataRecord(type);
            record.SetGuid(0, value.DeviceId);
            record.SetInt64(1, value.Size);
            return record;
        }

        public List<Guid> GetMetadataByDevice(string deviceId, int isProtected)
        {
            try
            {
                PrepareStoredProcedure("query_markeddata_device_item");
                BindString("@IDDevice", deviceId, 256, false, SqlDbType.NVarChar);
                // The parameter doc describes -1 as no filter and 1 as protected only.
                BindInt("@Protected", isProtected);
                DatabaseDataReader reader = ExecuteReader();
                var result = new List<Guid>();
                while (reader.Read())
                {
                    result.Add(MarkedDataColumns.Bind(reader));
                }

                return result;
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public void RemoveMarkedData(string deviceId)
        {
            try
            {
                // Passes -1, so every marked-data row for the device is deleted, protected or not.
                List<Guid> idList = GetMetadataByDevice(deviceId, -1);
                if (idList.Count > 0)
                {
                    // One session id is shared by all the deletes in this call.
                    Guid sessionId = Guid.NewGuid();
                    foreach (Guid id in idList)
                    {
                        PrepareStoredProcedure("delete_markeddata");
                        BindGuidType("@IDMarkedData", id);
                        BindGuidType("@session_id", sessionId);
                        ExecuteNonQuery();
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Query evidence lock marked data visible to the given roles, one page at a time.
        /// </summary>
        /// <param name="roles">The roles person is in</param>
        /// <param name="pageIndex">Index to skip records from database</param>
        /// <param name="pageSize">Number of records to pull from database</param>
        /// <returns>List of evidence lock marked data for the given roles</returns>
        public List<EvidenceLockRestoreData> QueryAllMarkedData(string[] roles, int pageIndex, int pageSize)
        {
            PrepareStoredProcedure("query_markeddata_search");
            BindIdTable("@RoleIds", roles);
            // Null device and user filters, empty search text and all-zero time bounds, since
            // DateTime.MinValue.Ticks is 0, are passed so that only roles, type and paging narrow
            // the result.
            BindIdTable("@IDDevices", (string[])null);
            BindResultTable("@Users", null);
            BindString("@SearchText", null, 512, true, SqlDbType.NVarChar);
            BindLong("@MarkedDataFromTime", DateTime.MinValue.Ticks);
            BindLong("@MarkedDataToTime", DateTime.MinValue.Ticks);
            BindLong("@TagTimeFromTime", DateTime.MinValue.Ticks);
            BindLong("@TagTimeToTime", DateTime.MinValue.Ticks);
            BindLong("@RetentionExpireFromTime", DateTime.MinValue.Ticks);
            BindLong("@RetentionExpireToTime", DateTime.MinValue.Ticks);
            // pageIndex counts pages, not rows; the caller steps it 0, 1, 2 and so on.
            BindLong("@PageIndex", pageIndex);
            BindLong("@PageSize", pageSize);
            // Sorts by the Header column name in ascending order, which keeps the pages in a
            // stable order.
            BindString("@SortOrder", nameof(EvidenceLockRestoreData.Header), 50, true, SqlDbType.NVarChar);
            BindBoolean("@SortAscending",true);
            BindInt("@MarkedDataType", (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData);

            DatabaseDataReader reader = ExecuteReader();
            var result = new List<EvidenceLockRestoreData>();
            while (reader.Read())
            {
                result.Add(MarkedDataColumns.BindEvidenceLock(reader));
            }

            // A second result set counts as unexpected output and is raised as an exception.
            if (reader.NextResult())
            {
                throw new DatabaseConfigExtraRowsException();
            }
            return result;
        }

        /// <summary>
        /// The column names and SQL types define the tvp_StickerSizeTable row shape used by
        /// BindStickerSizeRow.
        /// </summary>
        private static readonly SqlMetaData[] _metadataStickerSize = new SqlMetaData[] {
            new SqlMetaData("IDDevice", SqlDbType.UniqueIdentifier),
            new SqlMetaData("Size", SqlDbType.BigInt)
        };

        /// <summary>
        /// Reads columns by name, so the order of columns in the result does not matter.
        /// </summary>
        static class MarkedDataColumns
        {
            static DatabaseColumnBinder IDMarkedData = new DatabaseColumnBinder("IDMarkedData");

            static DatabaseColumnBinder IDRetention = new DatabaseColumnBinder("IDRetention");

            static DatabaseColumnBinder DeviceIds = new DatabaseColumnBinder("IDDevices");

            static DatabaseColumnBinder Header = new DatabaseColumnBinder("Header");

            static DatabaseColumnBinder StartTime = new DatabaseColumnBinder("StartTime");

            static DatabaseColumnBinder EndTime = new DatabaseColumnBinder("EndTime");

            static DatabaseColumnBinder RetentionExpire = new DatabaseColumnBinder("RetentionExpire");

            public static Guid Bind(DatabaseDataReader reader)
            {
                return IDMarkedData.GetGuid2(reader);
            }

            public static EvidenceLockRestoreData BindEvidenceLock(DatabaseDataReader reader)
            {
                string retentionId = IDRetention.GetString(reader);
                // The device column holds XML. Only the device Guids are kept, as strings, and the
                // sizes are dropped.
                List<string> listOfDeviceIDs = DatabaseXmlConverter.DeviceXmlToStickerSize(DeviceIds.GetString(reader)).Select(s => s.DeviceId.ToString()).ToList();
                string header = Header.GetString(reader);
                // Stored ticks are read back as UTC DateTimes.
                DateTime startDate = new DateTime(StartTime.GetInt64(reader), DateTimeKind.Utc);
                DateTime endDate = new DateTime(EndTime.GetInt64(reader), DateTimeKind.Utc);
                DateTime expirationDate = new DateTime(RetentionExpire.GetInt64(reader), DateTimeKind.Utc);

                // User name and sticker sizes are not read from this query, so they are null and
                // empty in the result.
                return new EvidenceLockRestoreData(
                    listOfDeviceIDs, 
                    retentionId, 
                    header, 
                    null, 
                    startDate, 
                    endDate, 
                    expirationDate,
                    Enumerable.Empty<StickerSize>());
            }
        }
    }
}
