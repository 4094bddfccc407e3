/*
 * Carries pan, tilt and zoom values, plus a separate speed for each of those three axes.
 */
namespace VideoOS.WebRTC.DataModel.Commands;
public class PtzMoveStart
{
    public double Pan { get; set; }
    public double Tilt { get; set; }
    public double Zoom { get; set; }
    public double PanSpeed { get; set; }
    public double TiltSpeed { get; set; }
    public double ZoomSpeed { get; set; }
}
