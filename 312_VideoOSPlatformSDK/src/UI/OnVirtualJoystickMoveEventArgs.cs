/*
 * Event data for a virtual joystick move: X and Y as doubles, plus a Running flag.
 */
namespace VideoOS.Platform.SDK.UI
{
    internal class OnVirtualJoystickMoveEventArgs : System.EventArgs
    {
        public double XCoordinate { get; set; }
        public double YCoordinate { get; set; }
        public bool Running { get; set; }
    }
}
