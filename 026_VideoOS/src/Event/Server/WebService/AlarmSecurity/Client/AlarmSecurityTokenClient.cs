namespace VideoOS.Event.Server.WebService.AlarmSecurity.Client
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AlarmSecurityTokenClient : System.ServiceModel.ClientBase<IAlarmSecurityToken>, IAlarmSecurityToken
    {
        
        public AlarmSecurityTokenClient()
        {
        }
        
        public AlarmSecurityTokenClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public AlarmSecurityTokenClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AlarmSecurityTokenClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AlarmSecurityTokenClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public VideoOS.Management.Common.Identity[] GetUsersPermittedByObject(string token, string objectId)
        {
            return base.Channel.GetUsersPermittedByObject(token, objectId);
        }
        
        public VideoOS.Management.Common.Identity[] GetAllUsers(string token)
        {
            return base.Channel.GetAllUsers(token);
        }
    }
}
