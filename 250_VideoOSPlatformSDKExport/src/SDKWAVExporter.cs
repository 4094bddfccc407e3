/*
 * Exports a set of audio items to a WAV file through the AVI export client. StartExport checks the
 * inputs, creates the client, picks a codec, widens the time range to cover each item's recorded
 * data, opens the audio stream with per-device connection settings and starts the export. While
 * the export is starting, BuildAudioConfig subscribes once per recorder to login token changes.
 * Later token changes rebuild those settings and push them to the running client. EndExport
 * cancels and disposes the client and drops the subscriptions, so each export needs a matching
 * StartExport and EndExport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using VideoOS.Platform;
using VideoOS.Platform.SDK.Export.Resources;
using VideoOS.AVIExporterClient;

namespace VideoOS.Platform.SDK.Export
{
    public class SDKWAVExporter : VideoOS.Platform.Data.IWAVExporter
    {
        /// <summary>
        /// Null means no export is running; Progress, LastError and LastDetailedError return
        /// sentinel values in that case.
        /// </summary>
        private VideoOS.AVIExporterClient.AVIExportClient _aviExportClient;
        /// <summary>
        /// Filled by SetError when StartExport rejects its inputs; LastErrorString reports it
        /// before any client error.
        /// </summary>
        private string _startupError;
        /// <summary>
        /// True only while the client's StartExport call is in progress, so EndExport can wait for
        /// that call to return before disposing.
        /// </summary>
        private bool _aviInUse = false;
        /// <summary>
        /// Set once the client is created and cleared after a successful start; while it is set,
        /// BuildAudioConfig subscribes to token events and the token handler pushes no updates.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// Set when a token change arrives with no client, so StartExport can replay it after a
        /// successful start.
        /// </summary>
        private bool _initLateUpdate = false;
        private List<Item> _audioList = new List<Item>();
        object _lock = new object();
        /// <summary>
        /// Keyed by the recorder's ObjectId, so several audio items on one recorder add only one
        /// handler.
        /// </summary>
        Dictionary<Guid, VideoOS.Platform.Login.LoginSettings> _tokenEventForRecorders = new Dictionary<Guid, VideoOS.Platform.Login.LoginSettings>();

        public SDKWAVExporter()
		{
            // Default codec name; StartExport replaces it with the description of the codec it
            // actually uses.
            Codec = "Intel IYUV codec";
		}

		public override void Init()
		{
            VideoOS.AVIExporterClient.ManagedWrapper.minitialize();
		}

        public override void Close()
        {
            VideoOS.AVIExporterClient.ManagedWrapper.mterminate();
        }

        public override List<Item> AudioList
        {
            get
            {
                return _audioList;
            }
            set
            {
                // A null assignment becomes an empty list, so StartExport's Any() check still runs
                // and reports no sources.
                if (value == null)
                    _audioList = new List<Item>();
                else
                    _audioList = value;

            }
        }

        public override string[] CodecList
        {
            get
            {
                try
                {
                    // Uses a separate short-lived client, so the codec list can be read whether or
                    // not an export is running.
                    using (VideoOS.AVIExporterClient.AVIExportClient _aviExportClient2 = new VideoOS.AVIExporterClient.AVIExportClient())
                    {
                        VideoOS.AVIExporterClient.AVICodec[] codecs = _aviExportClient2.GetPossibleVideoCodecs(0u, 0u);
                        string[] codecNames = new string[codecs.Length];
                        for (int i = 0; i < codecs.Length; i++)
                        {
                            codecNames[i] = codecs[i].Description;
                        }
                        return codecNames;
                    }
                }
                catch
                {
                    EnvironmentManager.Instance.Log(true, "WAVExporter.CodecList", "Exception from Codecs");
                    // Every failure while listing codecs is logged and rethrown as this one
                    // exception type.
                    throw new DRARIVELException("CodecList issue, does all codec run in current execution mode (32/64 bit)?");
                }
            }
		}

        
        public override int Progress
        {
            get
            {
                if (_aviExportClient != null)
                {
                    return (int)_aviExportClient.QueryProgress();
                }
                // -2 signals that no export client exists.
                return -2;
            }
        }

        public override void Cancel()
        {
            if (_aviExportClient != null)
            {
                _aviExportClient.Cancel();
            }
        }

        public override int LastError
        {
            get
            {
                if (_aviExportClient == null)
                {
                    return -1;
                }
                return (int)_aviExportClient.GetLastErrorCode();
            }
        }

        public override int LastDetailedError
        {
            get
            {
                if (_aviExportClient == null)
                {
                    return -1;
                }
                return (int)_aviExportClient.GetLastDetailedError();
            }
        }

        public override string LastErrorString
        {
            get
            {
                // A startup validation error takes precedence over any error reported by the
                // client.
                if (!String.IsNullOrEmpty(_startupError))
                    return _startupError;


                if (_aviExportClient == null)
                {
                    return "";
                }
                // Joins the client's description and detailed code, e.g. a description "Failed"
                // with code 5 gives "Failed: 5".
                return _aviExportClient.GetLastErrorDescription() + ": " + _aviExportClient.GetLastDetailedError().ToString();

            }
        }

		public override void EndExport()
		{
            lock (_lock)
            {
                // Handlers are removed first, so a token change cannot push parameters to a client
                // that is being disposed.
                ReleaseEventHandlers();
                if (_aviExportClient != null)
                {
                    _aviExportClient.Cancel();
                    // 1000 waits of 25 ms give StartExport at most about 25 seconds to leave the
                    // client call.
                    int waitcount = 1000;
                    while (waitcount-- > 0 && _aviInUse)
                        System.Threading.Thread.Sleep(25);
                    _aviExportClient.CloseAudioStream();
                    _aviExportClient.Dispose();
                }

                _aviExportClient = null;
                // The source list is reset, so the next export must set AudioList again.
                _audioList = new List<Item>();
            }
		}

		public override bool StartExport(DateTime start, DateTime end)
		{
            // Checks run in order: sources, running export, authorization, file name; the first
            // failure sets its message and returns false.
            _startupError = String.Empty;
            if (!_audioList.Any())
            {
                SetError(Strings.AVIExporterError_NoExportSourcesSet);
                return false;
            }

            if (_aviExportClient != null)
            {
                SetError(Strings.AVIExporterError_ExportAlreadyRunning);
                return false;
            }

            if (!DBExporterXpco.CheckExportAuthorization(_audioList, true))
            {
                SetError(Strings.AVIExporterError_NotAuthorized);
                return false;
            }

            _startupError = String.Empty;

            if (String.IsNullOrEmpty(FileName))
            {
                SetError(Strings.AVIExporterError_FilenameNotSet);
                return false;
            }

            _initializing = true;

            _aviExportClient = new VideoOS.AVIExporterClient.AVIExportClient();

            AVICodec[] m_codecs = _aviExportClient.GetPossibleVideoCodecs(0u, 0u);
            if (m_codecs.GetLength(0) == 0)
            {
                return false;
            }

            AVICodec selectedCodec = null;
            if (Codec != null && !Codec.Equals(""))
            {
                // Find selected codec
                foreach (AVICodec m_codec in m_codecs)
                {
                    // Matching ignores case; if several codecs match, the last one wins.
                    if (m_codec.Description.ToLower().Equals(Codec.ToLower()))
                    {
                        selectedCodec = m_codec;
                    }
                }
            }

            // If codec setting not found; use first supported
            if (selectedCodec == null)
            {
                selectedCodec = m_codecs[0];
            }
			Codec = selectedCodec.Description;

            DateTime adjustedStartTime = start;
            DateTime adjustedEndTime = end;
            // The range only grows: a request of 10:00 to 10:10 with item data from 09:58 to 10:05
            // becomes 09:58 to 10:10.
            foreach (Item si in _audioList)
            {
                MediaDataInspector.DataInformation dataInformation = MediaDataInspector.TrimStartAndEndTime(si.FQID, start, end);
                // A single offline recorder stops the whole export.
                if (!dataInformation.RecorderOnline)
                {
                    SetError(Strings.AVIExporterError_RecorderOffline);
                    return false;
                }
                if (DateTime.Compare(dataInformation.StartTime, adjustedStartTime) < 0)
                    adjustedStartTime = dataInformation.StartTime;
                if (DateTime.Compare(dataInformation.EndTime, adjustedEndTime) > 0)
                    adjustedEndTime = dataInformation.EndTime;
            }
            
            var adjustedTime = new Tuple<DateTime, DateTime>(adjustedStartTime, adjustedEndTime);

            List<AudioDeviceConfiguration> audioDevices = BuildAudioConfig();
            // Every device is mixed at full volume 1.0.
            double[] audioVolumes = new double[audioDevices.Count];
            for (int i = 0; i < audioVolumes.Length; i++)
                audioVolumes[i] = 1.0;

            // The audio stream is opened only when the client accepts the WAV media type.
            if(_aviExportClient.SetMediaType("audio/wav"))
                _aviExportClient.OpenAudioStream(Channels, AudioSampleRate, AudioSampleDepth, audioDevices.ToArray(), audioVolumes);

            // The extension check ignores case: "clip" becomes "clip.wav", while "clip.WAV" is
            // left unchanged.
            if (!FileName.ToLower().EndsWith(".wav"))
                FileName = FileName + ".wav";
            bool result;
            _aviInUse = true;
            try
            {
                result = _aviExportClient.StartExport(selectedCodec, adjustedTime.Item1, adjustedTime.Item2, System.IO.Path.Combine(Path, FileName));
            }
            finally
            {
                _aviInUse = false;
            }
            ErrorCode errorCode = _aviExportClient.GetLastErrorCode();
            // Success needs both a true result and a Success error code from the client.
            if (!result || errorCode != VideoOS.AVIExporterClient.ErrorCode.Success)
            {
                return false;
            }
            _initializing = false;
            // Replays a token change that arrived before the client existed, so the export starts
            // with current tokens.
            if (_initLateUpdate)
            {
                _initLateUpdate = false;
                TokenChangedEventHandler(null, null);
            }

            return true;
		}

        /// <summary>
        /// Runs under _lock, the same lock EndExport holds. With a client present and
        /// initialization finished, it rebuilds the device settings and sends them only if at least
        /// one device remains; with no client, it only sets the late-update flag.
        /// </summary>
        void TokenChangedEventHandler(object sender, EventArgs e)
        {
            lock (_lock)
            {
                if (_aviExportClient != null)
                {
                    if (!_initializing)
                    {
                        var audioDevices = BuildAudioConfig();
                        if (audioDevices.Count > 0)
                            _aviExportClient.UpdateAudioConnectionParameters(audioDevices.ToArray());
                    }
                }
                else
                    _initLateUpdate = true;
            }
        }

        /// <summary>
        /// Builds one configuration per audio item, skipping items with no parent or no login
        /// settings for that parent. The token comes from the parent recorder's login settings, and
        /// the recorder's scheme, host name and port form the server URI.
        /// </summary>
        List<AudioDeviceConfiguration> BuildAudioConfig()
        {
            List<AudioDeviceConfiguration> audioDevices = new List<AudioDeviceConfiguration>();
            foreach (Item audioItem in _audioList)
            {
                Item parent = audioItem.GetParent();
                if (parent == null)
                    continue;
                VideoOS.Platform.Login.LoginSettings ls = audioItem.FQID.ServerId.UserContext.GetLoginSettings(parent.FQID);
                if (ls == null)
                    continue;
                // Subscribes only while initializing, so rebuilds from the token handler never add
                // handlers.
                if (_initializing && !_tokenEventForRecorders.ContainsKey(parent.FQID.ObjectId))
                {
                    _tokenEventForRecorders.Add(parent.FQID.ObjectId, ls);
                    ls.TokenChangedEvent += TokenChangedEventHandler;
                }
                UriBuilder serverUri = new UriBuilder(parent.FQID.ServerId.ServerScheme, parent.FQID.ServerId.ServerHostname, parent.FQID.ServerId.Serverport);

                audioDevices.Add(new AudioDeviceConfiguration(serverUri.Uri, audioItem.FQID.ObjectId, ls.Token, null, DateTime.MinValue, DateTime.MinValue, audioItem.Name, new UserRights(true, true)));
            }
            return audioDevices;
        }

        void ReleaseEventHandlers()
        {
            // Unsubscribes exactly the handlers BuildAudioConfig added, then clears the map so the
            // next export subscribes again.
            foreach (VideoOS.Platform.Login.LoginSettings ls in _tokenEventForRecorders.Values)
                ls.TokenChangedEvent -= TokenChangedEventHandler;
            _tokenEventForRecorders.Clear();
        }

        private void SetError(string errorText)
        {
            _startupError = errorText;
        }
    }
}
