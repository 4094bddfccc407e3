using System;
using VideoOS.RemoteClient.GisMapData.Repositories;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A layer drawn from a file repository (an image, a shape file or a CAD drawing) that it creates.
    /// </summary>
    public interface IRepositoryDependent
    {
        /// <summary>
        /// The id of the layer's files in the map repository (the Smart Map keeps their tile cache under it).
        /// </summary>
        Guid RepositoryId { get; }

        Repository CreateRepository();
    }
}
