/*
 * Reads and writes user-defined events through stored procedures, and each method runs its
 * prepare, bind and execute sequence inside Connection.ExecuteRetryable. The query methods turn
 * each row into a UserDefinedEvent through UserDefinedEventColumns.Bind. A further result set
 * raises SecurityDatabaseConfigExtraRowsException. An event's Definition is stored as XML text:
 * SaveAsXml produces it on create and update, and Bind rebuilds an EventDefinition from the stored
 * string. The creating user's SID and the generator subtype are sent only on create.
 */
using System.Collections.Generic;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implementation of the component for User defined (custom) events.
    /// </summary>
    /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/help[@name='UserDefinedEventComponent']/*" />
    internal sealed class UserDefinedEventComponent : GeminiResourceComponent, IUserDefinedEventComponent
    {
        public UserDefinedEventComponent()
        {
        }

        /// <summary>
        /// Passes the given connection manager to the base class. Because this constructor is
        /// internal, only code in this assembly can supply one.
        /// </summary>
        internal UserDefinedEventComponent(ISqlConnectionManager sqlConnectionManager)
            : base(sqlConnectionManager)
        {
        }

        /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/property[@name='QueryUserDefinedEventIds']/*"/>
        public string[] QueryUserDefinedEventIds()
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("admin_query_user_defined_event_ids");
                DatabaseDataReader reader = this.ExecuteReader();
                List<string> result = new List<string>();
                // A new binder is made on each run, and it reads the IDEventType column of each
                // row as a string.
                DatabaseColumnBinder idBinder = new DatabaseColumnBinder("IDEventType");
                while (reader.Read())
                {
                    result.Add(idBinder.GetString(reader));
                }
                // This component raises the security variant of the extra result set exception,
                // while the time profile and video wall components raise
                // DatabaseConfigExtraRowsException.
                if (reader.NextResult()) { throw new SecurityDatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/method[@name='QueryUserDefinedEvent']/*"/>
        public UserDefinedEvent QueryUserDefinedEvent(string userDefinedEventId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("admin_query_user_defined_event_by_id");
                this.BindGuidType("@IDEventType", userDefinedEventId);
                DatabaseDataReader reader = this.ExecuteReader();
                // An unknown id gives null rather than an exception.
                if (!reader.Read())
                {
                    return null;
                }

                UserDefinedEvent userDefinedEvent = UserDefinedEventColumns.Bind(reader);
                if (reader.NextResult()) { throw new SecurityDatabaseConfigExtraRowsException(); }

                return userDefinedEvent;
            });
        }

        /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/method[@name='QueryUserDefinedEvents']/*"/>
        public UserDefinedEvent[] QueryUserDefinedEvents(string[] userDefinedEventIds)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("admin_query_user_defined_events_by_ids");
                // All requested ids are sent as one table parameter. The result has one element
                // per returned row, in reader order, with no matching back to the input ids.
                this.BindIdTable("@IDEventIds", userDefinedEventIds);
                DatabaseDataReader reader = this.ExecuteReader();
                List<UserDefinedEvent> result = new List<UserDefinedEvent>();
                while (reader.Read())
                {
                    result.Add(UserDefinedEventColumns.Bind(reader));
                }
                if (reader.NextResult()) { throw new SecurityDatabaseConfigExtraRowsException(); }

                return result.ToArray();
            });
        }

        /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/methods/method[@name='CreateUserDefinedEvent']/*"/>
        public void CreateUserDefinedEvent(UserDefinedEvent newUserDefinedEvent, string userSid)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("create_user_defined_event");
                // The user SID is bound only here; update and delete send none.
                this.BindSIDType("@UserSID", userSid);
                this.BindGuidType("@IDEventType", newUserDefinedEvent.Id);
                // The subtype is bound as VarChar with size 36. Update sends no subtype, so only
                // the value given at creation reaches the database through this code.
                this.BindString("@GeneratorSubType", newUserDefinedEvent.Subtype, 36, false, System.Data.SqlDbType.VarChar);
                this.BindNameType("@Name", newUserDefinedEvent.Name);
                // Definition must not be null, because SaveAsXml is called on it. The call is
                // inside the lambda, so the serialisation is repeated on every run.
                this.BindText("@Definition", newUserDefinedEvent.Definition.SaveAsXml(), false);
                this.BindCustomProperties("@custom_properties", newUserDefinedEvent.CustomProperties);
                this.ExecuteNonQuery();
            });
        }

        /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/methods/method[@name='UpdateUserDefinedEvent']/*"/>
        public void UpdateUserDefinedEvent(UserDefinedEvent userDefinedEvent)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("update_user_defined_event");
                // Sends only the id, name, definition and custom properties. The SID and subtype
                // are not passed on update.
                this.BindGuidType("@IDEventType", userDefinedEvent.Id);
                this.BindNameType("@Name", userDefinedEvent.Name);
                this.BindText("@Definition", userDefinedEvent.Definition.SaveAsXml(), false);
                this.BindCustomProperties("@custom_properties", userDefinedEvent.CustomProperties);
                this.ExecuteNonQuery();
            });
        }

        /// <include file="xmldocs/iuserdefinedeventcomponent.xml" path="docs/class/methods/method[@name='DeleteUserDefinedEvent']/*"/>
        public void DeleteUserDefinedEvent(string userDefinedEventId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareStoredProcedure("delete_user_defined_event");
                this.BindGuidType("@IDEventType", userDefinedEventId);
                this.ExecuteNonQuery();
            });
        }

        // Bindings to UserDefinedEvent result columns.
        private static class UserDefinedEventColumns
        {
            public static UserDefinedEvent Bind(DatabaseDataReader reader)
            {
                // Reads no created date and no custom properties; LastModified is the only
                // timestamp taken from the row.
                UserDefinedEvent userDefinedEvent = new UserDefinedEvent();
                userDefinedEvent.Id = IDEventType.GetString(reader);
                userDefinedEvent.Name = Name.GetString(reader, false);
                // Rebuilds the definition from the stored text, the counterpart of SaveAsXml on
                // create and update.
                userDefinedEvent.Definition =
                    new EventDefinition(Definition.GetString(reader, false));
                userDefinedEvent.Subtype = Subtype.GetString(reader, false);
                userDefinedEvent.LastModified = LastModified.GetDateTime(reader);
                
                return userDefinedEvent;
            }
            private static DatabaseColumnBinder IDEventType = new DatabaseColumnBinder("IDEventType");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Definition = new DatabaseColumnBinder("Definition");
            private static DatabaseColumnBinder Subtype = new DatabaseColumnBinder("GeneratorSubType");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
        }
    }
}
