/*
 * Describes a disposable overlay tied to one map layer: it is identified by OverlayId, initialized
 * asynchronously against a host overlays manager, told when its layer changes, and reports
 * visibility and rendering state and refreshes on request.
 */
using System;
using System.Threading.Tasks;

using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;

using OverlayRefreshType = ThinkGeo.Core.OverlayRefreshType;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    public interface IMapLayerOverlay : IDisposable
    {
        Guid OverlayId { get; }        

        IThinkGeoOverlaysManager Host { get; }

        Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer);

        bool IsVisible { get; set; }

        Task OnMapLayerUpdatedAsync(string changedProperty);

        /// <summary>
        /// Notifies that the overlay supports and uses DrawnEvent.
        /// </summary>
        bool IsSupported_DrawnEvent { get; }

        bool IsRendered { get; }

        Task RequestRefreshAsync();
    }
}
