using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Ptz
    /// </summary>
    public interface ISyncPtz
    {
        /// <summary>
        /// Do Ptz. Send commands to the server to control a ptz device
        /// </summary>
        bool DoPtz(PtzParams tPtzParams, System.TimeSpan timeout);

        /// <summary>
        /// Get a list of camera preset names available on a PTZ device.
        /// </summary>
        GetPtzPresetsResponse GetPtzPresets(System.TimeSpan timeout);
    }
}
