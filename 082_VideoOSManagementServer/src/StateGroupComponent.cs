/*
 * Stores named state groups, each a list of state strings, through stored procedures. The list is
 * kept in one States column, joined with commas on write and split on read. Queries map rows with
 * the nested StateGroupColumns binder and reject a second result set; writes bind the object's
 * fields directly inside a delegate passed to Connection.ExecuteRetryable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Management.Server.BusinessObjects.EventTypes;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal class StateGroupComponent : GeminiResourceComponent, IStateGroupComponent
    {
        /// <summary>
        /// Returns null when no row matches the id instead of throwing; a second result set still
        /// throws DatabaseConfigExtraRowsException.
        /// </summary>
        public StateGroupInfo QueryStateGroup(Guid id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("stategroup_query_by_id");
                BindUniqueIdentifier("@id", id);
                var reader = ExecuteReader();
                if (!reader.Read())
                    return null;
                StateGroupInfo retState = StateGroupColumns.Bind(reader);
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return retState;
            });
        }

        /// <summary>
        /// Returns the filled List itself; an empty table yields an empty list, not null.
        /// </summary>
        public IEnumerable<StateGroupInfo> QueryStateGroups()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("stategroup_query_all");
                var reader = ExecuteReader();
                List<StateGroupInfo> retList = new List<StateGroupInfo>();
                while (reader.Read())
                {
                    retList.Add(StateGroupColumns.Bind(reader));
                }
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();
                return retList;
            });
        }

        /// <summary>
        /// Null input is rejected before any database work. States are joined with commas, so
        /// ["On", "Off"] is stored as "On,Off" through the long-name binder.
        /// </summary>
        public void CreateStateGroup(StateGroupInfo stateGroupInfo)
        {
            if (stateGroupInfo == null) throw new ArgumentNullException("stateGroupInfo");

            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("stategroup_create");
                BindGuidType("@Id", stateGroupInfo.Id);
                BindNameType("@Name", stateGroupInfo.Name);
                BindLongNameType("@States", string.Join(",", stateGroupInfo.States));
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Name and States are bound with allowNull true, and States goes through the description
        /// binder here rather than the long-name binder that CreateStateGroup uses.
        /// </summary>
        public void UpdateStateGroup(StateGroupInfo stateGroupInfo)
        {
            if (stateGroupInfo == null) throw new ArgumentNullException("stateGroupInfo");
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("stategroup_update");
                BindGuidType("@Id", stateGroupInfo.Id);
                BindNameType("@Name", stateGroupInfo.Name, true);
                BindDescription("@States", string.Join(",", stateGroupInfo.States), true);
                ExecuteNonQuery();
            });
        }

        public void DeleteStateGroup(Guid id)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("stategroup_delete");
                BindGuidType("@Id", id);
                ExecuteNonQuery();
            });
        }

        private static class StateGroupColumns
        {
            public static StateGroupInfo Bind(VideoOS.Utilities.Database.DatabaseDataReader reader)
            {
                StateGroupInfo retValue = new StateGroupInfo();
                retValue.Id = Id.GetGuid2(reader);
                retValue.Name = Name.GetString(reader);
                // Splitting on commas rebuilds the list; an empty column gives one empty entry,
                // because String.Split returns a single element for empty input.
                retValue.States = new Collection<string>(States.GetString(reader).Split(new char[] { ',' }));
                retValue.LastModified = LastModified.GetDateTime(reader);
                return retValue;
            }
            static DatabaseColumnBinder Id = new DatabaseColumnBinder("Id");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder States = new DatabaseColumnBinder("States");
            /// <summary>
            /// LastModified is read from the snake-case column last_modified.
            /// </summary>
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
        }
    }
}
