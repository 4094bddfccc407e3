namespace VideoOS.GisMapCommunication.Notification.Client
{
  using System.ServiceModel;
  using System.Threading.Tasks;
  using System.Diagnostics;
  using System.CodeDom.Compiler;


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GisNotificationCommandClient : ClientBase<VideoOS.GisMapCommunication.Notification.Client.IGisNotificationCommand>, VideoOS.GisMapCommunication.Notification.Client.IGisNotificationCommand {
        
        public GisNotificationCommandClient() {
        }
        
        public GisNotificationCommandClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GisNotificationCommandClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisNotificationCommandClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GisNotificationCommandClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public void Dummy() {
            base.Channel.Dummy();
        }
        
        public System.Threading.Tasks.Task DummyAsync() {
            return base.Channel.DummyAsync();
        }

    }
}
