using System;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Filter to determine which devices are allowed or not allowed in selection
    /// </summary>
    [Flags]
    public enum DeviceFilters
    {
        /// <summary>
        /// The filters are powers of two, so they combine; Ptz | EdgeStorage is 3.
        /// </summary>
        None = 0,

        Ptz = 1,

        EdgeStorage = 2,

        /// <summary>
        /// Values the admin client add-in (080) names (its view members dialog: enabled cameras
        /// only); this build's own value, which no tree filters on.
        /// </summary>
        Enabled = 4,

        /// <summary>
        /// Values the roles screen of the admin client add-in (080) names (its PTZ tab: cameras that
        /// are not offline; its edge tab: physical devices only); this build's own values, which no
        /// tree filters on.
        /// </summary>
        WithoutOfflineCameras = 8,

        PhysicalDeviceOnly = 16
    }
}
