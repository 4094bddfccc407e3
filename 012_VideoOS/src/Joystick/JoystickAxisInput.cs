using System;
using System.Windows.Forms;
using VideoOS.DirectXMW.DirectInputMW;
using VideoOS.Utilities;

namespace VideoOS.Joystick
{
    /// <summary>
    /// Instances of this class represents joystick axis inputs that are ablo to generate continous values with a minimum and maximum value, and a neutral value
    /// </summary>
    public class JoystickAxisInput : JoystickInputBase
    {
        /// <summary>
        /// Defines the different types of axis varitations
        /// </summary>
        public enum AxisTypes
        {
            /// <summary>
            /// X axis type. Applies to Joysticks
            /// </summary>
            X,
            /// <summary>
            /// Y axis type. Applies to Joysticks
            /// </summary>
            Y,
            /// <summary>
            /// Z axis type. Applies to Joysticks and Jog Dials
            /// </summary>
            Z,
            /// <summary>
            /// Rotation X axis type. Applies to Joysticks
            /// </summary>
            RotationX,
            /// <summary>
            /// Rotation Y axis type. Applies to Joysticks
            /// </summary>
            RotationY,
            /// <summary>
            /// Rotation Z axis type. Applies to Joysticks
            /// </summary>
            RotationZ,
            /// <summary>
            /// Slider A axis type. Applies to Joysticks
            /// </summary>
            SliderA,
            /// <summary>
            /// Slider B axis type. Applies to Joysticks
            /// </summary>
            SliderB
        };

        /// <summary>
        /// Defines the actions a consumer can connect for each joystick axis. They are only used for internal purposes in the Joystick library but remains defined for backwards compability
        /// </summary>
        public enum AxisActions
        {
            /// <summary>
            /// The axis has no action connected (Default value)
            /// </summary>
            Unknown,
            /// <summary>
            /// The axis is connected to a pan action
            /// </summary>
            Pan,
            /// <summary>
            /// The axis is connected to a tilt action
            /// </summary>
            Tilt,
            /// <summary>
            /// The axis is connected to a zoom action
            /// </summary>
            Zoom
        };

        /// <summary>
        /// Span of the raw axis reading from the device. Incoming values are rescaled from
        /// 0..HARDWARE_AXIS_RANGE into 0.._range.
        /// </summary>
        internal readonly int HARDWARE_AXIS_RANGE = 1000000;

        internal AxisTypes _axisType;
        internal AxisActions _axisAction;
        protected bool _invert;
        /// <summary>
        /// Defaults give a neutral point of 5000, with a dead zone of 2000 centred on it.
        /// </summary>
        protected int _range = 10000;
        protected int _deadZone = 2000;
        /// <summary>
        /// Zero means every distinct mapped value is reported.
        /// </summary>
        protected int _threshold = 0;
  
        /// <summary>
        /// A new axis starts with no connected action.
        /// </summary>
        internal JoystickAxisInput(JoystickMW joystickDevice, DeviceInput axisInput, string displayName, AxisTypes axisType) : base (joystickDevice, axisInput, displayName)
        {
            lock (ressourceLockObejct)
            {
                _axisType = axisType;
                _axisAction = AxisActions.Unknown;
            }
        }

        /// <summary>
        /// Gets and sets whether to invert or not invert the value of the input. No invert will let the axis range include 0 (or its minimum value) to its maximum value, where the inverted axis will be from its maximum value down to 0 (or its minimum value) in a thread safe manor
        /// </summary>
        public bool Invert
        {
            get
            {
                bool invert;
                lock (ressourceLockObejct)
                {
                    invert = _invert;
                }
                return invert;
            }
            // Only a change of the flag raises an event. The event carries the stored value, which
            // is not remapped here; the new direction applies from the next SetValue.
            set
            {
                bool raiseEvt = false;
                lock (ressourceLockObejct)
                {
                    if (_invert != value)
                    {
                        _invert = value;
                        raiseEvt = true;
                    }
                }

                if (raiseEvt)
                    FireInputValueChangedEvent(new InputValueChangedEventArgs(_inputValue));
            }
        }

