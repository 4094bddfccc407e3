using System;
using System.Drawing;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The BitmapSource takes care of the communication with a camera in order
    /// to retrieve bitmaps from that camera. The bitmaps are later fed into another class 
    /// that can do the synchronization between a number of such sources.
    /// 
    /// Basically, this class contains 
    /// 1) a thread that is used to fetch images for playback, by using the BitmapVideoSource class.
    /// 2) an implementation that fetches live images using the BitmapLiveSource class.
    /// The fetch thread will continuously fetch images, following a playback-timestamp given by the user.
    /// The live fetching uses the SingleFrameQueue feature to ensure the same behaviour for both playback and live image fetching. It will fetch bitmaps one-by-one.
    /// </summary>
    public class BitmapSource
    {
        /// <summary>
        /// Navigation requests recorded by PlaybackCommandHandler and executed once on the fetch
        /// thread; None means nothing is pending.
        /// </summary>
        private enum MyPlayCommand
        {
            None           = 0,
            Start          = 1,
            End            = 2,
            NextSequence   = 3,
            PrevSequence   = 4,
            NextFrame      = 5,
            PrevFrame      = 6,
        }

        /// <summary>
        /// Event handler for the 'NewBitmapEvent'
        /// </summary>
        /// <param name="bitmap">The bitmap that has been fetched</param>
        public delegate void NewBitmapEventHandler(Bitmap bitmap);

        #region Private fields

        private Item _selectedItem = null;
        private Guid _streamId;

        private BitmapVideoSource _bitmapVideoSource; // depending on mode, playback or live
        private BitmapVideoSource _bitmapVideoSourceNext;
        private readonly object _bitmapVideoSourceNextLock = new object(); // to ensure read/write access to _bitmapVideoSourceNext

        private BitmapLiveSource _bitmapLiveSource;

        private bool _stopPlayback;
        private bool _stopLive;

        /// <summary>
        /// Tokens returned by RegisterReceiver, kept so Close can unregister both message handlers.
        /// </summary>
        private object _objRef1;
        private object _objRef2;
        /// <summary>
        /// Playback direction as a string: "Forward", "Reverse" or "Stop". ShouldUpdateTime and the
        /// fetch loop compare against these exact literals.
        /// </summary>
        private string _mode = "Stop";
        /// <summary>
        /// Pending resolution, written by the Size setter and applied on the fetch thread only when
        /// _setResolution is true.
        /// </summary>
        private int _newWidth = 0;
        private int _newHeight = 0;
        private bool _setResolution = false;
        /// <summary>
        /// Written by the message handler and cleared by the fetch thread, so only the latest
        /// command survives; a second command before the thread runs replaces the first.
        /// </summary>
        private MyPlayCommand _nextCommand = MyPlayCommand.None;
        /// <summary>
        /// Timestamp of the frame last raised; a fetch for this same time is skipped, and
        /// DateTime.MinValue means nothing has been shown yet.
        /// </summary>
        private DateTime _currentShownTime = DateTime.MinValue;

        /// <summary>
        /// 1x1 black source copied into each "cleared" frame so that viewers blank the picture when
        /// a session closes.
        /// </summary>
        private readonly Bitmap _blackImage = new Bitmap(1, 1);

        #endregion

        /// <summary>
        /// Constructor of a Player object.
        /// </summary>
        public BitmapSource()
        {
            // Create a black image
            Graphics graphics = Graphics.FromImage(_blackImage);
            graphics.FillRectangle(Brushes.Black, 0, 0, 1, 1);
            graphics.Dispose();
        }

        #region Initialization and termination of the BitmapSource object

        private bool _initialized;
        private bool _stop;

        /// <summary>
        /// One fixed identity per instance, used as the sender of messages posted to the playback
        /// controller.
        /// </summary>
        private readonly FQID _fqid = new FQID(new ServerId("UI", "local", 0, Guid.Empty), Guid.Empty, Guid.Empty, FolderType.No, Kind.ViewItemInstance); // Unique Id for this decoding engine instance 
        private Thread _fetchThread;
        /// <summary>
        /// Time the fetch thread should show next; DateTime.MinValue means there is no pending
        /// request. Set by controller messages, by ShowBitmap and by OpenPlaybackSession.
        /// </summary>
        private DateTime _nextToFetchTime = DateTime.MinValue;
        private PlaybackTimeInformationData _currentTimeInformation;

        /// <summary>
        /// True between ShowBitmap and ShowBitmap2; while set, the loop issues neither command nor
        /// time requests.
        /// </summary>
        private bool _requestInProgress;

        private bool _selected = true;

        private Size _size = new Size(0, 0);

        /// <summary>
        /// Initialize the object when PlaybackFQID, Item, and Size has been set.
        /// </summary>
        /// <exception cref="DRARIVELException">If the Player object is already initialized</exception>
        public void Init()
        {
            // PlaybackFQID must be set before this call, because the receivers registered below
            // filter on it.
            if (_initialized)
                throw new DRARIVELException("Already initialized");

            SetUpApplicationEventListeners();

            _stop = false;
            _stopLive = false;
            _stopPlayback = false;

            _bitmapVideoSourceNext = null;

            // One background thread serves all playback fetching; live frames arrive via
            // BitmapLiveSource events instead.
            _fetchThread = new Thread(BitmapFetchThread);
            _fetchThread.IsBackground = true;
            _fetchThread.Name = "BitmapSource.BitmapFetchThread";
            _fetchThread.Start();
            _initialized = true;

            // The object starts in playback mode, so a playback session opens right away if Item
            // is set.
            ModeHandler(Mode.ClientPlayback);
        }

        /// <summary>
        /// Closes the Player object, releasing any allocated resource.
        /// </summary>
        /// <param name="wait">if the Close shall wait internally to make sure it is released, this is used when the CLose is called as part of a Finalize function, then we can't reliably access other objects</param>
        public void Close(bool wait = false)
        {
            // Stop flags are raised before the initialized check so that a Close on an
            // uninitialized object still leaves them set.
            _stop = true;
            _stopLive = true;
            _stopPlayback = true;

            if (!_initialized)
                return;

            CloseLiveSession();
            ClosePlaybackSession();

            RemoveApplicationEventListeners();

            // With wait, polls up to 100 x 50 ms = 5 s for the fetch thread to clear _fetchThread.
            // An early return leaves _initialized true.
            if (wait)
            {
                for (int i=100;i>0;i--)
                { 
                    if (_fetchThread == null)
                    {
                        return;
                    }
                    Thread.Sleep(50);
                }
            }
            _initialized = false;
        }

        /// <summary>
        /// Queried if the Player object is initialized.
        /// </summary>
        public bool IsInitialized
        {
            get { return _initialized; }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// The FQID identifying this instance of the BitmapSource
        /// </summary>
        public FQID InstanceFQID
        {
            get
            { 
                return _fqid; 
            }
        }

        /// <summary>
        /// The Item to be played.
        /// </summary>
        public Item Item
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        /// <summary>
        /// The guid of the stream to use for playback of a device that has multiple streams (for instance e.g. one high res and one low res stream). This stream id will be copied to the LiveSource so that it becomes live on the right stream.
        /// </summary>
        public Guid StreamId
        {
            get { return _streamId; }
            set 
            { 
                // The live source is updated only on a real change; a playback session does not
                // pick up the new stream here.
                if (_streamId != value)
                {
                    _streamId = value; 
                    if (_bitmapLiveSource != null)
                    {
                        _bitmapLiveSource.StreamId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Is this BitmapSource playback synchronized with other BitmapSources
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// The requested size of the bitmap to be fetched.
        /// </summary>
        public Size Size
        {
            get { return _size; }

            set
            {
                _size = value;
                // Playback resizing is deferred to the fetch thread through _setResolution, while
                // the live source is resized at once on the calling thread.
                if (_bitmapVideoSource != null)
                {
                    _newWidth = _size.Width;
                    _newHeight = _size.Height;
                    _setResolution = true;
                }
                if (_bitmapLiveSource != null)
                {
                    _bitmapLiveSource.Width = _size.Width;
                    _bitmapLiveSource.Height = _size.Height;
                    _bitmapLiveSource.SetWidthHeight();
                }
            }
        }

        /// <summary>
        /// The playback controller object to be listened to
        /// </summary>
        public FQID PlaybackFQID { get; set; }

        #endregion
        /// <summary>
        /// Switch to live mode, if not already active. 
        /// The BitmapSource will now start fetching live bitmaps from the selected item.
        /// </summary>
        public void LiveStart()
        {
            ModeHandler(Mode.ClientLive);
        }

        /// <summary>
        /// Switch to replay mode, if not already active.
        /// The BitmapSource will now start fetching playback bitmaps from the selected item (according to the received messages)
        /// </summary>
        public void LiveStop()
        {
            ModeHandler(Mode.ClientPlayback);
        }

        private void SetUpApplicationEventListeners()
        {
            _objRef1 = EnvironmentManager.Instance.RegisterReceiver(
                PlaybackTimeChangedHandler,
                new PlaybackControllerFilter("SmartClient.PlaybackCurrentTimeIndication", PlaybackFQID));
            _objRef2 = EnvironmentManager.Instance.RegisterReceiver(
                PlaybackCommandHandler,
                new PlaybackControllerFilter("SmartClient.PlaybackIndication", PlaybackFQID));
        }

        private void RemoveApplicationEventListeners()
        {
            if (_objRef1 != null)
                EnvironmentManager.Instance.UnRegisterReceiver(_objRef1);
            _objRef1 = null;
            if (_objRef2 != null)
                EnvironmentManager.Instance.UnRegisterReceiver(_objRef2);
            _objRef2 = null;
        }

        /// <summary>
        /// Runs on the messaging thread and only stores the time; the fetch thread does the
        /// fetching. Message.Data must be a DateTime or the cast throws.
        /// </summary>
        private object PlaybackTimeChangedHandler(Message message, FQID dest, FQID sender)
        {
            DateTime time = (DateTime)message.Data;
            _nextToFetchTime = time;
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method only consists of a simple mapping mechanism using cases. Not complex at all.")]
        private object PlaybackCommandHandler(Message message, FQID dest, FQID sender)
        {
            // Commands other than those listed, or data of another type, are ignored.
            if (message.Data is PlaybackCommandData)
            {
                PlaybackCommandData pc = (PlaybackCommandData)message.Data;
                switch (pc.Command)
                {
                    case "Play":
                    case "PlayForward":
                        _mode = "Forward";
                        break;
                    case "PlayReverse":
                        _mode = "Reverse";
                        break;
                    case "PlayStop":
                        _mode = "Stop";
                        break;

                    case "Begin":
                        _nextCommand = MyPlayCommand.Start;
                        break;
                    case "End":
                        _nextCommand = MyPlayCommand.End;
                        break;
                    case "Previous":
                        _nextCommand = MyPlayCommand.PrevFrame;
                        break;
                    case "Next":
                        _nextCommand = MyPlayCommand.NextFrame;
                        break;
                    case "PreviousSequence":
                        _nextCommand = MyPlayCommand.PrevSequence;
                        break;
                    case "NextSequence":
                        _nextCommand = MyPlayCommand.NextSequence;
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Handler that can take care of switching between Playback, Setup and Live modes
        /// </summary>
        /// <param name="newMode">The new mode</param>
        private void ModeHandler(Mode newMode)
        {
            // Both sessions close before a new one opens, so at most one of live or playback is
            // active.
            if (_bitmapVideoSource != null)
                ClosePlaybackSession();
            if (_bitmapLiveSource != null)
                CloseLiveSession();
            // Setup mode leaves _mode at "Stop" and opens no session.
            _mode = "Stop";
            switch (newMode)
            {
                case Mode.ClientSetup:
                    break;
                case Mode.ClientLive:
                    OpenLiveSession();
                    break;
                case Mode.ClientPlayback:
                    _mode = "Forward";
                    OpenPlaybackSession();
                    break;
            }
        }

        private void OpenPlaybackSession()
        {
            // Without an Item nothing opens and the fetch thread stays idle.
            if (Item != null)
            {
                // NOTE: When the images should be taken from Component 2,
                // do not use VideoOS.Platform.Configuration.Instance, as this is handling
                // only the data in Administrator Domain. Use the corresponding local UserContext.

                if (Item.FQID.ServerId.UserContext != null)
                    _selectedItem = Item.FQID.ServerId.UserContext.Configuration.GetItem(Item.FQID);
                else
                    _selectedItem = Configuration.Instance.GetItem(Item.FQID);

                if (_selectedItem != null)
                {
                    // The fetch thread picks up the new source on its next pass; the lock keeps it
                    // from taking a half-configured instance.
                    lock (_bitmapVideoSourceNextLock)
                    {
                        _bitmapVideoSourceNext = new BitmapVideoSource(_selectedItem);
                        _bitmapVideoSourceNext.Width = _size.Width;
                        _bitmapVideoSourceNext.Height = _size.Height;
                        _bitmapVideoSourceNext.SetKeepAspectRatio(true, true);
                    }
                    // Asks for an immediate first frame at the current UTC time.
                    _nextToFetchTime = DateTime.UtcNow;
                    _stopPlayback = false;
                }
            }
        }

        private void ClosePlaybackSession()
        {
            // Only flags the stop; the fetch thread closes the video source in StopPlayback.
            _stopPlayback = true;
            FireNewBitmapEvent(new Bitmap(_blackImage, new Size(1, 1)));
        }

        private void OpenLiveSession()
        {
            if (Item != null)
            {
                // NOTE: When the images should be taken from Component 2,
                // do not use VideoOS.Platform.Configuration.Instance, as this is handling
                // only the data in Administrator Domain. Use the corresponding local UserContext.

				if (Item.FQID.ServerId.UserContext != null)
                    _selectedItem = Item.FQID.ServerId.UserContext.Configuration.GetItem(Item.FQID);
                else
                    _selectedItem = Configuration.Instance.GetItem(Item.FQID);

                if (_selectedItem != null)
                {
                    // BGR24 matches the Format24bppRgb used to wrap the frames in the content
                    // handler.
                    _bitmapLiveSource = new BitmapLiveSource(_selectedItem, BitmapFormat.BGR24);
                    _bitmapLiveSource.LiveContentEvent += BitmapLiveSourceLiveContentEvent;
                    _bitmapLiveSource.LiveStatusEvent += BitmapLiveSourceLiveStatusEvent;
                    _bitmapLiveSource.Width = _size.Width;
                    _bitmapLiveSource.Height = _size.Height;
                    _bitmapLiveSource.SetKeepAspectRatio(true, true);
                    _bitmapLiveSource.StreamId = _streamId;
                    // Init comes after size, aspect and stream are set; the live start and
                    // single-frame queue flags are set after Init.
                    _bitmapLiveSource.Init();
                    _bitmapLiveSource.LiveModeStart = true;
                    _bitmapLiveSource.SingleFrameQueue = true;
                    _stopLive = false;
                }
            }
        }

        private void CloseLiveSession()
        {
            _stopLive = true;
            if (_bitmapLiveSource != null)
            {
                // Handlers are detached before Close so that late events do not reach this object.
                _bitmapLiveSource.LiveContentEvent -= BitmapLiveSourceLiveContentEvent;
                _bitmapLiveSource.LiveStatusEvent -= BitmapLiveSourceLiveStatusEvent;
                _bitmapLiveSource.LiveModeStart = false;
                _bitmapLiveSource.Close();
                _bitmapLiveSource = null;
                FireNewBitmapEvent(new Bitmap(_blackImage, new Size(1, 1)));
            }
        }

        #region Thread fetching Bitmaps
        /// <summary>
        /// Thread method that will get the bitmaps to show.
        /// </summary>
        private void BitmapFetchThread()
        {
            bool errorRecovery = false;
            DateTime lastCheckForTimeUpdate = DateTime.UtcNow;
            try
            {
                // The loop also ends when the application logs off; after it exits the source is
                // closed and _fetchThread is cleared, which Close(wait) polls for.
                while (!_stop &&
                    EnvironmentManager.Instance.ApplicationLoggedOn)
                {
                    try
                    {
                        if (_stopPlayback)
                            StopPlayback();

                        #region Check to see if we should switch to a new playback device
                        if (_bitmapVideoSourceNext != null)
                        {
                            SwitchToNextBitmapVideoSource();

                            // Close may have run during the switch; skip Init and let the loop
                            // condition end the thread.
                            if (_stop)
                                continue;

                            _bitmapVideoSource.Init();
                            // An empty error image clears any earlier error text once the new
                            // source is running.
                            ShowError("");
                            errorRecovery = false;
                        }
                        #endregion

                        #region If the size has been changed, update the BitmapVideoSource
                        if (_bitmapVideoSource != null && _setResolution)
                        {
                            SetResolution();
                        }
                        #endregion
                    }
                    catch (Exception exc)
                    {
                        if (exc is CommunicationDRARIVELException)
                            ShowError("Connection lost to server ...");
                        else
                            ShowError(exc.Message);

                        // The failed source goes back into the "next" slot, so it is
                        // re-initialised after the 3 s backoff.
                        _bitmapVideoSourceNext = _bitmapVideoSource;
                        _bitmapVideoSource = null;
                        _nextCommand = MyPlayCommand.None;
                        _nextToFetchTime = DateTime.MinValue;
                        errorRecovery = true;
                    }

                    if (errorRecovery && !_stop)
                        Thread.Sleep(3000); // give datasource time to start up again or give users of the connection server time to restart
                    else
                    {
                        #region Following code will handle fetching of Bitmaps

                        #region Next command handling
                        // Navigation commands run only for a selected source, so unselected
                        // sources do not move the shared controller.
                        if (Selected && _nextCommand != MyPlayCommand.None && _bitmapVideoSource != null && !_requestInProgress)
                        {
                            HandleNextCommand(ref errorRecovery);
                            if (errorRecovery)
                                continue;
                        }
                        #endregion
                        if (_nextToFetchTime != DateTime.MinValue &&
                            _nextToFetchTime != _currentShownTime &&
                            _bitmapVideoSource != null && !_requestInProgress)
                        {
                            // The request is copied, then cleared, so a newer time that arrives
                            // meanwhile is not lost.
                            DateTime nextToFetchTime = _nextToFetchTime;
                            // GoTo and GetAtOrBefore are called with UTC; local times from the
                            // controller are converted first.
                            DateTime utcTime = nextToFetchTime.Kind == DateTimeKind.Local ? nextToFetchTime.ToUniversalTime() : nextToFetchTime;
                            var willResultInSameFrame = WillResultInSameFrame(utcTime);
                            _nextToFetchTime = DateTime.MinValue;

                            var updatedPlaybackTimeInformationData = false;
                            if (ShouldUpdateTime(lastCheckForTimeUpdate, utcTime, willResultInSameFrame))
                            {
                                updatedPlaybackTimeInformationData = true;
                                // We got in an situation where we have not been received current time information in a long 
                                // time. This happens when we are running in reverse and reaching the first frame in recording server.
                                // The UI expects the current time to be set on at least every 350 milliseconds. When the timeline 
                                // is playing in reverse we only know the current time when we received a new bitmap. When we didn't
                                // get the current time from the recording server then if cameras in different recording servers 
                                // where recording with different intervals we risk that the UI didn't update the timeline fast enough
                                // to actually receive the playback time information.
                                // Solution now is force a new reauest to the recording server to get time information if there have not
                                // been any updates in 1 second.
                                willResultInSameFrame = false;
                            }

                            if (!willResultInSameFrame)
                            {
                                try
                                {
                                    // When stopped, a reverse GoTo first puts the source at the
                                    // frame at or before utcTime.
                                    if (_mode == "Stop")
                                        // Requests a frame to be returned with the DateTime stamp equal or less than the requested DateTime value.
                                        _bitmapVideoSource.GoTo(utcTime, "Reverse");

                                    // If '_mode' is "Forward" then following 'bitmapData' will be the bitmap at 'utcTime'
                                    // If '_mode' is "Reverse" then following 'bitmapData' will be the bitmap previous to 'utcTime' 
                                    BitmapData bitmapData = _bitmapVideoSource.GetAtOrBefore(utcTime) as BitmapData;

                                    // We have arrived with some bitmap, if PreviousDateTime isn't set then update as it may
                                    // be released if it isn't returned.
                                    UpdateBitmapDataTimeStamp(utcTime, bitmapData);

                                    // To find out whether to update time we should have gotten a BitmapData we need
                                    // to compare against.
                                    if (updatedPlaybackTimeInformationData)
                                    {
                                        lastCheckForTimeUpdate = DateTime.UtcNow;
                                        if (bitmapData != null)
                                            _currentTimeInformation = CreatePlaybackTimeInformation(bitmapData);
                                        // When a forced reverse time refresh returns a frame older
                                        // than requested, the frame is dropped; only the time
                                        // information is kept.
                                        if (bitmapData != null && _currentTimeInformation != null && _currentTimeInformation.PreviousTime < utcTime)
                                        {
                                            // If timestamp returned is less then requested then this is not the frame we are looking for. Release it.
                                            bitmapData.Dispose();
                                            bitmapData = null;
                                        }
                                    }

                                    if (bitmapData != null)
                                    {
                                        lastCheckForTimeUpdate = DateTime.UtcNow;
                                        ShowBitmap(bitmapData);
                                        bitmapData.Dispose();
                                    }
                                }
                                catch (Exception exc)
                                {
                                    if (exc is CommunicationDRARIVELException)
                                        ShowError("Connection lost to server ...");
                                    else
                                        ShowError(exc.Message);

                                    errorRecovery = true;
                                    _bitmapVideoSourceNext = _bitmapVideoSource;
                                    _bitmapVideoSource = null;
                                    _nextCommand = MyPlayCommand.None;
                                }
                            }
                        }

                        #endregion

                        // Leave some processor time to other threads
                        Thread.Sleep(10);
                    }

                }
            }
            catch (Exception exc)
            {
                // Any exception outside the inner handlers ends the thread after reporting; the
                // cleanup below still runs.
                EnvironmentManager.Instance.ExceptionHandler("RGBVideoEnhancement.PlaybackThread", exc);
            }

            if (_bitmapVideoSource != null)
            {
                _bitmapVideoSource.Close();
                _bitmapVideoSource = null;
            }
            _fetchThread = null;
        }

        /// <summary>
        /// Will go to the requested time result in the current shown time.
        /// </summary>
        /// <param name="utcTime">Requested time</param>
        /// <returns>True if will be same as stay, false if will be different</returns>
        private bool WillResultInSameFrame(DateTime utcTime)
        {
            // Strict bounds on both sides: a request exactly at PreviousTime or NextTime counts as
            // a new frame.
            bool willResultInSameFrame = _currentTimeInformation != null && _currentTimeInformation.NextTime > utcTime && _currentTimeInformation.PreviousTime < utcTime;
            return willResultInSameFrame;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "We want to display all errors here and not throw them upwards")]
        private void HandleNextCommand(ref bool errorRecovery)
        {
            try
            {
                var bitmapData = GetBitmapDataByNextCommand();
                if (bitmapData != null)
                {
                    ShowBitmap(bitmapData);
                    // The controller is moved to the frame's time so that other synchronized
                    // sources follow the navigation.
                    EnvironmentManager.Instance.PostMessage(
                        new Message("SmartClient.PlaybackCommand", new PlaybackCommandData() { Command = "Goto", DateTime = bitmapData.DateTime }),
                        PlaybackFQID,
                        InstanceFQID);

                    bitmapData.Dispose();
                }
            }
            catch (Exception exc)
            {
                if (exc is CommunicationDRARIVELException)
                    ShowError("Connection lost to server ...");
                else
                    ShowError(exc.Message);
                errorRecovery = true;
                _bitmapVideoSourceNext = _bitmapVideoSource;
                _bitmapVideoSource = null;
                _nextCommand = MyPlayCommand.None;
                Thread.Sleep(3000);  // give datasource time to start up again or give users of the connection server time to restart
            }
            // The command is cleared on both success and failure, so a failed navigation is not
            // retried.
            _nextCommand = MyPlayCommand.None;
        }

        private BitmapData GetBitmapDataByNextCommand()
        {
            BitmapData bitmapData = null;
            switch (_nextCommand)
            {
                case MyPlayCommand.Start:
                    bitmapData = _bitmapVideoSource.GetBegin();
                    break;
                case MyPlayCommand.End:
                    bitmapData = _bitmapVideoSource.GetEnd();
                    break;
                case MyPlayCommand.PrevSequence:
                    bitmapData = _bitmapVideoSource.GetPreviousSequence();
                    break;
                case MyPlayCommand.NextSequence:
                    bitmapData = _bitmapVideoSource.GetNextSequence();
                    break;
                case MyPlayCommand.PrevFrame:
                    bitmapData = _bitmapVideoSource.GetPrevious();
                    break;
                case MyPlayCommand.NextFrame:
                    bitmapData = _bitmapVideoSource.GetNext() as BitmapData;
                    break;
            }

            return bitmapData;
        }

        private void SetResolution()
        {
            _bitmapVideoSource.Width = _newWidth;
            _bitmapVideoSource.Height = _newHeight;
            _bitmapVideoSource.SetWidthHeight();
            _setResolution = false;
        }

        private void SwitchToNextBitmapVideoSource()
        {
            lock (_bitmapVideoSourceNextLock)
            {
                if (_bitmapVideoSource != null)
                {
                    _bitmapVideoSource.Close();
                }
                _bitmapVideoSource = _bitmapVideoSourceNext;
                _bitmapVideoSourceNext = null;
            }
        }

        /// <summary>
        /// Determines whether utcTime result in a new frame and if last check immediately query the camera.
        /// </summary>
        /// <param name="lastCheckForTimeInformation">Last time the camera was queried for new time information</param>
        /// <param name="utcTime">To what time does UI want to go in UTC</param>
        /// <param name="willResultInSameFrame">True if UI at utcTime will show the same frame as at current time</param>
        private bool ShouldUpdateTime(DateTime lastCheckForTimeInformation, DateTime utcTime, bool willResultInSameFrame)
        {
            // Applies only in reverse play when the requested time is past the previous boundary.
            // It forces a fetch either after 1 s without updates or when a new frame is due
            // anyway.
            return _currentTimeInformation != null && 
                   _currentTimeInformation.PreviousTime < utcTime && 
                   _mode == "Reverse" && 
                   (DateTime.UtcNow - lastCheckForTimeInformation > TimeSpan.FromSeconds(1) || !willResultInSameFrame); // Update just incase current time has changed 
        }

        /// <summary>
        /// A BitmapData might not have the previous time as it may be released if it wasn't requested sequence debugging of Recording Server information was used.
        /// Set it to just before the current time.
        /// Can happen at beginning of clip, or at the point on a single camera clip in multi camera playback when the playback is updated to 10
        /// milliseconds before the transition.
        /// </summary>
        /// <param name="utcTime">Current time or previous time to use</param>
        /// <param name="bitmapData">Set previous time if not set and not before utcTime inclusive</param>
        private static void UpdateBitmapDataTimeStamp(DateTime utcTime, BitmapData bitmapData)
        {
            // Example: utcTime 12:00:00.050 with a frame at 12:00:00.055 gives PreviousDateTime
            // 12:00:00.040. A frame at 12:00:00.030 gets its own time instead.
            if (bitmapData != null && !bitmapData.IsPreviousAvailable)
            {
                if (utcTime - TimeSpan.FromMilliseconds(10) < bitmapData.DateTime)
                {
                    bitmapData.PreviousDateTime = utcTime - TimeSpan.FromMilliseconds(10);
                }
                else
                {
                    bitmapData.PreviousDateTime = bitmapData.DateTime;
                }
            }
        }

        private void StopPlayback()
        {
            if (_bitmapVideoSource != null)
                _bitmapVideoSource.Close();
            _bitmapVideoSource = null;
            _nextCommand = MyPlayCommand.None;
            _nextToFetchTime = DateTime.MinValue;
        }

        private void ShowError(string errorText)
        {
            Bitmap bitmap;
            // A zero dimension would make an invalid Bitmap, so a 640x420 default is used.
            if (_size.Width == 0 || _size.Height == 0)
                bitmap = new Bitmap(640, 420);
            else
                bitmap = new Bitmap(_size.Width, _size.Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.FillRectangle(Brushes.Black, 0, 0, bitmap.Width, bitmap.Height);
            graphics.DrawString(errorText, new System.Drawing.Font(FontFamily.GenericMonospace, 12), Brushes.White, new PointF(20, 100));
            graphics.Dispose();

            FireNewBitmapEvent(bitmap);
        }

        #endregion

        /// <summary>
        /// The event handler for 'NewBitmapEvent'
        /// </summary>
        public event NewBitmapEventHandler NewBitmapEvent;
        /// <summary>
        /// Subscribers receive every bitmap, including error and black frames; disposing them is up
        /// to the subscribers.
        /// </summary>
        private void FireNewBitmapEvent(Bitmap bitmap)
        {
            if (NewBitmapEvent != null)
                NewBitmapEvent(bitmap);
        }

        private void ShowBitmap(BitmapData bitmapData)
        {
            // A frame inside the current interval only re-sends the time information and shows
            // nothing.
            if (_currentTimeInformation != null &&
                _currentTimeInformation.PreviousTime < bitmapData.DateTime &&
                _currentTimeInformation.NextTime > bitmapData.DateTime)
            {
                if (Selected)
                    EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", _currentTimeInformation), PlaybackFQID, InstanceFQID);
                return;
            }

            // Sets the next fetch to this frame's own time; the loop later skips it once it equals
            // _currentShownTime.
            _nextToFetchTime = bitmapData.DateTime;

            _currentTimeInformation = CreatePlaybackTimeInformation(bitmapData);
            if (Selected)
                EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", _currentTimeInformation), PlaybackFQID, InstanceFQID);

            _requestInProgress = true;

            ShowBitmap2(bitmapData);
        }

        private PlaybackTimeInformationData CreatePlaybackTimeInformation(BitmapData bitmapData)
        {
            return new PlaybackTimeInformationData
            {
                Item = _selectedItem.FQID,
                CurrentTime = bitmapData.DateTime,
                NextTime = bitmapData.NextDateTime,
                PreviousTime = bitmapData.PreviousDateTime
            };
        }

        private void ShowBitmap2(BitmapData bitmapData)
        {
            if (bitmapData.DateTime != _currentShownTime)
            {
                int width = bitmapData.GetPlaneWidth(0);
                int height = bitmapData.GetPlaneHeight(0);
                int strideWidth = bitmapData.GetPlaneStride(0);
                IntPtr firstPixelAddress = bitmapData.GetPlanePointer(0);
                // The Bitmap wraps the source's pixel memory without copying it. The caller then
                // disposes the BitmapData, so subscribers must copy the pixels during the event.
                Bitmap bitmap = new Bitmap(width, height, strideWidth, System.Drawing.Imaging.PixelFormat.Format24bppRgb, firstPixelAddress);

                FireNewBitmapEvent(bitmap);
            }
            // Updated even when nothing was raised, and it releases the request flag so the fetch
            // loop can continue.
            _currentShownTime = bitmapData.DateTime;
            _requestInProgress = false;
        }

        private void BitmapLiveSourceLiveContentEvent(object sender, EventArgs e)
        {
            try
            {
                LiveContentEventArgs lcArgs = e as LiveContentEventArgs;
                if (lcArgs != null)
                {
                    if (lcArgs.LiveContent != null)
                    {
                        LiveSourceBitmapContent lsBitmap = lcArgs.LiveContent as LiveSourceBitmapContent;
                        if (lsBitmap != null)
                        {
                            // Frames that arrive after close has begun are released without being
                            // shown.
                            if (_stopLive)
                                lsBitmap.Dispose();
                            else
                            {
                                int width = lsBitmap.GetPlaneWidth(0);
                                int height = lsBitmap.GetPlaneHeight(0);
                                int strideWidth = lsBitmap.GetPlaneStride(0);
                                IntPtr firstPixelAddress = lsBitmap.GetPlanePointer(0);
                                // Wraps the live buffer, which is disposed right after the event,
                                // so handlers must copy the pixels synchronously.
                                Bitmap bitmap = new Bitmap(width, height, strideWidth, System.Drawing.Imaging.PixelFormat.Format24bppRgb, firstPixelAddress);

                                FireNewBitmapEvent(bitmap);
                                lsBitmap.Dispose();
                            }
                        }
                    }
                    else if (lcArgs.Exception != null)
                    {
                        Bitmap bitmap = new Bitmap(320, 240);
                        Graphics graphics = Graphics.FromImage(bitmap);
                        graphics.FillRectangle(Brushes.Black, 0, 0, bitmap.Width, bitmap.Height);

                        if (lcArgs.Exception is CommunicationDRARIVELException)
                            graphics.DrawString("Connection lost to server ...", new System.Drawing.Font(FontFamily.GenericMonospace, 12), Brushes.White, new PointF(20, 100));
                        else
                            graphics.DrawString(lcArgs.Exception.Message, new System.Drawing.Font(FontFamily.GenericMonospace, 12), Brushes.White, new PointF(20, 100));
                        graphics.Dispose();

                        FireNewBitmapEvent(bitmap);
                    }
                }
            }
            catch (Exception exc)
            {
                EnvironmentManager.Instance.ExceptionDialog("BitmapLiveSourceLiveContentEvent", exc);
            }
        }

        /// <summary>
        /// Only a lost camera connection produces an image; other status changes are ignored.
        /// </summary>
        private void BitmapLiveSourceLiveStatusEvent(object sender, EventArgs e)
        {
            LiveStatusEventArgs lsArgs = e as LiveStatusEventArgs;
            if (lsArgs != null &&
                lsArgs.CurrentStatusFlags.HasFlag(StatusFlags.CameraConnectionLost))
            {
                Bitmap bitmap = new Bitmap(320, 240);
                var graphics = Graphics.FromImage(bitmap);
                graphics.FillRectangle(Brushes.Black, 0, 0, bitmap.Width, bitmap.Height);
                graphics.DrawString("Connection lost to camera ...", new System.Drawing.Font(FontFamily.GenericMonospace, 12), Brushes.White, new PointF(20, 100));
                graphics.Dispose();

                FireNewBitmapEvent(bitmap);
            }
        }
    }
}
