/*
 * Base class for streams fed by a platform live source. It turns that source's status events into
 * OnEvent and OnFail callbacks. The constructor calls the subclass's CreateRsChannel to build
 * LiveSource. Start and Stop run a small state machine under one lock: starting subscribes to the
 * source's events and switches live mode on, and stopping reverses this. CloseRsChannel and
 * Dispose stop streaming before they close and release the source.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.Live;

namespace VideoOS.Mobile.VideoSource
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public abstract class LiveStreamSource<TData> : IRsStream<TData>, IVideoSourceQuality, IControl, IRsControl, IDisposable
    {
        protected LiveSource LiveSource;
        protected readonly ConnectionQualityMeter QualityMeter;

        public Item Item { get; private set; }
        /// <summary>
        /// Counts status events already forwarded to OnEvent; the handler uses it to let the first
        /// five through even when no flag changed.
        /// </summary>
        uint _eventsSent;

        public LiveStreamSource(Item item)
        {
            _currState = States.Stopped;
            Item = item;
            _eventsSent = 0;
            // This virtual call runs before the subclass constructor body and before QualityMeter
            // is assigned, so overrides must not rely on either.
            CreateRsChannel();
            QualityMeter = new ConnectionQualityMeter(new TimeSpan(0, 0, 5));
            _disposed = false;
        }
        public abstract bool CreateRsChannel();

        protected virtual void LiveSourceContentEventHandler(object sender, EventArgs e)
        {
        }

        public bool InitRsChannel()
        {
            LiveSource?.Init();
            return LiveSource != null;
        }

        public virtual bool CloseRsChannel()
        {
            // The result records whether a channel existed before closing, not whether closing
            // worked.
            bool retVal = LiveSource != null;
            lock (_mutex)
            {
                // StopStreaming does nothing unless the state is Live, so closing a channel that
                // never started is harmless.
                StopStreaming();
            }
            LiveSource?.Close();
            LiveSource = null;
            return retVal;
        }

        public OnStreamData<TData> OnData { get; set; }

        public OnEventData OnEvent { get; set; }

        public OnFailCallback OnFail { get; set; }

        public bool IsPaused
        {
            // Paused is the inverse of the source's live mode; both accessors need LiveSource to
            // be non-null.
            get
            {
                return !LiveSource.LiveModeStart;
            }
            set
            {
                LiveSource.LiveModeStart = !value;
            }
        }

        private enum States
        {
            Stopped, GoingToLive, Live, GoingToStop
        }
        States _currState;

        private void StartStreaming()
        {
            // A second Start while Live or mid-transition is ignored, so handlers are never
            // subscribed twice.
            if (_currState == States.Stopped)
            {
                _currState = States.GoingToLive;
                LiveSource.LiveStatusEvent += LiveSourceStatusEventHandler;
                LiveSource.LiveContentEvent += LiveSourceContentEventHandler;
                // Handlers are attached before live mode is switched on, so no early status event
                // is missed.
                LiveSource.LiveModeStart = true;
                _currState = States.Live;
            }
        }

        public virtual void Start()
        {
            lock (_mutex)
            {
                StartStreaming();
            }
        }

        public virtual void Stop()
        {
            lock (_mutex)
            {
                StopStreaming();
            }
        }
        private void StopStreaming()
        {
            if (_currState == States.Live)
            {
                _currState = States.GoingToStop;
                LiveSource.LiveModeStart = false;
                LiveSource.LiveStatusEvent -= LiveSourceStatusEventHandler;
                LiveSource.LiveContentEvent -= LiveSourceContentEventHandler;
                _currState = States.Stopped;
            }
        }

        protected virtual void LiveSourceStatusEventHandler(object sender, EventArgs e)
        {
            if (e is LiveStatusEventArgs args)
            {
                if (OnEvent != null)
                {
                    // Events with changed flags always pass; events with no change pass only while
                    // fewer than five have been sent. For example, the sixth unchanged status
                    // event is dropped.
                    if (args.ChangedStatusFlags != 0 || _eventsSent < 5)
                    {
                        OnEvent.Invoke(args);
                        ++_eventsSent;
                    }
                }

                // Fails only when one of these flags has just become set. A flag that changed to
                // cleared, such as a regained connection, does not call OnFail.
                if (IsChangedAndSetFlag(args, StatusFlags.CameraConnectionLost) ||
                    IsChangedAndSetFlag(args, StatusFlags.VideoOverflow) ||
                    IsChangedAndSetFlag(args, StatusFlags.ServerConnectionLost))
                {
                    OnFail?.Invoke(args);
                }
            }
        }
        LiveStatusEventArgs CreateConnectionLostArgs()
        {
            LiveStatusEventArgs res = new LiveStatusEventArgs
            {
                ChangedStatusFlags = StatusFlags.CameraConnectionLost,
                CurrentStatusFlags = StatusFlags.CameraConnectionLost
            };
            return res;
        }

        /// <summary>
        /// Turns a content exception into a synthetic camera-connection-lost status. Its changed
        /// flag is nonzero, so it always reaches OnEvent if set and always triggers OnFail.
        /// </summary>
        protected void LiveSourceContentExceptionEvent(object sender, Exception e)
        {
            LiveStatusEventArgs args = CreateConnectionLostArgs();
            LiveSourceStatusEventHandler(sender, args);
        }

        private void PrintStatusEvents(LiveStatusEventArgs args)
        {
            if ((args.ChangedStatusFlags & StatusFlags.NormalFramerate) != 0)
            {
                bool val = (args.CurrentStatusFlags & StatusFlags.NormalFramerate) != 0;
            }
            if ((args.ChangedStatusFlags & StatusFlags.NormalImage) != 0)
            {
                bool val = (args.CurrentStatusFlags & StatusFlags.NormalImage) != 0;
            }

            if (_lastReceivedEvents != null &&
                _lastReceivedEvents.CurrentStatusFlags != args.CurrentStatusFlags &&
                args.ChangedStatusFlags == 0)
            {
                Log.Error("+-+-+-+-+-+-+-+-+-+-+-+-+", $"Inconsistent settings !!!");
            }

            _lastReceivedEvents = args;
        }

        private bool IsChangedAndSetFlag(LiveStatusEventArgs args, StatusFlags flag)
        {
            // Example: Changed = CameraConnectionLost and Current = CameraConnectionLost gives
            // true; the same Changed flag with Current = 0 gives false.
            bool changed = (args.ChangedStatusFlags & flag) != 0;
            bool curVal = (args.CurrentStatusFlags & flag) != 0;
            return changed && curVal;
        }
        LiveStatusEventArgs _lastReceivedEvents = null; //for debugging
        private readonly object _mutex = new object();
        public ConnectionQuality GetInputConnectionQuality()
        {
            return QualityMeter.Quality;
        }

        internal Camera GetCameraParams()
        {
            return new Camera
            {
                CameraId = Item.FQID.ObjectId,
                CameraName = CharactersSanitizer.SanitizedCustom(Item.Name, "<>'", '_'),
                RecordingServerId = Item.FQID.ServerId.Id,
                RecordingServerName = Item.FQID.ServerId.ServerHostname
            };
        }

        ~LiveStreamSource()
        {
            // The finalizer passes false, so Stop and CloseRsChannel do not run on the finalizer
            // thread.
            Dispose(false);
        }

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Stop is called before CloseRsChannel; the stop inside CloseRsChannel then finds
                // the state already Stopped.
                if (disposing)
                {
                    Stop();
                    CloseRsChannel();
                }

                // Set even when disposing is false, so a later Dispose call does nothing.
                _disposed = true;
            }
        }
    }
}
