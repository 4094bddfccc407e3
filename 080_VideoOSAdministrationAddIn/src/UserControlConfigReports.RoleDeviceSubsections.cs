/*
 * Builds the device part of a role's configuration report, with one permission table per device
 * kind: cameras, microphones, speakers, metadata and inputs here, then outputs. Each subsection
 * method reads the device groups of its type and sorts each group's devices. It asks the security
 * manager which of a chosen set of actions the role holds on each device, and writes one row per
 * device under a separator row for its group. One boolean is passed from call to call. The first
 * subsection that produces rows writes the level-one device heading and sets the flag, so later
 * subsections add only their own level-two heading and table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Documents;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Summary description for UserControlConfigReports. 
    /// </summary>
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        /// <summary>
        /// Appends device headings and tables to the report in the fixed order of the calls below,
        /// or nothing at all. The chain starts with false because no device heading exists yet.
        /// Each call receives the flag returned by the one before, which keeps the device heading
        /// to a single occurrence.
        /// </summary>
        private static void AddDeviceSubsectionToReport(Role role, SecurityNamespaceInfo[] namespaceInfos,
            SecurityManager securityManager, ConfigurationReport report)
        {

            // Roles of type Adminstrative skip the whole chain, so their report gets no device
            // heading or tables.
            if (role.RoleType != RoleType.Adminstrative)
            {
                //  Camera
                var section = AddDeviceSubsectionToReportCamera(role, namespaceInfos, securityManager, report, false);

                // Microphone
                section = AddDeviceSubsectionToReportMicrophone(role, namespaceInfos, securityManager, report, section);

                // Speaker
                section = AddDeviceSubsectionToReportSpeaker(role, namespaceInfos, securityManager, report, section);

                // Metadata
                section = AddDeviceSubsectionToReportMetadata(role, namespaceInfos, securityManager, report, section);

                // Input
                section = AddDeviceSubsectionToReportInput(role, namespaceInfos, securityManager, report, section);

                // Output
                AddDeviceSubsectionToReportOutput(role, namespaceInfos, securityManager, report, section);
            }
        }

        /// <summary>
        /// Writes the camera subsection. It returns true if the flag came in true or if this call
        /// wrote the device heading. An empty table leaves the report untouched and returns the
        /// flag unchanged.
        /// </summary>
        static private bool AddDeviceSubsectionToReportCamera(Role role, SecurityNamespaceInfo[] namespaceInfos,
            SecurityManager securityManager, ConfigurationReport report, bool deviceHeadingAdded)
        {
            // The group order returned here is the order of the group blocks in the table.
            List<DeviceGroup> groupsList = GetSortedDeviceGroups(DeviceTypeEnum.Camera);

            StandardTable resultsTable = new StandardTable();
            // Keeps the column labels visible when a long device list runs over several pages.
            resultsTable.RepeatHeader = true;
            // Headers are drawn at -90 degrees in every table with many permission columns. The
            // one-column input table uses 0.
            resultsTable.HeaderAngle = -90f;

            // Finds the camera namespace by a case-insensitive match of its id against the enum
            // name. First throws InvalidOperationException if none matches, before anything
            // reaches the report. The action names listed here choose the permission columns, and
            // their order sets the column order.
            var interestActions = ConfigReportSecurityAction.GetSecurityActionConfig(
                namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Camera.ToString(), StringComparison.OrdinalIgnoreCase)),
                ConfigurationDevice.Camera,
                "GENERIC_READ",
                "VIEW_LIVE",
                "VIEW_RESTRICTED_LIVE",
                "PLAYBACK",
                "PLAYBACK_RESTRICTED_RECORDINGS",
                "READ_SEQUENCES",
                "SMARTSEARCH",
                "EXPORT",
                "READ_RESTRICTIONS",
                "CREATE_RESTRICTIONS",
                "DELETE_RESTRICTIONS",
                "START_MANUAL_RECORDING",
                "STOP_MANUAL_RECORDING",
                "READ_BOOKMARKS",
                "EDIT_BOOKMARKS",
                "CREATE_BOOKMARKS",
                "DELETE_BOOKMARKS",
                "CREATE_EVIDENCE_LOCK",
                "DELETE_EVIDENCE_LOCK",
                "READ_EVIDENCE_LOCK",
                "AUX_COMMANDS"
            );

            // Widths and headers come from the same action list in the same order. Column i of the
            // widths, the headers and every device row therefore describe the same action.
            resultsTable.SetColumnWidths(interestActions.Select(s => s.Width).ToArray());
            resultsTable.SetHeaders(interestActions.Select(s => s.Header).ToArray());

            var allRowStrings = new List<string[]>();
            foreach (var group in groupsList)
            {
                // Resolves the leaf security attribute types for the "Camera" type name. These go
                // to GetDeviceTableStrings with each device. The same call, with the same
                // arguments, is made again for every group.
                var leafActions = ReportSecurityAttributeItemType.GetAllLeaves(ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "Camera"));

                // Copies the group's devices into a new list so the sort below reorders only the
                // copy, not group.Devices.
                var groupsDevices = new List<Device>();
                groupsDevices.AddRange(group.Devices);

                groupsDevices.Sort(new DeviceComparer());

                // A separator row is written only for groups that contain devices, so an empty
                // group leaves nothing in the table.
                if (groupsDevices.Count > 0)
                {
                    allRowStrings.Add(GetDashesRow(group.Name, interestActions.Count - 1));
                }

                foreach (var device in groupsDevices)
                {
                    // A row is built from the built-in device security setting of each chosen
                    // action, the device, the role id and the leaf types.
                    var rowStrings = GetDeviceTableStrings(
                        interestActions.Select(s => s.BuildInDeviceSecurity).ToList(),
                        device, role.Id, securityManager, leafActions);
                    // A null result means the device gets no row. The group's separator row,
                    // already added, stays in place.
                    if (rowStrings != null) allRowStrings.Add(rowStrings);
                }
            }

            // Rows are collected first and added afterwards in one pass. Each separator row stays
            // directly ahead of its group's devices.
            if (allRowStrings.Count > 0)
            {
                foreach (var rowStrings in allRowStrings)
                {
                    resultsTable.AddRow(rowStrings);
                }
            }

            // Headings are written only when the table has rows. A group with devices always
            // contributes its separator row, so the section appears even if every device row came
            // back null.
            if (resultsTable.RowCount > 0)
            {
                // Only the first non-empty subsection in the chain writes the level-one device
                // heading.
                if (!deviceHeadingAdded)
                {
                    report.AddHeading1(
                        ConfigReportResources.Device);
                    deviceHeadingAdded = true;
                }

                report.AddHeading2(
                    ConfigReportResources.Cameras);
                report.AddTable(resultsTable);
            }

            // The caller passes this flag on to the microphone subsection.
            return deviceHeadingAdded;
        }

        /// <summary>
        /// Same steps as the camera subsection, for microphones. It writes a Microphones heading
        /// and table when there are rows and returns the updated flag.
        /// </summary>
        static private bool AddDeviceSubsectionToReportMicrophone(Role role, SecurityNamespaceInfo[] namespaceInfos,
            SecurityManager securityManager, ConfigurationReport report, bool deviceHeadingAdded)
        {
            List<DeviceGroup> groupsList = GetSortedDeviceGroups(DeviceTypeEnum.Microphone);

            StandardTable resultsTable = new StandardTable();
            resultsTable.RepeatHeader = true;
            resultsTable.HeaderAngle = -90f;

            // Compared with cameras, the columns replace the live-view actions with LISTEN and
            // LISTEN_RESTRICTED_LIVE, and drop SMARTSEARCH and AUX_COMMANDS. The Microphone
            // namespace must be present, or First throws.
            var interestActions = ConfigReportSecurityAction.GetSecurityActionConfig(
                namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Microphone.ToString(), StringComparison.OrdinalIgnoreCase)),
                ConfigurationDevice.Microphone,
                "GENERIC_READ",
                "LISTEN",
                "LISTEN_RESTRICTED_LIVE",
                "PLAYBACK",
                "PLAYBACK_RESTRICTED_RECORDINGS",
                "READ_SEQUENCES",
                "EXPORT",
                "READ_RESTRICTIONS",
                "CREATE_RESTRICTIONS",
                "DELETE_RESTRICTIONS",
                "START_MANUAL_RECORDING",
                "STOP_MANUAL_RECORDING",
                "READ_BOOKMARKS",
                "EDIT_BOOKMARKS",
                "CREATE_BOOKMARKS",
                "DELETE_BOOKMARKS",
                "CREATE_EVIDENCE_LOCK",
                "DELETE_EVIDENCE_LOCK",
                "READ_EVIDENCE_LOCK"
            );

            resultsTable.SetColumnWidths(interestActions.Select(s => s.Width).ToArray());
            resultsTable.SetHeaders(interestActions.Select(s => s.Header).ToArray());

            var allRowStrings = new List<string[]>();
            foreach (var group in groupsList)
            {
                // Microphone permissions are resolved under the "AudioInput" attribute type name,
                // not a microphone name.
                var leafActions = ReportSecurityAttributeItemType.GetAllLeaves(ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "AudioInput"));

                var groupsDevices = new List<Device>();
                groupsDevices.AddRange(group.Devices);

                // Device order within each group comes from DeviceComparer, as for every device
                // type in this chain.
                groupsDevices.Sort(new DeviceComparer());

                if (groupsDevices.Count > 0)
                {
                    // The separator row is added only for groups that have devices.
                    allRowStrings.Add(GetDashesRow(group.Name, interestActions.Count - 1));
                }

                foreach (var device in groupsDevices)
                {
                    var rowStrings = GetDeviceTableStrings(
                        interestActions.Select(s => s.BuildInDeviceSecurity).ToList(),
                        device, role.Id, securityManager, leafActions);
                    // Devices with a null row are left out, while their group's separator row
                    // remains.
                    if (rowStrings != null) allRowStrings.Add(rowStrings);
                }
            }

            if (allRowStrings.Count > 0)
            {
                foreach (var rowStrings in allRowStrings)
                {
                    resultsTable.AddRow(rowStrings);
                }
            }

            // An empty microphone table adds no heading and keeps the flag as it came in.
            if (resultsTable.RowCount > 0)
            {
                if (!deviceHeadingAdded)
                {
                    report.AddHeading1(
                        ConfigReportResources.Device);
                    deviceHeadingAdded = true;
                }

                report.AddHeading2(
                    ConfigReportResources.Microphones);
                report.AddTable(resultsTable);
            }

            // The returned flag goes on to the speaker subsection.
            return deviceHeadingAdded;
        }

        /// <summary>
        /// Speaker subsection with the same steps. It writes a Speakers heading and table when rows
        /// exist and returns the updated flag.
        /// </summary>
        static private bool AddDeviceSubsectionToReportSpeaker(Role role, SecurityNamespaceInfo[] namespaceInfos,
            SecurityManager securityManager, ConfigurationReport report, bool deviceHeadingAdded)
        {
            List<DeviceGroup> groupsList = GetSortedDeviceGroups(DeviceTypeEnum.Speaker);

            StandardTable resultsTable = new StandardTable();
            resultsTable.RepeatHeader = true;
            resultsTable.HeaderAngle = -90f;

            // Speakers use the same action columns as microphones, taken from the Speaker
            // namespace.
            var interestActions = ConfigReportSecurityAction.GetSecurityActionConfig(
                namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Speaker.ToString(), StringComparison.OrdinalIgnoreCase)),
                ConfigurationDevice.Speaker,
                "GENERIC_READ",
                "LISTEN",
                "LISTEN_RESTRICTED_LIVE",
                "PLAYBACK",
                "PLAYBACK_RESTRICTED_RECORDINGS",
                "READ_SEQUENCES",
                "EXPORT",
                "READ_RESTRICTIONS",
                "CREATE_RESTRICTIONS",
                "DELETE_RESTRICTIONS",
                "START_MANUAL_RECORDING",
                "STOP_MANUAL_RECORDING",
                "READ_BOOKMARKS",
                "EDIT_BOOKMARKS",
                "CREATE_BOOKMARKS",
                "DELETE_BOOKMARKS",
                "CREATE_EVIDENCE_LOCK",
                "DELETE_EVIDENCE_LOCK",
                "READ_EVIDENCE_LOCK"
            );

            resultsTable.SetColumnWidths(interestActions.Select(s => s.Width).ToArray());
            resultsTable.SetHeaders(interestActions.Select(s => s.Header).ToArray());

            var allRowStrings = new List<string[]>();
            foreach (var group in groupsList)
            {
                // Speaker permissions are resolved under the "AudioOutput" attribute type name.
                var leafActions = ReportSecurityAttributeItemType.GetAllLeaves(ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "AudioOutput"));

                var groupsDevices = new List<Device>();
                groupsDevices.AddRange(group.Devices);

                groupsDevices.Sort(new DeviceComparer());

                if (groupsDevices.Count > 0)
                {
                    // The group name row opens each group that has devices.
                    allRowStrings.Add(GetDashesRow(group.Name, interestActions.Count - 1));
                }

                foreach (var device in groupsDevices)
                {
                    var rowStrings = GetDeviceTableStrings(
                        interestActions.Select(s => s.BuildInDeviceSecurity).ToList(),
                        device, role.Id, securityManager, leafActions);
                    // Null rows are dropped here, as in the other subsections.
                    if (rowStrings != null) allRowStrings.Add(rowStrings);
                }
            }

            if (allRowStrings.Count > 0)
            {
                foreach (var rowStrings in allRowStrings)
                {
                    resultsTable.AddRow(rowStrings);
                }
            }

            // The device heading is written here only if no earlier subsection has written it.
            if (resultsTable.RowCount > 0)
            {
                if (!deviceHeadingAdded)
                {
                    report.AddHeading1(
                        ConfigReportResources.Device);
                    deviceHeadingAdded = true;
                }

                report.AddHeading2(
                    ConfigReportResources.Speakers);
                report.AddTable(resultsTable);
            }

            // The returned flag goes on to the metadata subsection.
            return deviceHeadingAdded;
        }

        /// <summary>
        /// Metadata subsection with the same steps. It writes a Metadata heading and table when
        /// rows exist and returns the updated flag.
        /// </summary>
        static private bool AddDeviceSubsectionToReportMetadata(Role role, SecurityNamespaceInfo[] namespaceInfos,
            SecurityManager securityManager, ConfigurationReport report, bool deviceHeadingAdded)
        {
            List<DeviceGroup> groupsList = GetSortedDeviceGroups(DeviceTypeEnum.Metadata);

            StandardTable resultsTable = new StandardTable();
            resultsTable.RepeatHeader = true;
            resultsTable.HeaderAngle = -90f;

            // Metadata uses "LIVE" rather than "VIEW_LIVE", keeps VIEW_RESTRICTED_LIVE, and has no
            // bookmark, smart search or aux command columns.
            var interestActions = ConfigReportSecurityAction.GetSecurityActionConfig(
                namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Metadata.ToString(), StringComparison.OrdinalIgnoreCase)),
                ConfigurationDevice.Metadata,
                "GENERIC_READ",
                "LIVE",
                "VIEW_RESTRICTED_LIVE",
                "PLAYBACK",
                "PLAYBACK_RESTRICTED_RECORDINGS",
                "READ_SEQUENCES",
                "EXPORT",
                "READ_RESTRICTIONS",
                "CREATE_RESTRICTIONS",
                "DELETE_RESTRICTIONS",
                "START_MANUAL_RECORDING",
                "STOP_MANUAL_RECORDING",
                "CREATE_EVIDENCE_LOCK",
                "DELETE_EVIDENCE_LOCK",
                "READ_EVIDENCE_LOCK"
            );

            resultsTable.SetColumnWidths(interestActions.Select(s => s.Width).ToArray());
            resultsTable.SetHeaders(interestActions.Select(s => s.Header).ToArray());

            var allRowStrings = new List<string[]>();
            foreach (var group in groupsList)
            {
                // Metadata permissions are resolved under the "Metadata" attribute type name.
                var leafActions = ReportSecurityAttributeItemType.GetAllLeaves(ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "Metadata"));

                var groupsDevices = new List<Device>();
                groupsDevices.AddRange(group.Devices);

                groupsDevices.Sort(new DeviceComparer());

                if (groupsDevices.Count > 0)
                {
                    // Separator rows appear only for metadata groups with devices.
                    allRowStrings.Add(GetDashesRow(group.Name, interestActions.Count - 1));
                }

                foreach (var device in groupsDevices)
                {
                    var rowStrings = GetDeviceTableStrings(
                        interestActions.Select(s => s.BuildInDeviceSecurity).ToList(),
                        device, role.Id, securityManager, leafActions);
                    if (rowStrings != null) allRowStrings.Add(rowStrings);
                }
            }

            if (allRowStrings.Count > 0)
            {
                foreach (var rowStrings in allRowStrings)
                {
                    resultsTable.AddRow(rowStrings);
                }
            }

            // With no metadata rows, the report gets neither a heading nor a table from this
            // method.
            if (resultsTable.RowCount > 0)
            {
                if (!deviceHeadingAdded)
                {
                    report.AddHeading1(
                        ConfigReportResources.Device);
                    deviceHeadingAdded = true;
                }

                report.AddHeading2(
                    ConfigReportResources.Metadata);
                report.AddTable(resultsTable);
            }

            // The returned flag goes on to the input subsection.
            return deviceHeadingAdded;
        }

        /// <summary>
        /// Input subsection with the same steps. It writes an Input heading and table when rows
        /// exist and returns the updated flag.
        /// </summary>
        static private bool AddDeviceSubsectionToReportInput(Role role, SecurityNamespaceInfo[] namespaceInfos,
            SecurityManager securityManager, ConfigurationReport report, bool deviceHeadingAdded)
        {
            List<DeviceGroup> groupsList = GetSortedDeviceGroups(DeviceTypeEnum.Input);

            StandardTable resultsTable = new StandardTable();
            resultsTable.RepeatHeader = true;
            // Headers stay horizontal here because the table has only one permission column.
            resultsTable.HeaderAngle = 0;

            // Only GENERIC_READ is reported for inputs. If the config yields one entry per name,
            // the table has one column and GetDashesRow below receives 0.
            var interestActions = ConfigReportSecurityAction.GetSecurityActionConfig(
                namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Input.ToString(), StringComparison.OrdinalIgnoreCase)),
                ConfigurationDevice.Input,
                "GENERIC_READ"
            );

            resultsTable.SetColumnWidths(interestActions.Select(s => s.Width).ToArray());
            resultsTable.SetHeaders(interestActions.Select(s => s.Header).ToArray());

            var allRowStrings = new List<string[]>();
            foreach (var group in groupsList)
            {
                // Input permissions are resolved under the "Input" attribute type name.
                var leafActions = ReportSecurityAttributeItemType.GetAllLeaves(ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "Input"));

                var groupsDevices = new List<Device>();
                groupsDevices.AddRange(group.Devices);

                groupsDevices.Sort(new DeviceComparer());

                if (groupsDevices.Count > 0)
                {
                    // For inputs, this separator row spans only the single action column.
                    allRowStrings.Add(GetDashesRow(group.Name, interestActions.Count - 1));
                }

                foreach (var device in groupsDevices)
                {
                    var rowStrings = GetDeviceTableStrings(
                        interestActions.Select(s => s.BuildInDeviceSecurity).ToList(),
                        device, role.Id, securityManager, leafActions);
                    // Inputs with a null row are skipped, but their group's separator row stays.
                    if (rowStrings != null) allRowStrings.Add(rowStrings);
                }
            }

            if (allRowStrings.Count > 0)
            {
                foreach (var rowStrings in allRowStrings)
                {
                    resultsTable.AddRow(rowStrings);
                }
            }

            // An input table holding only separator rows still counts as non-empty and gets its
            // headings.
            if (resultsTable.RowCount > 0)
            {
                if (!deviceHeadingAdded)
                {
                    report.AddHeading1(
                        ConfigReportResources.Device);
                    deviceHeadingAdded = true;
                }

                report.AddHeading2(
                    ConfigReportResources.Input);
                report.AddTable(resultsTable);
            }

            // The caller hands this flag to the output subsection, the last in the chain, whose
            // own result is discarded.
            return deviceHeadingAdded;
        }
    }
}
