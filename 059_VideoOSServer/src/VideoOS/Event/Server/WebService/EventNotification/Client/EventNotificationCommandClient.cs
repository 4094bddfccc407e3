namespace VideoOS.Event.Server.WebService.EventNotification.Client
{
    using System.ServiceModel;
    using VideoOS.Event.Server.WebService.EventNotification.Client;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventNotificationCommandClient : System.ServiceModel.ClientBase<IEventNotificationCommand>, IEventNotificationCommand {
        
        public EventNotificationCommandClient() {
        }
        
        public EventNotificationCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public EventNotificationCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EventNotificationCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EventNotificationCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void ReturnEvent(EventNotificationParams returnEventParams) {
            base.Channel.ReturnEvent(returnEventParams);
        }
        
        public System.Threading.Tasks.Task ReturnEventAsync(EventNotificationParams returnEventParams) {
            return base.Channel.ReturnEventAsync(returnEventParams);
        }

        public void DrarivelItemPositionChanged(DrarivelItemPositionChangedParams drarivelItemPositionChangedParams)
        {
            base.Channel.DrarivelItemPositionChanged(drarivelItemPositionChangedParams);
        }
        
        public System.Threading.Tasks.Task DrarivelItemPositionChangedAsync(DrarivelItemPositionChangedParams drarivelItemPositionChangedParams) {
            return base.Channel.DrarivelItemPositionChangedAsync(drarivelItemPositionChangedParams);
        }
        
        public void DrarivelItemChanged(DrarivelItemChangedParams drarivelItemChangedParams) {
            base.Channel.DrarivelItemChanged(drarivelItemChangedParams);
        }
        
        public System.Threading.Tasks.Task DrarivelItemChangedAsync(DrarivelItemChangedParams drarivelItemChangedParams) {
            return base.Channel.DrarivelItemChangedAsync(drarivelItemChangedParams);
        }
    }
}