        /// <summary>
        /// Gets and sets the range of the axis. The range is defined from 0 (or its minimum value) to its maximum value in a thread safe manor
        /// </summary>
        public int Range
        {
            get
            {
                int range;
                lock (ressourceLockObejct)
                {
                    range = _range;
                }
                return range;
            }
            // Not validated. A range of zero or one collapses the neutral point to zero, and the
            // dead-zone bounds are all computed from this value.
            set
            {
                lock (ressourceLockObejct)
                {
                    _range = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the deadzone of the axis. The deadzone defines the value range around the middle neutral value where values are considered equal to the neutral value in a thread safe manor
        /// </summary>
        public int DeadZone
        {
            get
            {
                int deadzone;
                lock (ressourceLockObejct)
                {
                    deadzone = _deadZone;
                }
                return deadzone;
            }
            // Not validated. The zone is split evenly around the neutral value, so an odd width
            // loses one unit to integer division.
            set
            {
                lock (ressourceLockObejct)
                {
                    _deadZone = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the threshold of the axis. The threshold defines the minimum distance from the actual axis position, before the axis will reconize the new value and return it
        /// </summary>
        public int ThresHold
        {
            get
            {
                int threshold;
                lock (ressourceLockObejct)
                {
                    threshold = _threshold;
                }
                return threshold;
            }
            // A negative value behaves like zero, because the absolute distance is always at least
            // that.
            set
            {
                lock (ressourceLockObejct)
                {
                    _threshold = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the axis type in a thread safe manor
        /// </summary>
        public AxisTypes AxisType
        {
            get
            {
                AxisTypes type;
                lock (ressourceLockObejct)
                {
                    type = _axisType;
                }
                return type;
            }
            set
            {
                lock (ressourceLockObejct)
                {
                    _axisType = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the axis action in a thread safe manor
        /// </summary>
        public AxisActions AxisAction
        {
            get
            {
                AxisActions action;
                lock (ressourceLockObejct)
                {
                    action = _axisAction;
                }
                return action;
            }
            set
            {
                lock (ressourceLockObejct)
                {
                    _axisAction = value;
                }
            }
        }

        /// <summary>
        /// Raw device value becomes range scale, then dead zone, then optional inversion, then
        /// threshold, in that order. The threshold compares against the already inverted value, so
        /// it must stay last.
        /// </summary>
        internal override void SetValue(int newValue)
        {
            Int32 newMappedValue = 0;
            bool raiseEvt = false;
            lock (ressourceLockObejct)
            {
                // With default settings, a raw reading of 500000 maps to 5000 and a reading of
                // 300000 maps to 3000.
                newMappedValue = (int)Utilities.Math.Normalization.NormalizeValue(newValue, 0, _range, 0, HARDWARE_AXIS_RANGE);

                // With range 10000 and dead zone 2000, values strictly between 4000 and 6000 snap
                // to 5000. Exactly 4000 or 6000 fall through to the outer branches, which stretch
                // the remaining span so the output still reaches both ends of the range.
                if (newMappedValue > (_range / 2 - _deadZone / 2) && newMappedValue < (_range / 2 + _deadZone / 2))
                    newMappedValue = _range / 2;
                else if (newMappedValue < (_range / 2))
                    newMappedValue = (int)Utilities.Math.Normalization.NormalizeValue(newMappedValue, 0, _range / 2, 0, _range / 2 - _deadZone / 2);
                else
                    newMappedValue = (int)Utilities.Math.Normalization.NormalizeValue(newMappedValue, _range / 2, _range, _range / 2 + _deadZone / 2, _range);

                // Mirrors around the range: with range 10000, 2000 becomes 8000, and the neutral
                // 5000 stays 5000.
                if (_invert)
                    newMappedValue = _range - newMappedValue;

                // If ThreasHold is not 0, the new value have to be (ThresHold) large away from the current value before we will raise events
                if (System.Math.Abs(Value - newMappedValue) >= _threshold)
                    raiseEvt = true;
            }

            // Passes through the base overload, which still drops the value if it equals the
            // stored one. A threshold of zero therefore does not cause duplicate events. Value
            // re-enters the lock already held, which Monitor allows for the same thread.
            if (raiseEvt)
                base.SetValue(newMappedValue);
        }
    }
}
