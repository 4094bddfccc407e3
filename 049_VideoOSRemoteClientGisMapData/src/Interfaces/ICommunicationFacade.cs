using System;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Gives per-server clients for maps, layers, items, repositories, buildings and DRARIVEL data.
    /// Disposing it ends their use.
    /// </summary>
    public interface ICommunicationFacade : IDisposable
    {
        GisMapCommunication.Map.IMapClient GetMapClient(Platform.ServerId serverId);
        GisMapCommunication.Layer.ILayerClient GetLayerClient(Platform.ServerId serverId);
        GisMapCommunication.Item.IItemClient GetItemClient(Platform.ServerId serverId);
        GisMapCommunication.Repository.IRepositoryClient GetRepositoryClient(Platform.ServerId serverId);
        GisMapCommunication.Building.IBuildingClient GetBuildingClient(Platform.ServerId serverId);
        GisMapCommunication.Drarivel.IDrarivelClient GetDrarivelClient(Platform.ServerId serverId);
    }
}
