/*
 * Builds parts of a configuration report. The helper methods write a camera's motion detection
 * settings into a key/value table, decide from the device type and its PTZ and preset settings
 * which device sections apply, map enum values to resource text, filter a hardware's event
 * settings, and find the audio and metadata devices linked to a device. AddFailoverReport and
 * AddCameraGroupsReport run as report tasks, and each task's TaskData is a ReportTaskData. Each
 * task copies that data's cultures onto the current thread, checks for abort, writes sections into
 * the shared ConfigurationReport and reports progress under the task's ID. It sets Succeeded only
 * if no abort check stopped it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Threading;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Sorting;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using EventDefinition = VideoOS.Common.Integration.Definition.EventDefinition;
namespace VideoOS.Administration.AddIn
{
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.Administration.AddIn.ConfigReports;
    using VideoOS.Administration.AddIn.PlatformAddIn;
    using VideoOS.Administration.AddIn.PlatformAddIn.Environment;

public partial class UserControlConfigReports : FrameworkUserControl
{
    #region Helper methods

    /// <summary>
    /// Adds the device motion info.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="device">The device.</param>
    private static void AddDeviceMotionInfo(ConfigurationReport report, Device device)
    {
        // Writes the Motion heading, then a single table. When detection is disabled, that table
        // holds only the enabled row.
        report.AddHeading1(ConfigReportResources.Motion);

        KeyValueTable table = new KeyValueTable();
        // Every key/value table built in this file passes the same column width arguments, 2 and
        // 3.
        table.SetColumnWidths(2, 3);

        // Motion settings are fetched from the VmoClient repositories by the device's ID rather
        // than read from the Device object. The second argument is passed as true.
        VideoOS.Management.VmoClient.MotionDetection motionDetectionVmo =
                StaticApp.App.VmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.MotionDetection>(device.ID, true);

        table.AddRow(ConfigReportResources.MotionDetectionEnabled, motionDetectionVmo.Enabled ? ConfigReportResources.Yes : ConfigReportResources.No);

        // Every row after the enabled flag describes how detection behaves, so these rows are
        // written only for an enabled detector.
        if (motionDetectionVmo.Enabled)
        {
            #region Hardware acceleration
            // Only Off and Automatic produce a row; any other mode value adds no hardware
            // acceleration row at all.
            switch (motionDetectionVmo.HardwareAccelerationMode)
            {
                case HardwareAccelerationMode.HardwareAccelerationModeType.Off:
                    table.AddRow(ConfigReportResources.HardwareAcceleration, ConfigReportResources.HardwareAccelerationOff);
                    break;
                case HardwareAccelerationMode.HardwareAccelerationModeType.Automatic:
                    table.AddRow(ConfigReportResources.HardwareAcceleration, ConfigReportResources.HardwareAccelerationAutomatic);
                    break;
            }
            #endregion

            #region Sensitivity
            if (motionDetectionVmo.ManualSensitivityEnabled)
            {
                // The stored manual sensitivity is divided by 3 before display, so a stored 300 is
                // shown as 100. The value is formatted with the current thread's number format.
                table.AddRow(ConfigReportResources.Sensitivity, (motionDetectionVmo.ManualSensitivity / 3).ToString(NumberFormatInfo.CurrentInfo));
            }
            else
            {
                table.AddRow(ConfigReportResources.Sensitivity, ConfigReportResources.AutomaticSensitivity);
            }
            #endregion

            // The threshold goes under the MotionProperty label and is formatted with the current
            // culture's number format.
            table.AddRow(ConfigReportResources.MotionProperty, motionDetectionVmo.Threshold.ToString(NumberFormatInfo.CurrentInfo));
            table.AddRow(ConfigReportResources.KeyframesOnlyMPEG, motionDetectionVmo.KeyframesOnly ? ConfigReportResources.Yes : ConfigReportResources.No);
            // ProcessTime is converted to an integer millisecond count and placed into the
            // MillisecondsUnit format string, so the unit text comes from the resource.
            table.AddRow(ConfigReportResources.ProcessImageEveryMsec, string.Format(CultureInfo.CurrentCulture, ConfigReportResources.MillisecondsUnit, ProcessTime.ConvertProcessTimeToInt32(motionDetectionVmo.ProcessTime)));

            #region Detection method
            // Detection methods without a mapping show the dash text returned by
            // GetMotionDetectionMethodDisplayText.
            table.AddRow(ConfigReportResources.DetectionMethod, GetMotionDetectionMethodDisplayText(motionDetectionVmo.DetectionMethod));
            #endregion

            table.AddRow(ConfigReportResources.GenerateSearchData, motionDetectionVmo.GenerateMotionMetadata ? ConfigReportResources.Yes : ConfigReportResources.No);
            table.AddRow(ConfigReportResources.UseExcludeRegions, motionDetectionVmo.UseExcludeRegions ? ConfigReportResources.Yes : ConfigReportResources.No);
            // The grid size row is added only when exclude regions are used; grid sizes without a
            // mapping show as a dash.
            if (motionDetectionVmo.UseExcludeRegions)
            {
                table.AddRow(ConfigReportResources.ExcludeRegionsPattern, GetMotionGridSizeDisplayText(motionDetectionVmo.ExcludeRegions.GridSize));
            }
        }

        // The table is added after all its rows are collected, so it follows the Motion heading in
        // the report.
        report.AddTable(table);
    }

    /// <summary>
    /// Adds the device tab plugin information.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="device">The device.</param>
    private static void AddDeviceTabPluginInformation(ConfigurationReport report, Device device)
    {
        // Wraps the device in a DeviceItem so the platform report helper can add the tab plugin
        // details for it.
        PlatformConfigReport.AddTabPluginInformation(report, new DeviceItem(device));
    }

    /// <summary>
    /// Show if the device has stream info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowStreamInfo(Device device)
    {
        // Stream sections apply to camera device types only.
        return RegisteredDeviceType.IsCamera(device.DeviceType);
    }

    /// <summary>
    /// Show if the device has record info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowRecordInfo(Device device)
    {
        // Record sections follow RegisteredDeviceType's notion of a recording device type, not
        // just cameras.
        return RegisteredDeviceType.IsRecordingDeviceType(device.DeviceType);
    }

    /// <summary>
    /// Show if the device has 360 lens info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool Show360LensInfo(Device device)
    {
        // Only cameras without PTZ enabled get 360 lens details; a PTZ-enabled camera returns
        // false.
        return RegisteredDeviceType.IsCamera(device.DeviceType) && !device.SettingUtilities.IsPtzEnabled ;
    }

    /// <summary>
    /// Show if the device has preset info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowPresetInfo(Device device)
    {
        // The result depends only on the preset setting, not on the device type.
        if (device.SettingUtilities.IsPresetEnabled)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Show if the device has patrolling info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowPatrollingInfo(Device device)
    {
        // Uses the same IsPresetEnabled test as ShowPresetInfo, so the patrolling and preset
        // checks always give the same answer for a device.
        if (device.SettingUtilities.IsPresetEnabled)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Show if the device has client info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowClientInfo(Device device)
    {
        // Client sections apply to cameras only.
        if (RegisteredDeviceType.IsCamera(device.DeviceType))
            return true;

        return false;
    }

    /// <summary>
    /// Show if the device has privacy mask info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowPrivacyMaskInfo(Device device)
    {
        // Requires both a camera and a licensed ExtendedPrivacyMasking feature. Because &&
        // short-circuits, the licence is checked only for cameras.
        return RegisteredDeviceType.IsCamera(device.DeviceType) &&
               StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPrivacyMasking");
    }

    /// <summary>
    /// Show motion info.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool ShowMotionInfo(Device device)
    {
        // Motion sections, filled by AddDeviceMotionInfo, apply to cameras only.
        return RegisteredDeviceType.IsCamera(device.DeviceType);
    }

    /// <summary>
    /// Get the next patrolling index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="arrayList">The array list.</param>
    /// <returns>int.</returns>
    private static int GetNextPatrollingIndex(int index, ArrayList arrayList)
    {
        // Wraps around the list. For 3 items, index 0 gives 1, 1 gives 2 and 2 gives 0. An empty
        // list, or any index at or past the last position, also gives 0.
        if (index < arrayList.Count - 1)
        {
            return (index = index + 1);
        }
        return 0;
    }

    /// <summary>
    /// Gets the name of the preset.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="presetKey">The preset key.</param>
    /// <returns>string.</returns>
    private static string GetPresetName(Device device, string presetKey)
    {
        // Looks up the preset by its key and returns its name. A missing key is handled however
        // the Presets indexer handles it.
        return device.Presets[presetKey].Name;
    }

    /// <summary>
    /// Gets the device preset value.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>bool.</returns>
    private static bool GetDevicePresetValue(Device device)
    {
        // Tells whether the device's presets are stored on the device itself; a device with no
        // preset configuration returns false.
        DevicePresetConfiguration devicePresetConfiguration = device.SettingUtilities.PresetConfiguration;
        if(devicePresetConfiguration == null)
        {
            return false;
        }

        // Internal gives true and Absolute gives false. For Both, the answer comes from the
        // presets below, or false if there are none.
        switch (devicePresetConfiguration.PresetType)
        {
            case PresetType.Both:
                if (device.Presets.Count > 0)
                {
                    // Only the first preset is read, because the loop returns on its first pass;
                    // that preset's IsDevicePreset decides the answer for the whole device when
                    // the preset type is Both.
                    foreach (PtzPreset devicePreset in device.Presets)
                    {
                        return devicePreset.IsDevicePreset;
                    }
                }
                else
                    return false;
                break;
            case PresetType.Internal:
                return true;
            case PresetType.Absolute:
                return false;
        }
        // Reached for any preset type not listed in the switch.
        return false;
    }

    /// <summary>
    /// Gets the position display text.
    /// </summary>
    /// <param name="pos">The position.</param>
    /// <returns>string.</returns>
    private static string GetPositionDisplayText(DevicePosition pos)
    {
        // Maps the mounting position to resource text; any other value is shown as a dash.
        switch (pos)
        {
            case DevicePosition.Ceiling:
                return Properties.ThreeSixtyLensResources.PositionCeiling;
            case DevicePosition.Wall:
                return Properties.ThreeSixtyLensResources.PositionWall;
            case DevicePosition.Ground:
                return Properties.ThreeSixtyLensResources.PositionGround;
            default:
                return "-"; // No translate
        }
    }

    /// <summary>
    /// Find all configured events for a hardware
    /// </summary>
    /// <param name="hardware">The IPHardware object</param>
    /// <returns>DriverSettings which each item contains a set up a specific event</returns>
    private static DriverSettings GetAllConfiguredEventsSettings(IPHardware hardware)
    {
        // Starts empty, so a hardware without matching event sections yields an empty
        // DriverSettings.
        DriverSettings result = new DriverSettings();
        foreach (string sectionName in hardware.EventSettings.GetSectionNames())
        {
            // The anchored pattern accepts only names such as event:12|0, meaning the literal
            // event: followed by digits, a bar, and an index made of digits. Any other name is
            // skipped.
            Match match = Regex.Match(sectionName, @"^(?<EventHwid>event:\d+)\|(?<EventIndex>\d+)$");
            if (match.Success)
            {
                // Every setting of a matching section is copied with its value and type ID under
                // the same section name, so GetConfiguredEventsForHwid can match those names
                // later.
                foreach (string information in hardware.EventSettings.GetSectionSettingNames(sectionName))
                {
                    string value = hardware.EventSettings.Get(sectionName, information);
                    string type = hardware.EventSettings.GetTypeId(sectionName, information);
                    result.CreateOrUpdate(sectionName, information, value, type);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Find the configured events for input hwid
    /// </summary>
    /// <param name="hwid">Filter events by the event source hwid</param>
    /// <param name="events">The available events definition delivered by the driver</param>
    /// <param name="allConfiguredEvents">All configured input and output events on a hardware</param>
    /// <returns>A subset of DriverSettings, only that events are defined by the driver are kept.</returns>
    private static DriverSettings GetConfiguredEventsForHwid(Hwid hwid, EventDefinitionCollection events, DriverSettings allConfiguredEvents)
    {
        // Keeps a section only if its name fits one of the driver's event definitions and its
        // event source setting names the given hwid.
        DriverSettings result = new DriverSettings();
        foreach (EventDefinition evt in events)
        {
            foreach (string sectionName in allConfiguredEvents.GetSectionNames())
            {
                // For a definition hwid of event:12, this matches event:12|0 and event:12|3 but
                // not event:123|0, because the bar must follow the hwid directly.
                if (Regex.Match(sectionName, @"^(" + evt.Hwid.Text + @")\|\d+$").Success)
                {
                    // The setting that holds the event source is found by its type reference ID,
                    // and its name is then used as the key within the section.
                    CapabilityDefinition capDef = evt.Capabilities.FindByTypeReferenceId(TypeReferenceIds.EventSource);
                    // A definition with no event source capability adds nothing. Otherwise the
                    // section is kept only when its source value is exactly equal to hwid.Text,
                    // compared as strings.
                    if (capDef != null && allConfiguredEvents.Get(sectionName, capDef.Name) == hwid.Text)
                    {
                        foreach (string information in allConfiguredEvents.GetSectionSettingNames(sectionName))
                        {
                            string value = allConfiguredEvents.Get(sectionName, information);
                            string type = allConfiguredEvents.GetTypeId(sectionName, information);
                            result.CreateOrUpdate(sectionName, information, value, type);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the related audio in/audio out/metadata devices.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <param name="relatedAudioIn">The related audio in.</param>
    /// <param name="relatedAudioOut">The related audio out.</param>
    /// <param name="relatedMetadata">The related metadata devices.</param>
    private static void GetRelatedDevices(Device device, out string relatedAudioIn, out string relatedAudioOut, out IList<string> relatedMetadata)
    {
        // Outputs start as null and an empty list, and that is what the caller gets for a device
        // with no usable links.
        relatedAudioIn = null;
        relatedAudioOut = null;
        relatedMetadata = new List<string>();
        // Scans every device link in the configuration and uses only those whose source is this
        // device.
        foreach (DeviceLink link in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceLinks)
        {
            if (link.IDDevice == device.ID)
            {
                try
                {
                    // If a linked device cannot be found, ConfigurationItemNotFoundException is
                    // thrown. It is caught below, so that link is skipped and the scan continues.
                    Device linkDevice = StaticApp.App.ServerConfigurationManager.ConfigurationManager.FindDeviceByDeviceId(link.IDDeviceLink);
                    // Only one audio input name and one audio output name are kept, so a later
                    // link of the same type overwrites an earlier one. All metadata names are
                    // collected.
                    if (RegisteredDeviceType.IsAudioInput(linkDevice.DeviceType))
                    {
                        relatedAudioIn = linkDevice.Name;
                        // Moves on to the next link without testing the remaining device types.
                        continue;
                    }
                    if (RegisteredDeviceType.IsAudioOutput(linkDevice.DeviceType))
                    {
                        relatedAudioOut = linkDevice.Name;
                        continue;
                    }
                    if (RegisteredDeviceType.IsMetadata(linkDevice.DeviceType))
                    {
                        relatedMetadata.Add(linkDevice.Name);
                    }
                }
                catch (ConfigurationItemNotFoundException)
                {
                }
            }
        }
    }

    /// <summary>
    /// Gets the motion detection method display text.
    /// </summary>
    /// <param name="method">The method.</param>
    /// <returns>string.</returns>
    private static string GetMotionDetectionMethodDisplayText(Management.Common.DetectionMethod.DetectionMethodType method)
    {
        // Fast, Normal and Optimized have resource texts; any other value returns the dash
        // resource.
        switch (method)
        {
            case Management.Common.DetectionMethod.DetectionMethodType.Fast:
                return ConfigReportResources.MotionDetectionMethodFast;
            case Management.Common.DetectionMethod.DetectionMethodType.Normal:
                return ConfigReportResources.MotionDetectionMethodNormal;
            case Management.Common.DetectionMethod.DetectionMethodType.Optimized:
                return ConfigReportResources.MotionDetectionMethodOptimized;
        }
        return ConfigReportResources.Dash;
    }

    /// <summary>
    /// Gets the motion grid size display text.
    /// </summary>
    /// <param name="gridSize">Size of the grid.</param>
    /// <returns>string.</returns>
    private static string GetMotionGridSizeDisplayText(Management.Common.GridSize.GridSizeType gridSize)
    {
        // Only the four square sizes from 8x8 to 64x64 have texts; any other size returns the dash
        // resource.
        switch (gridSize)
        {
            case Management.Common.GridSize.GridSizeType.Grid8X8:
                return ConfigReportResources.MotionGridSize8x8;
            case Management.Common.GridSize.GridSizeType.Grid16X16:
                return ConfigReportResources.MotionGridSize16x16;
            case Management.Common.GridSize.GridSizeType.Grid32X32:
                return ConfigReportResources.MotionGridSize32x32;
            case Management.Common.GridSize.GridSizeType.Grid64X64:
                return ConfigReportResources.MotionGridSize64x64;
        }
        return ConfigReportResources.Dash;
    }
    #endregion

    #region Report methods
    /// <summary>
    /// Add failover report
    /// </summary>
    /// <param name="taskState">Given the TaskState data.</param>
    /// <param name="reportProgress">Report progress.</param>
    /// <param name="abortRequested">Abort requested.</param>
    private static void AddFailoverReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
    {
        // The task data must be a ReportTaskData; the cast throws for any other type.
        ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
        // Applies the requested UI culture and culture to this worker thread, so resource strings
        // and number formats in the report follow the report's language instead of the thread
        // defaults.
        Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
        Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;

        ConfigurationReport report = reportTaskData.Report;
        // This check runs before anything is written, so an abort here leaves the report without a
        // failover section.
        if(CheckAbortAndSetResult(taskState, abortRequested))
        {
            return;
        }
        reportProgress(taskState.TaskID, 0);
        report.AddSection(ConfigReportResources.FailoverGroupReport);

        bool hasData = false;
        IComparer<string> alphanumericComparatorFast = new AlphanumericComparatorFast();

        // The collection is refreshed before it is read. Deleted groups are dropped and the rest
        // are sorted by name with the alphanumeric comparer.
        StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups.Refresh(true);
        IEnumerable<FailoverServerGroup> failoverServerGroups =
            StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups
                      .Where(f => !f.IsDeleted).OrderBy(fsg => fsg.Name, alphanumericComparatorFast);

        StaticApp.App.VmoClient.ManagementServer.FailoverServers.Refresh(true);
        // Enabled, undeleted servers are split by HotStandbyRecorderId. A non-empty ID puts a
        // server in the hot standby list and an empty one puts it in the root level list, so no
        // server appears in both. These queries are deferred, so every Count() and foreach
        // enumerates them again.
        IEnumerable<FailoverServer> hotStandbyFailoverServers =
            StaticApp.App.VmoClient.ManagementServer.FailoverServers
                      .Where(f => f.Enabled && !f.IsDeleted && f.HotStandbyRecorderId != Guid.Empty).OrderBy(f => f.Name, alphanumericComparatorFast);
        IEnumerable<FailoverServer> rootLevelFailoverServers =
            StaticApp.App.VmoClient.ManagementServer.FailoverServers
                      .Where(f => f.Enabled && !f.IsDeleted && f.HotStandbyRecorderId == Guid.Empty).OrderBy(f => f.Name, alphanumericComparatorFast);

        // Adds each listed group's unfiltered FailoverServers count to the sizes of both server
        // lists. For example, groups holding 3 and 2 servers, plus 1 hot standby and 4 root level
        // servers, give 10 steps.
        int totalStepsCount = failoverServerGroups.Sum(fsg => fsg.FailoverServers.Count) + hotStandbyFailoverServers.Count() + rootLevelFailoverServers.Count();

        // Built with 1 and the step count. Each finished server passes 0 and the running counter
        // to CalculatePercentProgress.
        ProgressCalculator prc = new ProgressCalculator(1, totalStepsCount);
        int counter = 0;
        foreach (FailoverServerGroup failoverServerGroup in failoverServerGroups)
        {
            // A group counts as data even if it has no enabled servers, so the GroupsNotDefined
            // text is then not written.
            hasData = true;

            IEnumerable<FailoverServer> failoverServers = failoverServerGroup.FailoverServers.Where(f => f.Enabled && !f.IsDeleted);

            report.AddSubsection(failoverServerGroup.Name);
            // A group without enabled servers gets only the FailoverServersNotDefined text, with
            // no info table and no sequence, and it adds no progress steps.
            if(failoverServers.Count() > 0)
            { 
                AddFailoverGroupInfo(report, failoverServerGroup);

                // The sequence lists servers in Position order, while the detail sections below
                // follow name order.
                AddFailoverSequence(report, failoverServers);

                foreach (FailoverServer failoverServer in failoverServers.OrderBy(f => f.Name, alphanumericComparatorFast))
                {
                    AddFailoverServer(failoverServer, report);

                    // Abort is checked after each server so the report can stop between servers.
                    // Returning here skips the final progress update and the Succeeded status.
                    if(CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    // One counter runs across the group, hot standby and root level loops, so
                    // progress keeps rising through all three.
                    reportProgress(taskState.TaskID, prc.CalculatePercentProgress(0, ++counter));
                }
            }
            else
                report.AddText(ConfigReportResources.FailoverServersNotDefined);
        }
        // Hot standby servers get their own subsection after all groups.
        if (hotStandbyFailoverServers.Count() > 0)
        {
            hasData = true;
            report.AddSubsection(ConfigReportResources.FailoverHotStandbyServers);
            foreach (FailoverServer failoverServer in hotStandbyFailoverServers)
            {
                AddFailoverServer(failoverServer, report);

                if (CheckAbortAndSetResult(taskState, abortRequested))
                {
                    return;
                }

                reportProgress(taskState.TaskID, prc.CalculatePercentProgress(0, ++counter));
            }
        }
        // Enabled servers with no hot standby recorder are listed last, under the root level
        // subsection.
        if (rootLevelFailoverServers.Count() > 0)
        {
            hasData = true;
            report.AddSubsection(ConfigReportResources.RootLevel);
            foreach (FailoverServer failoverServer in rootLevelFailoverServers)
            {
                AddFailoverServer(failoverServer, report);

                if (CheckAbortAndSetResult(taskState, abortRequested))
                {
                    return;
                }

                reportProgress(taskState.TaskID, prc.CalculatePercentProgress(0, ++counter));
            }
        }
        // True only when there are no undeleted groups and both server lists are empty.
        if(!hasData)
            report.AddText(ConfigReportResources.GroupsNotDefined);

        // Progress is set to 100 at the end, however many steps were reported along the way.
        reportProgress(taskState.TaskID, 100);
        taskState.ResultStatus = TaskResultStatus.Succeeded;
    }

    /// <summary>
    /// Adds the failover group info.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="failoverServerGroup">The failover server group.</param>
    private static void AddFailoverGroupInfo(ConfigurationReport report, FailoverServerGroup failoverServerGroup)
    {
        // Writes the group's name and description in a table under an Info heading.
        report.AddHeading1(ConfigReportResources.Info);
        KeyValueTable table = new KeyValueTable();
        table.SetColumnWidths(2, 3);
        table.AddRow(ConfigReportResources.NameProperty, failoverServerGroup.Name);
        table.AddRow(ConfigReportResources.DescriptionProperty, failoverServerGroup.Description);
        report.AddTable(table);
    }

    /// <summary>
    /// Adds the failover sequence.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="failoverServers">The failover servers.</param>
    private static void AddFailoverSequence(ConfigurationReport report, IEnumerable<FailoverServer> failoverServers)
    {
        // Servers are written as bullets in ascending Position order.
        report.AddHeading1(ConfigReportResources.FailoverSequence);
        BulletCollection bulletCollection = new BulletCollection();
        foreach (FailoverServer failoverServer in failoverServers.OrderBy(f => f.Position))
        {
            bulletCollection.Add(new VideoOS.Common.Controls.Reporting.Bullet(failoverServer.Name));
        }
        report.AddBulletCollection(bulletCollection);
    }

    /// <summary>
    /// Adds the failover server.
    /// </summary>
    /// <param name="failoverServer">The failover server.</param>
    /// <param name="report">The report.</param>
    private static void AddFailoverServer(FailoverServer failoverServer, ConfigurationReport report)
    {
        // Each server gets its own heading, with Info, network and Multicast subheadings below it.
        report.AddHeading1(failoverServer.Name);
        report.AddHeading2(ConfigReportResources.Info);
        KeyValueTable table = new KeyValueTable();
        table.SetColumnWidths(2, 3);
        table.AddRow(ConfigReportResources.NameProperty, failoverServer.Name);
        // The hot standby recorder row appears only when the server names a recorder and that
        // recorder is found among the refreshed recording servers; otherwise no row is added.
        if (failoverServer.HotStandbyRecorderId != Guid.Empty)
        {
            StaticApp.App.VmoClient.ManagementServer.RecordingServers.Refresh(false);
            // SingleOrDefault gives null when no recorder has this ID and throws when more than
            // one does.
            RecordingServer recServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers.SingleOrDefault(rs => rs.Id == failoverServer.HotStandbyRecorderId);
            if (recServer != null)
            {
                table.AddRow(ConfigReportResources.HotStandbyRecorderProperty, recServer.Name);
            }
        }
        table.AddRow(ConfigReportResources.DescriptionProperty, failoverServer.Description);
        table.AddRow(ConfigReportResources.HostNameProperty, failoverServer.HostName);
        table.AddRow(ConfigReportResources.RecorderInfoLocalWebAddress, failoverServer.WebServerUri.AbsoluteUri);
        // When no web address is configured, the row is written with an empty value.
        table.AddRow(ConfigReportResources.RecorderInfoWebAddress, failoverServer.WebServerUriConfiguration?.AbsoluteUri ?? string.Empty);
        table.AddRow(ConfigReportResources.UDPPort, failoverServer.UdpPort.ToString(NumberFormatInfo.CurrentInfo));
        table.AddRow(ConfigReportResources.DatabaseLocation, failoverServer.DatabasePath);
        table.AddRow(ConfigReportResources.EnabledProperty, failoverServer.Enabled ? ConfigReportResources.Yes : ConfigReportResources.No);
        report.AddTable(table);

        // Public access settings are written by the shared network information helper.
        AddNetworkInformationSection(report,
                                     failoverServer.PublicAccessEnabled,
                                     failoverServer.PublicWebServerHostName,
                                     failoverServer.PublicWebServerPort);

        report.AddHeading2(ConfigReportResources.Multicast);
        table = new KeyValueTable();
        table.SetColumnWidths(2, 3);
        // The multicast source address is read from the recording server service that the failover
        // server refers to through RecordingServerServiceId.
        RecordingServerServiceConfigurable recordingServerService = StaticApp.App.ServerConfigurationManager.ConfigurationManager.RecordingServerServiceConfigurable[failoverServer.RecordingServerServiceId];
        table.AddRow(ConfigReportResources.SourceIPAddress, recordingServerService.MulticastServerAddress);
        report.AddTable(table);
    }

    /// <summary>
    /// Add camera groups report
    /// </summary>
    /// <param name="taskState">Given the TaskState data.</param>
    /// <param name="reportProgress">Report progress.</param>
    /// <param name="abortRequested">Abort requested.</param>
    private static void AddCameraGroupsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
    {
        // Same task setup as the failover report: cast the task data, then apply its cultures to
        // this thread.
        ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
        Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
        Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;

        ConfigurationReport report = reportTaskData.Report;
        if (CheckAbortAndSetResult(taskState, abortRequested))
        {
            return;
        }
        reportProgress(taskState.TaskID, 0);
        List<DeviceGroup> list = new List<DeviceGroup>();

        report.AddSection(ConfigReportResources.CameraGroupsReport);
        // Only user-controlled device groups are passed to AddDeviceGroupToList, together with the
        // camera device type string and the list to fill.
        foreach (DeviceGroup deviceGroup in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
        {
            if (deviceGroup.IsUserControlled)
            {
                AddDeviceGroupToList(deviceGroup, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Camera), list);
            }
        }

        // Groups are ordered by the text GetPath returns for each one, compared with the
        // alphanumeric comparer.
        Comparison<DeviceGroup> compareByPath = delegate(DeviceGroup dg1, DeviceGroup dg2)
        {
            return AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2));
        };
        list.Sort(compareByPath);
        if (list.Count > 0)
        {
            int counter = 0;
            // There is one progress step per collected group, and this calculator takes only the
            // group count.
            ProgressCalculator prc = new ProgressCalculator(list.Count);

            foreach (DeviceGroup deviceGroup2 in list)
            {
                AddDeviceGroup(report, deviceGroup2);

                // Abort is checked after each group; returning here leaves the task without the
                // Succeeded status.
                if (CheckAbortAndSetResult(taskState, abortRequested))
                {
                    return;
                }

                reportProgress(taskState.TaskID, prc.CalculatePercentProgress(++counter));
            }
        }
        else
        {
            // When no groups were collected, the report gets the GroupsNotDefined text instead.
            report.AddText(ConfigReportResources.GroupsNotDefined);
        }
        reportProgress(taskState.TaskID, 100);
        taskState.ResultStatus = TaskResultStatus.Succeeded;
    }
    #endregion  

}
}
