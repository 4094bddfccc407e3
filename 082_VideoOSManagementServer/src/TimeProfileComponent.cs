/*
 * Reads and writes time profiles through stored procedures, and every public method runs its whole
 * prepare, bind and execute sequence inside Connection.ExecuteRetryable. The query methods read
 * rows one at a time and turn each row into a TimeProfile through TimeProfileColumns.Bind. A
 * further result set is treated as a configuration error and raises
 * DatabaseConfigExtraRowsException. The public TimeProfileType is stored as the name of a private
 * DatabaseTimeProfileType member. DatabaseTypeFromTimeProfileType converts the type when writing,
 * and TimeProfileTypeFromDatabaseType converts it back when reading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using VideoOS.Utilities.Database;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implementation of the component for time profiles.
    /// </summary>
    /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/help[@name='TimeProfileComponent']/*" />
    internal sealed class TimeProfileComponent : GeminiResourceComponent, ITimeProfileComponent
    {
        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='QueryTimeProfile']/*"/>
        public TimeProfile QueryTimeProfile(string timeProfileId)
        {
            // The procedure is prepared and its parameter is bound inside the lambda, so every run
            // of the lambda builds the whole command again.
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_time_profile_by_id");
                this.BindGuidType("@pkid", timeProfileId);
                DatabaseDataReader reader = this.ExecuteReader();
                // A missing row is not an error here: the caller gets null. QueryVideoWall throws
                // an exception in the same situation.
                if (!reader.Read())
                {
                    return null;
                }

                TimeProfile timeProfile = TimeProfileColumns.Bind(reader);
                // Only the first row of the first result set is used. The method throws if the
                // procedure returned another result set after it.
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return timeProfile;
            });
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='QueryTimeProfiles']/*"/>
        public TimeProfile[] QueryTimeProfiles()
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_time_profiles");
                DatabaseDataReader reader = this.ExecuteReader();
                // An empty result set gives an empty array, not null.
                List<TimeProfile> result = new List<TimeProfile>();
                while (reader.Read())
                {
                    result.Add(TimeProfileColumns.Bind(reader));
                }
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='QueryTimeProfileIds']/*"/>
        public string[] QueryTimeProfileIds()
        {
            // Passes TimeProfileBase directly. DatabaseTypeFromTimeProfileType gives that value
            // only for TimeProfileType values other than Sunclock and Calendar.
            return QueryTimeProfileIds(DatabaseTimeProfileType.TimeProfileBase);
        }
        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='QueryTimeProfileIdsByType']/*"/>
        public string[] QueryTimeProfileIds(TimeProfileType type)
        {
            return QueryTimeProfileIds(DatabaseTypeFromTimeProfileType(type));
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='QueryTimeProfileIds']/*"/>
        private string[] QueryTimeProfileIds(DatabaseTimeProfileType type)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_time_profile_ids");
                // The stored string is the enum member's name. "TimeProfileBase",
                // "SunclockProfile" and "CalendarProfile" are each exactly 15 characters, which
                // matches the size passed here.
                this.BindString("@type", type.ToString(), 15, false, SqlDbType.NVarChar);
                DatabaseDataReader reader = this.ExecuteReader();
                List<string> result = new List<string>();
                // A new binder is made on each run, and it reads only the pkid column of each row
                // as a string.
                DatabaseColumnBinder idBinder = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                {
                    result.Add(idBinder.GetString(reader));
                }
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='QueryTimeProfilesByIds']/*"/>
        public TimeProfile[] QueryTimeProfilesByIds(string[] timeProfileIds)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("query_time_profiles_by_ids");
                // All requested ids go to the procedure in one table-valued parameter.
                this.BindIdTable("@timeProfileIds", timeProfileIds);
                DatabaseDataReader reader = this.ExecuteReader();
                List<TimeProfile> result = new List<TimeProfile>();
                // The array holds one element per returned row, in reader order. Nothing here
                // matches rows back to the input ids, so its length and order can differ from
                // timeProfileIds.
                while (reader.Read())
                {
                    result.Add(TimeProfileColumns.Bind(reader));
                }
                if (reader.NextResult()) { throw new DatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='CreateTimeProfile']/*"/>
        public void CreateTimeProfile(TimeProfile timeProfile)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("create_time_profile");
                this.BindGuidType("@pkid", timeProfile.Id);
                this.BindNameType("@name", timeProfile.Name);
                this.BindDescription("@description", timeProfile.Description);
                // The type is written only at creation. For example, TimeProfileType.Sunclock maps
                // to SunclockProfile and is stored as the text "SunclockProfile".
                this.BindString("@type", DatabaseTypeFromTimeProfileType(timeProfile.Type).ToString(), 15, false, SqlDbType.NVarChar);
                this.BindXml("@xml_data", timeProfile.DefinitionXml);
                // Custom properties are written, but TimeProfileColumns.Bind does not read them
                // back, so queried profiles do not get them from this code.
                this.BindCustomProperties("@custom_properties", timeProfile.CustomProperties);
                this.ExecuteNonQuery();
            });
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='UpdateTimeProfile']/*"/>
        public void UpdateTimeProfile(TimeProfile timeProfile, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                // Binds no @type, so an update never passes a type change to the procedure. The
                // session id is sent as a GUID string.
                this.PrepareStoredProcedure("update_time_profile");
                this.BindGuidType("@pkid", timeProfile.Id);
                this.BindNameType("@name", timeProfile.Name);
                this.BindDescription("@description", timeProfile.Description);
                this.BindXml("@xml_data", timeProfile.DefinitionXml);
                this.BindCustomProperties("@custom_properties", timeProfile.CustomProperties);
                this.BindGuidType("@session_id", sessionId.ToString());
                this.ExecuteNonQuery();
            });
        }

        /// <include file="xmldocs/itimeprofilecomponent.xml" path="docs/class/methods/method[@name='DeleteTimeProfile']/*"/>
        public void DeleteTimeProfile(string timeProfileId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                // Unlike update, delete sends only the id and no session id.
                this.PrepareStoredProcedure("delete_time_profile");
                this.BindGuidType("@pkid", timeProfileId);
                this.ExecuteNonQuery();
            });
        }

        // Gets the time profile type for the given database string time profile type.
        private static TimeProfileType TimeProfileTypeFromDatabaseType(string databaseType)
        {
            // The comparison ignores case, so "sunclockprofile" also gives Sunclock. Every other
            // string, including "CalendarProfile" and "TimeProfileBase", gives Calendar, so a
            // base-typed row comes back as Calendar.
            if (databaseType.Equals(DatabaseTimeProfileType.SunclockProfile.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return TimeProfileType.Sunclock;
            }
            else
            {
                return TimeProfileType.Calendar;
            }
        }

        // Gets the database time profile type for the given time profile type.
        private static DatabaseTimeProfileType DatabaseTypeFromTimeProfileType(TimeProfileType timeProfileType)
        {
            switch (timeProfileType)
            {
                case TimeProfileType.Sunclock:
                    return DatabaseTimeProfileType.SunclockProfile;
                case TimeProfileType.Calendar:
                    return DatabaseTimeProfileType.CalendarProfile;
                // Any TimeProfileType value that is not Sunclock or Calendar maps to
                // TimeProfileBase.
                default:
                    return DatabaseTimeProfileType.TimeProfileBase;
            }
        }

        // The available time profile types, kept in column "TimeProfile.type"
        private enum DatabaseTimeProfileType
        {
            /// <summary>
            /// The member names are what is stored and compared, through ToString. Reordering the
            /// members leaves stored values unchanged, but renaming one changes the stored text and
            /// its length.
            /// </summary>
            TimeProfileBase,
            SunclockProfile,
            CalendarProfile
        }

        // Bindings to TimeProfile result columns.
        private static class TimeProfileColumns
        {
            /// <summary>
            /// Reads the reader's current row, so the caller must already have called Read and got
            /// true.
            /// </summary>
            public static TimeProfile Bind(DatabaseDataReader reader)
            {
                TimeProfile timeProfile = new TimeProfile();
                timeProfile.Id = Id.GetString(reader);
                timeProfile.Name = Name.GetString(reader);
                timeProfile.Description = Description.GetString(reader, true);
                string type = Type.GetString(reader);
                // The column's text is converted through TimeProfileTypeFromDatabaseType, so any
                // unrecognised type text becomes Calendar.
                timeProfile.Type = TimeProfileTypeFromDatabaseType(type);
                timeProfile.DefinitionXml = XmlData.GetString(reader);
                timeProfile.CreatedDate = CreatedDate.GetDateTime(reader);
                timeProfile.LastModified = LastModified.GetDateTime(reader);
                return timeProfile;
            }
            /// <summary>
            /// These binders are static and shared by every call. As static field initializers,
            /// they run before Bind is first used, even though they are declared after it.
            /// </summary>
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder Type = new DatabaseColumnBinder("type");
            private static DatabaseColumnBinder XmlData = new DatabaseColumnBinder("xml_data");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
        }
    }
}
