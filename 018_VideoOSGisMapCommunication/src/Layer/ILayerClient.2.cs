/*
 * Client-side view of the layer service: every layer operation of IGisLayerCommand appears here
 * twice, once as a Task-returning call and once as a blocking call. Each form takes one parameter
 * contract and returns the matching response contract from GisMapSharedData. Because both forms of
 * an operation share the same contract types, a caller can move between them without changing any
 * data. The interface also extends System.IDisposable, so an instance should be disposed once the
 * caller is done with it.
 */
namespace VideoOS.GisMapCommunication.Layer {
    public partial interface ILayerClient: IClientBase, System.IDisposable {
        /// <summary>
        /// The async forms come first and mirror the blocking forms declared from AddLayer onward,
        /// one for one and in the same order.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddLayerResp> AddLayerAsync(VideoOS.GisMapSharedData.DataContracts.AddLayerParams parameters);
        
        /// <summary>
        /// A batch add uses its own AddLayersParams contract rather than a sequence of
        /// AddLayerParams, so it goes through a separate request type.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddLayersResp> AddLayersAsync(VideoOS.GisMapSharedData.DataContracts.AddLayersParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateLayerResp> UpdateLayerAsync(VideoOS.GisMapSharedData.DataContracts.UpdateLayerParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetLayerResp> GetLayerAsync(VideoOS.GisMapSharedData.DataContracts.GetLayerParams parameters);
        
        /// <summary>
        /// Layers are looked up by map through GetLayersByMapParams, and the reply is
        /// GetLayersByMapResp, not a set of GetLayerResp values.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetLayersByMapResp> GetLayersByMapAsync(VideoOS.GisMapSharedData.DataContracts.GetLayersByMapParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteLayerResp> DeleteLayerAsync(VideoOS.GisMapSharedData.DataContracts.DeleteLayerParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteLayersResp> DeleteLayersAsync(VideoOS.GisMapSharedData.DataContracts.DeleteLayersParams parameters);
        
        /// <summary>
        /// Changing layer order is its own operation with ReorderLayersParams, not done through
        /// UpdateLayer.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.ReorderLayersResp> ReorderLayersAsync(VideoOS.GisMapSharedData.DataContracts.ReorderLayersParams parameters);
        
        /// <summary>
        /// On IGisLayerCommand, the GisMapServiceFault fault contract is declared on these
        /// synchronous operations, and each async twin shares the same action.
        /// </summary>
        VideoOS.GisMapSharedData.DataContracts.AddLayerResp AddLayer(VideoOS.GisMapSharedData.DataContracts.AddLayerParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.AddLayersResp AddLayers(VideoOS.GisMapSharedData.DataContracts.AddLayersParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.UpdateLayerResp UpdateLayer(VideoOS.GisMapSharedData.DataContracts.UpdateLayerParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetLayerResp GetLayer(VideoOS.GisMapSharedData.DataContracts.GetLayerParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetLayersByMapResp GetLayersByMap(VideoOS.GisMapSharedData.DataContracts.GetLayersByMapParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.DeleteLayerResp DeleteLayer(VideoOS.GisMapSharedData.DataContracts.DeleteLayerParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.DeleteLayersResp DeleteLayers(VideoOS.GisMapSharedData.DataContracts.DeleteLayersParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.ReorderLayersResp ReorderLayers(VideoOS.GisMapSharedData.DataContracts.ReorderLayersParams parameters);
    }
}
