/*
 * Three error display modes with fixed values; default(CustomErrorMode) is RemoteOnly.
 */
namespace VideoOS.Failover.Service
{
    public enum CustomErrorMode
    {
        RemoteOnly = 0,
        On = 1,
        Off = 2,
    }
}
