using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Management.Server
{
    internal partial class ServerProxyService
    {
        /// <summary>
        /// Sends a command to the server service for the caller's proxy session once the caller's
        /// permissions allow it; a command that cannot be checked is refused.
        /// </summary>
        public void SendCommand(Guid proxyId, CommandBase command)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("SendCommand");
                mi.AddParameter("proxyId", proxyId);
                mi.AddParameter("command", command);
                EnterWebMethod(mi);

                IVisitableCommand visitableCommand = command as IVisitableCommand;
                if (visitableCommand == null)
                {
                    throw new NotSupportedException();
                }
                visitableCommand.Accept(new SendCommandSecurityVisitor(RequestContext));

                BasicCallContextInfo callContextInfo = GetCallContextInfo();
                CallWithRetryExceptionHandling(client => client.SendCommand(proxyId, command, callContextInfo),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: SendCommand('{0}')", proxyId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The responses of the proxy session's commands, each checked by the response visitor.
        /// </summary>
        public ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetResponses");
                mi.AddParameter("proxyId", proxyId);
                mi.AddParameter("timeout", timeout);
                EnterWebMethod(mi);

                ResponseBase[] responses = CallWithRetryExceptionHandling(client => client.GetResponses(proxyId, timeout),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetResponses('{0}')", proxyId));
                var visitor = new GetResponsesSecurityVisitor(RequestContext);
                foreach (ResponseBase response in responses ?? new ResponseBase[0])
                {
                    CommonResponseBase commonResponse = response as CommonResponseBase;
                    if (commonResponse == null)
                    {
                        visitor.NotSupported(response);
                    }
                    else
                    {
                        commonResponse.Accept(visitor);
                    }
                }
                return responses;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public void ReleaseGetResponses(Guid proxyId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("ReleaseGetResponses");
                mi.AddParameter("proxyId", proxyId);
                EnterWebMethod(mi);
                CallWithRetryExceptionHandling(client => client.ReleaseGetResponses(proxyId),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: ReleaseGetResponses('{0}')", proxyId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Checks a command that the proxy sends to the server service against the caller's
        /// permissions; a refused command throws before it is sent.
        /// </summary>
        internal partial class SendCommandSecurityVisitor
        {
            private readonly IGeminiRequestContext requestContext;
            private readonly ISecurityManagerService securityManager;

            public SendCommandSecurityVisitor(IGeminiRequestContext requestContext)
            {
                if (requestContext == null)
                {
                    throw new ArgumentNullException("requestContext");
                }
                this.requestContext = requestContext;
                this.securityManager = requestContext.GetSecurityManagerService();
            }

            /// <summary>
            /// Raised before each changed table of a configuration or security update is checked.
            /// </summary>
            public event EventHandler<TableInfoEventArgs> ProcessingTable;

            private void OnProcessingTable(TableInfoEventArgs e)
            {
                ProcessingTable?.Invoke(this, e);
            }

            /// <summary>
            /// Checks each changed table of a configuration update, as the security update's
            /// tables are checked.
            /// </summary>
            public void Visit(UpdateConfigurationManagerCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }

                ConfigurationDataSet updatedConfiguration = command.ConfigurationManagerDto.DataSet;
                if (null == updatedConfiguration)
                {
                    return;
                }

                Visit_UpdateConfigurationManagerCommand_RecordingStorageDevice(updatedConfiguration.RecordingStorageDevice);
                Visit_UpdateConfigurationManagerCommand_Rules(updatedConfiguration.Rules);
                Visit_UpdateConfigurationManagerCommand_TimeProfile(updatedConfiguration.TimeProfile);
                Visit_UpdateConfigurationManagerCommand_SystemSettings(updatedConfiguration.SystemSettings);
                Visit_UpdateConfigurationManagerCommand_EventTypes(updatedConfiguration.EventTypes);
                Visit_UpdateConfigurationManagerCommand_License(updatedConfiguration.License);
                Visit_UpdateConfigurationManagerCommand_Matrix(updatedConfiguration.Matrix);
                Visit_UpdateConfigurationManagerCommand_NotificationProfiles(updatedConfiguration.NotificationProfiles);
                Visit_UpdateConfigurationManagerCommand_NotificationSettings(updatedConfiguration.NotificationSettings);
            }
        }
    }
}
