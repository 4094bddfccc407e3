using System;
using System.Collections.Generic;
using VideoOS.Platform.Data.MediaProviderInternal;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A MediaProvider produces either Jpeg, Metadata, Audio or MPEG media
    /// </summary>
    public class MediaProviderChannel
    {
        /// <summary>
        /// GetMediaData
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>Media data</returns>
        public delegate MediaData GetMediaDataDelegate(MediaProviderSession session);

        /// <summary>
        /// SessionClosedDelegate
        /// </summary>
        /// <param name="session">session</param>
        public delegate void SessionClosedDelegate(MediaProviderSession session);

        /// <summary>
        /// SessionOpeningDelegate
        /// </summary>
        /// <param name="session">Session</param>
        public delegate void SessionOpeningDelegate(MediaProviderSession session);

        /// <summary>
        /// Handle PTZ commands on device
        /// </summary>
        /// <param name="controlCommandMessageId">ControlCommandMessageId</param>
        /// <param name="controlCommandData">ControlCommandData</param>
        /// <returns>Object</returns>
        public delegate object HandlePTZCommandDelegate(string controlCommandMessageId, object controlCommandData);

        /// <summary>
        /// Each open session's request header is tracked here; IsConnected stays true while at
        /// least one is present.
        /// </summary>
        private readonly List<RequestHeader> _activeSessions = new List<RequestHeader>();

        /// <summary>
        /// Defaults to 1, but the constructor always overwrites it.
        /// </summary>
        private readonly int _channel = 1;
        private bool _connected;
        private bool _toBeDisconnected;

        internal MediaProviderChannel(int channel)
        {
            _channel = channel;
            ParameterDictionary = new Dictionary<string, string>();
            SetParameterDictionary = new Dictionary<string, string>();
            // A new channel starts in idle mode and serves GetMediaDataInIdle frames until the
            // plugin clears this flag.
            InIdleMode = true;
        }

        /// <summary>
        /// Initializes device to provide media data (computer plugins must implement)
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// Closes the device (computer plugins must implement)
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Channel
        /// </summary>
        public int Channel
        {
            get { return _channel; }
        }
        /// <summary>
        /// ParameterDictionary
        /// </summary>
        public Dictionary<string, string> ParameterDictionary { get; internal set; }
        /// <summary>
        /// SetParameterDictionary
        /// </summary>
        public Dictionary<string, string> SetParameterDictionary { get; internal set; }

        /// <summary>
        /// IsConnected
        /// </summary>
        public bool IsConnected
        {
            get { return _connected; }
            // The setter ignores the value; only session open and close events change the
            // connection state.
            set { }
        }
        /// <summary>
        /// Connect
        /// </summary>
        /// <returns>bool</returns>
        public bool Connect()
        {
            return false;
        }

        /// <summary>
        /// Cannot use anymore
        /// </summary>
        public void Disconnect()
        {
            // This only marks the channel; internal code reads the mark through ToBeDisconnnected.
            _toBeDisconnected = true;
        }

        /// <summary>
        /// If true, the media provider will deliver images from the 'InIdle'-delegate, until a real session has been established.
        /// </summary>
        public bool InIdleMode { get; set; }

        internal bool ToBeDisconnnected
        {
            get { return _toBeDisconnected; }
        }

        /// <summary>
        /// Event to fire when via recording server, when a session is being opened by the recording 
        /// server to this media device
        /// </summary>
        public event SessionOpeningDelegate SessionOpening;
        internal void FireSessionOpeningEvent(RequestHeader requestHeader)
        {
            lock (_activeSessions)
            {
                // Registers the session before raising the event, so an exception thrown by a
                // handler still leaves it counted as open.
                _activeSessions.Add(requestHeader);
            }
            _connected = true;
            if (SessionOpening != null)
                SessionOpening(requestHeader.MediaProviderSession);
        }

        /// <summary>
        /// Event to fire when a session is being closed by the recording server to this media device
        /// </summary>
        public event SessionClosedDelegate SessionClosed;
        internal void FireSessionClosedEvent(RequestHeader requestHeader)
        {
            lock (_activeSessions)
            {
                // Removing an unknown header has no effect; the connection drops only when the
                // last tracked session closes.
                if (_activeSessions.Contains(requestHeader))
                {
                    _activeSessions.Remove(requestHeader);
                }
                if (_activeSessions.Count == 0)
                    _connected = false;
            }
            if (SessionClosed != null)
                SessionClosed(requestHeader.MediaProviderSession);
        }

        /// <summary>
        /// Media data
        /// </summary>
        public event GetMediaDataDelegate GetMediaData;
        internal MediaData ExecGetMediaDataEvent(RequestHeader requestHeader)
        {
            // Idle mode takes priority over any GetMediaData handler.
            if (InIdleMode)
                return GetMediaDataInIdle();
            if (GetMediaData != null)
                return GetMediaData(requestHeader.MediaProviderSession);
            return null;
        }
        /// <summary>
        /// Produces jpegs when not connected to clients
        /// </summary>
        /// <returns></returns>
        protected virtual MediaData GetMediaDataInIdle()
        {
            // The default idle frame is an empty JPEG payload stamped with the current UTC time.
            return new MediaData()
            {
                Bytes = new byte[0],
                DateTime = DateTime.UtcNow,
                MediaContent = MediaContent.Jpeg
            };
        }

        /// <summary>
        /// PTZ commands
        /// </summary>
        public event HandlePTZCommandDelegate HandlePTZCommandEvent;
        internal object FireHandlePTZCommandEvent(string controlCommandMessageId, object controlCommandData)
        {
            if (HandlePTZCommandEvent != null)
                return HandlePTZCommandEvent(controlCommandMessageId, controlCommandData);
            return null;
        }

        /// <summary>
        /// Curret number of active sessions
        /// </summary>
        public int ActiveSessions
        {
            get
            {
                // This count is read without taking the lock that guards changes to the list.
                return _activeSessions.Count;
            }
        }
    }
}
