/*
 * Runs the Smart Client Player export. It collects each device that has data and export rights,
 * plus related devices that have data, sorts them, and exports them one at a time through
 * exporters from the factory. When the player is included, a viewer builder is run alongside the
 * device exports. DoExecute owns the device loop and DoCancel reaches the active exporter through
 * _lockObject. Progress blends per-device progress with the builder's progress. Denied devices and
 * a failed viewer copy are recorded as error results rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

using ViewerLanguage = VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.SmartClientPlayerStrings;


namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    internal class Task : ExportTaskBase
    {
        #region Private fields
        /// <summary>
        /// Result list taken from the job data and handed to every exporter this task creates, so
        /// all device outcomes land in one collection.
        /// </summary>
        private ExportResultCollection _exportResult;
        /// <summary>
        /// Created in DoExecute and null until then, which is why DoCancel copies it to a local and
        /// checks for null.
        /// </summary>
        private ViewerBuilder _viewerBuilder;

        #endregion Private fields

        public override bool SupportNoVideoData
        {
            get { return true; }
        }

        /// <summary>
        /// Guards _currentExporter between the export loop, which disposes and clears it, and
        /// DoCancel, which cancels it, so Cancel never reaches an exporter that was already
        /// disposed.
        /// </summary>
        private object _lockObject = new object();

        public override double Progress
        {
            get
            {
                // Zero until DoExecute has counted the devices, and also when nothing qualifies;
                // returning here keeps the division below from dividing by zero.
                if (_totalCountOfDevices == 0)
                    return 0;

                double currentProgress = 0.0;

                // Each finished device counts as 100 and the running exporter adds its own 0–100
                // share, then the sum is averaged over all devices. Example: 4 devices, index 1,
                // exporter at 50 gives (100+50)/4 = 37.5.
                if (_currentExportIndex > 0)
                    currentProgress = _currentExportIndex * 100;

                Exporter exporter = _currentExporter as Exporter;
                if (exporter != null)
                    currentProgress += exporter.CurrentProgress;

                currentProgress /= _totalCountOfDevices;

                if (ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                {
                    // With the player included, devices weigh 80% and the viewer builder 20%.
                    // Continuing the example, 37.5*0.8 = 30, plus a builder at 60 contributing 12,
                    // gives 42.
                    currentProgress *= 0.80;

                    double progressPlayer = 0.0;
                    // An idle builder contributes nothing to progress.
                    if (_viewerBuilder.State != ViewerBuilder.ViewerBuilderState.Idle)
                        progressPlayer = _viewerBuilder.Progress;
                    progressPlayer *= 0.20;


                    currentProgress += progressPlayer;
                }
                // Truncated to a whole percent although the property type is double.
                return (int)currentProgress;
            }
        }

        #region Private fields
        /// <summary>
        /// Passed through to the ViewerBuilder when it is created.
        /// </summary>
        private List<IFileMappingExporter> _fileMappingExporters;
        private int _totalCountOfDevices;
        #endregion Private fields

        #region Constructors

        public Task(ExportJobData exportJobData, ControllerManager controllerManager, ExportCreator exporterFactory, List<IFileMappingExporter> fileMappingExporters)
            : base(exportJobData, controllerManager, exporterFactory)
        {
            _exportResult = exportJobData.SmartClientPlayerExportResultCollection;

            _fileMappingExporters = fileMappingExporters;
        }
        #endregion Constructors

        #region Methods

        protected override void DoExecute()
        {
            // Sets the worker thread's UI culture to the selected language, so resource strings
            // written into results below come out in that language.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture != LanguageControl.SelectedLanguage)
                System.Threading.Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;

            if (ExportJobData.ExportData.SmartClientPlayerFormatData != null)
            {
                // DVD support is requested from the builder only when the player is bundled and
                // the export goes to optical media.
                bool supportDvd = ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer && ExportJobData.ExportData.ExportToOptics;
                _viewerBuilder = new ViewerBuilder(ExportJobData.WorkingPath,
                    ExportJobData.ExportMeltaLioFilesDirectoryName,
                    _fileMappingExporters, supportDvd, true);

                // Started here and joined only after the device loop, so its Result is read after
                // the join.
                if (ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                    _exporterFactory.RunViewBuilder(_viewerBuilder);

                if (ExportJobData.ExportDeviceInformations != null)
                {
                    List<Setting> devicesToProcess = new List<Setting>();

                    foreach (ExportDeviceInformation exportDeviceInformation in ExportJobData.ExportDeviceInformations)
                    {
                        // Devices without data are skipped entirely, including their related
                        // devices.
                        if (exportDeviceInformation.ContainsData)
                        {
                            if (CanExportDevice(exportDeviceInformation.Device))
                            {
                                Setting setting = new Setting();
                                setting.ExportSettings = exportDeviceInformation.ExportSettings;
                                setting.StartTime = exportDeviceInformation.StartTime;
                                setting.EndTime = exportDeviceInformation.EndTime;
                                setting.ExportDeviceInformation = exportDeviceInformation;
                                devicesToProcess.Add(setting);
                            }
                            else
                            {
                                // A denied main device is reported as SecurityDenied, but its
                                // related devices are still checked below against their own
                                // rights.
                                _exportResult.Add(exportDeviceInformation, VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.SecurityDenied, MessageLevel.Error);
                            }

                            if (exportDeviceInformation.Device.RelatedDevices != null)
                            {
                                foreach (Device device in exportDeviceInformation.Device.RelatedDevices)
                                {
                                    if (CanExportDevice(device))
                                    {
                                        // Each related device is queried for data within the main
                                        // device's time span, and only those with data are
                                        // exported.
                                        MediaDataInspector.DataInformation relatedDeviceDataInformation = MediaDataInspector.GetDataInformation(_controllerManager, device, exportDeviceInformation.StartTime, exportDeviceInformation.EndTime);
                                        if (relatedDeviceDataInformation.ContainsData)
                                        {
                                            ExportSettings exportSettings = new ExportSettings();
                                            exportSettings.ExportDeviceSetting = new ExportDeviceSetting(device);

                                            ExportDeviceInformation info = new ExportDeviceInformation();
                                            info.ContainsData = relatedDeviceDataInformation.ContainsData;
                                            info.Device = device;
                                            // The related device's information records the actual
                                            // data span, while its Setting below keeps the main
                                            // device's span for the export itself.
                                            info.StartTime = relatedDeviceDataInformation.BeginTime;
                                            info.EndTime = relatedDeviceDataInformation.EndTime;
                                            info.ExportSettings = exportSettings;

                                            exportDeviceInformation.RelatedDeviceInformations.Add(info);


                                            Setting setting = new Setting();
                                            setting.ExportSettings = exportSettings;
                                            setting.StartTime = exportDeviceInformation.StartTime;
                                            setting.EndTime = exportDeviceInformation.EndTime;
                                            setting.ExportDeviceInformation = info;
                                            // A related device shared by several main devices is
                                            // added once per main device, and the sort places
                                            // those entries next to each other.
                                            devicesToProcess.Add(setting);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Counted after related devices are added, so Progress averages over every
                    // export that will run.
                    _totalCountOfDevices = devicesToProcess.Count;

                    // Ordered by device id, then start time.
                    devicesToProcess.Sort(new SettingsSort());
                    foreach (Setting devicesToProcessing in devicesToProcess)
                    {
                        // Cancellation is honoured only between devices; a device that is already
                        // exporting is stopped through DoCancel instead.
                        if (_isCancelled)
                            break;

                        _currentExporter = _exporterFactory.GetSmartClientPlayerExporter(_exportJobData, devicesToProcessing, _controllerManager, _exportResult);
                        // DoWork runs synchronously, so the index advances only after that device
                        // finishes.
                        _currentExporter.DoWork();

                        _currentExportIndex++;
                        // The exporter is disposed and cleared under the lock, so a concurrent
                        // DoCancel either cancels the live exporter or sees null.
                        lock (_lockObject)
                        {
                            _currentExporter.Dispose();
                            _currentExporter = null;
                        }
                    }
                }

                if (ExportJobData.ExportData.SmartClientPlayerFormatData.IncludePlayer)
                {
                    // The builder is joined through the factory before its Result is examined; a
                    // failure becomes a device-independent error naming the viewer.
                    _exporterFactory.JoinViewerBuilder(_viewerBuilder);

                    if (_viewerBuilder.Result == ViewerBuilder.ViewerBuilderResult.Failed)
                        this.ExportJobData.DeviceIndependentExportResultCollection.Add((String.Format(CultureInfo.InvariantCulture, ViewerLanguage.DatabaseExportErrorCopyViewerFilesFailed, ControllerManager.OemResourceController.SmartClientViewerLabelString)), MessageLevel.Error);
                }
            }
        }

        protected override void DoCancel()
        {
            // The flag stops the loop before the next device starts.
            _isCancelled = true;
            // The builder may not exist yet; only an active build is cancelled.
            ViewerBuilder viewerBuilder = _viewerBuilder;
            if (viewerBuilder != null && viewerBuilder.State == ViewerBuilder.ViewerBuilderState.Active)
                viewerBuilder.Cancel();

            lock (_lockObject)
            {
                // Null between devices or after the loop; in that case only the flag takes effect.
                if (_currentExporter != null)
                    _currentExporter.Cancel();
            }
        }

        /// <summary>
        /// Returns null because this task builds its exporters itself in DoExecute through
        /// GetSmartClientPlayerExporter.
        /// </summary>
        protected override IFormatExporter CreateExporter(ExportDeviceInformation deviceInformation)
        {
            return null;
        }


        /// <summary>
        /// Checks the export right for each device type. Cameras, microphones and metadata devices
        /// need their ExportDatabase permission, speakers also need two-way audio support, and any
        /// other device type is refused.
        /// </summary>
        private bool CanExportDevice(Device device)
        {
            Camera camera = device as Camera;
            if (camera != null)
            {
                if (camera.CameraAccess.ExportDatabase)
                    return true;

                return false;
            }

            Speaker speaker = device as Speaker;
            if (speaker != null)
            {
                if (speaker.SpeakerAccess.ExportDatabase && _controllerManager.AudioController.TwoWayAudioSupported)
                    return true;

                return false;
            }

            Microphone mic = device as Microphone;
            if (mic != null)
            {
                if (mic.MicrophoneAccess.ExportDatabase)
                    return true;

                return false;
            }

            MetadataDevice metadataDevice = device as MetadataDevice;
            if (metadataDevice != null)
                return metadataDevice.MetadataDeviceSecurity.ExportDatabase;

            return false;
        }

        /// <summary>
        /// Orders settings by device id, then start time. Entries lacking a device setting sort
        /// before all valid ones and compare equal among themselves.
        /// </summary>
        private class SettingsSort : IComparer<Setting>
        {
            public int Compare(Setting x, Setting y)
            {
                if (x == null || x.ExportSettings == null || x.ExportSettings.ExportDeviceSetting == null)
                {
                    if (y == null || y.ExportSettings == null || y.ExportSettings.ExportDeviceSetting == null)
                        return 0;
                    return -1;
                }
                if (y == null || y.ExportSettings == null || y.ExportSettings.ExportDeviceSetting == null)
                    return 1;

                int compareResult = x.ExportSettings.ExportDeviceSetting.DeviceId.CompareTo(y.ExportSettings.ExportDeviceSetting.DeviceId);
                if (compareResult != 0)
                    return compareResult;
                else
                    return x.StartTime.CompareTo(y.StartTime);
            }
        }
        #endregion Methods
    }
}
