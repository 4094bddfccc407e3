using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    #region VideoWall component

    /// <summary>
    /// Functionality for Videowall items.
    /// This is a add-on for the resource component
    /// </summary>
    internal sealed class VideoWallFunctionalityComponent : GeminiResourceComponent, IVideoWallFunctionalityComponent
    {
        /// <summary>
        /// Gets or sets the maximum text view item message length.
        /// </summary>
        public static int MaxTextViewItemMessageLength = 200;

        /// <summary>
        /// Id for the empty layout.
        /// </summary>
        public const string EmptyLayoutid = "b7c02ce1-5f66-4886-b0c8-018224a59621";

        /// <summary>
        /// Id for the no specified layout option in the SmartClient.
        /// This should not reach the Recording Server, but added for safety as it is used in the GetSystemData data query provider.
        /// </summary>
        private const string NotSpecifiedLayoutId = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// The UPDLOCK on the VideoWall row is held until the surrounding transaction ends. Other
        /// writers locking the same wall therefore wait instead of interleaving reads and updates
        /// of its monitors. It only has effect when called inside an open transaction.
        /// </summary>
        private void LockVideoWall(string monitorId)
        {
            PrepareSqlBatch();

            this.AddStatement("SELECT vw.[pkid] ");
            this.AddStatement("FROM [VideoWallMonitor] vwm ");
            this.AddStatement("INNER JOIN [VideoWall] vw WITH(UPDLOCK) ON vw.[pkid] = vwm.[videowall_id] ");
            // The result set is discarded; the statement runs only to take the lock.
            this.AddStatement("WHERE vwm.[pkid] = @monitor_id ", 1);

            this.BindGuidType("@monitor_id", monitorId);

            this.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns one entry per view on the preset's video wall, keyed by view id. Monitors
        /// without a row for this preset are not included, because of the inner join on
        /// VideoWallMonitorPreset.
        /// </summary>
        private Dictionary<string, ActivatePresetItem> GetActivatePreset(string videoWallPresetId)
        {
            PrepareSqlBatch();

            this.AddStatement("SELECT mview.pkid AS view_id,");
            this.AddStatement("monitor.pkid AS monitor_id,");
            this.AddStatement("monitor.no_layout_method, ");
            this.AddStatement("monitor.empty_viewitems_method,");
            this.AddStatement("mview.definition_xml AS view_xml,");
            this.AddStatement("mpreset.definition_xml AS preset_xml");
            this.AddStatement("FROM VideoWallView mview WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN VideoWallMonitor monitor WITH(UPDLOCK) ON mview.pkid = monitor.view_id");
            this.AddStatement("INNER JOIN VideoWallMonitorPreset mpreset ON mpreset.monitor_id = monitor.pkid");
            this.AddStatement("AND mpreset.videowallpreset_id = @videoWallPresetId");
            // The subquery resolves the wall that owns the preset, so only that wall's monitors
            // are touched.
            this.AddStatement("WHERE videowall_id =");
            this.AddStatement("(SELECT DISTINCT video.pkid ");
            this.AddStatement("FROM VideoWall video WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN VideoWallPreset preset WITH(UPDLOCK) ON video.pkid = preset.videowall_id "); // Cross reference videowall with preset
            this.AddStatement("WHERE preset.pkid = @videoWallPresetId)", 1);

            this.BindGuidType("@videoWallPresetId", videoWallPresetId);

            var reader = ExecuteReader();
            var retVal = new Dictionary<string, ActivatePresetItem>();


            while (reader.Read())
            {
                var item = ActivatePresetColumns.Bind(reader);
                item.ViewItems = new List<MonitorViewItem>();
                // Add throws on a duplicate view id; each monitor is expected to own a distinct
                // view.
                retVal.Add(item.ViewId, item);
            }

            // The second query loads every view item of every monitor on the same wall. They are
            // attached to their view below.
            PrepareSqlBatch();
            this.AddStatement("SELECT vi.pkid, vi.view_id, vi.position, vi.definition_xml");
            this.AddStatement("FROM VideoWallViewItem vi WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN VideoWallMonitor m ON vi.view_id = m.view_id"); // Cross reference the item view items
            this.AddStatement("WHERE m.videowall_id =");
            this.AddStatement("(SELECT DISTINCT video.pkid");
            this.AddStatement("FROM VideoWall video WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN VideoWallPreset preset WITH(UPDLOCK) ON video.pkid = preset.videowall_id"); // Cross reference videowall with preset
            this.AddStatement("WHERE preset.pkid = @videoWallPresetId)", 1);
            this.AddStatement("ORDER BY view_id");

            this.BindGuidType("@videoWallPresetId", videoWallPresetId);

            reader = ExecuteReader();

            var items = new List<MonitorViewItem>();

            while (reader.Read())
            {
                var item = MonitorViewItemsColumns.Bind(reader);

                items.Add(item);
            }

            // ViewItems holds the items as they were before activation. ActivateVideoWallPreset
            // compares layout positions against this count even after it has deleted trailing
            // items.
            foreach (var item in items)
            {
                // A view item whose view is missing from the first result belongs to a monitor
                // without a row for this preset and is skipped.
                ActivatePresetItem presetItem;
                if (retVal.TryGetValue(item.MonitorViewId, out presetItem))
                    presetItem.ViewItems.Add(item);
            }
            return retVal;
        }

        private void UpdateViewXml(string viewId, string viewXml)
        {
            PrepareSqlBatch();

            this.AddStatement("UPDATE VideoWallView");
            this.AddStatement("SET definition_xml = @viewXml, ", 1);
            this.AddStatement("last_modified = GETUTCDATE()");
            this.AddStatement("WHERE pkid = @viewId", 1);

            this.BindGuidType("@viewId", viewId);
            this.BindXml("@viewXml", viewXml);

            this.ExecuteNonQuery();
        }

        private void UpdateViewClearAllItems(string viewId)
        {
            // The same empty item XML is written to every row of the view, so all items share one
            // definition.
            var emptyViewItem = ViewHandling.CreateViewItem(ViewItemType.Empty, Guid.Empty, "Empty ViewItem", Guid.Empty, string.Empty, null);

            PrepareSqlBatch();

            this.AddStatement("UPDATE VideoWallViewItem");
            this.AddStatement("SET definition_xml = @viewItemXml", 1);
            this.AddStatement("WHERE view_id = @viewId", 1);

            this.BindGuidType("@viewId", viewId);
            this.BindXml("@viewItemXml", emptyViewItem.PartialXML);

            this.ExecuteNonQuery();
        }

        private void InsertViewItem(string viewId, int position, string viewItemXml)
        {
            PrepareStoredProcedure("create_video_wall_view_item");

            this.BindGuidType("@pkid", Guid.NewGuid().ToString());
            this.BindGuidType("@view_id", viewId);
            this.BindInt("@position", position);
            this.BindXml("@definition_xml", viewItemXml);

            this.ExecuteNonQuery();
        }

        /// <summary>
        /// Addresses the item by view and position, for callers that work from layout positions
        /// rather than item ids.
        /// </summary>
        private void UpdateViewItemXml(string viewId, int position, string viewItemXml)
        {
            PrepareSqlBatch();

            this.AddStatement("UPDATE VideoWallViewItem");
            this.AddStatement("SET definition_xml = @viewItemXml", 1);
            this.AddStatement("WHERE view_id = @viewId AND position = @position", 2);

            this.BindGuidType("@viewId", viewId);
            this.BindXml("@viewItemXml", viewItemXml);
            this.BindInt("@position", position);

            this.ExecuteNonQuery();
        }

        private void UpdateViewItemXml(string viewItemId, string viewItemXml)
        {
            PrepareSqlBatch();

            this.AddStatement("UPDATE VideoWallViewItem");
            this.AddStatement("SET definition_xml = @viewItemXml", 1);
            this.AddStatement("WHERE pkid = @viewItemId", 1);

            this.BindGuidType("@viewItemId", viewItemId);
            this.BindXml("@viewItemXml", viewItemXml);

            this.ExecuteNonQuery();
        }

        /// <summary>
        /// Done in one statement so the copy never passes through client memory. A missing source
        /// sets the destination to NULL.
        /// </summary>
        private void UpdateViewItemXmlFromViewItemXml(string sourceViewItemId, string destinationViewItemId)
        {
            PrepareSqlBatch();

            this.AddStatement("UPDATE VideoWallViewItem");
            this.AddStatement("SET definition_xml = ");
            this.AddStatement("(SELECT definition_xml");
            this.AddStatement("FROM VideoWallViewItem");
            this.AddStatement("WHERE pkid = @sourceViewItemId)", 1);
            this.AddStatement("WHERE pkid = @destinationViewItemId", 1);

            this.BindGuidType("@sourceViewItemId", sourceViewItemId);
            this.BindGuidType("@destinationViewItemId", destinationViewItemId);

            this.ExecuteNonQuery();
        }

        /// <summary>
        /// CustomProperty rows are deleted first because their subquery finds the doomed view items
        /// by view and position. Deleting the items first would leave those properties orphaned and
        /// out of reach.
        /// </summary>
        private void DeleteViewItemsFromPosition(string viewId, int fromPosition)
        {
            PrepareSqlBatch();
            this.AddStatement("DELETE FROM [CustomProperty]");
            this.AddStatement("WHERE [object_id] IN (");
            this.AddStatement("SELECT pkid FROM VideoWallViewItem");
            this.AddStatement("WHERE view_id = @viewId", 1);
            // fromPosition equal to the current count deletes nothing; 0 deletes every item of the
            // view.
            this.AddStatement("AND [position] >= @fromPosition", 1);
            this.AddStatement(")");
            this.BindGuidType("@viewId", viewId);
            this.BindInt("@fromPosition", fromPosition);
            this.ExecuteNonQuery();


            PrepareSqlBatch();

            this.AddStatement("DELETE FROM VideoWallViewItem");
            this.AddStatement("WHERE view_id = @viewId", 1);
            this.AddStatement("AND [position] >= @fromPosition", 1);

            this.BindGuidType("@viewId", viewId);
            this.BindInt("@fromPosition", fromPosition);

            this.ExecuteNonQuery();
        }

        private List<MonitorViewItemId> GetMonitorViewItemIds(string viewId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT [pkid]");
            this.AddStatement("FROM VideoWallViewItem vi WITH(UPDLOCK)");
            this.AddStatement("WHERE view_id = @viewId", 1);
            this.AddStatement("ORDER by position");

            this.BindGuidType("@viewId", viewId);
            var reader = ExecuteReader();
            var retVal = new List<MonitorViewItemId>();
            while (reader.Read())
            {
                var viewItem = MonitorViewItemIdsColumns.Bind(reader);
                retVal.Add(viewItem);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the position as text; callers parse it with the invariant culture.
        /// </summary>
        private string GetPosition(string viewItemId)
        {
            PrepareSqlBatch();

            this.AddStatement("SELECT [position] FROM VideoWallViewItem WITH(UPDLOCK) WHERE pkid = @viewItemId", 1);
            this.BindGuidType("@viewItemId", viewItemId);

            var position = ExecuteScalar().ToString();

            // Only an empty result string throws here.
            if (string.IsNullOrEmpty(position))
                throw new ViewLayoutNotFoundException();

            return position;
        }

        private List<MonitorViewItem> GetMonitorViewItems(string viewId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT [pkid],[view_id],[position],[definition_xml]");
            this.AddStatement("FROM VideoWallViewItem vi WITH(UPDLOCK)");
            this.AddStatement("WHERE view_id = @viewId", 1);
            this.AddStatement("ORDER by position");

            this.BindGuidType("@viewId", viewId);
            var reader = ExecuteReader();
            var retVal = new List<MonitorViewItem>();
            while (reader.Read())
            {
                var viewItem = MonitorViewItemsColumns.Bind(reader);
                retVal.Add(viewItem);
            }
            return retVal;
        }

        private string GetLayoutXml(string layoutId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT definition_xml FROM VideoWallViewLayout WITH(UPDLOCK) WHERE pkid = @layoutId", 1);
            this.BindGuidType("@layoutId", layoutId);
            // A missing row gives null, which throws ViewLayoutNotFoundException below instead of
            // applying an empty layout.
            var xml = (string)ExecuteScalar();

            if (string.IsNullOrEmpty(xml))
                throw new ViewLayoutNotFoundException();

            return xml;
        }

        private string GetLayoutName(string layoutId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT [name] FROM VideoWallViewLayout WITH(UPDLOCK) WHERE pkid = @layoutId", 1);
            this.BindGuidType("@layoutId", layoutId);
            var xml = (string)ExecuteScalar();

            if (string.IsNullOrEmpty(xml))
                throw new ViewLayoutNotFoundException();

            return xml;
        }

        /// <summary>
        /// Returns up to maxNumberOfItems cameras found either by id or as members of the given
        /// groups. Null and empty arrays are treated alike; when both are empty, no query runs.
        /// </summary>
        private List<DeviceIdName> GetDeviceIdNames(string[] cameras, string[] cameraGroups, int maxNumberOfItems)
        {
            List<DeviceIdName> retvalue = new List<DeviceIdName>();

            if (cameras == null && cameraGroups == null || (cameras != null && cameras.Length == 0 && cameraGroups == null) || (cameras == null && cameraGroups != null && cameraGroups.Length == 0) || (cameras != null && cameras.Length == 0 && cameraGroups != null && cameraGroups.Length == 0))
                return retvalue;

            PrepareSqlBatch();
            // TOP is built into the SQL text because it is not bound as a parameter.
            // maxNumberOfItems must therefore be non-negative; int.MaxValue means no practical
            // limit.
            AddStatement(string.Format(CultureInfo.InvariantCulture, "SELECT TOP {0} [IDDevice], [Name]", maxNumberOfItems.ToString(CultureInfo.InvariantCulture)));
            AddStatement("FROM Devices");
            AddStatement("WHERE deviceType = 'CAMERA'");
            // Reading cameras and camera groups contents.

            if (cameras != null && cameras.Length > 0)
            {
                // Each id gets its own numbered parameter (@deviceId0, @deviceId1, …), matching
                // the bind loops below. Adding or reordering parameters here must be mirrored
                // there.
                AddStatement("AND (IDDevice IN (");

                bool first = true;
                for (int j = 0; j < cameras.Length; j++)
                {
                    if (first)
                    {
                        first = false;
                        AddStatement(string.Format(CultureInfo.InvariantCulture, "@deviceId{0}", j.ToString(CultureInfo.InvariantCulture)), 1);
                    }
                    else
                    {
                        AddStatement(string.Format(CultureInfo.InvariantCulture, ", @deviceId{0}", j.ToString(CultureInfo.InvariantCulture)), 1);
                    }
                }
                AddStatement(")");
            }

            if (cameraGroups != null && cameraGroups.Length > 0)
            {
                // Ids and group members are OR-ed inside one parenthesised condition so that
                // deviceType = 'CAMERA' applies to both.
                if (cameras != null && cameras.Length > 0)
                {
                    AddStatement("OR IDDevice IN (");
                }
                else
                {
                    AddStatement("AND (IDDevice IN (");
                }

                AddStatement("SELECT IDDevice FROM DeviceGroupMembers");
                AddStatement("WHERE IDDeviceGroup IN (");

                bool first = true;
                for (int j = 0; j < cameraGroups.Length; j++)
                {
                    if (first)
                    {
                        first = false;
                        AddStatement(string.Format(CultureInfo.InvariantCulture, "@deviceGroupId{0}", j.ToString(CultureInfo.InvariantCulture)), 1);
                    }
                    else
                    {
                        AddStatement(string.Format(CultureInfo.InvariantCulture, ", @deviceGroupId{0}", j.ToString(CultureInfo.InvariantCulture)), 1);
                    }
                }
                AddStatement(")");
                // The first ")" closes the group id list and the second closes the member
                // subquery. The common ")" below closes the condition opened with "AND (".
                AddStatement(")");
            }

            AddStatement(")");

            if (cameras != null && cameras.Length > 0)
            {
                for (int j = 0; j < cameras.Length; j++)
                {
                    BindGuidType(string.Format(CultureInfo.InvariantCulture, "@deviceId{0}", j.ToString(CultureInfo.InvariantCulture)), cameras[j]);
                }
            }

            if (cameraGroups != null && cameraGroups.Length > 0)
            {
                for (int j = 0; j < cameraGroups.Length; j++)
                {

                    BindGuidType(string.Format(CultureInfo.InvariantCulture, "@deviceGroupId{0}", j.ToString(CultureInfo.InvariantCulture)), cameraGroups[j]);
                }

            }

            var reader = ExecuteReader();
            while (reader.Read())
            {
                var deviceIdName = DeviceIdNamesColumns.Bind(reader);
                retvalue.Add(deviceIdName);
            }

            // Requested camera ids the query did not return are added under the name "Remote
            // Device", so the caller still places or matches them.
            if (cameras != null)
            {
                foreach (var camId in cameras)
                {
                    // Compared ignoring case because ids from the database and from callers may
                    // differ in GUID letter case.
                    if (retvalue.FirstOrDefault(e => string.Compare(e.Id, camId, StringComparison.OrdinalIgnoreCase) == 0) == null)
                    {
                        retvalue.Add(new DeviceIdName() { Id = camId, Name = "Remote Device" });
                    }
                }


                cameras = cameras.Select(s => s.ToUpperInvariant()).ToArray();
                // The result is sorted into the order the cameras were requested. Group-only
                // members get index -1, so they sort ahead of named cameras, and OrderBy keeps
                // them in reader order.
                retvalue = retvalue.OrderBy(cam => Array.IndexOf(cameras, cam.Id.ToUpperInvariant())).ToList();
            }

            return retvalue;
        }

        private LoggingInfo GetPresetLoggingInfo(string videoWallPresetId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT vwp.[pkid] as ressourceId, vwp.[Name] as ressourceName, vw.[pkid] as ressourceHostId, vw.[name] as ressourceHostName");
            this.AddStatement("FROM [VideoWall] vw WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN [VideoWallpreset] vwp ON vwp.[videowall_id] = vw.[pkid]");
            this.AddStatement("WHERE vwp.[pkid] = @videoWallPresetId", 1);

            this.BindGuidType("@videoWallPresetId", videoWallPresetId);

            var reader = ExecuteReader();

            // Returns null when nothing matches; callers that do not check will fail on
            // dereference.
            if (!reader.Read())
                return null;

            return LoggingInfoColumns.Bind(reader);
        }

        private LoggingInfo GetMonitorLoggingInfo(string videoWallMonitorId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT vwm.[pkid] as ressourceId, vwm.[Name] as ressourceName, vw.[pkid] as ressourceHostId, vw.[name] as ressourceHostName");
            this.AddStatement("FROM [VideoWall] vw WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN [VideoWallMonitor] vwm ON vwm.[videowall_id] = vw.[pkid]");
            this.AddStatement("WHERE vwm.[pkid] = @videoWallMonitorId", 1);

            this.BindGuidType("@videoWallMonitorId", videoWallMonitorId);

            var reader = ExecuteReader();

            if (!reader.Read())
                return null;

            return LoggingInfoColumns.Bind(reader);
        }

        private LoggingInfo GetViewItemLoggingInfo(string viewItemId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT vwm.[pkid] as ressourceId, vwm.[Name] as ressourceName, vw.[pkid] as ressourceHostId, vw.[name] as ressourceHostName");
            this.AddStatement("FROM [VideoWall] vw WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN [VideoWallMonitor] vwm ON vwm.[videowall_id] = vw.[pkid]");
            this.AddStatement("INNER JOIN [VideoWallView] vwv ON vwm.[view_id] = vwv.[pkid]");
            this.AddStatement("INNER JOIN [VideoWallViewItem] vwvi ON vwvi.[view_id] = vwv.[pkid]");
            this.AddStatement("WHERE vwvi.[pkid] = @viewItemId", 1);

            this.BindGuidType("@viewItemId", viewItemId);

            var reader = ExecuteReader();

            if (!reader.Read())
            {
                return null;
            }

            return LoggingInfoColumns.Bind(reader);
        }

        private LoggingInfo GetViewLoggingInfo(string viewId)
        {
            PrepareSqlBatch();
            this.AddStatement("SELECT vwm.[pkid] as ressourceId, vwm.[Name] as ressourceName, vw.[pkid] as ressourceHostId, vw.[name] as ressourceHostName");
            this.AddStatement("FROM [VideoWall] vw WITH(UPDLOCK)");
            this.AddStatement("INNER JOIN [VideoWallMonitor] vwm ON vwm.[videowall_id] = vw.[pkid]");
            this.AddStatement("INNER JOIN [VideoWallView] vwv ON vwm.[view_id] = vwv.[pkid]");
            this.AddStatement("WHERE vwv.[pkid] = @viewId", 1);

            this.BindGuidType("@viewId", viewId);

            var reader = ExecuteReader();

            if (!reader.Read())
            {
                return null;
            }

            return LoggingInfoColumns.Bind(reader);
        }

        /// <summary>
        /// Each parameter is bound as NVARCHAR(256) and nullable. Unused parameters are passed as
        /// null by the shorter overloads.
        /// </summary>
        private void CreatePendingLog(Guid sessionId, LogEntryId logId, string param0, string param1, string param2, string param3, string param4, string param5)
        {
            this.PrepareStoredProcedure("create_pending_log");

            this.BindGuidType("@session_id", sessionId.ToString());
            this.BindLogIDType("@log_id", (int)logId);

            this.BindString("@param0", param0, 256, true, System.Data.SqlDbType.NVarChar);
            this.BindString("@param1", param1, 256, true, System.Data.SqlDbType.NVarChar);
            this.BindString("@param2", param2, 256, true, System.Data.SqlDbType.NVarChar);
            this.BindString("@param3", param3, 256, true, System.Data.SqlDbType.NVarChar);
            this.BindString("@param4", param4, 256, true, System.Data.SqlDbType.NVarChar);
            this.BindString("@param5", param5, 256, true, System.Data.SqlDbType.NVarChar);

            this.ExecuteNonQuery();
        }

        private void CreatePendingLog(Guid sessionId, LogEntryId logId, string param0, string param1, string param2, string param3, string param4)
        {
            this.CreatePendingLog(sessionId, logId, param0, param1, param2, param3, param4, null);
        }

        private void CreatePendingLog(Guid sessionId, LogEntryId logId, string param0, string param1, string param2, string param3)
        {
            this.CreatePendingLog(sessionId, logId, param0, param1, param2, param3, null, null);
        }

        /// <summary>
        /// Activates the video wall preset.
        /// Involved with DRARIVEL Environment SDK 2.1
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <param name="sessionId">The session id</param>
        /// <returns>The view id and monitor id of each monitor affected by the preset.</returns>
        public Tuple<string, string>[] ActivateVideoWallPreset(string videoWallPresetId, Guid sessionId)
        {
            // The whole transaction runs inside ExecuteRetryable, so a retry starts again from
            // BeginTransaction. monitorViewList is recreated per attempt, so a retry does not
            // leave duplicate entries from an earlier attempt.
            return this.Connection.ExecuteRetryable(() =>
            {
                var monitorViewList = new List<Tuple<string, string>>();
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                    foreach (var item in GetActivatePreset(videoWallPresetId))
                    {
                        var preset = item.Value;
                        monitorViewList.Add(new Tuple<string, string>(preset.ViewId, preset.MonitorId));

                        // BugTrackerId=55204
                        // Description= When there is no defined layout in the preset then clearing all
                        if (string.IsNullOrEmpty(preset.PresetXml))
                        {
                            if ((preset.NoLayout == PresetLayoutMethod.Clear))
                            {
                                // Updating the view so the view items are removed from the monitor.
                                this.UpdateViewClearAllItems(preset.ViewId);
                            }

                            // Either the display or hide (no layout) will not update the presets unless there is a defined layout
                            // the code will break because the presetXml is null or empty
                            continue;
                        }

                        var view = ViewData.CreateFromXML(preset.PresetXml);
                        var newViewXml = view.PartialXML;

                        // Updating the view if the layout preset has been found from the newest version
                        this.UpdateViewXml(preset.ViewId, newViewXml);

                        // Removing any overlays there was not continued in the preset.
                        this.DeleteViewItemsFromPosition(preset.ViewId, view.ViewItemsInfo.Count);

                        // Now updating the individual view items
                        foreach (var newViewItem in view.ViewItemsInfo)
                        {
                            // Layout items without SizeAndLocation have no position and are
                            // skipped entirely.
                            if (newViewItem.SizeAndLocation != null)
                            {
                                // Handling if there aren't enough viewitems to cover the layout to use this method to create more view items
                                if (newViewItem.SizeAndLocation.PositionNumber > preset.ViewItems.Count - 1)
                                {
                                    // Inserting an item into the database.
                                    this.InsertViewItem(preset.ViewId, newViewItem.SizeAndLocation.PositionNumber, newViewItem.ViewItemData.PartialXML);
                                    continue;
                                }
                                else // Updating the view item to make use of the information from the preset (position is where the item is found)
                                {
                                    // Handling the empty view item in the preset
                                    if (newViewItem.ViewItemData.ViewItemType == ViewItemType.Empty && preset.EmptyViewItems == PresetLayoutMethod.Preserve)
                                    {
                                        continue; // Doing nothing as the preset has been found to ignore the empty view items.
                                    }

                                    // Update view items using position between the monitors
                                    this.UpdateViewItemXml(preset.ViewId, newViewItem.SizeAndLocation.PositionNumber, newViewItem.ViewItemData.PartialXML);
                                }
                            }
                        }
                    }
                    // Read inside the transaction while the UPDLOCKed rows are still held. The
                    // pending log itself is written after the commit, so a logging failure does
                    // not undo the applied preset.
                    var loggingInfo = this.GetPresetLoggingInfo(videoWallPresetId);

                    this.CommitTransaction();

                    // loggingInfo is null when the preset id matches no row, and dereferencing it
                    // here then throws.
                    this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallPresetActivate, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, null);
                }
                catch
                {
                    // Rollback also runs when the failure happens after CommitTransaction, for
                    // example while writing the pending log.
                    this.RollbackTransaction();
                    throw;
                }
                return monitorViewList.ToArray();
            });
        }

        /// <summary>
        /// Get video wall ID belonging to this preset 
        /// </summary>
        /// <param name="videoWallPresetId">Video wall preset ID</param>
        /// <returns>The ID for the related video wall</returns>
        public string GetVideoWallId(string videoWallPresetId)
        {
            return this.Connection.ExecuteRetryable(() =>
            {
                this.PrepareSqlBatch();
                this.AddStatement("SELECT [videowall_id] FROM [VideoWallPreset] WHERE [pkid] = @pkid", 1);

                this.BindGuidType("@pkid", videoWallPresetId);

                return (string)this.ExecuteScalar();
            });
        }

        /// <summary>
        /// Internal Apply Layout To Monitor handles all the bits and pieces for Layout application for video walls.
        /// </summary>
        /// <param name="monitor">The Monitor for the layout.</param>
        /// <param name="layoutId">The layout used.</param>
        /// <param name="sessionId">The session Id.</param>
        private void InternalApplyLayoutToMonitor(Monitor monitor, string layoutId, Guid sessionId)
        {
            // GetLayoutXml throws ViewLayoutNotFoundException for an unknown layout before
            // anything is written.
            var view = ViewHandling.CreateViewDataFromViewLayout(this.GetLayoutXml(layoutId), monitor.Name);
            var newViewXml = view.PartialXML;

            // Updating the view
            this.UpdateViewXml(monitor.ViewId, newViewXml);

            // Removing any overlays.
            this.DeleteViewItemsFromPosition(monitor.ViewId, view.ViewItemsInfo.Count);

            // Read after the delete, so the count already reflects the trimmed view.
            var monitorViewCurrentItems = this.GetMonitorViewItemIds(monitor.ViewId);

            // Existing positions are not rewritten here, so a layout change keeps the contents of
            // the slots that still exist. Only missing positions get the layout's item XML.
            foreach (var newViewItem in view.ViewItemsInfo)
            {
                // Inserting view items
                if (newViewItem.SizeAndLocation.PositionNumber > monitorViewCurrentItems.Count - 1)
                {
                    this.InsertViewItem(monitor.ViewId, newViewItem.SizeAndLocation.PositionNumber, newViewItem.ViewItemData.PartialXML);
                }
            }

            // Reading the name repeats the not-found check. The log entry is written inside the
            // caller's transaction, so it is rolled back with it.
            var layoutName = this.GetLayoutName(layoutId);

            var loggingInfo = this.GetMonitorLoggingInfo(monitor.Id);
            this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallMonitorLayoutChanged, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, layoutName);
        }

        /// <summary>
        /// Internal Create View Items Xml method, creates view item xml.
        /// </summary>
        /// <param name="cameraIds">List of view item device ids</param>
        /// <returns>Array of view items.</returns>
        private static string[] InternalCreateViewItemsXml(List<DeviceIdName> cameraIds)
        {
            var viewItemXml = new List<string>();
            if (cameraIds.Count == 0)
                return viewItemXml.ToArray();

            foreach (var id in cameraIds)
            {
                // Not worrying about clientId
                ViewItemData item = ViewHandling.CreateViewItem(ViewItemType.Camera, Guid.NewGuid(), id.Name, new Guid(id.Id), id.Name, null);
                viewItemXml.Add(item.PartialXML);
            }

            return viewItemXml.ToArray();
        }

        /// <summary>
        /// Internal Apply View Item Definition XmlTo Monitor View method.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="viewItemsDefinitionXmlArray">The view item definition XML array.</param>
        /// <param name="fromPosition">From position.</param>
        /// <param name="monitorViewItemIds">The monitor view item ids.</param>
        private void InternalApplyViewItemDefinitionXmlToMonitorView(Monitor monitor, string[] viewItemsDefinitionXmlArray, int fromPosition, List<MonitorViewItemId> monitorViewItemIds)
        {
            // Positions are 0-based indexes into monitorViewItemIds, which GetMonitorViewItemIds
            // returns ordered by position. Callers have already rejected a fromPosition at or past
            // the end.
            if (viewItemsDefinitionXmlArray == null || viewItemsDefinitionXmlArray.Length == 0) return;

            /* viewItemsDefinitionXml             = A set of view items definitions (xml with information about how to create new view item). The length of the arrays is the number of new view items to introduce, later xml possibilities for filling with random cameras
             * monitorViewItemIds                 = The view items in the monitors including paging information
             * monitor.InsertionMethod            = The defined insertion method (inserted or overwriting the view items)
             */

            // How many view items should be changed with content
            var viewsCount = viewItemsDefinitionXmlArray.Length;

            // How many of monitorViewItemIds are available to replace in the monitor
            // pushed the effectivity from fromPosition
            if (monitorViewItemIds.Count < viewsCount + fromPosition)
                viewsCount = monitorViewItemIds.Count - fromPosition;


            var maxPosition = monitorViewItemIds.Count - 1;

            // InsertionMethod defines {not inserted overwrites} {inserted moves the lesser fills the following is done before the view items are updated.
            if (monitor.InsertionMethod == ElementInsertionMethod.Linked)
            {
                // Need to influence more than the new items already occupying the position
                // fromPosition will deal elsewhere with inserted items and the change there.

                // Number of View items that will be affected to satisfy the request (not overwriting by inserting from this position)
                int numberOfItemsMoving = monitorViewItemIds.Count - fromPosition - viewsCount;
                // Zero or negative means the new items reach the end of the monitor, so nothing
                // survives to be moved.
                if (numberOfItemsMoving > 0)
                {
                    for (int i = 0; i < numberOfItemsMoving; i++)
                    {
                        // Affected items moves from existing position to free space following (or to the end if no free space)
                        int fillPosition = maxPosition - i;
                        int cameraPosition = maxPosition - viewsCount - i;
                        string srcViewItemId = monitorViewItemIds[cameraPosition].Id;
                        string destViewItemId = monitorViewItemIds[fillPosition].Id;
                        // Copies the definition XML only; the destination keeps its own pkid and
                        // position.
                        this.UpdateViewItemXmlFromViewItemXml(srcViewItemId, destViewItemId);
                    }
                }
            }

            // In Overwrite mode only this loop runs, so the new items simply replace the contents
            // from fromPosition on.
            var hideFillPosition = fromPosition;
            for (int i = 0; i < viewItemsDefinitionXmlArray.Length; i++)
            {
                // Safety first and break out of the loop as soon as the positions goes outside the bounds of the monitor.
                if (hideFillPosition > maxPosition)
                {
                    break;
                }
                this.UpdateViewItemXml(monitor.ViewId, hideFillPosition, viewItemsDefinitionXmlArray[i]);
                hideFillPosition++;
            }
        }

        /// <summary>
        /// Applies the given cameras to the video wall monitor view
        /// Involved with DRARIVEL Environment SDK 2.1
        /// </summary>
        /// <param name="monitor">The video wall monitor to update.</param>
        /// <param name="cameras">The cameras.</param>
        /// <param name="cameraGroups">Groups of cameras</param>
        /// <param name="fromPosition">From which position are the items going to be placed, default is: 0</param>
        /// <param name="sessionId">The SessionId for the user.</param>
        public void ApplyCamerasToMonitorView(Monitor monitor, string[] cameras, string[] cameraGroups, int fromPosition, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                    // Preventing deadlocks while transacting or reading off monitor.
                    this.LockVideoWall(monitor.Id);

                    // Free slots are counted from fromPosition to the end of the current view.
                    // Only that many devices are fetched, so surplus cameras are ignored.
                    var monitorViewItemIds = this.GetMonitorViewItemIds(monitor.ViewId);

                    // If the view items provided where not in the monitor no updated will happen (filtered at this level not in InternalApplyViewItemDefinitionXmlToMonitorView)
                    if (fromPosition >= monitorViewItemIds.Count)
                    {
                        this.RollbackTransaction();
                        return;
                    }

                    var numberOfViewItems = monitorViewItemIds.Count - fromPosition;

                    // Should only fetch as many viewitems as there are available space if no space no need to create the contents
                    List<DeviceIdName> deviceIdNames = this.GetDeviceIdNames(cameras, cameraGroups, numberOfViewItems);

                    var viewItemsDefinitionXml = InternalCreateViewItemsXml(deviceIdNames);

                    this.InternalApplyViewItemDefinitionXmlToMonitorView(monitor, viewItemsDefinitionXml, fromPosition, monitorViewItemIds);

                    this.CommitTransaction();

                    // Log positions are 1-based: fromPosition 0 is logged as position 1.
                    var position = fromPosition + 1;
                    // We need to get this info after commiting the transaction
                    var loggingInfo = this.GetMonitorLoggingInfo(monitor.Id);
                    // One entry is logged per device fetched, even when the clamp in the apply
                    // step wrote fewer of them.
                    foreach (var c in deviceIdNames)
                    {
                        this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallMonitorLayoutCameraChanged, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, position.ToString(CultureInfo.InvariantCulture), c.Name);
                        position++;
                    }                    
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Applies the given layout and then the given cameras to the video wall monitor view
        /// Involved with DRARIVEL Environment SDK 2.1
        /// </summary>
        /// <param name="monitor">The video wall monitor to update.</param>
        /// <param name="cameras">The cameras.</param>
        /// <param name="cameraGroups">Identifications of groups of cameras.</param>
        /// <param name="fromPosition">From which position are the items going to be placed, default is: 0</param>
        /// <param name="layoutId">The layout id to apply before the cameras.</param>
        /// <param name="sessionId">The SessionId for the user.</param>
        public void ApplyCamerasAndLayoutToMonitorView(Monitor monitor, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                    // Preventing deadlocks while transacting or reading off monitor.
                    this.LockVideoWall(monitor.Id);

                    // Applying layout first - as this will create room for the view items.
                    InternalApplyLayoutToMonitor(monitor, layoutId, sessionId);

                    // Positions and counts from here on refer to the view as reshaped by the
                    // layout.
                    var monitorViewItemIds = this.GetMonitorViewItemIds(monitor.ViewId);

                    // If the view items provided where not in the monitor no updated will happen (filtered at this level not in InternalApplyViewItemDefinitionXmlToMonitorView)
                    if (fromPosition >= monitorViewItemIds.Count)
                    {
                        // Rolling back here also discards the layout applied above and its pending
                        // log entry.
                        this.RollbackTransaction();
                        return;
                    }

                    var numberOfViewItems = monitorViewItemIds.Count - fromPosition;

                    // Should only fetch as many viewitems as there are available space if no space no need to create the contents
                    List<DeviceIdName> deviceIdNames = this.GetDeviceIdNames(cameras, cameraGroups, numberOfViewItems);

                    var viewItemsDefinitionXml = InternalCreateViewItemsXml(deviceIdNames);

                    this.InternalApplyViewItemDefinitionXmlToMonitorView(monitor, viewItemsDefinitionXml, fromPosition, monitorViewItemIds);

                    this.CommitTransaction();

                    var position = fromPosition + 1;
                    // We need to get this info after commiting the transaction
                    var loggingInfo = this.GetMonitorLoggingInfo(monitor.Id);
                    foreach (var c in deviceIdNames)
                    {
                        this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallMonitorLayoutCameraChanged, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, position.ToString(CultureInfo.InvariantCulture), c.Name);
                        position++;
                    }
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Applies the view items.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="viewItemsDefinitionXml">The view items definition XML array.</param>
        /// <param name="fromPosition">From position.</param>
        /// <param name="sessionId">The session id</param>
        public void ApplyViewItemsToMonitorView(Monitor monitor, string[] viewItemsDefinitionXml, int fromPosition, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                    // This path takes no wall lock before reading the items.
                    var monitorViewItemIds = this.GetMonitorViewItemIds(monitor.ViewId);

                    // If the view items provided where not in the monitor no updated will happen (filtered at this level not in InternalApplyViewItemDefinitionXmlToMonitorView)
                    if (fromPosition >= monitorViewItemIds.Count)
                    {
                        this.RollbackTransaction();
                        return;
                    }

                    this.InternalApplyViewItemDefinitionXmlToMonitorView(monitor, viewItemsDefinitionXml, fromPosition, monitorViewItemIds);

                    this.CommitTransaction();

                    var loggingInfo = this.GetMonitorLoggingInfo(monitor.Id);

                    // A single entry is logged for the whole batch, with no positions.
                    this.CreatePendingLog(sessionId, LogEntryId.VideoWallApplySmartMap, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, null);
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Applies the selected layout
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="layoutId">The layout id recognised by the Video Wall Layunt component</param>
        /// <param name="sessionId">The session id</param>
        public void ApplyLayoutToMonitorView(Monitor monitor, string layoutId, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                    // The layout's log entry is written inside this transaction and is committed
                    // or rolled back with the layout.
                    this.InternalApplyLayoutToMonitor(monitor, layoutId, sessionId);
                    this.CommitTransaction();
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Parsed once on first use and shared by every call. Callers must copy it before editing,
        /// or the text and id of one request would show up in the next.
        /// </summary>
        private static Lazy<System.Xml.Linq.XElement> _xmlTemplateTextViewItemData = new Lazy<System.Xml.Linq.XElement>(
            () => System.Xml.Linq.XElement.Parse(
                @"
<viewitem id='' displayname='Text and image' shortcut='' type='VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application' smartClientId=''>
  <iteminfo id='8de0025a-d92e-4c18-b670-9ae0625f8be1' displayname='Text and image' type='VideoOS.RemoteClient.Application.DRARIVEL.PlatformViewItem, VideoOS.RemoteClient.Application'>
    <viewitem id='00000000-0000-0000-0000-000000000000' type='ImageTextViewItem.Client.ImageTextViewItemViewItemManager, VideoOS.ImageTextViewItem.Plugin'>
      <properties>
        <property name='DocumentBackground' value='#FF000000' />
        <property name='Text' value='' />
        <property name='Initialized' value='True' />
        <property name='MaintainImageAspectRatio' value='True' />
        <property name='WindowWidth' value='762' />
      </properties>
    </viewitem>
  </iteminfo>
  <properties />
</viewitem>"));

        private static XElement CreateImageTextViewItem(MonitorViewItemId viewItemId, string messageToDisplay)
        {
            // An empty message is rejected, so callers cannot clear a view item this way; clearing
            // uses an Empty view item instead.
            if (string.IsNullOrEmpty(messageToDisplay))
            {
                throw new ArgumentException("messageToDisplay must not be null or empty string.");
            }

            // Longer messages are cut to the first MaxTextViewItemMessageLength characters rather
            // than rejected. With the default of 200, a 250-character message is stored as its
            // first 200 characters.
            if (messageToDisplay.Length > MaxTextViewItemMessageLength)
            {
                messageToDisplay = messageToDisplay.Substring(0, MaxTextViewItemMessageLength);
            }

            // The XElement copy constructor makes a deep copy, so setting the id and text below
            // leaves the shared template untouched.
            var xViewItem = new XElement(_xmlTemplateTextViewItemData.Value);
            // The outer id is set to the existing view item's pkid, so the text item takes over
            // that slot instead of getting a new identity.
            xViewItem.Attribute(XName.Get("id")).Value = viewItemId.Id;
            // The leading "//" in this XPath searches the whole copy, so it reaches the Text
            // property on the nested inner viewitem, not the empty outer properties element.
            xViewItem
                .XPathSelectElement("//property[@name='Text']").Attribute(XName.Get("value")).Value = messageToDisplay;

            return xViewItem;
        }

        /// <summary>
        /// Apply a text message to the Video Wall Monitor View
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="messageToDisplay">The string containing a message as initial text to display</param>
        /// <param name="atPosition">The position number (0-based) as the empty place to insert the text.</param>
        /// <param name="layoutId">The layout id recognised by the Video Wall Layunt component</param>
        /// <param name="sessionId">The session id</param>
        public void ApplyTextAndLayoutToMonitorView(Monitor monitor, string messageToDisplay, int atPosition, string layoutId, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                    // Preventing deadlocks while transacting or reading off monitor.
                    this.LockVideoWall(monitor.Id);

                    // Recording Server does not response correctly when layout is "None" (avoids Deadlock)
                    if (!string.IsNullOrEmpty(layoutId) && layoutId != NotSpecifiedLayoutId)
                    {
                        // Applying layout first - as this will create room for the view item.
                        InternalApplyLayoutToMonitor(monitor, layoutId, sessionId);
                    }

                    var monitorViewItemIds = this.GetMonitorViewItemIds(monitor.ViewId);

                    // If the view items provided where not in the monitor no updated will happen (filtered at this level not in InternalApplyViewItemDefinitionXmlToMonitorView)
                    if (atPosition >= monitorViewItemIds.Count)
                    {
                        this.RollbackTransaction();
                        return;
                    }

                    // Building view item 
                    var newViewItemXElement = CreateImageTextViewItem(monitorViewItemIds[atPosition], messageToDisplay);

                    // Goes through the same insertion logic as cameras, so in Inserted mode the
                    // existing items from atPosition on shift down by one.
                    this.InternalApplyViewItemDefinitionXmlToMonitorView(monitor, new[] { newViewItemXElement.ToString() }, atPosition, monitorViewItemIds);

                    this.CommitTransaction();

                    var loggingInfo = this.GetMonitorLoggingInfo(monitor.Id);


                    // The logged message is the caller's original text, not the truncated one that
                    // was stored.
                    this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallTextViewItemCreated, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, messageToDisplay);
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        /// <summary>
        /// Clears the video wall monitor view from the given view item
        /// Involved with DRARIVEL Environment SDK 2.1
        /// </summary>
        /// <param name="viewItemId">The given view item to clear.</param>
        /// <param name="sessionId">The Session Id given by the user.</param>
        /// <param name="smartClientId">The SmartClient Client id.</param>
        public void ClearViewItem(string viewItemId, Guid sessionId, string smartClientId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                // Creating an empty viewitem old empty guid as non empty item is used to ensure clear performs as expected: VR6299095
                var emptyViewItem = ViewHandling.CreateViewItem(ViewItemType.Empty, new Guid(viewItemId), "Empty ViewItem", Guid.Empty, string.Empty, smartClientId);

                this.UpdateViewItemXml(viewItemId, emptyViewItem.PartialXML);

                var viewItemInfo = this.GetViewItemLoggingInfo(viewItemId);

                // No log is written for a view item that is not attached to a wall monitor.
                if (viewItemInfo != null)
                {
                    // Stored positions are 0-based; the log shows them 1-based, so position 2 is
                    // logged as 3.
                    var position = (int.Parse(this.GetPosition(viewItemId), CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);

                    this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallMonitorLayoutPositionCleared, viewItemInfo.RessourceID, viewItemInfo.RessourceName, viewItemInfo.RessourceHostID, viewItemInfo.RessourceHostName, position);
                }
            });
        }

        /// <summary>
        /// Clears the contents of multiple ViewItems in a monitor
        /// Involved with DRARIVEL Environment SDK 2.1
        /// </summary>
        /// <param name="viewId">The given view id to clear.</param>
        /// <param name="viewXml">The view XML to update the ViewId.</param>
        /// <param name="sessionId">The Session Id given by the user.</param>
        /// <param name="smartClientId">The SmartClient Client id.</param>
        public void ClearView(string viewId, Guid sessionId, string viewXml, string smartClientId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                // Every item of the view is emptied, each keeping its own id as in ClearViewItem.
                var viewItems = this.GetMonitorViewItems(viewId);

                foreach (var mvi in viewItems)
                {
                    // Creating an empty viewitem old empty guid as non empty item is used to ensure clear performs as expected: VR6299095
                    var emptyViewItem = ViewHandling.CreateViewItem(ViewItemType.Empty, new Guid(mvi.Id), "Empty ViewItem", Guid.Empty, string.Empty, smartClientId);

                    this.UpdateViewItemXml(mvi.Id, emptyViewItem.PartialXML);
                }

                // BugTrackerId=55254 xml is optional and only added if not null or empty.
                if (!string.IsNullOrEmpty(viewXml))
                {
                    this.UpdateViewXml(viewId, viewXml);
                }

                var viewInfo = this.GetViewLoggingInfo(viewId);

                if (viewInfo != null)
                {
                    this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallMonitorLayoutCleared, viewInfo.RessourceID, viewInfo.RessourceName, viewInfo.RessourceHostID, viewInfo.RessourceHostName, null);
                }
            });
        }

        /// <summary>
        /// Removes the camera from the monitor view. This method provides same functionality, as SetCamera method when empty camera is set for the position.
        /// Involved with DRARIVEL Environment SDK 2.1
        /// </summary>
        /// <param name="monitor">Monitor to update</param>
        /// <param name="cameras">Identifications of cameras to remove from monitor.</param>
        /// <param name="cameraGroups">Identifications of group of cameras to remove from monitor.</param>
        /// <param name="sessionId">Id of the session</param>
        public void RemoveCamerasFromMonitorView(Monitor monitor, string[] cameras, string[] cameraGroups, Guid sessionId)
        {
            this.Connection.ExecuteRetryable(() =>
            {
                try
                {
                    this.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                    // Preventing deadlocks while transacting or reading off WallMonitor
                    this.LockVideoWall(monitor.Id);

                    var logItems = new List<Tuple<int, DeviceIdName>>();

                    // int.MaxValue removes the TOP limit, so all cameras in the given groups are
                    // matched.
                    var deviceIdNames = this.GetDeviceIdNames(cameras, cameraGroups, int.MaxValue);

                    foreach (var viewItem in this.GetMonitorViewItems(monitor.ViewId))
                    {
                        Guid cameraId = Guid.Empty;
                        ViewItemType viewItemType;
                        Guid reportedId;
                        // Items whose XML cannot be read, and non-camera items, are left
                        // untouched.
                        if (ViewHandling.GetViewItemInformation(viewItem.ViewItemXml, out viewItemType, out reportedId, out cameraId))
                        {
                            if (viewItemType == ViewItemType.Camera)
                            {
                                // Matched by exact string against Guid.ToString(), which is
                                // lowercase, so database ids in another case would not match here.
                                var deviceInfo = deviceIdNames.FirstOrDefault(x => x.Id == cameraId.ToString());
                                if (deviceInfo != null)
                                {
                                    // Removing matching camera from this position
                                    var emptyViewItem = ViewHandling.CreateViewItem(ViewItemType.Empty, Guid.NewGuid(), "Empty", Guid.Empty, string.Empty, null);
                                    this.UpdateViewItemXml(viewItem.Id, emptyViewItem.PartialXML);

                                    // Positions are collected and logged only after the commit,
                                    // 1-based as elsewhere.
                                    logItems.Add(new Tuple<int, DeviceIdName>(viewItem.Position, deviceInfo));
                                }
                            }
                        }
                    }

                    this.CommitTransaction();

                    var loggingInfo = this.GetMonitorLoggingInfo(monitor.Id);

                    foreach (var logItem in logItems)
                    {
                        var logPosition = logItem.Item1 + 1;

                        this.CreatePendingLog(sessionId, LogEntryId.AuditVideoWallMonitorCameraRemoved, loggingInfo.RessourceID, loggingInfo.RessourceName, loggingInfo.RessourceHostID, loggingInfo.RessourceHostName, logPosition.ToString(CultureInfo.InvariantCulture), logItem.Item2.Name);
                    }
                }
                catch
                {
                    this.RollbackTransaction();
                    throw;
                }
            });
        }

        #region Column binders

        private static class ActivatePresetColumns
        {
            private static DatabaseColumnBinder ViewId = new DatabaseColumnBinder("view_id");
            private static DatabaseColumnBinder MonitorId = new DatabaseColumnBinder("monitor_id");
            private static DatabaseColumnBinder NoLayoutMethod = new DatabaseColumnBinder("no_layout_method");
            private static DatabaseColumnBinder EmptyViewItemsMethod = new DatabaseColumnBinder("empty_viewitems_method");
            private static DatabaseColumnBinder ViewXml = new DatabaseColumnBinder("view_xml");
            private static DatabaseColumnBinder PresetXml = new DatabaseColumnBinder("preset_xml");

            public static ActivatePresetItem Bind(DatabaseDataReader reader)
            {
                return new ActivatePresetItem()
                {
                    ViewId = ViewId.GetString(reader),
                    MonitorId = MonitorId.GetString(reader),
                    NoLayout = (PresetLayoutMethod)Enum.Parse(typeof(PresetLayoutMethod), NoLayoutMethod.GetString(reader, false), true),
                    EmptyViewItems = (PresetLayoutMethod)Enum.Parse(typeof(PresetLayoutMethod), EmptyViewItemsMethod.GetString(reader, false), true),
                    ViewXml = ViewXml.GetString(reader),
                    PresetXml = PresetXml.GetString(reader, true)
                };
            }
        }

        private class ActivatePresetItem
        {
            public string ViewId { get; set; }
            public string MonitorId { get; set; }
            public PresetLayoutMethod NoLayout { get; set; }
            public PresetLayoutMethod EmptyViewItems { get; set; }
            public string ViewXml { get; set; }
            public string PresetXml { get; set; }
            /// <summary>
            /// Filled from the second query in GetActivatePreset, not by the binder.
            /// </summary>
            public List<MonitorViewItem> ViewItems { get; set; }
        }

        private static class MonitorViewItemsColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder MonitorViewId = new DatabaseColumnBinder("view_id");
            private static DatabaseColumnBinder Position = new DatabaseColumnBinder("position");
            private static DatabaseColumnBinder ViewItemXml = new DatabaseColumnBinder("definition_xml");

            public static MonitorViewItem Bind(DatabaseDataReader reader)
            {
                return new MonitorViewItem()
                {
                    Id = ID.GetString(reader),
                    MonitorViewId = MonitorViewId.GetString(reader),
                    Position = Position.GetInt32(reader),
                    ViewItemXml = ViewItemXml.GetString(reader),
                };
            }
        }

        private class MonitorViewItem
        {
            public string Id { get; set; }
            public string MonitorViewId { get; set; }
            /// <summary>
            /// 0-based slot index within the view.
            /// </summary>
            public Int32 Position { get; set; }
            public string ViewItemXml { get; set; }
        }

        private static class MonitorViewItemIdsColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            public static MonitorViewItemId Bind(DatabaseDataReader reader)
            {
                return new MonitorViewItemId()
                {
                    Id = ID.GetString(reader)
                };
            }

        }

        private class MonitorViewItemId
        {
            public string Id { get; set; }
        }

        private class DeviceIdName
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }

        private static class DeviceIdNamesColumns
        {
            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("IDDevice");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");

            public static DeviceIdName Bind(DatabaseDataReader reader)
            {
                return new DeviceIdName()
                {
                    Id = ID.GetString(reader),
                    Name = Name.GetString(reader)
                };
            }

        }

        private static class LoggingInfoColumns
        {
            private static DatabaseColumnBinder RessourceID = new DatabaseColumnBinder("ressourceId");
            private static DatabaseColumnBinder RessourceName = new DatabaseColumnBinder("ressourceName");
            private static DatabaseColumnBinder RessourceHostID = new DatabaseColumnBinder("ressourceHostId");
            private static DatabaseColumnBinder RessourceHostName = new DatabaseColumnBinder("ressourceHostName");

            public static LoggingInfo Bind(DatabaseDataReader reader)
            {
                return new LoggingInfo()
                {
                    RessourceID = RessourceID.GetString(reader),
                    RessourceName = RessourceName.GetString(reader),
                    RessourceHostID = RessourceHostID.GetString(reader),
                    RessourceHostName = RessourceHostName.GetString(reader),
                };
            }

        }

        private class LoggingInfo
        {
            public string RessourceID { get; set; }
            public string RessourceName { get; set; }
            public string RessourceHostID { get; set; }
            public string RessourceHostName { get; set; }
        }

        #endregion
    }

    #endregion
}
