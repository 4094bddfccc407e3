/*
 * Reads and writes the DRARIVEL action records through stored procedures, one procedure per
 * operation. Each public method hands a delegate to Connection.ExecuteRetryable, and that delegate
 * prepares the procedure, binds the parameters and executes it, so every run builds its own
 * command from scratch. The read paths turn each result row into a DRARIVELAction through
 * DRARIVELActionColumns.Bind, which keeps the column names in one place. Create and update bind
 * the same ten parameters in the same order: the two kinds values as XML and the rest as
 * name-typed text or identifiers.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;

    using VideoOS.Utilities.Database;

    internal sealed class DRARIVELActionComponent : GeminiResourceComponent, IMIPActionComponent, IDisposable
    {
        /// <summary>
        /// Column binders for the action result sets; the id column is named IDMIPAction in the
        /// database while the mapped property is Id.
        /// </summary>
        private static class DRARIVELActionColumns
        {
            private static DatabaseColumnBinder IdDRARIVELAction = new DatabaseColumnBinder("IDMIPAction");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder DefiningPluginId = new DatabaseColumnBinder("DefiningPluginId");
            private static DatabaseColumnBinder DefiningPluginName = new DatabaseColumnBinder("DefiningPluginName");
            private static DatabaseColumnBinder SelectionText = new DatabaseColumnBinder("SelectionText");
            private static DatabaseColumnBinder DescriptionText = new DatabaseColumnBinder("DescriptionText");
            private static DatabaseColumnBinder PickerText = new DatabaseColumnBinder("PickerText");
            private static DatabaseColumnBinder DRARIVELKinds = new DatabaseColumnBinder("DRARIVELKinds");
            private static DatabaseColumnBinder PickerText2 = new DatabaseColumnBinder("PickerText2");
            private static DatabaseColumnBinder DRARIVELKinds2 = new DatabaseColumnBinder("DRARIVELKinds2");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("CreatedDate");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");

            /// <summary>
            /// Maps one reader row to an DRARIVELAction; the two id columns are read as Guids and handed
            /// back as strings.
            /// </summary>
            public static DRARIVELAction Bind(DatabaseDataReader reader)
            {
                // CreatedDate and LastModified are filled only from what the read procedures
                // return, because create and update never bind either date.
                DRARIVELAction result = new DRARIVELAction()
                {
                    Id = DRARIVELActionColumns.IdDRARIVELAction.GetGuid2(reader).ToString(),
                    Name = DRARIVELActionColumns.Name.GetString(reader),
                    DefiningPluginId = DRARIVELActionColumns.DefiningPluginId.GetGuid2(reader).ToString(),
                    DefiningPluginName = DRARIVELActionColumns.DefiningPluginName.GetString(reader),
                    SelectionText = DRARIVELActionColumns.SelectionText.GetString(reader),
                    DescriptionText = DRARIVELActionColumns.DescriptionText.GetString(reader),
                    PickerDefaultText = DRARIVELActionColumns.PickerText.GetString(reader),
                    DRARIVELKinds = DRARIVELActionColumns.DRARIVELKinds.GetString(reader),
                    PickerDefaultText2 = DRARIVELActionColumns.PickerText2.GetString(reader),
                    DRARIVELKinds2 = DRARIVELActionColumns.DRARIVELKinds2.GetString(reader),
                    CreatedDate = DRARIVELActionColumns.CreatedDate.GetDateTime(reader),
                    LastModified = DRARIVELActionColumns.LastModified.GetDateTime(reader),
                };

                return result;
            }
        }

        /// <summary>
        /// Returns every row the procedure yields, in reader order; an empty table gives an empty
        /// array, not null.
        /// </summary>
        public DRARIVELAction[] QueryDRARIVELActions()
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_drarivel_actions");

                DatabaseDataReader reader = ExecuteReader();
                List<DRARIVELAction> result = new List<DRARIVELAction>();
                while (reader.Read())
                {
                    result.Add(DRARIVELActionColumns.Bind(reader));
                }
                return result.ToArray();
            });
        }

        /// <summary>
        /// Looks up one action by its string id. The id is parsed with new Guid(id) after the
        /// procedure is prepared but before it executes, so null throws ArgumentNullException and
        /// text that is not a Guid throws FormatException.
        /// </summary>
        public DRARIVELAction QueryDRARIVELAction(string id)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_drarivel_action_by_id");
                BindUniqueIdentifier("@IDMIPAction", new Guid(id));

                // ---

                DatabaseDataReader reader = ExecuteReader();

                // No row means the id is unknown, and this is reported by throwing
                // DRARIVELActionNotFoundException rather than returning null as the item and kind
                // lookups do.
                if (!reader.Read())
                {
                    throw new DRARIVELActionNotFoundException();
                }

                DRARIVELAction result = DRARIVELActionColumns.Bind(reader);

                // Exactly one row is expected. A second row or a further result set is treated as
                // a configuration error, so two rows for one id throw
                // DatabaseConfigExtraRowsException instead of returning either row.
                if (reader.Read() || reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return result;
            });
        }

        /// <summary>
        /// Fetches several actions in one call by passing the ids as a table parameter; the result
        /// is all or nothing.
        /// </summary>
        public DRARIVELAction[] QueryDRARIVELActionsByIds(string[] drarivelActionIds)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_drarivel_action_by_ids");
                BindIdTable("@DRARIVELActionIds", drarivelActionIds);

                // ---

                DatabaseDataReader reader = ExecuteReader();
                List<DRARIVELAction> result = new List<DRARIVELAction>();
                int actionsFound = 0;
                while (reader.Read())
                {
                    result.Add(DRARIVELActionColumns.Bind(reader));
                    actionsFound++;
                }
                // The row count must equal the number of ids asked for. With three ids and only
                // two rows found, the call throws DRARIVELActionNotFoundException. With zero ids
                // and zero rows, it returns an empty array.
                if (actionsFound != drarivelActionIds.Length)
                {
                    throw new DRARIVELActionNotFoundException();
                }

                return result.ToArray();
            });
        }

        /// <summary>
        /// Creates an action and returns its id. A null or empty id is replaced with a new Guid
        /// string before the delegate is built, so every run of the delegate binds that same
        /// generated id, and that id is what the caller gets back.
        /// </summary>
        public string CreateDRARIVELAction(string id, string name, string definingPluginId, string definingPluginName, string selectionText, string descriptionText, string pickerText, string drarivelKinds, string pickerText2, string drarivelKinds2)
        {
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString();
            }

            return this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_create_drarivel_action");
                // Unlike QueryDRARIVELAction, the id here is bound as the string itself and is not
                // parsed first.
                BindUniqueIdentifier("@IDMIPAction", id);
                BindNameType("@Name", name);
                BindUniqueIdentifier("@DefiningPluginId", definingPluginId);
                BindNameType("@DefiningPluginName", definingPluginName);
                BindNameType("@SelectionText", selectionText);
                BindNameType("@DescriptionText", descriptionText);
                BindNameType("@PickerText", pickerText);
                BindXml("@DRARIVELKinds", drarivelKinds);
                BindNameType("@PickerText2", pickerText2);
                BindXml("@DRARIVELKinds2", drarivelKinds2);

                // ---
                ExecuteNonQuery();

                return id;
            });
        }

        /// <summary>
        /// Overwrites all ten fields of the action with the given id; no id is generated here, and
        /// nothing is returned.
        /// </summary>
        public void UpdateDRARIVELAction(string id, string name, string definingPluginId, string definingPluginName, string selectionText, string descriptionText, string pickerText, string drarivelKinds, string pickerText2, string drarivelKinds2)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_update_drarivel_action");
                BindUniqueIdentifier("@IDMIPAction", id);
                BindNameType("@Name", name);
                BindUniqueIdentifier("@DefiningPluginId", definingPluginId);
                BindNameType("@DefiningPluginName", definingPluginName);
                BindNameType("@SelectionText", selectionText);
                BindNameType("@DescriptionText", descriptionText);
                BindNameType("@PickerText", pickerText);
                BindXml("@DRARIVELKinds", drarivelKinds);
                BindNameType("@PickerText2", pickerText2);
                BindXml("@DRARIVELKinds2", drarivelKinds2);

                // ---
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Removes the action with the given id; nothing is checked or returned here.
        /// </summary>
        public void DeleteDRARIVELAction(string drarivelActionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_delete_drarivel_action");
                BindUniqueIdentifier("@IDMIPAction", drarivelActionId);

                // ---
                ExecuteNonQuery();
            });
        }
    }
}
