using VideoOS.DirectXMW.DirectInputMW;

namespace VideoOS.Joystick
{
    /// <summary>
    /// Instances of this class represents joystick button inputs
    /// </summary>
    public class JoystickButtonInput : JoystickInputBase
    {
        /// <summary>
        /// The enum defining the constant values for a joystick button input, either pressed down or depressed
        /// </summary>
        public enum ButtonStates
        {
            /// <summary>
            /// Button is pressed down (128)
            /// </summary>
            Activated = 128,
            /// <summary>
            /// Button is not pressed down (0)
            /// </summary>
            Deactivated = 0,
        }

        /// <summary>
        /// Adds no filtering, so the base equality check means events fire only on transitions
        /// between 128 and 0.
        /// </summary>
        internal JoystickButtonInput(JoystickMW joystickDevice, DeviceInput buttonInput, string displayName) : base (joystickDevice, buttonInput, displayName)
        {
        }
    }
}
