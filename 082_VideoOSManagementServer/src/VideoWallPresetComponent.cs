using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// VideoWallPresetComponent handles VideoWall resouces.
    /// </summary>
    internal sealed class VideoWallPresetComponent : GeminiResourceComponent, IVideoWallPresetComponent, IDisposable
    {
        #region IVideoWallPresetComponent implementation

        /// <summary>
        /// Returns the VideoWallPreset with the specified id.
        /// </summary>
        /// <param name="videoWallPresetId">VideoWallPreset id.</param>
        /// <returns>VideoWallPreset.</returns>
        public VideoWallPreset QueryVideoWallPreset(string videoWallPresetId)
        {
            // Everything inside the delegate runs again on each retry, which is why the statement
            // is prepared and bound inside it and never before it.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_preset_by_id");
                BindGuidType("@pkid", videoWallPresetId);
                DatabaseDataReader reader = ExecuteReader();
                // No row means the preset does not exist. That raises an exception and never
                // returns null, unlike ViewComponent.QueryView.
                if (!reader.Read())
                    throw new VideoWallPresetNotFoundException();
                VideoWallPreset videoWall = VideoWallPresetColumns.Bind(reader);

                // Exactly one result set is expected. A further one is treated as a configuration
                // error, not ignored.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return videoWall;
            });
        }

        /// <summary>
        /// Returns the list of VideoWallPreset ids in specific VideoWall.
        /// </summary>
        /// <param name="videoWallId">VideoWall id.</param>
        public string[] QueryVideoWallPresetIds(string videoWallId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_preset_ids");
                BindGuidType("@videoWallId", videoWallId);
                DatabaseDataReader reader = ExecuteReader();
                List<string> ids = new List<string>();
                // The binder is built on each attempt. Rows are read by the pkid column name, so
                // the procedure must return that column.
                var id = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                    ids.Add(id.GetString(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return ids.ToArray();
            });
        }

        /// <summary>
        /// Returns the list of VideoWallPresets specified by id.
        /// </summary>
        /// <param name="videoWallPresetIds">The list of VideoWallPreset ids.</param>
        /// <returns>The list of VideoWallPresets.</returns>
        public VideoWallPreset[] QueryVideoWallPresetsByIds(string[] videoWallPresetIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_presets_by_ids");
                // All the ids travel in one table-valued parameter. Ids with no matching preset
                // are left out of the result, and nothing marks them.
                BindIdTable("@videoWallPresetIds", videoWallPresetIds);
                DatabaseDataReader reader = ExecuteReader();
                List<VideoWallPreset> videoWalls = new List<VideoWallPreset>();

                while (reader.Read())
                    videoWalls.Add(VideoWallPresetColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return videoWalls.ToArray();
            });
        }
        
        /// <summary>
        /// Returns the list of VideoWallPresets specified by video wall id.
        /// </summary>
        /// <param name="videoWallIds">The list of VideoWall ids.</param>
        /// <returns>The list of VideoWallPresets.</returns>
        public IEnumerable<VideoWallPreset> QueryVideoWallPresetsByVideoWallIds(Guid[] videoWallIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_video_wall_presets_by_video_wall_ids");
                // Takes Guid ids, unlike the string ids used elsewhere, and returns the List
                // itself, newly built on every call.
                BindIdTable("@videoWallIds", videoWallIds);
                DatabaseDataReader reader = ExecuteReader();
                List<VideoWallPreset> videoWallPresets = new List<VideoWallPreset>();

                while (reader.Read())
                    videoWallPresets.Add(VideoWallPresetColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return videoWallPresets;
            });
        }

        /// <summary>
        /// Creates a new VideoWallPreset. Throws DatabaseConfigInsertException
        /// if the insert statement fails. Throws VideoWallNotFoundException if the VideoWall with the specified id is not found.
        /// </summary>
        /// <param name="videoWallId">VideoWall id.</param>
        /// <param name="videoWallPreset">The new VideoWallPreset.</param>
        /// <param name="sessionId">The id identifies the session.</param>
        public void CreateVideoWallPreset(string videoWallId, VideoWallPreset videoWallPreset, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_video_wall_preset");
                // The caller supplies the preset id, which becomes the primary key, and no new id
                // is generated here.
                BindGuidType("@pkid", videoWallPreset.Id);
                BindGuidType("@videowall_id", videoWallId);
                BindNameType("@name", videoWallPreset.Name);
                BindDescription("@description", videoWallPreset.Description);
                // The session id is sent as a string, as BindGuidType takes strings.
                BindGuidType("@session_id", sessionId.ToString());
                BindCustomProperties("@custom_properties", videoWallPreset.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Updates an existing VideoWallPreset. Throws DatabaseConfigUpdateException
        /// if the update statement fails. Throws VideoWallPresetNotFoundException if the VideoWallPreset with the specified id is not found.
        /// </summary>
        /// <param name="videoWallPreset">VideoWallPreset with updated data.</param>
        /// <param name="sessionId">The id identifies the session.</param>
        public void UpdateVideoWallPreset(VideoWallPreset videoWallPreset, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_video_wall_preset");
                // The video wall id is not bound, so an update never moves a preset to another
                // video wall.
                BindGuidType("@pkid", videoWallPreset.Id);
                BindNameType("@name", videoWallPreset.Name);
                BindDescription("@description", videoWallPreset.Description);
                BindGuidType("@session_id", sessionId.ToString());
                BindCustomProperties("@custom_properties", videoWallPreset.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Deletes an existing VideoWallPreset given its id.
        /// </summary>
        /// <param name="videoWallPresetId">The id of the VideoWallPreset to delete.</param>
        /// <param name="sessionId">The id identifies the session.</param>
        public void DeleteVideoWallPreset(string videoWallPresetId, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_video_wall_preset");
                // Only the id and session are sent. Whether a missing preset raises an error is
                // left to the procedure.
                BindGuidType("@pkid", videoWallPresetId);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Gets parent VideoWall ID.
        /// </summary>
        /// <param name="videoWallPresetId">VideoWallPreset id.</param>
        public string GetVideoWallId(string videoWallPresetId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // Plain text with a bound parameter. ExecuteScalar reads the first column of the
                // first row, the owning video wall's id.
                string SQL_TEXT = "SELECT [videowall_id] FROM [VideoWallPreset] WHERE [pkid] = @pkid";
                PrepareSqlBatch();
                AddStatement(SQL_TEXT);
                BindGuidType("@pkid", videoWallPresetId);
                // The scalar is cast to string, so the column has to come back as a
                // string-compatible value.
                return (string)ExecuteScalar();
            });
        }
        #endregion

        #region Private Methods

        #region VideoWallPresetColumns

        /// <summary>
        /// VideoWallPresetColumns holds all the data bindings for VideoWallPreset column to VideoWallPreset fields.
        /// </summary>
        private static class VideoWallPresetColumns
        {
            /// <summary>
            /// Helper method to bind all column values to the item.
            /// </summary>
            public static VideoWallPreset Bind(DatabaseDataReader reader)
            {
                VideoWallPreset videoWallPreset = new VideoWallPreset();
                videoWallPreset.Id = ID.GetString(reader);
                videoWallPreset.Name = Name.GetString(reader);
                // Description is the only column read as nullable. The others are read as
                // required.
                videoWallPreset.Description = Description.GetString(reader, allowNulls: true);
                videoWallPreset.CreatedDate = CreatedDate.GetDateTime(reader);
                videoWallPreset.LastModified = LastModified.GetDateTime(reader);
                videoWallPreset.VideoWallId = VideoWallId.GetString(reader);

                return videoWallPreset;
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder VideoWallId = new DatabaseColumnBinder("videowall_id");
        }

        /// <summary>
        /// Id only column binder.
        /// </summary>
        private static class IdColumns
        {
            /// <summary>
            /// Helper method to constrain result to a single column: the id of the VideoWallPreset.
            /// </summary>
            public static string Bind(DatabaseDataReader reader)
            {
                return ID.GetString(reader);
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
        }
        #endregion

        #endregion
    }
}
