using System;
using System.ServiceModel;

namespace VideoOS.Server.Failover
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FailoverStatusClient : System.ServiceModel.ClientBase<IFailoverStatus>, IFailoverStatus
    {

        public FailoverStatusClient()
        {
        }

        public FailoverStatusClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public FailoverStatusClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public FailoverStatusClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public FailoverStatusClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public VideoOS.Management.Common.FailoverStatusDto GetFailoverStatus()
        {
            return base.Channel.GetFailoverStatus();
        }

        public System.IAsyncResult BeginGetFailoverStatus(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetFailoverStatus(callback, asyncState);
        }

        public VideoOS.Management.Common.FailoverStatusDto EndGetFailoverStatus(System.IAsyncResult result)
        {
            return base.Channel.EndGetFailoverStatus(result);
        }

        public VideoOS.Management.Common.FailoverStatusDto GetFailoverStatusUpdates(System.Guid sessionId, System.TimeSpan timeout)
        {
            return base.Channel.GetFailoverStatusUpdates(sessionId, timeout);
        }

        public System.IAsyncResult BeginGetFailoverStatusUpdates(System.Guid sessionId, System.TimeSpan timeout, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetFailoverStatusUpdates(sessionId, timeout, callback, asyncState);
        }

        public VideoOS.Management.Common.FailoverStatusDto EndGetFailoverStatusUpdates(System.IAsyncResult result)
        {
            return base.Channel.EndGetFailoverStatusUpdates(result);
        }
    }
}
