using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// A rectangle of the picture (in a reference size) to center on and zoom to.
    /// </summary>
    [DataContract]
    public class PtzRectangleData
    {
        [DataMember] public double Left { get; set; }
        [DataMember] public double Top { get; set; }
        [DataMember] public double Right { get; set; }
        [DataMember] public double Bottom { get; set; }
        [DataMember] public double RefWidth { get; set; }
        [DataMember] public double RefHeight { get; set; }
    }

    /// <summary>
    /// A point of the picture (in a reference size) to center on, with a zoom.
    /// </summary>
    [DataContract]
    public class PtzCenterData
    {
        [DataMember] public double CenterX { get; set; }
        [DataMember] public double CenterY { get; set; }
        [DataMember] public double RefWidth { get; set; }
        [DataMember] public double RefHeight { get; set; }
        [DataMember] public double Zoom { get; set; }
    }

    /// <summary>
    /// The absolute pan, tilt and zoom position of a camera.
    /// </summary>
    [DataContract]
    public class PtzGetAbsoluteData
    {
        [DataMember] public double Pan { get; set; }
        [DataMember] public double Tilt { get; set; }
        [DataMember] public double Zoom { get; set; }
    }

    /// <summary>
    /// An absolute move of a camera.
    /// </summary>
    [DataContract]
    public class PtzMoveAbsoluteData
    {
        [DataMember] public double Pan { get; set; }
        [DataMember] public double Tilt { get; set; }
        [DataMember] public double Zoom { get; set; }
        [DataMember] public double Speed { get; set; }
        [DataMember] public bool AllowRepeats { get; set; }
    }

    /// <summary>
    /// A continuous move of a camera, by direction and speed of each axis.
    /// </summary>
    [DataContract]
    public class PtzMoveStartData
    {
        [DataMember] public double Pan { get; set; }
        [DataMember] public double PanSpeed { get; set; }
        [DataMember] public double Tilt { get; set; }
        [DataMember] public double TiltSpeed { get; set; }
        [DataMember] public double Zoom { get; set; }
        [DataMember] public double ZoomSpeed { get; set; }
    }
}
