using System;
using System.ServiceModel;

namespace VideoOS.Server.Failover
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "VideoOS.Server.Failover.IFailoverStatus")]
    public interface IFailoverStatus
    {

        [OperationContract(Action = "http://tempuri.org/IFailoverStatus/GetFailoverStatus", ReplyAction = "http://tempuri.org/IFailoverStatus/GetFailoverStatusResponse")]
        VideoOS.Management.Common.FailoverStatusDto GetFailoverStatus();

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IFailoverStatus/GetFailoverStatus", ReplyAction = "http://tempuri.org/IFailoverStatus/GetFailoverStatusResponse")]
        IAsyncResult BeginGetFailoverStatus(AsyncCallback callback, object asyncState);

        VideoOS.Management.Common.FailoverStatusDto EndGetFailoverStatus(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IFailoverStatus/GetFailoverStatusUpdates", ReplyAction = "http://tempuri.org/IFailoverStatus/GetFailoverStatusUpdatesResponse")]
        VideoOS.Management.Common.FailoverStatusDto GetFailoverStatusUpdates(Guid sessionId, TimeSpan timeout);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IFailoverStatus/GetFailoverStatusUpdates", ReplyAction = "http://tempuri.org/IFailoverStatus/GetFailoverStatusUpdatesResponse")]
        IAsyncResult BeginGetFailoverStatusUpdates(Guid sessionId, TimeSpan timeout, AsyncCallback callback, object asyncState);

        VideoOS.Management.Common.FailoverStatusDto EndGetFailoverStatusUpdates(IAsyncResult result);
    }
}
