using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.Mobile.Utilities
{
    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServerCommandServiceClientLogin : System.ServiceModel.ClientBase<IServerCommandServiceLogin>, IServerCommandServiceLogin {
    
        public ServerCommandServiceClientLogin(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
    
        public VideoOS.WebService.Common.ServerCommandService.LoginInfo Login(System.Guid instanceId, string currentToken) {
            return base.Channel.Login(instanceId, currentToken);
        }
    }
}
