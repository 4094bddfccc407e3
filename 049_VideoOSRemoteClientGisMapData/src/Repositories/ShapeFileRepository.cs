/*
 * Declares a file-backed repository for shape files that adds nothing to FileRepository except
 * linking the type to ShapeFileRepositoryData through its Datagram attribute.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.Repositories
{
    [Datagram(typeof(ShapeFileRepositoryData))]
    public class ShapeFileRepository : FileRepository
    {
        #region Constructor

        public ShapeFileRepository(MapLayer hostMapLayer)
            : base(hostMapLayer)
        {
        }
        #endregion Constructor
    }
}
