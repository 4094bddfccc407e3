using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// класс для измерения фпс
    /// </summary>
    public class FpsMeter
    {
        private readonly TimeSpan _timeout;
        private readonly Queue<DateTime> _dateTimes;
        private DateTime _startTime;

        /// <summary>
        /// количество фпс
        /// </summary>
        public double FPS
        {
            // Frames per second over the last timeout window, computed as frame count divided by
            // elapsed time. Example: 50 frames in a 2 s window give 25 fps.
            get
            {
                var now = DequeueToCurrTime();
                var diff = now - _startTime;
                // Before a full window has elapsed since the start, the divisor is the actual
                // elapsed time; after that it is capped at the window length. At the very start
                // the divisor can be zero.
                if (diff > _timeout)
                    diff = _timeout; 

                return _dateTimes.Count / diff.TotalMilliseconds * 1000;
            }
        }


        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="timeout">интервал, усредняемый для вычисления fps</param>
        public FpsMeter(TimeSpan timeout)
        {
            _timeout = new TimeSpan(timeout.Ticks);
            _dateTimes = new Queue<DateTime>();
            InitStartTime();
        }

        /// <summary>
        /// Инициализация времени старта
        /// </summary>
        public void InitStartTime()
        {
            _startTime = DateTime.Now;
        }

        /// <summary>
        /// вызвать для засечки момента времени о приходе нового фрейма
        /// </summary>
        public void OnFrame()
        {
            // Old stamps are pruned on every frame, so the queue only ever holds frames younger
            // than the timeout. The class has no locking, so calls must not overlap.
            var dateTime = DequeueToCurrTime();
            _dateTimes.Enqueue(dateTime);
        }

        private DateTime DequeueToCurrTime()
        {
            var currTime = DateTime.Now;
            // Stamps are enqueued in time order, so pruning can stop at the first one still inside
            // the window.
            while (_dateTimes.Count > 0 && currTime - _dateTimes.ElementAt(index: 0) > _timeout)
                _dateTimes.Dequeue();
            return currTime;
        }
    }
}
