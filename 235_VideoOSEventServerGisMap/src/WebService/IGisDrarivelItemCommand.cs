/*
 * Declares a WCF service contract for querying Drarivel items and running plugin actions on them.
 * No session is kept, so each call must carry everything it needs in its parameters object. Every
 * operation returns a Task, so implementations can complete asynchronously, and failures reach
 * clients as a typed GisMapServiceFault.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System.ServiceModel;

    using System.Threading.Tasks;

    using VideoOS.GisMapSharedData.DataContracts;

    /// <summary>
    /// The contract Namespace and Name set the identity that clients bind to, so changing either
    /// one breaks clients built against the current contract.
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/GisDrarivelItemCommand", Name = "IGisDrarivelItemCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IGisDrarivelItemCommand
    {
        /// <summary>
        /// Filters by both kind and area; GetDrarivelItemsByKind filters by kind alone.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetDrarivelItemsByKindAndAreaResp> GetDrarivelItemsByKindAndArea(GetDrarivelItemsByKindAndAreaParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetDrarivelItemsByKindResp> GetDrarivelItemsByKind(GetDrarivelItemsByKindParams parameters);

        /// <summary>
        /// GetQuadaRo has the same shape as the other operations here: one parameters object in,
        /// one response object out.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetQuadaRoResp> GetQuadaRo(GetQuadaRoParams parameters);

        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<GetDrarivelItemMenuActionsResp> GetDrarivelItemMenuActions(GetDrarivelItemMenuActionsParams parameters);

        /// <summary>
        /// A side-effecting call; its menu actions come from GetDrarivelItemMenuActions.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        Task<ActivatePluginActionResp> ActivatePluginAction(ActivatePluginActionParams parameters);
    }
}
