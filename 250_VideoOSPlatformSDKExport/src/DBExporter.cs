using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.DBExporterClient;
using VideoOS.Platform.Login;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.SDK.Export
{
    /// <summary>
    /// Implements the IDBExport interface from the Data namespace.
    /// This is called by one of the client AddOns with an application specific implementation as a reference.
    /// This is built on top of the DBExportClient.
    /// In addition to wrapping the DBExportClient this also provides support for tracking session token changes
    /// and other minor utility services.
    /// </summary>
    public class DBExporter : IDBExporter
    {
        private DBExportClient _db;
        private bool _running;
        private List<Item> _cameraList = new List<Item>();
        private List<Item> _audioList = new List<Item>();
        private Dictionary<Guid, LoginSettings> _tokenEventForRecorders = new Dictionary<Guid, LoginSettings>(); /* Recorder ObjectId --> LoginSettings*/
        private object _lock = new object();
        private bool _initLateUpdate;

        /// <summary>
        /// Creates an instance of DBExporter that supports the IDBExporter interface.
        /// </summary>
        public DBExporter()
        {
            Compression = false;
            Encryption = false;
            Password = "";
        }

        /// <summary>
        /// Initializes the export data structures.
        /// </summary>
        public override void Init()
        {
            ManagedWrapper.minitialize();
        }

        /// <summary>
        /// Takes you back to the initial state before Init() was called.
        /// </summary>
        public override void Close()
        {
            ManagedWrapper.mterminate();
        }

        /// <summary>
        /// List (Item) of Cameras to export.
        /// </summary>
        public override List<Item> CameraList
        {
            set { _cameraList = value ?? new List<Item>(); }
            get { return _cameraList; }
        }

        /// <summary>
        /// List (Item) of metadata devices; this exporter's client exports no metadata.
        /// </summary>
        public override List<Item> MetadataList { get; set; } = new List<Item>();

        /// <summary>
        /// List (Item) of Audio devices to export.
        /// </summary>
        public override List<Item> AudioList
        {
            set { _audioList = value ?? new List<Item>(); }
            get { return _audioList; }
        }

        /// <summary>
        /// Media Storage Compression
        /// </summary>
        public override bool Compression { get; set; }

        /// <summary>
        /// Media Storage Encryption
        /// </summary>
        public override bool Encryption { get; set; }

        /// <summary>
        /// Media Storage Password
        /// </summary>
        public override string Password { get; set; }

        /// <summary>
        /// Viewer files to be included in export.
        /// </summary>
        public override string[] ViewerPaths { get; set; }

        /// <summary>
        /// Path for the Video Archives and Media Storage data.
        /// </summary>
        public override string Path { get; set; }

        /// <summary>
        /// Starts the multi-Camera and Audio export AddOn.  No login or configuration is shared between client export instantiations.
        /// Note that this includes verification checks for if there is video and some tracking of session token so that the export
        /// can happen continuously as tokens change.
        /// </summary>
        /// <param name="start">Start of requested export time off the database time line.</param>
        /// <param name="end">End of requested export time off the database time line.</param>
        /// <returns>Returns Success if it completely Completes or Starts without warnings otherwise returns false if an error occurs or if partial completion occurs.</returns>
        public override bool StartExport(DateTime start, DateTime end)
        {
            Hashtable micTable = new Hashtable();
            Hashtable spkTable = new Hashtable();
            // A second call while an export is active, or before EndExport, returns false instead
            // of replacing the running client.
            if (_db != null) // already in use
                return false;

            // Kept false until the client has started, so a token change arriving in between is
            // deferred through _initLateUpdate instead of calling Update on a client that has not
            // started.
            _running = false;

            Hashtable audioSources;
            Hashtable cameraSources;
            // The init pass subscribes to TokenChangedEvent once per recorder, so token changes
            // can reach the handler from here on, before _db exists; such early events are ignored
            // because _db is still null.
            Device[] devices =
                BuildDeviceArray(true, out cameraSources, out audioSources);

            if (ViewerPaths == null)
                ViewerPaths = new string[0];

            bool hasVideo = false;
            foreach (Item cam in _cameraList)
            {
                // Only the trimmed result's ContainsData flag is used; the requested start and end
                // are passed on unchanged.
                MediaDataInspector.DataInformation ti = MediaDataInspector.TrimStartAndEndTime(cam.FQID, start, end);
                hasVideo |= ti.ContainsData;

                // Match MIC/SPK with CAM
                List<Item> related = cam.GetRelated();
                if (related != null)
                {
                    foreach (Item relatedItem in related)
                    {
                        // The lookup also requires the microphone to be in AudioList, since
                        // audioSources holds only the selected audio devices that got login
                        // settings.
                        if (relatedItem.FQID.Kind == Kind.Microphone &&
                            audioSources[relatedItem.FQID.ObjectId] != null)
                        {
                            // The key is the Device built for the camera, which may be its source
                            // device; if the camera was skipped for lack of login settings, the
                            // key is null and Hashtable throws.
                            micTable[cameraSources[cam.FQID.ObjectId]] = audioSources[relatedItem.FQID.ObjectId];
                        }
                        if (relatedItem.FQID.Kind == Kind.Speaker &&
                            audioSources[relatedItem.FQID.ObjectId] != null)
                        {
                            // A later related speaker for the same camera overwrites an earlier
                            // one, so each camera maps to at most one speaker (and likewise one
                            // microphone).
                            spkTable[cameraSources[cam.FQID.ObjectId]] = audioSources[relatedItem.FQID.ObjectId];
                        }
                    }
                }
            }

            // Checked after the mapping loop, so an empty CameraList or a span with no recorded
            // video on any camera throws rather than returning false.
            if (hasVideo == false)
                throw new NoVideoInTimeSpanDRARIVELException("No video in selected time period");

            _db = new DBExportClient();
            // Best-effort mode and device-less paths are set before StartExport, because they
            // govern how the export is started.
            _db.SetBestEffortMode(true);
            _db.SetUseDeviceNameInPath(false);
            _db.StartExport(start, end, ViewerPaths, Path, Compression, Encryption, Password, devices, micTable, spkTable);
            _running = true;

            // A token change seen while _running was false set this flag; replaying it now sends
            // the newest tokens to the client once it is running.
            if (_initLateUpdate)
            {
                _initLateUpdate = false;
                // Called outside _lock; the handler takes the lock itself.
                TokenChangedEventHandler(null, null);
            }

            // Errors reported by the client yield false, but the client stays assigned, so
            // EndExport is still needed before another StartExport.
            if (ErrorCode.NoError != _db.GetErrorCode())
                return false;
            return true;
        }

        /// <summary>
        /// Reports the progress and is called by the IExporter interface.  
        /// </summary>
        public override int Progress
        {
            // -2 means no export has been started, or it has already been ended.
            get { return _db != null ? _db.QueryProgress() : -2; }
        }

        /// <summary>
        /// Cancels the export in progress and is called by the IExporter interface.
        /// </summary>
        public override void Cancel()
        {
            // Cleared first so a token change during cancellation is deferred instead of pushing
            // an Update.
            _running = false;
            if (_db != null)
                _db.Cancel();
        }

        /// <summary>
        /// Returns a number indicating the last error encounter or (0) for no error.
        /// </summary>
        public override int LastError
        {
            get
            {
                if (_db == null)
                    return -1;
                return (int)_db.GetErrorCode();
            }
        }

        /// <summary>
        /// Returns a number indicating the last warning encountered or (0) for no error.
        /// </summary>
        public override int LastWarning
        {
            get
            {
                if (_db != null)
                {
                    if (_db.WarningRaised(WarningCode.MetadataNotAvailable))
                        return 1;
                    if (_db.WarningRaised(WarningCode.MissingServerInformation))
                        return 2;
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns a string with a description of the last error encountered.
        /// </summary>
        public override string LastErrorString
        {
            get
            {
                if (_db == null)
                    return "";
                return _db.GetErrorDescription();
            }
        }

        /// <summary>
        /// Called to tell the export to terminate and clean up.
        /// </summary>
        public override void EndExport()
        {
            _running = false;

            // Shares the lock with TokenChangedEventHandler so an Update cannot run on a client
            // that is being disposed.
            lock (_lock)
            {
                // Unsubscribing first stops later token events from reaching this instance after
                // the client is gone.
                ReleaseEventHandlers();
                if (_db != null)
                    _db.Dispose();
                _db = null;
            }
        }

        /// <summary>
        /// Callback for TokenChangedEvent.
        /// </summary>
        /// <param name="sender"/>
        /// <param name="e"></param>
        private void TokenChangedEventHandler(object sender, EventArgs e)
        {
            Hashtable cameraTable;
            Hashtable audioTable;
            lock (_lock)
            {
                if (_db != null)
                {
                    // Only the device array is sent; the tables are rebuilt with init false, so no
                    // new subscriptions are added.
                    if (_running)
                        _db.Update(BuildDeviceArray(false, out cameraTable, out audioTable));
                    else
                        _initLateUpdate = true;
                }
            }
        }

        /// <summary>
        /// Takes the current camera list and builds the mapping of ID to XML structure.
        /// Assumes that _lock has been taken before this is called.
        /// </summary>
        /// <param name="init">true on beginning, false on subsequent calls</param>
        /// <param name="cameraSources"></param>
        /// <param name="audioSources"></param>
        /// <returns>Array of devices to export</returns>
        private Device[] BuildDeviceArray(bool init, out Hashtable cameraSources, out Hashtable audioSources)
        {
            // Sized for every selected item, but devices without login settings are skipped,
            // leaving null entries at the end.
            Device[] devices = new Device[_cameraList.Count + _audioList.Count];
            bool foundSourceDevice = false;
            cameraSources = new Hashtable();
            audioSources = new Hashtable();
            // Starts at -1 because each store uses the pre-increment ++index.
            int index = -1;
            foreach (Item camera in _cameraList)
            {
                Item recorder = camera.GetParent();
                // A null result means no login for this recorder; the device is then left out of
                // both the array and the source tables.
                LoginSettings loginSettings = camera.FQID.ServerId.UserContext.GetLoginSettings(recorder.FQID);
                if (loginSettings != null)
                {
                    if (init)
                    {
                        // Keyed by recorder, so several cameras on one recorder add a single
                        // handler and ReleaseEventHandlers removes it exactly once.
                        if (_tokenEventForRecorders.ContainsKey(recorder.FQID.ObjectId) == false)
                        {
                            _tokenEventForRecorders.Add(recorder.FQID.ObjectId, loginSettings);
                            loginSettings.TokenChangedEvent +=
                                new EventHandler(TokenChangedEventHandler);
                        }
                    }

                    foundSourceDevice = false;
                    // GetSourceId returning a different id than the camera's own means the
                    // selected camera is not itself a source device.
                    if (camera.FQID.ObjectId.ToString() != camera.FQID.ServerId.GetSourceId(recorder.FQID.ObjectId, camera.FQID.ObjectId))
                    {
                        // Fetch source device for this camera (in case this camera is not a source device)
                        List<Item> cameraList = recorder.GetChildren();
                        if (cameraList != null)
                        {
                            foreach (Item fake in cameraList)
                            {
                                // Looks for a sibling whose source id is the selected camera and
                                // which is not a source device itself; that sibling is exported in
                                // place of the camera.
                                if (camera.FQID.ObjectId.ToString() == fake.FQID.ServerId.GetSourceId(recorder.FQID.ObjectId, fake.FQID.ObjectId) &&
                                    fake.FQID.ObjectId.ToString() != fake.FQID.ServerId.GetSourceId(recorder.FQID.ObjectId, fake.FQID.ObjectId))
                                {
                                    foundSourceDevice = true;
                                    string cameraXMLFake =
                                        "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>"
                                        + "<camera cameraid=\"{1}\">" + "<guid>{0}</guid>" + "<hostname>{2}</hostname>"
                                        + "<port>{3}</port>"
                                        +
                                        "<connectparam>id={0}&amp;connectiontoken="
                                        + System.Web.HttpUtility.UrlEncode(loginSettings.Token) +
                                        "</connectparam>"
                                        + "</camera>";
                                    string cameraTableFake = string.Format(
                                        cameraXMLFake,
                                        fake.FQID.ObjectId,
                                        System.Security.SecurityElement.Escape(fake.Name),
                                        recorder.FQID.ServerId.ServerHostname,
                                        recorder.FQID.ServerId.Serverport);
                                    devices[++index] =
                                        new CameraXML(fake.FQID.ObjectId.ToString(), "", "", "", cameraTableFake);
                                    // cameraSources is keyed by the selected camera's id even
                                    // though the stored device describes the sibling, so
                                    // StartExport can still find it by the camera's id.
                                    cameraSources[camera.FQID.ObjectId] = devices[index];
                                    break;
                                }
                            }
                        }
                    }

                    // Reset at the top of each camera, so the fallback runs only when no sibling
                    // was exported for this camera.
                    if (foundSourceDevice == false)
                    {
                        string cameraXML =
                            "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>"
                            + "<camera cameraid=\"{1}\">" + "<guid>{0}</guid>" + "<hostname>{2}</hostname>" + "<port>{3}</port>"
                            +
                            "<connectparam>id={0}&amp;connectiontoken="
                            + System.Web.HttpUtility.UrlEncode(loginSettings.Token) +
                            "</connectparam>"
                            + "</camera>";
                        string cameraTable = string.Format(
                            cameraXML,
                            camera.FQID.ObjectId,
                            System.Security.SecurityElement.Escape(camera.Name),
                            recorder.FQID.ServerId.ServerHostname,
                            recorder.FQID.ServerId.Serverport);

                        devices[++index] = new CameraXML(camera.FQID.ObjectId.ToString(), "", "", "", cameraTable);
                        cameraSources[camera.FQID.ObjectId] = devices[index];
                    }
                }
            }

            foreach (Item audioDevice in _audioList)
            {
                Item recorder = audioDevice.GetParent();
                LoginSettings loginSettings = audioDevice.FQID.ServerId.UserContext.GetLoginSettings(recorder.FQID);
                if (loginSettings != null)
                {
                    // The same recorder check as for cameras, so a recorder shared by cameras and
                    // audio devices is subscribed only once.
                    if (init && _tokenEventForRecorders.ContainsKey(recorder.FQID.ObjectId) == false)
                    {
                        _tokenEventForRecorders.Add(recorder.FQID.ObjectId, loginSettings);
                        loginSettings.TokenChangedEvent +=
                            new EventHandler(TokenChangedEventHandler);
                    }

                    string audioXML =
                        "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>"
                        + "<audiodevice>"
                        +
                        "<guid>{0}</guid>"
                        + "<displayname>{1}</displayname>"
                        + "<hostname>{2}</hostname>"
                        + "<port>{3}</port>"
                        +
                        "<connectparam>id={0}&amp;connectiontoken="
                        + System.Web.HttpUtility.UrlEncode(loginSettings.Token) +
                        "</connectparam>"
                        + "</audiodevice>";
                    string audioTable = string.Format(
                        audioXML,
                        audioDevice.FQID.ObjectId,
                        System.Security.SecurityElement.Escape(audioDevice.Name),
                        recorder.FQID.ServerId.ServerHostname,
                        recorder.FQID.ServerId.Serverport);

                    // Audio devices follow all cameras in the array, continuing the same index.
                    devices[++index] = new AudioXML(audioDevice.FQID.ObjectId.ToString(), "", "", "", audioTable);
                    audioSources[audioDevice.FQID.ObjectId] = devices[index];
                }
            }
            return devices;
        }

        /// <summary>
        /// Cleans up after token change.
        /// </summary>
        private void ReleaseEventHandlers()
        {
            foreach (LoginSettings ls in _tokenEventForRecorders.Values)
            {
                ls.TokenChangedEvent -= TokenChangedEventHandler;
            }
            _tokenEventForRecorders.Clear();
        }
    }
}
