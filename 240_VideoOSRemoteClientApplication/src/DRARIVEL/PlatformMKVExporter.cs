/*
 * Wraps the client's export job machinery behind the IMKVExporter contract, so a caller can export
 * MKV clips of chosen cameras and audio devices over one time span. A caller fills CameraList,
 * AudioList, Path, Filename and the inherited export options, then calls StartExport, polls
 * Progress, LastError and LastErrorString, may call Cancel, and ends with EndExport. StartExport
 * builds an ExportData, validates it and hands an ExportJob to the application's job manager. The
 * job's ProgressChanged events feed _progress, and its ExportState drives the status properties.
 * EndExport drops the job and empties both device lists, so each export starts from fresh lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.UI.ExportWizard.MediaBurner;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Platform.Util;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    public class PlatformMKVExporter : IMKVExporter
    {
        /// <summary>
        /// Resolved once in the constructor and used for picking a free export name, for full
        /// validation and for turning a failed result into error text.
        /// </summary>
        private readonly IExportDataValidator _exportDataValidator;

        /// <summary>
        /// Null until StartExport queues a job, and null again after EndExport; the status
        /// properties read job state only while it is set.
        /// </summary>
        private VideoOS.RemoteClient.Application.Data.Export.Job.ExportJob _exportJob;
        /// <summary>
        /// Last percentage reported by the job's ProgressChanged event; Progress caps it at 99
        /// while the job is still active.
        /// </summary>
        private int _progress;
        /// <summary>
        /// Holds the validator's message when StartExport fails validation and is cleared at the
        /// start of each StartExport; with no job set, LastError reports 101 and LastErrorString
        /// returns it.
        /// </summary>
        private string _lastErrorMessage = string.Empty;

        private List<Item> _cameraList = new List<Item>();
        private List<Item> _audioList = new List<Item>();

        /// <summary>
        /// Builds a default export name from the current date and time joined by a space, with
        /// characters invalid in paths replaced. The date and time strings follow the current
        /// culture; only the joining format is invariant. Disk export is on and media burning is
        /// off by default.
        /// </summary>
        public PlatformMKVExporter()
        {
            _exportDataValidator = NotRecommendedIoCUtils.ResolveDependency<IExportDataValidator>(true);
            string baseExportName = "{0} {1}";
            var date = FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToShortDateString());
            var time = FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToLongTimeString());
            ExportName = string.Format(CultureInfo.InvariantCulture, baseExportName, date, time);
            ExportToDisk = true;
            ExportToMediaBurner = false;
        }
        public override void Init()
        {
            // No initialization action.
        }

        public override void Close()
        {
            // No close action.
        }

        public override List<Item> CameraList
        {
            get { return _cameraList; }
            // Null becomes an empty list, so StartExport can read Count without its own null
            // check.
            set { _cameraList = value == null ? new List<Item>() : value; }
        }

        public override List<Item> AudioList
        {
            get { return _audioList; }
            set { _audioList = value == null ? new List<Item>() : value; }
        }

        public override string Path
        {
            get;
            set;
        }

        public override string Filename
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false without touching any state when both lists are empty. It also returns
        /// false, with LastErrorString set, on a validation failure, and false when no destination
        /// is selected or no view items were included. It returns true once a job is queued. The
        /// same start..end interval is applied to every device.
        /// </summary>
        public override bool StartExport(DateTime start, DateTime end)
        {
            if (_cameraList.Count == 0 && _audioList.Count == 0)
            {
                return false;
            }

            _lastErrorMessage = string.Empty;

            ExportData exportData = new ExportData(true);

            exportData.BaseExportName = ExportName;
            exportData.ExportPath = Path;
            exportData.ExportToOptics = ExportToMediaBurner;
            
            exportData.DefaultTimeInterval = new TimeInterval(start, end);
            
            // If no optical recorders are known yet, detection runs before the burner drive letter
            // is recorded.
            if (exportData.ExportToOptics)
            {
                if (Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectedRecorders.Count == 0)
                {
                    Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectRecorders();
                }
                exportData.OpticalRecorderDriveLetter = MediaBurnerDriverLetter.ToString();
            }
            
            exportData.ExportToPath = ExportToDisk;
            // The cast assumes ExportData built with true carries DRARIVEL format data; any other type
            // would make the next line throw.
            VideoClipFormatDataDRARIVEL videoClipFormatData = exportData.VideoClipFormatData as VideoClipFormatDataDRARIVEL;
            videoClipFormatData.SelectedOutputType = VideoOS.RemoteClient.Application.Data.Export.VideoClipFormatData.OutputTypes.MKV;
            
            if (_cameraList != null)
            {
                // Each camera goes through TryAddInterval with the full start..end interval.
                foreach (var item in _cameraList)
                {
                    var exportSettings = new ExportSettings();
                    exportSettings.ExportDeviceSetting = new ExportDeviceSetting();
                    exportSettings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    exportSettings.ExportDeviceSetting.DeviceName = item.Name;
                    
                    exportData.TryAddInterval(exportSettings, new TimeInterval(start, end));
                }
            }

            if (_audioList != null)
            {
                // Audio devices are listed directly on the format data, each with its own
                // interval, rather than going through TryAddInterval.
                videoClipFormatData.AudioDevices = new List<ExportSettings>();
                
                foreach (var item in _audioList)
                {
                    var exportSettings = new ExportSettings();
                    exportSettings.ExportDeviceSetting = new ExportDeviceSetting();
                    exportSettings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    exportSettings.ExportDeviceSetting.DeviceName = item.Name;

                    exportSettings.TimeIntervals.Add(new TimeInterval(start, end));

                    videoClipFormatData.AudioDevices.Add(exportSettings);
                }
            }

            exportData.VideoClipFormatExportAvailable = true;
            videoClipFormatData.IncludeFormat = true;
            videoClipFormatData.Filename = Filename;

            // Both kinds present gives VideoAudio. For example, 2 cameras and 0 audio devices
            // gives VideoOnly, and 0 cameras with 1 audio device gives AudioOnly.
            if (_cameraList.Count > 0 && _audioList.Count > 0)
            {
                exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.VideoAudio;
            }
            else if (_audioList.Count > 0)
            {
                exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.AudioOnly;
            }
            else
            {
                exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.VideoOnly;
            }

            // The preferred codec's name and configuration are copied into a new AviCodecData for
            // the clip format.
            AviCodecHelper aviCodecHelper = new AviCodecHelper();
            AviCodecViewModel aviCodecViewModel = aviCodecHelper.PreferredCodec;
            exportData.VideoClipFormatData.SelectedCodec = new AviCodecData();
            exportData.VideoClipFormatData.SelectedCodec.ConfigurationData = aviCodecViewModel.ConfigurationData;
            exportData.VideoClipFormatData.SelectedCodec.Name = aviCodecViewModel.Name;

            // Only the video clip format is produced; still images and the player format are
            // switched off.
            exportData.StillImageFormatData.IncludeFormat = false;
            exportData.SmartClientPlayerFormatData.IncludeFormat = false;
            
            // Nothing is queued unless the data holds included view items and at least one
            // destination.
            if (exportData.IncludedViewItemsSettings.Any())
            {
                if (exportData.ExportToOptics || exportData.ExportToPath)
                {
                    IOptionManager optionManager = Application.ControllerManager.ApplicationController.OptionManager;
                    // Full validation runs only after a free export name was selected; the message
                    // for the first failing result is kept for LastErrorString.
                    ValidationResult ok = ExportDataHelper.TrySelectAvailableExportName(exportData, _exportDataValidator);
                    if (ok == ValidationResult.OK)
                    {
                        ok = _exportDataValidator.ValidateExportDataFull(exportData, optionManager);
                    }
                    if (ok != ValidationResult.OK)
                    {
                        _lastErrorMessage = _exportDataValidator.GetErrorMessage(ok);
                        return false;
                    }
                    _exportJob = new ExportJob(exportData, Application.ControllerManager);
                    _exportJob.Initialize();
                    // The handler is attached after Initialize and before the job goes to the job
                    // manager; EndExport detaches it.
                    _exportJob.ProgressChanged += _exportJob_ProgressChanged;
                    ((VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController)VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController).JobManager.AddJob(_exportJob);
                    return true;
                }
            }
            return false;
        }

        private void _exportJob_ProgressChanged(object sender, ProgressEventArgs e)
        {
            _progress = e.Progress;
        }

        /// <summary>
        /// Reports 0 before a job exists or starts, at most 99 while it is active, and 100 in any
        /// final state, including cancelled or failed. So 100 means finished, not succeeded;
        /// LastError gives the outcome.
        /// </summary>
        public override int Progress
        {
            get
            {
                if (_exportJob != null)
                {
                    switch (_exportJob.ExportState)
                    {
                        case ExportJob.ExportStates.NotStarted:
                            return 0;
                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Waiting:
                            return Math.Min(99, _progress);
                        case ExportJob.ExportStates.Cancelled:
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                        case ExportJob.ExportStates.Failed:
                            return 100;
                    }
                }
                return 0;
            }
        }

        public override void Cancel()
        {
            if (_exportJob != null)
            {
                _exportJob.Cancel();
            }
        }

        /// <summary>
        /// Status codes: -1 while running, 0 for success or when nothing has been attempted, 1 for
        /// cancelling or cancelled, 100 for completed with errors, 102 for failed, and 101 for a
        /// validation failure with no job created.
        /// </summary>
        public override int LastError
        {
            get
            {
                if (_exportJob != null)
                {
                    switch (_exportJob.ExportState)
                    {
                        case ExportJob.ExportStates.NotStarted:
                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Waiting:
                            return -1;
                        case ExportJob.ExportStates.CompletedWithErrors:
                            return 100;
                        case ExportJob.ExportStates.Completed:
                            return 0;
                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Cancelled:
                            return 1;
                        case ExportJob.ExportStates.Failed:
                            return 102;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(_lastErrorMessage))
                {
                    return 101; // Error other than export (validation error)
                }
                return 0;

            }
        }

        /// <summary>
        /// Returns a fixed text for a cancelled job. Otherwise it returns the first Error-level
        /// message, searching device-independent results first and then, for each device, its
        /// general results before its video clip results. It falls back to the stored validation
        /// message, which may be empty.
        /// </summary>
        public override string LastErrorString
        {
            get
            {
                if (_exportJob != null)
                {
                    if (_exportJob.ExportState == ExportJob.ExportStates.Cancelled)
                    {
                        return "Exporting has been canceled!";
                    }

                    if (_exportJob.ExportDetails?.ExportResults != null)
                    {
                        IExportResults exportResults = _exportJob.ExportDetails.ExportResults;
                        foreach (ExportResult exportResult in exportResults.DeviceIndependentExportResultCollection.ExportResults)
                        {
                            if (exportResult.MessageLevel == MessageLevel.Error)
                            {
                                return exportResult.Message;
                            }
                        }
                        foreach (ExportDeviceInformation exportDeviceInformation in exportResults.ExportDeviceInformations)
                        {
                            if (exportResults.GeneralExportResultCollection[exportDeviceInformation] != null)
                            {
                                foreach (ExportResult exportResult in exportResults.GeneralExportResultCollection[exportDeviceInformation])
                                {
                                    if (exportResult.MessageLevel == MessageLevel.Error)
                                    {
                                        return exportResult.Message;
                                    }
                                }
                            }
                            if (exportResults.VideoClipExportResultCollection[exportDeviceInformation] != null)
                            {
                                foreach (ExportResult exportResult in exportResults.VideoClipExportResultCollection[exportDeviceInformation])
                                {
                                    if (exportResult.MessageLevel == MessageLevel.Error)
                                    {
                                        return exportResult.Message;
                                    }
                                }
                            }
                        }
                    }
                }
                return _lastErrorMessage;
            }
        }

        /// <summary>
        /// The lists are reset even when no job exists, so callers must set CameraList and
        /// AudioList again before the next StartExport.
        /// </summary>
        public override void EndExport()
        {
            if (_exportJob != null)
            {
                _exportJob.ProgressChanged -= _exportJob_ProgressChanged;
                _exportJob = null;
                _progress = 0;
            }
            _cameraList = new List<Item>();
            _audioList = new List<Item>();
        }
    }
}
