/*
 * Hides a limited-scale overlay by setting its canvas opacity to 0 while the map's current scale
 * is below the overlay's minimum scale.
 */
using ThinkGeo.MapSuite.Shapes;
using ThinkGeo.MapSuite.Wpf;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    public static class OverlayExtensions
    {
       internal static bool HideIfScaleNotSupported(this ILimitedScaleOverlay overlay)
        {
            if (overlay.MapExtentManager.CurrentScale < overlay.MinimumScale)
            {
                overlay.CanvasOpacity = 0;
                return false;
            }

            // Only a fully hidden canvas is restored to 1, so any other opacity set elsewhere is
            // left unchanged.
            if (overlay.CanvasOpacity == 0)
            {
                overlay.CanvasOpacity = 1;
            }

            return true;
        }
    }
}
