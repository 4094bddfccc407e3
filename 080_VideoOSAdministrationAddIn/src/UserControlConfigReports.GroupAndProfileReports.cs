/*
 * Writes sections of a configuration report for user-controlled device groups (microphone,
 * speaker, metadata, input and output), non-deleted public view groups, and smart client and
 * management client profiles. Each report method is run as a task. It reads a ReportTaskData from
 * the TaskState, applies that data's cultures to the current thread, appends content to the shared
 * ConfigurationReport, and reports progress through the callback. It checks for abort between
 * items and sets the result to Succeeded only when it reaches the end. Smart client settings go
 * through two table builders that call GetEntryValue; it decodes pictures into a collection that
 * the caller appends after the table. Management profiles share one UIElementsTree, which is
 * loaded before the loop and disposed after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Threading;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Sorting;
using Res = VideoOS.Administration.AddIn.ConfigReports.ConfigReportResources;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using ViewGroup = VideoOS.Management.VmoClient.ViewGroup;


namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Configuration Report Status user control
    /// </summary>
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        /// <summary>
        /// Lists user-controlled device groups for the microphone type. Each candidate group, the
        /// microphone type string and the result list are passed to AddDeviceGroupToList. The
        /// collected groups are then sorted by their GetPath string and written one by one with
        /// AddDeviceGroup.
        /// </summary>
        [Obsolete("Microphone is terminology that is no longer supported, and will be removed from the product.")]
        private static void AddMicrophoneGroupsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            // The cast requires TaskData to be a ReportTaskData; any other type throws
            // InvalidCastException before anything is written. Both cultures are set on the
            // running thread so that Res lookups and number formatting here follow the cultures
            // carried by the task data.
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            // When the check returns true, the method returns before writing anything and never
            // sets Succeeded, so an abort requested before start leaves the report untouched.
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            reportProgress(taskState.TaskID, 0);
            List<DeviceGroup> groups = new List<DeviceGroup>();
            // The section heading is added before groups are gathered, so an empty result still
            // yields the heading followed by the GroupsNotDefined text.
            configReport.AddSection(Res.MicrophoneGroupsReport);

            foreach (DeviceGroup dg in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
            {
                // Groups that are not user controlled are never handed to AddDeviceGroupToList.
                if (dg.IsUserControlled)
                    AddDeviceGroupToList(dg, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Microphone), groups);
            }
            // Sorting compares the full strings returned by GetPath using
            // AlphanumericComparatorFast, so the report order does not depend on the configuration
            // manager's order.
            groups.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

            if (groups.Count > 0)
            {
                int completed = 0;
                // The calculator is sized by the number of groups, and CalculatePercentProgress
                // receives 1 through that count. The pre-increment makes the first call report one
                // finished group rather than zero.
                ProgressCalculator calc = new ProgressCalculator(groups.Count);
                foreach (DeviceGroup dg in groups)
                {
                    AddDeviceGroup(configReport, dg);
                    // Abort is checked after each group is written, so a report that is aborted
                    // keeps the groups already added.
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                    reportProgress(taskState.TaskID, calc.CalculatePercentProgress(++completed));
                }
            }
            else
                configReport.AddText(Res.GroupsNotDefined);
            // 100 is reported in both the filled and the empty case, just before the result is
            // marked Succeeded.
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Same flow as the microphone report, but it uses the speaker section title and the
        /// speaker device type string.
        /// </summary>
        [Obsolete("Speaker is terminology that is no longer supported, and will be removed from the product.")]
        private static void AddSpeakerGroupsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            // An early abort returns without adding the speaker section heading.
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            reportProgress(taskState.TaskID, 0);
            List<DeviceGroup> groups = new List<DeviceGroup>();
            configReport.AddSection(Res.SpeakerGroupsReport);

            // Only DeviceGroups from the server configuration manager are scanned; nothing else
            // feeds the list.
            foreach (DeviceGroup dg in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
            {
                if (dg.IsUserControlled)
                    AddDeviceGroupToList(dg, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Speaker), groups);
            }
            groups.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

            // With no matching groups, ProgressCalculator is never created and only the
            // GroupsNotDefined text follows the heading.
            if (groups.Count > 0)
            {
                int completed = 0;
                ProgressCalculator calc = new ProgressCalculator(groups.Count);
                foreach (DeviceGroup dg in groups)
                {
                    AddDeviceGroup(configReport, dg);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                    reportProgress(taskState.TaskID, calc.CalculatePercentProgress(++completed));
                }
            }
            else
                configReport.AddText(Res.GroupsNotDefined);
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Same flow as the other device-group reports, applied to the metadata device type and the
        /// metadata section title.
        /// </summary>
        private static void AddMetadataGroupsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            reportProgress(taskState.TaskID, 0);
            List<DeviceGroup> groups = new List<DeviceGroup>();
            configReport.AddSection(Res.MetadataGroupsReport);

            foreach (DeviceGroup dg in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
            {
                // The metadata type string is resolved once for each candidate group and passed
                // together with the shared result list.
                if (dg.IsUserControlled)
                    AddDeviceGroupToList(dg, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Metadata), groups);
            }
            groups.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

            if (groups.Count > 0)
            {
                int completed = 0;
                ProgressCalculator calc = new ProgressCalculator(groups.Count);
                foreach (DeviceGroup dg in groups)
                {
                    // Each metadata group is written in sorted order before the abort check and
                    // the progress update for that group.
                    AddDeviceGroup(configReport, dg);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                    reportProgress(taskState.TaskID, calc.CalculatePercentProgress(++completed));
                }
            }
            else
                configReport.AddText(Res.GroupsNotDefined);
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Same flow as the other device-group reports, applied to the input device type and the
        /// input section title.
        /// </summary>
        private static void AddInputGroupsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            reportProgress(taskState.TaskID, 0);
            List<DeviceGroup> groups = new List<DeviceGroup>();
            configReport.AddSection(Res.InputGroupsReport);

            foreach (DeviceGroup dg in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
            {
                if (dg.IsUserControlled)
                    AddDeviceGroupToList(dg, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Input), groups);
            }
            // The comparer sees only the GetPath strings, so two groups with equal paths are
            // ordered by List.Sort, which is not stable.
            groups.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

            if (groups.Count > 0)
            {
                int completed = 0;
                ProgressCalculator calc = new ProgressCalculator(groups.Count);
                foreach (DeviceGroup dg in groups)
                {
                    AddDeviceGroup(configReport, dg);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                    // For example, with 4 groups CalculatePercentProgress receives 1, 2, 3 and 4
                    // in turn, before the final explicit 100.
                    reportProgress(taskState.TaskID, calc.CalculatePercentProgress(++completed));
                }
            }
            else
                configReport.AddText(Res.GroupsNotDefined);
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Same flow as the other device-group reports, applied to the output device type and the
        /// output section title.
        /// </summary>
        static private void AddOutputGroupsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            reportProgress(taskState.TaskID, 0);
            List<DeviceGroup> groups = new List<DeviceGroup>();
            configReport.AddSection(Res.OutputGroupsReport);

            foreach (DeviceGroup dg in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
            {
                // Output groups go through the same user-controlled filter as every other device
                // type in this file.
                if (dg.IsUserControlled)
                    AddDeviceGroupToList(dg, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Output), groups);
            }
            groups.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

            if (groups.Count > 0)
            {
                int completed = 0;
                ProgressCalculator calc = new ProgressCalculator(groups.Count);
                foreach (DeviceGroup dg in groups)
                {
                    AddDeviceGroup(configReport, dg);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                    reportProgress(taskState.TaskID, calc.CalculatePercentProgress(++completed));
                }
            }
            else
                configReport.AddText(Res.GroupsNotDefined);
            // Progress reaches 100 and the result becomes Succeeded only when no abort check has
            // returned true.
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Writes one two-column table of public view group names and descriptions, sorted by name.
        /// Deleted groups are excluded. Unlike the device-group reports, there is no abort check
        /// before work starts.
        /// </summary>
        static private void AddViewGroupReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            List<ViewGroup> groups = new List<ViewGroup>();
            // Only groups with IsDeleted false are kept. The later loop casts every element back
            // to PublicViewGroup, so only PublicViewGroup instances may go into this list.
            foreach (PublicViewGroup item in StaticApp.App.VmoClient.ManagementServer.PublicViewGroups)
            {
                if (item.IsDeleted == false)
                {
                    groups.Add(item);
                }
            }

            groups.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));
            double progressValue = 0;
            // Math.Max keeps the divisor at least 1, so the step stays finite when there are no
            // groups. For example, 3 groups give steps of 33.33, and Convert.ToInt32 rounds the
            // running totals to 33, 67 and 100.
            double progressStep = (100.0 / Math.Max(groups.Count, 1));
            configReport.AddSection(Res.ViewGroupReportSection);

            // create table
            StandardTable table = new StandardTable();
            table.SetHeaders(Res.NameHeader, Res.DescriptionHeader);

            foreach (PublicViewGroup group in groups)
            {
                table.AddRow(group.Name, group.Description);

                progressValue += progressStep;
                reportProgress(taskState.TaskID, Convert.ToInt32(progressValue, CultureInfo.CurrentCulture));
                // Abort is checked after each row, but the table is added only after the loop, so
                // an aborted run adds the section heading and no table.
                if (CheckAbortAndSetResult(taskState, abortRequested))
                    return;
            }

            // RowCount is zero only when no non-deleted public view group exists.
            if (table.RowCount > 0)
            {
                configReport.AddTable(table);
            }

            else
            {
                configReport.AddText(Res.GroupsNotDefined);
            }
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Writes one subsection for each smart client profile. Each contains an info table, the
        /// attached roles as bullets, one table per settings section followed by any decoded
        /// pictures, and a table of enabled view layouts. With no profiles, no section is added at
        /// all and progress jumps straight to 100.
        /// </summary>
        static private void AddSmartClientProfilesReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            double progressValue = 0;
            // The step is 100 divided by the profile count (at least 1). For example, 4 profiles
            // advance progress by 25 per profile.
            double progressStep = (100.0 / Math.Max(StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles.Count, 1));

            if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles.Count > 0)
            {
                configReport.AddSection(string.Format(CultureInfo.CurrentCulture, Res.ClientProfilesReport, OemResources.Instance.SmartClient.ClientName));
                // The priority shown is the 1-based position of the profile in SmartClientProfiles
                // enumeration order, so the third profile reports 3.
                int prio = 0;
                foreach (SmartClientProfile scp in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles)
                {
                    prio++;
                    configReport.AddSubsection(ClientProfileTree.GetProfileName(scp));
                    configReport.AddHeading1(Res.Info);

                    KeyValueTable infoTable = new KeyValueTable();
                    infoTable.SetColumnWidths(2, 3);
                    infoTable.AddRow(Res.NameProperty, ClientProfileTree.GetProfileName(scp));
                    infoTable.AddRow(Res.PriorityProperty, prio.ToString(NumberFormatInfo.CurrentInfo));
                    infoTable.AddRow(Res.DefaultProperty, scp.IsDefaultProfile ? Res.Yes : Res.No);
                    infoTable.AddRow(Res.DescriptionProperty, scp.Description);
                    configReport.AddTable(infoTable);

                    var roles = scp.AttachedRoles;
                    if (roles.Count > 0)
                    {
                        // The formatted roles label is trimmed of trailing colons so it reads as a
                        // heading rather than a field label.
                        configReport.AddHeading2(string.Format(CultureInfo.CurrentCulture, Res.SmartClientProfileRoles, OemResources.Instance.SmartClient.ClientName).TrimEnd(':'));
                        var rolesBulletCollection = new BulletCollection();

                        foreach (var role in roles)
                        {
                            rolesBulletCollection.Add(new Bullet(role.Name));
                        }

                        configReport.AddBulletCollection(rolesBulletCollection);
                    }

                    // Each returned section becomes a Heading1, even when it has no entries to
                    // tabulate.
                    var smartClientProfileSectionEntries = ClientProfileReportHelper.GetClientProfileReportEntries(scp);

                    foreach (var section in smartClientProfileSectionEntries)
                    {
                        configReport.AddHeading1(section.LocalizedSectionTitle);
                        var entries = section.ClientProfileSettingReportEntries;

                        // Sections whose entry list is null or empty get only their heading, with
                        // no table and no images.
                        if (entries != null && entries.Count > 0)
                        {
                            // GetEntryValue fills this collection while the table is built, so
                            // every picture is emitted after its table with the setting title as
                            // its heading.
                            var images = new Collection<Tuple<string, Image>>(); // All images in the setting is put into this collection before populating the table and then the content is added to report

                            // The first entry alone decides the layout. If it is a separator, a
                            // SectionsTable is built, where separators become sub-sections.
                            // Otherwise a StandardTable is built, which drops separators wherever
                            // they appear.
                            if (entries[0].IsSeparator)
                            {
                                var sectionTable = GetClientProfileSectionsTable(entries, images);
                                configReport.AddTable(sectionTable);
                            }

                            else
                            {
                                var standardTable = GetClientProfileStandardTable(entries, images);
                                configReport.AddTable(standardTable);
                            }

                            if (images.Count > 0)
                            {
                                foreach (var image in images)
                                {
                                    configReport.AddHeading2(image.Item1);
                                    configReport.AddImage(image.Item2);
                                }
                            }
                        }
                    }

                    configReport.AddHeading1(Res.ViewLayouts);
                    // Each layout key becomes the format column. Its values are joined with ", "
                    // into the layout column, for example "1x1, 2x2".
                    var viewLayouts = ClientProfileReportHelper.GetClientProfileReportEnabledViewLayouts(scp, StaticApp.App.VmoClient);
                    var table = new StandardTable();
                    table.SetHeaders(Res.ViewLayoutFormat, Res.ViewLayoutLayout);
                    table.SetColumnWidths(2, 3);

                    foreach (var layout in viewLayouts)
                    {
                        table.AddRow(layout.Key, string.Join(", ", layout.Value));
                    }

                    configReport.AddTable(table);

                    // Progress advances only after a profile's view layout table is written, and
                    // abort is checked after that, so an abort never leaves a profile half
                    // written.
                    progressValue += progressStep;
                    reportProgress(taskState.TaskID, Convert.ToInt32(progressValue, CultureInfo.CurrentCulture));

                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;
                }
            }

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Builds the table used when a settings section starts with a separator. Each separator
        /// opens a named section inside the table. Every other entry adds a row of title with a
        /// colon appended, the value from GetEntryValue, and the locked text.
        /// </summary>
        private static SectionsTable GetClientProfileSectionsTable(IEnumerable<ClientProfileSettingReportEntry> entries, Collection<Tuple<string, Image>> images)
        {
            var clientTable = new SectionsTable();
            clientTable.SetColumnWidths(3, 3, 3, 1);
            // The first three headers are blank strings; only the last column carries the
            // SettingLocked header.
            clientTable.SetHeaders(" ", "  ", "   ", Res.SettingLocked);

            foreach (var entry in entries)
            {
                if (entry.IsSeparator)
                {
                    clientTable.AddSection(entry.LocalizedSettingTitle);
                }

                else
                {
                    // A null Locked shows a dash; otherwise GetBoolString turns the flag into
                    // text.
                    var locked = entry.Locked.HasValue ? GetBoolString(entry.Locked.Value) : Res.Dash;
                    var entryValue = GetEntryValue(entry, images);
                    clientTable.AddRow(entry.LocalizedSettingTitle + ":", entryValue, locked);
                    
                }
            }

            return clientTable;
        }

        /// <summary>
        /// Builds a three-column table with a 4:5:1 width ratio for settings sections that do not
        /// start with a separator. Separator entries are skipped here, so they produce no row.
        /// </summary>
        private static StandardTable GetClientProfileStandardTable(IEnumerable<ClientProfileSettingReportEntry> entries, Collection<Tuple<string, Image>> images)
        {
            var clientTable = new StandardTable();
            clientTable.SetHeaders(" ", "  ", Res.SettingLocked);
            clientTable.SetColumnWidths(4, 5, 1);

            foreach (var entry in entries)
            {
                if (!entry.IsSeparator) // Doesn't support separator as entry
                {
                    var locked = entry.Locked.HasValue ? GetBoolString(entry.Locked.Value) : Res.Dash;
                    var entryValue = GetEntryValue(entry, images);
                    clientTable.AddRow(entry.LocalizedSettingTitle + ":", entryValue, locked);
                }
            }

            return clientTable;
        }

        /// <summary>
        /// Returns the text to show for one setting. Text values are returned unchanged. A
        /// non-empty Base64 picture is decoded into an Image and added to images under the setting
        /// title, and a reference text is returned in its place. An empty picture value gives the
        /// not-selected text, and any other value type gives an empty string.
        /// </summary>
        private static string GetEntryValue(ClientProfileSettingReportEntry entry, Collection<Tuple<string, Image>> images)
        {
            string value;

            if (entry.LocalizedSettingValueType == DisplayTextType.Text)
            {
                value = entry.LocalizedSettingValue;
            }

            else if (entry.LocalizedSettingValueType == DisplayTextType.Base64EncodePicture)
            {
                if (!String.IsNullOrEmpty(entry.LocalizedSettingValue))
                {
                    try
                    {
                        // Image.FromStream needs its source stream to stay open for as long as the
                        // Image is used, so the MemoryStream is handed over and not disposed here.
                        var image = Image.FromStream(new MemoryStream(Convert.FromBase64String(entry.LocalizedSettingValue)));
                        images.Add(new Tuple<string, Image>(entry.LocalizedSettingTitle, image));
                        value = Res.SettingImageReference;
                    }

                    catch (FormatException)
                    {
                        value = Res.SettingImageError;
                    }

                    catch (ArgumentException)
                    {
                        value = Res.SettingImageError;
                    }
                }

                else
                {
                    value = Res.SettingImageNotSelected;
                }
            }

            else
            {
                value = string.Empty; // other value types are not supported
            }

            return value;
        }

        /// <summary>
        /// Writes one subsection for each management client profile, using CreateInfoTabEntry and
        /// CreateProfileTabEntry. With no profiles, no section is added and only 100 is reported.
        /// </summary>
        private static void AddManagementClientProfilesReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            System.Threading.Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport configReport = reportTaskData.Report;

            double progressValue = 0;
            double progressStep = (100.0 / Math.Max(StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.Count, 1));

            if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.Count > 0)
            {
                configReport.AddSection(string.Format(CultureInfo.CurrentCulture, Res.UIProfilesReport, OemResources.Instance.Manager.ApplicationNameShort));
                // The UIElementsTree is built and loaded with the navigation items once, then
                // shared by CreateProfileTabEntry for every profile. The using block disposes it
                // even on the early return after an abort.
                using (UIElementsTree profileTree = new UIElementsTree())
                {
                    profileTree.ImageList = StaticApp.App.ImageList;
                    profileTree.Load(StaticApp.App.NavigationUIItems);
                    int prio = 0;
                    foreach (ManagementClientProfile mcp in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles)
                    {
                        // As with smart client profiles, priority is the 1-based position in
                        // ManagementClientProfiles enumeration order.
                        prio++;
                        configReport.AddSubsection(UIProfileTree.GetProfileName(mcp));
                        CreateInfoTabEntry(configReport, mcp, prio);
                        CreateProfileTabEntry(configReport, mcp, profileTree);
                        
                        progressValue += progressStep;
                        reportProgress(taskState.TaskID, Convert.ToInt32(progressValue, CultureInfo.CurrentCulture));
                        // Returning here exits the using block, which disposes profileTree, and
                        // leaves the result unset as Succeeded.
                        if (CheckAbortAndSetResult(taskState, abortRequested))
                        {
                            return;
                        }
                    }
                }
            }

            // Reached after every profile has been written, or at once when there are none.
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }
    }
}
