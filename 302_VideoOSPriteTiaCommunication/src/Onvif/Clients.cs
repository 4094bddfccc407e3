#pragma warning disable 1591

// The clients of the event, pull-point subscription and subscription manager services.
namespace VideoOS.PriteTia.Communication.Onvif {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class EventPortTypeClient : System.ServiceModel.ClientBase<EventPortType>, EventPortType {
        
        public EventPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public Capabilities GetServiceCapabilities() {
            return base.Channel.GetServiceCapabilities();
        }
        
        public System.IAsyncResult BeginGetServiceCapabilities(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(callback, asyncState);
        }
        
        public Capabilities EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        public CreatePullPointSubscriptionResponse CreatePullPointSubscription(CreatePullPointSubscriptionRequest request) {
            return base.Channel.CreatePullPointSubscription(request);
        }
        
        public System.IAsyncResult BeginCreatePullPointSubscription(CreatePullPointSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreatePullPointSubscription(request, callback, asyncState);
        }
        
        public CreatePullPointSubscriptionResponse EndCreatePullPointSubscription(System.IAsyncResult result) {
            return base.Channel.EndCreatePullPointSubscription(result);
        }
        
        public GetEventPropertiesResponse GetEventProperties(GetEventPropertiesRequest request) {
            return base.Channel.GetEventProperties(request);
        }
        
        public System.IAsyncResult BeginGetEventProperties(GetEventPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEventProperties(request, callback, asyncState);
        }
        
        public GetEventPropertiesResponse EndGetEventProperties(System.IAsyncResult result) {
            return base.Channel.EndGetEventProperties(result);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PullPointSubscriptionClient : System.ServiceModel.ClientBase<PullPointSubscription>, PullPointSubscription {
        
        public PullPointSubscriptionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public PullMessagesResponse PullMessages(PullMessagesRequest request) {
            return base.Channel.PullMessages(request);
        }
        
        public System.IAsyncResult BeginPullMessages(PullMessagesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPullMessages(request, callback, asyncState);
        }
        
        public PullMessagesResponse EndPullMessages(System.IAsyncResult result) {
            return base.Channel.EndPullMessages(result);
        }
        
        public void SetSynchronizationPoint() {
            base.Channel.SetSynchronizationPoint();
        }
        
        public System.IAsyncResult BeginSetSynchronizationPoint(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSynchronizationPoint(callback, asyncState);
        }
        
        public void EndSetSynchronizationPoint(System.IAsyncResult result) {
            base.Channel.EndSetSynchronizationPoint(result);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SubscriptionManagerClient : System.ServiceModel.ClientBase<SubscriptionManager>, SubscriptionManager {
        
        public SubscriptionManagerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.PriteTia.Communication.Onvif.RenewResponse1 Renew(VideoOS.PriteTia.Communication.Onvif.RenewRequest request) {
            return base.Channel.Renew(request);
        }
        
        public global::System.IAsyncResult BeginRenew(VideoOS.PriteTia.Communication.Onvif.RenewRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRenew(request, callback, asyncState);
        }
        
        public VideoOS.PriteTia.Communication.Onvif.RenewResponse1 EndRenew(global::System.IAsyncResult result) {
            return base.Channel.EndRenew(result);
        }
        
        public VideoOS.PriteTia.Communication.Onvif.UnsubscribeResponse1 Unsubscribe(VideoOS.PriteTia.Communication.Onvif.UnsubscribeRequest request) {
            return base.Channel.Unsubscribe(request);
        }
        
        public global::System.IAsyncResult BeginUnsubscribe(VideoOS.PriteTia.Communication.Onvif.UnsubscribeRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnsubscribe(request, callback, asyncState);
        }
        
        public VideoOS.PriteTia.Communication.Onvif.UnsubscribeResponse1 EndUnsubscribe(global::System.IAsyncResult result) {
            return base.Channel.EndUnsubscribe(result);
        }
    }
}
