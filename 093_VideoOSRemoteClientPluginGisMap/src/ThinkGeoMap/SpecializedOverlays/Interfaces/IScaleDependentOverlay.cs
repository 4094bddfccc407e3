/*
 * Exposes the scale bounds, maximum and minimum, of an overlay.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    internal interface IScaleDependentOverlay
    {
        double MaximumScale { get; }
        double MinimumScale { get; }
    }
}
