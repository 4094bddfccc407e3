/*
 * Exports one device's recorded media for a time span into an AVI or WAV file through an
 * AVIExportClient. The constructor resolves the camera, microphone and speaker from the device
 * information. CanExport checks rights for the selected format. DoWork then creates the client,
 * builds connection parameters, opens the streams, looks up the codec and calls StartWork, which
 * polls the client every 100 ms until it finishes, fails or is cancelled. Login token changes
 * reach the exporter through an event handler that only records server ids; the polling loop
 * applies them through UpdateToken by rebuilding the device configuration XML. Errors and success
 * are written to the shared ExportResultCollection, and Dispose must be called to unsubscribe from
 * the token event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using VideoOS.AVIExporterClient;
using VideoOS.Common.CommandApi;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using VideoOS.RemoteClient.Application.UI.Export.Formats;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip
{
    /// <summary>
    /// Implements exporting video clip in the selected format.
    /// </summary>
    internal class Exporter : IFormatExporter, IDisposable
    {
        /// <summary>
        /// Raised only by the Progress setter, and only when the value changes; the values come
        /// from QueryProgress in the StartWork loop.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Taken from the job at construction. It may be the VideoClipFormatDataDRARIVEL subtype,
        /// and several methods test for that with "as" to choose between caller-supplied settings
        /// and built-in defaults.
        /// </summary>
        private VideoClipFormatData _videoClipData;
        private ExportJobData _exportJobData;
        /// <summary>
        /// Set only on the non-drarivel path of CreateAudioExportProperties; null there means the
        /// microphone is left out of the export.
        /// </summary>
        private string _microphoneConfigurationXml;
        /// <summary>
        /// Same rule as the microphone XML: set only on the non-drarivel path, and null means the
        /// speaker is left out.
        /// </summary>
        private string _speakerConfigurationXml;
        /// <summary>
        /// One connection per exported audio device, in the same order as _weights. It stays null
        /// for VideoOnly runs. UpdateToken rewrites each entry's XMLConfig in place.
        /// </summary>
        private List<ExportConnectionParameters> _audioConnectionParameters;
        /// <summary>
        /// Null unless a camera was resolved. When it is non-null, _cameraDevice is also non-null,
        /// which UpdateToken relies on.
        /// </summary>
        private ExportConnectionParameters _videoConnectionParameters;
        private readonly Camera _cameraDevice;
        private readonly Microphone _microphoneDevice;
        private readonly Speaker _speakerDevice;
        /// <summary>
        /// Ids of servers whose login token changed since the last poll. The event handler fills
        /// the set and UpdateToken drains it; as a set, it keeps each server once however often
        /// that server's token changes between polls.
        /// </summary>
        private readonly HashSet<Guid> _updateTokenServerIds = new HashSet<Guid>();
        /// <summary>
        /// One weight per audio connection, each 1.0, passed next to the connection array to
        /// OpenAudioStream.
        /// </summary>
        private double[] _weights;
        private readonly ControllerManager _controllerManager;

        /// <summary>
        /// Starts at 0, so a first report of 0 raises no event.
        /// </summary>
        private int _progress;
        protected int Progress
        {
            set
            {
                // The polling loop reads progress every 100 ms and often gets the same value
                // again; this check keeps those repeats from raising duplicate events.
                if (_progress != value)
                {
                    _progress = value;
                    if (ProgressChanged != null)
                        ProgressChanged(this, new ProgressEventArgs(value));
                }
            }
        }

        protected ExportDeviceInformation _cameraInformation;
        /// <summary>
        /// Set by Cancel and read once per poll in StartWork, so a cancel takes effect within about
        /// one 100 ms sleep.
        /// </summary>
        protected bool _isCancelled;
        /// <summary>
        /// Created in DoWork and null outside it, because CloseAviExportClient resets it. While it
        /// is null the token handler ignores events.
        /// </summary>
        protected AVIExportClient _aviExportClient;
        /// <summary>
        /// Shared with the caller. Each failure path adds one entry keyed by _cameraInformation.
        /// </summary>
        protected ExportResultCollection _exportResultCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="Exporter"/> class.
        /// </summary>
        /// <param name="deviceInformation">The device information.</param>
        /// <param name="exportJobData">The export job data.</param>
        /// <param name="controllerManager">The controller manager.</param>
        /// <param name="exportResult">The export result.</param>
        public Exporter(ExportDeviceInformation deviceInformation, ExportJobData exportJobData, ControllerManager controllerManager, ExportResultCollection exportResult)
        {
            _cameraInformation = deviceInformation;
            _exportJobData = exportJobData;
            _videoClipData = exportJobData.ExportData.VideoClipFormatData;
            _controllerManager = controllerManager;
            _exportResultCollection = exportResult;
            // This subscription keeps the exporter reachable from the controller until Dispose
            // removes it.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedWithServerIdEvent;

            // A camera supplies video and takes its audio from its related devices. Any other
            // device is itself checked as a speaker and then as a microphone. For a device of
            // another type, all three device fields stay null.
            _cameraDevice = _cameraInformation.Device as Camera;
            if (_cameraDevice != null)
            {
                //Many cameras may contain one microphone and/or speaker as related devices.
                //We shall pick the first microphone and the first speaker and ignore the rest, if any.
                foreach (Device relatedDevice in _cameraDevice.RelatedDevices)
                {
                    Speaker speaker = relatedDevice as Speaker;
                    if (speaker != null)
                    {
                        _speakerDevice = speaker;
                    }
                    else
                    {
                        Microphone mic = relatedDevice as Microphone;
                        if (mic != null)
                        {
                            _microphoneDevice = mic;
                        }
                    }
                }
            }
            else
            {
                // Non-camera device: _cameraDevice is null here, so CanExportVideo is false and
                // only audio can be exported.
                Speaker speaker = _cameraInformation.Device as Speaker;
                if (speaker != null)
                {
                    _speakerDevice = speaker;
                }
                else
                {
                    Microphone mic = _cameraInformation.Device as Microphone;
                    if (mic != null)
                    {
                        _microphoneDevice = mic;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this exporter can export the current configuration.
        /// </summary>
        /// <value><c>true</c> if this exporter can export; otherwise, <c>false</c>.</value>
        public bool CanExport
        {
            get
            {
                // A format that no case handles leaves this false and produces a SecurityDenied
                // entry.
                bool canExport = false;
                switch (_exportJobData.ExportData.VideoClipFormatData.SelectedFormat)
                {
                    case VideoClipFormatData.Format.AudioOnly:
                        canExport = CanExportAudio;
                        break;

                    case VideoClipFormatData.Format.VideoOnly:
                        canExport = CanExportVideo;
                        break;

                    case VideoClipFormatData.Format.VideoAudio:
                        // Either part is enough. For example, a camera without the ExportAvi right
                        // but with a browsable microphone gives true.
                        canExport = CanExportVideo || CanExportAudio;
                        break;
                }
                // The getter has a side effect: each read that yields false adds another error
                // entry.
                if (!canExport)
                {
                    _exportResultCollection.Add(_cameraInformation, Strings.SecurityDenied, MessageLevel.Error);
                }
                return canExport;
            }
        }

        private bool CanExportAudio
        {
            get
            {
                // The microphone is checked first, then the speaker; the first one allowed ends
                // the check.
                if (CanExportMicrophone(_microphoneDevice))
                {
                    return true;
                }
                if (CanExportSpeaker(_speakerDevice))
                {
                    return true;
                }
                return false;
            }
        }

        private bool CanExportVideo
        {
            get
            {
                // Requires recorded data in the span and a camera device. Without a camera the
                // access check below is never reached.
                if (!_cameraInformation.ContainsData || _cameraDevice == null)
                {
                    return false;
                }
                if (_cameraDevice.CameraAccess.ExportAvi == false)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Unsubscribes from login token changes and releases the AVI export client.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes first so no token event arrives during teardown. If DoWork already
            // closed the client, the close call finds a null field and does nothing more.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedWithServerIdEvent;
            CloseAviExportClient();
        }

        /// <summary>
        /// Does the work.
        /// </summary>
        public void DoWork()
        {
            try
            {
                // A new client is created on every run, and the finally block closes it.
                _aviExportClient = new AVIExportClient();
                // Common options must be set on the new client before any stream is opened.
                SetupCommon();

                bool isSuccessful = false;
                // Connection properties are built before the setup step because the setup methods
                // read _videoConnectionParameters, _audioConnectionParameters and _weights.
                // VideoAudio builds both sets and lets SetupVideoExport open the audio stream as
                // well. A format that matches no case leaves isSuccessful false.
                switch (_videoClipData.SelectedFormat)
                {
                    case VideoClipFormatData.Format.AudioOnly:
                        CreateAudioExportProperties();
                        isSuccessful = SetupAudioExport();
                        break;

                    case VideoClipFormatData.Format.VideoOnly:
                        CreateVideoExportProperties(); 
                        isSuccessful = SetupVideoExport();
                        break;

                    case VideoClipFormatData.Format.VideoAudio:
                        CreateAudioExportProperties();
                        CreateVideoExportProperties(); 
                        isSuccessful = SetupVideoExport();
                        break;
                }
                // Setup failure adds an error result entry and returns; the finally block still
                // releases the client.
                if (!isSuccessful)
                {
                    // If the client holds an error, its translated message is used. Otherwise the
                    // failure came from a rights check and is reported as security denied. For
                    // example, when SetupAudioExport returns false because CanExportAudio is
                    // false, no client call was made, so the code is NoError and SecurityDenied is
                    // recorded.
                    _exportResultCollection.Add(_cameraInformation, _aviExportClient.GetLastErrorCode() != ErrorCode.NoError ? AviExportClientLastErrorMessage() : Strings.SecurityDenied, MessageLevel.Error);
                    return;
                }
                AviCodecHelper helper = new AviCodecHelper();
                // The codec is resolved from the stored name and configuration data. A null result
                // stops the export with its own error entry.
                AviCodecViewModel codec = helper.GetCodecByName(_videoClipData.SelectedCodec.Name, _videoClipData.SelectedCodec.ConfigurationData);
                if (codec == null)
                {
                    _exportResultCollection.Add(_cameraInformation, global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AViExportErrNoCodex, MessageLevel.Error);
                    return;
                }
                // Usage is tracked only once setup has succeeded and a codec was found.
                Application.UsageTrackingManager.TrackAviExport(codec.Name);
                // The export span is the one requested in the device information; the
                // configuration XML was built from the data span found inside it.
                StartWork(codec.NativeCodec, _cameraInformation.StartTime, _cameraInformation.EndTime);
            }
            catch (Exception e)
            {
                // Every exception becomes one generic error entry. The exception message is only
                // logged at debug level, and only when a logger is returned.
                _exportResultCollection.Add(_cameraInformation, Strings.UnknownError, MessageLevel.Error);
                ILog logger = LogManager.GetLogger("ClientLogger");
                if (logger != null)
                {
                    logger.LogDebug("VideoClipExporter - Could not export device '" + _cameraInformation.Device.Name + "'. Message: " + e.Message);
                }
            }
            finally
            {
                // Runs on every exit, whether by success, early return or exception, so the client
                // and its streams are always released before DoWork returns.
                CloseAviExportClient();
            }
        }

        /// <summary>
        /// Cancel the export operation.
        /// </summary>
        public void Cancel()
        {
            // Only sets the flag. The setup in DoWork does not check it, so an early cancel still
            // starts the export, which the first poll then cancels unless the export already
            // finished or failed.
            _isCancelled = true;
        }

        #region Implementation

        /// <summary>
        /// Starts the work. Virtual to be overridable for unit testing.
        /// </summary>
        /// <param name="selectedCodec">The selected codec.</param>
        /// <param name="begin">The begin.</param>
        /// <param name="end">The end.</param>
        protected virtual void StartWork(AVICodec selectedCodec, DateTime begin, DateTime end)
        {
            //Use Filename if set
            string extension = ".avi";
            // Audio-only exports get ".wav"; every other format gets ".avi".
            if (_videoClipData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
                extension = ".wav";
            string filename;
            VideoClipFormatDataDRARIVEL drarivel = _videoClipData as VideoClipFormatDataDRARIVEL;
            // A caller-supplied filename wins when it is not blank. The extension is added only
            // when the name does not already end in ".avi" or ".wav", compared case-insensitively.
            // For example, "clip" becomes "clip.avi" for a video export, while "clip.WAV" is kept
            // as it is.
            if (drarivel != null && string.IsNullOrWhiteSpace(drarivel.Filename) == false)
            {
                filename = drarivel.Filename; 
                if (!filename.ToUpperInvariant().EndsWith(".AVI", StringComparison.Ordinal) && !filename.ToUpperInvariant().EndsWith(".WAV", StringComparison.Ordinal))
                    filename += extension;
            }
            else
            {
                //First construct a valid avi path with the device's name as folder name, and the name
                //will be the date and time of the beginning of the export.
                filename = GetValidFileName(begin);
                // GetValidFileName returns "DeviceName\FormattedTime" without an extension, so the
                // default file lands in a subfolder named after the device.
                filename += extension;
            }
            // The target sits under the job's working path, in a folder named by the AVITitle
            // resource string, and the combined path goes through
            // UniquePathCreator.CreateUniquePath before use.
            string target = UniquePathCreator.CreateUniquePath(Path.Combine(_exportJobData.WorkingPath, global::VideoOS.RemoteClient.Application.UI.Export.Formats.resources.Strings.AVITitle, filename));

            // If the export cannot start, the client's translated error is recorded and no polling
            // happens.
            if (!_aviExportClient.StartExport(selectedCodec, begin, end, target))
            {
                _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
                return;
            }

            // Each pass checks, in this order: error, progress, completion, token refresh, cancel,
            // then sleeps 100 ms. Checking the error first means a failure is never reported as
            // success even if progress has stopped at some value.
            while (true)
            {
                ErrorCode errorCode = _aviExportClient.GetLastErrorCode();
                if (errorCode != ErrorCode.NoError)
                {
                    _exportResultCollection.Add(_cameraInformation, AviExportClientLastErrorMessage(), MessageLevel.Error);
                    return;
                }

                uint progress = _aviExportClient.QueryProgress();
                // The client reports progress as uint; it is cast to int and passed through the
                // Progress setter, which raises ProgressChanged when the value changes.
                Progress = (int)progress;

                // Only an exact value of 100 counts as completion and records the success entry.
                if (progress == 100)
                {
                    _exportResultCollection.Add(_cameraInformation, Strings.Succeeded, MessageLevel.Info);
                    return;
                }

                // Tokens are refreshed between polls so the running export receives configuration
                // XML carrying the new login tokens.
                UpdateToken();

                if (_isCancelled)
                {
                    // A cancelled export adds no result entry; the finally block in DoWork then
                    // closes the client.
                    _aviExportClient.Cancel();
                    return;
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Ids are recorded only while a client exists, so token changes before or after DoWork are
        /// dropped. The work itself is deferred to UpdateToken in the polling loop.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, LoginTokenEventArgs e)
        {
            if (_aviExportClient != null)
            {
                _updateTokenServerIds.Add(e.ServerId);
            }
        }

        /// <summary>
        /// For every server whose token changed, rebuilds the camera XML if the camera belongs to
        /// that server, and rebuilds each audio connection whose device belongs to it, then pushes
        /// the updated parameters to the client. An exception here propagates through StartWork to
        /// the catch in DoWork.
        /// </summary>
        private void UpdateToken()
        {
            try
            {
                if (_aviExportClient != null && _updateTokenServerIds.Count > 0)
                {
                    foreach (Guid serverId in _updateTokenServerIds)
                    {
                        // A non-null _videoConnectionParameters implies a camera was resolved, so
                        // _cameraDevice is not null here.
                        if (_videoConnectionParameters != null && _cameraDevice.ServerId == serverId)
                        {
                            _videoConnectionParameters.XMLConfig = GetCameraConfigurationXml();
                            _aviExportClient.UpdateVideoConnectionParameters(_videoConnectionParameters);
                        }
                        if (_audioConnectionParameters != null)
                        {
                            bool audioConfigUpdated = false;
                            foreach (ExportConnectionParameters connection in _audioConnectionParameters)
                            {
                                // The device id is read back from the connection's own XML;
                                // Guid.Empty means no readable id, and that connection is skipped.
                                Guid deviceId = ReadAudioDeviceIdFromXML(connection.XMLConfig);
                                if (deviceId != Guid.Empty)
                                {
                                    // Only the camera's related devices are searched, and
                                    // FindRelatedDevice returns null without a camera, so
                                    // connections are matched only through a camera.
                                    Device relatedDevice = FindRelatedDevice(deviceId, _cameraDevice);
                                    if(relatedDevice !=null && relatedDevice.ServerId == serverId)
                                    {
                                        Speaker relatedSpeaker = relatedDevice as Speaker;
                                        if (relatedSpeaker != null)
                                        {
                                            // The rebuilt XML is made from the device and the
                                            // fresh login token for its server.
                                            XmlDocument configDoc = _controllerManager.ApplicationController.SystemInformation.BuildSpeakerConfigurationXml(
                                                relatedSpeaker, _controllerManager.ServerCommandController.GetLoginToken(relatedSpeaker.ServerId));
                                            connection.XMLConfig = configDoc.OuterXml;
                                        }
                                        else
                                        {
                                            Microphone relatedMicrophone = relatedDevice as Microphone;
                                            if (relatedMicrophone != null)
                                            {
                                                XmlDocument configDoc = _controllerManager.ApplicationController.SystemInformation.BuildMicrophoneConfigurationXml(
                                                    relatedMicrophone, _controllerManager.ServerCommandController.GetLoginToken(relatedMicrophone.ServerId));
                                                connection.XMLConfig = configDoc.OuterXml;
                                            }
                                        }
                                        // Set for any matched device. The whole connection array,
                                        // including unchanged entries, is then sent once per
                                        // server id.
                                        audioConfigUpdated = true;
                                    }
                                }
                            }
                            if (audioConfigUpdated)
                                _aviExportClient.UpdateAudioConnectionParameters(_audioConnectionParameters.ToArray());
                        }

                    }
                }
            }
            finally
            {
                // The set is cleared even when an exception occurs, so a failed refresh is not
                // retried until another token change is reported.
                _updateTokenServerIds.Clear();
            }
        }

        internal static string GetFileName(DateTime beginTime)
        {
            // Formats the begin time with the general "G" pattern in the user's selected time
            // zone; the result becomes the default file name.
            return VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, beginTime, false, true);
        }

        private string GetValidFileName(DateTime beginTime)
        {
            // Both parts are sanitised because a device name and a "G" formatted time can contain
            // characters such as '/' or ':' that are not allowed in file names.
            string folder = FilePathValidator.ConvertToValidFileName(_cameraInformation.Device.Name);
            string fileName = GetFileName(beginTime);
            string filename = FilePathValidator.ConvertToValidFileName(fileName);
            // Returns a relative folder-and-file path without an extension; StartWork appends the
            // extension.
            string path = Path.Combine(folder, filename);
            return path;
        }

        /// <summary>
        /// The reduced-frame-rate option halves the rate: 0.5 instead of 1.0. It is used only on
        /// the path that does not use the drarivel data.
        /// </summary>
        private double GetFrameRate()
        {
            if (_videoClipData.ReducedFrameRate)
                return 0.5;
            return 1.0;
        }

        private void CreateAudioExportProperties()
        {
            // The same user name and password from the login settings are used for every audio
            // connection.
            SystemInformation sysInfo = Application.ControllerManager.ApplicationController.SystemInformation;
            string username = sysInfo.LoginSettings.UserName;
            string password = sysInfo.LoginSettings.Password;
            // A new list is created on each call, so connections from an earlier call are not
            // kept.
            _audioConnectionParameters = new List<ExportConnectionParameters>();
            VideoClipFormatDataDRARIVEL drarivel = _videoClipData as VideoClipFormatDataDRARIVEL;
            if (drarivel != null)
            {
                // With drarivel data the audio devices come from the caller's settings and are looked
                // up by id, first as a microphone and then as a speaker. An id that matches
                // neither, or one whose device has no data or no access, is skipped without an
                // error.
                foreach (ExportSettings settings in drarivel.AudioDevices)
                {
                    // Null entries, and entries without a device setting, are skipped.
                    if(settings!=null && settings.ExportDeviceSetting !=null)
                    {
                        Guid deviceId = settings.ExportDeviceSetting.DeviceId;

                        // The id is tried as a microphone first; the speaker lookup runs only if
                        // no microphone has that id.
                        Microphone mic = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(deviceId);
                        if(mic != null)
                        {
                            string xmlConfig = GetMicrophoneConfigurationXml(mic);
                            if (xmlConfig != null)
                            {
                                // Each connection uses the XML encoding of the device's own
                                // recorder.
                                string xmlEncoding = mic.Recorder.XmlEncoding;
                                // Every connection is created with the MultiThreaded COM
                                // initialisation model.
                                ExportConnectionParameters connection = new ExportConnectionParameters(username, password, xmlConfig, xmlEncoding, ExportCOMInitializationModel.MultiThreaded);
                                _audioConnectionParameters.Add(connection);
                            }
                        }
                        else
                        {
                            Speaker sp = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(deviceId);
                            if (sp != null)
                            {
                                string xmlConfig = GetSpeakerConfigurationXml(sp);
                                if (xmlConfig != null)
                                {
                                    string xmlEncoding = sp.Recorder.XmlEncoding;
                                    ExportConnectionParameters connection = new ExportConnectionParameters(username, password, xmlConfig, xmlEncoding, ExportCOMInitializationModel.MultiThreaded);
                                    _audioConnectionParameters.Add(connection);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without drarivel data, the microphone and speaker picked in the constructor are used.
                // A null return means there is no device, no browse right, no two-way audio
                // support or no data, and that device is left out.
                _microphoneConfigurationXml = GetMicrophoneConfigurationXml(_microphoneDevice);
                _speakerConfigurationXml = GetSpeakerConfigurationXml(_speakerDevice);

                // The microphone is added before the speaker, so when both are present the
                // microphone has index 0 and the speaker index 1.
                if (_microphoneConfigurationXml != null)
                {
                    string xmlEncoding = _microphoneDevice.Recorder.XmlEncoding;
                    ExportConnectionParameters connection = new ExportConnectionParameters(username, password, _microphoneConfigurationXml, xmlEncoding, ExportCOMInitializationModel.MultiThreaded);
                    _audioConnectionParameters.Add(connection);
                }
                if (_speakerConfigurationXml != null)
                {
                    string xmlEncoding = _speakerDevice.Recorder.XmlEncoding;
                    ExportConnectionParameters connection = new ExportConnectionParameters(username, password, _speakerConfigurationXml, xmlEncoding, ExportCOMInitializationModel.MultiThreaded);
                    _audioConnectionParameters.Add(connection);
                }
            }
            // Sized to the final connection count with every weight 1.0. For example, a microphone
            // plus a speaker gives [1.0, 1.0], and no usable devices gives an empty array.
            _weights = new double[_audioConnectionParameters.Count];
            for (int i = 0; i < _audioConnectionParameters.Count; i++)
            {
                _weights[i] = 1.0;
            }
        }

        private void CreateVideoExportProperties()
        {
            // Without a camera this does nothing, leaving _videoConnectionParameters null;
            // SetupVideoExport then fails at its CanExportVideo check.
            if (_cameraDevice != null)
            {
                SystemInformation sysInfo = Application.ControllerManager.ApplicationController.SystemInformation;
                string username = sysInfo.LoginSettings.UserName;
                string password = sysInfo.LoginSettings.Password;
                // The configuration covers the data span MediaDataInspector finds for the camera,
                // and carries the current login token.
                string configData = GetCameraConfigurationXml();

                _videoConnectionParameters = new ExportConnectionParameters(username, password,
                    configData, _cameraDevice.Recorder.XmlEncoding, ExportCOMInitializationModel.MultiThreaded);
            }
        }

        /// <summary>
        /// Used both for the first setup and by UpdateToken, where the new login token is the
        /// reason to rebuild. _cameraDevice must not be null.
        /// </summary>
        private string GetCameraConfigurationXml()
        {
            // The begin and end written into the XML come from this data inspection, not directly
            // from the requested span.
            MediaDataInspector.DataInformation dataInformation = MediaDataInspector.GetDataInformation(_controllerManager, _cameraDevice, _cameraInformation.StartTime, _cameraInformation.EndTime);

            SystemInformation sysInfo = Application.ControllerManager.ApplicationController.SystemInformation;
            string loginToken = Application.ControllerManager.ServerCommandController.GetLoginToken(_cameraDevice.ServerId);
            XmlDocument configDoc = sysInfo.BuildCameraConfigurationXml(
                _cameraDevice, loginToken, dataInformation.BeginTime, dataInformation.EndTime);
            return configDoc.OuterXml;
        }

        /// <summary>
        /// Returns null when there is no device, no browse right or no data in the requested span;
        /// otherwise returns the configuration XML. The right is checked before the data query, so
        /// a denied device is never inspected.
        /// </summary>
        private string GetMicrophoneConfigurationXml(Microphone microphoneDevice)
        {
            if(microphoneDevice == null)
                return null;
            if (microphoneDevice.MicrophoneAccess.Browse == false)
                return null;

            //The microphone device is configured to record, check if it has data
            //for the current selection
            MediaDataInspector.DataInformation dataInformation = MediaDataInspector.GetDataInformation(_controllerManager, microphoneDevice, _cameraInformation.StartTime, _cameraInformation.EndTime);
            if(dataInformation.ContainsData == false)
                return null;

            SystemInformation sysInfo = Application.ControllerManager.ApplicationController.SystemInformation;
            string loginToken = Application.ControllerManager.ServerCommandController.GetLoginToken(microphoneDevice.ServerId);
            XmlDocument configDoc = sysInfo.BuildMicrophoneConfigurationXml(
                microphoneDevice, loginToken, dataInformation.BeginTime, dataInformation.EndTime);
            return configDoc.OuterXml;
        }

        private string GetSpeakerConfigurationXml(Speaker speakerDevice)
        {
            if(speakerDevice == null)
                return null;
            // A speaker also needs two-way audio support, the same condition CanExportSpeaker
            // uses.
            if (speakerDevice.SpeakerAccess.Browse == false || _controllerManager.AudioController.TwoWayAudioSupported == false)
                return null;

            //Check if the speaker device has data in the current selection
            MediaDataInspector.DataInformation dataInformation = MediaDataInspector.GetDataInformation(_controllerManager, speakerDevice, _cameraInformation.StartTime, _cameraInformation.EndTime);
            if (dataInformation.ContainsData == false)
                return null;

            SystemInformation sysInfo = Application.ControllerManager.ApplicationController.SystemInformation;
            string loginToken = Application.ControllerManager.ServerCommandController.GetLoginToken(speakerDevice.ServerId);
            XmlDocument configDoc = sysInfo.BuildSpeakerConfigurationXml(
                speakerDevice, loginToken, dataInformation.BeginTime, dataInformation.EndTime);
            return configDoc.OuterXml;
        }

        /// <summary>
        /// Formats the last error from AVI Export API to a user readable string.
        /// </summary>
        protected string AviExportClientLastErrorMessage()
        {
            // Every branch of the switch below overwrites this value, including the default.
            string message = "";

            var detailedError = _aviExportClient.GetLastDetailedError();
            switch (detailedError)
            {
                case DetailedError.AviExportErrExportCancelled_Video:
                    // When users cancel in the middle of the export(while running), 
                    // this string should by typically showed as a status, not as an error.
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrExportCancelledVideo;
                    break;

                case DetailedError.AviExportErrCannotWriteToAVIFile:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrCannotWriteToAVIFile;
                    break;

                case DetailedError.AviExportErrInitConnot_Overwrite_Existing_File:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitConnotOverwriteExistingFile;
                    break;

                case DetailedError.AviExportErrInitFailedToCreateDestFolder:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitFailedToCreateDestFolder;
                    break;

                case DetailedError.AviExportErrInitInvalidFileNameSpecified:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitInvalidFileNameSpecified;
                    break;

                case DetailedError.AviExportErrGettingImageFromStream:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrGettingImageFromStream;
                    break;

                case DetailedError.AviExportErrSettingAVICompressionFormat:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrSettingAVICompressionFormat;
                    break;

                case DetailedError.AviExportErrSettingAVIImageFormat:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrSettingAVIImageFormat;
                    break;

                case DetailedError.AviExportErrStartingImageAVIEncoder:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrStartingImageAVIEncoder;
                    break;

                case DetailedError.AviExportErrAddingImageToAVIEncoder:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrAddingImageToAVIEncoder;
                    break;

                case DetailedError.AviExportErrVideoHandlingAVIExport:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrVideoHandlingAVIExport;
                    break;

                case DetailedError.AviExportErrOpeningVStreamAlreadyOpenStream:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningVStreamAlreadyOpenStream;
                    break;

                case DetailedError.AviExportErrOpeningVStreamCouldNotConnect:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningVStreamCouldNotConnect;
                    break;

                case DetailedError.AviExportErrSettingAVIAudioFormat:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrSettingAVIAudioFormat;
                    break;

                case DetailedError.AviExportErrStartingAudioAVIEncoder:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrStartingAudioAVIEncoder;
                    break;

                case DetailedError.AviExportErrGettingAudioFromStream:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrGettingAudioFromStream;
                    break;

                case DetailedError.AviExportErrAddingAudioToAVIEncoder:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrAddingAudioToAVIEncoder;
                    break;

                case DetailedError.AviExportErrDuringAudioHandlingAVIExport:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrDuringAudioHandlingAVIExport;
                    break;

                case DetailedError.AviExportErrOpeningAStreamAlreadyOpenStreams:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningAStreamAlreadyOpenStreams;
                    break;

                case DetailedError.AviExportErrOpeningAStreamCouldNotConnect:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningAStreamCouldNotConnect;
                    break;

                case DetailedError.AviExportErrOpeningAStreamInvalidNumChannels:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningAStreamInvalidNumChannels;
                    break;

                case DetailedError.AviExportErrOpeningAStreamInvalidSamplingRate:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningAStreamInvalidSamplingRate;
                    break;

                case DetailedError.AviExportErrOpeningAStreamInvalidNumBitsPerSamp:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningAStreamInvalidNumBitsPerSamp;
                    break;

                case DetailedError.AviExportErrOpeningAStreamInvalidNumAudioStreams:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrOpeningAStreamInvalidNumAudioStreams;
                    break;

                case DetailedError.AviExportErrMaximumFileSizeReached:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrMaximumFileSizeReached;
                    break;

                case DetailedError.AviExportErrInitNo_V_Or_A_StreamSpecified:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitNoVOrAStreamSpecified;
                    break;

                case DetailedError.AviExportErrInitInvalidTimeStamps:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitInvalidTimeStamps;
                    break;

                case DetailedError.AviExportErrInitCouldNotGetFrameRateAndImageDim:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitCouldNotGetFrameRateAndImageDim;
                    break;

                case DetailedError.AviExportErrInitCouldNotDecodeUsingImageDimension:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitCouldNotDecodeUsingImageDimension;
                    break;

                case DetailedError.AviExportErrInitCouldNotStartThread:
                    message = global::VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources.AviStrings.AviExportErrInitCouldNotStartThread;
                    break;

                // Errors with no localised mapping show the client's own description.
                default:
                    message = _aviExportClient.GetLastErrorDescription();
                    break;
            }

            return message;
        }

        /// <summary>
        /// Close and release all resources belonging to AVI export client
        /// </summary>
        private void CloseAviExportClient()
        {
            // Both streams are closed before the client is disposed. Setting the field to null
            // makes repeated calls do nothing and stops the token handler from collecting server
            // ids.
            if (_aviExportClient != null)
            {
                _aviExportClient.CloseAudioStream();
                _aviExportClient.CloseVideoStream();

                _aviExportClient.Dispose();
                _aviExportClient = null;
            }
        }
        #endregion

        #region SetupVideo AviExportClient

        /// <summary>
        /// Video export setup, including the optional audio streams.
        /// </summary>
        private bool SetupVideoExport()
        {
            // Rights are checked again here, and an export device setting is required because the
            // privacy mask and zoom below read from it.
            if (!CanExportVideo || _cameraInformation.ExportSettings.ExportDeviceSetting == null)
            {
                return false;
            }

            VideoClipFormatDataDRARIVEL drarivel = _videoClipData as VideoClipFormatDataDRARIVEL;

            double frameRate = GetFrameRate();

            if (drarivel != null)
            {
                // The drarivel values are cast to uint; negative values would wrap around to large
                // numbers.
                if (!_aviExportClient.OpenVideoStream((uint) drarivel.FrameRate, (uint)drarivel.Width, (uint)drarivel.Height,
                        _videoConnectionParameters))
                {
                    return false;
                }
            }
            else
            {
                // Without drarivel data, the client receives the 1.0 or 0.5 value from
                // GetFrameRate.
                if (!_aviExportClient.OpenVideoStream(frameRate, _videoConnectionParameters))
                {
                    return false;
                }
            }

            //Test optional audio setup, only set up if we have something in the list
            if (_audioConnectionParameters != null && _audioConnectionParameters.Count > 0)
            {
                if (drarivel != null)
                {
                    if (!_aviExportClient.OpenAudioStream(drarivel.Channels, drarivel.AudioSampleRate, drarivel.AudioSampleDepth, _audioConnectionParameters.ToArray(), _weights))
                        return false;
                }
                else
                {
                    // Default audio format without drarivel data: 1 channel, 8000 Hz, 16-bit.
                    if (!_aviExportClient.OpenAudioStream(1, 8000, 16, _audioConnectionParameters.ToArray(), _weights))
                        return false;
                }
            }
            // Uses the id of the user's selected time zone, the same zone used for the default
            // file name.
            _aviExportClient.SetTimeZone(_controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone.Id);
            // Timestamps are included only when the format settings ask for them.
            _aviExportClient.SetIncludeTimeStamp(_videoClipData.AddTimeStamp);
            
            string privacyMaskXml = _cameraInformation.ExportSettings.ExportDeviceSetting.PrivacyMask.GetPrivacyMask(true, 0);
            // A blank mask string means no privacy mask is applied.
            if (!string.IsNullOrWhiteSpace(privacyMaskXml))
            {
                _aviExportClient.SetExportPrivacyMask(privacyMaskXml);
            }

            if (!_cameraDevice.IpixSettings.IpixEnabled)
            {
                //Should only set the ZoomRectangle if we are _not_ using IPIX since the export API will then
                //apply perspective undistortion to account for the exports player.
                var drawingZoomRectangle = _cameraInformation.ExportSettings.ExportDeviceSetting.DigitalZoomRectangle;
                // A null zoom setting, or one zoomed all the way out, exports the full frame.
                if (drawingZoomRectangle != null && !drawingZoomRectangle.ZoomedAllOut)
                {
                    // Coordinates are shifted down by one, with left and top clamped at 0. For
                    // example, a rectangle of Left 0, Top 10, Right 640, Bottom 480 is sent as 0,
                    // 9, 639, 479, against the RefSize frame dimensions.
                    _aviExportClient.SetDigitalZoomRectangle((uint)drawingZoomRectangle.RefSize.Width, (uint)drawingZoomRectangle.RefSize.Height,
                        (uint)Math.Max(drawingZoomRectangle.ZoomRectangle.Left - 1, 0), (uint)Math.Max(drawingZoomRectangle.ZoomRectangle.Top - 1, 0),
                        (uint)(drawingZoomRectangle.ZoomRectangle.Right - 1) , (uint)(drawingZoomRectangle.ZoomRectangle.Bottom - 1));
                }
            }

            if(_videoClipData.PreSlides != null)
            {
                foreach (global::VideoOS.UI.Common.WPF.VideoText.SlideData slideData in _videoClipData.PreSlides)
                {
                    // Duration is a whole number of seconds; for example, 5 gives a five-second
                    // slide. A slide whose bitmap comes back null is skipped without an error.
                    TimeSpan duration = new TimeSpan(0, 0, slideData.Duration);
                    Bitmap preBitmap = SlideImagesGenerator.CreateSlideBitmap(slideData, _cameraInformation);
                    if (preBitmap != null)
                    {
                        // Pre-slides are appended in list order.
                        _aviExportClient.AppendPreImage(preBitmap, duration);
                    }
                }
            }
            if(_videoClipData.PostSlides != null)
            {
                foreach (global::VideoOS.UI.Common.WPF.VideoText.SlideData slideData in _videoClipData.PostSlides)
                {
                    TimeSpan duration = new TimeSpan(0, 0, slideData.Duration);
                    Bitmap postBitmap = SlideImagesGenerator.CreateSlideBitmap(slideData, _cameraInformation);
                    if (postBitmap != null)
                    {
                        // Post-slides are appended in list order, in the same way as the
                        // pre-slides.
                        _aviExportClient.AppendPostImage(postBitmap, duration);
                    }
                }                
            }
            {
                // The overlay is added only when the master server options enable it, at the
                // bottom-right corner. If it cannot be set, the whole setup fails.
                if(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().ExportOverlay)
                {
                    // The overlay is a new Bitmap copied from the OEM resource image.
                    var exportOverlayImage = new Bitmap(ControllerManager.OemResourceController.ExportOverlayImage);
                    if (!_aviExportClient.SetOverlayImage(exportOverlayImage, VerticalOverlayPosition.Bottom,
                        HorizontalOverlayPosition.Right, 0.316, false))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        
        /// <summary>
        /// Set up common AviExportClient options
        /// </summary>
        private void SetupCommon()
        {
            _aviExportClient.SetAutoSplitExportFile(true); //32 bit file system has a 2 gb file size. Autosplit file automatically.
        }
        #endregion
        #region SetupAudio AviExportClient

        /// <summary>
        /// Audio-only export setup.
        /// </summary>
        private bool SetupAudioExport()
        {
            // Rights are checked again because DoWork reaches this method without reading
            // CanExport.
            if (!CanExportAudio)
            {
                return false;
            }

            // The media type must be set before the audio stream is opened. Only the drarivel path
            // honours the caller's channels, rate and depth.
            bool isSuccessful = _aviExportClient.SetMediaType("audio/wav");

            if (isSuccessful)
            {
                VideoClipFormatDataDRARIVEL drarivel = _videoClipData as VideoClipFormatDataDRARIVEL;
                if (drarivel != null)
                {
                    // With drarivel data, the caller's channel count, sample rate and sample depth
                    // are used.
                    isSuccessful = _aviExportClient.OpenAudioStream(drarivel.Channels, drarivel.AudioSampleRate, drarivel.AudioSampleDepth, _audioConnectionParameters.ToArray(), _weights);
                }
                else
                {
                    // Without drarivel data, the defaults are 1 channel, 8000 Hz and 16 bits per
                    // sample.
                    isSuccessful = _aviExportClient.OpenAudioStream(1, 8000, 16, _audioConnectionParameters.ToArray(), _weights);
                }
            }
            
            return isSuccessful;
        }

        #endregion

        #region Help methods

        /// <summary>
        /// Reads the audio device id embedded in the XML config.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        private static Guid ReadAudioDeviceIdFromXML(string xml)
        {
            // LoadXml throws XmlException on malformed input, and that exception propagates up to
            // the catch in DoWork.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // The path is relative to the document, so it matches a root element named audiodevice
            // with a child element guid.
            XmlNode node = doc.SelectSingleNode("audiodevice/guid");
            Guid deviceId;
            if (node != null && node.InnerText != null)
            {
                if (Guid.TryParse(node.InnerText, out deviceId))
                    return deviceId;
            }
            // A missing node or unparsable text gives Guid.Empty, which callers treat as "no id".
            return Guid.Empty;
        }

        /// <summary>
        /// A linear search over the camera's related devices that returns the first matching id. It
        /// returns null when there is no camera or no match.
        /// </summary>
        private static Device FindRelatedDevice(Guid deviceId, Camera cameraDevice)
        {
            if (cameraDevice == null)
                return null;
            foreach (Device device in cameraDevice.RelatedDevices)
            {
                if (device.DeviceId.Equals(deviceId))
                    return device;
            }
            return null;
        }

        /// <summary>
        /// Can export microphone.
        /// </summary>
        /// <param name="microphone">The microphone.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can export microphone; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanExportMicrophone(Microphone microphone)
        {
            // Only the browse right is checked here; whether the device has data is checked later,
            // in GetMicrophoneConfigurationXml.
            if (microphone != null)
            {
                if (microphone.MicrophoneAccess.Browse)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Can export speaker.
        /// </summary>
        /// <param name="speaker">The speaker.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can export speaker; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExportSpeaker(Speaker speaker)
        {
            if (speaker != null)
            {
                // Needs both the browse right and two-way audio support, the same test
                // GetSpeakerConfigurationXml applies.
                if (speaker.SpeakerAccess.Browse && _controllerManager.AudioController.TwoWayAudioSupported)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
