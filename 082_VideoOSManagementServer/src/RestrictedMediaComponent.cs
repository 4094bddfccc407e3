using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component for all restricted media (live & playback) configuration
    /// items.
    /// </summary>
    internal sealed class RestrictedMediaComponent : GeminiResourceComponent, IRestrictedMediaComponent
    {
        #region Playback methods...

        /// <summary>
        /// Creates a new playback item and associates it with the given session.
        /// </summary>
        /// <param name="id">The ID of the playback item that is to be created</param>
        /// <param name="deviceIds">The list of IDs of devices that are to be
        ///	used for the given playback.</param>
        /// <param name="header">The header of the playback item</param>
        /// <param name="description">The description of the playback item</param>
        /// <param name="userName">The name of the user that created the
        ///	playback item</param>
        /// <param name="startTime">The start time of the playback</param>
        /// <param name="endTime">The end time of the playback</param>
        /// <param name="lastModified">The time the item was last modified</param>
        /// <param name="sessionId">The session ID to associate with the playback</param>
        /// <returns>The IDs of all media channels for the playback item</returns>
        /// <exception cref="UniqueIdentifierAlreadyExistsException">
        ///	The unique identifier provided is already in use.
        /// </exception>
        public Guid[] CreatePlayback(Guid id, String[] deviceIds, String header, String description, String userName, DateTime startTime, DateTime endTime, DateTime lastModified, Guid sessionId)
        {
            // The whole body runs inside ExecuteRetryable, so it may run more than once; every
            // bind and list is rebuilt inside the lambda so a retry starts from a fresh command
            // and an empty result.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_create");

                BindUniqueIdentifier("@IDRestrictedMedia", id);
                // The device IDs go to the procedure as one table-valued parameter, so any number
                // of devices is sent in a single call.
                BindIdTable("@IDDevices", deviceIds);
                BindNameType("@UserName", userName);
                BindLongNameType("@Header", header);
                BindDescription2("@Description", description);
                BindDateTime2("@StartTime", startTime);
                BindDateTime2("@EndTime", endTime);
                BindDateTime2("@LastModified", lastModified);
                // The session is bound as its string form here, while EnterLive and DeleteLive
                // pass the Guid itself; both go through BindGuidType.
                BindGuidType("@session_id", sessionId.ToString());

                List<Guid> idRetentionlist = new List<Guid>();

                // Each row carries one media channel ID as text in column 0; a value that is not a
                // valid GUID makes the Guid constructor throw and aborts the call.
                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    idRetentionlist.Add(new Guid(reader.GetString(0)));

                // Only one result set is expected; a second one means the procedure returned more
                // than this method reads, and it is reported instead of being ignored.
                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return idRetentionlist.ToArray();
            });
        }

        /// <summary>
        /// Updates an existing playback item with a new header, description,
        ///	start and end times.
        /// </summary>
        /// <param name="id">The ID of the playback item that is to be updated</param>
        /// <param name="deviceIds">The list of IDs of devices that are to be
        ///	used for the given playback.</param>
        /// <param name="header">The new header of the playback item</param>
        /// <param name="description">The new description of the playback item</param>
        /// <param name="startTime">The new start time of the playback</param>
        /// <param name="endTime">The new end time of the playback</param>
        /// <param name="lastModified">The time the item was last modified</param>
        /// <param name="sessionId">The session ID to associate with the playback</param>
        /// <exception cref="NotFoundException">
        ///	Raised if the item cannot be found.
        ///	</exception>
        public Guid[] UpdatePlayback(Guid id, String[] deviceIds, String header, String description, DateTime startTime, DateTime endTime, DateTime lastModified, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_update");

                // Unlike CreatePlayback, no user name is bound, so the creator recorded for the
                // item is not changed by an update.
                BindUniqueIdentifier("@IDRestrictedMedia", id);
                BindIdTable("@IDDevices", deviceIds);
                BindLongNameType("@Header", header);
                BindDescription2("@Description", description);
                BindDateTime2("@StartTime", startTime);
                BindDateTime2("@EndTime", endTime);
                BindDateTime2("@LastModified", lastModified);
                BindGuidType("@session_id", sessionId.ToString());

                List<Guid> idRetentionlist = new List<Guid>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    idRetentionlist.Add(new Guid(reader.GetString(0)));

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return idRetentionlist.ToArray();
            });
        }

        /// <summary>
        /// Deletes an playback item, decreases the reference count for the
        ///	associated items and disassociates it from the given session.
        /// </summary>
        /// <param name="id">The ID of the playback item that is to be deleted</param>
        /// <param name="sessionId">The session ID to disassociate the playback from</param>
        /// <exception cref="NotFoundException">
        ///	Raised if the item cannot be found.
        ///	</exception>
        public Guid[] DeletePlayback(Guid id, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The channel IDs returned here are collected the same way as on create, so a
                // caller can act on the channels the deleted item touched.
                PrepareStoredProcedure("restricted_media_delete");

                BindUniqueIdentifier("@IDRestrictedMedia", id);
                BindGuidType("@session_id", sessionId.ToString());

                List<Guid> retentionlist = new List<Guid>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    retentionlist.Add(new Guid(reader.GetString(0)));

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return retentionlist.ToArray();
            });
        }

        /// <summary>
        /// Queries the restricted media item with the given ID.
        /// </summary>
        /// <param name="id">The ID of the restricted playback media item.</param>
        /// <returns>The restricted playback media item matching the given
        ///	ID in a query result.</returns>
        /// <exception cref="NotFoundException">If the restricted media item
        ///	cannot be found.</exception>
        public RestrictedMediaDataContract QueryPlayback(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_query_by_id");
                BindUniqueIdentifier("@IDRestrictedMedia", id);

                DatabaseDataReader reader = ExecuteReader();

                // An unknown ID yields null rather than the NotFoundException named in the
                // summary; callers must check for null.
                if (!reader.Read()) return null;

                RestrictedMediaDataContract restrictedMediaInfo = RestrictedMediaColumns.Bind(reader);

                // Only the first row is read; further rows in the same result set are not checked,
                // only an extra result set is.
                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return restrictedMediaInfo;
            });

        }

        /// <summary>
        /// Queries all the restricted media items.
        /// </summary>
        /// <returns>All the restricted media items in
        ///	a query result.</returns>
        public RestrictedMediaDataContract[] QueryAllPlayback()
        {
            return Connection.ExecuteRetryable(() =>
            {
                // No parameters are bound; every playback item is returned, and an empty table
                // gives an empty array, never null.
                PrepareStoredProcedure("restricted_media_query_all");

                List<RestrictedMediaDataContract> restrictedMediaInfoList = new List<RestrictedMediaDataContract>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    restrictedMediaInfoList.Add(RestrictedMediaColumns.Bind(reader));
                }

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return restrictedMediaInfoList.ToArray();
            });
        }
        #endregion Playback methods

        #region Live methods...
        /// <summary>
        /// Creates new live items and associates it with the given session.
        /// </summary>
        /// <param name="deviceIds">The list of IDs of devices that are to be
        ///	used for the given live item.</param>
        /// <param name="userName">The name of the user that created the
        ///	playback item</param>
        /// <param name="startTime">The start time of the serial item</param>
        /// <param name="lastModified">The time the item was last modified</param>
        /// <param name="sessionId">The session ID to associate with the live items</param>
        /// <returns>The IDs of all media channels for the playback item</returns>
        /// <exception cref="UniqueIdentifierAlreadyExistsException">
        ///	The unique identifier provided is already in use.
        /// </exception>
        public Guid[] EnterLive(String[] deviceIds, String userName, DateTime startTime, DateTime lastModified, Guid sessionId)
        {
            // No item ID is passed, unlike ExitLive; live restrictions are keyed by device and
            // session.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_live_mode_enter");

                BindIdTable("@IDDevices", deviceIds);
                BindDateTime2("@StartTime", startTime);
                BindNameType("@UserName", userName);
                BindDateTime2("@LastModified", lastModified);
                BindGuidType("@session_id", sessionId);


                List<Guid> list = new List<Guid>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    list.Add(new Guid(reader.GetString(0)));

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return list.ToArray();
            });
        }

        /// <summary>
        /// Exit live items...
        /// </summary>
        /// <param name="id">The ID of the restricted live media item to create for each device</param>
        /// <param name="deviceIds">The ID of the device that is to be
        ///	used for the given live item.</param>
        /// <param name="header">The header of the live items</param>
        /// <param name="description">The description of the live items</param>
        /// <param name="userName">The name of the user that created the
        ///	playback item</param>
        /// <param name="startTime">The start time of the serial item</param>
        /// <param name="endTime">The end time of the serial item</param>
        /// <param name="lastModified">The time the item was last modified</param>
        /// <param name="sessionId">The session ID to disassociate from the live items</param>
        /// <returns>The IDs of all media channels for the playback items</returns>
        public Guid[] ExitLive(Guid id, String[] deviceIds, String header, String description, String userName, DateTime startTime, DateTime endTime, DateTime lastModified, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_live_mode_exit");

                // On exit a playback item with this ID is written for the live span, which is why
                // header, description and end time are needed here but not on enter.
                BindUniqueIdentifier("@IDRestrictedMedia", id);
                BindIdTable("@IDDevices", deviceIds);
                BindNameType("@UserName", userName);
                BindLongNameType("@Header", header);
                BindDescription2("@Description", description);
                BindDateTime2("@StartTime", startTime);
                BindDateTime2("@EndTime", endTime);
                BindDateTime2("@LastModified", lastModified);
                BindGuidType("@session_id", sessionId.ToString());

                // A HashSet is used because channel IDs come from two result sets and the same
                // channel may appear in both; duplicates are collapsed, and the order of the
                // returned array is not defined.
                HashSet<Guid> list = new HashSet<Guid>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    list.Add(new Guid(reader.GetString(0)));
                // The second result set is optional; if it is missing, only the first set's IDs
                // are returned.
                if (reader.NextResult())
                {
                    while (reader.Read())
                        list.Add(new Guid(reader.GetString(0)));
                }
                // A third result set is treated as an error, so at most two are accepted.
                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return list.ToArray();
            });
        }

        /// <summary>
        /// Updates the start or/and end time of a restricted live media item.
        /// </summary>
        /// <param name="deviceIds">The list of IDs of devices that are to be
        ///	used for the given playback.</param>
        /// <param name="startTime">The new live start time, if DateTime.Minvalue the current start time is used.</param>
        /// <param name="lastModified">The time the item was last modified</param>
        /// <param name="sessionId">The session ID associated with the live item</param>
        /// <returns>The media ids for the updated channels</returns>
        public Guid[] UpdateLive(String[] deviceIds, DateTime startTime, DateTime lastModified, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_live_update");

                BindIdTable("@IDDevices", deviceIds);
                // Per the parameter docs, DateTime.MinValue asks the procedure to keep the current
                // start time, so this value is passed through unchanged.
                BindDateTime2("@StartTime", startTime);
                BindDateTime2("@LastModified", lastModified);
                BindGuidType("@session_id", sessionId.ToString());

                List<Guid> list = new List<Guid>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    list.Add(new Guid(reader.GetString(0)));

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return list.ToArray();
            });
        }

        /// <summary>
        /// Deletes the restricted live media items associated with the given session.
        /// </summary>
        /// <param name="deviceIds">The ids of the devices to the specific live item should be removed, 
        ///                         if empty all live media items associated with the session will be removed.</param>
        /// <param name="sessionId">The session ID associated with the live items</param>
        /// <returns>The media ids for the removed channels</returns>
        /// <exception cref="NotFoundException">
        ///	Raised if the item cannot be found.
        ///	</exception>
        public Guid[] DeleteLive(String[] deviceIds, Guid sessionId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_live_delete");

                // An empty device list removes every live item of the session, not none, per the
                // parameter docs.
                BindIdTable("@IDDevices", deviceIds);
                BindGuidType("@session_id", sessionId);

                List<Guid> list = new List<Guid>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                    list.Add(new Guid(reader.GetString(0)));

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return list.ToArray();
            });
        }

        /// <summary>
        /// Queries the restricted media live item with the given device IDs.
        /// </summary>
        /// <param name="deviceIds">The IDs of the restricted live media items.</param>
        /// <returns>The restricted live media items matching the given
        ///	IDs in a query result.</returns>
        /// <exception cref="NotFoundException">If the restricted media item
        ///	cannot be found.</exception>
        public RestrictedMediaLiveDataContract[] QueryLiveByIds(IEnumerable<string> deviceIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_live_query_by_ids");
                // Accepts any IEnumerable, so a lazy sequence is enumerated when it is bound,
                // again on each retry.
                BindIdTable("@IDDevices", deviceIds);

                List<RestrictedMediaLiveDataContract> restrictedMediaInfoList = new List<RestrictedMediaLiveDataContract>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    restrictedMediaInfoList.Add(RestrictedMediaLiveColumns.Bind(reader));
                }

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return restrictedMediaInfoList.ToArray();
            });
        }

        /// <summary>
        /// Queries all the restricted live media items.
        /// </summary>
        /// <returns>All the restricted live media items in
        ///	a query result.</returns>
        public RestrictedMediaLiveDataContract[] QueryAllLive()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("restricted_media_live_query_all");

                List<RestrictedMediaLiveDataContract> restrictedMediaInfoList = new List<RestrictedMediaLiveDataContract>();

                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    restrictedMediaInfoList.Add(RestrictedMediaLiveColumns.Bind(reader));
                }

                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return restrictedMediaInfoList.ToArray();
            });
        }

        #endregion Live methods

        #region SQL entities...

        /// <summary>
        /// Maps one reader row to a playback contract by column name, so column order in the
        /// procedure result does not matter.
        /// </summary>
        private static class RestrictedMediaColumns
        {
            public static RestrictedMediaDataContract Bind(DatabaseDataReader reader)
            {
                // The database stores times without a kind; SpecifyKind stamps them as UTC without
                // shifting the value, so it assumes they were written as UTC.
                RestrictedMediaDataContract retentionInfo = new RestrictedMediaDataContract
                {
                    Id = Id.GetGuid2(reader).ToString(),
                    DeviceIds = DatabaseXmlConverter.XmlIdsToGuids(DeviceIds.GetString(reader)).Select(g => g.ToString()).ToArray(),
                    Header = Header.GetString(reader),
                    Description = Description.GetString(reader),
                    UserName = User.GetString(reader),
                    StartTime = DateTime.SpecifyKind(StartTime.GetDateTime(reader), DateTimeKind.Utc),
                    EndTime = DateTime.SpecifyKind(EndTime.GetDateTime(reader), DateTimeKind.Utc),
                    LastModified = DateTime.SpecifyKind(LastModified.GetDateTime(reader), DateTimeKind.Utc),
                };

                return retentionInfo;

            }

            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDRestrictedMedia");
            private static DatabaseColumnBinder DeviceIds = new DatabaseColumnBinder("IDDevices");
            private static DatabaseColumnBinder Header = new DatabaseColumnBinder("Header");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder User = new DatabaseColumnBinder("UserName");
            private static DatabaseColumnBinder StartTime = new DatabaseColumnBinder("StartTime");
            private static DatabaseColumnBinder EndTime = new DatabaseColumnBinder("EndTime");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
        }

        private static class RestrictedMediaLiveColumns
        {
            /// <summary>
            /// Maps one row of a live query; the device ID is read as a Guid and assigned to a
            /// string property.
            /// </summary>
            public static RestrictedMediaLiveDataContract Bind(DatabaseDataReader reader)
            {
                RestrictedMediaLiveDataContract retentionInfo = new RestrictedMediaLiveDataContract
                {
                    DeviceId = DeviceId.GetGuid(reader),
                    UserName = User.GetString(reader),
                    StartTime = DateTime.SpecifyKind(StartTime.GetDateTime(reader), DateTimeKind.Utc),
                    LastModified = DateTime.SpecifyKind(LastModified.GetDateTime(reader), DateTimeKind.Utc),
                };

                return retentionInfo;
            }

            private static DatabaseColumnBinder DeviceId = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder User = new DatabaseColumnBinder("UserName");
            private static DatabaseColumnBinder StartTime = new DatabaseColumnBinder("StartTime");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
        }

        #endregion SQL entities
    }

    /// <summary>
    /// In-memory representation of a restricted media item.
    /// </summary>
    internal class RestrictedMediaDataContract
    {
        /// <summary>
        /// The ID of the restricted media item.
        /// </summary>
        public String Id { get; set; }

        /// <summary>
        /// The ids of the devices for this restricted media item.
        /// </summary>
        public String[] DeviceIds { get; set; }

        /// <summary>
        /// The header of the restricted media item.
        /// </summary>
        public String Header { get; set; }

        /// <summary>
        /// The description of the restricted media item.
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// The name of the user that created the restricted media item.
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// The start time of the restricted media item.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The end time of the restricted media item.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// The last modified of the restricted media item.
        /// </summary>
        public DateTime LastModified { get; set; }
    }

    /// <summary>
    /// In-memory representation of a media data item.
    /// </summary>
    internal class RestrictedMediaLiveDataContract
    {
        /// <summary>
        /// The id of the restricted media item.
        /// </summary>
        public String DeviceId { get; set; }

        /// <summary>
        /// The user that created the restricted media item.
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// The start time of the restricted media item.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The last modified of the restricted media item.
        /// </summary>
        public DateTime LastModified { get; set; }
    }
}
