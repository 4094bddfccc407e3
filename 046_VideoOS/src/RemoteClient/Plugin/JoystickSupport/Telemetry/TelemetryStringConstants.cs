/*
 * Defines fixed telemetry text strings as constants, such as the keyboard joystick connection
 * message.
 */
namespace VideoOS.RemoteClient.Plugin.JoystickSupport.Telemetry
{
    internal static class TelemetryStringConstants
    {
        public const string KeyboardJoystickConnected = "Keyboard Joystick connected";
        public const string Name = "Name";
    }
}
