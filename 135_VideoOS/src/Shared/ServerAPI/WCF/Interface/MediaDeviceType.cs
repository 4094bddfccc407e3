/*
 * Device kinds passed as arrays to the bookmark searches, with explicit int values.
 */
namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    public enum MediaDeviceType : int
    {
        Camera = 0,
        Microphone = 1,
        Speaker = 2,
    }
}
