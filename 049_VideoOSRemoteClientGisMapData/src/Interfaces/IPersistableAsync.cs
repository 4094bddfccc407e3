using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map object whose loading from its datagram is awaited.
    /// </summary>
    public interface IPersistableAsync
    {
        Task<bool> LoadAsync(object datagram, UIContext context);
    }
}
