/*
 * Animates one or more double values from StartValues to EndValues over Duration and reports each
 * step through TweenUpdateEvent. Start creates a TweenThread that posts TweenThreadTick to the
 * supplied dispatcher about FPS times a second. Each tick measures wall-clock time since Start,
 * eases every value with CalculateValue, swaps the result into the current values and raises the
 * update with the new and old arrays. Once elapsed time passes Duration, the tick delivers
 * EndValues, drops the thread and raises TweenCompleteEvent. The _tweenThread reference serves as
 * the running flag that Start, Stop, IsTweening and the tick all read.
 */
using System;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.Tween
{
    /// <summary>
    /// Allows tweening significant values towards a final set in a timely manner.
    /// Tweening is done over time with a given TweenType.
    /// </summary>
    public class Tween
    {
        #region Public delegates

        public delegate void TweenUpdateEventHandler(object sender, TweenEventArgs e);
        private delegate void TweenThreadTickDelegate();

        #endregion

        #region Public events

        public event TweenUpdateEventHandler TweenUpdateEvent;
        public event EventHandler TweenStartEvent;
        public event EventHandler TweenCompleteEvent;

        #endregion

        #region Public properties

        /// <summary>
        /// Ticks size their result from StartValues, so EndValues needs at least as many elements.
        /// </summary>
        public double[] StartValues { get; set; }
        public double[] EndValues { get; set; }
        public TimeSpan Duration { get; set; }
        /// <summary>
        /// Used as 1000 / FPS in integer milliseconds, so 30 gives a 33 ms tick and 0 throws on any
        /// Start with a nonzero Duration.
        /// </summary>
        public int FPS { get; set; }
        public TweenType TweenType { get; set; }
        /// <summary>
        /// True only while a tick thread exists; a zero-duration Start never creates one, and the
        /// final tick or Stop clears it.
        /// </summary>
        public bool IsTweening
        {
            get
            {
                if (_tweenThread != null)
                    return true;

                return false;
            }
        }
        public double[] CurrentValues
        {
            get { return _currentValues; }
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Non-null while ticking; it also makes Start ignore repeated calls.
        /// </summary>
        private TweenThread _tweenThread;
        /// <summary>
        /// Wall-clock start read by every tick, so elapsed time rather than the tick count decides
        /// progress, and a late tick does not slow the tween.
        /// </summary>
        private DateTime _startTime;
        private Dispatcher _dispatcher;
        private double[] _currentValues;

        #endregion

        #region Constructors

        public Tween(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public Tween(Dispatcher dispatcher, double[] startValues, double[] endValues, TimeSpan duration, int fps, TweenType tweenType)
        {
            _dispatcher = dispatcher;
            StartValues = startValues;
            EndValues = endValues;
            Duration = duration;
            FPS = fps;
            TweenType = tweenType;
        }

        /// <summary>
        /// A special constructor that makes acievements over a given duration to retain a
        /// constant rate of change, even when a tweening is already in progress.
        /// </summary>
        /// <param name="dispatcher"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <param name="currentValue"></param>
        /// <param name="duration"></param>
        /// <param name="fps"></param>
        /// <param name="tweenType"></param>
        public Tween(Dispatcher dispatcher, double startValue, double endValue, double currentValue, TimeSpan duration, int fps, TweenType tweenType)
        {
            // Fraction of the start-to-end distance still left from currentValue, used to shorten
            // the duration so the rate of change matches a full run. Example: start 0, end 100,
            // current 40 gives 0.6, so a 500 ms duration becomes 300 ms for the move from 40 to
            // 100.
            double progress = (endValue - currentValue) / (endValue - startValue);

            // Limit progress between 0 and 1:
            progress = Math.Min(progress, 1);
            // After clamping, a current value at or past the end gives 0 and one behind the start
            // gives 1. Start equal to end with current equal to end gives 0/0, a NaN that Math.Min
            // and Math.Max pass through.
            progress = Math.Max(progress, 0);

            _dispatcher = dispatcher;
            StartValues = new double[] { currentValue };
            EndValues = new double[] { endValue };
            // NaN becomes a zero duration, and so does a clamped 0, so Start then jumps straight
            // to the end.
            Duration = double.IsNaN(progress) ? TimeSpan.Zero : TimeSpan.FromMilliseconds(duration.TotalMilliseconds * progress);
            FPS = fps;
            TweenType = tweenType;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Calls made while a tick thread exists are ignored, so the running tween keeps its
        /// original values and timing; change the properties only after Stop or completion.
        /// </summary>
        public void Start()
        {
            if (_tweenThread == null)
            {
                // A zero duration never starts the thread; start, one update and complete fire
                // synchronously on the calling thread, and the update passes EndValues as new
                // and StartValues as old.
                if (Duration == TimeSpan.Zero)
                {
                    FireTweenStartEvent();
                    FireTweenUpdateEvent(EndValues, StartValues);
                    FireTweenCompleteEvent();
                    return;
                }
                // Seeds the old-values side of the first tick's update event.
                _currentValues = StartValues;
                _startTime = DateTime.Now;
                // Ticks are marshalled onto _dispatcher, so the update and complete events fire on
                // that dispatcher's thread and not on the pool thread that times them.
                _tweenThread = new TweenThread(1000 / FPS, new TweenThreadTickDelegate(TweenThreadTick), _dispatcher);
                FireTweenStartEvent();
            }
        }

        /// <summary>
        /// Only halts further ticks and clears the running flag; it raises no complete event and
        /// leaves CurrentValues at the last delivered step.
        /// </summary>
        public void Stop()
        {
            if (_tweenThread != null)
            {
                _tweenThread.Stop();
                _tweenThread = null;
            }
        }

        #endregion

        #region Private functions

        private void TweenThreadTick()
        {
            TimeSpan elapsed = DateTime.Now.Subtract(_startTime);
            double[] newValues;

            // The test is strictly greater, so a tick landing exactly on Duration still goes
            // through CalculateValue, whose curves all reach the end value at that point.
            if (elapsed > Duration)
            {
                // Snapping to EndValues avoids overshoot once elapsed time runs past Duration;
                // listeners receive this same array instance.
                newValues = EndValues;
                if (_tweenThread != null)
                {
                    _tweenThread.Stop();
                    _tweenThread = null;
                }
            }
            else
            {
                newValues = new double[StartValues.Length];
                for (int i = 0; i < newValues.Length; i++)
                {
                    // Each element eases independently on the same curve. Example: Linear, start
                    // 0, end 100, Duration 1000 ms and elapsed 250 ms give 25.
                    newValues[i] = CalculateValue(TweenType, elapsed.TotalMilliseconds, Duration.TotalMilliseconds, StartValues[i], EndValues[i] - StartValues[i]);
                }
            }

            // The old values are captured before the swap so the event carries both the previous
            // step and the new one.
            double[] oldValues = _currentValues;
            _currentValues = newValues;

            FireTweenUpdateEvent(_currentValues, oldValues);

            // Completion is detected by the thread reference being null, which the end branch
            // above sets.
            if (_tweenThread == null)
            {
                FireTweenCompleteEvent();
            }
        }

        private void FireTweenUpdateEvent(double[] newValues, double[] oldValues)
        {
            if (TweenUpdateEvent != null)
            {
                TweenUpdateEvent(this, new TweenEventArgs(newValues, oldValues));
            }
        }

        private void FireTweenStartEvent()
        {
            if (TweenStartEvent != null)
            {
                TweenStartEvent(this, new EventArgs());
            }
        }

        private void FireTweenCompleteEvent()
        {
            if (TweenCompleteEvent != null)
            {
                TweenCompleteEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Calculates the new returnvalue relative to the elapsed time and the TweenType.
        /// </summary>
        /// <param name="tweenType">What kind of easing equation to use.</param>
        /// <param name="elapsedTime">The time elapsed since the start of the tween.</param>
        /// <param name="totalTime">The total duration of the changes.</param>
        /// <param name="startValue">Where the currentValue hase to start from.</param>
        /// <param name="valueSpan">The difference between startValue and endValue.</param>
        private static double CalculateValue(TweenType tweenType, double elapsedTime, double totalTime, double startValue, double valueSpan)
        {
            // Every curve takes elapsedTime in ms since the start, scales it by totalTime, and
            // returns startValue at 0 and startValue + valueSpan at totalTime; the compound
            // assignments change only the local copy of elapsedTime.
            switch (tweenType)
            {
                case TweenType.Linear:
                    return valueSpan * elapsedTime / totalTime + startValue;

                case TweenType.EaseInQuad:
                    // Example with span 100 at half time: t becomes 0.5, giving 25.
                    return valueSpan * (elapsedTime /= totalTime) * elapsedTime + startValue;

                case TweenType.EaseOutQuad:
                    // Same half-time example: -100 * 0.5 * (0.5 - 2) = 75, fast at first and slow
                    // near the end.
                    return -valueSpan * (elapsedTime /= totalTime) * (elapsedTime - 2) + startValue;

                case TweenType.EaseInOutQuad:
                    // elapsedTime is rescaled to 0..2 so each half uses its own quadratic; at 250
                    // of 1000 ms, t is 0.5 and a span of 100 gives 12.5.
                    if ((elapsedTime /= totalTime / 2) < 1) return valueSpan / 2 * elapsedTime * elapsedTime + startValue;
                    // The second half shifts t back by one; at 750 of 1000 ms, t is 0.5 after the
                    // decrement and the result is 87.5.
                    return -valueSpan / 2 * ((--elapsedTime) * (elapsedTime - 2) - 1) + startValue;

                case TweenType.EaseInCubic:
                    return valueSpan * (elapsedTime /= totalTime) * elapsedTime * elapsedTime + startValue;

                case TweenType.EaseOutCubic:
                    return valueSpan * ((elapsedTime = elapsedTime / totalTime - 1) * elapsedTime * elapsedTime + 1) + startValue;

                case TweenType.EaseInOutCubic:
                    if ((elapsedTime /= totalTime / 2) < 1) return valueSpan / 2 * elapsedTime * elapsedTime * elapsedTime + startValue;
                    return valueSpan / 2 * ((elapsedTime -= 2) * elapsedTime * elapsedTime + 2) + startValue;

                case TweenType.EaseInQuart:
                    return valueSpan * (elapsedTime /= totalTime) * elapsedTime * elapsedTime * elapsedTime + startValue;

                case TweenType.EaseInExpo:
                    // The special case returns startValue exactly at zero, since the formula alone
                    // would give 2^-10 of the span there.
                    return (elapsedTime == 0) ? startValue : valueSpan * Math.Pow(2, 10 * (elapsedTime / totalTime - 1)) + startValue;

                case TweenType.EaseOutExpo:
                    // Mirrors that at the end: the formula alone stops 2^-10 of the span short, so
                    // an exact totalTime returns the end value.
                    return (elapsedTime == totalTime) ? startValue + valueSpan : valueSpan * (-Math.Pow(2, -10 * elapsedTime / totalTime) + 1) + startValue;

                case TweenType.TWEEN_SINUSOIDALINOUT:
                    // Half a cosine period: 0 at the start, span/2 at half time and the full span
                    // at the end.
                    return -valueSpan / 2 * (Math.Cos(Math.PI * elapsedTime / totalTime) - 1) + startValue;

                // Unlisted types fall back to the linear formula.
                default:
                    return valueSpan * elapsedTime / totalTime + startValue;
            }
        }

        #endregion
    }
}
