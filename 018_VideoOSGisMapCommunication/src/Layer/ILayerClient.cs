using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapCommunication.Layer
{
    /// <summary>
    /// Client interface for communication between the VMS (client or server) and the target server (i.e. recording server).
    /// After a command is posted to the server the response will come back (as the command response) from the server.
    /// Data is passed to the server in data contract containers.
    /// </summary>
    public interface ILayerClient : IClientBase
    {
        /// <summary>
        /// Create layer on specific map
        /// </summary>
        Task<AddLayerResp> AddLayerAsync(AddLayerParams parameters);
        /// <summary>
        /// Create layers on specific map
        /// </summary>
        Task<AddLayersResp> AddLayersAsync(AddLayersParams parameters);
        /// <summary>
        /// Update layer on specific map
        /// </summary>
        Task<UpdateLayerResp> UpdateLayerAsync(UpdateLayerParams parameters);
        /// <summary>
        /// Get layers on specific map
        /// </summary>
        Task<GetLayersByMapResp> GetLayersByMapAsync(GetLayersByMapParams parameters);
        /// <summary>
        /// Get layer by id
        /// </summary>
        Task<GetLayerResp> GetLayerAsync(GetLayerParams parameters);
        /// <summary>
        /// Delete layer
        /// </summary>
        Task<DeleteLayerResp> DeleteLayerAsync(DeleteLayerParams parameters);
        /// <summary>
        /// Delete layers
        /// </summary>
        Task<DeleteLayersResp> DeleteLayersAsync(DeleteLayersParams parameters);
        /// <summary>
        /// Reorder layers
        /// </summary>
        Task<ReorderLayersResp> ReorderLayersAsync(ReorderLayersParams parameters);

        /// <summary>
        /// Create layer on specific map
        /// </summary>
        AddLayerResp AddLayer(AddLayerParams parameters);
        /// <summary>
        /// Create layers on specific map
        /// </summary>
             
        AddLayersResp AddLayers(AddLayersParams parameters);
        /// <summary>
        /// Update layer
        /// </summary>
        UpdateLayerResp UpdateLayer(UpdateLayerParams parameters);
        /// <summary>
        /// Get layer
        /// </summary>
        GetLayerResp GetLayer(GetLayerParams parameters);
        /// <summary>
        /// Get layers on specific map
        /// </summary>
        GetLayersByMapResp GetLayersByMap(GetLayersByMapParams parameters);
        /// <summary>
        /// Delete layer
        /// </summary>
        DeleteLayerResp DeleteLayer(DeleteLayerParams parameters);
        /// <summary>
        /// Delete layers
        /// </summary>
        DeleteLayersResp DeleteLayers(DeleteLayersParams parameters);
        /// <summary>
        /// Reorder layers
        /// </summary>
        ReorderLayersResp ReorderLayers(ReorderLayersParams parameters);
    }
}
