/*
 * Reads and writes marked-data records, such as bookmarks, by calling named stored procedures on
 * the component's database connection. Each public method prepares one procedure, binds its
 * parameters, executes it and maps the returned rows into MarkedDataDataContract objects through
 * one of the nested column classes. The two bookmark searches share QueryBookmarkSearch, which
 * joins a bookmark result set and a device result set by marked-data id. The general search and
 * the recording-server and expiry queries instead use MarkedDataColumns, where each row carries
 * its devices and sizes as an XML string. Create, update and delete return the Guids found in the
 * first column of their result rows.
 */
using Microsoft.Data.SqlClient.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class MarkedDataComponent : GeminiResourceComponent, IMarkedDataComponent
    {
        /// <summary>
        /// Each call prepares the procedure, binds and reads inside the delegate passed to
        /// ExecuteRetryable, so any run of that delegate starts from a fresh command. new Guid
        /// throws on a null or non-Guid id string. Returns null when the first result set has no
        /// row. A second row in that set is never read; only a further result set raises
        /// DatabaseConfigExtraRowsException.
        /// </summary>
        public MarkedDataDataContract QueryMarkedDataItemNoSecurity(string markedDataId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_query_item_nosecurity");
                BindUniqueIdentifier("@IDMarkedData", new Guid(markedDataId));
                var reader = ExecuteReader();
                if (!reader.Read())
                    return null;

                var item = MarkedDataColumns.Bind(reader);
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return item;
            });
        }

        /// <summary>
        /// Searches bookmarks on an explicit list of devices. The time window is passed as
        /// CenterTime and TimeLimit in ticks, and the result size is capped by CountLimit;
        /// FromBookmarkId goes in as a Guid-typed parameter. Text filters are bound as NVarChar of
        /// length 512. The reader is then handed to QueryBookmarkSearch, which expects two result
        /// sets.
        /// </summary>
        public MarkedDataDataContract[] QueryBookmarksSearchDeviceFilter(BookmarkSearchParametersDeviceFilter searchParameters)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("bookmarks_query_search_device_filter");
                BindIdTable("@IDDevices", searchParameters.DeviceIds);
                BindResultTable("@Users", searchParameters.Users);
                BindString("@SearchStr", searchParameters.SearchString, 512, true, System.Data.SqlDbType.NVarChar);
                BindBoolean("@SearchHeader", searchParameters.SearchHeader);
                BindBoolean("@SearchDescription", searchParameters.SearchDescription);
                BindBoolean("@SearchReference", searchParameters.SearchReference);
                BindBoolean("@SearchUser", searchParameters.SearchUser);
                BindString("@Header", searchParameters.HeaderFilter, 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Description", searchParameters.DescriptionFilter, 512, true, System.Data.SqlDbType.NVarChar);
                BindLong("@CenterTime", searchParameters.CenterTime.Ticks);
                BindLong("@TimeLimit", searchParameters.TimeLimit.Ticks);
                BindInt("@CountLimit", searchParameters.CountLimit);
                BindGuidType("@FromBookmarkId", searchParameters.FromBookmarkId, true);

                var reader = ExecuteReader();
                return QueryBookmarkSearch(reader);
            });
        }

        /// <summary>
        /// Same bookmark search as the device-filter form, but scoped by role ids and device types
        /// instead of device ids. The device-type enumeration is turned into strings by
        /// DatabaseDeviceTypeStrings before being bound as a table. Results are joined to their
        /// devices by QueryBookmarkSearch.
        /// </summary>
        public MarkedDataDataContract[] QueryBookmarksSearchNoDeviceFilter(string[] roleIds, BookmarkSearchParametersNoDeviceFilter searchParameters)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("bookmarks_query_search_no_device_filter");
                BindIdTable("@RoleIds", roleIds);
                BindResultTable("@DeviceTypes", DatabaseDeviceTypeStrings.GetDeviceTypeStrings(searchParameters.DeviceTypes));
                BindResultTable("@Users", searchParameters.Users);
                BindString("@SearchStr", searchParameters.SearchString, 512, true, System.Data.SqlDbType.NVarChar);
                BindBoolean("@SearchHeader", searchParameters.SearchHeader);
                BindBoolean("@SearchDescription", searchParameters.SearchDescription);
                BindBoolean("@SearchReference", searchParameters.SearchReference);
                BindBoolean("@SearchUser", searchParameters.SearchUser);
                BindString("@Header", searchParameters.HeaderFilter, 512, true, System.Data.SqlDbType.NVarChar);
                BindString("@Description", searchParameters.DescriptionFilter, 512, true, System.Data.SqlDbType.NVarChar);
                BindLong("@CenterTime", searchParameters.CenterTime.Ticks);
                BindLong("@TimeLimit", searchParameters.TimeLimit.Ticks);
                BindInt("@CountLimit", searchParameters.CountLimit);
                BindGuidType("@FromBookmarkId", searchParameters.FromBookmarkId, true);

                var reader = ExecuteReader();
                return QueryBookmarkSearch(reader);
            });
        }

        /// <summary>
        /// Expects exactly two result sets: bookmark rows, then one row per bookmark and device
        /// pair. It collects bookmarks by id, groups the device rows by marked-data id, and then
        /// attaches the sizes and device ids to each bookmark. For example, bookmark A with device
        /// rows (A, D1, 10) and (A, D2, 20) ends with StickerSizes [(D1,10),(D2,20)] and DeviceIds
        /// [D1,D2].
        /// </summary>
        private static MarkedDataDataContract[] QueryBookmarkSearch(DatabaseDataReader reader)
        {
            var deviceIdsLookup = new Dictionary<string, List<string>>();
            var sizesLookup = new Dictionary<string, List<StickerSize2>>();
            var bookmarksLookup = new Dictionary<string, MarkedDataDataContract>();
            // Dictionary.Add throws ArgumentException if the first result set repeats a bookmark
            // id.
            while (reader.Read())
            {
                var bookmark = BookmarkDataColumns.Bind(reader);
                bookmarksLookup.Add(bookmark.Id, bookmark);
            }

            // The device result set must exist whenever any bookmark was returned. With zero
            // bookmarks, its absence is accepted and an empty array comes back.
            if (reader.NextResult())
            {
                while (reader.Read())
                {
                    var deviceColumns = BookmarkDeviceDataColumns.Bind(reader);
                    // StickerSize2 needs a Guid, so the device id string is parsed back; a
                    // non-Guid string throws FormatException.
                    var sizes = new StickerSize2(new Guid(deviceColumns.DeviceId), deviceColumns.Size);
                    // The two lookups are filled together under the same key, so for every key
                    // they hold lists of equal length in the same device order. Device rows whose
                    // id matches no bookmark are kept here but never attached.
                    if (sizesLookup.TryGetValue(deviceColumns.MarkedDataId, out var list1))
                    {
                        list1.Add(sizes);
                        sizesLookup[deviceColumns.MarkedDataId] = list1;
                        deviceIdsLookup[deviceColumns.MarkedDataId].Add(deviceColumns.DeviceId);
                    }
                    else
                    {
                        sizesLookup.Add(deviceColumns.MarkedDataId, new List<StickerSize2>() { sizes });
                        deviceIdsLookup.Add(deviceColumns.MarkedDataId, new List<string>() { deviceColumns.DeviceId });
                    }
                }
            }
            else
            {
                if(bookmarksLookup.Count > 0)
                    throw new DatabaseConfigMissingRowException();
            }

            // A third result set is treated as a protocol error rather than ignored.
            if (reader.NextResult())
                throw new DatabaseConfigExtraRowsException();

            // Every bookmark must have at least one device row: the indexers throw
            // KeyNotFoundException for a bookmark id that is missing from the lookups. Keys match
            // only because both Bind methods format the id with GetGuid2(...).ToString().
            foreach (var bookmark in bookmarksLookup)
            {
                bookmark.Value.StickerSizes = sizesLookup[bookmark.Key];
                bookmark.Value.DeviceIds = deviceIdsLookup[bookmark.Key].ToArray();
            }

            return bookmarksLookup.Values.ToArray();
        }

        /// <summary>
        /// Maps a row of the first bookmark-search result set. StickerSizes and DeviceIds are left
        /// unset here and are filled later by QueryBookmarkSearch from the second result set. The
        /// static binders are shared by every call.
        /// </summary>
        private static class BookmarkDataColumns
        {
            private static DatabaseColumnBinder IDMarkedData = new DatabaseColumnBinder("IDMarkedData");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("CreatedDate");
            private static DatabaseColumnBinder Reference = new DatabaseColumnBinder("Reference");
            private static DatabaseColumnBinder User = new DatabaseColumnBinder("UserName");
            private static DatabaseColumnBinder Header = new DatabaseColumnBinder("Header");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder MarkedDataType = new DatabaseColumnBinder("MarkDataType");
            private static DatabaseColumnBinder StartTime = new DatabaseColumnBinder("StartTime");
            private static DatabaseColumnBinder TagTime = new DatabaseColumnBinder("TagTime");
            private static DatabaseColumnBinder EndTime = new DatabaseColumnBinder("EndTime");
            private static DatabaseColumnBinder RetentionType = new DatabaseColumnBinder("RetentionType");
            private static DatabaseColumnBinder RetentionUnits = new DatabaseColumnBinder("RetentionUnits");
            private static DatabaseColumnBinder RetentionExpire = new DatabaseColumnBinder("RetentionExpire");
            private static DatabaseColumnBinder ProtectionSize = new DatabaseColumnBinder("ProtectionSize");

            public static MarkedDataDataContract Bind(DatabaseDataReader reader)
            {
                MarkedDataDataContract item = new MarkedDataDataContract();
                item.Id = IDMarkedData.GetGuid2(reader).ToString();
                // SpecifyKind only relabels the stored value as UTC; it does not shift the clock
                // time.
                item.LastModified = DateTime.SpecifyKind(LastModified.GetDateTime(reader), DateTimeKind.Utc);
                item.Created = DateTime.SpecifyKind(CreatedDate.GetDateTime(reader), DateTimeKind.Utc);
                item.Reference = Reference.GetString(reader);
                item.UserName = User.GetString(reader);
                item.Header = Header.GetString(reader);
                item.Description = Description.GetString(reader);
                item.MarkedDataType = MarkedDataType.GetInt32(reader);
                // Time columns are stored as tick counts and rebuilt as UTC DateTimes. A stored 0
                // becomes DateTime.MinValue, and a negative value or one beyond DateTime.MaxValue
                // ticks throws ArgumentOutOfRangeException.
                item.StartTime = new DateTime(StartTime.GetInt64(reader), DateTimeKind.Utc);
                item.TagTime = new DateTime(TagTime.GetInt64(reader), DateTimeKind.Utc);
                item.EndTime = new DateTime(EndTime.GetInt64(reader), DateTimeKind.Utc);
                // UseRetention is not read from a column; it is derived from the type, true only
                // when MarkDataType is 2.
                item.UseRetention = item.MarkedDataType == 2;
                item.RetentionType = RetentionType.GetInt32(reader);
                item.RetentionUnits = RetentionUnits.GetInt32(reader);
                item.RetentionExpire = new DateTime(RetentionExpire.GetInt64(reader), DateTimeKind.Utc);
                item.RetentionSize = ProtectionSize.GetInt64(reader);
                return item;
            }
        }

        /// <summary>
        /// Maps a row of the second bookmark-search result set, one per bookmark and device pair,
        /// read by QueryBookmarkSearch.
        /// </summary>
        private static class BookmarkDeviceDataColumns
        {
            private static DatabaseColumnBinder IDMarkedData = new DatabaseColumnBinder("IDMarkedData");
            private static DatabaseColumnBinder DeviceId = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder Size = new DatabaseColumnBinder("Size");

            public static BookmarkedDevice Bind(DatabaseDataReader reader)
            {
                BookmarkedDevice item = new BookmarkedDevice();
                // Formatted the same way as the bookmark id in BookmarkDataColumns so the two can
                // be matched as dictionary keys.
                item.MarkedDataId = IDMarkedData.GetGuid2(reader).ToString();
                item.DeviceId = DeviceId.GetGuid(reader);
                item.Size = Size.GetInt64(reader);
                return item;
            }
        }
        
        /// <summary>
        /// Holds one device row while it is grouped under its bookmark; ids are kept as strings to
        /// match the string keys of the lookups.
        /// </summary>
        private class BookmarkedDevice
        {
            internal string MarkedDataId { get; set; }
            internal string DeviceId { get; set; }
            internal long Size { get; set; }
        }

        /// <summary>
        /// General marked-data search scoped by role ids and devices, with paging (PageIndex and
        /// PageSize, bound as longs) and sorting by a column name of at most 50 characters. All
        /// rows come back in a single result set, one row per item, mapped by MarkedDataColumns.
        /// </summary>
        public MarkedDataDataContract[] QueryMarkedDataSearch(string[] roleIds, MarkedDataSearchParams searchParameters)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_query_search");
                BindIdTable("@RoleIds", roleIds); 
                BindIdTable("@IDDevices", searchParameters.DeviceIds);
                BindResultTable("@Users", searchParameters.Users);
                BindString("@SearchText", searchParameters.SearchString, 512, true, SqlDbType.NVarChar);
                BindBoolean("@SearchHeader", searchParameters.SearchHeader);
                BindBoolean("@SearchDescription", searchParameters.SearchDescription);
                BindBoolean("@SearchReference", searchParameters.SearchReference);
                BindBoolean("@SearchUser", searchParameters.SearchUser);
                BindString("@Header", searchParameters.HeaderFilter, 512, true, SqlDbType.NVarChar);
                BindString("@Description", searchParameters.DescriptionFilter, 512, true, SqlDbType.NVarChar);
                // Creation-time limits are bound only when later than 1900-01-01, so an unset
                // value such as default(DateTime), which is year 1, leaves the parameter unbound.
                if (searchParameters.CreatedFromTime > new DateTime(1900, 1, 1))
                    BindDateTime("@CreatedFromTime", searchParameters.CreatedFromTime);
                if (searchParameters.CreatedToTime > new DateTime(1900, 1, 1))
                    BindDateTime("@CreatedToTime", searchParameters.CreatedToTime);
                // These ranges are always bound as ticks, so an unset DateTime arrives as 0 rather
                // than being left out.
                BindLong("@MarkedDataFromTime", searchParameters.MarkedDataFromTime.Ticks);
                BindLong("@MarkedDataToTime", searchParameters.MarkedDataToTime.Ticks);
                BindLong("@TagTimeFromTime", searchParameters.TagTimeFromTime.Ticks);
                BindLong("@TagTimeToTime", searchParameters.TagTimeToTime.Ticks);
                BindLong("@RetentionExpireFromTime", searchParameters.RetentionExpireFromTime.Ticks);
                BindLong("@RetentionExpireToTime", searchParameters.RetentionExpireToTime.Ticks);
                BindLong("@PageIndex", searchParameters.PageIndex);
                BindLong("@PageSize", searchParameters.PageSize);
                BindString("@SortOrder", searchParameters.SortOrder, 50, true, SqlDbType.NVarChar);
                BindBoolean("@SortAscending", searchParameters.SortAscending);
                BindInt("@MarkedDataType", (int)searchParameters.MarkedDataType);
                // Only the first result set is read; any further result set raises
                // DatabaseConfigExtraRowsException.
                var reader = ExecuteReader();
                List<MarkedDataDataContract> items = new List<MarkedDataDataContract>();
                while (reader.Read())
                {
                    items.Add(MarkedDataColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return items.ToArray();
            });
        }

        /// <summary>
        /// Maps rows of the general search, recording-server and expiry queries. Unlike
        /// BookmarkDataColumns, devices and their sizes come from a single IDDevices column holding
        /// XML, so no second result set is needed.
        /// </summary>
        private static class MarkedDataColumns
        {
            private static DatabaseColumnBinder IDMarkedData = new DatabaseColumnBinder("IDMarkedData");
            private static DatabaseColumnBinder DeviceIds = new DatabaseColumnBinder("IDDevices");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("CreatedDate");
            private static DatabaseColumnBinder Reference = new DatabaseColumnBinder("Reference");
            private static DatabaseColumnBinder User = new DatabaseColumnBinder("UserName");
            private static DatabaseColumnBinder Header = new DatabaseColumnBinder("Header");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder MarkedDataType = new DatabaseColumnBinder("MarkDataType");
            private static DatabaseColumnBinder StartTime = new DatabaseColumnBinder("StartTime");
            private static DatabaseColumnBinder TagTime = new DatabaseColumnBinder("TagTime");
            private static DatabaseColumnBinder EndTime = new DatabaseColumnBinder("EndTime");
            private static DatabaseColumnBinder RetentionType = new DatabaseColumnBinder("RetentionType");
            private static DatabaseColumnBinder RetentionUnits = new DatabaseColumnBinder("RetentionUnits");
            private static DatabaseColumnBinder RetentionExpire = new DatabaseColumnBinder("RetentionExpire");
            private static DatabaseColumnBinder ProtectionSize = new DatabaseColumnBinder("ProtectionSize");

            public static MarkedDataDataContract Bind(DatabaseDataReader reader)
            {
                MarkedDataDataContract item = new MarkedDataDataContract();
                item.Id = IDMarkedData.GetGuid2(reader).ToString();
                // The XML string is parsed by DatabaseXmlConverter.DeviceXmlToStickerSize and each
                // entry is copied into a StickerSize2.
                item.StickerSizes = DatabaseXmlConverter.DeviceXmlToStickerSize(DeviceIds.GetString(reader)).Select(s => new StickerSize2(s.DeviceId, s.Size)).ToList();
                // DeviceIds is derived from StickerSizes, so both hold the same devices in the
                // same order.
                item.DeviceIds = item.StickerSizes.Select(d => d.DeviceId.ToString()).ToArray();
                item.LastModified = DateTime.SpecifyKind(LastModified.GetDateTime(reader), DateTimeKind.Utc);
                item.Created = DateTime.SpecifyKind(CreatedDate.GetDateTime(reader), DateTimeKind.Utc);
                item.Reference = Reference.GetString(reader);
                item.UserName = User.GetString(reader);
                item.Header = Header.GetString(reader);
                item.Description = Description.GetString(reader);
                item.MarkedDataType = MarkedDataType.GetInt32(reader);
                item.StartTime = new DateTime(StartTime.GetInt64(reader), DateTimeKind.Utc);
                item.TagTime = new DateTime(TagTime.GetInt64(reader), DateTimeKind.Utc);
                item.EndTime = new DateTime(EndTime.GetInt64(reader), DateTimeKind.Utc);
                item.UseRetention = item.MarkedDataType == 2;
                item.RetentionType = RetentionType.GetInt32(reader);
                item.RetentionUnits = RetentionUnits.GetInt32(reader);
                item.RetentionExpire = new DateTime(RetentionExpire.GetInt64(reader), DateTimeKind.Utc);
                item.RetentionSize = ProtectionSize.GetInt64(reader);
                return item;
            }
        }

        /// <summary>
        /// Creates a marked-data record on the given devices. Reference and user name are bound as
        /// name types, header as a long name and description with its own binding. Times and the
        /// retention expiry are stored as ticks, and the session id is bound as a Guid string. Each
        /// result row's first column must parse as a Guid, and the parsed values are returned in
        /// row order.
        /// </summary>
        public Guid[] CreateMarkedData(Guid id, string[] deviceIds, string reference, string userName, string header, string description, MarkedDataDefinitions.MarkedDataTypes markedDataType, DateTime startTime, DateTime tagTime, DateTime endTime, OptionType retentionType, int retentionUnits, DateTime retentionExpire, long retentionSize, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_create");
                BindUniqueIdentifier("@IDMarkedData", id);
                BindIdTable("@IDDevices", deviceIds);
                BindNameType("@Reference", reference);
                BindNameType("@UserName", userName);
                BindLongNameType("@Header", header);
                BindDescription("@Description", description);
                BindInt("@MarkDataType", (int)markedDataType);
                BindLong("@StartTime", startTime.Ticks);
                BindLong("@TagTime", tagTime.Ticks);
                BindLong("@EndTime", endTime.Ticks);
                BindInt("@RetentionType", (int)retentionType);
                BindInt("@RetentionUnits", retentionUnits);
                BindLong("@RetentionExpire", retentionExpire.Ticks);
                BindLong("@ProtectionSize", retentionSize);
                BindGuidType("@session_id", sessionId.ToString());
                List<Guid> results = new List<Guid>();
                var reader = ExecuteReader();
                while (reader.Read())
                {
                    // reader.GetString(0) requires a string column, and new Guid throws
                    // FormatException if the text is not a Guid.
                    results.Add(new Guid(reader.GetString(0)));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return results.ToArray();
            });
        }

        /// <summary>
        /// Column order here, IDDevice then Size, must match the ordinals 0 and 1 used by
        /// BindStickerSizeRow. One shared array serves every row.
        /// </summary>
        private static readonly SqlMetaData[] _metadataStickerSize = new SqlMetaData[]
        {
            new SqlMetaData("IDDevice", System.Data.SqlDbType.UniqueIdentifier),
            new SqlMetaData("Size", System.Data.SqlDbType.BigInt)
        };

        /// <summary>
        /// A null sequence becomes empty, so the table parameter is bound with zero rows. ToList
        /// builds all records before BindTable receives them, using the table type
        /// tvp_StickerSizeTable.
        /// </summary>
        private DatabaseParameter BindStickerSizeTable(string parameterName, IEnumerable<StickerSize2> stickerSizes)
        {
            stickerSizes = stickerSizes ?? Enumerable.Empty<StickerSize2>();

            return BindTable(parameterName, "tvp_StickerSizeTable",
                stickerSizes.Select(stickers => BindStickerSizeRow(stickers, _metadataStickerSize)).ToList(), true);
        }

        /// <summary>
        /// Builds one table-valued row: device Guid at ordinal 0, size as a 64-bit integer at
        /// ordinal 1.
        /// </summary>
        private static SqlDataRecord BindStickerSizeRow(StickerSize2 value, SqlMetaData[] type)
        {

            var row = new SqlDataRecord(type);
            row.SetGuid(0, value.DeviceId);
            row.SetInt64(1, value.Size);
            return row;
        }

        /// <summary>
        /// Updates an existing record. Unlike CreateMarkedData it takes no user name or marked-data
        /// type, and it also sends the per-device sizes as a table parameter. Returned Guids are
        /// read from the first column of each row, the same way as on create.
        /// </summary>
        public Guid[] UpdateMarkedData(Guid markedDataId, string[] deviceIds, string reference, string header, string description, DateTime startTime, DateTime tagTime, DateTime endTime, OptionType retentionType, int retentionUnits, DateTime retentionExpire, long retentionSize, IEnumerable<StickerSize2> stickerSizes, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_update");
                BindUniqueIdentifier("@IDMarkedData", markedDataId);
                BindIdTable("@IDDevices", deviceIds);
                BindNameType("@Reference", reference);
                BindLongNameType("@Header", header);
                BindDescription("@Description", description);
                BindLong("@StartTime", startTime.Ticks);
                BindLong("@TagTime", tagTime.Ticks);
                BindLong("@EndTime", endTime.Ticks);
                BindInt("@RetentionType", (int)retentionType);
                BindInt("@RetentionUnits", retentionUnits);
                BindLong("@RetentionExpire", retentionExpire.Ticks);
                BindLong("@ProtectionSize", retentionSize);
                BindStickerSizeTable("@StickerSizes", stickerSizes);
                BindGuidType("@session_id", sessionId.ToString());
                List<Guid> results = new List<Guid>();
                var reader = ExecuteReader();
                while (reader.Read())
                {
                    results.Add(new Guid(reader.GetString(0)));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return results.ToArray();
            });
        }

        /// <summary>
        /// Replaces only the per-device sizes of one record. It uses ExecuteNonQuery, so nothing is
        /// read back.
        /// </summary>
        public void UpdateMarkedDataSizes(Guid markedDataId, IEnumerable<StickerSize2> stickerSizes)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_update_sizes");
                BindUniqueIdentifier("@IDMarkedData", markedDataId);
                BindStickerSizeTable("@StickerSizes", stickerSizes);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Deletes one record under the given session and returns the Guids from the first column
        /// of each result row, like create and update.
        /// </summary>
        public Guid[] DeleteMarkedData(Guid markedDataId, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_delete");
                BindUniqueIdentifier("@IDMarkedData", markedDataId);
                BindGuidType("@session_id", sessionId.ToString());
                List<Guid> results = new List<Guid>();
                var reader = ExecuteReader();
                while (reader.Read())
                {
                    results.Add(new Guid(reader.GetString(0)));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return results.ToArray();
            });
        }

        /// <summary>
        /// The device id is bound as a Guid string and the media retention time as ticks, matching
        /// how the other times in this class are stored.
        /// </summary>
        public void DeleteBookmarksByDeviceIdBeforeTime(MediaStatusEntry mediaStatus)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("bookmarks_delete_by_device_id_before_time");
                BindGuidType("@IDDevice", mediaStatus.DeviceId.ToString());
                BindLong("@BeforeTime", mediaStatus.MediaRetentionTime.Ticks);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Unlike QueryMarkedDataItemNoSecurity, the id string is passed straight to
        /// BindUniqueIdentifier without first being parsed into a Guid here. Rows are mapped with
        /// MarkedDataColumns, so device lists come from the XML column.
        /// </summary>
        public MarkedDataDataContract[] QueryRecordingServerMarkedData(string recordingServerId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_query_by_recording_server");
                BindUniqueIdentifier("@recording_server_id", recordingServerId);
                var reader = ExecuteReader();
                List<MarkedDataDataContract> items = new List<MarkedDataDataContract>();
                while (reader.Read())
                {
                    items.Add(MarkedDataColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return items.ToArray();
            });
        }

        /// <summary>
        /// The scalar is unboxed directly to int: a null result throws NullReferenceException and a
        /// result of another numeric type throws InvalidCastException. The counter name is bound as
        /// NVarChar of length 30.
        /// </summary>
        public int NextSequenceCounterValue(string counterName)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("NextSequenceCounterValue");
                BindString("@CounterName", counterName, 30, false, SqlDbType.NVarChar);
                return (int)ExecuteScalar();
            });
        }

        /// <summary>
        /// The expiry window runs from tick 0 up to the current UTC time. DateTime.UtcNow is read
        /// inside the delegate, so each run of it uses a fresh upper bound.
        /// </summary>
        public MarkedDataDataContract[] QueryExpiredMarkedData()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("markeddata_query_items_expired");
                BindLong("@RetentionExpireFromTime", 0);
                BindLong("@RetentionExpireToTime", DateTime.UtcNow.Ticks);
                var reader = ExecuteReader();
                List<MarkedDataDataContract> results = new List<MarkedDataDataContract>();
                while (reader.Read())
                {
                    results.Add(MarkedDataColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return results.ToArray();
            });
        }

        /// <summary>
        /// The recorder id is parsed with new Guid first, so a malformed id throws FormatException
        /// before the procedure runs. The scalar is unboxed directly to bool, which fails on a null
        /// or non-bool result.
        /// </summary>
        public bool RecorderHasLockedDeviceDataDistributions(string recorderId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("recording_server_has_locked_device_data_distribution");
                BindGuid("@recorder_id", new Guid(recorderId));
                return (bool)ExecuteScalar();
            });
        }

        public string[] QueryOldSchemeRecordingServers()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_old_scheme_recorders");
                var reader = ExecuteReader();
                List<string> results = new List<string>();
                // The binder is created for each call here, not kept as a static field like the
                // nested column classes do.
                var binder = new DatabaseColumnBinder("IDRecorder");
                while (reader.Read())
                {
                    results.Add(binder.GetString(reader));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return results.ToArray();
            });
        }
    }
}
