/*
 * Exposes cancellable asynchronous zoom-in and zoom-out steps on the WPF map.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public interface IThinkGeoWpfMap
    {
        Task ZoomInAsync(CancellationToken cancellationToken);
        Task ZoomOutAsync(CancellationToken cancellationToken);
    }
}
