/*
 * Bridges the platform WAV export API onto the client's export job machinery for audio-only
 * exports. Callers set codec, name, targets and AudioList, then call StartExport, which builds an
 * ExportData, validates it and queues an ExportJob with the application's job manager. While the
 * job runs, Progress, LastError and LastErrorString read its state and the progress captured from
 * its events. EndExport detaches from the job and clears the audio list, so AudioList must be set
 * again before the next StartExport.
 */
namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using VideoOS.RemoteClient.Application.Common;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
    using VideoOS.RemoteClient.Application.Data.Export;
    using VideoOS.RemoteClient.Application.Data.Export.Formats;
    using VideoOS.RemoteClient.Application.Data.Export.Job;
    using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
    using VideoOS.RemoteClient.Application.Data.Export.Validation;
    using VideoOS.RemoteClient.Application.Managers;
    using VideoOS.RemoteClient.Application.Managers.OptionManagers;
    using VideoOS.UI.Common.IoC.DoNotUse;
    using VideoOS.RemoteClient.Application.UI.Export.DataValidation;

    public class PlatformWAVExporter : VideoOS.Platform.Data.IWAVExporter
    {
        public PlatformWAVExporter()
        {
            // Resolved once and used both to pick a free export name and to validate the full
            // export data.
            _exportDataValidator = NotRecommendedIoCUtils.ResolveDependency<IExportDataValidator>(true);
            // Default codec description; GetSelectedCodec compares it case-insensitively against
            // installed codec descriptions and falls back to the preferred codec when none
            // matches.
            _codec = "Cinepak Codec by Radius";
            // The default export name is the current short date and long time joined by a space,
            // each passed through ReplaceInvalidChars so separators that are illegal in paths do
            // not end up in the name.
            string defaultName = string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToShortDateString()),
                FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToLongTimeString()));
            _exportName = defaultName;
            _exportToDisk = true;
            _exportToMediaBurner = false;
        }

        private readonly IExportDataValidator _exportDataValidator;

        /// <summary>
        /// Set only by a successful StartExport and cleared by EndExport; the status properties
        /// below report on the job while it is set.
        /// </summary>
        private ExportJob _exportJob;

        /// <summary>
        /// Holds a validation failure message from StartExport; LastError reports it as 101 only
        /// while no job is held.
        /// </summary>
        private string _lastErrorMessage = string.Empty;

        /// <summary>
        /// Last progress value pushed by the job's ProgressChanged event; Progress caps it at 99
        /// until the job reaches a final state.
        /// </summary>
        private int _progress;

        private string _codec;
        private string _exportName;
        private bool _exportToDisk;
        private bool _exportToMediaBurner;
        private System.Collections.Generic.List<VideoOS.Platform.Item> _audioList = new System.Collections.Generic.List<VideoOS.Platform.Item>();

        public override string Codec
        {
            get { return _codec; }
            set { _codec = value; }
        }


        public override string ExportName
        {
            get { return _exportName; }
            set { _exportName = value; }
        }

        public override bool ExportToDisk
        {
            get { return _exportToDisk; }
            set { _exportToDisk = value; }
        }

        public override bool ExportToMediaBurner
        {
            get { return _exportToMediaBurner; }
            set { _exportToMediaBurner = value; }
        }

        public override List<VideoOS.Platform.Item> AudioList
        {
            get { return _audioList; }
            // A null assignment is replaced by an empty list, so _audioList is never null through
            // this setter.
            set { _audioList = (value == null) ? new List<VideoOS.Platform.Item>() : value; ; }
        }

        /// <summary>
        /// Lists the descriptions of all codecs known to AviCodecHelper, the same strings
        /// GetSelectedCodec matches, so assigning one of them to Codec selects that codec.
        /// </summary>
        public override string[] CodecList
        {
            get
            {
                AviCodecHelper helper = new AviCodecHelper();
                List<string> ret = new List<string>();
                foreach (AviCodecViewModel availableCodec in helper.AllCodecs)
                {
                    string codecDescription = availableCodec.NativeCodec.Description;
                    ret.Add(codecDescription);
                }

                return ret.ToArray();
            }
        }

        public override bool StartExport(System.DateTime start, System.DateTime end)
        {
            // With no audio devices nothing is exported; the previous error message is left
            // untouched in this case.
            if (_audioList.Count == 0)
            {
                return false;
            }

            // Clears any message from an earlier attempt so LastError and LastErrorString reflect
            // only this call.
            _lastErrorMessage = string.Empty;


            var exportData = new ExportData(true);
            exportData.BaseExportName = ExportName;
            exportData.ExportPath = Path;
            exportData.ExportToOptics = ExportToMediaBurner;
            // The same start–end interval is used as the default interval and for each audio
            // device below.
            exportData.DefaultTimeInterval = new VideoOS.Platform.Util.TimeInterval(start, end);
            if (exportData.ExportToOptics)
            {
                // Recorders are detected on demand before the drive letter is read, so the burner
                // target refers to a detected device.
                if (Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectedRecorders.Count == 0)
                {
                    Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectRecorders();
                }
                exportData.OpticalRecorderDriveLetter = MediaBurnerDriverLetter.ToString();
            }
            exportData.ExportToPath = ExportToDisk;


            // The cast yields null if the format data is not the DRARIVEL type, and the following lines
            // would then throw.
            VideoClipFormatDataDRARIVEL videoClipFormatData = exportData.VideoClipFormatData as VideoClipFormatDataDRARIVEL;

            if (_audioList != null)
            {
                videoClipFormatData.AudioDevices = new List<ExportSettings>();
                foreach (VideoOS.Platform.Item audio in _audioList)
                {
                    // Each audio item becomes one ExportSettings entry carrying its object id and
                    // name, and the requested interval is offered to the export data for that
                    // entry.
                    var es = new ExportSettings();
                    es.ExportDeviceSetting = new ExportDeviceSetting();
                    es.ExportDeviceSetting.DeviceId = audio.FQID.ObjectId;
                    es.ExportDeviceSetting.DeviceName = audio.Name;
                    exportData.TryAddInterval(es, new VideoOS.Platform.Util.TimeInterval(start, end));
                    videoClipFormatData.AudioDevices.Add(es);
                }
            }


            exportData.VideoClipFormatExportAvailable = true;
            videoClipFormatData.IncludeFormat = true;
            videoClipFormatData.AudioSampleDepth = AudioSampleDepth;
            videoClipFormatData.AudioSampleRate = AudioSampleRate;
            videoClipFormatData.Channels = Channels;
            videoClipFormatData.Filename = FileName;

            if (_audioList.Count > 0)
            {
                // Marks the clip as audio-only, so no video is written into the file.
                exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.AudioOnly;
            }
            
            // Resolves the Codec string to an installed codec and writes the chosen name back into
            // Codec, so after the call Codec names the codec actually used, such as the preferred
            // one when no match was found.
            AviCodecViewModel selectedCodec = GetSelectedCodec();
            exportData.VideoClipFormatData.SelectedCodec = new AviCodecData();
            exportData.VideoClipFormatData.SelectedCodec.ConfigurationData = selectedCodec.ConfigurationData;
            exportData.VideoClipFormatData.SelectedCodec.Name = selectedCodec.Name;

            Codec = exportData.VideoClipFormatData.SelectedCodec.Name;
              
            // Still images and the player format are switched off so only the audio clip format is
            // produced.
            exportData.StillImageFormatData.IncludeFormat = false;
            exportData.SmartClientPlayerFormatData.IncludeFormat = false;
           
            // If there are no included items, or neither disk nor media burner is targeted, the
            // method falls through to return false without setting an error message.
            if (exportData.IncludedViewItemsSettings.Any())
            {
                if (exportData.ExportToOptics || exportData.ExportToPath)
                {
                    IOptionManager optionManager = Application.ControllerManager.ApplicationController.OptionManager;

                    // Ensure that next available name will be selected if name already used.
                    ValidationResult validationResult =
                        ExportDataHelper.TrySelectAvailableExportName(exportData, _exportDataValidator);

                    // Full validation runs only when a free name was found; the first failing
                    // result is turned into the message returned by LastErrorString.
                    if(validationResult == ValidationResult.OK)
                    {
                        validationResult = _exportDataValidator.ValidateExportDataFull(exportData, optionManager);
                    }

                    if (validationResult != ValidationResult.OK)
                    {
                        _lastErrorMessage = _exportDataValidator.GetErrorMessage(validationResult);
                        return false;
                    }

                    // The job is initialized and its progress event hooked before it is handed to
                    // the JobManager, which then runs it.
                    _exportJob = new ExportJob(exportData, Application.ControllerManager);
                    _exportJob.Initialize();
                    _exportJob.ProgressChanged += _exportJob_ProgressChanged;
                    ((VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController)Application.ControllerManager.ApplicationController).JobManager.AddJob(_exportJob);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Forwards cancellation to the running job; without a job this does nothing. The job keeps
        /// being reported until EndExport.
        /// </summary>
        public override void Cancel()
        {
            if (_exportJob != null)
            {
                _exportJob.Cancel();
            }
        }

        /// <summary>
        /// Unhooks the progress handler so the discarded job no longer updates this instance, and
        /// resets progress to 0; the audio list is cleared even when no job was started.
        /// </summary>
        public override void EndExport()
        {
            if (_exportJob != null)
            {
                _exportJob.ProgressChanged -= _exportJob_ProgressChanged;
                _exportJob = null;
                _progress = 0;
            }

            _audioList = new List<VideoOS.Platform.Item>();
        }

        /// <summary>
        /// Starts from the preferred codec and, when Codec is non-empty, replaces it with the first
        /// codec whose description equals Codec ignoring case; for example a Codec of lowercase
        /// text matching a listed description selects that codec, and an unknown name keeps the
        /// preferred one.
        /// </summary>
        private AviCodecViewModel GetSelectedCodec()
        {
            AviCodecHelper helper = new AviCodecHelper();
            AviCodecViewModel codec = helper.PreferredCodec;

            if (Codec != null && !Codec.Equals(""))
            {
                foreach (var availableCodec in helper.AllCodecs)
                {                    
                    string codecDescription = availableCodec.NativeCodec.Description;
                    codecDescription = codecDescription.ToLower(CultureInfo.InvariantCulture);
                    if (codecDescription.Equals(Codec.ToLower(CultureInfo.InvariantCulture)))
                    {
                        codec = availableCodec;
                        break;
                    }
                }
            }

            return codec;
        }

        private void _exportJob_ProgressChanged(object sender, ProgressEventArgs e)
        {
            _progress = e.Progress;
        }

        /// <summary>
        /// Maps the job state to a percentage: 0 before start or with no job, the event progress
        /// capped at 99 while preparing, exporting, waiting or cancelling, and 100 for any final
        /// state including failure and cancellation; an event reporting 100 during Exporting
        /// therefore still yields 99.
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
                            return Math.Min(99, this._progress);
                        case ExportJob.ExportStates.Cancelled:
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                            return 100;
                        case ExportJob.ExportStates.Failed:
                            return 100;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns a status code from the job state: -1 while running, 0 on completion, 1 when
        /// cancelling or cancelled, 100 when completed with errors and 102 on failure; with no job
        /// it returns 101 if a validation message is held and 0 otherwise.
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
                    return 101;
                }

                return 0;
            }
        }

        /// <summary>
        /// For a cancelled job returns a fixed text; otherwise returns the first Error-level
        /// message, searching device-independent results first, then for each device its general
        /// results and then its video clip results, and falls back to the stored validation
        /// message.
        /// </summary>
        public override string LastErrorString
        {
            get
            {
                if (_exportJob != null)
                {
                    if (_exportJob.ExportState == ExportJob.ExportStates.Cancelled)
                        return "Exporting has been canceled!";

                    if (_exportJob.ExportDetails?.ExportResults != null)
                    {
                        var exportResults = _exportJob.ExportDetails.ExportResults;
                        foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult result in exportResults.DeviceIndependentExportResultCollection.ExportResults)
                        {
                            if (result.MessageLevel == VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MessageLevel.Error)
                            {
                                return result.Message;
                            }
                        }

                        foreach (ExportDeviceInformation ei in exportResults.ExportDeviceInformations)
                        {
                            if (exportResults.GeneralExportResultCollection[ei] != null)
                            {
                                foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult result in exportResults.GeneralExportResultCollection[ei])
                                {
                                    if (result.MessageLevel == VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MessageLevel.Error)
                                    {
                                        return result.Message;
                                    }
                                }
                            }
                            
                            if (exportResults.VideoClipExportResultCollection[ei] != null)
                            {
                                foreach (VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common.ExportResult result in exportResults.VideoClipExportResultCollection[ei])
                                {
                                    if (result.MessageLevel == VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MessageLevel.Error)
                                    {
                                        return result.Message;
                                    }
                                }
                            }
                        }
                    }
                }

                return _lastErrorMessage;
            }
        }
    }
}
