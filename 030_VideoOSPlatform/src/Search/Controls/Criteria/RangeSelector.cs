using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Search.Controls.Criteria
{
    /// <summary>
    /// Data of the <see cref="RangeSelector.RangeChanged"/> event.
    /// </summary>
    public class RangeChangedEventArgs : EventArgs
    {
        public RangeChangedEventArgs(double rangeMin, double rangeMax)
        {
            RangeMin = rangeMin;
            RangeMax = rangeMax;
        }

        public double RangeMin { get; }

        public double RangeMax { get; }
    }

    /// <summary>
    /// Selects a range between <see cref="MinValue"/> and <see cref="MaxValue"/> with two sliders,
    /// one for each end. The lower end never passes the upper end.
    /// </summary>
    public class RangeSelector : UserControl
    {
        private readonly Slider _lower = new Slider();
        private readonly Slider _upper = new Slider();

        /// <summary>
        /// Fired when <see cref="RangeMin"/> or <see cref="RangeMax"/> changes.
        /// </summary>
        public event EventHandler<RangeChangedEventArgs> RangeChanged;

        public RangeSelector()
        {
            var grid = new Grid();
            grid.Children.Add(_lower);
            grid.Children.Add(_upper);
            Content = grid;
            _upper.Maximum = _upper.Value = _lower.Maximum = 100;
            _lower.ValueChanged += (s, e) => OnRangeChanged(_lower, _upper, true);
            _upper.ValueChanged += (s, e) => OnRangeChanged(_upper, _lower, false);
        }

        public double MinValue
        {
            get { return _lower.Minimum; }
            set { _lower.Minimum = value; _upper.Minimum = value; }
        }

        public double MaxValue
        {
            get { return _upper.Maximum; }
            set { _lower.Maximum = value; _upper.Maximum = value; }
        }

        public double RangeMin
        {
            get { return _lower.Value; }
            set { _lower.Value = value; }
        }

        public double RangeMax
        {
            get { return _upper.Value; }
            set { _upper.Value = value; }
        }

        public double TickFrequency
        {
            get { return _lower.TickFrequency; }
            set { _lower.TickFrequency = value; _upper.TickFrequency = value; }
        }

        private void OnRangeChanged(Slider moved, Slider other, bool movedIsLower)
        {
            // The other end is pushed along, so the range never turns inside out.
            if (movedIsLower ? moved.Value > other.Value : moved.Value < other.Value)
            {
                other.Value = moved.Value;
                return;
            }
            RangeChanged?.Invoke(this, new RangeChangedEventArgs(RangeMin, RangeMax));
        }
    }
}
