using VideoOS.RemoteClient.GisMapData.Repositories;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A layer drawn from a file repository (an image, a shape file or a CAD drawing) that it creates.
    /// </summary>
    public interface IRepositoryDependent
    {
        Repository CreateRepository();
    }
}
