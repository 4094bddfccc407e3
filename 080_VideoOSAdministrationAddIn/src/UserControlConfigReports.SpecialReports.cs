/*
 * Builds extra sections of a configuration report and drives the report-selection tree. Each task
 * method below casts its task data, copies the task's cultures onto the worker thread, and appends
 * sections, tables or text to the shared ConfigurationReport. It reports progress after each item
 * and checks for abort, then finishes by reporting 100 and marking the task Succeeded. Helper
 * methods turn settings into property bags, lay those out as grouped key/value tables, and walk
 * device group trees. The tree handlers make a click toggle a node's check and save the set of
 * checked report keys to the settings file.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Globalization;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.Controls.PropertyGrid;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Threading;
using Localization = VideoOS.Common.Integration.Localization;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using EventDefinition = VideoOS.Common.Integration.Definition.EventDefinition;

namespace VideoOS.Administration.AddIn
{
    // This control displays all existing reports.
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        #region Special report generation methods

        /// <summary>
        /// Adds a one-row user settings subsection saying whether the info message about enabling
        /// edge storage is shown, read from the current user's application registry path.
        /// </summary>
        private static void AddUserSettingsOptions(ConfigurationReport report)
        {
            var showEdgeStorageMessage =
                VideoOS.Common.Integration.OemResources.Instance.Manager.CurrentUserApplicationRegistryPath;
            const string key = "ShowEnableEdgeInfoMessage";
            // Registry.GetValue returns the default 1 when the value is absent, and null when the
            // key path itself does not exist, which the ?? also maps to 1. So an unset preference
            // reads as true and prints Yes; a stored 0 prints No.
            var showMessage =
                Convert.ToBoolean(
                    Microsoft.Win32.Registry.GetValue(showEdgeStorageMessage, key, 1) ??
                    1,
                    CultureInfo.InvariantCulture);

            KeyValueTable table = new KeyValueTable();
            table.SuppressTableStyle = true;
            table.AddRow(ConfigReportResources.OptionsUserSettingsShowInfoOnEnableEdgeStorage,
                showMessage ? ConfigReportResources.Yes : ConfigReportResources.No);
            report.AddSubsection(ConfigReportResources.OptionsUserSettings, true);
            report.AddTable(table);
        }
        /// <summary>
        /// Task body for the registered services report; it only lists servers whose Enabled flag
        /// is set.
        /// </summary>
        private static void AddRegisteredServicesReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData taskData = (ReportTaskData)taskState.TaskData;
            // The report is built on a task thread, so the UI and formatting cultures captured in
            // the task data are applied here so the localized text matches the caller's choice.
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;
            ConfigurationReport report = taskData.Report;

            var registeredServers = new List<RegisteredServer>();
            foreach (RegisteredServer registeredServer in StaticApp.App.ServerConfigurationManager.ConfigurationManager.RegisteredServers.Values)
            {
                if (registeredServer.Enabled)
                    registeredServers.Add(registeredServer);
            }
            // Sorts by DisplaySortKey with the alphanumeric comparer, so the report order does not
            // depend on dictionary order.
            registeredServers.Sort((x, y) => { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey); });

            double current = 0;
            // Each server adds an equal share of 100. With 3 servers, delta is 33.33 and reported
            // values are 33, 67 and 100. Math.Max keeps an empty list from dividing by zero.
            double delta = 100.0 / Math.Max(registeredServers.Count, 1);

            report.AddSection(ConfigReportResources.RegisteredServicesReport);

            if (registeredServers.Count > 0)
            {
                KeyValueSectionsTable table = new KeyValueSectionsTable();
                table.SetColumnWidths(new[] { 2, 2, 3 });
                foreach (RegisteredServer registeredServer in registeredServers)
                {
                    var externalUrls = new Collection<string>();
                    var internalUrls = new Collection<string>();

                    // Any address whose type is not External is listed as internal.
                    foreach (ServerAddress serverAddress in registeredServer.Addresses)
                    {
                        if (serverAddress.Type == ServerAddressType.External)
                        {
                            externalUrls.Add(serverAddress.URL);
                        }
                        else
                        {
                            internalUrls.Add(serverAddress.URL);
                        }
                    }
                    var serviceType = Localization.MapServiceTypeToString(registeredServer.Type);
                    table.AddSection(registeredServer.Name);
                    table.AddRow(ConfigReportResources.TypeProperty, serviceType);
                    // The URL and description rows are omitted when empty, while the type and
                    // trusted rows are always written. Several URLs share one cell, separated by
                    // newlines.
                    if (internalUrls.Count > 0)
                        table.AddRow(ConfigReportResources.RegisteredServiceInternalUrls, string.Join("\n", internalUrls));

                    if (externalUrls.Count > 0)
                        table.AddRow(ConfigReportResources.RegisteredServiceExternalUrls, string.Join("\n", externalUrls));

                    table.AddRow(ConfigReportResources.RegisteredServiceTrusted, registeredServer.Trusted ? ConfigReportResources.Yes : ConfigReportResources.No);

                    if (!string.IsNullOrEmpty(registeredServer.Description))
                        table.AddRow(ConfigReportResources.DescriptionProperty, registeredServer.Description);

                    current += delta;
                    reportProgress(taskState.TaskID, Convert.ToInt32(current, CultureInfo.CurrentCulture));

                    // When this returns true the method leaves before adding the table, the final
                    // 100 progress and the Succeeded status.
                    if (CheckAbortAndSetResult(taskState, abortRequested)) return;
                }
                report.AddTable(table);
            }
            else
            {
                report.AddText(ConfigReportResources.RegisteredServicesNotDefined);
            }

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Writes a small table with the user name from the AVHSUser system setting of the offline
        /// configuration. Nothing is written when that value is null, empty or whitespace.
        /// </summary>
        private static void WriteDispatchInfo(ConfigurationReport report)
        {
            var userName = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.AVHSUser].Value;
            if (!string.IsNullOrWhiteSpace(userName))
            {
                KeyValueSectionsTable table = new KeyValueSectionsTable();
                table.SetColumnWidths(new[] { 2, 2, 3 });
                table.AddSection(ConfigReportResources.AxisDispatchServerInfo);
                table.AddRow(ConfigReportResources.UserNameProperty, userName);
                report.AddTable(table);
            }
        }

        /// <summary>
        /// Task body for the one-click camera report. Unlike the registered services report, it
        /// lists every tunnel server with no enabled filter, sorted by name.
        /// </summary>
        private static void AddAxisOneClickReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData taskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;
            ConfigurationReport report = taskData.Report;

            var axisIntegrationServers = new List<AxisTunnelServer>();
            foreach (AxisTunnelServer axisTunnelServer in StaticApp.App.VmoClient.ManagementServer.AxisTunnelServers)
            {
                axisIntegrationServers.Add(axisTunnelServer);
            }
            axisIntegrationServers.Sort((x, y) => { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.Name, y.Name); });

            double current = 0;
            double delta = 100.0 / Math.Max(axisIntegrationServers.Count, 1);

            report.AddSection(ConfigReportResources.AxisOneClickReport);
            report.AddHeading1(ConfigReportResources.AxisSecureTunnelServers);

            if (axisIntegrationServers.Count > 0)
            {
                // The dispatch user info is written once, ahead of the per-server tables, and only
                // when at least one tunnel server exists.
                WriteDispatchInfo(report);
                foreach (AxisTunnelServer axisTunnelServer in axisIntegrationServers)
                {
                    // Null entries are skipped and add no progress share, so the last per-item
                    // value can stay below 100 until the final call.
                    if (axisTunnelServer != null)
                    {
                        KeyValueSectionsTable table = new KeyValueSectionsTable();
                        table.SetColumnWidths(new[] { 2, 2, 3 });
                        table.AddSection(axisTunnelServer.Name);
                        table.AddRow(ConfigReportResources.DescriptionProperty, axisTunnelServer.Description);
                        table.AddRow(ConfigReportResources.AxisInternalAddress, axisTunnelServer.InternalAddress.ToString());
                        table.AddRow(ConfigReportResources.AxisExternalAddress, axisTunnelServer.ExternalAddress.ToString());
                        if (!string.IsNullOrWhiteSpace(axisTunnelServer.UserName))
                        {
                            table.AddRow(ConfigReportResources.UserNameProperty, axisTunnelServer.UserName);
                        }

                        // Each non-null camera becomes a nested section inside its server's table,
                        // so one table holds the server rows followed by each camera's rows.
                        foreach (AxisOneClickCamera oneClickCamera in axisTunnelServer.AxisOneClickCameras)
                        {
                            if (oneClickCamera != null)
                            {
                                table.AddSection(oneClickCamera.Name);
                                table.AddRow(ConfigReportResources.DescriptionProperty, oneClickCamera.Description);
                                table.AddRow(ConfigReportResources.SerialNumber, oneClickCamera.ManufacturerId);
                                table.AddRow(ConfigReportResources.AxisOAK, oneClickCamera.OwnerAuthenticationKey);
                                table.AddRow(ConfigReportResources.UserNameProperty, oneClickCamera.UserName);
                            }
                        }
                        current += delta;
                        reportProgress(taskState.TaskID, Convert.ToInt32(current, CultureInfo.CurrentCulture));

                        // The abort check comes before AddTable, so an abort drops the table of
                        // the server just processed.
                        if (CheckAbortAndSetResult(taskState, abortRequested)) return;
                        report.AddTable(table);
                    }
                }
            }
            else
            {
                report.AddText(ConfigReportResources.AxisStServersNoneDefined);
            }

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Task body for a single item node: it adds a section titled with the node's plural name
        /// and lets PlatformConfigReport fill in its properties. Progress jumps straight to 100
        /// because there is only one step.
        /// </summary>
        private void AddDrarivelItemNodeReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            DRARIVELNodeReportTaskData taskData = (DRARIVELNodeReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;
            ConfigurationReport report = taskData.Report;

            var itemNode = taskData.ItemNode;
            report.AddSection(itemNode.NameMultiple);

            PlatformConfigReport.AddItemNodeProperties(report, itemNode);

            if (CheckAbortAndSetResult(taskState, abortRequested)) return;

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Task body for one plugin group. The group's Key titles the section and its Value holds
        /// the plugin definitions, each written through PlatformConfigReport.
        /// </summary>
        private void AddDrarivelPluginReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            DRARIVELPluginReportTaskData taskData = (DRARIVELPluginReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;
            ConfigurationReport report = taskData.Report;

            var pluginGroups = taskData.PluginGroups;

            double current = 0;
            // Same equal-share progress as the other tasks, with 1 used for an empty group to
            // avoid dividing by zero.
            double delta = 100.0 / (pluginGroups.Value.Count > 0 ? pluginGroups.Value.Count : 1);

            // An empty group adds no section at all, yet the task still ends at 100 and reports
            // Succeeded.
            if (pluginGroups.Value.Count > 0)
            {
                report.AddSection(pluginGroups.Key);
                foreach (PluginDefinition plugin in pluginGroups.Value)
                {
                    // Add plugin element.
                    PlatformConfigReport.AddPluginProperties(report, plugin);

                    current += delta;
                    reportProgress(taskState.TaskID, Convert.ToInt32(current, CultureInfo.CurrentCulture));

                    if (CheckAbortAndSetResult(taskState, abortRequested)) return;
                }
            }

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }
        #endregion

        #region Helper methods
        // Creates a PropertyGrid bag based on the current hardware's settings.
        private static ReportPropertyBag CreateHardwarePropertyBag(IPHardware hardware)
        {
            ReportPropertyBag reportPropertyBag = new ReportPropertyBag();

            // The helper wraps the hardware's current settings, and SetPropertyGridBag fills the
            // bag with one property per entry of the hardware definition. The device and event
            // builders below follow the same two steps.
            PropertyGridHelper helper = new PropertyGridHelper(hardware.Settings);

            helper.SetPropertyGridBag(reportPropertyBag, hardware.Definition, null);
            return reportPropertyBag;
        }

        // Creates a PropertyGrid bag based on the current device's settings.
        private static ReportPropertyBag CreateDevicePropertyBag(Device device)
        {
            ReportPropertyBag reportPropertyBag = new ReportPropertyBag();

            PropertyGridHelper helper = new PropertyGridHelper(device.Settings);

            helper.SetPropertyGridBag(reportPropertyBag, device.Definition, null);
            return reportPropertyBag;
        }

        // Creates a PropertyGrid bag based on the current event's settings.
        private static ReportPropertyBag CreateEventPropertyBag(DriverSettings driverSettings, EventDefinition eventDef, int eventIndex)
        {
            ReportPropertyBag reportPropertyBag = new ReportPropertyBag();
            PropertyGridHelper helper = new PropertyGridHelper(driverSettings);
            // Besides the event definition, the event index is handed to the helper; this overload
            // is the only difference from the hardware and device builders.
            helper.SetPropertyGridBag(reportPropertyBag, eventDef, eventIndex, null);
            return reportPropertyBag;
        }

        /// <summary>
        /// Lays out a property bag as one section per category with "name:" and value rows. Both
        /// categories and names come out in SortedList key order, not in the bag's order.
        /// </summary>
        private static KeyValueSectionsTable CreatePropertyTable(ReportPropertyBag propertyBag)
        {
            KeyValueSectionsTable table = new KeyValueSectionsTable();
            table.SetColumnWidths(new[] { 1, 1, 2 });

            SortedList<string, SortedList<string, string>> categories = new SortedList<string, SortedList<string, string>>();

            foreach (PropertySpec ps in propertyBag.Properties)
            {
                if (!categories.ContainsKey(ps.Category))
                {
                    categories.Add(ps.Category, new SortedList<string, string>());
                }
                // SortedList.Add throws when a key already exists, so two properties with the same
                // display name in one category would stop the table being built.
                categories[ps.Category].Add(ps.DisplayName, propertyBag.GetPropertyValue(ps));
            }

            foreach (string category in categories.Keys)
            {
                table.AddSection(category);
                foreach (string settingName in categories[category].Keys)
                {
                    table.AddRow(settingName + ":", categories[category][settingName]);
                }
            }
            return table;
        }

        /// <summary>
        /// Builds one section per event, with sections ordered by event name and rows by display
        /// name. Both sorts run in place, so the caller's list and each bag's Properties stay
        /// reordered afterwards.
        /// </summary>
        private static KeyValueSectionsTable CreateEventPropertyTable(List<KeyValuePair<string, ReportPropertyBag>> properties)
        {
            KeyValueSectionsTable table = new KeyValueSectionsTable();
            table.SetColumnWidths(new[] { 1, 1, 1 });

            properties.Sort((x, y) => { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.Key, y.Key); });

            
            foreach (var eventProperties in properties)
            {
                table.AddSection(eventProperties.Key);
                eventProperties.Value.Properties.Sort((x, y) => { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(x.DisplayName, y.DisplayName); });
                eventProperties.Value.Properties.ForEach(p => table.AddRow(p.DisplayName + ":", eventProperties.Value.GetPropertyValue(p)));
            }

            return table;
        }

        /// <summary>
        /// Writes a group heading, a table with its backslash path and description, then the member
        /// names as bullets, or a "none defined" text when the group has no devices.
        /// </summary>
        private static void AddDeviceGroup(ConfigurationReport report, DeviceGroup dg)
        {
            report.AddHeading1(dg.Name);

            KeyValueTable tblGroupInfo = new KeyValueTable();
            tblGroupInfo.SetColumnWidths(new[] { 2, 3 });
            tblGroupInfo.AddRow(ConfigReportResources.Path, GetPath(dg));
            tblGroupInfo.AddRow(ConfigReportResources.DescriptionProperty, dg.Description);
            report.AddTable(tblGroupInfo);

            report.AddHeading2(ConfigReportResources.GroupMembers);
            if (dg.Devices.Count > 0)
            {
                BulletCollection members = new BulletCollection();
                List<Device> devices = new List<Device>();
                // Members are copied into a new list before sorting with DeviceComparer, so the
                // group's own Devices collection keeps its order.
                devices.AddRange(dg.Devices);
                devices.Sort(new DeviceComparer());

                foreach (Device device in devices)
                {
                    members.Add(new Bullet(device.Name));
                }
                report.AddBulletCollection(members);
            }
            else
            {
                report.AddText(ConfigReportResources.GroupMembersNotDefined);
            }
        }

        /// <summary>
        /// Collects the group and its descendants in pre-order, comparing device types without
        /// regard to case. A group of another type is not added, and its whole subtree is skipped
        /// even if subgroups would match.
        /// </summary>
        private static void AddDeviceGroupToList(DeviceGroup dg, string deviceType, List<DeviceGroup> deviceGroups)
        {
            if (string.Equals(dg.DeviceType, deviceType, StringComparison.OrdinalIgnoreCase))
            {
                deviceGroups.Add(dg);
                foreach (DeviceGroup subGroup in dg.DeviceGroups)
                {
                    AddDeviceGroupToList(subGroup, deviceType, deviceGroups);
                }
            }
        }

        /// <summary>
        /// Builds the path by recursing up through Parent to the root. For a root "All" with child
        /// "Lobby" the result is "All\Lobby".
        /// </summary>
        private static string GetPath(DeviceGroup dg)
        {
            if (dg.Parent == null)
                return dg.Name;
            return GetPath(dg.Parent) + "\\" + dg.Name;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Selecting a node flips its check state instead of leaving it selected. Clearing Selected
        /// afterwards means a later click on the same node is a new selection and toggles it again.
        /// Each flip raises AfterCheck, which saves the choice.
        /// </summary>
        private void reportTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in e.NewSelections)
            {
                if (node.CheckedState == CheckState.Checked)
                    node.CheckedState = CheckState.Unchecked;
                else
                    node.CheckedState = CheckState.Checked;

                node.Selected = false;
            }
        }

        /// <summary>
        /// Keeps the saved list of checked report keys in step with the tree. Nodes with an empty
        /// key are ignored, and the settings file is reloaded on each check change.
        /// </summary>
        private void reportTree_AfterCheck(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            string key = e.TreeNode.Key;
            if (!string.IsNullOrEmpty(key))
            {
                ConfigurationReportSettings settings = ConfigurationReportSettings.Load(ReportSettingsFilePath);

                if (settings.SelectedReports == null)
                {
                    // A settings file with no saved selection yields a null collection, which is
                    // replaced so Contains and Add can run.
                    settings.SelectedReports = new Collection<string>();
                }

                // The file is only saved when the list actually changes: checking a key already
                // stored, or unchecking one not stored, leaves it untouched, and duplicate keys
                // are never added.
                bool wasSelected = settings.SelectedReports.Contains(key);

                if (e.TreeNode.CheckedState == CheckState.Checked && !wasSelected)
                {
                    settings.SelectedReports.Add(key);
                    settings.Save(ReportSettingsFilePath);
                }
                else if (e.TreeNode.CheckedState == CheckState.Unchecked & wasSelected)
                {
                    settings.SelectedReports.Remove(key);
                    settings.Save(ReportSettingsFilePath);
                }
            }
        }
        #endregion
    }
}
