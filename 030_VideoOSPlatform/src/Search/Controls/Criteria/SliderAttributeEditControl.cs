using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Search.AttributeValues;

namespace VideoOS.Platform.Search.Controls.Criteria
{
    /// <summary>
    /// A slider criteria edit control.
    /// </summary>
    public partial class SliderAttributeEditControl : SearchAttributeEditControl
    {
        /// <summary>
        /// Set while AttributeValue is assigned in code, so that the assignment does not report a
        /// change back to the search.
        /// </summary>
        private bool _suppressValueChanges;
        /// <summary>
        /// True while the thumb is dragged; the drag is reported once, when it completes, instead
        /// of on every move.
        /// </summary>
        private bool _isDragging;

        /// <summary>
        /// Gets or sets the current value of the criteria property which this control represents.
        /// </summary>
        public override SearchAttributeValue AttributeValue
        {
            get { return new DoubleAttributeValue {Value = _slider.Value}; }
            set
            {
                _suppressValueChanges = true;
                // A null value or any other value type resets the slider to Minimum.
                _slider.Value = (value as DoubleAttributeValue)?.Value ?? Minimum;
                // The flag is not cleared if the assignment throws, which would leave later
                // changes unreported.
                _suppressValueChanges = false;
            }
        }

        /// <summary>
        /// Gets the minimum value that this slider will allow.
        /// </summary>
        public double Minimum
        {
            get { return _slider.Minimum; }
            set { _slider.Minimum = value; }
        }

        /// <summary>
        /// Gets the maximum value that this slider will allow.
        /// </summary>
        public double Maximum
        {
            get { return _slider.Maximum; }
            set { _slider.Maximum = value; }
        }

        /// <summary>
        /// Gets the difference between one slider position and the next.
        /// </summary>
        public double StepSize
        {
            // StepSize maps to TickFrequency, which spaces the ticks; the value only snaps to them
            // if the slider has IsSnapToTickEnabled set.
            get { return _slider.TickFrequency; }
            set { _slider.TickFrequency = value; }
        }

        /// <summary>
        /// Gets or sets the value of the small change with which Slider increases or decreases Value.
        /// </summary>
        public double SmallChange
        {
            get { return _slider.SmallChange; }
            set { _slider.SmallChange = value; }
        }

        /// <summary>
        /// Gets or sets the value of the large change with which Slider increases or decreases Value.
        /// </summary>
        public double LargeChange
        {
            get { return _slider.LargeChange; }
            set { _slider.LargeChange = value; }
        }

        /// <summary>
        /// Creates an instance of the SliderAttributeEditControl class.
        /// </summary>
        public SliderAttributeEditControl()
        {
            InitializeComponent();
        }

        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Changes from a drag or from the AttributeValue setter are not reported here.
            if (!_suppressValueChanges && !_isDragging)
            {
                FireChangedEvent();
            }
        }

        private void OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _isDragging = true;
        }

        private void OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            _isDragging = false;
            // One change event for the whole drag, carrying the final value.
            FireChangedEvent();
        }
    }
}
