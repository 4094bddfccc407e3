/*
 * Declares the WCF contract for creating, reading, updating and deleting map items. Add, update
 * and delete each come in single-item and batch forms, and items are read either one at a time or
 * by layer. Calls are sessionless and asynchronous, and errors come back to clients as
 * GisMapServiceFault.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System.ServiceModel;
    using System.Threading.Tasks;

    using VideoOS.GisMapSharedData.DataContracts;

    [ServiceContract(Namespace = "http://videoos.net/2/GisItemCommand", Name = "IGisItemCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IGisItemCommand
    {
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddItemResp> AddItem(AddItemParams parameters);

        /// <summary>
        /// Each batch operation takes one parameters object for the whole batch, so a client makes
        /// a single round trip instead of one call per item.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddItemsResp> AddItems(AddItemsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateItemResp> UpdateItem(UpdateItemParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateItemsResp> UpdateItems(UpdateItemsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetItemResp> GetItem(GetItemParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetItemsByLayerResp> GetItemsByLayer(GetItemsByLayerParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteItemResp> DeleteItem(DeleteItemParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteItemsResp> DeleteItems(DeleteItemsParams parameters);
    }
}
