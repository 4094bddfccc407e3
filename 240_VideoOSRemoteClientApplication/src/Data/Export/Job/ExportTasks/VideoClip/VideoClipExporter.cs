/*
 * Exports one device's recorded video and audio for a time range into an AVI file, or a WAV file
 * for audio-only exports, through an AVIExportClient. DoWork creates the client and applies the
 * common setup. It then builds camera and audio connection configurations for the selected format,
 * opens the streams with their options, looks up the codec and hands over to StartWork. StartWork
 * starts the export and polls it every 100 ms for errors, progress and cancellation until it
 * finishes. Login-token changes reported by the server command controller are collected by an
 * event handler and replayed into the running export from the polling loop. Every outcome, success
 * or failure, is recorded in the shared ExportResultCollection rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.AVIExporterClient;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using AVICodec = VideoOS.AVIExporterClient.AVICodec;
using ErrorCode = VideoOS.AVIExporterClient.ErrorCode;
using AviStrings = VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings;
using DateTimeHelper = VideoOS.Utilities.DateTimeHelper.DateTimeFormatter;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>
    /// Exporter which create a new AVI file which contains information from a camera as bitmaps
    /// and information from microphones and speaker as sound.
    /// </summary>
    internal class VideoClipExporter : IFormatExporter
    {
        /// <summary>
        /// Used only by DoWork's catch block, to log the exception behind a generic failure entry.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        /// <summary>
        /// Taken from the export job in the constructor; its format, codec, slide and
        /// DRARIVEL-specific settings drive every setup step below.
        /// </summary>
        private readonly VideoClipFormatData _videoClipData;
        [NotNull]
        private readonly ExportJobData _exportJobData;

        /// <summary>
        /// Set only on the non-DRARIVEL audio path; either one stays null when permission is
        /// missing or the device has no audio in the range.
        /// </summary>
        private AudioDeviceConfiguration _microphoneConfiguration;
        private AudioDeviceConfiguration _speakerConfiguration;

        /// <summary>
        /// Null until CreateAudioExportProperties runs. Its entries go to OpenAudioStream in list
        /// order, and UpdateToken may replace them in place with configurations that carry a fresh
        /// token.
        /// </summary>
        private List<AudioDeviceConfiguration> _audioConnectionParameters;

        /// <summary>
        /// Stays null when there is no camera or the format needs no video; UpdateToken checks for
        /// null before rebuilding it.
        /// </summary>
        private VideoExportConfiguration _videoConnectionExportConfiguration;

        private readonly Camera _cameraDevice;
        private readonly Microphone _microphoneDevice;
        private readonly Speaker _speakerDevice;
        /// <summary>
        /// One mixing weight per entry in _audioConnectionParameters, in the same order. The two
        /// must keep the same length whenever they are passed together to OpenAudioStream.
        /// </summary>
        private double[] _weights;
        [NotNull]
        private readonly IControllerManager _controllerManager;

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Servers whose login token changed while the export client exists. The event handler adds
        /// to it and UpdateToken drains it on each poll, so a HashSet collapses repeated changes
        /// for one server into a single rebuild.
        /// </summary>
        private readonly HashSet<Guid> _updateTokenServerIds = new HashSet<Guid>();

        private int _progress;

        /// <summary>
        /// Raises ProgressChanged only when the value differs from the last one. For example, polls
        /// returning 40, 40, 41 produce two events, not three.
        /// </summary>
        protected int Progress
        {
            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    ProgressChanged?.Invoke(this, new ProgressEventArgs(value));
                }
            }
        }
        /// <summary>
        /// Built in the constructor after the camera, microphone and speaker are resolved; it
        /// decides what may be exported and receives the result collection as well.
        /// </summary>
        private readonly PermissionsProvider _permissionsProvider;

        /// <summary>
        /// The protected fields let a derived class that overrides StartWork reach the device,
        /// cancellation flag, live client and results.
        /// </summary>
        protected ExportDeviceInformation _cameraInformation;
        protected bool _isCancelled;
        protected AVIExportClient _aviExportClient;
        protected ExportResultCollection _exportResultCollection;

        public bool CanExport
        {
            // Asks the permissions provider about the format stored in the job data.
            get => _permissionsProvider.CanExport(_exportJobData.ExportData.VideoClipFormatData.SelectedFormat);
        }

        /// <summary>
        /// Resolves which devices take part: a camera brings its related speaker and microphone,
        /// while a standalone speaker or microphone is used on its own. It also subscribes to token
        /// changes, which Dispose undoes.
        /// </summary>
        public VideoClipExporter([NotNull] ExportDeviceInformation deviceInformation, [NotNull] ExportJobData exportJobData, [NotNull] IControllerManager controllerManager, [NotNull] ExportResultCollection exportResult)
        {
            deviceInformation.NullCheck(nameof(deviceInformation));
            exportJobData.NullCheck(nameof(exportJobData));
            controllerManager.NullCheck(nameof(controllerManager));
            exportResult.NullCheck(nameof(exportResult));

            _cameraInformation = deviceInformation;
            _exportJobData = exportJobData;
            _videoClipData = exportJobData.ExportData.VideoClipFormatData;
            _controllerManager = controllerManager;
            _exportResultCollection = exportResult;

            // This subscription keeps the exporter reachable from the controller until Dispose
            // removes it, so Dispose must be called once the exporter is no longer needed.
            controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;

            _cameraDevice = _cameraInformation.Device as Camera;

            if (_cameraDevice != null)
            {
                // When a camera has several related speakers or microphones, the last one of each
                // kind in RelatedDevices is the one kept.
                foreach (var device in _cameraDevice.RelatedDevices)
                {
                    if (device is Speaker speakerDevice)
                    {
                        _speakerDevice = speakerDevice;
                    }
                    else if (device is Microphone microphoneDevice)
                    {
                        _microphoneDevice = microphoneDevice;
                    }
                }
            }
            else
            {
                // Exporting device directly is also possible: Microphones or Speakers
                if (_cameraInformation.Device is Speaker speakerDevice)
                {
                    _speakerDevice = speakerDevice;
                }
                else if (_cameraInformation.Device is Microphone microphoneDevice)
                {
                    _microphoneDevice = microphoneDevice;
                }
            }

            // Must come after device resolution, because the provider is given the devices exactly
            // as resolved above.
            _permissionsProvider = new PermissionsProvider(_exportResultCollection, _cameraInformation, _cameraDevice,
                _microphoneDevice, _speakerDevice);
        }

        /// <summary>
        /// Unsubscribes from token changes and releases the export client. Calling it after DoWork
        /// has already closed the client is harmless, because the client field is null by then.
        /// </summary>
        public void Dispose()
        {
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;
            CloseAviExportClient();
        }

        /// <summary>
        /// Runs the whole export synchronously on the calling thread. Setup failures, a missing
        /// codec and exceptions all end as entries in the result collection, and the finally block
        /// always releases the client.
        /// </summary>
        public void DoWork()
        {
            try
            {
                _aviExportClient = new AVIExportClient();

                // Auto-split is turned on first; the DRARIVEL path in SetupVideoExport may later set it
                // from its own setting.
                SetupCommon();

                // A format not listed in the switch leaves success false, so it falls through to
                // the error branch below.
                bool success = false;
                switch (_videoClipData.SelectedFormat)
                {
                    // Audio-only still goes through the codec lookup and StartWork below;
                    // StartWork picks the .wav extension for this format.
                    case VideoClipFormatData.Format.AudioOnly:
                        CreateAudioExportProperties();
                        success = SetupAudioExport();
                        break;

                    case VideoClipFormatData.Format.VideoOnly:
                        CreateVideoExportProperties();
                        success = SetupVideoExport();
                        break;

                    // Audio properties are built first, so that SetupVideoExport finds the audio
                    // list and weights when it opens the audio stream after the video stream.
                    case VideoClipFormatData.Format.VideoAudio:
                        CreateAudioExportProperties();
                        CreateVideoExportProperties();
                        success = SetupVideoExport();
                        break;
                }

                if (success)
                {
                    AviCodecHelper helper = new AviCodecHelper();
                    AviCodecViewModel codec = helper.GetCodecByName(_videoClipData.SelectedCodec.Name, _videoClipData.SelectedCodec.ConfigurationData);
                    // The codec is matched by the selected name and its configuration data; when
                    // no match is found an error is recorded and the finally block still closes
                    // the client.
                    if (codec == null)
                    {
                        _exportResultCollection.Add(_cameraInformation, AviStrings.AViExportErrNoCodex, MessageLevel.Error);
                        return;
                    }
                    StartWork(codec.NativeCodec, _cameraInformation.StartTime, _cameraInformation.EndTime);
                }
                else
                {
                    // The generic message is added only when the collection holds no error yet, so
                    // an error recorded earlier is not followed by a second, vaguer one.
                    if (!_exportResultCollection.HasErrors)
                    {
                        string error = AviExportClientLastErrorMessage();
                        // Falls back to the generic unknown-error text when the client reports an
                        // empty or whitespace message.
                        string errorMessage = string.IsNullOrWhiteSpace(error) ? VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.UnknownError : error;
                        _exportResultCollection.Add(_cameraInformation, errorMessage, MessageLevel.Error);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions end up as a generic error entry for the device, and the details go
                // only to the debug log.
                _exportResultCollection.Add(_cameraInformation, VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.UnknownError, MessageLevel.Error);
                _logger.LogDebug(e, "VideoClipExporter - Could not export device '{DeviceName}'. Message: {ExceptionMessage}", _cameraInformation.Device.Name, e.Message);
            }
            finally
            {
                // Runs on every path, including the early return after a missing codec.
                CloseAviExportClient();
            }
        }

        /// <summary>
        /// Only sets a flag. The polling loop in StartWork reads it after each poll, so
        /// cancellation takes effect within about one 100 ms cycle; a cancel that arrives during
        /// setup acts only once polling starts.
        /// </summary>
        public void Cancel()
        {
            _isCancelled = true;
        }

        /// <summary>
        /// Builds the output path, starts the export and polls the client until it reports an
        /// error, reaches 100 percent or is cancelled. Exactly one result entry is added for an
        /// error or success, and none for a cancel.
        /// </summary>
        protected virtual void StartWork(AVICodec selectedCodec, DateTime begin, DateTime end)
        {
            string extension = ".avi";
            if (_videoClipData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
            {
                extension = ".wav";
            }

            // For example, a DRARIVEL file name "clip.Wav" is kept as it is, while "clip" becomes
            // "clip.avi" for a video format.
            string validFilename;
            // A caller-supplied DRARIVEL file name keeps its own .avi or .wav ending (checked
            // case-insensitively), even if it does not match the format; otherwise the format's
            // extension is appended.
            if (_videoClipData is VideoClipFormatDataDRARIVEL videoClipDRARIVEL && !string.IsNullOrWhiteSpace(videoClipDRARIVEL.Filename))
            {
                validFilename = videoClipDRARIVEL.Filename;
                if (!validFilename.ToUpperInvariant().EndsWith(".AVI", StringComparison.Ordinal) && 
                    !validFilename.ToUpperInvariant().EndsWith(".WAV", StringComparison.Ordinal))
                {
                    validFilename += extension;
                }
            }
            else
            {
                // Gives a relative "device name/start time" path, which places each device's clips
                // in a subfolder named after the device.
                validFilename = GetValidFileName(begin);
                validFilename += extension;
            }

            // The final path is working path, then the AVI title folder, then the file name;
            // CreateUniquePath is applied to the combined path before it is handed to StartExport.
            string path = UniquePathCreator.CreateUniquePath(Path.Combine(_exportJobData.WorkingPath, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.AVITitle, validFilename));

            if (_aviExportClient.StartExport(selectedCodec, begin, end, path))
            {
                // Order in each cycle: check for errors, read progress, replay token changes,
                // check for cancellation, then sleep 100 ms. An error is therefore reported even
                // when it arrives together with a progress of 100.
                while (true)
                {
                    ErrorCode code = _aviExportClient.GetLastErrorCode();

                    if (code != ErrorCode.NO_ERROR_OCCURRED)
                    {
                        // A security denial gets its own message; any other code is turned into
                        // text by GetAviExportClientErrorString.
                        if (code == ErrorCode.SecurityDenied)
                        {
                            _exportResultCollection.Add(_cameraInformation, VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.SecurityDenied, MessageLevel.Error);
                        }
                        else
                        {
                            _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
                        }
                        break;
                    }
                    uint progress = _aviExportClient.QueryProgress();
                    // The unsigned progress value is cast to int for the Progress setter, which
                    // raises an event only when the value changes.
                    Progress = (int)progress;
                    // Reaching exactly 100 is the only success condition; the success entry is
                    // added with Info level.
                    if (progress == 100)
                    {
                        _exportResultCollection.Add(_cameraInformation,
                            VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.Strings.Succeeded, MessageLevel.Info);
                        break;
                    }

                    // Applies any login tokens that changed since the last poll, so the
                    // connections of a long export keep working.
                    UpdateToken();

                    if (_isCancelled)
                    {
                        // Tells the client to stop and leaves the loop; no result entry is added
                        // for a cancelled export.
                        _aviExportClient.Cancel();
                        break;
                    }
                    Thread.Sleep(100);
                }
            }
            else
            {
                _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
            }
        }

        /// <summary>
        /// Collects server ids only while an export client exists, which is between its creation in
        /// DoWork and CloseAviExportClient. Changes outside that window are ignored.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, ServerIdEventArgs e)
        {
            if (_aviExportClient != null)
            {
                _updateTokenServerIds.Add(e.ServerId);
            }
        }

        /// <summary>
        /// For each server whose token changed, rebuilds the camera configuration if the camera is
        /// on that server, and rebuilds each audio configuration whose device is on that server.
        /// Rebuilt configurations are then pushed to the running client.
        /// </summary>
        private void UpdateToken()
        {
            try
            {
                // Note: This can only update tokens, it can not add new microphone/speaker
                if (_aviExportClient != null && _updateTokenServerIds.Count > 0)
                {
                    foreach (Guid serverId in _updateTokenServerIds)
                    {
                        // The camera configuration is fetched again with GetCameraConfiguration,
                        // which asks for a new login token, and then replaced on the client.
                        if (_videoConnectionExportConfiguration != null &&
                            _cameraDevice.ServerId == serverId)
                        {
                            _videoConnectionExportConfiguration.Configuration = GetCameraConfiguration();
                            _aviExportClient.UpdateVideoConnectionParameters(_videoConnectionExportConfiguration.Configuration);
                        }
                        if (_audioConnectionParameters != null)
                        {
                            bool updatedToken = false;
                            for (int i = 0; i < _audioConnectionParameters.Count; i++)
                            {
                                var connection = _audioConnectionParameters[i];
                                var deviceId = connection.DeviceId;
                                // Entries with an empty device id cannot be matched to a device,
                                // so they keep their old token.
                                if (deviceId != Guid.Empty)
                                {
                                    // With no camera the only candidate is the standalone device,
                                    // and the microphone is preferred when both fields are set.
                                    Device standaloneDevice = (Device)_microphoneDevice ?? _speakerDevice;
                                    var device = _cameraDevice != null
                                        ? FindRelatedDevice(deviceId, _cameraDevice)
                                        : (standaloneDevice != null && standaloneDevice.DeviceId.Equals(deviceId) ? standaloneDevice : null);
                                    if (device != null && device.ServerId == serverId)
                                    {
                                        if (device is Speaker speaker)
                                        {
                                            _audioConnectionParameters[i] =
                                                _controllerManager.ApplicationController.SystemInformation.BuildSpeakerConfiguration(speaker,
                                                    _controllerManager.ServerCommandController.GetLoginToken(speaker.ServerId));
                                        }
                                        else if (device is Microphone microphone)
                                        {
                                            _audioConnectionParameters[i] =
                                                _controllerManager.ApplicationController.SystemInformation.BuildMicrophoneConfiguration(microphone,
                                                    _controllerManager.ServerCommandController.GetLoginToken(microphone.ServerId));
                                        }

                                        // The whole audio array is sent only once, after the loop,
                                        // and only when at least one entry was rebuilt.
                                        updatedToken = true;
                                    }
                                }
                            }

                            if (updatedToken)
                            {
                                _aviExportClient.UpdateAudioConnectionParameters(_audioConnectionParameters.ToArray());
                            }
                        }
                    }
                }
            }
            finally
            {
                // The set is cleared even if a rebuild throws, so a failing server is not retried
                // on every following poll.
                _updateTokenServerIds.Clear();
            }
        }

        /// <summary>
        /// Formats the start time with the general "G" pattern in the time zone selected in the
        /// application.
        /// </summary>
        internal static string GetFileName(DateTime beginTime)
        {
            return DateTimeHelper.ConvertAndFormat("G", Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, beginTime);
        }

        /// <summary>
        /// The device name and the formatted time are each passed through ConvertToValidFileName
        /// before being joined as folder and file.
        /// </summary>
        private string GetValidFileName(DateTime beginTime)
        {
            string folder = FilePathValidator.ConvertToValidFileName(_cameraInformation.Device.Name);
            string filename = GetFileName(beginTime);
            string validFilename = FilePathValidator.ConvertToValidFileName(filename);

            var path = Path.Combine(folder, validFilename);
            return path;
        }

        /// <summary>
        /// Gets the frame rate.
        /// </summary>
        /// <returns></returns>
        private double GetFrameRate()
        {
            if (_videoClipData.ReducedFrameRate)
            {
                return 0.5;
            }
            return 1.0;
        }

        /// <summary>
        /// Fills the audio configuration list and a matching weight array. DRARIVEL data lists its
        /// own audio devices; otherwise the microphone and speaker resolved in the constructor are
        /// used.
        /// </summary>
        private void CreateAudioExportProperties()
        {
            _audioConnectionParameters = new List<AudioDeviceConfiguration>();
            if (_videoClipData is VideoClipFormatDataDRARIVEL clipDataDrarivel)
            {
                // new DRARIVEL-based devices
                // In this context only setting for Speakers and Microphones, Camera settings are used to set the device-ids
                foreach (var setting in clipDataDrarivel.AudioDevices)
                {
                    // Null settings and settings without an ExportDeviceSetting are skipped
                    // without any error entry.
                    if (setting != null && setting.ExportDeviceSetting != null)
                    {
                        Guid deviceId = setting.ExportDeviceSetting.DeviceId;
                        // Each DRARIVEL device id is tried as a microphone first and only then as a
                        // speaker.
                        Microphone microphone = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(deviceId);
                        if (microphone != null)
                        {
                            var microphoneConfiguration = GetMicrophoneConfiguration(microphone);
                            // A device without permission or without audio in the range returns
                            // null and is left out of the list.
                            if (microphoneConfiguration != null)
                            {
                                _audioConnectionParameters.Add(microphoneConfiguration);
                            }
                        }
                        else
                        {
                            Speaker speaker = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(deviceId);
                            if (speaker != null)
                            {
                                var speakerConfiguration = GetSpeakerConfiguration(speaker);
                                if (speakerConfiguration != null)
                                {
                                    _audioConnectionParameters.Add(speakerConfiguration);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // old avi export path
                _microphoneConfiguration = GetMicrophoneConfiguration(_microphoneDevice);
                _speakerConfiguration = GetSpeakerConfiguration(_speakerDevice);
                // The microphone goes in before the speaker, so this order is the order of the
                // audio streams passed to OpenAudioStream.
                if (_microphoneConfiguration != null)
                    _audioConnectionParameters.Add(_microphoneConfiguration);
                if (_speakerConfiguration != null)
                    _audioConnectionParameters.Add(_speakerConfiguration);
            }

            // Sized from the final list, so skipped devices get no weight. An empty list gives an
            // empty array.
            _weights = new double[_audioConnectionParameters.Count];
            // Only use 1.0 for now
            for (int i = 0; i < _audioConnectionParameters.Count; i++)
                _weights[i] = 1.0;
        }

        /// <summary>
        /// Without a camera nothing is built, and SetupVideoExport then opens the video stream with
        /// a null configuration.
        /// </summary>
        private void CreateVideoExportProperties()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            CameraConfiguration cameraConfigutation = GetCameraConfiguration();
            _videoConnectionExportConfiguration = new VideoExportConfiguration(cameraConfigutation);
        }

        /// <summary>
        /// Asks for a fresh login token on each call. The camera configuration uses the begin and
        /// end times returned by MediaDataInspector, not the requested start and end times.
        /// </summary>
        private CameraConfiguration GetCameraConfiguration()
        {
            var dataInformation =
                MediaDataInspector.GetDataInformation(_controllerManager, _cameraDevice, _cameraInformation.StartTime, _cameraInformation.EndTime);
            var sys = Application.ControllerManager.ApplicationController.SystemInformation;
            var clientToken = _controllerManager.ServerCommandController.GetLoginToken(_cameraDevice.ServerId);
            return sys.BuildCameraConfiguration(_cameraDevice, clientToken, dataInformation.BeginTime, dataInformation.EndTime);
        }

        /// <summary>
        /// Returns null when the microphone may not be exported or has no recorded data between the
        /// camera information's start and end times; otherwise it builds a configuration with a
        /// current token and the data's own time range.
        /// </summary>
        private AudioDeviceConfiguration GetMicrophoneConfiguration(Microphone microphoneDevice)
        {
            if (!_permissionsProvider.CanExportMicrophone(microphoneDevice))
            {
                return null;
            }
            var dataInformation =
                MediaDataInspector.GetDataInformation(_controllerManager, microphoneDevice, _cameraInformation.StartTime, _cameraInformation.EndTime);
            if (!dataInformation.ContainsData)
            {
                //no audio
                return null;
            }
            var sys = Application.ControllerManager.ApplicationController.SystemInformation;
            var clientToken = _controllerManager.ServerCommandController.GetLoginToken(microphoneDevice.ServerId);
            return sys.BuildMicrophoneConfiguration(microphoneDevice, clientToken, dataInformation.BeginTime, dataInformation.EndTime);
        }

        /// <summary>
        /// Same rules as GetMicrophoneConfiguration, applied to a speaker.
        /// </summary>
        private AudioDeviceConfiguration GetSpeakerConfiguration(Speaker speakerDevice)
        {
            if (!_permissionsProvider.CanExportSpeaker(speakerDevice))
            {
                return null;
            }
            var dataInformation =
                MediaDataInspector.GetDataInformation(_controllerManager, speakerDevice, _cameraInformation.StartTime, _cameraInformation.EndTime);
            if (!dataInformation.ContainsData)
            {
                //no audio
                return null;
            }
            var sys = Application.ControllerManager.ApplicationController.SystemInformation;
            var clientToken = _controllerManager.ServerCommandController.GetLoginToken(speakerDevice.ServerId);
            return sys.BuildSpeakerConfiguration(speakerDevice, clientToken, dataInformation.BeginTime, dataInformation.EndTime);
        }

        /// <summary>
        /// Reads the error from the current client, so it must be called before
        /// CloseAviExportClient sets the field to null.
        /// </summary>
        protected string AviExportClientLastErrorMessage() => GetAviExportClientErrorString(_aviExportClient);

        /// <summary>
        /// Maps the client's detailed error to a localized message. Any value not listed falls back
        /// to the client's own error description.
        /// </summary>
        internal static string GetAviExportClientErrorString(AVIExportClient aviExportClient)
        {
            string error;
            DetailedError detailedAVIError = aviExportClient.GetLastDetailedError();
            switch (detailedAVIError)
            {
                case DetailedError.ExportCancelledVideo:
                    error = AviStrings.AviExportErrExportCancelledVideo;
                    break;

                case DetailedError.CannotWriteToAVIFile:
                    error = AviStrings.AviExportErrCannotWriteToAVIFile;
                    break;

                case DetailedError.InitConnotOverwriteExistingFile:
                    error = AviStrings.AviExportErrInitConnotOverwriteExistingFile;
                    break;

                case DetailedError.InitFailedToCreateDestFolder:
                    error = AviStrings.AviExportErrInitFailedToCreateDestFolder;
                    break;

                case DetailedError.InitInvalidFileNameSpecified:
                    error = AviStrings.AviExportErrInitInvalidFileNameSpecified;
                    break;

                case DetailedError.GettingImageFromStream:
                    error = AviStrings.AviExportErrGettingImageFromStream;
                    break;

                case DetailedError.SettingAVICompressionFormat:
                    error = AviStrings.AviExportErrSettingAVICompressionFormat;
                    break;

                case DetailedError.SettingAVIImageFormat:
                    error = AviStrings.AviExportErrSettingAVIImageFormat;
                    break;

                case DetailedError.StartingImageAVIEncoder:
                    error = AviStrings.AviExportErrStartingImageAVIEncoder;
                    break;

                case DetailedError.AddingImageToAVIEncoder:
                    error = AviStrings.AviExportErrAddingImageToAVIEncoder;
                    break;

                case DetailedError.VideoHandlingAVIExport:
                    error = AviStrings.AviExportErrVideoHandlingAVIExport;
                    break;

                case DetailedError.OpeningVStreamAlreadyOpenStream:
                    error = AviStrings.AviExportErrOpeningVStreamAlreadyOpenStream;
                    break;

                case DetailedError.OpeningVStreamCouldNotConnect:
                    error = AviStrings.AviExportErrOpeningVStreamCouldNotConnect;
                    break;

                case DetailedError.SettingAVIAudioFormat:
                    error = AviStrings.AviExportErrSettingAVIAudioFormat;
                    break;

                case DetailedError.StartingAudioAVIEncoder:
                    error = AviStrings.AviExportErrStartingAudioAVIEncoder;
                    break;

                case DetailedError.GettingAudioFromStream:
                    error = AviStrings.AviExportErrGettingAudioFromStream;
                    break;

                case DetailedError.AddingAudioToAVIEncoder:
                    error = AviStrings.AviExportErrAddingAudioToAVIEncoder;
                    break;

                case DetailedError.DuringAudioHandlingAVIExport:
                    error = AviStrings.AviExportErrDuringAudioHandlingAVIExport;
                    break;

                case DetailedError.OpeningAStreamAlreadyOpenStreams:
                    error = AviStrings.AviExportErrOpeningAStreamAlreadyOpenStreams;
                    break;

                case DetailedError.OpeningAStreamCouldNotConnect:
                    error = AviStrings.AviExportErrOpeningAStreamCouldNotConnect;
                    break;

                case DetailedError.OpeningAStreamInvalidNumChannels:
                    error = AviStrings.AviExportErrOpeningAStreamInvalidNumChannels;
                    break;

                case DetailedError.OpeningAStreamInvalidSamplingRate:
                    error = AviStrings.AviExportErrOpeningAStreamInvalidSamplingRate;
                    break;

                case DetailedError.OpeningAStreamInvalidNumBitsPerSamp:
                    error = AviStrings.AviExportErrOpeningAStreamInvalidNumBitsPerSamp;
                    break;

                case DetailedError.OpeningAStreamInvalidNumAudioStreams:
                    error = AviStrings.AviExportErrOpeningAStreamInvalidNumAudioStreams;
                    break;

                case DetailedError.MaximumFileSizeReached:
                    error = AviStrings.AviExportErrMaximumFileSizeReached;
                    break;

                case DetailedError.InitNoVOrAStreamSpecified:
                    error = AviStrings.AviExportErrInitNoVOrAStreamSpecified;
                    break;

                case DetailedError.InitInvalidTimeStamps:
                    error = AviStrings.AviExportErrInitInvalidTimeStamps;
                    break;

                case DetailedError.InitCouldNotGetFrameRateAndImageDim:
                    error = AviStrings.AviExportErrInitCouldNotGetFrameRateAndImageDim;
                    break;

                case DetailedError.InitCouldNotDecodeUsingImageDimension:
                    error = AviStrings.AviExportErrInitCouldNotDecodeUsingImageDimension;
                    break;

                case DetailedError.InitCouldNotStartThread:
                    error = AviStrings.AviExportErrInitCouldNotStartThread;
                    break;

                case DetailedError.DecodingFirstFrame:
                    error = AviStrings.AviExportErrDecodingFirstFrame;
                    break;

                default:
                    error = aviExportClient.GetLastErrorDescription();
                    break;
            }
            return error;
        }

        /// <summary>
        /// Closes the audio stream, then the video stream, then disposes the client. Setting the
        /// field to null makes repeated calls do nothing and stops the token handler from
        /// collecting more server ids.
        /// </summary>
        private void CloseAviExportClient()
        {
            if (_aviExportClient != null)
            {
                _aviExportClient.CloseAudioStream();
                _aviExportClient.CloseVideoStream();
                _aviExportClient.Dispose();
                _aviExportClient = null;
            }
        }

        /// <summary>
        /// Reads the GUID text under the root element audiodevice/guid. A missing node or text that
        /// does not parse gives Guid.Empty, while malformed XML makes LoadXml throw.
        /// </summary>
        private static Guid ReadAudioDeviceIdFromXML(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlNode node = doc.SelectSingleNode("audiodevice/guid");
            if (node != null && node.InnerText != null)
            {
                if (Guid.TryParse(node.InnerText, out Guid id))
                {
                    return id;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the first related device with a matching id, or null when no related device has
        /// that id.
        /// </summary>
        private static Device FindRelatedDevice(Guid deviceId, Camera cameraDevice)
        {
            foreach (var device in cameraDevice.RelatedDevices)
            {
                if (device.DeviceId.Equals(deviceId))
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the video stream, and the audio stream when there are audio configurations, then
        /// applies time zone, timestamp, DRARIVEL file and overlay options, privacy masks, digital
        /// zoom, lens position, slides and the server's export overlay. Any failed step returns
        /// false without an entry of its own, so DoWork then reports the client's last error.
        /// </summary>
        private bool SetupVideoExport()
        {
            if (!_permissionsProvider.CanExportVideo)
            {
                return false;
            }
            // Privacy masks, zoom and lens position are all read from this setting further down,
            // so a missing setting stops the setup here.
            if (_cameraInformation.ExportSettings.ExportDeviceSetting == null)
            {
                return false;
            }

            VideoClipFormatDataDRARIVEL videoClipDrarivel = _videoClipData as VideoClipFormatDataDRARIVEL;
            double frameRate = GetFrameRate();
            // Explicit DRARIVEL frame rate and size are used as soon as any one of them is non-zero;
            // the others are passed on as 0. Otherwise the reduced or full rate from GetFrameRate
            // applies.
            if (videoClipDrarivel != null && (videoClipDrarivel.FrameRate != 0 || videoClipDrarivel.Width != 0 || videoClipDrarivel.Height != 0))
            {
                if (!_aviExportClient.OpenVideoStream(
                    (uint)videoClipDrarivel.FrameRate,
                    (uint)videoClipDrarivel.Width,
                    (uint)videoClipDrarivel.Height,
                    _videoConnectionExportConfiguration?.Configuration))
                {
                    return false;
                }
            }
            else
            {
                // Width and height of 0 are passed when no DRARIVEL size is given.
                if (!_aviExportClient.OpenVideoStream((uint)frameRate, 0, 0, _videoConnectionExportConfiguration?.Configuration))
                {
                    return false;
                }
            }

            // When every audio device was skipped for lack of permission or data, the stream is
            // opened for video only and the export still goes ahead.
            if (_audioConnectionParameters != null && _audioConnectionParameters.Count > 0)
            {
                if (videoClipDrarivel != null)
                {
                    //  Say we specify Channels = 1 (MONO), but only microphone is MONO.
                    //  In that case we need a dedicated mixer.
                    //  But, maybe filter should be [MONO, MONO], if the microphone only has two channels, do not mix ?
                    // so we fixed that here - for drarivel client.
                    // 'old' avi export uses channel 1 only...
                    
                    if (!_aviExportClient.OpenAudioStream(
                        videoClipDrarivel.Channels,
                        videoClipDrarivel.AudioSampleRate,
                        videoClipDrarivel.AudioSampleDepth,
                        _audioConnectionParameters.ToArray(),
                        _weights))
                    {
                        return false;
                    }
                }
                else
                {
                    // The non-DRARIVEL path always uses one channel at 44100 Hz with 16-bit
                    // samples.
                    if (!_aviExportClient.OpenAudioStream(
                        1,
                        44100,
                        16,
                        _audioConnectionParameters.ToArray(),
                        _weights))
                    {
                        return false;
                    }
                }
            }

            _aviExportClient.SetTimeZone(_controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone.Id);

            _aviExportClient.SetIncludeTimeStamp(_videoClipData.AddTimeStamp);

            if (videoClipDrarivel != null)
            {
                // Replaces the automatic split that SetupCommon switched on with the DRARIVEL
                // setting.
                _aviExportClient.SetAutoSplitExportFile(videoClipDrarivel.AutoSplitExportFile);

                _aviExportClient.SetMaxAVIFileSize(videoClipDrarivel.MaxFileSize);
                if (videoClipDrarivel.OverlayImage != null)
                {
                    // An overlay image that the client refuses fails the whole setup.
                    if (!_aviExportClient.SetOverlayImage(videoClipDrarivel.OverlayImage, (VerticalOverlayPosition)videoClipDrarivel.VerticalOverlayPosition,
                        (HorizontalOverlayPosition)videoClipDrarivel.HorizontalOverlayPosition, videoClipDrarivel.ScaleFactor, videoClipDrarivel.IgnoreAspect))
                    {
                        return false;
                    }
                }
            }
            string privacyMasksXml =
                _cameraInformation.ExportSettings.ExportDeviceSetting.PrivacyMask.GetPrivacyMask(true, 0);
            // A mask string that is empty or only whitespace means no mask is sent to the client.
            if (!string.IsNullOrWhiteSpace(privacyMasksXml))
            {
                _aviExportClient.SetExportPrivacyMask(privacyMasksXml);
            }

            _aviExportClient.RemovableMasksLifted = _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted;

            if (!_cameraDevice.IpixSettings.IpixEnabled)
            {
                var digitalZoomRectangle
                    = _cameraInformation.ExportSettings.ExportDeviceSetting.DigitalZoomRectangle;
                // A rectangle that is zoomed all the way out is not sent, so the full image is
                // exported. Left and top are clamped at 0: a left edge of 1 or 0 both become 0,
                // and a right edge of 640 becomes 639.
                if (digitalZoomRectangle != null && !digitalZoomRectangle.ZoomedAllOut)
                {
                    // transforming 1-based PIXEL coordinates to 0-based 
                    _aviExportClient.SetDigitalZoomRectangle(
                        (uint)digitalZoomRectangle.RefSize.Width,
                        (uint)digitalZoomRectangle.RefSize.Height,
                        (uint)Math.Max(digitalZoomRectangle.ZoomRectangle.Left - 1, 0),
                        (uint)Math.Max(digitalZoomRectangle.ZoomRectangle.Top - 1, 0),
                        (uint)(digitalZoomRectangle.ZoomRectangle.Right - 1),
                        (uint)(digitalZoomRectangle.ZoomRectangle.Bottom - 1));
                }
            }

            if (!string.IsNullOrWhiteSpace(_cameraInformation.ExportSettings.ExportDeviceSetting.PanoramicLensPosition))
            {
                _aviExportClient.SetAbsolutePosition(_cameraInformation.ExportSettings.ExportDeviceSetting.PanoramicLensPosition);
            }

            if (_videoClipData.PreSlides != null)
            {
                foreach (var slide in _videoClipData.PreSlides)
                {
                    // Slide durations are whole seconds: a Duration of 5 gives a five-second pre
                    // image.
                    var duration = new TimeSpan(0, 0, slide.Duration);
                    Bitmap bitmap = SlideImagesGenerator.CreateSlideBitmap(slide, _cameraInformation);
                    // A slide whose bitmap cannot be created is skipped, and the other slides are
                    // still added.
                    if (bitmap != null)
                        _aviExportClient.AppendPreImage(bitmap, duration);

                }
            }
            if (_videoClipData.PostSlides != null)
            {
                foreach (var slide in _videoClipData.PostSlides)
                {
                    var duration = new TimeSpan(0, 0, slide.Duration);
                    Bitmap bitmap = SlideImagesGenerator.CreateSlideBitmap(slide, _cameraInformation);
                    if (bitmap != null)
                        _aviExportClient.AppendPostImage(bitmap, duration);
                }
            }

            // When the master server's export overlay option is on, the product overlay image is
            // placed at the bottom right with a scale factor of 0.316, keeping its aspect ratio.
            if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ExportOverlay)
            {
                var image = new Bitmap(OemResourceController.Instance.ExportOverlayImage);
                if (!_aviExportClient.SetOverlayImage(image, VerticalOverlayPosition.Bottom, HorizontalOverlayPosition.Right, 0.316, false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs right after the client is created and before any format-specific setup.
        /// </summary>
        private void SetupCommon()
        {
            _aviExportClient.SetAutoSplitExportFile(true);
        }

        /// <summary>
        /// Switches the client to WAV output and opens only an audio stream. It expects
        /// CreateAudioExportProperties to have filled the list and weights first.
        /// </summary>
        private bool SetupAudioExport()
        {
            if (!_permissionsProvider.CanExportAudio)
            {
                return false;
            }
            bool success = _aviExportClient.SetMediaType("audio/wav");

            if (success)
            {
                // DRARIVEL data supplies the channel count, sample rate and sample depth;
                // otherwise one channel at 44100 Hz with 16-bit samples is used.
                if (_videoClipData is VideoClipFormatDataDRARIVEL data)
                {
                    //  Say we specify Channels = 1 (MONO), but only microphone is MONO.
                    //  In that case we need a dedicated mixer.
                    //  But, maybe filter should be [MONO, MONO], if the microphone only has two channels, do not mix ?
                    // so we fixed that here - for drarivel client.
                    // 'old' avi export uses channel 1 only...
                    success = _aviExportClient.OpenAudioStream(data.Channels, data.AudioSampleRate, data.AudioSampleDepth, _audioConnectionParameters.ToArray(), _weights);
                }
                else
                {
                    success = _aviExportClient.OpenAudioStream(1, 44100, 16, _audioConnectionParameters.ToArray(), _weights);
                }
            }

            return success;
        }
    }
}
