using System;

namespace VideoOS.UI.Common.WPF.Tween
{
    /// <summary>
    /// The value a <see cref="BidirectionalTween"/> has reached.
    /// </summary>
    public class SingleTweenEventArgs : EventArgs
    {
        public double NewValue { get; }

        public SingleTweenEventArgs(double newValue)
        {
            NewValue = newValue;
        }
    }
}
