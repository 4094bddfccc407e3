using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.RemoteClient.GisMapData.Repositories
{
    /// <summary>
    /// Class used as part of legacy save BSON networking. Not currently used, as
    /// external CAD layers (like all external layers) has been converted to updated JSON networking.
    /// </summary>
    [Datagram(typeof(CADRepositoryData))]
    public class CadRepository : FileRepository
    {
        /// <summary>
        ///     ctor 
        /// </summary>
        /// <param name="hostMapLayer">The map layer hosting the repository</param>
        public CadRepository(MapLayer hostMapLayer) : base(hostMapLayer)
        {
        }
    }
}
