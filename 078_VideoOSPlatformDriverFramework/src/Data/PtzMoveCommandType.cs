/*
 * Movement command names as strings equal to their names: eight directions, Home and two zoom
 * steps, eleven constants in all.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public static class PtzMoveCommandType
    {
        public const string Down = "Down";
        public const string DownLeft = "DownLeft";
        public const string DownRight = "DownRight";
        public const string Home = "Home";
        public const string Left = "Left";
        public const string Right = "Right";
        public const string Up = "Up";
        public const string UpLeft = "UpLeft";
        public const string UpRight = "UpRight";
        public const string ZoomIn = "ZoomIn";
        public const string ZoomOut = "ZoomOut";
    }
}
