using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Debounce data class.
    /// </summary>
    /// <typeparam name="TEventArgs">Debuounce event class.</typeparam>
    public class DebouncerEventArgs<TEventArgs> : EventArgs
    {
        /// <summary>
        /// The list of New event argument Data.
        /// </summary>
        public IEnumerable<TEventArgs> eventArgs { get; set; }
    }

    /// <summary>
    /// Debouncer class. 
    /// 
    /// It allows an event to be serialized and delayed. This device prevents multiple events occurring 
    /// in a short period of time, from triggering multiple events. In practical terms this looks like a
    /// queue. The queue elements have a delay time, and only when this time has elapsed, the element is
    /// delivered.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event arguments.</typeparam>
    public sealed class Debouncer<TEventArgs> : IDisposable
    {
        /// <summary>
        /// Event handler, to deliver ready EventArgs
        /// </summary>
        public EventHandler<DebouncerEventArgs<TEventArgs>> EventHandler;

        private readonly Timer _timer;
        private readonly TimeSpan _delayTimeout;
        private readonly List<Tuple<DateTime, TEventArgs>> _eventsList = new List<Tuple<DateTime, TEventArgs>>();
        private readonly object _lock = new object();

        /// <summary>
        /// Constructor specifing the debounce inteval (debounceTimeout)
        /// and the delay time of the queue element (delayTimeout)
        /// </summary>
        /// <param name="debounceTimeout">Timeout during withch we wait for events to start serializing</param>
        /// <param name="delayTimeout">Amount of delay to apply to the event data</param>
        public Debouncer(TimeSpan debounceTimeout, TimeSpan delayTimeout)
        {
            _delayTimeout = delayTimeout;
            // Due events are delivered only on a tick, so delivery lags the delay by up to one
            // debounce interval.
            _timer = new Timer(debounceTimeout.TotalMilliseconds);
            _timer.Elapsed += OnTimer;
            _timer.AutoReset = true;

            _timer.Start();
        }

        /// <summary>
        /// Dispose the instance
        /// </summary>
        public void Dispose()
        {
            //make sure no one is listening
            EventHandler = null;

            // An Elapsed callback already running may still complete after Dispose.
            _timer.Elapsed -= OnTimer;

            _timer.Stop();
            _timer.Dispose();
        }

        private void OnTimer(object sender, EventArgs evArgs)
        {
            var now = DateTime.UtcNow;
            List<Tuple<DateTime, TEventArgs>> expiredEvents;
            lock (_lock)
            {
                // Events due within the same tick are delivered together as one batch in arrival
                // order.
                expiredEvents = _eventsList.Where(tuple => tuple.Item1 < now).ToList();
                if(expiredEvents.Count!=0)
                    _eventsList.RemoveAll(tuple => tuple.Item1 < now);
            }

            if (expiredEvents.Count == 0)
                return;

            var debouncerEventArgs = new DebouncerEventArgs<TEventArgs>
            {
                eventArgs = expiredEvents.Select(tuple => tuple.Item2)
            };

            // Raised on a timer pool thread; a slow handler can overlap the next tick, since
            // AutoReset timers do not wait.
            EventHandler?.Invoke(this, debouncerEventArgs);
        }

        /// <summary>
        /// Handles event received from caller
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="evArgs">event that caller wanted to forward to listeners</param>
        public void OnEvent(object sender, TEventArgs evArgs)
        {
            lock (_lock)
            {
                // Each event keeps its own due time; repeated events are not merged, only grouped
                // by tick.
                _eventsList.Add(new Tuple<DateTime, TEventArgs>(DateTime.UtcNow + _delayTimeout, evArgs));
            }
        }
    }
}
