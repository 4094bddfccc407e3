/*
 * Holds the latest frame for one device together with the throttling settings the feed handler
 * reads. Setting Fps derives the interval between frames and makes the next frame due at once.
 * Frame keeps one reference count on the frame it holds, released when the frame is replaced and
 * on Dispose; after Dispose, assignments are ignored.
 */
using System;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.WebServer
{
    class MediaFeedData : FeedData, IDisposable
    {
        private double _fps;
        private DateTime _nextTimeToUse;
        private TimeSpan _timeBetweenFrames;
        /// <summary>
        /// -1 is also the value the handler writes back on keyframes and on settings changes.
        /// </summary>
        private int _lastFrameIndex = -1;
        private DataCompression _compression;
        private ulong _aveFrameSize;
        private double _actualFps;
        private bool _recPipe;
        private bool _useRecPipe;
        private GenericFrame _frame;
        private bool _isDisposed;
        /// <param name="ID">ID of driver device</param>
        public MediaFeedData(Guid ID, double fps, DataCompression compression, bool useRecPipe)
            : base(ID)
        {
            Fps = fps;
            _compression = compression;
            _useRecPipe = useRecPipe;
        }

        public double Fps
        {
            get { return _fps; }
            set
            {
                _fps = value;
                // Every Fps assignment makes the next frame due at once, since MinValue is earlier
                // than any timestamp.
                _nextTimeToUse = DateTime.MinValue;
                if (_fps > 0)
                {
                    // Converts to 100 ns ticks: at 25 fps, 1/25 × 10,000,000 = 400,000 ticks, or
                    // 40 ms; zero or negative Fps, including -1, gives a zero interval.
                    _timeBetweenFrames = new TimeSpan((long)(1.0 / _fps * 10000000));
                }
                else
                {
                    _timeBetweenFrames = new TimeSpan();
                }
            }
        }

        public TimeSpan TimeBetweenFrames
        {
            get { return _timeBetweenFrames; }
        }

        public DataCompression Compression
        {
            get { return _compression; }
            set { _compression = value; }
        }

        public bool UseRecPipe
        {
            get { return _useRecPipe; }
            set { _useRecPipe = value; }
        }

        public DateTime NextTimeToUse
        {
            get { return _nextTimeToUse; }
            set { _nextTimeToUse = value; }
        }

        public int LastFrameIndex
        {
            get { return _lastFrameIndex; }
            set { _lastFrameIndex = value; }
        }

        public GenericFrame Frame
        {
            get { return _frame; }
            set
            {
                // After Dispose no new reference is taken, because nothing would release it later.
                if (_isDisposed)
                {
                    return;
                }
                if (_frame != null)
                {
                    // The old frame is released before the new one is referenced, so the feed
                    // holds at most one reference.
                    _frame.DecrementReferenceCount();
                }
                _frame = value;
                if (_frame != null)
                {
                    _frame.IncrementReferenceCount();
                }
            }
        }

        public ulong AverageFrameSize
        {
            get { return _aveFrameSize; }
            set { _aveFrameSize = value; }
        }
        public double ActualFps
        {
            get { return _actualFps; }
            set { _actualFps = value; }
        }

        public bool RecPipe
        {
            get { return _recPipe; }
            set { _recPipe = value; }
        }

        // Releases the frame held by this feed
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            // The field is cleared so a later Dispose or Frame assignment cannot release the same
            // frame again.
            if (_frame != null)
            {
                _frame.DecrementReferenceCount();
                _frame = null;
            }
        }
    }
}
