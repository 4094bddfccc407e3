/*
 * Exports recorded video from the first camera in CameraList, plus any number of audio devices,
 * into one MKV file through the internal toolkit export service. StartExport validates the inputs
 * and export rights and trims the time span to the primary camera's recorded data. It then
 * subscribes to token changes on each involved recorder, creates a toolkit session, and hands that
 * session to a background thread that runs the export. While the thread runs, callers poll
 * Progress, LastError and LastErrorString, and may call Cancel. They finish with EndExport or
 * Close, which waits for the thread, unhooks the token handlers, closes the session and clears the
 * device lists; the lock serializes token updates against that teardown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Export
{
    public class MKVExporter : IMKVExporter
    {
        /// <summary>
        /// LastError holds these values cast to int: Run sets NoError, Cancelled or Exception, and
        /// RegisterEventHandler sets InvalidState.
        /// </summary>
        public enum MKVExportError
        {
            NoError = 0,
            Exception = 1,
            Cancelled = 2,
            InvalidState = 3,
        };
        private object _sessionId = null;
        private int _lastError = (int)MKVExportError.NoError;
        private string _lastMessage = "";
        /// <summary>
        /// True while the toolkit session is being created; a token change arriving in that window
        /// sets _initLateUpdate so the token is pushed once creation finishes.
        /// </summary>
        private bool _initializing = false;
        private bool _initLateUpdate = false;
        /// <summary>
        /// Set by StartExport just before the export thread starts and cleared by Run when it ends;
        /// EndExport polls it.
        /// </summary>
        private bool _exportInProgress = false;
        private List<Item> _cameraList;
        private List<Item> _audioList;
        private object _lock = new object();

        /// <summary>
        /// Keyed by recorder ObjectId so devices sharing a recorder subscribe once; the stored
        /// LoginSettings instance is the one subscribed to, so ReleaseEventHandlers unsubscribes
        /// from the same object.
        /// </summary>
        private Dictionary<Guid, LoginSettings> _tokenEventForRecorders = new Dictionary<Guid, LoginSettings>();

        public MKVExporter()
        {
            _cameraList = new List<Item>();
            _audioList = new List<Item>();
        }

        public override void Init()
        {
        }

        public override void Close()
        {
            EndExport();
        }

        public override List<Item> CameraList
        {
            get { return _cameraList; }
            // A null assignment becomes an empty list so the Count checks in StartExport and the
            // token handler never see null.
            set
            {
                if (value == null)
                {
                    _cameraList = new List<Item>();
                }
                else
                {
                    _cameraList = value;
                }
            }
        }

        public override List<Item> AudioList
        {
            get { return _audioList; }
            set
            {
                if (value == null)
                {
                    _audioList = new List<Item>();
                }
                else
                {
                    _audioList = value;
                }
            }
        }

        public override string Path { get; set; }

        public override string Filename { get; set; }

        /// <summary>
        /// Returns false when no device is selected, when session creation yields no id, or when an
        /// unexpected exception is caught (LastError becomes Exception). Throws for missing Path or
        /// Filename, missing export rights, offline recorders and spans without data. True means
        /// the export is running on its own thread.
        /// </summary>
        public override bool StartExport(DateTime start, DateTime end)
        {
            if (_cameraList.Count == 0 && _audioList.Count == 0)
            {
                return false;
            }
            if (Path == null || Filename == null)
            {
                throw new DRARIVELException("Path ad Filename must be filled");
            }

            // Check to see that user is allowed to export (add) for all selected cameras and audio
            if (!DBExporterXpco.CheckExportAuthorization(_cameraList, true) || !DBExporterXpco.CheckExportAuthorization(_audioList, true))
            {
                throw new NotAuthorizedDRARIVELException("You are not authorized to do export for one or more of the provided devices");
            }

            try
            {
                // First item are the primary video/audio stream
                Item primaryStream = _cameraList.Count == 0 ? null : _cameraList[0];

                // Check if there is data available, and (if possible) move start and end to inside data times
                bool availableData = false;
                bool online = false;
                MediaDataInspector.DataInformation primaryDataInformation = null;
                if (primaryStream != null)
                {
                    primaryDataInformation = MediaDataInspector.TrimStartAndEndTime(primaryStream.FQID, start, end);
                    availableData |= primaryDataInformation.ContainsData;
                    // The flag is set when a device's recorder reports that it is not online; any
                    // such device aborts the export below.
                    if (!primaryDataInformation.RecorderOnline)
                    {
                        online = true;
                    }
                }
                // Audio results only feed the data and online flags; their trimmed times are not
                // applied to the span.
                foreach (Item audio in _audioList)
                {
                    MediaDataInspector.DataInformation audioDataInformation =
                        MediaDataInspector.TrimStartAndEndTime(audio.FQID, start, end);
                    availableData |= audioDataInformation.ContainsData;
                    if (!audioDataInformation.RecorderOnline)
                    {
                        online = true;
                    }
                }
                
                if (online)
                {
                    throw new CommunicationDRARIVELException("Recorder offline");
                }
                
                if (!availableData)
                {
                    throw new NoVideoInTimeSpanDRARIVELException("No video or audio in selected time period");
                }
                // Adjust times inwards to available footage gaplessly
                if (primaryDataInformation != null && primaryDataInformation.ContainsData)
                {
                    start = primaryDataInformation.StartTime;
                    end = primaryDataInformation.EndTime;
                }

                // RegisterEventHandler ignores null, so audio-only exports skip the camera here.
                RegisterEventHandler(primaryStream);
                foreach (Item audio in AudioList)
                {
                    RegisterEventHandler(audio);
                }

                // Check if target folder exist
                _initializing = true;
                if (!Directory.Exists(Path)) Directory.CreateDirectory(Path);
                // The check is case-insensitive: "clip" becomes "clip.mkv", while "Clip.MKV" is
                // kept.
                if (!Filename.ToLower().EndsWith(".mkv"))
                {
                    Filename = Filename + ".mkv";
                }
                SDKInternalCommandService impl = InternalCommandService.Instance as SDKInternalCommandService;
                // Example: Path "C:\out" with Filename "clip.mkv" gives "C:/out/clip.mkv".
                _sessionId = impl.ToolkitExportCreate(primaryStream, AudioList, start, end, System.IO.Path.Combine(Path, Filename).Replace('\\', '/'));
                // A null id means the toolkit created no export, so no thread is started.
                if (_sessionId == null)
                {
                    return false;
                }

                _initializing = false;
                // Replays a token change that arrived during creation, so the session receives the
                // current token.
                if (_initLateUpdate)
                {
                    _initLateUpdate = false;
                    TokenChangedEventHandler(null, null);
                }

                // Set before the thread starts so that an immediate EndExport waits instead of
                // closing the session under the running export.
                _exportInProgress = true;
                Thread m = new Thread(Run) { Name = "MKVExport Thread" };
                m.Start();
                return true;
            }
            catch (NoVideoInTimeSpanDRARIVELException)
            {
                throw;
            }
            catch (CommunicationDRARIVELException)
            {
                throw;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("MKVExport:StartExport", e);
                _lastError = (int)MKVExportError.Exception;
                _lastMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs on the export thread. The in-progress flag is cleared only after ToolkitExportStart
        /// returns or throws, so EndExport waits for that call.
        /// </summary>
        private void Run()
        {
            try
            {
                int status = SDKInternalCommandService.ToolkitExportStart(_sessionId);
                // Status 0 maps to Cancelled; every other status, 2 included, maps to NoError.
                if (status == 2)
                {
                    _lastError = (int)MKVExportError.NoError;
                }
                else if (status == 0)
                {
                    _lastError = (int)MKVExportError.Cancelled;
                }
                else
                {
                    _lastError = (int)MKVExportError.NoError;
                }
            }
            catch (Exception ex)
            {
                _lastError = (int)MKVExportError.Exception;
                _lastMessage = ex.Message;
            }
            _exportInProgress = false;
        }

        public override int Progress
        {
            get
            {
                // Without a session, as before StartExport or after EndExport, this reports 100.
                if (_sessionId != null)
                    return SDKInternalCommandService.ToolkitExportPercentCompleted(_sessionId);
                return 100;
            }
        }

        public override void Cancel()
        {
            // Does nothing without a session; Run reports Cancelled when the start call returns
            // status 0.
            if (_sessionId != null)
                SDKInternalCommandService.ToolkitExportCancel(_sessionId);
        }

        public override int LastError
        {
            get { return _lastError; }
        }

        public override string LastErrorString
        {
            get { return _lastMessage; }
        }

        /// <summary>
        /// Sleeps in 500 ms steps until the export thread finishes. It then, under the lock,
        /// releases the token handlers, closes the session and resets both lists, so the instance
        /// can be configured again.
        /// </summary>
        public override void EndExport()
        {
            while (_exportInProgress)
            {
                Thread.Sleep(500);
            }

            lock (_lock)
            {
                ReleaseEventHandlers();
                if (_sessionId != null)
                {
                    SDKInternalCommandService impl = InternalCommandService.Instance as SDKInternalCommandService;
                    impl.ToolkitExportClose(_sessionId);
                }
                _sessionId = null;
                _cameraList = new List<Item>();
                _audioList = new List<Item>();
            }
        }

        /// <summary>
        /// Sends the recorder's current login token to the active session. The recorder is taken
        /// from the first camera, or from the first audio item when there is no camera.
        /// </summary>
        private void TokenChangedEventHandler(Object sender, EventArgs e)
        {
            lock (_lock)
            {
                if (_sessionId != null)
                {
                    if (!_initializing)
                    {
                        Item recorder;
                        if (_cameraList.Count > 0)
                        {
                            recorder = _cameraList[0];
                        }
                        else
                        {
                            recorder = _audioList[0];
                        }
                        Item parentRecorder = recorder.GetParent();
                        if (parentRecorder != null)
                        {
                            // The token is looked up for the device's parent recorder through the
                            // user context of the device's server.
                            LoginSettings l = recorder.FQID.ServerId.UserContext.GetLoginSettings(parentRecorder.FQID);
                            if (l != null)
                            {
                                SDKInternalCommandService.ToolkitExportUpdateToken(_sessionId, l.Token);
                            }
                        }
                    }
                    else
                    {
                        _initLateUpdate = true;
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes to the token-changed event of the login settings of the device's parent
        /// recorder. Failures set LastError to InvalidState instead of throwing, so StartExport
        /// continues.
        /// </summary>
        private void RegisterEventHandler(Item item)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                Item recorder = item.GetParent();
                if (recorder != null)
                {
                    LoginSettings l = item.FQID.ServerId.UserContext.GetLoginSettings(recorder.FQID);
                    if (l != null && !_tokenEventForRecorders.ContainsKey(recorder.FQID.ObjectId))
                    {
                        // Save characteristics of this id so that unregister will work!
                        _tokenEventForRecorders.Add(recorder.FQID.ObjectId, l);

                        l.TokenChangedEvent += TokenChangedEventHandler;
                    }
                }
            }
            catch (Exception)
            {
                _lastError = (int)MKVExportError.InvalidState;
            }
        }

        private void ReleaseEventHandlers()
        {
            foreach (LoginSettings l in _tokenEventForRecorders.Values)
            {
                l.TokenChangedEvent -= TokenChangedEventHandler;
            }
            // Clearing after unsubscribing lets a later StartExport register the same recorders
            // again.
            _tokenEventForRecorders.Clear();
        }

    }
}
