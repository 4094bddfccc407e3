using System;
using JetBrains.Annotations;

namespace VideoOS.Platform.Client.Hid
{
    /// <summary>
    /// Hid Axis is used for continuous movement input, like a joystick. Value can range from -1 to +1. 
    /// </summary>
    [PublicAPI]
    public sealed class HidAxisInput : HidInput
    {
        /// <summary>
        /// Values closer than this are treated as unchanged, so tiny jitter from a device never
        /// raises an event.
        /// </summary>
        private const double _TOLERANCE = 0.00001;

        /// <summary>
        /// Action Id: Pan
        /// </summary>
        [PublicAPI]
        public static readonly Guid ActionPan = new Guid("5F349168-B931-4cba-8EC4-A568CEC7A104");

        /// <summary>
        /// Action Id: Tilt
        /// </summary>
        [PublicAPI]
        public static readonly Guid ActionTilt = new Guid("44991F59-9E4B-4a74-B20A-BF4A8C4ACE87");

        /// <summary>
        /// Action Id: Zoom
        /// </summary>
        [PublicAPI]
        public static readonly Guid ActionZoom = new Guid("D38C50E9-0DE2-47fc-99EC-F81A8A2B3C3A");

        /// <summary>
        /// Action Id: Scrub
        /// </summary>
        [PublicAPI]
        public static readonly Guid ActionScrub = new Guid("BD858F24-C6EB-4263-BCF3-8B163B3E7381");

        /// <summary>
        /// Creates an axis input with default action "None".
        /// </summary>
        /// <param name="id">Unique ID for the input. Needs to be consistent through versions.</param>
        /// <param name="name">User friendly name for the input.</param>
        /// <param name="defaultActionId">Default action Id.</param>
        /// <param name="defaultInvert">Default invert.</param>
        /// <param name="defaultAbsolute">Default absolute.</param>
        public HidAxisInput(Guid id, string name, Guid defaultActionId = new Guid(), bool defaultInvert = false, bool defaultAbsolute = false) : base(id, name, defaultActionId == new Guid() ? ActionNoAction : defaultActionId)
        {
            // Only this constructor stores the invert and absolute defaults; the other
            // constructors leave both false.
            _defaultInvert = defaultInvert;
            _defaultAbsolute = defaultAbsolute;
        }

        /// <summary>
        /// Creates an axis input with given default action and without axis modifiers.
        /// </summary>
        /// <param name="id">Unique ID for the input. Needs to be consistent through versions.</param>
        /// <param name="name">User friendly name for the input.</param>
        /// <param name="defaultActionId">Default action Id.</param>
        public HidAxisInput(Guid id, string name, Guid defaultActionId) : base(id, name, defaultActionId)
        {
        }

        /// <summary>
        /// Creates an axis input with default action "None".
        /// </summary>
        /// <param name="id">Unique ID for the input. Needs to be consistent through versions.</param>
        /// <param name="name">User friendly name for the input.</param>
        public HidAxisInput(Guid id, string name) : this(id, name, ActionNoAction)
        {
        }

        /// <summary>
        /// Gets or sets the value of the axis, from -1 to +1.
        /// </summary>
        public double Value
        {
            get => _value;
            set
            {
                // The no-change check runs before the range check, so setting an out-of-range
                // value that is within tolerance of the current value returns silently instead of
                // throwing.
                if (Math.Abs(_value - value) < _TOLERANCE)
                {
                    return;
                }

                // ReSharper disable once CompareOfFloatsByEqualityOperator
                if (value < -1 || value > 1)
                {
                    // Both ends are inclusive: -1.0 and 1.0 are accepted, anything beyond throws
                    // and leaves the stored value untouched.
                    throw new ArgumentDRARIVELException("Argument is out of range: [-1.0 .. 1.0].");
                }

                // The field is updated before the event fires, so handlers reading Value see the
                // new value.
                _value = value;
                FireValueChangedEvent(new HidAxisValueChangedEventArgs(this, value));
            }
        }

        /// <summary>
        /// Starts at 0, so a first set within tolerance of 0 raises no event.
        /// </summary>
        private double _value;

        private bool _defaultInvert;
        /// <summary>
        /// Gets value indicating the default invert setting.
        /// </summary>
        [PublicAPI]
        public bool DefaultInvert => _defaultInvert;

        private bool _defaultAbsolute;
        /// <summary>
        /// Gets value indicating the default absolute setting.
        /// </summary>
        [PublicAPI]
        public bool DefaultAbsolute => _defaultAbsolute;
    }
}
