/*
 * Stores the DRARIVEL kind definitions and reads them back, one stored procedure per operation,
 * with each call's command prepared and bound inside the delegate passed to
 * Connection.ExecuteRetryable. Rows are mapped to DRARIVELKind objects by
 * DRARIVELKindColumns.Bind, and single lookups return null when nothing matches. Create, update
 * and save differ in which fields they send: create omits DataVersion and the last-modified value,
 * update omits PluginId, and save sends all of them. QueryPlugins reads a separate plugin
 * id-to-name list with its own ad hoc binders.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;

    using VideoOS.Utilities.Database;

    internal sealed class DRARIVELKindComponent : GeminiResourceComponent, IMIPKindComponent, IDisposable
    {
        /// <summary>
        /// Column binders for kind rows; the SecurityAction column is kept as its raw text in
        /// SecurityActionAndNames.
        /// </summary>
        private static class DRARIVELKindColumns
        {
            private static DatabaseColumnBinder KindId = new DatabaseColumnBinder("KindId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder PluginId = new DatabaseColumnBinder("PluginId");
            private static DatabaseColumnBinder PluginName = new DatabaseColumnBinder("PluginName");
            private static DatabaseColumnBinder DataVersion = new DatabaseColumnBinder("DataVersion");
            private static DatabaseColumnBinder KindType = new DatabaseColumnBinder("KindType");
            private static DatabaseColumnBinder SecurityAction = new DatabaseColumnBinder("SecurityAction");
            private static DatabaseColumnBinder DisplayOnGisMap = new DatabaseColumnBinder("DisplayOnGisMap");
            private static DatabaseColumnBinder ParentKindId = new DatabaseColumnBinder("ParentKindId");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder ModifiedUser = new DatabaseColumnBinder("ModifiedUser");

            public static DRARIVELKind Bind(DatabaseDataReader reader)
            {
                var unusedSecurityActions = DRARIVELKindColumns.SecurityAction.GetString(reader).Split(new[] { ';' });

                // DataVersion and LastModified are filled from the row, and UpdateKind and
                // SaveKind later send them back as @DataVersion and @LastModifiedBefore.
                DRARIVELKind newKind = new DRARIVELKind()
                {
                    Id = DRARIVELKindColumns.KindId.GetGuid2(reader),
                    Name = DRARIVELKindColumns.Name.GetString(reader),
                    PluginId = DRARIVELKindColumns.PluginId.GetGuid2(reader),
                    PluginName = DRARIVELKindColumns.PluginName.GetString(reader),
                    DataVersion = DRARIVELKindColumns.DataVersion.GetInt32(reader),
                    KindType = DRARIVELKindColumns.KindType.GetString(reader),
                    SecurityActionAndNames = DRARIVELKindColumns.SecurityAction.GetString(reader),
                    DisplayOnGisMap = DRARIVELKindColumns.DisplayOnGisMap.GetBoolean(reader),
                    ParentKindId = DRARIVELKindColumns.ParentKindId.GetGuid2(reader),
                    LastModified = DRARIVELKindColumns.LastModified.GetDateTime(reader),
                    ModifiedUser = DRARIVELKindColumns.ModifiedUser.GetString(reader),
                };

                return newKind;
            }
        }

        /// <summary>
        /// Inserts a new kind. Name, PluginName and ModifiedUser fall back to empty strings when
        /// null, while KindType and SecurityActionAndNames are bound as they are. DataVersion and
        /// LastModified are not sent.
        /// </summary>
        public void CreateKind(DRARIVELKind kind)
        {
            if (kind == null)
            {
                throw new ArgumentNullException("kind");
            }

            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[CreateKind]");
                BindUniqueIdentifier("@KindId", kind.Id);
                BindText("@Name", kind.Name ?? "", false);
                BindUniqueIdentifier("@PluginId", kind.PluginId);
                BindText("@PluginName", kind.PluginName ?? "", false);
                BindText("@KindType", kind.KindType, false);
                BindText("@SecurityAction", kind.SecurityActionAndNames, false);
                BindBoolean("@DisplayOnGisMap", kind.DisplayOnGisMap);
                BindUniqueIdentifier("@ParentKindId", kind.ParentKindId);
                BindText("@ModifiedUser", kind.ModifiedUser ?? "", false);

                // ---
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Removes a kind by id through its procedure; nothing is checked or returned here.
        /// </summary>
        public void DeleteKind(Guid id)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[DeleteKind]");
                BindUniqueIdentifier("@KindId", id);

                // ---
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Looks up one kind by id and maps the first row through DRARIVELKindColumns.Bind.
        /// </summary>
        public DRARIVELKind QueryKind(Guid id)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryKind]");
                BindUniqueIdentifier("@KindId", id);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    // If the kind isn't found, return Null rather than throwing an ItemNotFoundException to avoid
                    // unnecessary overhead.
                    return null;
                }

                DRARIVELKind result = DRARIVELKindColumns.Bind(reader);

                // Any further result set after the first is treated as a configuration error and
                // throws DatabaseConfigExtraRowsException.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Lists the kinds whose parent kind is the given id, giving an empty array when there are
        /// none.
        /// </summary>
        public DRARIVELKind[] QueryKindsByParentKindId(Guid parentKindId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryKindsByParentKindId]");
                BindUniqueIdentifier("@ParentKindId", parentKindId);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                List<DRARIVELKind> result = new List<DRARIVELKind>();
                while (reader.Read())
                {
                    result.Add(DRARIVELKindColumns.Bind(reader));
                }

                return result.ToArray();
            });
        }

        public void UpdateKind(DRARIVELKind kind)
        {
            if (kind == null)
            {
                throw new ArgumentNullException("kind");
            }

            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[UpdateKind]");
                BindUniqueIdentifier("@KindId", kind.Id);
                BindText("@Name", kind.Name ?? "", false);
                BindText("@PluginName", kind.PluginName ?? "", false);
                BindInt("@DataVersion", kind.DataVersion);
                BindText("@KindType", kind.KindType, false);
                BindText("@SecurityAction", kind.SecurityActionAndNames, false);
                BindBoolean("@DisplayOnGisMap", kind.DisplayOnGisMap);
                BindUniqueIdentifier("@ParentKindId", kind.ParentKindId);
                BindDateTime("@LastModifiedBefore", kind.LastModified);
                BindText("@ModifiedUser", kind.ModifiedUser ?? "", false);

                // ---
                ExecuteNonQuery();
            });
        }

        public void SaveKind(DRARIVELKind kind)
        {
            if (kind == null)
            {
                throw new ArgumentNullException("kind");
            }

            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[SaveKind]");
                BindUniqueIdentifier("@KindId", kind.Id);
                BindText("@Name", kind.Name ?? "", false);
                BindUniqueIdentifier("@PluginId", kind.PluginId);
                BindText("@PluginName", kind.PluginName ?? "", false);
                BindInt("@DataVersion", kind.DataVersion);
                BindText("@KindType", kind.KindType, false);
                BindText("@SecurityAction", kind.SecurityActionAndNames, false);
                BindBoolean("@DisplayOnGisMap", kind.DisplayOnGisMap);
                BindUniqueIdentifier("@ParentKindId", kind.ParentKindId);
                BindDateTime("@LastModifiedBefore", kind.LastModified);
                BindText("@ModifiedUser", kind.ModifiedUser ?? "", false);

                // ---
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Lists every kind the procedure returns; no rows give an empty array.
        /// </summary>
        public DRARIVELKind[] QueryKinds()
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryKinds]");

                DatabaseDataReader reader = ExecuteReader();
                List<DRARIVELKind> result = new List<DRARIVELKind>();
                while (reader.Read())
                {
                    result.Add(DRARIVELKindColumns.Bind(reader));
                }
                return result.ToArray();
            });
        }

        /// <summary>
        /// Lists the kinds registered under one plugin id, giving an empty array when there are
        /// none.
        /// </summary>
        public DRARIVELKind[] QueryKindsByPluginId(Guid pluginId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryKindsByPluginId]");
                BindUniqueIdentifier("@PluginId", pluginId);

                // ---
                DatabaseDataReader reader = ExecuteReader();
                List<DRARIVELKind> result = new List<DRARIVELKind>();
                while (reader.Read())
                {
                    result.Add(DRARIVELKindColumns.Bind(reader));
                }
                return result.ToArray();
            });
        }

        /// <summary>
        /// Builds a map from plugin id to plugin name. The binders are created for each call
        /// because these columns are not part of DRARIVELKindColumns. An id that appears in several
        /// rows keeps the name from the last of them, because the indexer overwrites where Add
        /// would throw.
        /// </summary>
        public Dictionary<Guid, string> QueryPlugins()
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("[Drarivel].[QueryPlugins]");
                DatabaseDataReader reader = ExecuteReader();

                DatabaseColumnBinder pluginId = new DatabaseColumnBinder("PluginId");
                DatabaseColumnBinder pluginName = new DatabaseColumnBinder("PluginName");

                Dictionary<Guid, string> result = new Dictionary<Guid, string>();
                while (reader.Read())
                {
                    result[pluginId.GetGuid2(reader)] = pluginName.GetString(reader);
                }

                return result;
            });
        }
    }
}
