/*
 * Carries a camera's pan, tilt and zoom as read back from the device.
 */
namespace VideoOS.GatewayService.Command.Data
{
    public class PtzAbsolutePositionResponse : Response
    {
        public double Pan { get; set; }
        public double Tilt { get; set; }
        public double Zoom { get; set; }
    }
}
