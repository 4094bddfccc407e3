/*
 * Lens control commands as string constants, each value equal to its name, of the same type as the
 * command parameter of PtzManager.LensCommand.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public static class LensCommandType
    {
        public const string BrightnessDown = "BrightnessDown";
        public const string BrightnessReset = "BrightnessReset";
        public const string BrightnessUp = "BrightnessUp";
        /// <summary>
        /// Focus is the only group with Auto, Start and Stop variants. The brightness, gain, iris
        /// and shutter groups each have just Down, Reset and Up.
        /// </summary>
        public const string FocusAuto = "FocusAuto";
        public const string FocusDown = "FocusDown";
        public const string FocusDownStart = "FocusDownStart";
        public const string FocusStop = "FocusStop";
        public const string FocusUp = "FocusUp";
        public const string FocusUpStart = "FocusUpStart";
        public const string GainDown = "GainDown";
        public const string GainReset = "GainReset";
        public const string GainUp = "GainUp";
        public const string IrisDown = "IrisDown";
        public const string IrisReset = "IrisReset";
        public const string IrisUp = "IrisUp";
        public const string ShutterDown = "ShutterDown";
        public const string ShutterReset = "ShutterReset";
        public const string ShutterUp = "ShutterUp";
    }
}
