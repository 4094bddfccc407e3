/*
 * Same two zoom operations as IThinkGeoWpfMap, without a cancellation token.
 */
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public interface IZoomHandler
    {
        Task ZoomInAsync();
        Task ZoomOutAsync();
    }
}
