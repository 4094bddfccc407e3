/*
 * Exposes one read-only integer setting, ViewMaxCameras.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch
{
    public interface ICentralizedSearchSettings
    {
        int ViewMaxCameras { get; }
    }
}
