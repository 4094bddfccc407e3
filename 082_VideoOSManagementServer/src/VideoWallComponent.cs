/*
 * Reads and writes video wall definitions through stored procedures, and each method runs its
 * prepare, bind and execute sequence inside Connection.ExecuteRetryable. The query methods map
 * rows through VideoWallColumns.Bind and raise DatabaseConfigExtraRowsException on a further
 * result set. A single-wall lookup with an unknown id throws VideoWallNotFoundException instead of
 * returning null. Creation records the creating user's SID, while update and delete pass the
 * caller's session id. The TitleBar enum is written with BindEnumType and read back by parsing the
 * stored text case-insensitively.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/help[@name='VideoWallComponent']/*" />
    internal sealed class VideoWallComponent : GeminiResourceComponent, IVideoWallComponent
    {
        public VideoWallComponent()
        {
        }

        /// <summary>
        /// Passes the given connection manager to the base class. Because this constructor is
        /// internal, only code in this assembly can supply one.
        /// </summary>
        internal VideoWallComponent(ISqlConnectionManager sqlConnectionManager)
            : base(sqlConnectionManager)
        {
        }

        /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/method[@name='QueryVideoWallsByIds']/*"/>
        public VideoWall[] QueryVideoWallsByIds(string[] videoWallIds)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_video_walls_by_ids");
                // All requested ids are sent as one table parameter. The result has one element
                // per returned row, in reader order, with no matching back to the input ids.
                this.BindIdTable("@VideoWallIds", videoWallIds);
                DatabaseDataReader reader = this.ExecuteReader();
                List<VideoWall> result = new List<VideoWall>();
                while (reader.Read())
                {
                    result.Add(VideoWallColumns.Bind(reader));
                }
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/method[@name='QueryVideoWallIds']/*"/>
        public string[] QueryVideoWallIds()
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_video_wall_ids");
                DatabaseDataReader reader = this.ExecuteReader();
                List<string> result = new List<string>();
                // A new binder is made on each run, and it reads the pkid column of each row as a
                // string. An empty result gives an empty array.
                DatabaseColumnBinder idBinder = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                {
                    result.Add(idBinder.GetString(reader));
                }
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/method[@name='QueryVideoWall']/*"/>
        public VideoWall QueryVideoWall(string videoWallId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_video_wall_by_id");
                this.BindGuidType("@pkid", videoWallId);
                DatabaseDataReader reader = this.ExecuteReader();
                // Unlike QueryTimeProfile, a missing row is reported by throwing
                // VideoWallNotFoundException, so callers never receive null from this method.
                if (!reader.Read())
                {
                    throw new VideoWallNotFoundException();
                }
                VideoWall videoWall = VideoWallColumns.Bind(reader);
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return videoWall;
            });
        }

        /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/method[@name='CreateVideoWall']/*"/>
        public void CreateVideoWall(VideoWall videoWall, string userSid)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("create_video_wall");
                this.BindGuidType("@pkid", videoWall.Id);
                this.BindNameType("@name", videoWall.Name);
                this.BindDescription("@description", videoWall.Description);
                // Width and height are bound with BindFloat here and read back with GetDouble in
                // VideoWallColumns.Bind.
                this.BindFloat("@width", videoWall.Width);
                this.BindFloat("@height", videoWall.Height);
                this.BindBoolean("@statusText", videoWall.StatusText);
                // The enum's type is passed together with its value so that BindEnumType can bind
                // a TitleBar value.
                this.BindEnumType("@titlebar", typeof(TitleBar), videoWall.TitleBar);
                // The user SID is sent only on create. Update and delete identify the caller by
                // session id instead.
                this.BindSIDType("@user_sid", userSid);
                this.BindCustomProperties("@custom_properties", videoWall.CustomProperties);
                this.ExecuteNonQuery();
            });
        }

        /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/method[@name='UpdateVideoWall']/*"/>
        public void UpdateVideoWall(VideoWall videoWall, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("update_video_wall");
                this.BindGuidType("@pkid", videoWall.Id);
                this.BindNameType("@name", videoWall.Name);
                this.BindDescription("@description", videoWall.Description);
                this.BindFloat("@width", videoWall.Width);
                this.BindFloat("@height", videoWall.Height);
                this.BindBoolean("@statusText", videoWall.StatusText);
                this.BindEnumType("@titlebar", typeof(TitleBar), videoWall.TitleBar);
                // The session id is bound as a GUID string, the same way UpdateTimeProfile binds
                // it.
                this.BindGuidType("@session_id", sessionId.ToString());
                this.BindCustomProperties("@custom_properties", videoWall.CustomProperties);
                this.ExecuteNonQuery();
            });
        }

        /// <include file="xmldocs/ivideowallcomponent.xml" path="docs/class/method[@name='DeleteVideoWall']/*"/>
        public void DeleteVideoWall(string videoWallId, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("delete_video_wall");
                this.BindGuidType("@pkid", videoWallId);
                // Unlike DeleteTimeProfile, deleting a wall also sends the caller's session id.
                this.BindGuidType("@session_id", sessionId.ToString());
                this.ExecuteNonQuery();
            });
        }

        // Bindings to VideoWall result columns.
        private static class VideoWallColumns
        {
            public static VideoWall Bind(DatabaseDataReader reader)
            {
                VideoWall videoWall = new VideoWall();
                videoWall.Id = ID.GetString(reader);
                videoWall.Name = Name.GetString(reader);
                videoWall.Description = Description.GetString(reader, true);
                videoWall.Width = Width.GetDouble(reader);
                videoWall.Height = Height.GetDouble(reader);
                videoWall.StatusText = StatusText.GetBoolean(reader);
                // In typeof and in the cast, TitleBar names the enum type; in TitleBar.GetString
                // it names the static binder field below. Parsing ignores case, so text that
                // differs from a member name only in case still parses. Text that is neither a
                // member name nor a number throws ArgumentException.
                videoWall.TitleBar = (TitleBar) Enum.Parse(typeof(TitleBar), TitleBar.GetString(reader, false), true);
                videoWall.CreatedDate = CreatedDate.GetDateTime(reader);
                videoWall.LastModified = LastModified.GetDateTime(reader);
                return videoWall;
            }
            /// <summary>
            /// These binders are static and shared by every call. As static field initializers,
            /// they run before Bind is first used, even though they are declared after it.
            /// </summary>
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder Width = new DatabaseColumnBinder("width");
            private static DatabaseColumnBinder Height = new DatabaseColumnBinder("height");
            private static DatabaseColumnBinder StatusText = new DatabaseColumnBinder("statustext");
            private static DatabaseColumnBinder TitleBar = new DatabaseColumnBinder("titlebar");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
        }

        // Bindings to id result columns.
        private static class IdColumns
        {
            public static string Bind(DatabaseDataReader reader)
            {
                return ID.GetString(reader);
            }
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
        }
    }
}
