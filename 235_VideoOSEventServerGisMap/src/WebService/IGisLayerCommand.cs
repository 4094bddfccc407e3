/*
 * Declares the WCF contract for managing layers. It covers single and batch add and delete,
 * update, lookup of one layer or of the layers of a map, and reordering. Calls are sessionless and
 * return Tasks, and errors are reported as GisMapServiceFault.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System.ServiceModel;
    using System.Threading.Tasks;

    using VideoOS.GisMapSharedData.DataContracts;

    [ServiceContract(Namespace = "http://videoos.net/2/GisLayerCommand", Name = "IGisLayerCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IGisLayerCommand
    {
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddLayerResp> AddLayer(AddLayerParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddLayersResp> AddLayers(AddLayersParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateLayerResp> UpdateLayer(UpdateLayerParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetLayerResp> GetLayer(GetLayerParams parameters);

        /// <summary>
        /// Layers are read per map here, in the same way that IGisItemCommand reads items per
        /// layer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetLayersByMapResp> GetLayersByMap(GetLayersByMapParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteLayerResp> DeleteLayer(DeleteLayerParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteLayersResp> DeleteLayers(DeleteLayersParams parameters);

        /// <summary>
        /// ReorderLayers has no single-layer counterpart, so unlike the other calls here it acts on
        /// a group of layers at once.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<ReorderLayersResp> ReorderLayers(ReorderLayersParams parameters);
    }
}
