/*
 * Plain settable property bags carry pan-tilt-zoom values between callers and a driver, and none
 * of them validates or converts anything. Rectangle and center data pair positions with a
 * reference width and height, and move-start keeps a speed per axis where move-absolute has one
 * shared Speed.
 */
namespace VideoOS.Platform.DriverFramework.Data.Ptz
{
    public sealed class PtzRectangleData
    {
        public double RefWidth { get; set; }
        public double RefHeight { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Right { get; set; }
    }

    public sealed class PtzGetAbsoluteData
    {
        public double Pan { get; set; }
        public double Tilt { get; set; }
        public double Zoom { get; set; }
    }

    public sealed class PtzMoveStartData
    {
        public double Pan { get; set; }
        public double Tilt { get; set; }
        public double Zoom { get; set; }
        public double PanSpeed { get; set; }
        public double TiltSpeed { get; set; }
        public double ZoomSpeed { get; set; }
    }

    public sealed class PtzMoveAbsoluteData
    {
        public double Pan { get; set; }
        public double Tilt { get; set; }
        public double Zoom { get; set; }
        public double Speed { get; set; }

        /// <summary>
        /// Has no meaning on current drivers.
        /// </summary>
        public bool AllowRepeats { get; set; }
    }

    public sealed class PtzCenterData
    {
        /// <summary>
        /// Nothing here checks that CenterX and CenterY fall inside RefWidth and RefHeight; any
        /// bounds rule belongs to whoever reads them.
        /// </summary>
        public double RefWidth { get; set; }
        public double RefHeight { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public double Zoom { get; set; }
    }
}
