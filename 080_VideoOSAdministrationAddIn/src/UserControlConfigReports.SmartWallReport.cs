/*
 * Builds two sections of a configuration report, one for smart walls and one for system monitor
 * dashboard tiles. Both task methods read their report and cultures from the task state, write
 * sections into the shared report and push progress through the supplied callback. In the smart
 * wall pass, each wall's monitor rows are written first. While doing so, the monitor presets are
 * grouped by wall preset name into a dictionary, which the preset pass then reads, so that order
 * must hold. The system monitor pass fills a server tile table and then a camera tile table,
 * naming each tile from looked-up configurable entities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Threading;
using VideoOS.Common.SharedComponent;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.Utilities.Sorting;

using VideoOS.UI.Common.WPF;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Media;
using VideoOS.Management.Common;

using Monitor = VideoOS.Management.VmoClient.Monitor;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        private static void AddSmartWallReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData taskData = (ReportTaskData)taskState.TaskData;
            // The task's cultures are applied to the thread that runs it, so resource strings and
            // number formats in the report follow the requested language rather than the thread
            // default.
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;

            ConfigurationReport report = taskData.Report;
            // Deleted walls are skipped here. Monitors and presets are filtered the same way
            // further down, so nothing marked deleted reaches the report.
            List<VideoWall> videoWalls = new List<VideoWall>();
            foreach (VideoWall videoWall in StaticApp.App.VmoClient.ManagementServer.VideoWalls)
            {
                if (!videoWall.IsDeleted)
                {
                    videoWalls.Add(videoWall);
                }
            }
            // The same name comparer is used for walls, monitors and presets, so every list in the
            // section appears in a consistent name order.
            videoWalls.Sort((x, y) => { return AlphanumericComparatorFast.CompareStrings(x.Name, y.Name); });

            double currentProgress = 0.0;
            // Each wall gets an equal share of 100. For example, 4 walls give 25 each. Math.Max
            // keeps the divisor at least 1 when there are no walls, though that branch then
            // reports no per-wall progress.
            double progressStep = 100.0 / Math.Max(videoWalls.Count, 1);

            if (videoWalls.Count > 0)
            {
                // Every layout from every layout group is flattened once here. It is then reused
                // by each preset lookup instead of being rebuilt per preset.
                Collection<ViewData> viewLayouts = new Collection<ViewData>();

                var viewLayoutGrp = StaticApp.App.VmoClient.ManagementServer.ViewLayoutGroups;
                foreach (var layoutGrp in viewLayoutGrp)
                {
                    foreach (var layout in layoutGrp.ViewLayouts)
                    {
                        viewLayouts.Add(ViewHandling.CreateViewDataFromViewLayout(layout.DefinitionXml, layout.Name));
                    }
                }

                // Both branches add the same section title, so the report always contains this
                // section, with or without walls.
                report.AddSection(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWallReportSection, OemResources.Instance.VideoWall.ApplicationNameShort));
                foreach (VideoOS.Management.VmoClient.VideoWall videoWall in videoWalls)
                {
                    report.AddSubsection(videoWall.Name);

                    List<Monitor> monitors = new List<Monitor>();
                    foreach (var monitor in videoWall.Monitors)
                    {
                        if (!monitor.IsDeleted)
                        {
                            monitors.Add(monitor);
                        }
                    }
                    monitors.Sort((x,y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));


                    List<VideoWallPreset> sortedVideoWallPresets = new List<VideoWallPreset>();
                    foreach (VideoWallPreset videoWallPreset in videoWall.VideoWallPresets)
                    {
                        if (!videoWallPreset.IsDeleted)
                        {
                            sortedVideoWallPresets.Add(videoWallPreset);
                        }
                    }
                    sortedVideoWallPresets.Sort((x, y) => { return AlphanumericComparatorFast.CompareStrings(x.Name, y.Name); });

                    // A wall's share is split across its monitors plus presets. For example, with
                    // 4 walls (25 each), a wall with 3 monitors and 2 presets advances progress by
                    // 5 per item. The Max guard avoids a division by zero for a wall that has
                    // neither.
                    double progressPart = progressStep / Math.Max(monitors.Count + sortedVideoWallPresets.Count, 1);

                    AddVideoWallInfo(report, videoWall);

                    //Monitors
                    Dictionary<string, List<MonitorPreset>> monitorPresets = new Dictionary<string, List<MonitorPreset>>();
                    KeyValueSectionsTable monitorTable = new KeyValueSectionsTable
                    {

                    };
                    // These are three relative column widths for a sectioned key/value table,
                    // where each monitor becomes a section with its own rows.
                    monitorTable.SetColumnWidths(new[] { 2, 2, 3 });
                    // The flag ends up true exactly when the filtered monitor list is non-empty.
                    // It chooses between the table and the not-defined text.
                    bool atleastOneMonitorAdded = false;
                    foreach (Monitor monitor in monitors)
                    {
                        atleastOneMonitorAdded = true;
                        AddVideoWallMonitor(monitorTable, monitor, monitorPresets);

                        currentProgress += progressPart;
                        // Convert.ToInt32 rounds the running double to the nearest whole percent
                        // before it is reported.
                        reportProgress(taskState.TaskID, Convert.ToInt32(currentProgress, CultureInfo.CurrentCulture));
                        // When an abort is detected, the method returns at once. The report then
                        // holds only what was written so far, and the Succeeded status at the end
                        // is not set here.
                        if (CheckAbortAndSetResult(taskState, abortRequested))
                            return;
                    }
                    report.AddHeading1(ConfigReportResources.SmartWallMonitors);
                    if (atleastOneMonitorAdded)
                    {
                        report.AddTable(monitorTable);
                    }
                    else
                    {
                        report.AddText(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWallMonitorsNotDefined, OemResources.Instance.VideoWall.ApplicationNameShort));
                    }

                    //Presets
                    report.AddHeading1(ConfigReportResources.SmartWallPresets);
                    // Each preset gets its own heading and tables from AddVideoWallPreset, which
                    // looks up the monitor presets collected during the monitor loop.
                    if (sortedVideoWallPresets.Count > 0)
                    {
                        foreach (VideoWallPreset videoWallPreset in sortedVideoWallPresets)
                        {
                            AddVideoWallPreset(report, videoWallPreset, monitorPresets, viewLayouts);

                            currentProgress += progressPart;
                            reportProgress(taskState.TaskID, Convert.ToInt32(currentProgress, CultureInfo.CurrentCulture));
                            // This is the same abort check as in the monitor loop, so cancellation
                            // is honoured between presets as well.
                            if (CheckAbortAndSetResult(taskState, abortRequested))
                                return;
                        }
                    }
                    else
                    {
                        report.AddText(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWallPresetsNotDefined, OemResources.Instance.VideoWall.ApplicationNameShort));
                    }
                }
            }
            else
            {
                // With no walls, only a heading and a not-defined message are written.
                report.AddSection(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWallReportSection, OemResources.Instance.VideoWall.ApplicationNameShort));

                //Info
                report.AddHeading1(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWalls, OemResources.Instance.VideoWall.ApplicationNameShort));
                report.AddText(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWallsNotDefnied, OemResources.Instance.VideoWall.ApplicationNameShort));
            }

            // The final report forces 100, which covers rounding leftovers and the case with no
            // walls.
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        private static void AddVideoWallInfo(ConfigurationReport report, VideoWall videoWall)
        {
            KeyValueTable infoTable = new KeyValueTable();
            infoTable.SetColumnWidths(new[] { 2, 5 });

            infoTable.AddRow(ConfigReportResources.NameProperty, videoWall.Name);
            infoTable.AddRow(ConfigReportResources.DescriptionProperty, videoWall.Description);
            // StatusText is a boolean shown as the localized Yes or No.
            infoTable.AddRow(ConfigReportResources.SmartWallStatusText, videoWall.StatusText ? ConfigReportResources.Yes : ConfigReportResources.No);

            string titleBarText = string.Empty;
            // Values other than None and Caption leave the title bar cell empty.
            switch (videoWall.TitleBar)
            {
                case TitleBar.None:
                    titleBarText = ConfigReportResources.No;
                    break;
                case TitleBar.Caption:
                    titleBarText = ConfigReportResources.Yes;
                    break;
            }
            infoTable.AddRow(ConfigReportResources.SmartWallTitleBar, titleBarText);

            report.AddHeading1(ConfigReportResources.Info);
            report.AddTable(infoTable);
        }

        /// <summary>
        /// Writes one wall preset: a heading, a description table and, when any monitor has a
        /// preset under this preset's name, a sectioned table listing each monitor's layout and the
        /// items placed in it.
        /// </summary>
        private static void AddVideoWallPreset(ConfigurationReport report, VideoWallPreset preset, Dictionary<string, List<MonitorPreset>> monitorPresets, Collection<ViewData> viewLayouts)
        {
            report.AddHeading2(preset.Name);

            KeyValueTable definitionTable = new KeyValueTable();
            definitionTable.SetColumnWidths(new[] { 2, 5 });
            definitionTable.SuppressTableStyle = true;
            definitionTable.AddRow(ConfigReportResources.DescriptionProperty, preset.Description);
            report.AddTable(definitionTable);

            // The lookup is by preset name only. A preset with no matching monitor presets gets
            // just its description table.
            if (monitorPresets.TryGetValue(preset.Name, out var spMonitorPresets))
            {
                KeyValueSectionsTable monitorPresetTable = new KeyValueSectionsTable();
                monitorPresetTable.SetColumnWidths(new[] { 2, 2, 3 });

                foreach (MonitorPreset monitorPreset in spMonitorPresets)
                {
                    List<string> cameraNames = new List<string>();
                    // The value stays NotDefined when the preset has no definition XML or when no
                    // known layout matches its arrangement.
                    string layoutName = ConfigReportResources.NotDefined;


                    if (!string.IsNullOrEmpty(monitorPreset.DefinitionXml))
                    {
                        ViewData presetViewData = ViewData.CreateFromXMLDefinition(monitorPreset.DefinitionXml);

                        foreach (ViewData viewData in viewLayouts)
                        {
                            // The first layout with the same arrangement wins, and later matches
                            // are ignored.
                            if (presetViewData.HasSameLayout(viewData))
                            {
                                layoutName = viewData.Name;
                                break;
                            }
                        }

                        foreach (ViewItemInfo viewItemInfo in presetViewData.ViewItemsInfo)
                        {
                            // Only include Add-On items (Camera, Map, Image...)
                            if (viewItemInfo.ViewItemData.ViewItemType != ViewItemType.Other)
                            {
                                string cameraName = viewItemInfo.ViewItemData.Name;

                                // Positions are shown one-based. For example, an item at
                                // PositionNumber 0 named Lobby appears as "1: Lobby".
                                cameraNames.Add(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", viewItemInfo.SizeAndLocation.PositionNumber + 1, cameraName));
                            }
                        }
                    }

                    monitorPresetTable.AddSection(monitorPreset.Monitor.Name);
                    monitorPresetTable.AddRow(ConfigReportResources.SmartWallLayout, layoutName);
                    // The item lines are joined with newlines into a single cell. An empty list
                    // shows NotDefined instead.
                    string cameraDestription = cameraNames.Count > 0 ? string.Join("\n", cameraNames) : ConfigReportResources.NotDefined;
                    monitorPresetTable.AddRow(ConfigReportResources.SmartWallLayoutCameras, cameraDestription);
                }

                // The table is added only if at least one row was written. An empty monitor preset
                // list yields no table.
                if (monitorPresetTable.RowCount > 0)
                {
                    report.AddTable(monitorPresetTable);
                }
            }
        }

        /// <summary>
        /// Writes one monitor as a section of the shared monitor table. It also records that
        /// monitor's presets into the dictionary keyed by wall preset name, for later use by
        /// AddVideoWallPreset.
        /// </summary>
        private static void AddVideoWallMonitor(KeyValueSectionsTable monitorTable, Monitor monitor, Dictionary<string, List<MonitorPreset>> monitorPresets)
        {
            string aspectRatioText = string.Empty;
            // Aspect ratio values other than the two handled cases leave the cell empty. The three
            // switches below follow the same rule.
            switch (monitor.AspectRatio)
            {
                case AspectRatio.Aspect16x9:
                    aspectRatioText = ConfigReportResources.SmartWallMonitorAspectRatio16x9;
                    break;
                case AspectRatio.Aspect4x3:
                    aspectRatioText = ConfigReportResources.SmartWallMonitorAspectRatio4x3;
                    break;
            }

            string emptyPresetLayoutText = string.Empty;
            // NoLayout and EmptyViewItems share the PresetLayoutMethod type and the same Preserve
            // or Clear texts, but they fill different rows.
            switch (monitor.NoLayout)
            {
                case PresetLayoutMethod.Preserve:
                    emptyPresetLayoutText = ConfigReportResources.SmartWallMonitorLayoutPreserve;
                    break;
                case PresetLayoutMethod.Clear:
                    emptyPresetLayoutText = ConfigReportResources.SmartWallMonitorLayoutClear;
                    break;
            }

            string noCameraLayoutText = string.Empty;
            switch (monitor.EmptyViewItems)
            {
                case PresetLayoutMethod.Preserve:
                    noCameraLayoutText = ConfigReportResources.SmartWallMonitorLayoutPreserve;
                    break;
                case PresetLayoutMethod.Clear:
                    noCameraLayoutText = ConfigReportResources.SmartWallMonitorLayoutClear;
                    break;
            }

            string elementInsertionText = string.Empty;
            switch (monitor.InsertionMethod)
            {
                case ElementInsertionMethod.Linked:
                    elementInsertionText = ConfigReportResources.SmartWallMonitorInsertionLinked;
                    break;
                case ElementInsertionMethod.Independent:
                    elementInsertionText = ConfigReportResources.SmartWallMonitorInsertionIndependent;
                    break;
            }

            monitorTable.AddSection(monitor.Name);
            monitorTable.AddRow(ConfigReportResources.DescriptionProperty, monitor.Description);
            // The format shows at most one decimal in the current culture. For example, 55.0
            // prints as "55" and 32.5 prints as "32.5".
            string sizeStr = monitor.MonitorSize.ToString("0.#", NumberFormatInfo.CurrentInfo);
            monitorTable.AddRow(ConfigReportResources.SmartWallMonitorSize, string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SmartWallMonitorSizeUnit, sizeStr));
            monitorTable.AddRow(ConfigReportResources.SmartWallMonitorAspectRatio, aspectRatioText);
            monitorTable.AddRow(ConfigReportResources.SmartWallMonitorEmptyPreset, emptyPresetLayoutText);
            monitorTable.AddRow(ConfigReportResources.SmartWallMonitorEmptyPresetItem, noCameraLayoutText);
            monitorTable.AddRow(ConfigReportResources.SmartWallMonitorElementInsertion, elementInsertionText);

            // Monitor presets are grouped under their wall preset name. Because monitors arrive
            // sorted by name, each list is in monitor order. For example, monitors A and B that
            // both have a preset for a wall preset named Night produce the list [A's preset, B's
            // preset] under that key.
            foreach (MonitorPreset monitorPreset in monitor.MonitorPresets)
            {
                if (!monitorPresets.TryGetValue(monitorPreset.VideoWallPreset.Name, out var monitorPresetList))
                {
                    monitorPresetList = new List<MonitorPreset>();
                    monitorPresets.Add(monitorPreset.VideoWallPreset.Name, monitorPresetList);
                }
                monitorPresetList.Add(monitorPreset);
            }
        }

        /// <summary>
        /// Lists dashboard tiles in two tables, server tiles first and then camera tiles. Each row
        /// shows a tile's display name and its performance counters. Unlike the smart wall task, it
        /// has no abort checks.
        /// </summary>
        private void AddSystemMonitorReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData taskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;

            ConfigurationReport report = taskData.Report;
            double currentProgress = 0.0;
            SystemDashboardConfigurationCollection configurations = StaticApp.App.VmoClient.ManagementServer.SystemDashboardConfigurations;
            // The step divides 100 by the count of all configurations, and every server and camera
            // tile adds one step. Configurations that are neither server nor camera tiles add
            // nothing, and the closing report sets 100 regardless.
            double progressStep = 100.0 / Math.Max(configurations.Count, 1);

            report.AddSection(ConfigReportResources.SystemMonitorReportSectionText);
            report.AddSubsection(ConfigReportResources.SystemMonitorDashboardTile);
            report.AddHeading1(ConfigReportResources.SystemMonitorReportServerTiles);

            StandardTable icTitleServer = new StandardTable();
            icTitleServer.SetColumnWidths(new[] { 3, 3 });
            icTitleServer.SetHeaders(new[] { ConfigReportResources.NameHeader, ConfigReportResources.SystemMonitorPerformanceCounters });
            reportProgress(taskState.TaskID, 0);

            // Tiles are kept in their configured Position order rather than sorted by name.
            List<SystemDashboardConfiguration> serverTiles = configurations.Where(i => i.IsServer()).ToList().OrderBy(i => i.Position).ToList();
            // These are the server tile entities used to resolve a tile's display name from its
            // single state source id.
            IEnumerable<IConfigurableEntity> entities = SystemsDashboardExtensions.EntitySet.GetConfigurableEntities(new ConfigurableEntityRequest(ConfigurableEntityCategory.ServerTile));

            foreach (SystemDashboardConfiguration dashboard in serverTiles)
            {
                // Rows are appended to the shared server table, one row per tile.
                AddServerDashboardToTable(entities, dashboard, ref icTitleServer);

                currentProgress += progressStep;
                reportProgress(taskState.TaskID, Convert.ToInt32(currentProgress, CultureInfo.CurrentCulture));
            }

            // RowCount is zero only when there are no server tiles, because each tile adds exactly
            // one row.
            if (icTitleServer.RowCount > 0)
            {
                report.AddTable(icTitleServer);
            }
            else
            {
                report.AddText(ConfigReportResources.SystemMonitorServerTilesNotDefined);
            }

            report.AddHeading1(ConfigReportResources.SystemMonitorReportCameraTiles);

            StandardTable icCamera = new StandardTable();
            icCamera.SetColumnWidths(new[] { 3, 3 });
            icCamera.SetHeaders(new[] { ConfigReportResources.NameHeader, ConfigReportResources.SystemMonitorPerformanceCounters });
            reportProgress(taskState.TaskID, 0);

            // Camera tiles are ordered by Position, just like server tiles.
            List<SystemDashboardConfiguration> cameraTiles = configurations.Where(i => i.IsCamera()).ToList().OrderBy(i => i.Position).ToList();
            ConfigurableEntityRequest request = new ConfigurableEntityRequest(ConfigurableEntityCategory.CameraTile);
            // Only tiles with both a state source type and a single source id contribute ids. The
            // same id sequence filters both cameras and camera groups, so a tile bound to either
            // kind can be resolved to a name.
            IEnumerable<string> singleStateSourceCameras = cameraTiles.Where(t => !string.IsNullOrEmpty(t.StateSourceType) && !string.IsNullOrEmpty(t.SingleStateSourceId)).Select(t => t.SingleStateSourceId);
            request.AddFilter(ConfigurableEntityCategory.Camera, singleStateSourceCameras);
            request.AddFilter(ConfigurableEntityCategory.CameraGroup, singleStateSourceCameras);
            // The camera request replaces the server entities, so the camera loop below only sees
            // camera and camera group entities.
            entities = SystemsDashboardExtensions.EntitySet.GetConfigurableEntities(request);

            foreach (SystemDashboardConfiguration dashboard in cameraTiles)
            {
                AddCameraDashboardToTable(entities, dashboard, ref icCamera);

                currentProgress += progressStep;
                reportProgress(taskState.TaskID, Convert.ToInt32(currentProgress, CultureInfo.CurrentCulture));
            }

            // Each camera tile adds one row, so an empty table means there are no camera tiles.
            if (icCamera.RowCount > 0)
            {
                report.AddTable(icCamera);
            }
            else
            {
                report.AddText(ConfigReportResources.SystemMonitorCameraTilesNotDefined);
            }

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Builds one server tile row: counters from the tile's event types and a name from the
        /// matching entity.
        /// </summary>
        private static void AddServerDashboardToTable(IEnumerable<IConfigurableEntity> entities, SystemDashboardConfiguration dashboard, ref StandardTable table)
        {
            // AppendLine puts each counter display name on its own line, including a trailing line
            // break, within the single counters cell.
            StringBuilder performanceCounters = new StringBuilder();
            foreach (int eventType in dashboard.EventTypes)
            {
                performanceCounters.AppendLine(SystemsDashboardExtensions.GetDisplayName(eventType));
            }

            // Any matches an entity whose InstanceId text equals the tile's single source id, and
            // only when that id is not null. Single then takes that entity's display name, and it
            // throws if more than one entity matches. With no match, the name comes from
            // LookupCategoryName.
            string name = entities.Any(e => dashboard.SingleStateSourceId != null && e.InstanceId.ToString().Equals(dashboard.SingleStateSourceId))
                ? entities.Single(e => e.InstanceId.ToString().Equals(dashboard.SingleStateSourceId)).DisplayName
                : SystemsDashboardExtensions.LookupCategoryName(dashboard, entities);

            table.AddRow(name, performanceCounters.ToString());
        }
        /// <summary>
        /// Builds one camera tile row in the same way as the server row. When no entity matches,
        /// the fallback name depends on the state source type.
        /// </summary>
        private static void AddCameraDashboardToTable(IEnumerable<IConfigurableEntity> entities, SystemDashboardConfiguration dashboard, ref StandardTable cameraTable)
        {
            StringBuilder performanceCounters = new StringBuilder();
            foreach (int eventType in dashboard.EventTypes)
            {
                performanceCounters.AppendLine(SystemsDashboardExtensions.GetDisplayName(eventType));
            }

            // The comparison is case-insensitive through ToUpperInvariant. A null state source
            // type becomes null and falls to the tile's own Name. Only the all cameras group id
            // maps to the built-in localized name.
            string name = dashboard.StateSourceType?.ToUpperInvariant() switch
            {
                var type when type == WellKnownDevicesGroupIds.AllCameras.ToString().ToUpperInvariant() => BuiltInGroupResources.AllCamerasName,
                _ => dashboard.Name,
            };

            // An entity whose InstanceId matches the single source id takes precedence over the
            // name chosen above. Single throws if more than one entity shares that id.
            cameraTable.AddRow(entities.Any(e => dashboard.SingleStateSourceId != null && e.InstanceId.ToString().Equals(dashboard.SingleStateSourceId))
                ? entities.Single(e => e.InstanceId.ToString().Equals(dashboard.SingleStateSourceId)).DisplayName
                : name, performanceCounters.ToString());
        }
    }
}
