using System;
using JetBrains.Annotations;

namespace VideoOS.Platform.Client.Hid
{
    /// <summary>
    /// Hid Slider is used for continuous movement when the value is set. No events are generated when value it set.
    /// The slider value can range from 0 to +1.
    /// </summary>
    [PublicAPI]
    public sealed class HidSliderInput : HidInput
    {
        /// <summary>
        /// Values closer than this are treated as unchanged and raise no event.
        /// </summary>
        private const double _TOLERANCE = 0.00001;

        /// <summary>
        /// Action Id: Zoom
        /// </summary>
        [PublicAPI]
        public static readonly Guid ActionZoom = new Guid("D38C50E9-0DE2-47fc-99EC-F81A8A2B3C3A");

        /// <summary>
        /// Creates an axis input with given default action and without slider modifiers.
        /// </summary>
        /// <param name="id">Unique ID for the input. Needs to be consistent through versions.</param>
        /// <param name="name">User friendly name for the input.</param>
        /// <param name="defaultActionId">Default action Id.</param>
        public HidSliderInput(Guid id, string name, Guid defaultActionId) : base(id, name, defaultActionId)
        {
        }

        /// <summary>
        /// Creates an axis input with default action "None".
        /// </summary>
        /// <param name="id">Unique ID for the input. Needs to be consistent through versions.</param>
        /// <param name="name">User friendly name for the input.</param>
        public HidSliderInput(Guid id, string name) : this(id, name, ActionNoAction)
        {
        }

        /// <summary>
        /// Gets or sets the value of the slider, from 0 to +1.
        /// </summary>
        public double Value
        {
            get => _value;
            set
            {
                // Checked before the range test, so an out-of-range value within tolerance of the
                // current value is ignored rather than rejected.
                if (Math.Abs(_value - value) < _TOLERANCE)
                {
                    return;
                }

                // ReSharper disable once CompareOfFloatsByEqualityOperator
                if (value < 0 || value > 1)
                {
                    // Both ends are inclusive: 0.0 and 1.0 are accepted.
                    throw new ArgumentDRARIVELException("Argument is out of range: [0.0 .. 1.0].");
                }

                // Stored before firing so handlers see the new value through Value.
                _value = value;
                FireValueChangedEvent(new HidSliderValueChangedEventArgs(this, value));
            }
        }

        /// <summary>
        /// Starts at 0, the bottom of the allowed range.
        /// </summary>
        private double _value;
    }
}
