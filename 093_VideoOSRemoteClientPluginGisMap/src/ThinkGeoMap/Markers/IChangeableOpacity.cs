/*
 * Sets a control's opacity; the levels context menu passes 1.0 or 0.6.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    internal interface IChangeableOpacity
    {
        void SetOpacity(double opacity);
    }
}
