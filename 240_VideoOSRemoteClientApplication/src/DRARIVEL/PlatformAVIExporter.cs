/*
 * Adapts the application's export machinery to the IAVIExporter interface: callers set camera and
 * audio lists, codec, frame and audio settings and an optional overlay, then start an export.
 * StartExport(DateTime, DateTime) turns those settings into an ExportData, validates it and hands
 * an ExportJob to the application's job manager. StartExport(sequences) instead gives a list of
 * sequence elements to PlatformAVISequenceExporter, which drives an AVIExportClient directly and
 * polls it on a background thread. Progress and Cancel act on whichever of the two is active,
 * checking the job first, while LastError and LastErrorString check the sequence exporter first.
 * EndExport detaches handlers, drops the active exporter and clears the device lists; all other
 * settings carry over to the next export.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using VideoOS.AVIExporterClient;
using VideoOS.Common.CommandApi;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;
using Rectangle = System.Drawing.Rectangle;
using ErrorCode = VideoOS.AVIExporterClient.ErrorCode;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Holds settings between calls. Nothing reaches an exporter until one of the StartExport
    /// overloads copies the settings across.
    /// </summary>
    public class PlatformAVIExporter : IAVIExporter
    {
        private readonly IExportDataValidator _exportDataValidator;
        private ExportJob _exportJob;

        /// <summary>
        /// Fills in the defaults that StartExport copies into the export format. The export name is
        /// the culture's short date and long time strings, each passed through ReplaceInvalidChars
        /// and joined by a single space.
        /// </summary>
        public PlatformAVIExporter()
        {
            _exportDataValidator = NotRecommendedIoCUtils.ResolveDependency<IExportDataValidator>(true);

            Codec = "Cinepak Codec by Radius";
            FrameRate = 0;
            Channels = 1;
            AudioSampleRate = 8000;
            AudioSampleDepth = 16;
            Width = 0;
            Height = 0;
            _autoSplitExportFile = true;
            // Passed unchanged as MaxFileSize in the format data, and to SetMaxAVIFileSize on the
            // sequence path.
            MaxAVIFileSize = 536870912;

            const string nameTemplate = "{0} {1}";
            var date = FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToShortDateString());
            var time = FilePathValidator.ReplaceInvalidChars(DateTime.Now.ToLongTimeString());

            ExportName = string.Format(CultureInfo.InvariantCulture, nameTemplate, date, time);

            ExportToDisk = true;
            ExportToMediaBurner = false;
        }

        /// <summary>
        /// Nothing to prepare here; each StartExport call creates its own export objects.
        /// </summary>
        public override void Init()
        {
        }

        public override void Close()
        {
        }

        private List<Item> _cameraList = new List<Item>();
        /// <summary>
        /// Both list setters turn null into an empty list, so the Count checks in StartExport never
        /// see null.
        /// </summary>
        public override List<Item> CameraList
        {
            get => _cameraList;
            set => _cameraList = value ?? new List<Item>();
        }

        private List<Item> _audioList = new List<Item>();
        public override List<Item> AudioList
        {
            get => _audioList;
            set => _audioList = value ?? new List<Item>();
        }

        private bool _autoSplitExportFile;
        public override bool AutoSplitExportFile
        {
            get => _autoSplitExportFile;
            set => _autoSplitExportFile = value;
        }

        public override string Path { get; set; }
        public override string Filename { get; set; }
        public override bool Timestamp { get; set; }
        public override string Codec { get; set; }

        /// <summary>
        /// Built fresh from AviCodecHelper on every read. These description strings are what
        /// GetSelectedCodec compares against Codec, ignoring case.
        /// </summary>
        public override string[] CodecList
        {
            get
            {
                var codecHelper = new AviCodecHelper();
                var codecs = new List<string>();
                foreach (var codec in codecHelper.AllCodecs)
                {
                    var name = codec.NativeCodec.Description;
                    codecs.Add(name);
                }
                return codecs.ToArray();
            }
        }
        public override int FrameRate { get; set; }
        public override int Width { get; set; }
        public override int Height { get; set; }
        public override int Channels { get; set; }
        public override int AudioSampleRate { get; set; }
        public override int AudioSampleDepth { get; set; }
        public override Rectangle Window { get; set; }

        private Bitmap _overlayImage;
        private int _verticalOverlayPosition;
        private int _horizontalOverlayPosition;
        private bool _ignoreAspect;

        private double _scaleFactor = 1.0;

        /// <summary>
        /// Returns false and keeps any earlier overlay when the bitmap is null. The stored values
        /// are read only by StartExport(DateTime, DateTime); the sequence path does not use them.
        /// </summary>
        public override bool SetOverlayImage(Bitmap overlayBitmap, int verticalOverlayPosition,
            int horizontalOverlayPosition, double scaleFactor, bool ignoreAspect)
        {
            if (overlayBitmap == null)
                return false;

            _overlayImage = overlayBitmap;
            _verticalOverlayPosition = verticalOverlayPosition;
            _horizontalOverlayPosition = horizontalOverlayPosition;
            _scaleFactor = scaleFactor;
            _ignoreAspect = ignoreAspect;

            return true;
        }

        /// <summary>
        /// Start export to AVI
        /// 
        /// The settings set before should now be used for the exporting
        /// </summary>
        public override bool StartExport(DateTime start, DateTime end)
        {
            // Break if we don't have cameras to export
            if (_cameraList.Count == 0 && _audioList.Count == 0)
                return false;

            // Cleared so that LastError and LastErrorString report only a validation failure from
            // this attempt.
            _lastErrorMessage = String.Empty;

            //Set up export objects
            var exportData = new ExportData(DRARIVELData: true);
            exportData.BaseExportName = ExportName;
            exportData.ExportPath = Path;
            exportData.ExportToOptics = ExportToMediaBurner;
            exportData.DefaultTimeInterval = new TimeInterval(start, end);
            // Recorders are detected only when none are known yet, and the drive letter is then
            // passed on as a string.
            if (exportData.ExportToOptics)
            {
                if (Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager
                        .DetectedRecorders.Count == 0)
                    Application.ControllerManager.ApplicationController.OpticalMediaRecorderManager.DetectRecorders();

                exportData.OpticalRecorderDriveLetter = MediaBurnerDriverLetter.ToString();
            }

            exportData.ExportToPath = ExportToDisk;

            // The lines further down use this result without a null check, so they rely on the
            // format data being of this type.
            var videoExportFormat = exportData.VideoClipFormatData as VideoClipFormatDataDRARIVEL;
            // Add items
            //---------   
            if (_cameraList != null)
            {
                // Each camera gets its own ExportSettings carrying the device id, name and the
                // start..end interval. The zoom is attached after TryAddInterval, to the same
                // settings object.
                foreach (var item in _cameraList)
                {
                    // Create settings for device
                    var settings = new ExportSettings();
                    settings.ExportDeviceSetting = new ExportDeviceSetting();
                    settings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    settings.ExportDeviceSetting.DeviceName = item.Name;

                    // Add to export
                    exportData.TryAddInterval(settings, new TimeInterval(start, end));

                    // A zoom is set only when the window has positive height and width. For
                    // example, Width 640, Height 480 and Window (10,20,320,240) give a
                    // DigitalZoomRectangle with size 640×480 and rectangle (10,20,320,240).
                    if (Window.Height > 0)
                        if (Window.Width > 0)
                            settings.ExportDeviceSetting.DigitalZoomRectangle = new DigitalZoomRectangle(new Size(Width, Height), new Rectangle(Window.Left, Window.Top, Window.Width, Window.Height));
                }
            }

            // Add mediaitems
            //---------------
            if (_audioList != null)
            {
                // A new list replaces any earlier one, so audio devices from a previous start do
                // not carry over. Audio settings get their interval directly and are kept only in
                // this list, not passed through TryAddInterval.
                videoExportFormat.AudioDevices = new List<ExportSettings>();
                foreach (var item in _audioList)
                {
                    // Create settings for device
                    var settings = new ExportSettings();
                    settings.ExportDeviceSetting = new ExportDeviceSetting();
                    settings.ExportDeviceSetting.DeviceId = item.FQID.ObjectId;
                    settings.ExportDeviceSetting.DeviceName = item.Name;

                    // Add to export
                    settings.TimeIntervals.Add(new TimeInterval(start, end));

                    videoExportFormat.AudioDevices.Add(settings);
                }
            }

            // Add export format
            //------------------
            exportData.VideoClipFormatExportAvailable = true;
            videoExportFormat.IncludeFormat = true;
            videoExportFormat.AddTimeStamp = Timestamp;
            videoExportFormat.FrameRate = FrameRate;
            videoExportFormat.Height = Height;
            videoExportFormat.Width = Width;
            videoExportFormat.AudioSampleDepth = AudioSampleDepth;
            videoExportFormat.AudioSampleRate = AudioSampleRate;
            videoExportFormat.Channels = Channels;
            videoExportFormat.Filename = Filename;
            videoExportFormat.AutoSplitExportFile = AutoSplitExportFile;
            videoExportFormat.MaxFileSize = MaxAVIFileSize;
            videoExportFormat.OverlayImage = _overlayImage;
            videoExportFormat.VerticalOverlayPosition = _verticalOverlayPosition;
            videoExportFormat.HorizontalOverlayPosition = _horizontalOverlayPosition;
            videoExportFormat.ScaleFactor = _scaleFactor;
            videoExportFormat.IgnoreAspect = _ignoreAspect;

            // Both lists non-empty gives VideoAudio, and audio only gives AudioOnly. The else
            // branch means cameras only, because the case with both lists empty has already
            // returned false.
            if (_cameraList.Count > 0 && _audioList.Count > 0)
            {
                exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.VideoAudio;
            }
            else
            {
                if (_audioList.Count > 0)
                {
                    exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.AudioOnly;
                }
                else
                {
                    exportData.VideoClipFormatData.SelectedFormat = VideoClipFormatData.Format.VideoOnly;
                }
            }
            // Codec is then overwritten with the resolved codec's Name. A name that matched
            // nothing is therefore replaced by the preferred codec's name after this call.
            var foundCodec = GetSelectedCodec();

            exportData.VideoClipFormatData.SelectedCodec = new AviCodecData();
            exportData.VideoClipFormatData.SelectedCodec.ConfigurationData = foundCodec.ConfigurationData;
            exportData.VideoClipFormatData.SelectedCodec.Name = foundCodec.Name;
            Codec = exportData.VideoClipFormatData.SelectedCodec.Name;

            // Only the video clip format is produced.
            exportData.StillImageFormatData.IncludeFormat = false;
            exportData.SmartClientPlayerFormatData.IncludeFormat = false;

            // Make sure we got something to export
            if (exportData.IncludedViewItemsSettings.Any())
            {
                // If nothing was included, or neither disk nor optical output is chosen, the
                // method returns false with _lastErrorMessage still empty.
                if (exportData.ExportToOptics|| exportData.ExportToPath)
                {
                    var optionManager = Application.ControllerManager.ApplicationController
                        .OptionManager;

                    // Fix possible problems in name etc. by trying to correct it automatically
                    var validationResult = ExportDataHelper.TrySelectAvailableExportName(exportData, _exportDataValidator);
                    if (validationResult == ValidationResult.OK)
                        validationResult = _exportDataValidator.ValidateExportDataFull(exportData, optionManager);

                    if (validationResult != ValidationResult.OK)
                    {
                        _lastErrorMessage = _exportDataValidator.GetErrorMessage(validationResult);
                        return false;
                    }

                    // The job is initialized and its progress event wired to _progress before the
                    // job manager receives it. From then on Progress and LastError read the job's
                    // ExportState.
                    _exportJob = new ExportJob(exportData, Application.ControllerManager);
                    _exportJob.Initialize();
                    _exportJob.ProgressChanged += _exportJob_ProgressChanged;
                    ((ApplicationController)Application.ControllerManager.ApplicationController).JobManager.AddJob(_exportJob);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts from PreferredCodec and replaces it with the first codec whose description equals
        /// Codec in invariant lower case. For example, Codec "ABC codec" matches the description
        /// "abc Codec". A null or empty Codec keeps the preferred codec.
        /// </summary>
        private AviCodecViewModel GetSelectedCodec()
        {
            var codecHelper = new AviCodecHelper();

            // Try to find a codec matching the current name.
            var foundCodec = codecHelper.PreferredCodec;
            // Compare against stored/selected codec
            if (Codec != null && !Codec.Equals(""))
            {
                foreach (var codec in codecHelper.AllCodecs)
                {
                    var name = codec.NativeCodec.Description;
                    name = name.ToLower(CultureInfo.InvariantCulture);

                    if (name.Equals(Codec.ToLower(CultureInfo.InvariantCulture)))
                    {
                        foundCodec = codec;
                        break;
                    }
                }
            }

            return foundCodec;
        }

        /// <summary>
        /// Resets progress and replaces any earlier sequence exporter. Its progress events feed the
        /// same handler as the job path. The output file is Path combined with Filename.
        /// </summary>
        public override bool StartExport(IEnumerable<SequenceAviExportElement> sequences)
        {
            _progress = 0;
            _sequenceExporter = new PlatformAVISequenceExporter(sequences);
            _sequenceExporter.ProgressChanged += _exportJob_ProgressChanged;

            return _sequenceExporter.StartExport(
                (uint)FrameRate
                , (uint)Width
                , (uint)Height
                , Timestamp
                , AutoSplitExportFile
                , MaxAVIFileSize
                , GetSelectedCodec()
                , System.IO.Path.Combine(Path, Filename));

        }

        /// <summary>
        /// Shared by both export paths. On the sequence path it is written from the exporter's
        /// monitor thread.
        /// </summary>
        private int _progress;
        private PlatformAVISequenceExporter _sequenceExporter;

        private void _exportJob_ProgressChanged(object sender, ProgressEventArgs e)
        {
            _progress = e.Progress;
        }

        /// <summary>
        /// While a job is in flight the value is capped at 99, so 100 appears only once the job
        /// reaches a terminal state. On the sequence path the last reported value is returned as
        /// is; the exporter reports 100 on error, on cancel and when the file is complete.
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
                            {
                                return 0;
                            }
                        case ExportJob.ExportStates.Preparing:
                        case ExportJob.ExportStates.Exporting:
                        case ExportJob.ExportStates.Cancelling:
                        case ExportJob.ExportStates.Waiting:
                            {
                                return Math.Min(99, _progress);
                            }
                        case ExportJob.ExportStates.Cancelled:
                        case ExportJob.ExportStates.Completed:
                        case ExportJob.ExportStates.CompletedWithErrors:
                        case ExportJob.ExportStates.Failed:
                            {
                                return 100;
                            }
                    }
                }
                else if (_sequenceExporter != null)
                {
                    return _progress;
                }

                return 0;
            }
        }

        /// <summary>
        /// A job takes precedence; the sequence exporter is cancelled only when no job exists.
        /// </summary>
        public override void Cancel()
        {
            if (_exportJob != null)
                _exportJob.Cancel();
            else if (_sequenceExporter != null)
                _sequenceExporter.Cancel();
        }

        /// <summary>
        /// 0: All ok
        /// 1: Export cancelled
        /// 100: Export completed with errors
        /// 101: Export could not be started
        /// 102: Export failed
        /// -1: Export not finished yet
        /// </summary>
        public override int LastError 
        {
            get
            {
                // The sequence exporter's value is 0 until its StartExport sets it to -1, and
                // stays -1 until the monitor or Cancel sets a final code. Unlike Progress, a
                // Cancelling job already maps to 1 here.
                if (_sequenceExporter != null)
                    return _sequenceExporter.LastError;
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
                else if (!String.IsNullOrWhiteSpace(_lastErrorMessage))
                    return 101;

                // Also reached when the job's state matches none of the cases above.
                return 0;
            }
        }
        private string _lastErrorMessage = String.Empty;

        public override string LastErrorString
        {
            get
            {
                // The search order is the sequence exporter's text, then the fixed text for a
                // cancelled job. After that come the first Error-level message among
                // device-independent results, then each device's general results, then its video
                // clip results. _lastErrorMessage is the final fallback.
                if (_sequenceExporter != null)
                    return _sequenceExporter.LastErrorString;
                if (_exportJob != null)
                {
                    if (_exportJob.ExportState == ExportJob.ExportStates.Cancelled)
                        return "Exporting has been canceled!";

                    if (_exportJob.ExportDetails?.ExportResults != null)
                    {
                        var exportResult = _exportJob.ExportDetails.ExportResults;

                        // First check device independent
                        foreach (var exportResultDeviceIndependent in exportResult.DeviceIndependentExportResultCollection.ExportResults)
                        {
                            if (exportResultDeviceIndependent.MessageLevel == MessageLevel.Error)
                                return exportResultDeviceIndependent.Message;
                        }

                        // then check device dependent
                        foreach (var exportDeviceInformation in exportResult.ExportDeviceInformations)
                        {
                            // The indexer can return null for a device without results, so each
                            // collection is checked before it is iterated.
                            if (exportResult.GeneralExportResultCollection[exportDeviceInformation] != null)
                            {
                                foreach (var exportResultDeviceDependent in exportResult.GeneralExportResultCollection[exportDeviceInformation])
                                {
                                    if (exportResultDeviceDependent.MessageLevel == MessageLevel.Error)
                                        return exportResultDeviceDependent.Message;
                                }
                            }

                            if (exportResult.VideoClipExportResultCollection[exportDeviceInformation] != null)
                            {
                                foreach (var exportVideoExportResult in exportResult.VideoClipExportResultCollection[exportDeviceInformation])
                                {
                                    if (exportVideoExportResult.MessageLevel == MessageLevel.Error)
                                        return exportVideoExportResult.Message;
                                }
                            }
                        }
                    }
                }
                return _lastErrorMessage;
            }
        }
        /// <summary>
        /// Cleanup after the export
        /// </summary>
        public override void EndExport()
        {
            // On the job branch, _progress is reset to 0. On the sequence branch it is left as it
            // is, and the next sequence StartExport resets it. The sequence exporter's own
            // EndExport joins its monitor thread and disposes the client.
            if (_exportJob != null)
            {
                _exportJob.ProgressChanged -= _exportJob_ProgressChanged;
                _exportJob = null;
                _progress = 0;
            }
            else if (_sequenceExporter != null)
            {
                _sequenceExporter.ProgressChanged -= _exportJob_ProgressChanged;
                _sequenceExporter.EndExport();
                _sequenceExporter = null;
            }

            //Remove selected items
            _cameraList = new List<Item>();
            _audioList = new List<Item>();
        }
    }

    /// <summary>
    /// An exporter class that will export, build and save an AVI from a list of SequenceAviExportElements
    /// </summary>
    internal class PlatformAVISequenceExporter 
    {
        /// <summary>
        /// Created in StartExport and set back to null by Cancel, EndExport or a failed start. A
        /// non-null value is what makes StartExport refuse a second start.
        /// </summary>
        private AVIExportClient _aviExportClient;
        private List<ExportElement> _exportElements;
        private Thread _thread;

        /// <summary>
        /// -1 while running, 0 when the file completed, 1 after Cancel, 100 when the client
        /// reported an error, 101 when a camera had no data.
        /// </summary>
        public int LastError { get; set; }
        public string LastErrorString { get; set; }
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Loop flag for ExportMonitor; Cancel and EndExport clear it before joining the thread.
        /// </summary>
        private bool _keepRunning = true;
        private object _updateTokenServerIdsLock = new object();

        /// <summary>
        /// Server ids whose login token changed. The event handler adds them on the raising thread,
        /// and the monitor thread drains them; both sides use _updateTokenServerIdsLock.
        /// </summary>
        private readonly HashSet<Guid> _updateTokenServerIds = new HashSet<Guid>();

        /// <summary>
        /// Only wraps each sequence element. CameraDevice and ExportConfiguration are filled in by
        /// StartExport.
        /// </summary>
        public PlatformAVISequenceExporter(IEnumerable<SequenceAviExportElement> sequenceExportElements)
        {
            _exportElements = new List<ExportElement>(sequenceExportElements.Select(s => 
                new ExportElement
                {
                    SequenceExportElement = s
                }));
        }

        public bool StartExport(uint frameRate, uint width, uint height, bool includeTimestamp,
            bool autoSplitExportFile, int maxAVIFileSize, AviCodecViewModel selectedCodec, string exportPath)
        {
            // Refuses when an export is already running or the list is empty; LastError is left
            // unchanged in both cases.
            if (_aviExportClient != null || !_exportElements.Any())
                return false;

            LastError = -1;
            LastErrorString = string.Empty;

            _aviExportClient = new AVIExportClient();

            // Subscribed before configurations are built, so a token change from here on is queued
            // for the monitor.
            Application.ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;

            var systemInformation = Application.ControllerManager.ApplicationController.SystemInformation;

            foreach (var exportElement in _exportElements)
            {
                // The `as` cast yields null when the device found is not a Camera.
                exportElement.CameraDevice = systemInformation.ServerConfiguration.GetDevice(exportElement.SequenceExportElement.Camera.FQID.ObjectId) as Camera;

                // The first element without recorded data stops the start: the client is disposed,
                // LastError is set to 101 and the message names that camera.
                if (!SetExportConnectionParameters(exportElement, systemInformation))
                {
                    _aviExportClient.Dispose();
                    _aviExportClient = null;

                    LastError = 101;
                    LastErrorString = string.Format(CultureInfo.CurrentCulture,
                                                Strings.PlatformAVISequenceExporter_StartExport_CameraHasNoData,
                                                exportElement.SequenceExportElement.Camera.Name);
                    return false;
                }
            }

            // The overall span runs from the first element's data start to the last element's data
            // end, so list order is taken as time order. For example, elements holding 10:00–10:05
            // and 10:20–10:30 give 10:00–10:30.
            var beginTime = _exportElements.First().ExportConfiguration.BeginTime;
            var endTime = _exportElements.Last().ExportConfiguration.EndTime;

            // A frame rate, width and height of 0 keep the recorded ones.
            _aviExportClient.OpenVideoStreams(frameRate, width, height, _exportElements.Select(s => s.ExportConfiguration).ToArray());

            _aviExportClient.SetIncludeTimeStamp(includeTimestamp);
            _aviExportClient.SetAutoSplitExportFile(autoSplitExportFile);
            _aviExportClient.SetMaxAVIFileSize(maxAVIFileSize);
            _aviExportClient.RemovableMasksLifted = Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted;

            // Polling starts before the client's StartExport is called and keeps running until
            // completion, an error, Cancel or EndExport.
            _thread = new Thread(ExportMonitor);
            _thread.Start();

            return _aviExportClient.StartExport(selectedCodec.NativeCodec, beginTime, endTime, exportPath);
        }

        /// <summary>
        /// LastError is set to 1 and the monitor is stopped and joined before the client is
        /// cancelled and disposed, so no poll runs against a disposed client. The final
        /// ProgressChanged(100) lets Progress report completion.
        /// </summary>
        public void Cancel()
        {
            if (_aviExportClient != null)
            {
                LastError = 1;
                _keepRunning = false;
                _thread.Join();
                _thread = null;

                _aviExportClient.Cancel();

                Application.ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;

                _aviExportClient.Dispose();
                _aviExportClient = null;

                ProgressChanged?.Invoke(this, new ProgressEventArgs(100));
            }
        }

        /// <summary>
        /// Same tear-down as Cancel but without cancelling the client. It does nothing when no
        /// client exists, for example after Cancel.
        /// </summary>
        public void EndExport()
        {
            if (_aviExportClient != null)
            {
                Application.ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;

                _keepRunning = false;
                _thread.Join();
                _thread = null;

                _aviExportClient.Dispose();
                _aviExportClient = null;
            }
        }

        /// <summary>
        /// Pairs a requested sequence with its resolved camera and with the configuration built for
        /// that camera's recorded data.
        /// </summary>
        class ExportElement
        {
            public SequenceAviExportElement SequenceExportElement { get; set; }
            public VideoExportConfiguration ExportConfiguration { get; set; }

            public Camera CameraDevice { get; set; }
        }

        /// <summary>
        /// Builds the camera configuration as an XML document, using the current login token for
        /// the camera's server, and returns its outer XML text.
        /// </summary>
        private string GetCameraConfigurationXml(Camera cameraDevice, DateTime startTime, DateTime endTime)
        {
            var loginToken = Application.ControllerManager.ServerCommandController.GetLoginToken(cameraDevice.ServerId);
            XmlDocument doc = Application.ControllerManager.ApplicationController.SystemInformation
                .BuildCameraConfigurationXml(cameraDevice, loginToken, startTime, endTime);

            return doc.OuterXml;
        }

        /// <summary>
        /// Fetches the login token on every call, so a configuration built after a token change
        /// carries the new token.
        /// </summary>
        private CameraConfiguration GetCameraConfiguration(Camera cameraDevice, DateTime startTime, DateTime endTime)
        {
            var loginToken = Application.ControllerManager.ServerCommandController.GetLoginToken(cameraDevice.ServerId);
            return Application.ControllerManager.ApplicationController.SystemInformation
                .BuildCameraConfiguration(cameraDevice, loginToken, startTime, endTime);
        }

        /// <summary>
        /// Inspects recorded data within the requested range and returns false when there is none.
        /// Otherwise the configuration uses the actual data bounds rather than the requested ones,
        /// and a null overlay text becomes empty.
        /// </summary>
        private bool SetExportConnectionParameters(ExportElement exportElement, ISystemInformation sysInfo)
        {
            var deviceParameters = MediaDataInspector.GetDataInformation(Application.ControllerManager, exportElement.CameraDevice,
                exportElement.SequenceExportElement.StartTime, exportElement.SequenceExportElement.EndTime);

            if (!deviceParameters.ContainsData)
                return false;

            var cameraConfiguration = GetCameraConfiguration(exportElement.CameraDevice, deviceParameters.BeginTime, deviceParameters.EndTime);

            exportElement.ExportConfiguration = new VideoExportConfiguration(cameraConfiguration,
                                                                deviceParameters.BeginTime,
                                                                deviceParameters.EndTime,
                                                                exportElement.SequenceExportElement.OverlayText ?? string.Empty);

            return true;
        }

        /// <summary>
        /// Runs on its own thread about every 100 ms. A client error is checked first: it sets
        /// LastError to 100 and the error text, reports 100 and ends the loop. Otherwise the
        /// progress is reported, for example 37 becomes ProgressChanged(37). A value of 100 or more
        /// sets LastError to 0 and ends the loop. Below that, queued token changes are applied
        /// before sleeping.
        /// </summary>
        private void ExportMonitor()
        {
            while (_keepRunning)
            {
                ErrorCode errorCode = _aviExportClient.GetLastErrorCode();

                if (errorCode != ErrorCode.NO_ERROR_OCCURRED)
                {
                    LastError = 100;
                    LastErrorString = VideoClipExporter.GetAviExportClientErrorString(_aviExportClient);

                    ProgressChanged?.Invoke(this, new ProgressEventArgs(100));
                    return;
                }

                uint progress = _aviExportClient.QueryProgress();

                ProgressChanged?.Invoke(this, new ProgressEventArgs((int)progress));

                //Has the file been created ?
                if (progress >= 100)
                {
                    LastError = 0;
                    return;
                }

                UpdateToken();
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Ids are queued only while a client exists. The set collapses repeated changes from one
        /// server between polls into a single refresh.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, ServerIdEventArgs e)
        {
            if (_aviExportClient != null)
            {
                lock (_updateTokenServerIdsLock)
                {
                    _updateTokenServerIds.Add(e.ServerId);
                }
            }
        }

        /// <summary>
        /// The queue is copied and cleared under the lock, so the handler can keep adding while
        /// configurations are rebuilt outside it.
        /// </summary>
        private void UpdateToken()
        {
            IEnumerable<Guid> serverIds;
            lock (_updateTokenServerIdsLock)
            {
                serverIds = _updateTokenServerIds.ToList();
                _updateTokenServerIds.Clear();
            }

            if (_aviExportClient != null && serverIds.Any())
            {
                List<CameraConfiguration> updatedCameraConfigurations = new List<CameraConfiguration>();

                foreach (var tokenServerId in serverIds)
                {
                    // Every element on a changed server gets a fresh configuration for its
                    // existing begin and end times. All of them are then passed to the client in
                    // one UpdateVideoConnectionParameters call.
                    foreach (var item in _exportElements.Where(s => s.CameraDevice.ServerId == tokenServerId))
                    {
                        item.ExportConfiguration.Configuration = GetCameraConfiguration(item.CameraDevice, item.ExportConfiguration.BeginTime, item.ExportConfiguration.EndTime);
                        updatedCameraConfigurations.Add(item.ExportConfiguration.Configuration);
                    }
                }

                if (updatedCameraConfigurations.Any())
                {
                    _aviExportClient.UpdateVideoConnectionParameters(updatedCameraConfigurations.ToArray());
                }
            }
        }
    }
}
