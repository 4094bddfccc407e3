/*
 * Runs a database-format export. It collects export settings for each permitted device that has
 * data, plus related devices (such as audio or metadata) that also hold data in the parent's
 * interval, and adds exporters supplied by platform plug-ins. It then runs every exporter one at a
 * time while an optional player package is built by the ViewerBuilder, and reports a combined
 * weighted progress. DoExecute, Progress and DoCancel share _currentExporter, _currentExportIndex
 * and _isCancelled. A lock makes sure disposing the finished exporter and cancelling the running
 * one never overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.CustomComponents;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using Device = VideoOS.Shared.ServerAPI.Device;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    /// <summary>
    /// Export task that drives the whole database-format export in DoExecute, rather than creating
    /// one exporter per device through CreateExporter.
    /// </summary>
    internal class SmartClientPlayerExportTask : ExportTaskBase
    {
        public override bool SupportNoVideoData => true;

        /// <summary>
        /// Each finished export counts as 100 units, and the running player exporter adds its
        /// CurrentProgress on the same scale. For example, with 4 exports, 2 done and the current
        /// one at 50, (200 + 50) / 4 = 62.5. With the player included and at 40, this becomes 62.5
        /// * 0.8 + 40 * 0.2 = 58.
        /// </summary>
        public override double Progress
        {
            get
            {
                // Guards the division below; the count stays 0 until DoExecute has gathered the
                // exports, and also when nothing is exported.
                if (_totalCountOfDevices == 0)
                {
                    return 0;
                }

                double exportProgress = 0;

                if (_currentExportIndex > 0)
                {
                    //add the amount of work performed by exports that are done.
                    exportProgress = (_currentExportIndex * 100);
                }

                //Export progress is based on weight
                if (_currentExporter is SmartClientPlayerExporter currentExporter)
                {
                    // Only player exporters report partial progress, so while a platform plug-in
                    // exporter runs, only the exports already finished count.
                    exportProgress += currentExporter.CurrentProgress;
                }

                exportProgress /= _totalCountOfDevices;

                //now lets calculate the Viewer weight
                if (ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                {
                    //Viewer is 20% of weight, all other exports 80%
                    exportProgress *= 0.8;

                    double playerProgress = 0;
                    // A builder that has not started contributes 0 to the player share instead of
                    // whatever Progress it reports.
                    if (_viewerBuilder.State != ViewerBuilder.ViewerBuilderState.NotStarted)
                    {
                        playerProgress = _viewerBuilder.Progress;
                    }

                    //20% is player weight
                    playerProgress = playerProgress * 0.2;

                    exportProgress += playerProgress;
                }

                // The fraction is truncated, for example 58.9 becomes 58.
                return (int)exportProgress;
            }
        }

        /// <summary>
        /// Serialises disposing and clearing _currentExporter in DoExecute against DoCancel calling
        /// Cancel on it. DoWork runs outside the lock, so a cancel can still reach a running
        /// exporter.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// The job's SmartClientPlayerExportResultCollection, which receives per-device errors such
        /// as security denials.
        /// </summary>
        [NotNull]
        private readonly ExportResultCollection _exportResult;

        /// <summary>
        /// Created in DoExecute; Progress and DoCancel read it.
        /// </summary>
        private ViewerBuilder _viewerBuilder;

        [NotNull]
        private readonly List<IFileMappingExporter> _fileMappingExporters;

        /// <summary>
        /// Denominator for Progress: player settings plus platform plug-in exporters.
        /// </summary>
        private int _totalCountOfDevices;

        public SmartClientPlayerExportTask([NotNull] ExportJobData exportJobData, [NotNull] IControllerManager controllerManager, 
            [NotNull] ExportCreator exporterFactory, [NotNull] List<IFileMappingExporter> fileMappingExporters) : base(exportJobData, controllerManager, exporterFactory)
        {
            exportJobData.NullCheck(nameof(exportJobData));
            fileMappingExporters.NullCheck(nameof(fileMappingExporters));

            _exportResult = exportJobData.SmartClientPlayerExportResultCollection;
            _fileMappingExporters = fileMappingExporters;
        }

        protected override void DoExecute()
        {
            //Make sure all future tested threads gets the correct language.
            if (Thread.CurrentThread.CurrentUICulture != LanguageControl.SelectedLanguage)
            {
                // The exports run on this thread, so it is given the UI language chosen by the
                // user.
                Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;
            }

            if (ExportJobData.ExportData.SmartClientPlayerFormatData != null)
            {
                // Exporting to optics only applies when the player is included as well.
                bool exportToOptics = ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer && ExportJobData.ExportData.ExportToOptics;

                // The builder is created even when the player is excluded, so the later state
                // checks always have an object to read.
                _viewerBuilder = new ViewerBuilder(ExportJobData.WorkingPath,
                    ExportJobData.ExportMeltaLioFilesDirectoryName,
                    _fileMappingExporters,
                    exportToOptics,
                    true,
                    false);

                if (ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                {
                    // Started before the device exports and paired with JoinViewerBuilder after
                    // they finish.
                    _exporterFactory.RunViewBuilder(_viewerBuilder);
                }

                //Finding all Exports the chosen devices, including related devices
                if (ExportJobData.ExportDeviceInformations != null)
                {
                    var exportSettings = new List<SmartClientPlayerSetting>();

                    //Checking which device to export
                    foreach (var exportDeviceInformation in ExportJobData.ExportDeviceInformations)
                    {
                        // Devices without data are skipped entirely, including their related
                        // devices.
                        if (exportDeviceInformation.ContainsData)
                        {
                            if (CanExportDevice(exportDeviceInformation.Device))
                            {
                                SmartClientPlayerSetting setting = new SmartClientPlayerSetting
                                {
                                    ExportSettings = exportDeviceInformation.ExportSettings,
                                    StartTime = exportDeviceInformation.StartTime,
                                    EndTime = exportDeviceInformation.EndTime,
                                    ExportDeviceInformation = exportDeviceInformation
                                };

                                exportSettings.Add(setting);
                            }
                            else
                            {
                                // A denied device is reported as an error, but its related devices
                                // are still checked below.
                                _exportResult.Add(exportDeviceInformation, Strings.SecurityDenied, MessageLevel.Error);
                            }

                            //Finding all related devices (used for audio and Metadata)
                            if (exportDeviceInformation.Device.RelatedDevices != null)
                            {
                                foreach (Device relatedDevice in exportDeviceInformation.Device.RelatedDevices)
                                {
                                    // Each related device needs its own export permission.
                                    if (CanExportDevice(relatedDevice))    //AddedSecurity
                                    {
                                        //Devices some times get faulty data, its tested and found faulty.
                                        MediaDataInspector.DataInformation dataInformation = MediaDataInspector.GetDataInformation(_controllerManager, relatedDevice, exportDeviceInformation.StartTime, exportDeviceInformation.EndTime);

                                        // Only related devices that actually have data in the
                                        // parent's interval are exported.
                                        if (dataInformation.ContainsData)
                                        {
                                            var exportSetting = new ExportSettings();
                                            exportSetting.ExportDeviceSetting = new ExportDeviceSetting(relatedDevice);

                                            var relatedInformation =
                                                new ExportDeviceInformation
                                                {
                                                    ContainsData = dataInformation.ContainsData,
                                                    Device = relatedDevice,
                                                    StartTime = dataInformation.BeginTime,
                                                    EndTime = dataInformation.EndTime,
                                                    ExportSettings = exportSetting
                                                };

                                            // Records the related device on the parent's shared
                                            // information as well as adding it to this run's
                                            // export list.
                                            exportDeviceInformation.RelatedDeviceInformations.Add(relatedInformation);

                                            SmartClientPlayerSetting setting = new SmartClientPlayerSetting
                                            {
                                                ExportSettings = exportSetting,
                                                StartTime = exportDeviceInformation.StartTime,
                                                EndTime = exportDeviceInformation.EndTime,
                                                ExportDeviceInformation = relatedInformation
                                            };

                                            exportSettings.Add(setting);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Finding all Exports to be made by platform plugins
                    var platformPluginsExporters = GetPlatformPluginsToBeExported();

                    // Counts both loops, so progress reaches full only after the plug-in exporters
                    // are done too.
                    _totalCountOfDevices = exportSettings.Count + platformPluginsExporters.Count;

                    //We need to sort the devices, so those with the same device are close together. 
                    exportSettings.Sort(new SettingsSort());

                    //Performing the exports
                    foreach (var smartClientPlayerSetting in exportSettings)
                    {
                        // Cancellation is checked only between exports; a running exporter is
                        // stopped through DoCancel.
                        if (_isCancelled)
                        {
                            break;
                        }

                        _currentExporter = _exporterFactory.GetSmartClientPlayerExporter(_exportJobData, smartClientPlayerSetting, _controllerManager, _exportResult);

                        _currentExporter.DoWork();
                        _currentExportIndex++;

                        // Disposing and clearing under the lock keeps DoCancel from cancelling an
                        // exporter that has already been disposed.
                        lock (_lockObject)
                        {
                            _currentExporter.Dispose();
                            _currentExporter = null;
                        }
                    }

                    //Performing platform plugin devices
                    foreach (var platformPluginExporter in platformPluginsExporters)
                    {
                        if (_isCancelled)
                        {
                            break;
                        }

                        // Wraps the plug-in's ExportManager so it runs through the same
                        // DoWork/Dispose cycle.
                        _currentExporter = _exporterFactory.GetPlatformPluginExporter(platformPluginExporter);

                        _currentExporter.DoWork();
                        _currentExportIndex++;

                        lock (_lockObject)
                        {
                            _currentExporter.Dispose();
                            _currentExporter = null;
                        }
                    }
                }

                // Runs even after a cancel, so the builder is always joined and its result
                // checked.
                if (ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                {
                    _exporterFactory.JoinViewerBuilder(_viewerBuilder);

                    if (_viewerBuilder.Result == ViewerBuilder.ViewerBuilderResult.Failed)
                    {
                        // A failed viewer copy is not tied to a device, so it goes to the
                        // device-independent results.
                        ExportJobData.DeviceIndependentExportResultCollection.Add(string.Format(CultureInfo.CurrentCulture, SmartClientPlayerStrings.DatabaseExportErrorCopyViewerFilesFailed, OemResourceController.Instance.SmartClientViewerLabelString), MessageLevel.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Orders settings by device id and then by start time, so exports of the same device run
        /// next to each other. Settings with no device setting sort first; two such settings
        /// compare equal.
        /// </summary>
        class SettingsSort : IComparer<SmartClientPlayerSetting>
        {
            public int Compare(SmartClientPlayerSetting x, SmartClientPlayerSetting y)
            {
                if (x == null || x.ExportSettings == null || x.ExportSettings.ExportDeviceSetting == null)
                {
                    // x lacks a device setting: equal if y lacks one too, otherwise x comes first.
                    return y == null || y.ExportSettings == null || y.ExportSettings.ExportDeviceSetting == null ? 0 : -1;
                }

                if (y == null || y.ExportSettings == null || y.ExportSettings.ExportDeviceSetting == null)
                {
                    return 1;
                }

                var compareId = x.ExportSettings.ExportDeviceSetting.DeviceId.CompareTo(y.ExportSettings.ExportDeviceSetting.DeviceId);
                // For example, two settings for the same device starting at 10:00 and 09:00
                // compare by start time, so the 09:00 one is placed first.
                return compareId != 0 ? compareId : x.StartTime.CompareTo(y.StartTime);
            }
        }

        //Get list of platform exporters
        private List<ExportManager> GetPlatformPluginsToBeExported()
        {
            List<ExportManager> result = new List<ExportManager>();

            // Plug-ins get the whole job interval, the included view items and the export data
            // directory, together with which export formats are active.
            ExporterSettings pluginPropeties = new ExporterSettings(ExportJobData.ExportData.GetEntireTimeInterval().StartTime,
                ExportJobData.ExportData.GetEntireTimeInterval().EndTime, ExportJobData.ExportData.IncludedViewItemsSettings, ExportJobData.ExportDataDirectory);

            pluginPropeties.ExportingSmartClientPlayerFormat = ExportJobData.ExportData.SmartClientPlayerFormatIncludedAndAvailable;
            pluginPropeties.ExportingStillImages = ExportJobData.ExportData.StillImageFormatIncludedAndAvailable;
            pluginPropeties.ExportingVideoClip = ExportJobData.ExportData.VideoClipFormatIncludedAndAvailable;

            ExportParameters exportParameters = PlatformDatabaseExporterPlugin.CreateExportParameters(pluginPropeties);

            // Only plug-ins marked IncludeInExport that return a non-null ExportManager are added.
            foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                if (_isCancelled)
                {
                    // A cancel stops the scan and returns the exporters found so far.
                    break;
                }

                if (pluginDefinition.IncludeInExport)
                {
                    ExportManager exporter = pluginDefinition.GenerateExportManager(exportParameters);

                    if (exporter != null)
                    {
                        result.Add(exporter);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the flag checked between exports, then stops the builder (only while it is Active)
        /// and the current exporter.
        /// </summary>
        protected override void DoCancel()
        {
            _isCancelled = true;

            if (_viewerBuilder != null && _viewerBuilder.State == ViewerBuilder.ViewerBuilderState.Active)
            {
                _viewerBuilder.Cancel();
            }

            lock (_lockObject)
            {
                if (_currentExporter != null)
                {
                    _currentExporter.Cancel();
                }
            }
        }

        /// <inheritdoc/>
        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            // Not used by this task; its exporters are created through _exporterFactory in
            // DoExecute.
            return null;
        }

        /// <summary>
        /// Smart client player export
        /// </summary>
        /// <param name="device">The device that is to be exported</param>
        private bool CanExportDevice(Device device)
        {
            //Checking for cameras
            if (device is Camera camera)
            {
                // Cameras need the database-export permission.
                if (camera.CameraAccess.ExportDatabase)
                {
                    return true;
                }

                return false;
            }

            //Checking for Speakers
            if (device is Speaker speaker)
            {
                // Speakers need both the export permission and two-way audio support.
                if (speaker.SpeakerAccess.ExportDatabase && Application.ControllerManager.AudioController.TwoWayAudioSupported)
                {
                    return true;
                }

                return false;
            }

            //Checking Microphones
            if (device is Microphone microphone)
            {
                if (microphone.MicrophoneAccess.ExportDatabase)
                {
                    return true;
                }

                return false;
            }

            //Checking Metadata
            if (device is MetadataDevice metaData)
            {
                if (metaData.MetadataDeviceSecurity.ExportDatabase)
                {
                    return true;
                }

                return false;
            }

            // Device types not listed above are never exported.
            return false;
        }
    }
}
