/*
 * Reads and writes video wall view layouts through stored procedures on the component's database
 * connection. Each method puts command preparation, parameter binding and execution inside one
 * delegate given to ExecuteRetryable, so every run of the delegate starts a fresh command. The
 * query methods turn rows into ViewLayout objects with the shared binders in ViewLayoutColumns,
 * and they treat a further result set as DatabaseConfigExtraRowsException.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal sealed class ViewLayoutComponent : GeminiResourceComponent, IViewLayoutComponent
    {
        public ViewLayout QueryViewLayout(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_layout_by_id");

                BindGuidType("@pkid", id);
                DatabaseDataReader reader = ExecuteReader();

                // No row means the id is unknown, which is reported as ViewLayoutNotFoundException
                // rather than as null.
                if (!reader.Read())
                {
                    throw new ViewLayoutNotFoundException();
                }

                ViewLayout viewLayout = ViewLayoutColumns.Bind(reader);
                
                // Only the first row is bound. This check is on a further result set, not on more
                // rows of the first one.
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return viewLayout;
            });
        }

        public ViewLayout[] QueryViewLayoutsByIds(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_layouts_by_ids");

                // All ids go in one table parameter and one reader call. The result holds only the
                // rows the procedure returns, so it can be shorter than ids.
                BindIdTable("@viewLayoutIds", ids);
                DatabaseDataReader reader = ExecuteReader();

                List<ViewLayout> viewLayouts = new List<ViewLayout>();
                while (reader.Read())
                {
                    viewLayouts.Add(ViewLayoutColumns.Bind(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                // Layouts keep the order in which the procedure returned their rows.
                return viewLayouts.ToArray();
            });
        }

        public string[] QueryViewLayoutIds(string viewLayoutGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_layouts_ids");

                BindGuidType("@parentId", viewLayoutGroupId);
                DatabaseDataReader reader = ExecuteReader();

                List<string> viewLayoutIds = new List<string>();
                // Only the pkid column is read, so this call uses its own binder instead of
                // ViewLayoutColumns.
                DatabaseColumnBinder pkid = new DatabaseColumnBinder("pkid");
                while (reader.Read())
                {
                    viewLayoutIds.Add(pkid.GetString(reader));
                }

                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return viewLayoutIds.ToArray();
            });
        }

        public void CreateViewLayout(string id, string viewLayoutGroupId, string name, string description, string definitionXml)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_video_wall_view_layout");

                BindGuidType("@pkid", id);
                // The layout is placed under its group at creation. UpdateViewLayout binds no
                // parent id, so it cannot move a layout to another group.
                BindGuidType("@parent_id", viewLayoutGroupId);
                BindNameType("@name", name);
                BindDescription("@description", description);
                BindXml("@definition_xml", definitionXml);
    
                ExecuteNonQuery();
            });
        }

        public void UpdateViewLayout(string id, string name, string description, string definitionXml)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_video_wall_view_layout");

                BindGuidType("@pkid", id);
                BindNameType("@name", name);
                BindDescription("@description", description);
                BindXml("@definition_xml", definitionXml);
    
                ExecuteNonQuery();
            });
        }

        public void DeleteViewLayout(string id)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_video_wall_view_layout");

                // Deletion is by id only, and nothing is read back from the procedure.
                BindGuidType("@pkid", id);
                ExecuteNonQuery();
            });
        }

        private static class ViewLayoutColumns
        {
            /// <summary>
            /// These binders are static and shared by every query; each one names one column of the
            /// procedures' result rows.
            /// </summary>
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder DefinitionXml = new DatabaseColumnBinder("definition_xml");
            private static DatabaseColumnBinder ViewLayoutGroupId = new DatabaseColumnBinder("view_layout_group_id");

            public static ViewLayout Bind(DatabaseDataReader reader)
            {
                return new ViewLayout
                       {
                           Id = ID.GetString(reader),
                           Name = Name.GetString(reader),
                           Description = Description.GetString(reader, true),
                           CreatedDate = CreatedDate.GetDateTime(reader),
                           LastModified = LastModified.GetDateTime(reader),
                           DefinitionXml = DefinitionXml.GetString(reader),
                           ViewLayoutGroupId = ViewLayoutGroupId.GetString(reader),
                       };
            }
        }
    }
}
