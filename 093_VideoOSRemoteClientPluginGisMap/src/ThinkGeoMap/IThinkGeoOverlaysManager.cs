/*
 * Describes the coordinator that links overlays to the map control and host controller: it exposes
 * the buildings controller and selection helper, receives rendering-progress and status updates,
 * and looks up overlays by map item or by overlay type.
 */
using System;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public interface IThinkGeoOverlaysManager
    {
        [NotNull] IThinkGeoMapControl MapControl { get; }

        [NotNull] IThinkGeoController HostController { get; }

        [NotNull] IMapBuildingsController BuildingsController { get; }

        void RenderingInProgress(bool inProgress);

        void UpdateStatus();

        /// <summary>
        /// Takes a Guid and returns an object, matching the Guid-keyed objects passed to
        /// IThinkGeoMapControl.AddPreRenderedOverlay.
        /// </summary>
        object TryGetAndRemovePrerenderedOverlay(Guid id);

        void UpdateClusterSelections();

        [NotNull] ISelectionHelper SelectionHelper { get; }

        [CanBeNull]
        IItemsMapLayerOverlay GetOverlayFor([CanBeNull] IPointMapItem mapItem);

        [CanBeNull]
        TOverlay GetOverlay<TOverlay>() where TOverlay : Overlay;
    }
}
