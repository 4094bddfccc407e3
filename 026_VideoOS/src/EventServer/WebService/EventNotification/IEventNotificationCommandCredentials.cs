using System.ServiceModel;

namespace VideoOS.EventServer.WebService.EventNotification
{

    // service interface to send commands to event notification client
    [ServiceContract(Name = "IEventNotificationCommand", Namespace = "http://vms.example/2/CentralServerEventNotificationCommand", SessionMode = SessionMode.NotAllowed)]
    internal interface IEventNotificationCommandCredentials
    {

        /// <summary>
        /// Each call is one-shot with no session, because SessionMode is NotAllowed.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(EventNotificationServiceFault))]
        void ReturnEvent(EventNotificationParams returnEventParams);

        /// <summary>
        /// Sends a changed position of a DRARIVEL item to the notification client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(EventNotificationServiceFault))]
        void DrarivelItemPositionChanged(DrarivelItemPositionChangedParams drarivelItemPositionChangedParams);

        [OperationContract]
        [FaultContract(typeof(EventNotificationServiceFault))]
        void DrarivelItemChanged(DrarivelItemChangedParams drarivelItemChangedParams);
    }
}
