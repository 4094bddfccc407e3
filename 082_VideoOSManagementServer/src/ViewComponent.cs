using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// ViewComponent handles View resource and ViewItem resources.
    /// </summary>
    internal sealed class ViewComponent : GeminiResourceComponent, IViewComponent, IDisposable
    {
        #region View

        /// <summary>
        /// Returns the View hierarchy by specified server group id.
        /// </summary>
        /// <param name="serverGroupId">server group id.</param>
        /// <returns>The view hierarchy under the server group id.</returns>
        public View[] QueryViewHierarchyByServerGroupId(string serverGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_hierarchy_by_server_group_id");
                BindGuidType("@serverGroupId", serverGroupId);
                DatabaseDataReader reader = ExecuteReader();
                List<View> views = new List<View>();

                while (reader.Read())
                    views.Add(ViewColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return views.ToArray();
            });
        }

        /// <summary>
        /// Returns all views without security filtering.
        /// </summary>
        public View[] QueryViewAllNoSecurity()
        {
            // Runs query_views_all with no parameters, so every view in the database is read into
            // memory in one array.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_views_all");
                DatabaseDataReader reader = ExecuteReader();
                List<View> views = new List<View>();

                while (reader.Read())
                    views.Add(ViewColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return views.ToArray();
            });
        }
        
        /// <summary>
        /// Returns the views directly under parentId, with the same columns and the same
        /// extra-result check as the other view queries.
        /// </summary>
        public View[] QueryViews(string parentId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_views");
                BindGuidType("@parentId", parentId);
                DatabaseDataReader reader = ExecuteReader();
                List<View> views = new List<View>();

                while (reader.Read())
                    views.Add(ViewColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return views.ToArray();
            });
        }

        /// <summary>
        /// Returns the View with the specified id.
        /// </summary>
        /// <param name="viewId">View id.</param>
        /// <returns>View.</returns>
        public View QueryView(string viewId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_by_id");
                BindGuidType("@pkid", viewId);
                DatabaseDataReader reader = ExecuteReader();
                // A missing view gives null, not an exception as QueryViewItem and
                // QueryVideoWallPreset do, so callers must check for null.
                if (!reader.Read())
                    return null;
                View view = ViewColumns.Bind(reader);

                // Every reader here expects exactly one result set. A second one means the
                // procedure returned something this code does not bind, and it is treated as an
                // error, not ignored.
                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return view;
            });
        }

        /// <summary>
        /// Returns the list of Views specified by id.
        /// </summary>
        /// <param name="viewIds">The list of view ids.</param>
        /// <returns>The list of Views.</returns>
        public View[] QueryViewsByIds(string[] viewIds)
        {
            // One table-valued parameter carries all the ids. Ids that match no view simply
            // produce no row, so the result can be shorter than the input.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_views_by_ids");
                BindIdTable("@viewIds", viewIds);
                DatabaseDataReader reader = ExecuteReader();
                List<View> views = new List<View>();

                while (reader.Read())
                    views.Add(ViewColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return views.ToArray();
            });
        }

        /// <summary>
        /// Returns the list of Views specified by group ids like AI SEARCH or focus search result
        /// </summary>
        /// <param name="groupIds">The list of view group ids.</param>
        /// <returns>The list of Views.</returns>
        public IEnumerable<View> QueryViewsByGroupIds(Guid[] groupIds)
        {
            // The group ids are sent as one table-valued parameter, so a single round trip returns
            // the views of all the groups.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_views_by_group_ids");
                BindIdTable("@groupIds", groupIds);
                DatabaseDataReader reader = ExecuteReader();
                List<View> views = new List<View>();

                while (reader.Read())
                    views.Add(ViewColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return views;
            });
        }

        /// <summary>
        /// Returns the list of View ids in specific view group.
        /// </summary>
        /// <param name="viewGroupId">View group id.</param>
        public string[] QueryViewIds(string viewGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_ids");
                BindGuidType("@parentId", viewGroupId);
                DatabaseDataReader reader = ExecuteReader();
                List<string> ids = new List<string>();

                while (reader.Read())
                    ids.Add(IdColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return ids.ToArray();
            });
        }

        /// <summary>
        /// Creates a new View together with its view items in one transaction. Throws DatabaseConfigInsertException
        /// if the insert statement fails.
        /// </summary>
        /// <param name="parentId">Parent folder or group id.</param>
        /// <param name="view">View.</param>
        public void CreateView(string parentId, View view)
        {
            Connection.ExecuteRetryable(() =>
            {
                try
                {
                    // The view row and all its items are written under one ReadCommitted
                    // transaction so that readers never see a view with only part of its items.
                    BeginTransaction(IsolationLevel.ReadCommitted);
                    // Preparing and binding happen inside the retried delegate, so every retry
                    // starts again with a fresh statement and fresh parameters.
                    PrepareStoredProcedure("create_video_wall_view");
                    BindGuidType("@pkid", view.Id);
                    BindGuidType("@parent_id", parentId);
                    BindNameType("@name", view.Name);
                    BindDescription("@description", view.Description);
                    BindXml("@definition_xml", view.DefinitionXml);
                    BindCustomProperties("@custom_properties", view.CustomProperties);
                    ExecuteNonQuery();
                    if (view != null && view.ViewItems != null)
                    {
                        for (int i = 0; i < view.ViewItems.Length; i++)
                        {
                            // Positions are overwritten from array order, so the stored order
                            // always follows the array: three items get positions 0, 1 and 2,
                            // whatever the caller set.
                            view.ViewItems[i].Position = i;
                            // Each item is inserted inside the transaction opened above, so a
                            // failed item rolls back the view row and any items already inserted.
                            CreateViewItem(view.Id, view.ViewItems[i]);
                        }
                    }
                    CommitTransaction();
                }
                catch (DatabaseException)
                {
                    RollbackTransaction();
                    throw;
                }
                catch (VmoServerException)
                {
                    RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Updates an existing View. Throws DatabaseConfigUpdateException
        /// if the update statement fails. Throws ViewNotFoundException if the View with the specified id is not found.
        /// </summary>
        /// <param name="view">View with updated data.</param>
        public void UpdateView(View view)
        {
            Connection.ExecuteRetryable(() =>
            {
                // Items are not touched, so changing a view's items needs the view item methods.
                PrepareStoredProcedure("update_video_wall_view");
                BindGuidType("@pkid", view.Id);
                BindNameType("@name", view.Name);
                BindDescription("@description", view.Description);
                BindXml("@definition_xml", view.DefinitionXml);
                BindCustomProperties("@custom_properties", view.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Deletes an existing View given its id.
        /// </summary>
        /// <param name="viewId">The id of the View to delete.</param>
        public void DeleteView(string viewId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_video_wall_view");
                BindGuidType("@pkid", viewId);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns the Id of the View that has this ViewItem.
        /// </summary>
        /// <param name="viewItemId">ID of the ViewItem whose view we want to retrieve.</param>
        public string GetIdFromItem(string viewItemId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The query is built from fixed text only. The item id goes in as a bound
                // parameter, never through string concatenation.
                StringBuilder SQL_TEXT = new StringBuilder();
                SQL_TEXT.Append("SELECT [view_id] ");
                SQL_TEXT.Append("FROM [VideoWallViewItem] ");
                SQL_TEXT.Append("WHERE [pkid] = @pkid ");

                PrepareSqlBatch();
                AddStatement(SQL_TEXT.ToString());
                BindGuidType("@pkid", viewItemId);
                // ExecuteScalar returns the first column of the first row, which is the owning
                // view's id.
                return (string)ExecuteScalar();
            });
        }
        #endregion

        #region View Item

        /// <summary>
        /// Returns all viewItem of the elements in the hierarchy under the server group id.
        /// </summary>
        /// <param name="serverGroupId">Server group id.</param>
        /// <returns>The list of viewItem under the server group id.</returns>
        public ViewItem[] QueryViewItemHierarchyByServerGroupId(string serverGroupId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_item_hierarchy_by_server_group_id");
                BindGuidType("@serverGroupId", serverGroupId);
                DatabaseDataReader reader = ExecuteReader();
                List<ViewItem> viewItems = new List<ViewItem>();

                while (reader.Read())
                {
                    viewItems.Add(ViewItemColumns.Bind(reader));
                }

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return viewItems.ToArray();
            });
        }

        /// <summary>
        /// Returns all viewItems without any filtering
        /// </summary>
        /// <returns>viewItems</returns>
        public ViewItem[] QueryViewItemsAll()
        {
            // The statement is run directly on the connection without the retry wrapper used
            // elsewhere in this class, so a transient failure reaches the caller.
            PrepareStoredProcedure("query_view_items_all");
            DatabaseDataReader reader = ExecuteReader();
            List<ViewItem> viewItems = new List<ViewItem>();

            while (reader.Read())
            {
                viewItems.Add(ViewItemColumns.Bind(reader));
            }

            if (reader.NextResult())
                throw new DatabaseConfigExtraRowsException();

            return viewItems.ToArray();
        }

        /// <summary>
        /// Returns the VewItem given an id. Throws ViewNotFoundException if no item is found
        /// with the specified id. Throws DatabaseConfigExtraRowsException if a further result set is returned.
        /// </summary>
        /// <param name="viewItemId">ViewItem id.</param>
        /// <returns>ViewItem.</returns>
        public ViewItem QueryViewItem(string viewItemId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_viewitem_by_id");
                BindGuidType("@pkid", viewItemId);
                DatabaseDataReader reader = ExecuteReader();
                // A missing view item is reported with ViewNotFoundException, not a
                // view-item-specific exception, so callers must catch that type.
                if (!reader.Read())
                    throw new ViewNotFoundException();
                ViewItem viewItem = ViewItemColumns.Bind(reader);

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return viewItem;
            });
        }

        /// <summary>
        /// Returns the list of View item ids in specific view.
        /// </summary>
        /// <param name="viewId">view id.</param>
        public string[] QueryViewItemIds(string viewId)
        {
            // The procedure parameter is named @view_id, unlike the @parentId used by
            // QueryViewIds, and it must match the procedure's own name.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_item_ids");
                BindGuidType("@view_id", viewId);
                DatabaseDataReader reader = ExecuteReader();
                List<string> ids = new List<string>();

                while (reader.Read())
                    ids.Add(IdColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return ids.ToArray();
            });
        }

        /// <summary>
        /// Returns the list of View items.
        /// </summary>
        /// <param name="viewItemIds">The list of view item ids.</param>
        /// <returns>The list of view items.</returns>
        public ViewItem[] QueryViewItemsByIds(string[] viewItemIds)
        {
            // Same rule here: unknown ids are left out silently, and nothing marks which ones were
            // missing.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_items_by_ids");
                BindIdTable("@viewItemIds", viewItemIds);
                DatabaseDataReader reader = ExecuteReader();
                List<ViewItem> viewItems = new List<ViewItem>();

                while (reader.Read())
                    viewItems.Add(ViewItemColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return viewItems.ToArray();
            });
        }

        /// <summary>
        /// Returns the list of view items specified by view ids.
        /// </summary>
        /// <param name="viewIds">The list of view ids.</param>
        /// <returns>The list of view items.</returns>
        public IEnumerable<ViewItem> QueryViewItemsByViewIds(Guid[] viewIds)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_items_by_view_ids");
                BindIdTable("@viewIds", viewIds);
                DatabaseDataReader reader = ExecuteReader();
                List<ViewItem> viewItems = new List<ViewItem>();

                while (reader.Read())
                    viewItems.Add(ViewItemColumns.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                // The List is returned as it is. Each call builds a new list, so callers do not
                // share it.
                return viewItems;
            });
        }
        
        /// <summary>
        /// Returns the list of view items specified by view ids. Doesn't bind the view group id,
        /// monitor id, or video wall id
        /// </summary>
        /// <param name="viewIds">The guid list of view ids.</param>
        /// <returns>The list of view items.</returns>
        public IEnumerable<ViewItem> QueryViewItemsByViewIdsLightweight(Guid[] viewIds)
        {
            // Bound with ViewItemColumnsLightweight, so ViewGroupId, MonitorId and VideoWallId on
            // the returned items stay at their defaults.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_view_items_by_view_ids_lightweight");
                BindIdTable("@viewIds", viewIds);
                DatabaseDataReader reader = ExecuteReader();
                List<ViewItem> viewItems = new List<ViewItem>();

                while (reader.Read())
                    viewItems.Add(ViewItemColumnsLightweight.Bind(reader));

                if (reader.NextResult())
                    throw new DatabaseConfigExtraRowsException();

                return viewItems;
            });
        }

        /// <summary>
        /// Creates a new View Item for a view. Throws DatabaseConfigInsertException
        /// if the insert statement fails.
        /// </summary>
        /// <param name="viewId">View id.</param>
        /// <param name="viewItem">ViewItem.</param>
        public void CreateViewItem(string viewId, ViewItem viewItem)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_video_wall_view_item");
                BindGuidType("@pkid", viewItem.Id);
                BindGuidType("@view_id", viewId);
                // Position is taken as it comes. When called from CreateView it is the array index
                // assigned just before.
                BindInt("@position", viewItem.Position);
                BindXml("@definition_xml", viewItem.DefinitionXml);
                BindCustomProperties("@custom_properties", viewItem.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Updates an existing ViewItem.
        /// The Id and ViewId will never be updated.
        /// </summary>
        /// <param name="viewItem">ViewItem.</param>
        public void UpdateViewItem(ViewItem viewItem)
        {
            Connection.ExecuteRetryable(() =>
            {
                // Id and view id are never bound, so this update cannot move an item to another
                // view or change its position.
                PrepareStoredProcedure("update_video_wall_viewitem");
                BindGuidType("@pkid", viewItem.Id);
                BindXml("@definition_xml", viewItem.DefinitionXml);
                BindCustomProperties("@custom_properties", viewItem.CustomProperties);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Applies a view to another view. Some values are not copied from source to destination.
        /// </summary>
        /// <param name="sourceViewId">The source view ID, to copy layout and properties from.</param>
        /// <param name="destinationViewId">The destination to be overwritten.</param>
        /// <param name="sessionId">The session ID of the client making the request.</param>
        /// <param name="clientId">An optional client Id than can be used to exclude sending events to the client triggering the change.</param>
        public void ApplyViewToView(string sourceViewId, string destinationViewId, Guid sessionId, string clientId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_video_wall_view_apply_view");
                BindGuidType("@source_view_id", sourceViewId);
                BindGuidType("@destination_view_id", destinationViewId);
                BindGuidType("@session_id", sessionId.ToString());
                // The trailing true lets the client id be optional. Per the summary, it is used to
                // keep change events from going back to the client that caused the change.
                BindGuidType("@client_id", clientId, true);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Checks if the view is directly used by a monitor or its a preset of a view
        /// </summary>
        public bool IsMonitorView(string viewId, out string videoWallId)
        {
            var result = Connection.ExecuteRetryable(() =>
            {
                // The column is aliased to pkid to match the name other readers of this table use.
                // ExecuteScalar reads only the first column of the first row, so if several
                // monitors show the view, only one video wall id comes back.
                string sqlText = "SELECT [videowall_id] AS [pkid] FROM [VideoWallMonitor] WHERE [view_id] = @view_id";
                PrepareSqlBatch();
                AddStatement(sqlText);
                BindGuidType("@view_id", viewId);
                var vwid = (string)ExecuteScalar();
                // The view counts as a monitor view only when the returned value passes IsGuid.
                // The raw value is returned as well and handed to the caller through the out
                // parameter.
                return (vwid.IsGuid(), vwid);
            });

            // The tuple is unpacked after the retried delegate has finished, so the out parameter
            // is set only once, from the attempt that succeeded.
            videoWallId = result.Item2;
            return result.Item1;
        }

        /// <summary>
        /// Change a view item id to a new id.
        /// </summary>
        /// <param name="existingId">The existing id.</param>
        /// <param name="newId">The new id.</param>
        public void ChangeViewItemId(string existingId, string newId)
        {
            Connection.ExecuteRetryable(() =>
            {
                // Only the id changes here. Existing rows that refer to the old id depend on how
                // the procedure handles them.
                PrepareStoredProcedure("update_video_wall_viewitem_id");
                BindGuidType("@pkid", existingId);
                BindGuidType("@newId", newId);

                ExecuteNonQuery();
            });
        }
        #endregion

        #region Private Methods

        #region ViewColumns

        /// <summary>
        /// ViewColumns holds all the data bindings for View column to View fields.
        /// </summary>
        private static class ViewColumns
        {
            /// <summary>
            /// Helper method to bind all column values to the item.
            /// </summary>
            public static View Bind(DatabaseDataReader reader)
            {
                // View ids, names and the definition are read as required. Only the description is
                // read as nullable.
                View view = new View();
                view.Id = ID.GetString(reader);
                view.Name = Name.GetString(reader);
                view.Description = Description.GetString(reader, allowNulls: true);
                view.CreatedDate = CreatedDate.GetDateTime(reader);
                view.LastModified = LastModified.GetDateTime(reader);
                view.DefinitionXml = DefinitionXml.GetString(reader);
                view.ViewGroupId = ViewGroupId.GetString(reader);
                view.MonitorId = MonitorId.GetString(reader);
                view.VideoWallId = VideoWallId.GetString(reader);

                // The column holds several group ids joined by ';'. Empty entries are dropped, so
                // "a;;b;" gives ["a", "b"], and a null or empty column gives an empty array, never
                // null.
                var viewGroupRelationIds = ViewGroupRelationIds.GetString(reader);
                List<string> viewGroups = new List<string>();
                if (!string.IsNullOrEmpty(viewGroupRelationIds))
                {
                    foreach (var s in viewGroupRelationIds.Split(';'))
                    {
                        if (!string.IsNullOrEmpty(s))
                            viewGroups.Add(s);
                    }
                }

                view.RelatedViewGroupIds = viewGroups.ToArray();

                return view;
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder DefinitionXml = new DatabaseColumnBinder("definition_xml");
            private static DatabaseColumnBinder ViewGroupId = new DatabaseColumnBinder("view_group_id");
            private static DatabaseColumnBinder ViewGroupRelationIds = new DatabaseColumnBinder("view_group_relation_ids");
            private static DatabaseColumnBinder MonitorId = new DatabaseColumnBinder("monitor_id");
            private static DatabaseColumnBinder VideoWallId = new DatabaseColumnBinder("video_wall_id");
        }

        /// <summary>
        /// ViewItemColumns holds all the data bindings for ViewItem column to viewItem fields.
        /// </summary>
        private static class ViewItemColumns
        {
            /// <summary>
            /// Helper method to bind all column values to the viewItem.
            /// </summary>
            public static ViewItem Bind(DatabaseDataReader reader)
            {
                ViewItem viewItem = new ViewItem();
                viewItem.Id = ID.GetString(reader);
                viewItem.Position = Position.GetInt32(reader);
                viewItem.DefinitionXml = DefinitionXml.GetString(reader);
                viewItem.ViewId = ViewId.GetString(reader);
                viewItem.ViewGroupId = ViewGroupId.GetString(reader);
                viewItem.MonitorId = MonitorId.GetString(reader);
                viewItem.VideoWallId = VideoWallId.GetString(reader);

                return viewItem;
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Position = new DatabaseColumnBinder("position");
            private static DatabaseColumnBinder DefinitionXml = new DatabaseColumnBinder("definition_xml");
            private static DatabaseColumnBinder ViewId = new DatabaseColumnBinder("view_id");
            private static DatabaseColumnBinder ViewGroupId = new DatabaseColumnBinder("view_group_id");
            private static DatabaseColumnBinder MonitorId = new DatabaseColumnBinder("monitor_id");
            private static DatabaseColumnBinder VideoWallId = new DatabaseColumnBinder("video_wall_id");
        }

        /// <summary>
        /// ViewItemColumnsLightweight holds the data bindings for ViewItem column to viewItems fields
        /// for the lightweight call that doesn't bind the view group, monitor or video wall ids
        /// </summary>
        private static class ViewItemColumnsLightweight
        {
            /// <summary>
            /// This mapping reads only the four columns the lightweight procedure returns, so the
            /// heavier joins can stay out of that procedure.
            /// </summary>
            public static ViewItem Bind(DatabaseDataReader reader)
            {
                ViewItem viewItem = new ViewItem();
                viewItem.Id = ID.GetString(reader);
                viewItem.Position = Position.GetInt32(reader);
                viewItem.DefinitionXml = DefinitionXml.GetString(reader);
                viewItem.ViewId = ViewId.GetString(reader);

                return viewItem;
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Position = new DatabaseColumnBinder("position");
            private static DatabaseColumnBinder DefinitionXml = new DatabaseColumnBinder("definition_xml");
            private static DatabaseColumnBinder ViewId = new DatabaseColumnBinder("view_id");
        }

        /// <summary>
        /// Id only column binder.
        /// </summary>
        private static class IdColumns
        {
            /// <summary>
            /// Helper method to constrain result to a single column: the id.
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
