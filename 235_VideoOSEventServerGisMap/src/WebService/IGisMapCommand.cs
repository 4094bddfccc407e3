/*
 * Declares the WCF contract for maps: add, update, fetch one, browse and delete. Each operation is
 * sessionless and asynchronous, and reports errors as GisMapServiceFault.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System.ServiceModel;
    using System.Threading.Tasks;

    using VideoOS.GisMapSharedData.DataContracts;

    [ServiceContract(Namespace = "http://videoos.net/2/GisMapCommand", Name = "IGisMapCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IGisMapCommand
    {
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddMapResp> AddMap(AddMapParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateMapResp> UpdateMap(UpdateMapParams parameters);

        /// <summary>
        /// Unlike the item and layer contracts, the map operations have no batch variants, so
        /// several maps take several calls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<BrowseMapsResp> BrowseMaps(BrowseMapsParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetMapResp> GetMap(GetMapParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<DeleteMapResp> DeleteMap(DeleteMapParams parameters);
    }
}
