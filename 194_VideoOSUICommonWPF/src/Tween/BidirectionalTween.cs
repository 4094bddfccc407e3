using System;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.Tween
{
    /// <summary>
    /// Tweens one value forward (from StartValue to EndValue) or backward, from the value it stands at:
    /// a turn while a tween runs stops it and goes on at the constant rate of change of a full run.
    /// </summary>
    public class BidirectionalTween
    {
        private readonly Dispatcher _dispatcher;
        private readonly TimeSpan _duration;
        private readonly int _fps;
        private readonly TweenType _tweenType;
        private Tween _tween;

        public event EventHandler<SingleTweenEventArgs> TweenUpdated;
        public event EventHandler TweenCompleted;

        public double StartValue { get; set; }
        public double EndValue { get; set; }

        public BidirectionalTween(Dispatcher dispatcher, double startValue, double endValue, TimeSpan duration, int fps, TweenType tweenType)
        {
            _dispatcher = dispatcher;
            StartValue = startValue;
            EndValue = endValue;
            _duration = duration;
            _fps = fps;
            _tweenType = tweenType;
        }

        public void StartForward(double currentValue)
        {
            Start(StartValue, EndValue, currentValue);
        }

        public void StartBackward(double currentValue)
        {
            Start(EndValue, StartValue, currentValue);
        }

        private void Start(double from, double to, double currentValue)
        {
            _tween?.Stop();
            var tween = new Tween(_dispatcher, from, to, currentValue, _duration, _fps, _tweenType);
            // A tick of a stopped tween that was already queued reports nothing.
            tween.TweenUpdateEvent += (sender, e) => { if (_tween == tween) TweenUpdated?.Invoke(this, new SingleTweenEventArgs(e.NewValues[0])); };
            tween.TweenCompleteEvent += (sender, e) => { if (_tween == tween) TweenCompleted?.Invoke(this, EventArgs.Empty); };
            _tween = tween;
            tween.Start();
        }
    }
}
