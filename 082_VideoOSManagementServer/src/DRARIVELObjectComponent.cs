/*
 * Reads and writes DRARIVEL object rows through stored procedures and turns each result row into a
 * DRARIVELObject. Every public method does its work inside one delegate given to
 * Connection.ExecuteRetryable: it prepares the procedure, binds parameters in turn, then executes
 * it and reads the rows. The nested DRARIVELObjectColumns class maps columns by name and is shared
 * by all the query methods, so those queries depend on the procedures returning the same column
 * names. Ids come in as strings and are parsed or bound as unique identifiers, and they go back
 * out as Guid text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Management.Server.Locale;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class DRARIVELObjectComponent : GeminiResourceComponent, IMIPObjectComponent
    {
        #region Public Methods

        // Queries the DRARIVEL objects filtering by the server group id unless the provided parentId is empty
        public DRARIVELObject[] QueryDRARIVELObjects(string parentId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_drarivel_objects");

                // The flag is true only when parentId has visible characters, so null, "" and "
                // " all turn the server group filter off. The id is still bound on both paths, and
                // the flag alone tells the procedure whether to use it.
                BindBoolean("@FilterOnServerGroup", !string.IsNullOrWhiteSpace(parentId));
                BindGuidType("@IDServerGroup", parentId);

                DatabaseDataReader reader = ExecuteReader();

                // The list is created inside the delegate, so every run of the delegate starts
                // with an empty list and cannot carry rows over from an earlier run.
                List<DRARIVELObject> result = new List<DRARIVELObject>();

                while (reader.Read())
                {
                    result.Add(DRARIVELObjectColumns.Bind(reader));
                }

                return result.ToArray();
            });
        }


        /// <summary>
        /// Exactly one row is expected; no row throws DRARIVELObjectNotFoundException and a second row
        /// or result set throws DatabaseConfigExtraRowsException.
        /// </summary>
        public DRARIVELObject QueryDRARIVELObject(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_drarivel_object_by_id");

                // new Guid throws for a null or malformed id before ExecuteReader is reached, so
                // no query runs for a bad id.
                BindUniqueIdentifier("@IDMIPObject", new Guid(id));

                DatabaseDataReader reader = ExecuteReader();

                if (!reader.Read())
                    throw new DRARIVELObjectNotFoundException();

                DRARIVELObject result = DRARIVELObjectColumns.Bind(reader);

                // The || short-circuits, so NextResult is only tried when there is no second row
                // in the first result set; either condition is enough to reject the result.
                if (reader.Read() || reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return result;

            });
        }

        /// <summary>
        /// Throws DRARIVELObjectNotFoundException unless the row count equals the number of ids passed
        /// in.
        /// </summary>
        public DRARIVELObject[] QueryDRARIVELObjectsByIds(string[] drarivelObjectIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_drarivel_object_by_ids");

                BindIdTable("@DRARIVELObjectIds", drarivelObjectIds);

                DatabaseDataReader reader = ExecuteReader();

                var result = new List<DRARIVELObject>();
                var totalRows = 0;

                while (reader.Read())
                {
                    result.Add(DRARIVELObjectColumns.Bind(reader));
                    totalRows++;
                }

                // totalRows always equals result.Count. An empty id array expects zero rows and
                // returns an empty array. With ids {a, b} and only a found, the count is 1 against
                // a length of 2, so the method throws instead of returning a partial array.
                if(totalRows != drarivelObjectIds.Length)
                    throw new DRARIVELObjectNotFoundException();

                return result.ToArray();
            });
        }


        public DRARIVELObject[] QueryDRARIVELObjectsByKind(string kindId, string subKind)
        {
            return Connection.ExecuteRetryable(() =>

            {
                PrepareStoredProcedure("admin_query_drarivel_objects_by_kind");

                BindUniqueIdentifier("@Kind", new Guid(kindId));
                // The sub-kind goes in as nullable NVarChar text of up to 36 characters, which is
                // the length of a hyphenated Guid string. It is not parsed the way kindId is.
                BindString("@SubKind", subKind, 36, true, SqlDbType.NVarChar);

                DatabaseDataReader reader = ExecuteReader();

                List<DRARIVELObject> result = new List<DRARIVELObject>();

                while (reader.Read())
                {
                    // Rows here are read without their relations, so every returned object has
                    // RelationIds set to an empty string.
                    result.Add(DRARIVELObjectColumns.BindNoRelations(reader));
                }

                return result.ToArray();
            });
        }
        /// <summary>
        /// A null or empty id is replaced with a new Guid before the delegate is built. Every run
        /// of the delegate then inserts the same id, and the caller gets that id back.
        /// </summary>
        public string CreateDRARIVELObject(string id, string parentId, string name, string kind, string subKind, string pluginId, string customData)
        {
            if(string.IsNullOrEmpty(id))
                id = Guid.NewGuid().ToString();

            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_create_drarivel_object");

                BindUniqueIdentifier("@pkid", id);
                BindGuidType("@parent_id", parentId);
                BindNameType("@Name", name);
                BindUniqueIdentifier("@Kind", kind);
                BindUniqueIdentifier("@SubKind", subKind);
                BindUniqueIdentifier("@PluginId", pluginId);
                BindString("@CustomData", customData, 8000, true, SqlDbType.NVarChar);

                ExecuteNonQuery();

                return id;
            });
        }

        /// <summary>
        /// Only the name and custom data can change here; kind, sub-kind, plugin and parent are
        /// left as they are.
        /// </summary>
        public void UpdateDRARIVELObject(string id, string name, string customData)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_drarivel_object");

                BindUniqueIdentifier("@pkid", new Guid(id));
                BindNameType("@Name", name);
                BindString("@CustomData", customData, 8000, true, SqlDbType.NVarChar);

                ExecuteNonQuery();
            });
        }
        public void DeleteDRARIVELObject(string drarivelObjectId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_delete_drarivel_object");

                BindUniqueIdentifier("@IDMIPObject", new Guid(drarivelObjectId));

                ExecuteNonQuery();
            });
        }

        #endregion Public Methods

        private static class DRARIVELObjectColumns
        {
            /// <summary>
            /// Guid columns are turned into strings with Guid.ToString(), which gives the lowercase
            /// hyphenated form. CustomData is read with the true flag, unlike Name.
            /// </summary>
            public static DRARIVELObject Bind(DatabaseDataReader reader)
            {
                return new DRARIVELObject
                {
                    Id = IdDRARIVELObject.GetGuid2(reader).ToString(),
                    Name = Name.GetString(reader),
                    Kind = Kind.GetGuid2(reader).ToString(),
                    SubKind = SubKind.GetGuid2(reader).ToString(),
                    PluginId = PluginId.GetGuid2(reader).ToString(),
                    CustomData = CustomData.GetString(reader,true),
                    CreatedDate = CreatedDate.GetDateTime(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    RelationIds = RelationIds.GetString(reader),
                };
            }

            public static DRARIVELObject BindNoRelations(DatabaseDataReader reader)
            {
                return new DRARIVELObject
                {
                    Id = IdDRARIVELObject.GetGuid2(reader).ToString(),
                    Name = Name.GetString(reader),
                    Kind = Kind.GetGuid2(reader).ToString(),
                    SubKind = SubKind.GetGuid2(reader).ToString(),
                    PluginId = PluginId.GetGuid2(reader).ToString(),
                    CustomData = CustomData.GetString(reader, true),
                    CreatedDate = CreatedDate.GetDateTime(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    RelationIds = string.Empty,
                };
            }
            static DatabaseColumnBinder IdDRARIVELObject = new DatabaseColumnBinder("IDMIPObject");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Kind = new DatabaseColumnBinder("Kind");
            static DatabaseColumnBinder SubKind = new DatabaseColumnBinder("SubKind");
            static DatabaseColumnBinder PluginId = new DatabaseColumnBinder("PluginId");
            static DatabaseColumnBinder CustomData = new DatabaseColumnBinder("CustomData");
            static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("CreatedDate");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            static DatabaseColumnBinder RelationIds = new DatabaseColumnBinder("RelationIds");
        }
    }
}
