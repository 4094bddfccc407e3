/*
 * Turns metadata from a source item into events for a consumer, in both live and playback modes.
 * Both suppliers share an abstract base that reads the greatest ValidTime among the source's types
 * and raises three events: content, error and invalidation. The live supplier listens to a
 * MetadataLiveSource and arms a one-shot timer on each fresh piece, so invalidation is raised when
 * no newer piece arrives within the valid time. The playback supplier listens for playback
 * current-time messages and keeps the newest three times in a locked queue. A background thread
 * polls that queue every 10 ms, fetches metadata at or before each time, and raises content or
 * invalidation events. In both suppliers Start calls Stop first, so calling Start again replaces
 * the running source.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Client;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Metadata;
using Timer = System.Timers.Timer;

namespace VideoOS.Platform.Data.MetadataSuppliersInternal
{
    /// <summary>
    /// Carries one piece of metadata with its time. The live supplier passes no neighbours, so
    /// PreviousTime and NextTime stay null there.
    /// </summary>
    internal class InternalMetadataSupplierEventArgs : EventArgs
    {
        private readonly MetadataContent _data;
        private readonly DateTime _time;

        public MetadataContent Data
        {
            get { return _data; }
        }

        public DateTime Time
        {
            get { return _time; }
        }

        public DateTime? PreviousTime { get; private set; }
        public DateTime? NextTime { get; private set; }

        public InternalMetadataSupplierEventArgs(MetadataContent data, DateTime time, DateTime? previousTime, DateTime? nextTime)
        {
            _data = data;
            _time = time;
            PreviousTime = previousTime;
            NextTime = nextTime;
    }
    }

    internal class InternalMetadataSupplierErrorEventArgs : EventArgs
    {
        private readonly string _errorText;

        public string ErrorText
        {
            get { return _errorText; }
        }

        public InternalMetadataSupplierErrorEventArgs(string errorText)
        {
            _errorText = errorText;
        }
    }

    internal class InternalMetadataSupplierMetadataInvalidatedEventArgs : EventArgs
    {
        public DateTime InvalidDataDateTime { get; set; }

        internal InternalMetadataSupplierMetadataInvalidatedEventArgs(DateTime invalidDataDateTime)
        {
            InvalidDataDateTime = invalidDataDateTime;
        }
    }

    internal abstract class InternalMetadataSupplier : IDisposable
    {
        internal event InternalMetadataSupplierEventHandler EventHandler;
        internal event InternalMetadataSupplierErrorEventHandler ErrorEvent;
        internal event EventHandler<InternalMetadataSupplierMetadataInvalidatedEventArgs> MetadataInvalidatedEvent;
        /// <summary>
        /// Time of the last delivered metadata. Playback resets it to DateTime.MinValue after an
        /// invalidation, so the next fetched piece counts as new.
        /// </summary>
        public DateTime LatestMetadataTimeUtc { get; set; }
        protected Item _metadataSourceItem;
        /// <summary>
        /// Seconds a metadata piece stays valid after its time. It stays 0 when the source has no
        /// types.
        /// </summary>
        protected int validTimeInSecondsGreatest;

        internal InternalMetadataSupplier(Item metadataSourceItem)
        {
            _metadataSourceItem = metadataSourceItem;

            // A ValidTime value that is not an invariant-culture integer makes int.Parse throw, so
            // construction fails.
            var tagValues = new MetadataSource(metadataSourceItem).GetTypes().Select(dt => dt.Properties["ValidTime"]);
            if (tagValues.Any())
            {
                // Each value is parsed before comparing, so the numerically greatest wins. With no
                // types the value stays 0.
                validTimeInSecondsGreatest = tagValues.Max(v => int.Parse(v, CultureInfo.InvariantCulture));
            }
        }

        protected void ProcessMetadataContent(MetadataContent content, DateTime metadataTime, DateTime? previousTime = default(DateTime?), DateTime? nextTime = default(DateTime?))
        {
            // Null content is dropped silently, and no event args are built when nothing is
            // subscribed.
            if (content != null && EventHandler != null)
            {
                EventHandler.Invoke(this, new InternalMetadataSupplierEventArgs(content, metadataTime, previousTime, nextTime));
            }
        }

        protected void OnError(string errorText)
        {
            if (ErrorEvent != null)
            {
                ErrorEvent.Invoke(this, new InternalMetadataSupplierErrorEventArgs(errorText));
            }
        }

        protected void OnInvalidMetadata(DateTime invalidDateTime)
        {
            if (MetadataInvalidatedEvent != null)
            {
                MetadataInvalidatedEvent(this, new InternalMetadataSupplierMetadataInvalidatedEventArgs(invalidDateTime));
            }
        }

        /// <summary>
        /// Start returns the result of the Stop it calls first. Implementations stop the old source
        /// before creating a new one.
        /// </summary>
        internal abstract bool Start();
        internal abstract bool Stop();
        public abstract void Dispose();
    }

    internal class LiveMetadataSupplier : InternalMetadataSupplier
    {
        private MetadataLiveSource _metadataLiveSource;
        private Timer _timer; // used to detect when metadata stop comming (connection lost or similar).

        internal LiveMetadataSupplier(Item metadataSourceItem)
            : base(metadataSourceItem)
        {
        }

        /// <summary>
        /// The timer is created before the content handler is attached, so the handler can use it
        /// from the first event. Start always returns true, because this Stop does.
        /// </summary>
        internal override bool Start()
        {
            bool returnValue = Stop();
            SetupTimer();
            _metadataLiveSource = new MetadataLiveSource(_metadataSourceItem);
            _metadataLiveSource.LiveModeStart = true;
            _metadataLiveSource.Init();
            _metadataLiveSource.LiveContentEvent += MetadataLiveSourceLiveNotificationEvent;
            _metadataLiveSource.ErrorEvent += MetadataLiveSourceErrorEvent;
            return returnValue;
        }

        private void SetupTimer()
        {
            _timer = new Timer();
            _timer.Elapsed += _timer_Elapsed;
            // With AutoReset off the timer fires once per arming, and each fresh piece of metadata
            // re-arms it.
            _timer.AutoReset = false;
        }

        internal override bool Stop()
        {
            if (_metadataLiveSource != null)
            {
                _metadataLiveSource.LiveModeStart = false;
                _metadataLiveSource.LiveContentEvent -= MetadataLiveSourceLiveNotificationEvent;
                _metadataLiveSource.ErrorEvent -= MetadataLiveSourceErrorEvent;
                _metadataLiveSource.Close();
                _metadataLiveSource = null;
            }
            return true;
        }

        private void MetadataLiveSourceLiveNotificationEvent(MetadataLiveSource sender, MetadataLiveContent e)
        {
            if (e.Content != null)
            {
                var currentUtcTime = DateTime.UtcNow;
                // Keeps only content that is still within the valid window of now. With a 5 s
                // valid time at 12:00:10, a begin time of 12:00:07 is accepted; 12:00:04 is
                // dropped and does not re-arm the timer.
                if (e.BeginTime >= (currentUtcTime - new TimeSpan(0, 0, validTimeInSecondsGreatest)))
                {
                    _timer.Stop();
                    // The interval is the validity left on this piece: 5 − (10 − 7) = 2 s, so 2000
                    // ms. The timer then fires when the piece expires, unless a newer piece
                    // restarts it first.
                    var timerInterval = validTimeInSecondsGreatest - (currentUtcTime - e.BeginTime).TotalSeconds;
                    _timer.Interval = timerInterval * 1000;
                    _timer.Start();
                    ProcessMetadataContent(e.Content, e.BeginTime);
                    LatestMetadataTimeUtc = e.BeginTime;
                }
            }
        }

        /// <summary>
        /// Runs only when no fresh metadata re-armed the timer in time. It reports the time of the
        /// last delivered piece as invalid.
        /// </summary>
        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _timer.Stop();
            OnInvalidMetadata(LatestMetadataTimeUtc);
        }

        private void MetadataLiveSourceErrorEvent(MetadataLiveSource arg1, Exception arg2)
        {
            OnError(arg2.Message);
        }

        /// <summary>
        /// Releases only the timer. The live source itself is closed by Stop.
        /// </summary>
        public override void Dispose()
        {
            if (_timer != null)
            {
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Dispose();
                _timer = null;
            }
        }
    }

    internal class PlaybackMetadataSupplier : InternalMetadataSupplier
    {
        private System.Threading.Thread _fetchThread;
        private bool _stopFetchThread;
        private MetadataPlaybackSource _metadataSource;
        /// <summary>
        /// Handle returned by RegisterReceiver, kept so Stop can unregister the same receiver.
        /// </summary>
        private object _playbackTimeChangedHandler;
        /// <summary>
        /// Only the newest three times are kept. Older ones are dropped when playback sends times
        /// faster than the fetch thread consumes them.
        /// </summary>
        private const int MaximalQueueLength = 3;
        private readonly System.Collections.Generic.Queue<DateTime> _timeQueue = new System.Collections.Generic.Queue<DateTime>();
        private readonly Object _queueLocker = new Object();
        /// <summary>
        /// Last target time the fetch thread handled. It is used to skip repeats of the same time
        /// in the queue.
        /// </summary>
        private DateTime _lastPresentedTimeUtc = DateTime.MinValue;
        private const double DataTimeoutStoppedSeconds = 0.1; // Max delay for new metadata after time messages has stopped when user are scrubbing 
        private WindowInformation _windowInformation;
        private FQID _playbackControllerFqid;

        internal PlaybackMetadataSupplier(Item metadataSourceItem, WindowInformation windowInformation)
            : base(metadataSourceItem)
        {
            _windowInformation = windowInformation;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal override bool Start()
        {
            bool returnValue = Stop();
            try
            {
                if (_windowInformation != null)
                {
                    // Without window information the controller stays null, and IsForMe then
                    // accepts only messages with no sender or an empty sender id.
                    _playbackControllerFqid = ClientControl.Instance.GetPlaybackController(_windowInformation);
                }
                _playbackTimeChangedHandler = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PlaybackTimeChangedHandler), new MessageIdFilter(MessageId.SmartClient.PlaybackCurrentTimeIndication));
                _metadataSource = new MetadataPlaybackSource(_metadataSourceItem);
                _metadataSource.Init();
                // The queue is cleared and the stop flag reset before the thread starts. Otherwise
                // it would see stale times or exit at once.
                ClearQueue();
                _stopFetchThread = false;
                _fetchThread = new System.Threading.Thread(MetadataFetchThread);
                _fetchThread.Start();
            }
            catch (Exception)
            {
                // Any exception closes the metadata source and makes Start report false.
                this.CloseMetaDataSource();
                returnValue = false;
            }
            return returnValue;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal override bool Stop()
        {
            bool returnValue = true;
            try
            {
                // Setting this flag lets the fetch thread exit after its current iteration. Stop
                // waits for the thread to end unless called from that thread.
                _stopFetchThread = true;
                var fetchThread = _fetchThread;
                // A thread joining itself would never return, so the join is skipped when Stop
                // runs on the fetch thread.
                if (fetchThread != null && fetchThread != System.Threading.Thread.CurrentThread)
                {
                    fetchThread.Join();
                }
                if (_playbackTimeChangedHandler != null)
                {
                    EnvironmentManager.Instance.UnRegisterReceiver(_playbackTimeChangedHandler);
                    _playbackTimeChangedHandler = null;
                }

                _playbackControllerFqid = null;
                ClearQueue();
            }
            catch (Exception)
            {
                returnValue = false;
            }

            // Runs outside the try, so the source is closed even when the steps above threw.
            this.CloseMetaDataSource();
            return returnValue;
        }

        private void CloseMetaDataSource()
        {
            if (_metadataSource != null)
            {
                _metadataSource.Close();
                _metadataSource = null;
            }
        }

        /// <summary>
        /// With a known controller, only messages from that controller pass. Without one, only
        /// messages with no sender or an empty sender id pass.
        /// </summary>
        private bool IsForMe(FQID sender)
        {
            if (null == _playbackControllerFqid)
            {
                if (null == sender || sender.ObjectId == Guid.Empty)
                {
                    return true;
                }
            }
            else
            {
                return _playbackControllerFqid.EqualGuids(sender);
            }
            return false;
        }

        private object PlaybackTimeChangedHandler(Message message, FQID dest, FQID sender)
        {
            if (IsForMe(sender))
            {
                // The message data is expected to be a DateTime; the cast throws for any other
                // type.
                var dateTime = (DateTime)message.Data;
                TimeChangedHandler(dateTime);
            }
            return null;
        }

        private void TimeChangedHandler(DateTime time)
        {
            AddTimeToQueue(time);
        }

        private void ClearQueue()
        {
            lock (_queueLocker)
            {
                _timeQueue.Clear();
            }
        }

        private void AddTimeToQueue(DateTime time)
        {
            lock (_queueLocker)
            {
                _timeQueue.Enqueue(time);
                if (_timeQueue.Count > MaximalQueueLength)
                {
                    _timeQueue.Dequeue();
                }
            }
        }

        /// <summary>
        /// Dequeues until it finds a time different from currentTime, discarding repeats on the
        /// way, and returns null if the queue empties first. With queue [t1, t1, t2] and current
        /// t1, both t1 entries are dropped and t2 is returned.
        /// </summary>
        private DateTime? RemoveTimeFromQueue(DateTime currentTime)
        {
            DateTime? nextTime = null;
            lock (_queueLocker)
            {
                while (_timeQueue.Count > 0)
                {
                    var childItem = _timeQueue.Dequeue();
                    if (childItem != currentTime)
                    {
                        nextTime = childItem;
                        break;
                    }
                }
            }
            return nextTime;
        }

        private void MetadataFetchThread()
        {
            TimeSpan validTimeFromPlaybackSource = TimeSpan.FromSeconds(validTimeInSecondsGreatest);            
            DateTime lastInvalidDateTime = DateTime.MaxValue;
            try
            {
                // The loop also ends once _fetchThread no longer refers to this thread. This way a
                // thread replaced by a Stop and Start from within itself does not keep running
                // beside the new one.
                while (!_stopFetchThread && _fetchThread == System.Threading.Thread.CurrentThread)
                {
                    DateTime? incomingTargetTimeUtc = RemoveTimeFromQueue(_lastPresentedTimeUtc);
                    if (incomingTargetTimeUtc != null)
                    {
                        var incommingTimeTimeKind = ((DateTime)incomingTargetTimeUtc).Kind;
                        // Local times are converted to UTC; Utc and Unspecified times are used as
                        // they are.
                        _lastPresentedTimeUtc = incommingTimeTimeKind == DateTimeKind.Local ? ((DateTime)incomingTargetTimeUtc).ToUniversalTime() : (DateTime)incomingTargetTimeUtc;

                        var targetTimeUtc = _lastPresentedTimeUtc;
                        // Newest stored metadata at or before the target, or null when there is
                        // none.
                        var metaDataFromLastSend = _metadataSource.GetAtOrBefore(targetTimeUtc);
                        if (metaDataFromLastSend != null)
                        {
                            DateTime actualMetaDataTimeUtc = metaDataFromLastSend.DateTime;
                            // Age of that metadata at the target time.
                            TimeSpan actualMetaDataValidTime = targetTimeUtc - actualMetaDataTimeUtc;

                            //Special case. If playback delivers new time (much) earlier than before, we'll have to raise the invalid metadata event                        
                            if (targetTimeUtc < LatestMetadataTimeUtc)
                            {
                                OnInvalidMetadata(LatestMetadataTimeUtc);
                                LatestMetadataTimeUtc = DateTime.MinValue;
                            }

                            //Special case. If the playback time has passed the validity period of the last sent metadata, we also raise the metadata invalid event.
                            if (targetTimeUtc > lastInvalidDateTime)
                            {
                                OnInvalidMetadata(LatestMetadataTimeUtc);
                                lastInvalidDateTime = DateTime.MaxValue;
                                LatestMetadataTimeUtc = DateTime.MinValue;
                            }

                            // The same piece is not sent again while playback stays within it.
                            if (LatestMetadataTimeUtc != actualMetaDataTimeUtc)
                            {
                                // Sent only while younger than the valid time. With a 5 s valid
                                // time, metadata at 10:00:00 and a target of 10:00:03 gives an age
                                // of 3 s, so it is sent and lastInvalidDateTime becomes 10:00:05;
                                // a later target of 10:00:06 then raises invalidation. With a
                                // valid time of 0, nothing is ever sent.
                                if (actualMetaDataValidTime < validTimeFromPlaybackSource)
                                {
                                    ProcessMetadataContent(metaDataFromLastSend.Content, metaDataFromLastSend.DateTime, metaDataFromLastSend.PreviousDateTime, metaDataFromLastSend.NextDateTime);

                                    lastInvalidDateTime = actualMetaDataTimeUtc + validTimeFromPlaybackSource;
                                    LatestMetadataTimeUtc = actualMetaDataTimeUtc;
                                }
                            }
                        }
                        else if (targetTimeUtc < LatestMetadataTimeUtc)
                        {
                            OnInvalidMetadata(LatestMetadataTimeUtc);
                            LatestMetadataTimeUtc = DateTime.MinValue;
                        }
                    }

                    // 10 ms polling period. It is also how often the loop sees the stop flag that
                    // Stop sets.
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (System.Threading.ThreadInterruptedException ex)
            {
                // An interrupt ends the thread and is reported through the error event instead of
                // propagating.
                OnError("Unexpected error. Playback thread has been shut down. Exception: " + ex.Message);
            }
            // Only the current fetch thread clears the shared fields, so a replaced thread that
            // ends late cannot wipe the new thread's reference.
            if (_fetchThread == System.Threading.Thread.CurrentThread)
            {
                _stopFetchThread = false;
                _fetchThread = null;
            }
        }

        /// <summary>
        /// Does nothing. Stop is what ends the fetch thread and releases the source and the
        /// receiver.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
