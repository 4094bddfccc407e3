using VideoOS.Platform.Search.FilterValues;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    /// <summary>
    /// Per filter type, creates the camera list items for the region filter widget and decides
    /// whether each one is enabled and whether it has a region.
    /// </summary>
    internal interface ICameraListItemHelper<TRegionSelection, in TFilterValue>
        where TRegionSelection : IRegionSelection
        where TFilterValue : FilterValueBase
    {
        /// <summary>
        /// Creates a new instance of an object that implements <see cref="ICameraListItem{TRegionSelection}"/>.
        /// </summary>
        /// <param name="item">The <see cref="Item"/> for the camera to represent.</param>
        /// <param name="filterValue">The <see cref="FilterValueBase"/> instance.</param>
        /// <param name="enabled">A value specifying whether to enable the new camera list item.</param>
        ICameraListItem<TRegionSelection> CreateCameraListItem(Item item, TFilterValue filterValue, bool enabled);

        /// <summary>
        /// Checks whether the specified <see cref="FilterValueBase"/> instance has a region selection for camera.
        /// </summary>
        /// <param name="filterValue">The <see cref="FilterValueBase"/> instance.</param>
        /// <param name="camera">Camera list item.</param>
        bool FilterValueHasRegionSelectionForCamera(TFilterValue filterValue, ICameraListItem<TRegionSelection> camera);

        /// <summary>
        /// Checks whether camera list item is allowed select region.
        /// </summary>
        /// <param name="camera">Camera item.</param>
        bool ShouldCameraListItemBeEnabledForCamera(Item camera);

        /// <summary>
        /// Checks whether more regions can be added.
        /// </summary>
        /// <param name="allCameras">All cameras.</param>
        /// <param name="selectedCamera">Camera list item for the selected camera.</param>
        bool CanMoreRegionsBeAdded(IEnumerable<ICameraListItem<TRegionSelection>> allCameras, ICameraListItem<TRegionSelection> selectedCamera);
    }
}
