/*
 * Builds the hardware part of a configuration report, plus a helper for a recorder's storage
 * section. AddHardwareReport runs as a background task. It takes the report and cultures from the
 * task data and walks enabled recorders and their enabled hardware in sorted order. For each
 * hardware it calls the Add helpers in a fixed sequence, checking for abort between them and
 * reporting progress. The helpers only append headings, text and tables to the shared
 * ConfigurationReport, so the order of calls is the order of content in the report. Values come
 * from the loaded configuration, the VMO repositories and the hardware definition's capabilities,
 * and feature licensing decides which optional rows appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;

using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Administration.AddIn.PlatformAddIn.Environment;
using VideoOS.Administration.Controls;
using VideoOS.Administration.Controls.PropertyGrid;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Threading;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities;
using VideoOS.Utilities.Collections;
using VideoOS.Utilities.Formatting;
using VideoOS.Utilities.Sorting;
using VideoOS.Utilities.Windows;
using VideoOS.Platform;
using Device = VideoOS.Common.Integration.Configuration.Device;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlConfigReports : VideoOS.Administration.Client.FrameworkUserControl
    {

        /// <summary>
        /// Appends a Storage heading and a one-row table for the shutdown-on-storage-failure flag.
        /// Then, for each recording storage, it adds a settings table followed by either an archive
        /// table or a not-defined text. The storages come from the RecordingServer fetched from the
        /// VMO repositories by the recorder's ID.
        /// </summary>
        private static void AddStorageInformationSection(ConfigurationReport report, Recorder recorder)
        {
            report.AddHeading1(ConfigReportResources.Storage);

            KeyValueTable keyValueTable = null;

            keyValueTable = new KeyValueTable();
            keyValueTable.SetColumnWidths(2, 3);
            keyValueTable.AddRow(ConfigReportResources.ShutdownOnStorageOffline, recorder.ServiceConfiguration.ShutdownOnStorageFailure ? ConfigReportResources.Yes : ConfigReportResources.No);

            report.AddTable(keyValueTable);

            RecordingServer recordingServer = StaticApp.App.VmoClient.Repositories.GetObjectById<RecordingServer>(recorder.ID, false);

            foreach (RecordingStorage recordingStorage in recordingServer.RecordingStorages)
            {
                keyValueTable = new KeyValueTable();
                keyValueTable.SetColumnWidths(2, 3);
                keyValueTable.AddRow(ConfigReportResources.StorageName, recordingStorage.Name);
                // The count is the length of the array returned by GetDevicesUsingStorage, so a
                // storage that no device uses shows 0.
                int numberOfDevicesUsingStorage = recordingStorage.GetDevicesUsingStorage().Length;
                keyValueTable.AddRow(ConfigReportResources.DeviceCount, numberOfDevicesUsingStorage.ToString(NumberFormatInfo.CurrentInfo));
                keyValueTable.AddRow(ConfigReportResources.IsDefaultStorage, recordingStorage.IsDefault ? ConfigReportResources.Yes : ConfigReportResources.No);
                keyValueTable.AddRow(ConfigReportResources.Path, recordingStorage.Path);
                
                // RetainMinutes is passed with TimeUnit.Minutes so the formatter treats the raw
                // number as minutes.
                keyValueTable.AddRow(ConfigReportResources.RetentionTime, StringFormatting.FormatTimeSpanString(recordingStorage.RetainMinutes, TimeUnit.Minutes));

                // MaxSize is scaled by 1024 twice to get bytes, e.g. 500 becomes 524,288,000. The
                // L suffix makes the multiplication 64-bit, so large sizes do not overflow int
                // arithmetic.
                long realMaxSize = recordingStorage.MaxSize * 1024L * 1024L;
                keyValueTable.AddRow(ConfigReportResources.MaximumSize, StringFormatting.FormatByteSizeString(realMaxSize));
                // The signing and encryption rows appear only when the matching feature is
                // licensed; otherwise the row is left out rather than shown as No.
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingStorageSigning"))
                {
                    keyValueTable.AddRow(ConfigReportResources.Signing, recordingStorage.Signing ? ConfigReportResources.Yes : ConfigReportResources.No);
                }
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingStorageEncryption"))
                {
                    keyValueTable.AddRow(ConfigReportResources.Encryption, GetEncryptionDisplayString(recordingStorage.Encryption));
                }

                report.AddTable(keyValueTable);

                // One ScheduleControl is reused to turn each archive schedule into a text
                // description, and it is disposed once this recording storage is done.
                using (ScheduleControl scheduleControl = new ScheduleControl())
                {
                    KeyValueSectionsTable keyValueSectionsTable = new KeyValueSectionsTable();
                    keyValueSectionsTable.SetColumnWidths(2, 3, 3);

                    // Archives are copied into a list so they can be sorted by RetainMinutes
                    // ascending, shortest retention first; e.g. 1440 is listed before 10080.
                    List<ArchiveStorage> archiveStorages = new List<ArchiveStorage>();

                    foreach (ArchiveStorage archiveStorage in recordingStorage.ArchiveStorages)
                    {
                        archiveStorages.Add(archiveStorage);
                    }
                    archiveStorages.Sort(delegate (ArchiveStorage x, ArchiveStorage y) { return x.RetainMinutes.CompareTo(y.RetainMinutes); });

                    foreach (ArchiveStorage archiveStorage in archiveStorages)
                    {
                        keyValueSectionsTable.AddSection(archiveStorage.Name);
                        keyValueSectionsTable.AddRow(ConfigReportResources.NameProperty, archiveStorage.Name);
                        keyValueSectionsTable.AddRow(ConfigReportResources.Path, archiveStorage.Path);

                        keyValueSectionsTable.AddRow(ConfigReportResources.RetentionTime, StringFormatting.FormatTimeSpanString(archiveStorage.RetainMinutes, TimeUnit.Minutes));

                        // Reuses realMaxSize with the same megabyte-to-byte scaling as the
                        // recording storage row.
                        realMaxSize = archiveStorage.MaxSize * 1024L * 1024L;
                        keyValueSectionsTable.AddRow(ConfigReportResources.MaximumSize, StringFormatting.FormatByteSizeString(realMaxSize));

                        // LoadData must run before Description is read, because the description
                        // reflects whichever schedule was loaded last.
                        scheduleControl.LoadData(ScheduleData.FromManagementCommonSchedule(archiveStorage.ArchiveSchedule));

                        keyValueSectionsTable.AddRow(ConfigReportResources.Schedule, scheduleControl.Description.Trim());

                        if (StaticApp.App.FeatureManager.IsFeatureLicensed("ArchiveReducedFrameRate"))
                        {
                            // When reduction is enabled, the row reads Enabled, a dash and the
                            // target rate put into the FramesPerSecondUnit format; otherwise it
                            // reads just Disabled.
                            string onOrOffSetting = archiveStorage.FramerateReductionEnabled
                                ? ConfigReportResources.Enabled + " - " + string.Format(CultureInfo.CurrentCulture, ConfigReportResources.FramesPerSecondUnit, archiveStorage.TargetFramerate)
                                : ConfigReportResources.Disabled;

                            keyValueSectionsTable.AddRow(ConfigReportResources.ReduceFramerate, onOrOffSetting);
                        }
                    }
                    // Every archive adds rows, so RowCount stays zero only when the storage has no
                    // archives, and then the not-defined text replaces the empty table.
                    if (keyValueSectionsTable.RowCount > 0)
                    {
                        report.AddTable(keyValueSectionsTable);
                    }
                    else
                    {
                        report.AddText(ConfigReportResources.ArchiveStoragesNotDefined);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the management server's failover groups in order; Guid.CompareTo returns 0 only
        /// for equal IDs. When no group matches, a dash is returned instead of null.
        /// </summary>
        private static string FindFailoverGroupName(Guid groupId)
        {
            foreach (FailoverServerGroup fo in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
            {
                if (groupId.CompareTo(fo.Id) == 0)
                {
                    return fo.Name;
                }
            }            
            return ConfigReportResources.Dash;
        }

        /// <summary>
        /// Maps the three known encryption methods to their resource strings; any other enum value
        /// falls through to a dash.
        /// </summary>
        private static string GetEncryptionDisplayString(StorageEncryptionMethod encryptionMethod)
        {
            switch (encryptionMethod)
            {
                case StorageEncryptionMethod.None:
                    return ConfigReportResources.EncryptionMethodNone;
                case StorageEncryptionMethod.Light:
                    return ConfigReportResources.EncryptionMethodLight;
                case StorageEncryptionMethod.Strong:
                    return ConfigReportResources.EncryptionMethodStrong;
            }

            return ConfigReportResources.Dash;
        }

        /// <summary>
        /// Task body for the hardware report. It first sets this worker thread's UI culture and
        /// culture from the task data, so resource lookups and number and date formatting follow
        /// them. Each early return after CheckAbortAndSetResult leaves ResultStatus to that helper;
        /// only a full run sets Succeeded here.
        /// </summary>
        private static void AddHardwareReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData taskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;

            ConfigurationReport report = taskData.Report;

            // Only enabled recorders are collected, as pairs of ID and DisplaySortKey, and then
            // sorted with AlphanumericComparatorFast on the sort key.
            List<Tuple<Guid, string>> recorders = new List<Tuple<Guid, string>>();
            foreach (Recorder recorder in StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders.Values)
            {
                if (recorder.Enabled == false)
                    continue;
                recorders.Add(new Tuple<Guid, string>(recorder.ID, recorder.DisplaySortKey));
            }
            recorders.Sort(delegate (Tuple<Guid, string> x, Tuple<Guid, string> y) { return AlphanumericComparatorFast.CompareStrings(x.Item2, y.Item2); });

            // Progress is measured in recorders; each recorder's share is then split by its
            // hardware count in ProgressCalculator.
            int totalProgressCount = recorders.Count;

            if (CheckAbortAndSetResult(taskState, abortRequested))
            {
                return;
            }
            reportProgress(taskState.TaskID, 0);

            report.AddSection(ConfigReportResources.HardwareReportSectionText);

            bool hasAnyHardware = false;
            int recorderProgress = 0;
            bool showPluginProgress = true;
            foreach (Tuple<Guid, string> recorderIdAndSortKey in recorders)
            {
                // showPluginProgress is true only on the first pass, so from the second recorder
                // on a new temporary configuration manager is created before that recorder is
                // read.
                if (showPluginProgress == false)
                {
                    StaticApp.App.ServerConfigurationManager.CreateNewTemporaryConfigurationManager();
                }
                showPluginProgress = false;

                // The recorder is looked up again by ID from the current ConfigurationManager
                // after that call, rather than reusing the objects gathered above.
                Recorder recorder = StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders[recorderIdAndSortKey.Item1];
                // Devices are loaded here, before Hardware is enumerated.
                recorder.EnsureDevicesLoaded();

                List<IPHardware> allEnabledHardware = new List<IPHardware>();
                foreach (IPHardware hardware in recorder.Hardware)
                {
                    if (!hardware.Enabled)
                        continue;
                    allEnabledHardware.Add(hardware);
                }
                // Enabled hardware is sorted by DisplaySortKey with the same comparator as the
                // recorders, so report order is recorder order first, then hardware order.
                allEnabledHardware.Sort(delegate (IPHardware x, IPHardware y) { return AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey); });

                int hardwareProgress = 0;
                // Built per recorder from the recorder total and this recorder's hardware count.
                // It is then given the index of the current recorder and the number of hardware
                // items finished.
                ProgressCalculator progressCalculator = new ProgressCalculator(totalProgressCount, allEnabledHardware.Count);
                foreach (IPHardware hardware in allEnabledHardware)
                {
                    // Set as soon as any enabled hardware is found, so the not-defined text below
                    // appears only when no enabled recorder has enabled hardware.
                    hasAnyHardware = true;
                    // The subsection heading is added before the first abort check, so an abort at
                    // that point leaves a heading with nothing after it.
                    report.AddSubsection(hardware.Name);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    AddHardwareInfoSection(report, recorder, hardware);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    AddHardwareDeviceListInformation(report, hardware);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    AddHardwareSettigsInformation(report, hardware);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    // ICP events are added only for hardware flagged IsIcpOrDrarivelDriver; the
                    // abort check after it runs either way.
                    if (hardware.IsIcpOrDrarivelDriver)
                    {
                        AddICPEventsToHardwareReport(report, hardware);
                    }
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    AddHardwareRemoteRetrievalSection(report, hardware);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    AddHarwarePtzInformation(report, hardware);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    AddHardwareTabPluginInformation(report, hardware);
                    if (CheckAbortAndSetResult(taskState, abortRequested))
                    {
                        return;
                    }

                    // The pre-increment counts the hardware just finished before the percentage is
                    // computed.
                    reportProgress(taskState.TaskID, progressCalculator.CalculatePercentProgress(recorderProgress, ++hardwareProgress));
                }

                // Advanced after every recorder, including those with no enabled hardware, so the
                // index passed to ProgressCalculator matches the recorder's place in the sorted
                // list.
                recorderProgress++;
            }

            if (!hasAnyHardware)
            {
                report.AddText(ConfigReportResources.HardwareNotDefined);
            }

            // No progress is reported for recorders without enabled hardware, so 100 is sent
            // explicitly to close the task at full progress.
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        private static void AddHardwareRemoteRetrievalSection(ConfigurationReport report, IPHardware hw)
        {
            // Edge retrieval settings are only shown for interconnected or DRARIVEL-driver hardware,
            // and only when edge storage is licensed.
            if (hw.IsIcpOrDrarivelDriver && StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
            {
                KeyValueTable table = CreateEdgeStorageSettingsTable(hw.EdgeSettings);
                report.AddHeading1(ConfigReportResources.InterconnectedProductEdgeSettings);
                report.AddTable(table);
            }
        }

        /// <summary>
        /// Builds the Info table with name, description, recorder, model, firmware, serial or
        /// license code, driver, address, and MAC or remote system ID. Each capability lookup is
        /// wrapped so that a failure shows '?' instead of ending the report.
        /// </summary>
        private static void AddHardwareInfoSection(ConfigurationReport report, Recorder recorder, IPHardware hw)
        {
            report.AddHeading1(ConfigReportResources.Info);

            KeyValueTable infoTable = new KeyValueTable();
            infoTable.SetColumnWidths(2, 3);
            infoTable.AddRow(ConfigReportResources.NameProperty, hw.Name);
            infoTable.AddRow(ConfigReportResources.DescriptionProperty, hw.Description);
            infoTable.AddRow(ConfigReportResources.RecorderName, recorder.Name);

            string model = "?";

            try
            {
                // Interconnected products take their model from the ProductName capability; other
                // hardware uses ProductId.
                Guid modelCapability = hw.IsInterconnectedProduct ? TypeReferenceIds.ProductName : TypeReferenceIds.ProductId;
                // Any exception here is swallowed, and model keeps its '?' default.
                model = DisplayHardwareInfoString(DefinitionUtility.GetCapabilityDisplayValue(hw.Definition, hw.Settings, modelCapability));
            }
            catch
            {
                // Ignore
            }

            infoTable.AddRow(ConfigReportResources.HardwareModel, model);

            string firmwareVersion;
            try
            {
                firmwareVersion = DefinitionUtility.GetCapabilityDisplayValue(hw.Definition, hw.Settings, TypeReferenceIds.FirmwareVersion);
                firmwareVersion = DisplayHardwareInfoString(firmwareVersion);
            }
            catch
            {
                firmwareVersion = "?";
            }

            infoTable.AddRow(ConfigReportResources.FirmwareVersion, firmwareVersion);

            string serialNumber;
            try
            {
                serialNumber = DefinitionUtility.GetCapabilityDisplayValue(hw.Definition, hw.Settings, TypeReferenceIds.SerialNumber);
                serialNumber = DisplayHardwareInfoString(serialNumber);
            }
            catch
            {
                serialNumber = "?";
            }

            // The same SerialNumber capability value is labelled as a license code for
            // interconnected products and as a serial number otherwise.
            string serialNumberString = hw.IsInterconnectedProduct ? ConfigReportResources.InterconnectedProductLicenseCode : ConfigReportResources.SerialNumber;
            infoTable.AddRow(serialNumberString, serialNumber);

            // Only VmoException is caught and logged. driverName stays '?' in that case or when
            // GetActiveDriver returns null, and any other exception propagates out of the report
            // task.
            string driverName = "?";
            try
            {
                VmoRepositories repositories = StaticApp.App.VmoClient.Repositories;
                VideoOS.Management.VmoClient.Hardware serverHardware = repositories.GetObjectById<VideoOS.Management.VmoClient.Hardware>(hw.ID, false);
                HardwareDriver driver = serverHardware.GetActiveDriver();
                if (driver != null)
                    driverName = driver.Name;
            }
            catch (VmoException exception)
            {
                App.Logger.LogWarning("Failed to find driver for hardware. Recorder: {0}; Driver: {1}; Hardware: {2} ({3}); Exception: {4}", hw.IDRecorder, hw.IDHardwareDriver, hw.ID, hw.Name, exception);
            }

            infoTable.AddRow(ConfigReportResources.HardwareDriver, driverName);
            infoTable.AddRow(ConfigReportResources.HardwareAddress, hw.Uri.AbsoluteUri);

            string macAddress = null;
            try
            {
                macAddress = DefinitionUtility.GetCapabilityDisplayValue(hw.Definition, hw.Settings, TypeReferenceIds.MacAddress);
                // Reformatting applies only to non-interconnected hardware with a value.
                // Interconnected products keep the value as read, and a null value stays null.
                if (macAddress != null && !hw.IsInterconnectedProduct)
                {
                    // Matches six pairs of hex digits, each optionally followed by ':' or '-',
                    // anywhere in the string and ignoring case. For example, '00-1A-2B-3C-4D-5E'
                    // and '001A2B3C4D5E' both become '00:1A:2B:3C:4D:5E', with letter case kept as
                    // found. If there is no match, the raw value is used.
                    Match match = Regex.Match(macAddress, @"(?<a>[0-9a-f]{2})[:-]?(?<b>[0-9a-f]{2})[:-]?(?<c>[0-9a-f]{2})[:-]?(?<d>[0-9a-f]{2})[:-]?(?<e>[0-9a-f]{2})[:-]?(?<f>[0-9a-f]{2})[:-]?", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        // Format it as <00:00:00:00:00:00>
                        macAddress = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}:{4}:{5}",
                            match.Groups["a"], match.Groups["b"], match.Groups["c"],
                            match.Groups["d"], match.Groups["e"], match.Groups["f"]);
                    }
                }
            }
            catch
            {
                macAddress = "?";
            }

            string macAddressStringKey = ConfigReportResources.MACAddress;
            // For interconnected products the row label comes from UserControlHardwareInfo's
            // resources. A missing string throws InvalidOperationException, which is not caught
            // here and ends the report task.
            if (hw.IsInterconnectedProduct)
            {
                // The resource string for "Remote system ID" exists in the Configuration app, not in the ConfigReports ones
                ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlHardwareInfo));
                macAddressStringKey = resources.GetString("lblICPID.Text");
                if (macAddressStringKey == null)
                    throw new InvalidOperationException("Resource string 'Remote system ID' was not found!");
            }
            infoTable.AddRow(macAddressStringKey, DisplayHardwareInfoString(macAddress));
            report.AddTable(infoTable);
        }

        /// <summary>
        /// Lists every device of the hardware, enabled or not, sorted with DeviceComparer, as rows
        /// of name and enabled flag. The table is added even when the hardware has no devices.
        /// </summary>
        private static void AddHardwareDeviceListInformation(ConfigurationReport report, IPHardware hw)
        {
            report.AddHeading1(ConfigReportResources.DeviceList);

            List<Device> devices = new List<Device>();
            devices.AddRange(hw.Devices);
            devices.Sort(new DeviceComparer());

            StandardTable deviceTable = new StandardTable();
            deviceTable.SetColumnWidths(1, 1);
            deviceTable.SetHeaders(ConfigReportResources.NameHeader, ConfigReportResources.Enabled);

            foreach (Device device in devices)
            {
                deviceTable.AddRow(new string[] { device.Name, GetBoolString(device.Enabled) });
            }
            report.AddTable(deviceTable);
        }

        /// <summary>
        /// Turns the hardware's property bag into name/value rows sorted by display name with
        /// SortedList's default string comparer. SortedList.Add throws ArgumentException if two
        /// properties share a display name. The Settings heading and table are added only when at
        /// least one row exists.
        /// </summary>
        private static void AddHardwareSettigsInformation(ConfigurationReport report, IPHardware hw)
        {
            KeyValueTable settingsTable = new KeyValueTable();
            settingsTable.SetColumnWidths(2, 3);

            ReportPropertyBag hardwareSettingsProperies = CreateHardwarePropertyBag(hw);
            
            SortedList<string,string> sortedValues = new SortedList<string,string>();

            foreach (PropertySpec spec in hardwareSettingsProperies.Properties)
            {
                sortedValues.Add(spec.DisplayName, hardwareSettingsProperies.GetPropertyValue(spec));                
            }

            foreach (string key in sortedValues.Keys)
            {
                // A colon is appended to each display name to form the row label.
                settingsTable.AddRow(key+":", sortedValues[key]);
            }

            if (settingsTable.RowCount > 0)
            {
                report.AddHeading1(ConfigReportResources.Settings);
                report.AddTable(settingsTable);
            }
        }

        /// <summary>
        /// Adds a PTZ section only when the hardware definition reports a PTZ-enabled video server.
        /// A device gets a section only if its PTZ settings define the enabled flag as bool and the
        /// COM port and protocol as int, plus the device ID as int when UsePtzDeviceId applies;
        /// other devices are skipped silently. The table is added even if every device was skipped.
        /// </summary>
        private static void AddHarwarePtzInformation(ConfigurationReport report, IPHardware hw)
        {
            if (ShowHwPTZInfo(hw))
            {
                report.AddHeading1(ConfigReportResources.PTZ);

                KeyValueSectionsTable keyValueSectionsTable = new KeyValueSectionsTable();
                keyValueSectionsTable.SetColumnWidths(1, 1, 2);

                foreach (Device device in hw.Devices)
                {
                    if (device.Definition.PtzSettings == null)
                        continue;

                    CapabilityDefinition ptzEnabledDef = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzEnabled);
                    if (ptzEnabledDef == null || ptzEnabledDef.TypeDefinition.ActiveDataType != datatype.@bool)
                        continue;

                    CapabilityDefinition ptzDeviceIdDef = null;
                    // Evaluated for each device, though it depends only on the hardware.
                    bool usePtzDeviceId = UsePtzDeviceId(hw);
                    if (usePtzDeviceId)
                    {
                        ptzDeviceIdDef = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzDeviceId);
                        if (ptzDeviceIdDef == null || ptzDeviceIdDef.TypeDefinition.ActiveDataType != datatype.@int)
                            continue;
                    }
                    
                    CapabilityDefinition comPortDef = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzComPort);
                    if (comPortDef == null || comPortDef.TypeDefinition.ActiveDataType != datatype.@int)
                        continue;

                    CapabilityDefinition protocolDef = device.Definition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);
                    if (protocolDef == null || protocolDef.TypeDefinition.ActiveDataType != datatype.@int)
                        continue;

                    keyValueSectionsTable.AddSection(device.Name);
                    // Settings are read by the PTZ settings' hwid text and the capability name.
                    // Convert.ToBoolean with the invariant culture parses 'True' or 'False' and
                    // treats a null string as false.
                    bool isOn = Convert.ToBoolean(device.Settings.Get(device.Definition.PtzSettings.Hwid.Text, ptzEnabledDef.Name), CultureInfo.InvariantCulture);
                    keyValueSectionsTable.AddRow(ConfigReportResources.EnablePTZ, isOn ? ConfigReportResources.Yes : ConfigReportResources.No);

                    // When PTZ is off, only the Enable PTZ row is written; the device ID, COM port
                    // and protocol rows appear only when it is on.
                    if (isOn)
                    {
                        if (usePtzDeviceId)
                        {
                            keyValueSectionsTable.AddRow(ConfigReportResources.PTZDeviceID, device.Settings.Get(device.Definition.PtzSettings.Hwid.Text, ptzDeviceIdDef.Name));
                        }
                        keyValueSectionsTable.AddRow(ConfigReportResources.ComPort, GetComPortDisplayName(hw, device.Settings.Get(device.Definition.PtzSettings.Hwid.Text, comPortDef.Name)));

                        // The protocol name is resolved for this device's type and index through a
                        // DeviceHwid built from them.
                        DeviceHwid deviceHwid = new DeviceHwid(device.DeviceType, device.Index);
                        keyValueSectionsTable.AddRow(ConfigReportResources.PTZProtocol, GetPtzProtocolDisplayName(deviceHwid, hw, device.Settings.Get(device.Definition.PtzSettings.Hwid.Text, protocolDef.Name)));
                    }
                }
                report.AddTable(keyValueSectionsTable);
            }
        }

        /// <summary>
        /// Passes the hardware, wrapped in a HardwareItem, to PlatformConfigReport, which appends
        /// the tab plug-in information to the same report.
        /// </summary>
        private static void AddHardwareTabPluginInformation(ConfigurationReport report, IPHardware hw)
        {
            PlatformConfigReport.AddTabPluginInformation(report, new HardwareItem(hw));
        }

        /// <summary>
        /// Reads the edge retrieval settings by fixed keys and returns them as a table; the caller
        /// adds the heading and the table. Rows that depend on a flag appear only when that flag is
        /// true.
        /// </summary>
        private static KeyValueTable CreateEdgeStorageSettingsTable(Settings edgeSettings)
        {
            KeyValueTable keyValueTable = new KeyValueTable();
            keyValueTable.SetColumnWidths(2, 3);

            // Convert.ToBoolean returns false for a null value, so an absent flag reads as No and
            // hides its dependent row.
            bool bitrateEnabled = Convert.ToBoolean(edgeSettings.Get("MaxTransferBitrateEnabled"), CultureInfo.CurrentCulture);
            bool timeSpanEnabled = Convert.ToBoolean(edgeSettings.Get("RetrievalTimeSpanEnabled"), CultureInfo.CurrentCulture);

            keyValueTable.AddRow(ConfigReportResources.InterconnectedProductTransferBitrateEnabled, bitrateEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
            if (bitrateEnabled)
            {
                // The bitrate is shown as the stored string, with no unit formatting.
                string maxBitrate = edgeSettings.Get("MaxTransferBitrate");
                keyValueTable.AddRow(ConfigReportResources.InterconnectedProductMaxTransferBitrate, maxBitrate);
            }

            keyValueTable.AddRow(ConfigReportResources.InterconnectedProductRetrievalTimeSpanEnabled, timeSpanEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
            if (timeSpanEnabled)
            {
                // Convert.ToDateTime turns a null value into DateTime.MinValue. ToShortTimeString
                // keeps only the time of day, so e.g. 22:00 and 06:00 give '22:00 - 06:00' in a
                // 24-hour culture.
                DateTime start = Convert.ToDateTime(edgeSettings.Get("RetrievalTimeSpanStart"), CultureInfo.CurrentCulture);
                DateTime end = Convert.ToDateTime(edgeSettings.Get("RetrievalTimeSpanEnd"), CultureInfo.CurrentCulture);

                string timeSpan = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", start.ToShortTimeString(), end.ToShortTimeString());
                keyValueTable.AddRow(ConfigReportResources.InterconnectedProductRetrievalTime, timeSpan);
            }

            string maxParallelDevices = edgeSettings.Get("MaxParallelDevices");
            if(maxParallelDevices == null)
            {
                // The value is by default set to 1 and is not stored in the
                // settings on the server if it's not changed from the default.
                maxParallelDevices = 1.ToString(CultureInfo.CurrentCulture);
            }
            keyValueTable.AddRow(ConfigReportResources.InterconnectedProductMaxParallelDevices, maxParallelDevices);

            return keyValueTable;
        }

        /// <summary>
        /// Decides whether the PTZ section appears from the hardware definition alone, not from any
        /// device settings.
        /// </summary>
        private static bool ShowHwPTZInfo(IPHardware hardware)
        {
            return hardware.Definition.IsPtzEnabledVideoServer();
        }

        /// <summary>
        /// Returns the name of the first COM port whose value equals comPortValue by an exact,
        /// case-sensitive string comparison, or an empty string when none matches.
        /// </summary>
        private static string GetComPortDisplayName(IPHardware hw, string comPortValue)
        {
            foreach (ptzcomportType comPort in hw.Definition.PtzSettings.Base.comports)
            {
                if (comPort.value == comPortValue)
                    return comPort.name;
            }
            return string.Empty;
        }
    }
}
