/*
 * Declares the WCF contract to get, add and update a repository. It is sessionless and
 * asynchronous, sends errors as GisMapServiceFault, and has no delete operation.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System.ServiceModel;
    using System.Threading.Tasks;

    using VideoOS.GisMapSharedData.DataContracts;

    [ServiceContract(Namespace = "http://videoos.net/2/GisRepositoryCommand", Name = "IGisRepositoryCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IGisRepositoryCommand
    {
        /// <summary>
        /// Each call carries its own parameters object, so a Get followed by an Update shares no
        /// server-side session state.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetRepositoryResp> GetRepository(GetRepositoryParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<AddRepositoryResp> AddRepository(AddRepositoryParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<UpdateRepositoryResp> UpdateRepository(UpdateRepositoryParams parameters);
    }
}
