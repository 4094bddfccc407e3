/*
 * Hands out per-server clients for maps, layers, items, repositories, buildings and Drarivel, each
 * obtained from its own manager that the facade creates and owns. Every getter except
 * GetBuildingClient passes the receive timeout fixed at construction. GetBuildingClient instead
 * checks the model's server capabilities on each call and returns the no-buildings stub when the
 * Buildings capability is missing. Dispose closes all six managers once.
 */
using System;
using VideoOS.GisMapCommunication.Building;
using VideoOS.GisMapCommunication.Item;
using VideoOS.GisMapCommunication.Layer;
using VideoOS.GisMapCommunication.Map;
using VideoOS.GisMapCommunication.Drarivel;
using VideoOS.GisMapCommunication.Repository;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.GisMapData.Communication
{
    public class CommunicationFacade : ICommunicationFacade
    {
        private readonly MapClientManager _mapManager = new MapClientManager();
        private readonly LayerClientManager _layerManager = new LayerClientManager();
        private readonly ItemClientManager _itemManager = new ItemClientManager();
        private readonly RepositoryClientManager _repositoryManager = new RepositoryClientManager();
        private readonly BuildingClientManager _buildingManager = new BuildingClientManager();
        private readonly DrarivelClientManager _drarivelManager = new DrarivelClientManager();
        /// <summary>
        /// Set once in either constructor. It is passed to every manager's GetClient call except
        /// the building manager's.
        /// </summary>
        private readonly TimeSpan _receiveTimeout;
        private readonly IGisMapModel _model;

        private bool _disposed;

        /// <summary>
        /// This overload takes the timeout from
        /// ClientApplicationConfiguration.SmartMap_ReceiveTimeout at the moment of construction. A
        /// later change to that setting does not affect this facade.
        /// </summary>
        public CommunicationFacade(IGisMapModel model)
        {
            _model = model;
            _receiveTimeout = ClientApplicationConfiguration.SmartMap_ReceiveTimeout;
        }

        /// <summary>
        /// This overload lets the caller choose the receive timeout instead of using the configured
        /// one.
        /// </summary>
        public CommunicationFacade(IGisMapModel model, TimeSpan recTimeout)
        {
            _model = model;
            _receiveTimeout = recTimeout;
        }

        public IMapClient GetMapClient(ServerId serverId)
        {
            return _mapManager.GetClient(serverId, _receiveTimeout);
        }

        public ILayerClient GetLayerClient(ServerId serverId)
        {
            return _layerManager.GetClient(serverId, _receiveTimeout);
        }

        public IItemClient GetItemClient(ServerId serverId)
        {
            return _itemManager.GetClient(serverId, _receiveTimeout);
        }

        public IRepositoryClient GetRepositoryClient(ServerId serverId)
        {
            return _repositoryManager.GetClient(serverId, _receiveTimeout);
        }

        public IBuildingClient GetBuildingClient(ServerId serverId)
        {
            // The capabilities are read on every call, so the same facade can return the real
            // client and the stub at different times if the model's capabilities change.
            if (_model.ServerCapabilities.HasCapability(ServerCapabilities.Buildings, 1))
            {
                // The building manager's GetClient takes no timeout, unlike the other five
                // managers.
                return _buildingManager.GetClient(serverId);
            }

            return BuildingClientStub.NoBuildingsClientStub;
        }

        public IDrarivelClient GetDrarivelClient(ServerId serverId)
        {
            return _drarivelManager.GetClient(serverId, _receiveTimeout);
        }

        /// <summary>
        /// The flag is set only when disposing is true, so a call with false changes nothing. It is
        /// set before the Close calls, so if one Close throws, a later Dispose will not retry the
        /// remaining managers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    _mapManager.Close();
                    _layerManager.Close();
                    _itemManager.Close();
                    _repositoryManager.Close();
                    _buildingManager.Close();
                    _drarivelManager.Close();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
