/*
 * A WPF playback timeline control. It shows a time window centred on the current playback time,
 * with a ruler, a centre bar, and bars for recording and motion sequences. Those sequences are
 * fetched asynchronously from a SequenceDataSource into two caches. Clicks, drags, wheel turns and
 * slider moves become "SmartClient.PlaybackCommand" messages posted to the playback controller.
 * Init registers receivers for time and mode indications, which redraw the UI on the dispatcher
 * thread, and Close unregisters them and closes the data source. SetCameras or SetEnabled sets
 * Item, which opens the data source that UpdateUiDateTime reads from whenever the window moves
 * past the span already requested.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Interaction logic for PlaybackWpfUserControlMini.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal partial class PlaybackWpfUserControlMini : PlaybackWpfUserControlInternal
    {
        /// <summary>
        /// Last mode reported by the controller. The play buttons toggle against it, and the
        /// initial "PlayStop" means the first click on either play button starts playback.
        /// </summary>
        private string _playbackMode = "PlayStop";
        /// <summary>
        /// Set only in OnMouseDown, so OnMouseMove and OnMouseUp ignore presses that began outside
        /// this control.
        /// </summary>
        private bool _mouseDownStartedInControl = false;
        private readonly Pen GrayPen = new Pen(Brushes.Gray, 1);

        /// <summary>
        /// Target of every command message posted by this control; null until Init, and IsForMe
        /// then accepts indications from any sender.
        /// </summary>
        private FQID _playbackControllerFQID = null;
        private PlaybackController _playbackController = null;
        private double _rulerTimeFontSize = 11;
        /// <summary>
        /// Tokens returned by RegisterReceiver in Init; Close passes them back to unregister.
        /// </summary>
        private object _msg1 = null;
        private object _msg2 = null;
        /// <summary>
        /// Sources given to SetCameras, kept so SetEnabled(true) can re-resolve Item from the first
        /// one.
        /// </summary>
        private List<FQID> _sources = null;

        private bool _showTallUserControl = false;
        private bool _showSpeedControl = false;
        private bool _showTimeSpanControl = false;

        /// <summary>
        /// Visible window, always recomputed as the current time plus or minus half of
        /// TimeSpanInMinutes.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTime;
        /// <summary>
        /// Culture-based formats built in InitializeTimeline: date plus time for day-scale ruler
        /// labels, short time for finer labels, long time with milliseconds for the time label.
        /// </summary>
        private string _timePattern = null;
        private string _hourPattern = null;
        private string _hourOfDayPattern = null;

        /// <summary>
        /// Span already requested for motion sequences. MaxValue/MinValue is the empty state, which
        /// makes any window count as uncovered; ClearCache restores it.
        /// </summary>
        private DateTime _minRequested = DateTime.MaxValue;
        private DateTime _maxRequested = DateTime.MinValue;

        /// <summary>
        /// Same bookkeeping as above, for recording sequences and their own cache.
        /// </summary>
        private DateTime _minRequestedRecordings = DateTime.MaxValue;
        private DateTime _maxRequestedRecordings = DateTime.MinValue;
        private SequenceCache _cache = new SequenceCache();
        private SequenceCache _cacheRecordings = new SequenceCache();
        /// <summary>
        /// Upper limit on the number of sequences asked for in each GetDataAsync call.
        /// </summary>
        private int _numberOfSequencesToRetreive = 50000;

        #region needed for drag
        /// <summary>
        /// Drag anchor: the X position and the current time captured at mouse down; drag offsets
        /// are measured from it, not from the previous move.
        /// </summary>
        private double _initialMouseX;
        private bool _isMotionSequencesSupported = false;
        private bool _isRecordingSequencesSupported = false;
        private DateTime _timeBeforeMouseMove;
        private DateTime _currentTime;
        private bool _isBeingDragged = false;
        /// <summary>
        /// Both hold the window length divided by the whole-pixel width. Ruler ticks and sequence
        /// bars use _ticksPerPixel, and drags use _ticksPerMouseX.
        /// </summary>
        private long _ticksPerPixel;
        private long _ticksPerMouseX;
        /// <summary>
        /// Last command posted; the speed slider re-sends it while it is PlayForward or
        /// PlayReverse.
        /// </summary>
        private string _currentCommand = null;

        /// <summary>
        /// Speed attached to play and speed commands, set by the slider or by a speed from the
        /// controller.
        /// </summary>
        private double _localSpeed = 0;
        /// <summary>
        /// Last slider position seen; the slider handler sends a command only when the position
        /// differs from it.
        /// </summary>
        private double _speedLastPosition = 3;
        /// <summary>
        /// Set just before the slider is moved to a speed from the controller, so the resulting
        /// ValueChanged does not post the speed back.
        /// </summary>
        private bool _isSpeedFromServer = false;
        /// <summary>
        /// Blocks new sequence downloads while set; whichever result handler runs first clears it.
        /// </summary>
        private bool _isRequestInProgress = false;
        /// <summary>
        /// State object passed to every GetDataAsync call and handed back to the result handlers.
        /// </summary>
        private readonly object _syncState = new object();


        #endregion

        /// <summary>
        /// Captures the mouse so moves and the release outside the control still arrive here, and
        /// records the start X and time as the drag anchor.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            _mouseDownStartedInControl = true;
            Mouse.Capture(this);

            var pos = Mouse.GetPosition(this);
            _initialMouseX = pos.X;

            _timeBeforeMouseMove = _currentTime;
            _isBeingDragged = true;

            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The tick check skips drags before any time has been set, when the anchor is still
            // the default DateTime.
            if (_mouseDownStartedInControl && _isBeingDragged && _timeBeforeMouseMove.Ticks != 0)
            {
                var pos = Mouse.GetPosition(this);
                // Dragging right moves the window earlier, hence the minus sign. At 6 s per pixel,
                // a 10 px drag to the right gives -600,000,000 ticks, which puts the centre 60 s
                // before the anchor.
                long deltaTicksFromInitialDrag = (long)(-(pos.X - _initialMouseX) * _ticksPerMouseX);
                DateTime newCenter = new DateTime(_timeBeforeMouseMove.Ticks + deltaTicksFromInitialDrag, DateTimeKind.Local);
                UpdateUiTimeLine(newCenter);

                // Every move also seeks the controller to the new centre, converted to UTC.
                OnGoToCommand(_currentTime.ToUniversalTime());
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (_mouseDownStartedInControl)
            {
                _mouseDownStartedInControl = false;
                Mouse.Capture(null);

                _isBeingDragged = false;

                var pos = Mouse.GetPosition(this);
                // The offset is recomputed with X truncated to whole pixels and added to the
                // anchor, which then becomes the final time passed to UpdateUiDateTime.
                long deltaTicksFromInitialDrag = (-((int)(pos.X - _initialMouseX)) * _ticksPerMouseX);
                _timeBeforeMouseMove += TimeSpan.FromTicks(deltaTicksFromInitialDrag);
                // If neither window edge falls inside the requested motion span, the drag jumped
                // past the cache, so it is emptied and the next download starts from scratch
                // instead of leaving a gap.
                if ((_startTime >= _minRequested && _startTime <= _maxRequested) ||
                    (_endTime >= _minRequested && _endTime <= _maxRequested))
                {
                    // The requested start or end time is inside the cache
                }
                else
                {
                    ClearCache();
                }
                // Same check for the recording cache and its requested span.
                if ((_startTime >= _minRequestedRecordings && _startTime <= _maxRequestedRecordings) ||
                    (_endTime >= _minRequestedRecordings && _endTime <= _maxRequestedRecordings))
                {
                    // The requested start or end time is inside the cache
                }
                else
                {
                    ClearCacheRecordings();
                }
                // _isBeingDragged is already false here, so this call may start the downloads that
                // UpdateUiDateTime skipped during the drag.
                UpdateUiDateTime(_timeBeforeMouseMove);
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The Model is the data context, and any of its property changes (such as
        /// TimeSpanInMinutes) redraw the timeline around the current time.
        /// </summary>
        public PlaybackWpfUserControlMini()
        {
            InitializeComponent();
            DataContext = _model = new Model();
            Loaded += PlaybackWpfUserControlMini_Loaded;
            SizeChanged += PlaybackWpfUserControlMini_SizeChanged;

            _model.PropertyChanged += _model_PropertyChanged;
        }

        private void _model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Before the first time is set, _currentTime is MinValue and nothing is drawn.
            if (_currentTime != DateTime.MinValue)
            {
                UpdateUiTimeLine(_currentTime);
            }
        }

        /// <summary>
        /// Patterns and the initial window are built once the control is loaded; it starts at local
        /// now in the short layout.
        /// </summary>
        void PlaybackWpfUserControlMini_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeTimeline();
            UpdateUiTimeLine(DateTime.Now);
            ShowTallUserControl = false;
        }

        void PlaybackWpfUserControlMini_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_currentTime != DateTime.MinValue)
            {
                UpdateUiTimeLine(_currentTime);
            }
        }

        /// <summary>
        /// Resolves the controller and subscribes to time and mode indications; messages only reach
        /// this control after this call.
        /// </summary>
        public override void Init(FQID playbackControllerFQID)
        {
            _playbackControllerFQID = playbackControllerFQID;
            _playbackController = ClientControl.Instance.GetPlaybackController(_playbackControllerFQID);

            _msg1 = EnvironmentManager.Instance.RegisterReceiver(TimeChangedHandler, new MessageIdFilter("SmartClient.PlaybackCurrentTimeIndication"));
            _msg2 = EnvironmentManager.Instance.RegisterReceiver(_playbackModeHandler, new MessageIdFilter("SmartClient.PlaybackIndication"));
        }
        /// <summary>
        /// Unregisters both receivers and closes the data source; the caches are left as they are.
        /// </summary>
        public override void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_msg1);
            EnvironmentManager.Instance.UnRegisterReceiver(_msg2);
            CloseTimeline();
        }

        /// <summary>
        /// Only the first source drives the timeline. Its Item comes from the source's own
        /// UserContext configuration when one exists, otherwise from the global Configuration, and
        /// setting Item replaces the data source.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override void SetCameras(List<FQID> sources)
        {
            _sources = sources;
            if (sources != null && sources.Count > 0)
            {
                FQID firstSource = sources[0];
                if (firstSource.ServerId.UserContext != null)
                    Item = firstSource.ServerId.UserContext.Configuration.GetItem(firstSource); // Without connection to Configuration available
                else
                    Item = Configuration.Instance.GetItem(firstSource);
            }
            else
            {
                Item = null;
            }
        }
        /// <summary>
        /// Enabling re-resolves Item, which opens a new data source and clears the caches.
        /// Disabling sets Item to null, which closes the data source. Both then redraw.
        /// </summary>
        public override void SetEnabled(bool enable)
        {
            if (enable)
            {
                if (_sources != null && _sources.Count > 0)
                {
                    FQID firstSource = _sources[0];
                    if (firstSource.ServerId.UserContext != null)
                        Item = firstSource.ServerId.UserContext.Configuration.GetItem(firstSource); // Without connection to Configuration available
                    else
                        Item = Configuration.Instance.GetItem(firstSource);
                }
                Refresh();
            }
            else
            {
                Item = null;
                Refresh();
            }
        }
        /// <summary>
        /// Forwards to the controller; the call has no effect before Init.
        /// </summary>
        public override void SetSequence(DateTime startTime, DateTime endTime)
        {
            if (_playbackController != null)
                _playbackController.SetSequence(startTime, endTime);
        }
        public void Refresh()
        {
            if (_currentTime != DateTime.MinValue)
            {
                UpdateUiTimeLine(_currentTime);
            }
        }

        /// <summary>
        /// Speed and time-span visibility depend on this flag, so both are re-evaluated, and the
        /// height switches between 100 and 50.
        /// </summary>
        public override bool ShowTallUserControl
        {
            get
            {
                return _showTallUserControl;
            }
            set
            {
                _showTallUserControl = value;

                UpdateShowSpeedControl();
                UpdateTimeSpanControl();
                MakeLowerUserControlVisiable(value);
            }
        }
        public override bool ShowSpeedControl
        {
            get
            {
                return _showSpeedControl;
            }
            set
            {
                _showSpeedControl = value;

                UpdateShowSpeedControl();
            }
        }
        public override bool ShowTimeSpanControl
        {
            get
            {
                return _showTimeSpanControl;
            }
            set
            {
                _showTimeSpanControl = value;

                UpdateTimeSpanControl();
            }
        }

        public override DateTime SelectionFromTime { get; set; }
        public override DateTime SelectionToTime { get; set; }
        /// <summary>
        /// Stored as whole minutes in the model. The setter truncates and clamps to at least 1, so
        /// 90 s becomes 1 minute and 30 s becomes 0, which is then raised to 1.
        /// </summary>
        public override TimeSpan TimeSpan
        {
            get
            {
                return TimeSpan.FromMinutes(_model.TimeSpanInMinutes);
            }
            set
            {
                _model.TimeSpanInMinutes = Math.Max((int)value.TotalMinutes, 1);
            }
        }


        Item _item = null;
        SequenceDataSource _dataSource = null;
        /// <summary>
        /// The setter closes and drops any previous data source and clears both caches. It then
        /// opens a source for the new item and sets the two support flags from GetTypes. With a
        /// null item the flags keep their previous values.
        /// </summary>
        private Item Item
        {
            get { return _item; }
            set
            {
                _item = value;
                if (_dataSource != null)
                {
                    _dataSource.Close();
                    _dataSource = null;
                    ClearCache();
                    ClearCacheRecordings();
                }
                if (_item != null)
                {
                    _dataSource = new SequenceDataSource(_item);
                    List<DataType> types = _dataSource.GetTypes();
                    _isMotionSequencesSupported = false;
                    _isRecordingSequencesSupported = false;
                    foreach (DataType dt in types)
                    {
                        if (dt.Id == DataType.SequenceTypeGuids.RecordingSequence)
                        {
                            _isRecordingSequencesSupported = true;
                        }
                        if (dt.Id == DataType.SequenceTypeGuids.MotionSequence)
                        {
                            _isMotionSequencesSupported = true;
                        }
                    }
                }
            }
        }

        private Model _model;

        /// <summary>
        /// Ignores indications for other controllers and the MaxValue time, which is logged. The
        /// time is converted to local and applied on the dispatcher thread, directly or through
        /// BeginInvoke. The result is always null.
        /// </summary>
        private object TimeChangedHandler(Message message, FQID destination, FQID sender)
        {
            DateTime time = (DateTime)message.Data;
            if (IsForMe(sender))
            {
                if (time == DateTime.MaxValue)
                {
                    EnvironmentManager.Instance.Log(true, "PlaybackWpfUserControlMini.TimeChangedHandler", "The datetime is set as max value");
                    return null;
                }
                if (this.Dispatcher.CheckAccess())
                    UpdateUiTime(time.ToLocalTime());
                else
                    this.Dispatcher.BeginInvoke(new Action(delegate
                   {
                       UpdateUiTime(time.ToLocalTime());
                   }));
                return null;
            }
            return null;
        }

        /// <summary>
        /// Applies mode and speed indications carrying PlaybackCommandData on the dispatcher
        /// thread; other data types are ignored.
        /// </summary>
        private object _playbackModeHandler(Message message, FQID destination, FQID sender)
        {
            PlaybackCommandData command = message.Data as PlaybackCommandData;
            if (IsForMe(sender) && command != null)
            {
                if (this.Dispatcher.CheckAccess())
                    UpdatePlayUI(command.Command, command.Speed);
                else
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        UpdatePlayUI(command.Command, command.Speed);
                    }));
            }
            return null;
        }

        /// <summary>
        /// Only PlayForward, PlayReverse and Speed carry _localSpeed; the other commands are sent
        /// without a speed.
        /// </summary>
        private void SendPlayCommandMessage(string command)
        {
            _currentCommand = command;
            PlaybackCommandData data = null;
            if(_currentCommand == "PlayForward" || _currentCommand == "PlayReverse" || _currentCommand == "Speed")
            {
                data = new PlaybackCommandData { Command = _currentCommand, Speed = _localSpeed };
            }
            else
            {
                data = new PlaybackCommandData { Command = _currentCommand };
            }
            EnvironmentManager.Instance.PostMessage(new Message("SmartClient.PlaybackCommand", data), _playbackControllerFQID);
        }

        /// <summary>
        /// A null sender or a missing controller FQID accepts everything; otherwise the Guids of
        /// the two FQIDs must match.
        /// </summary>
        private bool IsForMe(FQID sender)
        {
            if (sender == null)
                return true;
            if (_playbackControllerFQID == null)
                return true;
            return _playbackControllerFQID.EqualGuids(sender);
        }

        /// <summary>
        /// Only the three mode strings change _playbackMode and the button images; the active
        /// direction shows its pause image. "Speed" only moves the slider, and other commands
        /// change nothing.
        /// </summary>
        private void UpdatePlayUI(string playback, double speedFromServer)
        {
            if (playback == "PlayForward" || playback == "PlayReverse" || playback == "PlayStop")
            {
                _playbackMode = playback;
                if (playback == "PlayForward")
                {
                    _playForwardUp.Content = _playForwardUp.FindResource("forwardPause");
                    _playForwardDown.Content = _playForwardDown.FindResource("forwardPauseDown");
                }
                else
                {
                    _playForwardUp.Content = _playForwardUp.FindResource("forwardPlay");
                    _playForwardDown.Content = _playForwardDown.FindResource("forwardPlayDown");
                }

                if (playback == "PlayReverse")
                {
                    _playBackwardUp.Content = _playBackwardUp.FindResource("backwardPause");
                    _playBackwardDown.Content = _playBackwardDown.FindResource("backwardPauseDown");
                }
                else
                {
                    _playBackwardUp.Content = _playBackwardUp.FindResource("backwardPlay");
                    _playBackwardDown.Content = _playBackwardDown.FindResource("backwardPlayDown");
                }
                UpdateSpeedSlider(speedFromServer);
            }
            if (playback == "Speed")
            {
                UpdateSpeedSlider(speedFromServer);
            }
        }

        /// <summary>
        /// A speed of zero is treated as no speed and ignored, and speeds missing from the
        /// convertor's table are logged. The flag is set before Value changes, so the slider
        /// handler does not echo the speed back.
        /// </summary>
        private void UpdateSpeedSlider(double speedFromServer)
        {
            if (speedFromServer == 0.0)
                return;
            if (SpeedSliderValueConvertor.SpeedToPosition.ContainsKey(speedFromServer))
            {
                if (speedFromServer != _localSpeed)
                {
                    _isSpeedFromServer = true;
                    _localSpeed = speedFromServer;
                    _speedControlSlider.Value = SpeedSliderValueConvertor.SpeedToPosition[speedFromServer];
                }
            }
            else
            {
                EnvironmentManager.Instance.Log(true, "PlaybackWpfUserControlMini.UpdateSpeedSlider", "Speed is not supported");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "actualHeight")]
        private void MakeLowerUserControlVisiable(bool value)
        {
            _previousFrameUp.Visibility = !value ? Visibility.Visible : Visibility.Hidden;
            _playBackwardUp.Visibility = !value ? Visibility.Visible : Visibility.Hidden;
            _playForwardUp.Visibility = !value ? Visibility.Visible : Visibility.Hidden;
            _nextFrameUp.Visibility = !value ? Visibility.Visible : Visibility.Hidden;
            _lowerControlGrid.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            Height = value ? 100 : 50;
        }

        /// <summary>
        /// Builds the ruler and label patterns from the current culture. The window here uses
        /// integer division, so 5 minutes gives 2 minutes on each side, but the Loaded handler
        /// recomputes it right after with exact halves.
        /// </summary>
        private void InitializeTimeline()
        {
            string shortDatePattern = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;

            _hourPattern = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
            _timePattern = shortDatePattern ?? "yyyy-MM-dd";
            _timePattern = _timePattern + " " + _hourPattern;

            _hourOfDayPattern = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern + ".fff";

            _currentTime = System.DateTime.Now;
            _startTime = _currentTime - TimeSpan.FromMinutes(_model.TimeSpanInMinutes / 2);
            _endTime = _currentTime + TimeSpan.FromMinutes(_model.TimeSpanInMinutes / 2);
            ClearCache();
            ClearCacheRecordings();
        }

        /// <summary>
        /// Resets the requested bounds to the empty state so the next UpdateUiDateTime fetches
        /// motion data again.
        /// </summary>
        private void ClearCache()
        {
            _cache.Clear();
            _minRequested = DateTime.MaxValue;
            _maxRequested = DateTime.MinValue;
        }

        private void ClearCacheRecordings()
        {
            _cacheRecordings.Clear();
            _minRequestedRecordings = DateTime.MaxValue;
            _maxRequestedRecordings = DateTime.MinValue;
        }

        /// <summary>
        /// Closes the data source without touching the caches or the Item.
        /// </summary>
        private void CloseTimeline()
        {
            if (_dataSource != null)
            {
                _dataSource.Close();
                _dataSource = null;
            }
        }

        /// <summary>
        /// Time indications are dropped while dragging so that the controller's time does not fight
        /// the user's drag. This path leaves the ruler as it was last drawn.
        /// </summary>
        internal void UpdateUiTime(DateTime newCenter)
        {
            if (_isBeingDragged)
                return;
            UpdateUiDateTime(newCenter);
        }

        /// <summary>
        /// Redraws the labels, bars and sequences, then the ruler, which reads _startTime, _endTime
        /// and _ticksPerPixel set by UpdateUiDateTime.
        /// </summary>
        internal void UpdateUiTimeLine(DateTime newCenter)
        {
            UpdateUiDateTime(newCenter);
            UpdateRuler();
        }

        /// <summary>
        /// Centres the window on the new time; a 60-minute span around 10:30 gives 10:00 to 11:00.
        /// It then redraws, downloads any part of the window not yet requested, and draws the
        /// cached sequences.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        void UpdateUiDateTime(DateTime newTime)
        {
            _currentTime = newTime;
            _startTime = _currentTime - TimeSpan.FromMinutes(_model.TimeSpanInMinutes / 2.0);
            _endTime = _currentTime + TimeSpan.FromMinutes(_model.TimeSpanInMinutes / 2.0);

            labelDate.Text = _currentTime.ToShortDateString();
            labelTime.Text = _currentTime.ToString(_hourOfDayPattern, System.Globalization.CultureInfo.CurrentCulture);
            labelStartTime.Text = _startTime.ToShortTimeString();
            labelEndTime.Text = _endTime.ToShortTimeString();

            DrawingGroup dgIndicator = new DrawingGroup();
            using (DrawingContext dc = dgIndicator.Open())
            {
                dc.DrawRectangle(Brushes.Gray, null, new Rect(this.ActualWidth / 2 - 1, 0, 3, this.ActualHeight / 2));
                DrawingImage dccbSource = new DrawingImage(dgIndicator);
                _centeralBar.Source = dccbSource;
            }
            DrawingGroup dgRecording = new DrawingGroup();
            using (DrawingContext dc = dgRecording.Open())
            {
                // Background strip for the sequence bars. DrawSequences draws the same strip again
                // and replaces this image.
                dc.DrawRectangle(Brushes.Black, null, new Rect(0, 38, this.ActualWidth, _recordingSequenceLine.Height));
                DrawingImage dccbSource = new DrawingImage(dgRecording);
                _recordingSequenceLine.Source = dccbSource;
            }

            // A 60-minute window is 36,000,000,000 ticks; over 600 px that is 60,000,000 ticks, or
            // 6 s, per pixel. The value is forced to at least 1 so the divisions in the ruler and
            // bar code stay valid.
            _ticksPerPixel = (_endTime.Ticks - _startTime.Ticks) / ((int)this.ActualWidth);
            if (_ticksPerPixel == 0)
                _ticksPerPixel = 1;

            _ticksPerMouseX = (_endTime.Ticks - _startTime.Ticks) / ((int)this.ActualWidth);
            // Downloads need a data source, no outstanding request, and no drag in progress.
            // Motion and recording requests can both start in the same call.
            if (Item != null && _dataSource != null && !_isRequestInProgress && !_isBeingDragged)
            {
                // download sequence data if necessary
                if(_isMotionSequencesSupported)
                {
                    // If the window overlaps the cache, the start-side fetch runs from the window
                    // start to 5 s before the cache start; otherwise the cache is cleared and one
                    // hour is fetched. With the cache starting at 10:00 and a window of
                    // 9:40–10:20, it fetches 19 min 55 s.
                    if (_startTime < _minRequested)
                    {
                        //Download more data to fill cache at start
                        TimeSpan deltaDownload = TimeSpan.FromHours(1);
                        if (_endTime > _minRequested)
                        {
                            // Some time of requested time is already in the cache - don't request that part again
                            deltaDownload = _cache.StartCache - _startTime - TimeSpan.FromSeconds(5);
                        }
                        else
                        {
                            ClearCache();
                        }
                        _isRequestInProgress = true;
                        _dataSource.GetDataAsync(_syncState,
                                                 _startTime.ToUniversalTime(),
                                                 TimeSpan.FromSeconds(0.0), 0,
                                                 deltaDownload,
                                                 _numberOfSequencesToRetreive,
                                                 DataType.SequenceTypeGuids.MotionSequence,
                                                 SequenceHandler);
                    }
                    else if (_maxRequested < _endTime)
                    {
                        //Download more data to fill cache at end
                        if (_startTime > _cache.EndCache)
                        {
                            ClearCache();
                        }
                        DateTime start = _startTime;
                        if (_startTime < _cache.EndCache)
                            start = _cache.EndCache;

                        TimeSpan deltaDownload = _endTime - start;

                        _isRequestInProgress = true;
                        _dataSource.GetDataAsync(_syncState,
                                                 start.ToUniversalTime(),
                                                 TimeSpan.FromSeconds(0.0), 0,
                                                 deltaDownload,
                                                 _numberOfSequencesToRetreive,
                                                 DataType.SequenceTypeGuids.MotionSequence,
                                                 SequenceHandler);
                    }
                    // After either branch, the requested span widens to cover the window. The end
                    // is capped at now, so a window reaching into the future fetches again at the
                    // end later on.
                    if (_startTime < _minRequested)
                        _minRequested = _startTime;
                    if (_endTime > _maxRequested)
                    {
                        if (_endTime < DateTime.Now)
                            _maxRequested = _endTime;
                        else
                            _maxRequested = DateTime.Now;
                    }
                }

                // Same fetch and bookkeeping for recording sequences, against their own cache and
                // bounds.
                if (_isRecordingSequencesSupported)
                {
                    if (_startTime < _minRequestedRecordings)
                    {
                        //Download more data to fill cache at start
                        TimeSpan deltaDownload = TimeSpan.FromHours(1);
                        if (_endTime > _minRequestedRecordings)
                        {
                            // Some time of requested time is already in the cache - don't request that part again
                            deltaDownload = _cacheRecordings.StartCache - _startTime - TimeSpan.FromSeconds(5);
                        }
                        else
                        {
                            ClearCacheRecordings();
                        }
                        _isRequestInProgress = true;
                        _dataSource.GetDataAsync(_syncState,
                                                 _startTime.ToUniversalTime(),
                                                 TimeSpan.FromSeconds(0.0), 0,
                                                 deltaDownload,
                                                 _numberOfSequencesToRetreive,
                                                 DataType.SequenceTypeGuids.RecordingSequence,
                                                 SequenceRecordingsHandler);
                    }
                    else if (_maxRequestedRecordings < _endTime)
                    {
                        //Download more data to fill cache at end
                        if (_startTime > _cacheRecordings.EndCache)
                        {
                            ClearCacheRecordings();
                        }
                        DateTime start = _startTime;
                        if (_startTime < _cacheRecordings.EndCache)
                            start = _cacheRecordings.EndCache;

                        TimeSpan deltaDownload = _endTime - start;

                        _isRequestInProgress = true;
                        _dataSource.GetDataAsync(_syncState,
                                                 start.ToUniversalTime(),
                                                 TimeSpan.FromSeconds(0.0), 0,
                                                 deltaDownload,
                                                 _numberOfSequencesToRetreive,
                                                 DataType.SequenceTypeGuids.RecordingSequence,
                                                 SequenceRecordingsHandler);
                    }
                    if (_startTime < _minRequestedRecordings)
                        _minRequestedRecordings = _startTime;
                    if (_endTime > _maxRequestedRecordings)
                    {
                        if (_endTime < DateTime.Now)
                            _maxRequestedRecordings = _endTime;
                        else
                            _maxRequestedRecordings = DateTime.Now;
                    }
                }
            }
            // Drawn on every call with whatever is cached so far; more arrives through the result
            // handlers.
            DrawSequences();
        }

        /// <summary>
        /// Interval by window length: 60 min gives 10-minute ticks and 20 min gives 5; 2–6 hours
        /// gives 30 minutes; 12 hours gives (12+2)/4 = 3 hours; 2 days gives (2+4)/4 = 1 day; any
        /// other span gives 1 minute. Day spans use date-and-time labels.
        /// </summary>
        void UpdateRuler()
        {
            var rulerDG = new DrawingGroup();
            using (DrawingContext dc = rulerDG.Open())
            {
                dc.DrawLine(GrayPen, new Point(0, 0), new Point(ActualWidth, 0));

                TimeSpan interval;
                TimeSpan diff = _endTime - _startTime;
                string timePattern = "";
                if (diff.TotalDays >= 1)
                {
                    interval = TimeSpan.FromDays((diff.Days + 4) / 4);
                    timePattern = _timePattern;
                }
                else if (diff.Hours > 6)
                {
                    interval = TimeSpan.FromHours((diff.Hours + 2) / 4);
                    timePattern = _hourPattern;
                }
                else if (diff.Hours >= 2)
                {
                    interval = TimeSpan.FromMinutes(30);
                    timePattern = _hourPattern;
                }
                else if (diff.TotalMinutes == 60)
                {
                    interval = TimeSpan.FromMinutes(10);
                    timePattern = _hourPattern;
                }
                else if (diff.TotalMinutes == 20)
                {
                    interval = TimeSpan.FromMinutes(5);
                    timePattern = _hourPattern;
                }
                else
                {
                    interval = TimeSpan.FromMinutes(1);
                    timePattern = _hourPattern;
                }

                // Calculate the first tick - the tick is placed on a point relative 0 (ticks) if interval is divider of diff
                Int64 firstTick = _startTime.Ticks - (_startTime.Ticks + interval.Ticks) % interval.Ticks;

                bool done = false;
                while (!done)
                {
                    // Ticks at or left of the window start (x <= 0) are skipped. Labels are drawn
                    // 14 px left of their tick.
                    Int64 x = (firstTick - _startTime.Ticks) / _ticksPerPixel;
                    if (x > 0)
                    {
                        dc.DrawLine(GrayPen, new Point(x, 2), new Point(x, 5));

                        DateTime textDateTime = new DateTime(firstTick);
                        FormattedText text = new FormattedText(
                            textDateTime.ToString(timePattern, System.Globalization.CultureInfo.CurrentCulture),
                            System.Globalization.CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface("Arial"),
                            _rulerTimeFontSize,
                            Brushes.Gray,
                            VisualTreeHelper.GetDpi(this).PixelsPerDip);

                        dc.DrawText(text, new Point((int)x - 14, 6));
                    }
                    firstTick = firstTick + interval.Ticks;
                    // Ticks continue up to the first one beyond the window end; ones past the
                    // right edge fall outside the control.
                    done = firstTick > _endTime.Ticks;
                }
            }

            var rulerDCCBSD = new DrawingImage(rulerDG);
            ruler.Source = rulerDCCBSD;
        }

        /// <summary>
        /// Ctrl plus the wheel steps TimeSpanInMinutes one position through the convertor's table,
        /// stopping at both ends. Without Ctrl, each notch moves 20 pixels' worth of time (120 s at
        /// 6 s per pixel) in the sign of Delta and seeks the controller there.
        /// </summary>
        private void TimelineControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                int actualMin = _model.TimeSpanInMinutes;
                int actualPos = TimeSpanSliderValueConvertor.TimeSpanTotalMinutesToPosition[actualMin];

                if(e.Delta > 0 && actualPos < TimeSpanSliderValueConvertor.PositionToTimeSpanTotalMinutes.Length - 1)
                {
                    _model.TimeSpanInMinutes = TimeSpanSliderValueConvertor.PositionToTimeSpanTotalMinutes[actualPos + 1];
                }
                else if(e.Delta < 0 && actualPos > 0)
                {
                    _model.TimeSpanInMinutes = TimeSpanSliderValueConvertor.PositionToTimeSpanTotalMinutes[actualPos - 1];
                }
                UpdateUiTimeLine(_currentTime);
                return;
            }
            UpdateUiTimeLine(new DateTime(_currentTime.Ticks + (_ticksPerPixel * Math.Sign(e.Delta) * 20)));
            OnGoToCommand(_currentTime.ToUniversalTime());
        }

        /// <summary>
        /// Results may arrive off the UI thread; BeginInvoke re-enters with the same arguments on
        /// the dispatcher. The motion sequences are then cached, the request flag is cleared, and
        /// the timeline is redrawn unless the result is empty.
        /// </summary>
        private void SequenceHandler(object objects, object syncState)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.BeginInvoke(new AsyncCallbackHandler(SequenceHandler), new Object[] { objects, syncState });
                return;
            }
            SequenceData[] mt = objects as SequenceData[];
            foreach (SequenceData s in mt)
            {
                _cache.Add(s);
            }

            _isRequestInProgress = false;
            if (mt.Length == 0)
                return; // No need to draw sequence if no new data
            DrawSequences();
        }

        /// <summary>
        /// Same as SequenceHandler, but fills the recording cache.
        /// </summary>
        private void SequenceRecordingsHandler(object objects, object syncState)
        {
            if (this.Dispatcher.CheckAccess() == false)
            {
                this.Dispatcher.BeginInvoke(new AsyncCallbackHandler(SequenceRecordingsHandler), new Object[] { objects, syncState });
                return;
            }
            SequenceData[] mt = objects as SequenceData[];
            foreach (SequenceData s in mt)
            {
                _cacheRecordings.Add(s);
            }

            _isRequestInProgress = false;
            if (mt.Length == 0)
                return; // No need to draw sequence if no new data
            DrawSequences();
        }

        /// <summary>
        /// Recordings are drawn in pink first, then motion in red on top, each clipped to the
        /// window. At 6 s per pixel, a 10:05–10:06 sequence in a 10:00–11:00 window gives x1 = 50
        /// and x2 = 60, so a rectangle at x 52 with width 12.
        /// </summary>
        private void DrawSequences()
        {
            DrawingGroup dg = new DrawingGroup();
            using (DrawingContext dc = dg.Open())
            {
                dc.DrawRectangle(Brushes.Black, null, new Rect(0, 38, this.ActualWidth, _recordingSequenceLine.Height));

                foreach (var s in _cacheRecordings.Items)
                {
                    DateTime start = s.EventSequence.StartDateTime.ToLocalTime();
                    DateTime end = s.EventSequence.EndDateTime.ToLocalTime();
                    if (start < _endTime && end > _startTime)
                    {
                        if (start < _startTime)
                            start = _startTime;
                        if (end > _endTime)
                            end = _endTime;

                        Int64 x1 = (start.Ticks - _startTime.Ticks) / _ticksPerPixel;
                        Int64 x2 = (end.Ticks - _startTime.Ticks) / _ticksPerPixel;
                        dc.DrawRectangle(Brushes.LightPink, null, new Rect(x1 + 2, 38, x2 - x1 + 2, 8));
                    }
                }
                foreach (var s in _cache.Items)
                {
                    DateTime start = s.EventSequence.StartDateTime.ToLocalTime();
                    DateTime end = s.EventSequence.EndDateTime.ToLocalTime();
                    if (start < _endTime && end > _startTime)
                    {
                        if (start < _startTime)
                            start = _startTime;
                        if (end > _endTime)
                            end = _endTime;

                        Int64 x1 = (start.Ticks - _startTime.Ticks) / _ticksPerPixel;
                        Int64 x2 = (end.Ticks - _startTime.Ticks) / _ticksPerPixel;
                        dc.DrawRectangle(Brushes.Red, null, new Rect(x1 + 2, 38, x2 - x1 + 2, 8));
                    }
                }

                DrawingImage dci = new DrawingImage(dg);
                _recordingSequenceLine.Source = dci;
            }
        }
        /// <summary>
        /// Goto carries a time but no speed. It also replaces _currentCommand, so the next slider
        /// change sends "Speed" instead of re-sending a play command.
        /// </summary>
        private void OnGoToCommand(DateTime dateTime)
        {
            _currentCommand = "Goto";
            EnvironmentManager.Instance.PostMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData { Command = _currentCommand, DateTime = dateTime }), _playbackControllerFQID);
        }

        /// <summary>
        /// The upper buttons in the short layout and the lower ones in the tall layout post the
        /// same commands.
        /// </summary>
        private void _previousFrameUp_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("Previous");
        }

        /// <summary>
        /// Toggles against the mode the controller last reported. The button image changes only
        /// when the controller's indication arrives, not on the click itself.
        /// </summary>
        private void _playBackwardUp_Click(object sender, RoutedEventArgs e)
        {
            if (_playbackMode == "PlayReverse")
                SendPlayCommandMessage("PlayStop");
            else
                SendPlayCommandMessage("PlayReverse");
        }

        private void _playForwardUp_Click(object sender, RoutedEventArgs e)
        {
            if (_playbackMode == "PlayForward")
                SendPlayCommandMessage("PlayStop");
            else
                SendPlayCommandMessage("PlayForward");
        }

        private void _nextFrameUp_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("Next");
        }

        /// <summary>
        /// Begin, End and the sequence-step commands exist only as buttons in the lower grid.
        /// </summary>
        private void _firstSequenceDown_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("Begin");
        }

        private void _previousSequenceDown_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("PreviousSequence");
        }

        private void _previousFrameDown_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("Previous");
        }

        private void _playBackwardDown_Click(object sender, RoutedEventArgs e)
        {
            if (_playbackMode == "PlayReverse")
                SendPlayCommandMessage("PlayStop");
            else
                SendPlayCommandMessage("PlayReverse");
        }

        private void _playForwardDown_Click(object sender, RoutedEventArgs e)
        {
            if (_playbackMode == "PlayForward")
                SendPlayCommandMessage("PlayStop");
            else
                SendPlayCommandMessage("PlayForward");
        }

        private void _nextFrameDown_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("Next");
        }

        private void _nextSequenceDown_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("NextSequence");
        }

        private void _lastSequenceDown_Click(object sender, RoutedEventArgs e)
        {
            SendPlayCommandMessage("End");
        }

        /// <summary>
        /// The speed slider and its label show only when the speed control is on and the tall
        /// layout is active; Hidden keeps their layout space.
        /// </summary>
        private void UpdateShowSpeedControl()
        {
            _speedControlSlider.Visibility = _speedControlTextBlock.Visibility = ShowSpeedControl && ShowTallUserControl ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Maps the position to a speed, then posts only on a real position change that did not
        /// come from the controller. While playing, the play command is re-sent with the new speed;
        /// otherwise a "Speed" command is posted. The flag is reset at the end, so it suppresses
        /// only one change. The initial last position of 3 means a slider starting at 3 posts
        /// nothing.
        /// </summary>
        private void _speedControlSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            bool positionChanged = false;
            double position = slider.Value;
            _localSpeed = SpeedSliderValueConvertor.PositionToSpeed[position];

            if (_speedLastPosition != position)
            {
                positionChanged = true;
                _speedLastPosition = position;
            }
            if (positionChanged && !_isSpeedFromServer)
            {
                if (_currentCommand == "PlayForward" || _currentCommand == "PlayReverse")
                {
                    SendPlayCommandMessage(_currentCommand);
                }
                else
                {
                    SendPlayCommandMessage("Speed");
                }
            }
            _isSpeedFromServer = false;
        }

        /// <summary>
        /// Same visibility rule as the speed control, applied to the time-span slider and its
        /// label.
        /// </summary>
        private void UpdateTimeSpanControl()
        {
            _timespanControlSlider.Visibility = _timespanControlTextBlock.Visibility = ShowTimeSpanControl && ShowTallUserControl ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
