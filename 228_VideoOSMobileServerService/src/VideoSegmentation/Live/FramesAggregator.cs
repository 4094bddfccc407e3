using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation.Live
{
    /// <summary>
    /// Collects frames on its own thread and hands them on in groups. A frame is held until the
    /// next one arrives (OnPrevNextFrame sees both, so the held frame's duration can be set, or the
    /// new frame skipped); the aggregation function then picks the group to send from the frames
    /// held, given the time since the last group was sent. The thread also wakes every tick, so a
    /// time-based group goes out while no frames come.
    /// </summary>
    internal class FramesAggregator<T> where T : class
    {
        public enum FrameProcess
        {
            AddFrame,
            SkipFrame
        }

        public delegate FrameProcess PrevNextFrameHandler(T prevFrame, T nextFrame);

        public event Action<IReadOnlyList<T>> OnFramesGroup;
        public event PrevNextFrameHandler OnPrevNextFrame;

        private readonly Func<IList<T>, TimeSpan, IReadOnlyList<T>> _aggregator;
        private readonly TimeSpan _tick;
        private readonly Queue<T> _incoming = new Queue<T>();
        private readonly List<T> _frames = new List<T>();
        private readonly AutoResetEvent _wakeUp = new AutoResetEvent(false);
        private T _heldFrame;
        private DateTime _lastGroupUtc;
        private volatile bool _running;
        private Thread _thread;

        public FramesAggregator(Func<IList<T>, TimeSpan, IReadOnlyList<T>> aggregator, TimeSpan tick)
        {
            _aggregator = aggregator;
            _tick = tick;
        }

        public void AddFrame(T frame)
        {
            lock (_incoming)
                _incoming.Enqueue(frame);
            _wakeUp.Set();
        }

        public void Start()
        {
            if (_running)
                return;
            _running = true;
            _lastGroupUtc = DateTime.UtcNow;
            _thread = new Thread(Run) { IsBackground = true, Name = "FramesAggregator" };
            _thread.Start();
        }

        public void Stop()
        {
            _running = false;
            _wakeUp.Set();
        }

        public bool WaitToStop(TimeSpan timeout)
        {
            return _thread == null || _thread.Join(timeout);
        }

        private void Run()
        {
            while (_running)
            {
                _wakeUp.WaitOne(_tick);
                T[] incoming;
                lock (_incoming)
                {
                    incoming = _incoming.ToArray();
                    _incoming.Clear();
                }

                foreach (var frame in incoming)
                {
                    var process = OnPrevNextFrame?.Invoke(_heldFrame, frame) ?? FrameProcess.AddFrame;
                    if (process == FrameProcess.SkipFrame)
                        continue;
                    if (_heldFrame != null)
                        _frames.Add(_heldFrame);
                    _heldFrame = frame;
                }

                var group = _aggregator(_frames, DateTime.UtcNow - _lastGroupUtc);
                if (group == null || group.Count == 0)
                    continue;

                _frames.RemoveRange(0, group.Count);
                _lastGroupUtc = DateTime.UtcNow;
                OnFramesGroup?.Invoke(group.ToList());
            }
        }
    }
}
