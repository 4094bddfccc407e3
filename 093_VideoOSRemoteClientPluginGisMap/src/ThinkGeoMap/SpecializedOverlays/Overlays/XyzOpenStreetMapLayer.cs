extern alias VideoOsCommon;
using System.Globalization;
using System.Threading.Tasks;
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    /// <summary>
    /// Implements a tiled layer for the OpenStreetMaps geographic backend.
    /// See https://wiki.openstreetmap.org/wiki/Tile_servers
    /// </summary>
    public class XyzOpenStreetMapLayer : WebRasterXyzTileAsyncLayer
    {
        /// <summary>
        /// Construct a new XyzOpenStreetMapLayer object.
        /// </summary>
        /// <param name="address">The tile server address. Example: http://host/{0}/{1}/{2}.png</param>
        /// <param name="tileSize">The tile size</param>
        public XyzOpenStreetMapLayer(string address, int tileSize) : base(tileSize, GeographyUnit.Meter, MaxExtents.OsmMaps)
        {
            _address = address;
            // Uses the system proxy settings so tile requests follow the machine's network
            // configuration.
            WebProxy = System.Net.WebRequest.DefaultWebProxy;
            DrawingExceptionMode = DrawingExceptionMode.Ignore;
        }

        private string _address;
        /// <summary>
        /// Gets the image uri from url
        /// </summary>
        /// <param name="zoomLevel">The zoom level.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="resolutionFactor">The resolution factor.</param>
        /// <returns></returns>
        protected override Task<string> GetImageUriAsyncCore(int zoomLevel, long x, long y, float resolutionFactor)
        {
            //See https://wiki.openstreetmap.org/wiki/Tile_servers for info about URL
            return Task.FromResult(string.Format(CultureInfo.InvariantCulture, _address, zoomLevel, x, y));
        }
    }
}
