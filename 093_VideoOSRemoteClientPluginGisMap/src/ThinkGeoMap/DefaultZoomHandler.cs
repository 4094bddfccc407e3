using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    /// <summary>
    /// Defines a default zoom handler which will do the standard zoom of the map.
    /// </summary>
    internal class DefaultZoomHandler : IZoomHandler
    {
        /// <inheritdoc />
        public IThinkGeoWpfMap Map { get; set; }

        /// <inheritdoc />
        public async Task ZoomInAsync()
        {
            // Without a map this completes at once without zooming. The zoom cannot be cancelled.
            await (this.Map?.ZoomInAsync(System.Threading.CancellationToken.None) ?? Task.CompletedTask);
        }

        /// <inheritdoc />
        public async Task ZoomOutAsync()
        {
            await (this.Map?.ZoomOutAsync(System.Threading.CancellationToken.None) ?? Task.CompletedTask);
        }
    }
}
