/*
 * Builds the request URI for one map tile from zoom, column and row.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    interface ITileServerRequestMaker
    {
        string GetUri(int zoom, int column, int row);

        int ExpectedNumberOfZoomLevels { get; }
    }
}
