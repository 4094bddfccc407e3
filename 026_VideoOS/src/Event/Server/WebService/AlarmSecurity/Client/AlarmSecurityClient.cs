namespace VideoOS.Event.Server.WebService.AlarmSecurity.Client
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AlarmSecurityClient : System.ServiceModel.ClientBase<IAlarmSecurity>, IAlarmSecurity
    {
        
        public AlarmSecurityClient()
        {
        }
        
        public AlarmSecurityClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public AlarmSecurityClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AlarmSecurityClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AlarmSecurityClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string objectId)
        {
            return base.Channel.GetUsersPermittedByObject(objectId);
        }
        
        public VideoOS.Management.Common.Identity[] GetAllUsers()
        {
            return base.Channel.GetAllUsers();
        }
    }
}
