/*
 * Builds the device part of a configuration report as a background task: the task data, progress
 * callback and abort check come in as parameters, and the report object is filled in place.
 * AddDeviceReport walks enabled recorders, then each recorder's enabled hardware, then each
 * enabled device, with each level sorted for display. For every device it writes an info table and
 * a settings table, then a fixed sequence of optional sections, each added by a helper when its
 * check passes. The stream, recording and 360 lens sections are built here from the device's
 * stream XML, the recording object fetched by device ID, and the dewarp plugin settings.
 * GetPtzProtocolDisplayName, UsePtzDeviceId and DisplayHardwareInfoString turn PTZ settings and
 * hardware values into display text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Data;

using System.Globalization;

using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Util;
using VideoOS.Administration.AddIn.Properties;

using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Integration.Threading;

using VideoOS.Management.Common;
using RecordingDevice = VideoOS.Management.VmoClient.RecordingDevice;
using CameraDevice = VideoOS.Management.VmoClient.CameraDevice;

using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Configuration part - Reports UserControl.
    /// </summary>
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        #region Device Report

        /// <summary>
        /// Finds the device's definition by hardware ID, then the PTZ protocol capability and its
        /// active type content, and returns the resolved display name of the enumeration value
        /// whose tag equals ptzProtocol. It returns an empty string in four cases: the device has
        /// no PTZ settings, the capability is absent, the content is not an enumeration, or no tag
        /// matches.
        /// </summary>
        private static string GetPtzProtocolDisplayName(DeviceHwid deviceHwid, IPHardware hardware, string ptzProtocol)
        {
            DeviceDefinition deviceDef = hardware.MainDefinition.HardwareDefinition.DeviceDefinitions[deviceHwid];
            if (deviceDef.PtzSettings == null)
                return string.Empty;

            CapabilityDefinition capDef = deviceDef.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);
            if (capDef == null)
                return string.Empty;

            TypeContent typeContent = capDef.TypeDefinition.GetActiveTypeContent();
            if (typeContent == null || !typeContent.IsEnumeration)
                return string.Empty;

            foreach (enumValueType evt in typeContent.AsEnumeration.GetActiveEnumerationValues())
            {
                // String equality here is ordinal and case-sensitive, and the first matching tag
                // wins; a protocol stored with different casing falls through to the empty result.
                if (evt.tag == ptzProtocol)
                    return evt.displayname.Resolve();
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the hardware-level PTZ capability for using a PTZ device ID and looks up its
        /// stored value, keyed by the PTZ hardware ID text and the capability name. A missing PTZ
        /// definition, missing capability or unparsable value all give false.
        /// </summary>
        private static bool UsePtzDeviceId(IPHardware hardware)
        {
            HardwarePtzSettings ptzDef = hardware.Definition.PtzSettings;
            if (ptzDef == null)
                return false;

            CapabilityDefinition capDef = ptzDef.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzUsePtzDeviceId);
            if (capDef == null)
                return false;

            // bool.TryParse accepts only "True" or "False", ignoring case and surrounding white
            // space, so a null setting or text such as "1" fails the parse and the method returns
            // false.
            if (bool.TryParse(hardware.Settings.Get(ptzDef.Hwid.Text, capDef.Name), out bool resultValue))
                return resultValue;

            return false;
        }

        /// <summary>
        /// Only null becomes "?"; an empty string is passed through unchanged.
        /// </summary>
        private static string DisplayHardwareInfoString(string value)
        {
            return value ?? "?";
        }

        /// <summary>
        /// Runs as a task body: the report, cultures and counters come from the task data, progress
        /// goes to reportProgress as a percentage, and the abort check runs after every device,
        /// hardware and recorder. When an abort is seen, it returns at once, leaves the report
        /// partly written and does not set the Succeeded status.
        /// </summary>
        private static void AddDeviceReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            // The worker thread takes the caller's cultures before any resource string is read or
            // number formatted, because every lookup below uses the current UI culture or current
            // culture.
            Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;

            ConfigurationReport report = reportTaskData.Report;
            int recorderCount = 0;
            int hardwareCount = 0;
            int deviceCount = 0;

            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            reportProgress(taskState.TaskID, 0);

            // Iterate recorders
            List<Tuple<Guid, string>> recorders = new List<Tuple<Guid, string>>();
            // Only the ID and sort key of each enabled recorder are kept, because the loop below
            // looks each recorder up again by ID after it creates a new temporary configuration
            // manager.
            foreach (Recorder recorder in StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders.Values)
            {
                if (!recorder.Enabled)
                    continue;
                recorders.Add(new Tuple<Guid, string>(recorder.ID, recorder.DisplaySortKey));
            }
            // Recorders, hardware and devices are each sorted before output, so the report order
            // does not depend on dictionary or collection order.
            recorders.Sort((Tuple<Guid, string> x, Tuple<Guid, string> y) => AlphanumericComparatorFast.CompareStrings(x.Item2, y.Item2));
            report.AddSection(ConfigReportResources.DeviceReport);
            // Set once any enabled device has been written; if it stays false, the section ends
            // with the "devices not defined" text instead.
            bool configuredData = false;
            recorderCount = 0;
            bool first = true;
            foreach (Tuple<Guid, string> recTup in recorders)
            {
                // The first recorder uses the current configuration manager, and every later one
                // first gets a new temporary manager. The recorder lookup must follow this call so
                // it reads from the manager that is now current.
                if (!first)
                    StaticApp.App.ServerConfigurationManager.CreateNewTemporaryConfigurationManager();
                first = false;
                Recorder recorder = StaticApp.App.ServerConfigurationManager.ConfigurationManager.Recorders[recTup.Item1];
                // Status is read once per recorder and used only to decide whether a live snapshot
                // is attempted for its cameras.
                RecorderStatusInfo recorderStatusInfo = StaticApp.App.LiveStream.GetRecorderStatus(recorder.ID);
                // Devices must be loaded before the Hardware collection and each hardware's
                // Devices are read below.
                recorder.EnsureDevicesLoaded();
                List<IPHardware> hardwares = new List<IPHardware>();
                foreach (IPHardware hardware in recorder.Hardware)
                {
                    if (!hardware.Enabled)
                        continue;
                    hardwares.Add(hardware);
                }
                hardwares.Sort((IPHardware x, IPHardware y) => AlphanumericComparatorFast.CompareStrings(x.DisplaySortKey, y.DisplaySortKey));
                // hardwareCount restarts for every recorder and only advances after all of a
                // hardware's devices are done, so it counts finished hardware entries for the
                // progress calculation.
                hardwareCount = 0;
                foreach (IPHardware hardware in hardwares)
                {
                    List<Device> devices = new List<Device>();
                    devices.AddRange(hardware.Devices);
                    // Devices are copied into a new list so the sort does not reorder the
                    // hardware's own collection.
                    devices.Sort(new DeviceComparer());
                    // The calculator is built per hardware from the number of recorders, this
                    // recorder's enabled hardware count, and the hardware's full device count.
                    // That count includes disabled devices, while deviceCount only advances for
                    // enabled ones.
                    ProgressCalculator pc = new ProgressCalculator(recorders.Count, hardwares.Count, hardware.Devices.Count);
                    deviceCount = 0;
                    foreach (Device device in devices)
                    {
                        // A disabled device gets no subsection and no progress update.
                        if (device.Enabled)
                        {
                            configuredData = true;
                            report.AddSubsection(device.Name);

                            // Add Info table
                            report.AddHeading1(ConfigReportResources.Info);
                            // Types that GetDeviceTypeEnum does not recognise are reported as
                            // "Unknown", which also makes the type resource key
                            // "FeedType_Unknown".
                            string effectiveDeviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType) == DeviceTypeEnum.Unknown ? "Unknown" : device.DeviceType;
                            // Cameras get a three-column table that can carry a snapshot image;
                            // every other device type gets a two-column table with the same rows
                            // and no image.
                            if (RegisteredDeviceType.IsCamera(effectiveDeviceType))
                            {
                                Bitmap img = null;
                                // A snapshot is tried only while the recorder is connected;
                                // otherwise img stays null and the table has no picture.
                                if (recorderStatusInfo.ConnectionStatus == RecorderConnectionStatus.Connected)
                                    img = TryGetLiveDeviceJpeg(device);
                                KeyValueImageTable iinfoTable = new KeyValueImageTable();
                                iinfoTable.SetColumnWidths(2, 3, 3);
                                // The rows added below come to twelve: eleven fixed rows plus one
                                // coverage depth row.
                                iinfoTable.MinRowCount = 12;
                                iinfoTable.Image = img;
                                iinfoTable.AddRow(ConfigReportResources.NameProperty, device.Name);
                                iinfoTable.AddRow(ConfigReportResources.DeviceShortName, device.ShortName);
                                iinfoTable.AddRow(ConfigReportResources.DescriptionProperty, device.Description);
                                iinfoTable.AddRow(ConfigReportResources.HardwareName, device.IPHardware.Name);
                                iinfoTable.AddRow(ConfigReportResources.RecorderName, recorder.Name);
                                // The type text comes from the resource key "FeedType_" plus the
                                // effective type, so a camera reads "FeedType_" followed by its
                                // type string. ResourceManager.GetString returns null when no
                                // resource has that key.
                                iinfoTable.AddRow(ConfigReportResources.Type + ":", ConfigReportResources.ResourceManager.GetString("FeedType_" + effectiveDeviceType, CultureInfo.CurrentUICulture));
                                // The port is shown one-based: a definition index of 0 prints as
                                // "1".
                                iinfoTable.AddRow(ConfigReportResources.PortNumber, Convert.ToString(device.Definition.Hwid.Index + 1, NumberFormatInfo.CurrentInfo));
                                iinfoTable.AddRow(ConfigReportResources.DeviceIconIdentifier, device.Icon.ToString(NumberFormatInfo.CurrentInfo));
                                iinfoTable.AddRow(ConfigReportResources.GisPoint, GisPointHelper.GisPointToDisplayText(device.GisPoint));
                                iinfoTable.AddRow(ConfigReportResources.DeviceCoverageDirection, DeviceCoverageHelper.CoverageDirectionToDisplayText(device.CoverageDirection, CultureInfo.CurrentCulture));
                                iinfoTable.AddRow(ConfigReportResources.DeviceCoverageFieldOfView, DeviceCoverageHelper.CoverageFieldOfViewToDisplayText(device.CoverageFieldOfView, CultureInfo.CurrentCulture));
                                // Metric regions get a depth row labelled in meters and formatted
                                // with the feet flag false; all other regions get the feet label
                                // with the flag true.
                                if (RegionInfo.CurrentRegion.IsMetric)
                                {
                                    iinfoTable.AddRow(ConfigReportResources.DeviceCoverageDepthMeter, DeviceCoverageHelper.CoverageDepthToDisplayText(device.CoverageDepth, false, CultureInfo.CurrentCulture));
                                }
                                else
                                {
                                    iinfoTable.AddRow(ConfigReportResources.DeviceCoverageDepthFeet, DeviceCoverageHelper.CoverageDepthToDisplayText(device.CoverageDepth, true, CultureInfo.CurrentCulture));

                                }
                                report.AddTable(iinfoTable);
                            }
                            else
                            {
                                // Same rows as the camera branch, except that the hardware name is
                                // taken from the loop's hardware rather than from the device.
                                KeyValueTable iinfoTable = new KeyValueTable();
                                iinfoTable.SetColumnWidths(2, 3);
                                iinfoTable.AddRow(ConfigReportResources.NameProperty, device.Name);
                                iinfoTable.AddRow(ConfigReportResources.DeviceShortName, device.ShortName);
                                iinfoTable.AddRow(ConfigReportResources.DescriptionProperty, device.Description);
                                iinfoTable.AddRow(ConfigReportResources.HardwareName, hardware.Name);
                                iinfoTable.AddRow(ConfigReportResources.RecorderName, recorder.Name);
                                iinfoTable.AddRow(ConfigReportResources.Type + ":", ConfigReportResources.ResourceManager.GetString("FeedType_" + effectiveDeviceType, CultureInfo.CurrentUICulture));
                                iinfoTable.AddRow(ConfigReportResources.PortNumber, Convert.ToString(device.Definition.Hwid.Index + 1, NumberFormatInfo.CurrentInfo));
                                iinfoTable.AddRow(ConfigReportResources.DeviceIconIdentifier, device.Icon.ToString(NumberFormatInfo.CurrentInfo));
                                iinfoTable.AddRow(ConfigReportResources.GisPoint, GisPointHelper.GisPointToDisplayText(device.GisPoint));
                                iinfoTable.AddRow(ConfigReportResources.DeviceCoverageDirection, DeviceCoverageHelper.CoverageDirectionToDisplayText(device.CoverageDirection, CultureInfo.CurrentCulture));
                                iinfoTable.AddRow(ConfigReportResources.DeviceCoverageFieldOfView, DeviceCoverageHelper.CoverageFieldOfViewToDisplayText(device.CoverageFieldOfView, CultureInfo.CurrentCulture));
                                if (RegionInfo.CurrentRegion.IsMetric)
                                {
                                    iinfoTable.AddRow(ConfigReportResources.DeviceCoverageDepthMeter, DeviceCoverageHelper.CoverageDepthToDisplayText(device.CoverageDepth, false, CultureInfo.CurrentCulture));
                                }
                                else
                                {
                                    iinfoTable.AddRow(ConfigReportResources.DeviceCoverageDepthFeet, DeviceCoverageHelper.CoverageDepthToDisplayText(device.CoverageDepth, true, CultureInfo.CurrentCulture));

                                }
                                report.AddTable(iinfoTable);
                            }

                            // Add settings table
                            KeyValueSectionsTable propertyTable = CreatePropertyTable(CreateDevicePropertyBag(device));
                            if (propertyTable.RowCount > 0)
                            {
                                report.AddHeading1(ConfigReportResources.Settings);
                                report.AddTable(propertyTable);
                            }

                            // Sections always follow this order: streams, record, 360 lens,
                            // presets, patrolling, events, client, privacy mask, motion, then
                            // plugin tab data. Events and plugin data have no show check.
                            if (ShowStreamInfo(device))
                                AddStreamsToDeviceReport(report, device);

                            if (ShowRecordInfo(device))
                                AddRecordToDeviceReport(report, device);

                            if (Show360LensInfo(device))
                                Add360LensToDeviceReport(report, device);

                            if (ShowPresetInfo(device))
                                AddPresetsToDeviceReport(report, device);

                            if (ShowPatrollingInfo(device))
                                AddPatrollingToDeviceReport(report, device);

                            // Every device gets an events section, in the interconnected-product
                            // form or the normal form.
                            if (device.IsInterconnectedProduct)
                                AddICPEventsToDeviceReport(report, device);
                            else
                                AddEventsToDeviceReport(report, device);

                            if (ShowClientInfo(device))
                                AddClientInfoToDeviceReport(report, device);

                            if (ShowPrivacyMaskInfo(device))
                                AddPrivacyMaskToDeviceReport(report, device);

                            if (ShowMotionInfo(device))
                                AddDeviceMotionInfo(report, device);

                            AddDeviceTabPluginInformation(report, device);

                            // Aborting here can stop partway through a hardware entry, after the
                            // current device's sections are complete.
                            if (CheckAbortAndSetResult(taskState, abortRequested))
                                return;

                            // deviceCount is incremented before the call, so the first enabled
                            // device of the first hardware on the first recorder reports progress
                            // for (0, 0, 1).
                            reportProgress(taskState.TaskID, pc.CalculatePercentProgress(recorderCount, hardwareCount, ++deviceCount));
                        }
                    }

                    if (CheckAbortAndSetResult(taskState, abortRequested))
                        return;

                    ++hardwareCount;
                }

                if (CheckAbortAndSetResult(taskState, abortRequested))
                    return;

                ++recorderCount;
            }

            // This also covers the case where no recorder or no hardware is enabled at all.
            if (!configuredData)
                report.AddText(ConfigReportResources.DevicesNotDefined);

            // Reached only when no abort check returned early.
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Asks the camera proxy for a 200 by 150 live JPEG. Any exception, such as a failure to
        /// get a proxy or an image, is swallowed and null is returned, so the report carries on
        /// without a picture.
        /// </summary>
        private static Bitmap TryGetLiveDeviceJpeg(Device device)
        {
            Bitmap img = null;
            try
            {
                CameraDeviceProxy dpc = DeviceProxies.GetDeviceProxyCamera(device);
                img = dpc.JpegGetLive(200, 150);
            }
            catch
            { }
            return img;
        }

        /// <summary>
        /// Parses the device's stream XML into a StreamsConfiguration and writes one table section
        /// per configured stream. Live, recording, playback and edge rows are chosen according to
        /// which features are licensed.
        /// </summary>
        private static void AddStreamsToDeviceReport(ConfigurationReport report, Device device)
        {
            StreamDefinitionCollection streamDefCol = device.Definition.Streams;
            KeyValueSectionsTable streamTable = new KeyValueSectionsTable();
            streamTable.SetColumnWidths(1, 1, 2);
            StreamsConfiguration configuration = new StreamsConfiguration();
            configuration.LoadXml(device.Streams);
            foreach (StreamInfo streamInfo in configuration)
            {
                string name = streamInfo.Name;

                // The section title defaults to the stream's own name and is replaced by the
                // definition's resolved display name when the reference IDs match. The loop does
                // not break, so the last matching definition wins.
                foreach (StreamDefinition streamDef in streamDefCol)
                {
                    if (streamDef.ReferenceId == streamInfo.StreamReferenceId)
                        name = streamDef.DisplayNameResolved;
                }
                streamTable.AddSection(name);
                streamTable.AddRow(ConfigReportResources.NameProperty, streamInfo.Name);
                // With LiveMultiStreaming licensed, the live mode has three values: LiveFeed false
                // gives Never, LiveFeed true with LiveRunAlways gives Always, and otherwise When
                // needed. The default-live row appears only for live streams. Without the license,
                // a single Yes/No live row is shown.
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("LiveMultiStreaming"))
                {
                    string mode = !streamInfo.LiveFeed ? ConfigReportResources.RunNever : (streamInfo.LiveRunAlways ? ConfigReportResources.RunAlways : ConfigReportResources.RunWhenNeeded);
                    streamTable.AddRow(ConfigReportResources.LiveMode, mode);
                    if (streamInfo.LiveFeed)
                    {
                        streamTable.AddRow(ConfigReportResources.DefaultLiveProperty, streamInfo.LiveDefault ? ConfigReportResources.Yes : ConfigReportResources.No);
                    }
                }
                else
                {
                    streamTable.AddRow(ConfigReportResources.LiveProperty, streamInfo.LiveFeed ? ConfigReportResources.Yes : ConfigReportResources.No);
                }

                DeviceTrack track = null;
                if (streamInfo.TrackDefinition != null)
                {
                    // Single requires exactly one device track with this track definition ID and
                    // throws when there are none or more than one.
                    track = device.Tracks.Single(t => t.IDTrackDefinition == streamInfo.TrackDefinition.Value);
                }

                // With MultistreamRecording licensed, the record option reads No recording when
                // there is no track definition, otherwise Primary or Secondary, and a default
                // playback row follows when a track was found. Without the license, only a Yes/No
                // record row is written.
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("MultistreamRecording"))
                {
                    string recordOptions = streamInfo.TrackDefinition == null 
                        ? ConfigReportResources.NoRecording 
                        : (streamInfo.IsPrimaryTrack ? ConfigReportResources.PrimaryRecording : ConfigReportResources.SecondaryRecording);

                    streamTable.AddRow(ConfigReportResources.RecordOption, recordOptions);

                    // playback
                    if (track != null)
                    {
                        streamTable.AddRow(ConfigReportResources.DefaultPlaybackProperty,
                            track.DefaultPlayback ? ConfigReportResources.Yes : ConfigReportResources.No);
                    }
                }
                else
                {
                    streamTable.AddRow(ConfigReportResources.RecordProperty, streamInfo.TrackDefinition!=null ? ConfigReportResources.Yes : ConfigReportResources.No);
                }

                // The edge recordings row needs both a matched track and an EdgeStorage license.
                if (track != null)
                {
                    if (StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
                    {
                        streamTable.AddRow(ConfigReportResources.UseEdgeRecordings, 
                            track.MergeEdge ? ConfigReportResources.Yes : ConfigReportResources.No);
                    }
                }
            }

            // A stream XML with no streams adds no rows, so the Streams heading and table are left
            // out.
            if (streamTable.RowCount > 0)
            {
                report.AddHeading1(ConfigReportResources.Streams);
                report.AddTable(streamTable);
            }
        }

        /// <summary>
        /// Reads recording settings from the RecordingDevice that the VmoClient repository returns
        /// for the device ID. When that lookup gives null, the table stays empty and no Record
        /// section is written.
        /// </summary>
        private static void AddRecordToDeviceReport(ConfigurationReport report, Device device)
        {
            KeyValueTable recordTable = new KeyValueTable();
            recordTable.SetColumnWidths(2, 3);
            RecordingDevice recordingDevice = StaticApp.App.VmoClient.Repositories.GetObjectById<RecordingDevice>(device.ID, false);
            if (recordingDevice != null)
            {
                // The edge-storage playback row appears only when EdgeStorage is licensed and the
                // device uses an ICP or DRARIVEL driver.
                if (StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage") && device.IsIcpOrDrarivelDriver)
                {
                    recordTable.AddRow(ConfigReportResources.UseEdgeStorageForPlayback, recordingDevice.EdgeStoragePlaybackEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                }
                // For ICP or DRARIVEL drivers that play back from edge storage, the normal recording
                // rows are left out. Every other device always shows them.
                if (!device.IsIcpOrDrarivelDriver || !recordingDevice.EdgeStoragePlaybackEnabled)
                {
                    recordTable.AddRow(ConfigReportResources.RecordingEnabled, recordingDevice.RecordingEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                    if (recordingDevice.RecordingEnabled)
                    {
                        // Only camera recording devices are cast to CameraDevice for frame rate,
                        // keyframe and related-device rows. Other types show a recording frame
                        // rate of 0.
                        if (recordingDevice.DeviceType == DeviceType.Camera)
                        {
                            CameraDevice camera = (CameraDevice)recordingDevice;
                            recordTable.AddRow(ConfigReportResources.RecordingFrameRate, camera.RecordingFramerate.ToString(NumberFormatInfo.CurrentInfo));
                            recordTable.AddRow(ConfigReportResources.RecordKeyframesOnly, camera.RecordKeyframesOnly ? ConfigReportResources.Yes : ConfigReportResources.No);
                            recordTable.AddRow(ConfigReportResources.RecordOnRelatedDevices, camera.RecordOnRelatedDevices ? ConfigReportResources.Yes : ConfigReportResources.No);
                        }
                        else
                        {
                            recordTable.AddRow(ConfigReportResources.RecordingFrameRate, 0.ToString(CultureInfo.CurrentCulture.NumberFormat));
                        }
                        recordTable.AddRow(ConfigReportResources.PreBuffer, recordingDevice.PrebufferEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                        // The pre-buffer size and storage rows appear only when pre-buffering is
                        // on; the size is written with the SecondsUnit format string.
                        if (recordingDevice.PrebufferEnabled)
                        {
                            recordTable.AddRow(ConfigReportResources.PreBufferSize, string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecondsUnit, recordingDevice.PrebufferSeconds));
                            recordTable.AddRow(ConfigReportResources.StorageProperty, recordingDevice.RecordingStorage.Name);
                        }
                        recordTable.AddRow(ConfigReportResources.ManualRecordingEnabled, recordingDevice.ManualRecordingTimeoutEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                        // The timeout row appears only when the manual recording timeout is
                        // enabled, with minutes written through the MinutesUnit format.
                        if (recordingDevice.ManualRecordingTimeoutEnabled)
                        {
                            recordTable.AddRow(ConfigReportResources.ManualRecordingTimeout, string.Format(CultureInfo.CurrentCulture, ConfigReportResources.MinutesUnit, recordingDevice.ManualRecordingTimeoutMinutes));
                        }
                        if (StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
                        {
                            recordTable.AddRow(ConfigReportResources.EdgeRecording, recordingDevice.EdgeStorageEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);
                        }
                    }
                }
            }

            // An edge-storage driver that plays back from the edge, without an EdgeStorage
            // license, adds no rows, so the whole Record section is omitted.
            if (recordTable.RowCount > 0)
            {
                report.AddHeading1(ConfigReportResources.Record);
                report.AddTable(recordTable);
            }
        }

        /// <summary>
        /// Returns at once for non-camera types and for cameras with PTZ enabled. The check uses
        /// the raw device type, not the Unknown mapping from the info table.
        /// </summary>
        private static void Add360LensToDeviceReport(ConfigurationReport report, Device device)
        {
            if (!RegisteredDeviceType.IsCamera(device.DeviceType) || device.SettingUtilities.IsPtzEnabled)
                return;

            // Access both using Generic Dewarp 360 Lens plugin and using ImmerVision Enables Panomorph plugin
            GenericDewarpSettings genericSettings;
            // Each lens plugin's settings are parsed from the device's recorder plugin entry with
            // that plugin's ID. A default-constructed settings object stands in when the plugin is
            // absent, so the Enabled checks below need no null handling.
            if (device.DeviceRecorderPlugins.Contains(VideoOS.Common.Integration.Drivers.GlobalIDs.GenericDewarpPluginGuid))
                genericSettings = GenericDewarpSettings.FromXml(device.DeviceRecorderPlugins[VideoOS.Common.Integration.Drivers.GlobalIDs.GenericDewarpPluginGuid].Settings);
            else
                genericSettings = new GenericDewarpSettings();
            ImmerVisionSettings immerSettings = null;
            if (device.DeviceRecorderPlugins.Contains(VideoOS.Common.Integration.Drivers.GlobalIDs.ImmerVisionPlugInGuid))
                immerSettings = ImmerVisionSettings.FromXml(device.DeviceRecorderPlugins[VideoOS.Common.Integration.Drivers.GlobalIDs.ImmerVisionPlugInGuid].Settings);
            else
                immerSettings = new ImmerVisionSettings();

            // Unlike the other sections, this heading is always written once the camera and PTZ
            // check passes, even when no lens plugin is enabled.
            report.AddHeading1(ConfigReportResources.Three60Lens);

            KeyValueTable keyValueTable = new KeyValueTable();
            keyValueTable.SetColumnWidths(2, 3);
            // The lens counts as enabled when either plugin reports Enabled.
            var threeSixtyLensEnabled = genericSettings.Enabled || immerSettings.Enabled;
            keyValueTable.AddRow(ConfigReportResources.Three60Lens, threeSixtyLensEnabled ? ConfigReportResources.Yes : ConfigReportResources.No);

            // Generic lens
            if (genericSettings.Enabled)
            {
                // Generic dewarp takes priority: when both plugins are enabled, only the generic
                // method and its camera position are listed.
                keyValueTable.AddRow(ConfigReportResources.DewarpMethod, ThreeSixtyLensResources.DewarpMethodGeneric);
                keyValueTable.AddRow(ConfigReportResources.CameraPosition, GetPositionDisplayText(genericSettings.Position));
            }

            // ImmerVision lens
            else if (immerSettings.Enabled)
            {
                keyValueTable.AddRow(ConfigReportResources.DewarpMethod, ThreeSixtyLensResources.DewarpMethodImmerVision);
                keyValueTable.AddRow(ConfigReportResources.CameraPosition, GetPositionDisplayText(immerSettings.Position));
                // An ordinal match on the literal "Generic" is shown as the generic dewarp method
                // text; any other value is written as the raw lens number.
                if (string.Equals(immerSettings.RegisteredPanomorphLensNumber , "Generic", StringComparison.Ordinal))
                    keyValueTable.AddRow(ConfigReportResources.RPLNumber, ThreeSixtyLensResources.DewarpMethodGeneric);
                else
                    keyValueTable.AddRow(ConfigReportResources.RPLNumber, immerSettings.RegisteredPanomorphLensNumber);
            }

            // When neither plugin is enabled, the table holds only the single "No" row.
            report.AddTable(keyValueTable);
        }
        #endregion
    }
}
