/*
 * Tells input connection quality from output, with values 0 and 1.
 */
namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public enum ConnectionQualityType
    {
        Input = 0,
        Output = 1
    }
}
