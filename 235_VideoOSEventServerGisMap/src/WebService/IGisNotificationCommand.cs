/*
 * Declares a sessionless WCF contract whose only operation, Dummy, is synchronous, takes nothing
 * and returns nothing, yet may still fault with GisMapServiceFault.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System.ServiceModel;

    using VideoOS.GisMapSharedData.DataContracts;

    [ServiceContract(Namespace = "http://videoos.net/2/GisNotificationCommand", Name = "IGisNotificationCommand", SessionMode = SessionMode.NotAllowed)]
    public interface IGisNotificationCommand
    {
        [OperationContract]
        [FaultContract(typeof(GisMapServiceFault))]
        void Dummy();
    }
}
