/*
 * Creates, reads, updates and deletes mail notification profiles through stored procedures, each
 * run inside Connection.ExecuteRetryable. Create and update return the profile by calling
 * QueryProfile after the write, so the result is what the database holds, or null if no row comes
 * back. Rows are turned into MailNotificationProfile objects by the nested
 * EmailNotificationProfileColumns, which reads named columns through shared static binders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class MailNotificationProfileComponent : GeminiResourceComponent, IMailNotificationProfileComponent
    {
        public MailNotificationProfile[] QueryProfiles()
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The procedure is prepared and bound inside the delegate, so each run of the
                // delegate builds its command afresh.
                PrepareStoredProcedure("query_mailnotificationprofiles");

                DatabaseDataReader reader = ExecuteReader();
                List<MailNotificationProfile> ret = new List<MailNotificationProfile>();
                // With no rows the result is an empty array, not null.
                while (reader.Read())
                {
                    ret.Add(EmailNotificationProfileColumns.Bind(reader));
                }
                return ret.ToArray();
            });
        }

        public MailNotificationProfile QueryProfile(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_mailnotificationprofile");
                BindUniqueIdentifier("@IDNotificationProfile", id);
                DatabaseDataReader reader = ExecuteReader();
                // An unknown id yields null. A further result set after the first row counts as an
                // error and throws DatabaseConfigExtraRowsException.
                if (reader.Read() == false)
                    return null;
                MailNotificationProfile profile = EmailNotificationProfileColumns.Bind(reader);
                if (reader.NextResult() == true)
                    throw new DatabaseConfigExtraRowsException();
                return profile;
            });
        }

        public MailNotificationProfile UpdateProfile(Guid id, string name, string description, string settingsXML)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_mailnotificationprofile");
                BindGuid("@IDNotificationProfile", id);
                BindString("@Name", name, 256, false, SqlDbType.NVarChar);
                BindString("@Description", description, 9999, false, SqlDbType.NVarChar);
                BindString("@SettingsXML", settingsXML, 9999, false, SqlDbType.NVarChar);
                ExecuteNonQuery();
            });
            // The read-back runs as a separate retryable call after the update finishes, so it
            // returns null if the row cannot be found at that point.
            return QueryProfile(id);
        }
        public MailNotificationProfile CreateProfile(Guid id, string name, string description, string settingsXML, Guid settingsId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_mailnotificationprofile");
                BindGuid("@IDNotificationProfile", id);
                BindString("@Name", name, 256, false, SqlDbType.NVarChar);
                BindString("@Description", description, 9999, false, SqlDbType.NVarChar);
                BindString("@SettingsXML", settingsXML, 9999, false, SqlDbType.NVarChar);
                // Besides the profile fields, creation links the profile to a notification setting
                // through settingsId.
                BindGuid("@IDNotificationSetting", settingsId);
                ExecuteNonQuery();
            });
            return QueryProfile(id);
        }

        public void DeleteProfile(Guid id)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_mailnotificationprofile");
                BindGuid("@IDNotificationProfile", id);
                ExecuteNonQuery();
            });
        }


        private static class EmailNotificationProfileColumns
        {
            /// <summary>
            /// Maps the current reader row. The Settings column fills SettingsXml, and the profile
            /// id column is read as a string and converted to a Guid.
            /// </summary>
            public static MailNotificationProfile Bind(DatabaseDataReader reader)
            {
                return new MailNotificationProfile
                {
                    LastModified = LastModified.GetDateTime(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    SettingsXml = Settings.GetString(reader),
                    ProfileId = Id.GetStringAsGuid(reader)
                };
            }

            /// <summary>
            /// The binders are static and readonly, so one set of column descriptions is shared by
            /// every Bind call.
            /// </summary>
            private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static readonly DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static readonly DatabaseColumnBinder Settings = new DatabaseColumnBinder("Settings");
            private static readonly DatabaseColumnBinder Id = new DatabaseColumnBinder("IDNotificationProfile");
        }
    }
}
