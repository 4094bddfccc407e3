/*
 * Exposes an overlay's canvas opacity, its minimum scale and the map extent manager it uses.
 */
using VideoOS.RemoteClient.Plugin.GisMap.Settings;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    internal interface ILimitedScaleOverlay
    {
        double CanvasOpacity { get; set; }
        double MinimumScale { get; }
        IMapExtentManager MapExtentManager { get; }
    }
}
