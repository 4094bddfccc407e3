using System;
using VideoOS.Platform;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    /// <summary>
    /// Represents an item in the Cameras list that is displayed in the filter widget for object search filters.
    /// </summary>
    internal interface ICameraListItem<out TRegionSelection>
        where TRegionSelection : IRegionSelection

    {
        /// <summary>
        /// Gets the camera id.
        /// </summary>
        Guid CameraId { get; }

        /// <summary>
        /// Gets the camera name.
        /// </summary>
        string CameraName { get; }

        /// <summary>
        /// Gets item for the camera.
        /// </summary>
        Item Item { get; }

        /// <summary>
        /// Gets the region selection for the camera (if any).
        /// </summary>
        TRegionSelection RegionSelection { get; }
    }
}
