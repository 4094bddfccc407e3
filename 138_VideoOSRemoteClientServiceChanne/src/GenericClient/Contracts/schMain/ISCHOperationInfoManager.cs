using System.Net.Security;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain
{
    /// <summary>
    /// The Service Channel's operation info service: the connected clients and the match operators
    /// that watch expressions may use.
    /// </summary>
    [ServiceContract(Namespace = SCHServices.OperationInfoNamespace, SessionMode = SessionMode.NotAllowed)]
    internal interface ISCHOperationInfoManager
    {
        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<GetConnectedClientsMsgOut> GetConnectedClientsAsync(string identityToken);

        [OperationContract(ProtectionLevel = ProtectionLevel.None)]
        Task<GetAllMatchOperatorsMsgOut> GetAllMatchOperatorsAsync(string identityToken);
    }
}
