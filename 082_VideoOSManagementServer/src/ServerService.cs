using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The basic server web service: the login check (the caller's domain\name, which the VMO client keeps as its
    /// log-on name), the server's version and its server information.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple,
                     InstanceContextMode = InstanceContextMode.PerCall,
                     UseSynchronizationContext = false)]
    internal class ServerService : GeminiWebServiceBase, IServerService
    {
        public string CheckAuthentication()
        {
            return Call(new MethodInformation("CheckAuthentication"), () => RequestContext.UserDomainAccountName);
        }

        public Version GetServerVersion()
        {
            return Call(new MethodInformation("GetServerVersion"), GeminiApplicationCore.ServerVersion);
        }

        public ServerInformationOld GetServerInformation()
        {
            return Call(new MethodInformation("GetServerInformation"), () => ServerInformationOld.GetServerInformation(RequestContext));
        }

        public ServerInformationOld UpdateServerInformation(string name, string description, ServerAddress[] serverAddresses)
        {
            MethodInformation callInfo = new MethodInformation("UpdateServerInformation");
            callInfo.AddParameter("name", name);
            callInfo.AddParameter("description", description);
            return Call(callInfo, () => ServerInformationOld.UpdateServerInformation(RequestContext, name, description, serverAddresses));
        }

        private TResult Call<TResult>(MethodInformation callInfo, Func<TResult> call)
        {
            try
            {
                EnterWebMethod(callInfo);
                return call();
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
    }
}
