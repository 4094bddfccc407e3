/*
 * Implements ICommunicationFacade with a fixed set of six clients chosen at construction. Any
 * client parameter left null is replaced by the matching default test client, so a test can inject
 * only the client it cares about. Every Get method ignores the server id and returns the same
 * instance on each call, so all servers share one client and any state it keeps.
 */
using System.Diagnostics.CodeAnalysis;

using VideoOS.GisMapCommunication.Building;
using VideoOS.GisMapCommunication.Item;
using VideoOS.GisMapCommunication.Layer;
using VideoOS.GisMapCommunication.Map;
using VideoOS.GisMapCommunication.Drarivel;
using VideoOS.GisMapCommunication.Repository;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test
{
    [ExcludeFromCodeCoverage]
    public class CommunicationTestFacade : ICommunicationFacade
    {
        private readonly IMapClient _mapsDataTestClient;
        private readonly ILayerClient _layersDataTestClient;
        private readonly IItemClient _itemsDataTestClient;
        private readonly IRepositoryClient _repositoriesDataTestClient;
        private readonly IBuildingClient _buildingDataTestClient;
        private readonly IDrarivelClient _drarivelDataTestClient;


        /// <summary>
        /// All parameters are optional; passing none builds a facade made entirely of default test
        /// clients.
        /// </summary>
        public CommunicationTestFacade(IMapClient mapClient = null, ILayerClient layerClient = null,
                                        IItemClient itemClient = null, IRepositoryClient repositoryClient = null,
                                        IBuildingClient buildingClient = null, IDrarivelClient drarivelClient = null)
        {
            _mapsDataTestClient = mapClient ?? new MapsDataTestClient();
            _layersDataTestClient = layerClient ?? new LayersDataTestClient();
            _itemsDataTestClient = itemClient ?? new ItemsDataTestClient();
            _repositoriesDataTestClient = repositoryClient ?? new RepositoriesDataTestClient();
            _buildingDataTestClient = buildingClient ?? new BuildingsDataTestClient();
            _drarivelDataTestClient = drarivelClient ?? new DrarivelDataTestClient();
        }
        /// <summary>
        /// The held clients are not disposed here.
        /// </summary>
        public void Dispose() { /* not in use */ }

        /// <summary>
        /// The serverId is ignored, so every server maps to this one client.
        /// </summary>
        public IMapClient GetMapClient(ServerId serverId) => _mapsDataTestClient;

        public ILayerClient GetLayerClient(ServerId serverId) => _layersDataTestClient;

        public IItemClient GetItemClient(ServerId serverId) => _itemsDataTestClient;

        public IRepositoryClient GetRepositoryClient(ServerId serverId) => _repositoriesDataTestClient;

        public IBuildingClient GetBuildingClient(ServerId serverId) => _buildingDataTestClient;

        public IDrarivelClient GetDrarivelClient(ServerId serverId) => _drarivelDataTestClient;
    }
}
