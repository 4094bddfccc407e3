/*
 * Describes the map control the plugin works against: it raises readiness and initialization
 * events plus request events for adding links, layers, locations, buildings and Drarivel items and
 * for context menus, exposes the extent and overlays managers, and accepts refresh, freeze, focus
 * and close calls. BuildingOverlay and ItemsOverlay may be null, while OverlaysManager is declared
 * non-null.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using ThinkGeo.Core;

using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public interface IThinkGeoMapControl
    {
        event EventHandler<EventArgs> MapReadyChanged; 
        event EventHandler<EventArgs> MapInitialized;

        event EventHandler<AddLinkRequestEventArgs> AddLinkRequested;
        event EventHandler<AddLayerRequestEventArgs> AddLayerRequested;
        event EventHandler<AddLocationRequestEventArgs> AddLocationRequested;
        event EventHandler<ContextMenuRequestEventArgs> ContextMenuRequested;
        event EventHandler<AddDrarivelItemRequestEventArgs> AddDrarivelItemRequested;
        event EventHandler<AddBuildingRequestEventArgs> AddBuildingRequested;
        IThinkGeoMapExtentManager MapExtentManager { get; }

        [CanBeNull] BuildingOverlay BuildingOverlay { get; }

        [CanBeNull] IClusteringOverlay ItemsOverlay { get; }

        [NotNull] IThinkGeoOverlaysManager OverlaysManager { get; }

        bool IsMapContentHitTestVisible { get; set; }

        void OnAllOverlaysRendered();

        void OnOverlayRendering(bool inProgress);

        bool Focus();
        
        Task RefreshAsync();

        object FindResource(object resourceKey);

        void OnMarkerMouseMove(Point newPositionOnScreen);

        /// <summary>
        /// Both flags default to true, so a bare call passes doFreeze and doRefreshOnUnfreeze as
        /// true; the result is an int.
        /// </summary>
        Task<int> FreezeUIAsync(bool doFreeze = true, bool doRefreshOnUnfreeze = true);

        void FireEndIsBusy();

        void Close();

        /// <summary>
        /// Pre-rendered overlays are keyed by Guid and typed as object;
        /// IThinkGeoOverlaysManager.TryGetAndRemovePrerenderedOverlay takes the same Guid key.
        /// </summary>
        void AddPreRenderedOverlay(Guid id, object overlay);
    }
}
