namespace VideoOS.Event.Server.WebService.EventNotification.Client
{
    using System.ServiceModel;
    using VideoOS.Event.Server.WebService.EventNotification.Client;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerEventNotificationCommand", ConfigurationName="VideoOS.Event.Server.WebService.EventNotification.Client.IEventNotificationCommand" +
        "", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IEventNotificationCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/ReturnEvent", ReplyAction="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/ReturnEventResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(EventServiceFault), Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/ReturnEventEventNotificationServiceFaultFault", Name="EventServiceFault")]
        void ReturnEvent(EventNotificationParams returnEventParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/ReturnEvent", ReplyAction="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/ReturnEventResponse")]
        System.Threading.Tasks.Task ReturnEventAsync(EventNotificationParams returnEventParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemPositionChanged", ReplyAction="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemPositionChangedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(EventServiceFault), Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemPositionChangedEventNotificationServiceFaultFault", Name="EventServiceFault")]
        void DrarivelItemPositionChanged(DrarivelItemPositionChangedParams drarivelItemPositionChangedParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemPositionChanged", ReplyAction="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemPositionChangedResponse")]
        System.Threading.Tasks.Task DrarivelItemPositionChangedAsync(DrarivelItemPositionChangedParams drarivelItemPositionChangedParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemChanged", ReplyAction="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemChangedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(EventServiceFault), Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemChangedEventNotificationServiceFaultFault", Name="EventServiceFault")]
        void DrarivelItemChanged(DrarivelItemChangedParams drarivelItemChangedParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemChanged", ReplyAction="http://videoos.net/2/CentralServerEventNotificationCommand/IEventNotificationCommand" +
            "/DrarivelItemChangedResponse")]
        System.Threading.Tasks.Task DrarivelItemChangedAsync(DrarivelItemChangedParams drarivelItemChangedParams);
    }
}
