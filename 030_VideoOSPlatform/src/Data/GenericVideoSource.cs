using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.ToolkitXmlProviders;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Actual implements all functionality for requesting images and audio from a camera.
    /// Is either sub-classed towards Playback or Live or AutoSelect use
    /// 
    /// Handles Image, Audio and Bookmark as generics
    /// </summary>
    public abstract class GenericVideoSource<TDataType> : VideoSource where TDataType : class
    {
        /// <summary>
        /// Null means not initialized or closed; almost every public method checks it first.
        /// </summary>
        private object _sessionId;
        /// <summary>
        /// DateTime.MaxValue marks that no later data exists, so GetNext falls back to nothing.
        /// </summary>
        private DateTime _lastReceived;
        private LoginSettings _loginSettings;
        private readonly Guid[] _supportedKinds;
        private readonly IInternalCommandServiceImplementer<TDataType> _implementer;

        /// <summary>
        /// Allow subclasses to lock
        /// </summary>
        protected object SyncObject { get { return _syncObject; } }
        /// <summary>
        /// Guards the session and every toolkit call; subclasses use it through SyncObject.
        /// </summary>
        private readonly object _syncObject = new object();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="supportedKinds"></param>
        protected GenericVideoSource(Item item, Guid[] supportedKinds, IInternalCommandServiceImplementer<TDataType> implementer)
            : base(item)
        {
            _lastReceived = DateTime.UtcNow;
            _supportedKinds = supportedKinds;
            _implementer = implementer;
        }

        /// <summary>
        /// Controls subscription to events for when a Client User presses the Lift PrivacyMasks button and local settings are changed.
        /// 
        /// </summary>
        /// <param name="imageExporterConnect"></param>
        protected void InitInternal(Func<object> imageExporterConnect, Action onConnected)
        {
            // A second Init closes the previous session before opening a new one.
            lock (_syncObject)
            {
                if (_sessionId != null)
                    Close();
            }

            base.Init();

            if (this.Item == null)
                throw new ImplementationDRARIVELException("Your need to initialize Item property before calling Init()");

            // The kinds passed by the subclass decide which items are accepted;
            // GenericTranscodedVideoSource passes only cameras.
            if (_supportedKinds.Contains(Item.FQID.Kind) == false)
            {
                throw new ImplementationDRARIVELException("Item of this Kind is not supported: " + ToMediaConverter.ToMedia(Item.FQID.Kind));
            }

            if (imageExporterConnect == null)
                throw new InvalidParameterDRARIVELException("imageExporterConnect delegate is null");

            lock (_syncObject)
            {
                // A null session from the connect delegate is reported as not authorized.
                _sessionId = imageExporterConnect();
                if (_sessionId == null)
                {
                    throw new NotAuthorizedDRARIVELException("Unable to connect to requested camera:"+(Item.Name ?? string.Empty));
                }
                // Subscribes to token changes so the toolkit session gets renewed tokens; Close
                // removes the handler.
                _loginSettings = LoginSettingsCache.GetLoginSettings(Item.FQID);
                if (_loginSettings != null)
                    _loginSettings.TokenChangedEvent += TokenChangedEvent;

                if (onConnected != null)
                {
                    // Runs still under the lock, so no other call sees the session before pending
                    // settings are sent.
                    onConnected();
                }
            }
        }

        /// <summary>
        /// Get the media type value from the item
        /// </summary>
        public string ItemMediaType { get { return ToMediaConverter.ToMedia(Item.FQID.Kind); } }


        /// <summary>
        /// Must be called when no longer using this video source
        /// </summary>
        public override void Close()
        {
            // Don't use ObjectDisposedException here, since callers don't differ between Object disposed or already closed
            // so just return to not break existing customer code

            base.Close();

            // A second Close does nothing, since the session is already null.
            if (_sessionId != null)
            {
                lock (_syncObject)
                {
                    // The session is cleared after the disconnect; if disconnect throws, the
                    // session and token subscription are left as they were.
                    InternalCommandService.Instance.ImageExporterDisconnect(_sessionId);
                    _sessionId = null;
                    if (_loginSettings != null)
                        _loginSettings.TokenChangedEvent -= TokenChangedEvent;
                }
            }
        }

        /// <summary>
        /// </summary>
        public object SessionId
        {
            get { return _sessionId; }
        }

        /// <summary>
        /// Gets the image found at the DateTime specified.
        /// If no image is available, null will be returned
        /// </summary>
        /// <param name="dateTime">DateTime to get image from</param>
        /// <returns>Object, often Image or AudioData or null or something driver specific. Refer to deriving class</returns>
        public override object Get(DateTime dateTime)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("BaseVideoSource:Get() - State error, must call Init() first. ");

            // One item within one day of the requested time; the list form also updates
            // _lastReceived through each fetch.
            var d = Get(dateTime, TimeSpan.FromDays(1), 1);
            if (d != null && d.Count > 0) // Must be there
            {
                FillLastDateTime((TDataType)d[0]);
                return d[0];
            }

            return null;
        }

        /// <summary>
        /// Get all images inbetween two DateTimes
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="maxTimeAfter"></param>
        /// <param name="maxCountAfter"></param>
        /// <returns></returns>
        public override List<object> Get(DateTime dateTime, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Loops one item at a time, taking the lock per item so other callers can interleave
            // between fetches.
            bool cont = false;
            List<object> l2 = new List<object>();
            DateTime d2 = dateTime;
            while (!cont)
            {
                lock (_syncObject)
                {
                    TDataType d = FireCommandInternal(_implementer.GetAt, d2);
                    var s = d != null ? _implementer.Convertor(d) : null;
                    if (s != null)
                    {
                        l2.Add(d);
                        // The next request starts 1 ms after the item's time, e.g. 10:00:00.000
                        // then 10:00:00.001, so the same item is not returned twice.
                        d2 = s.DateTime + TimeSpan.FromMilliseconds(1);
                    }
                    else
                    {
                        cont = true;
                        // Ends the chain so a later GetNext after a failed fetch returns null
                        // rather than repeating.
                        _lastReceived = DateTime.MaxValue; //Continue on Get() must give null!
                    }

                    // stop conditions: same as server is using
                    if (l2.Count >= maxCountAfter || d2 - dateTime > maxTimeAfter)
                        cont = true;
                }
            }

            return l2;
        }

        /// <summary>
        /// Get the nearest image, not necessarily the same time as the specified DateTime,
        /// but as close as possible
        /// If no image is available, an exception will be thrown
        /// </summary>
        /// <param name="dateTime">DateTime to get image from</param>
        /// <returns>Image from that exact time</returns>
        public override object GetNearest(DateTime dateTime)
        {
            return FireCommandInternal(_implementer.GetNearest, dateTime);
        }

        /// <summary>
        /// Get the nearest image. If none are available specified DateTime, then the nearest image BEFORE the specified DateTime.
        /// If no image is available, an exception is thrown
        /// </summary>
        /// <param name="dateTime">DateTime to get image from</param>
        /// <returns>Reference to a variable that will hold the Image</returns>
        public override object GetAtOrBefore(DateTime dateTime)
        {
            return FireCommandInternal(_implementer.GetAtOrBefore, dateTime);
        }


        /// <summary>
        /// Ask if DRARIVEL driver support the playModeData (The taken webchannel url: <see cref="PlaybackWebChannel.GetPlaybackWebChannel"/> )
        /// and if so return the optimized image based on url
        /// 
        /// Basic GoTo functionality is always available. The playModeData is optional.
        /// </summary>
        /// <param name="timestamp">Goto this timestamp</param>
        /// <param name="playbackPlayModeData">url to web channel.</param>
        /// <returns>Whether the playModeData is supported and has been applied to playback</returns>
        public bool GoToWithResult(DateTime timestamp, string playbackPlayModeData)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("BaseVideoSource:GoToWithResult() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                return InternalCommandService.Instance.ImageExporterGoTo2(_sessionId, timestamp, playbackPlayModeData);
            }
        }

        /// <summary>
        /// Goto the nearest image at the timestamp specified.
        /// 
        /// In contrast to the similar GetNearest() this will also cause the video source to have PreviousSequence and
        /// NextSequence parameters to reflect the time of the param timestamp. See GetNextSequence and GetPreviousSequence.
        /// </summary>
        /// <param name="timestamp">Requested timestamp to get nearest picture/sound (bookmark) for</param>
        /// <param name="playbackPlayModeData">Same as in GoToWithResult</param>
        public void GoTo(DateTime timestamp, string playbackPlayModeData)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("BaseVideoSource:GoTo() - State error, must call Init() first. ");

            lock (_syncObject)
            {
                InternalCommandService.Instance.ImageExporterGoTo(_sessionId, timestamp, playbackPlayModeData);
            }
        }

        /// <summary>
        /// Gets the next image in the recording server from the previously
        /// gotten(or set to) image.
        /// 
        /// If no related Get() has been called, GetNext() returns null.
        /// 
        /// If no later image available: return null
        /// 
        /// If the low level Next command gives nothing, the image after the last received time is requested.
        /// </summary>
        public override object GetNext()
        {
            // Tries the toolkit's own "Next" first; only when that gives nothing does it ask for
            // the item 1 ms after the last received time.
            var lastReceived = _lastReceived;
            var i = GetNextViaLowerLevel();
            if (i != null)
                return i;

            if (lastReceived != DateTime.MaxValue)
            {
                var d = lastReceived + TimeSpan.FromMilliseconds(1);
                return Get(d);
            }

            return null;
        }

        /// <summary>
        /// SFPointer based handling
        /// </summary>
        /// <param name="dataType"></param>
        private void FillLastDateTime(TDataType dataType)
        {
            // A null result sets MaxValue, so GetNext stops after an empty fetch.
            if (dataType != null)
                _lastReceived = _implementer.Convertor(dataType).DateTime;
            else
                _lastReceived = DateTime.MaxValue;
        }

        /// <summary>
        /// Fire a command and unpack the returned FrameDataStruct to a managed Bitmap
        /// </summary>
        protected TDataType FireCommandInternal(Func<object, FQID, DateTime, TDataType> command, DateTime dateTime)
        {
            // A null command becomes a null delegate, which the overload below turns into
            // NotImplementedException.
            Func<TDataType> tmp = command == null ? null : () => command(_sessionId, Item.FQID, dateTime);
            return FireCommandInternal(tmp);
        }

        /// <summary>
        /// Fire a command and unpack the returned FrameDataStruct to a managed Bitmap
        /// </summary>
        protected TDataType FireCommandInternal(Func<object, string, TDataType> command, string commandName)
        {
            Func<TDataType> tmp = command == null ? null : () => command(_sessionId, commandName);
            return FireCommandInternal(tmp);
        }

        protected TDataType FireCommandInternal(Func<TDataType> command)
        {
            if (_sessionId == null)
                throw new ImplementationDRARIVELException("GenericVideoSource:FireCommandInternal() - State error, must call Init() first. ");

            // An implementer that lacks this operation leaves the delegate null.
            if (command == null) throw new NotImplementedException();

            lock (_syncObject)
            {
                // Command, time update and OnData run in one lock so the recorded time matches the
                // data passed on.
                TDataType data = command();

                FillLastDateTime(data);

                _implementer.OnData(data);

                return data;
            }
        }

        #region IConvertToUTCTime Members

        /// <summary>
        /// Mostly for internal use.
        /// Used to get next image using low level command - simply using the _lastReceived values.
        /// Extra security of is received after, to avoid errors.
        /// Also used by VideoSourceCache
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public TDataType GetNext(DateTime dateTime)
        {
            return FireCommandInternal(_implementer.GetAfter, dateTime);
        }

        /// <summary>
        /// Get the previous image - uses the current timestamp.
        /// 
        /// No advanced logic - uses the decoded timestamps and the playback jump functions from MeltaLio Smart Client
        /// 
        /// This is the alternative to FromDateTime and ToDateTime
        /// </summary>
        /// <returns></returns>
        public TDataType GetPrevious()
        {
            return FireCommandInternal(_implementer.Command, "Previous");
        }

        /// <summary>
        /// Get the data before the specified dateTime.
        /// 
        /// This is the alternative to FromDateTime and ToDateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public TDataType GetPrevious(DateTime dateTime)
        {
            return FireCommandInternal(_implementer.GetBefore, dateTime);
        }


        /// <summary>
        /// </summary>
        /// <returns></returns>
        private TDataType GetNextViaLowerLevel()
        {
            return FireCommandInternal(_implementer.Command, "Next");
        }

        /// <summary>
        /// Get the previous sequence as requested by GoTo on the Extended PlaybackVideoSource/ExportVideoSource.
        /// This is typically used when the GoTo is used when the user is not actively playing back, but instead
        /// GoTo and its Preview/PreviousSequence/NextSequence a few times, to find that exact sequence the user wants.
        /// 
        /// Returns null if not available.
        /// 
        /// Don't use it if GoTo has not been used on the same source.
        /// </summary>
        /// <returns></returns>
        public TDataType GetPreviousSequence()
        {
            return FireCommandInternal(_implementer.Command, "PreviousSequence");
        }

        /// <summary>
        /// Get the next sequence as requested by GoTo on the Extended ExportVideoSource.
        /// This is typically used when the GoTo is used when the user is not actively playing back, but instead
        /// GoTo and its Preview/PreviousSequence/NextSequence a few times, to find that exact sequence the user wants.
        /// 
        /// Returns null if not available.
        /// 
        /// Don't use it if GoTo has not been used on the same source.
        /// </summary>
        /// <returns></returns>
        public TDataType GetNextSequence()
        {
            return FireCommandInternal(_implementer.Command, "NextSequence");
        }

        /// <summary>
        /// Get the first data item of this Source - uses the current timestamp.
        /// 
        /// Places the time machanism/time "pointer" at the start of the database
        /// 
        /// No advanced logic - uses the decoded timestamps and the playback jump functions from MeltaLio Smart Client
        /// 
        /// </summary>
        /// <returns></returns>
        public TDataType GetBegin()
        {
            return FireCommandInternal(_implementer.Command, "Begin");
        }

        /// <summary>
        /// Get the last data item of this Source - uses the current timestamp.
        /// 
        /// Places the time machanism/time "pointer" at the end of the database
        /// 
        /// No advanced logic - uses the decoded timestamps and the playback jump functions from MeltaLio Smart Client
        /// 
        /// </summary>
        /// <returns></returns>
        public TDataType GetEnd()
        {
            return FireCommandInternal(_implementer.Command, "End");
        }
        #endregion

        #region Token handling

        private void TokenChangedEvent(object sender, EventArgs e)
        {
            // ignore non operational sources
            if (_sessionId != null)
            {
                // Runs on a separate thread so the token event is not blocked by the lock or by
                // toolkit retries.
                Thread t = new Thread(UpdateToolkitToken);
                t.Name = "VideoOS.Platform.Data.GenericVideoSource<TDataType> - Token Renew to Toolkit";
                t.Start(((LoginSettings) sender).Token);
            }
        }

        private void UpdateToolkitToken(object token)
        {
            // Up to three attempts; each failure is logged and the last failure leaves the old
            // token in the session.
            int tryCounter = 3;
            bool ok = false;
            while (!ok && tryCounter-- > 0)
            {
                try
                {
                    lock (_syncObject)
                    {
                        // _sessionId is read inside the lock, so a Close in between gives the
                        // toolkit a null session.
                        InternalCommandService.Instance.SetNewToken(_sessionId, (string) token);
                    }
                    ok = true;
                }
                catch
                {
                    EnvironmentManager.Instance.Log(true, GetType().Name + ".UpdateToolkitToken", "Unable to set new token");
                }
            }
        }
        #endregion
    }
}
