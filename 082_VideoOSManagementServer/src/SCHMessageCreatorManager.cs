using System;
using ServiceModel = System.ServiceModel;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The service channel's message creator: the server service (059's service channel manager) and this
    /// application's own notifications post messages here, and the hub queues them for the sessions that
    /// watch them (SCHMessageWatchManager.CheckForMessages hands them out).
    /// </summary>
    [ServiceModel.ServiceBehavior(Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1", InstanceContextMode = ServiceModel.InstanceContextMode.PerCall)]
    [ServiceModel.Activation.AspNetCompatibilityRequirements(
        RequirementsMode = ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Required)]
    internal class SCHMessageCreatorManager : ServiceChannelServiceV1, ISCHMessageCreatorManager
    {
        public CreateMessagesMsgOut CreateMessages(SCHmessage[] messages)
        {
            InitiateServiceContext();

            CreateMessagesMsgOut createMessagesMsgOut = new CreateMessagesMsgOut();

            try
            {
                createMessagesMsgOut.NoofSessionMessagesCreated = new SCH.Services.Business.Components.Message().CreateMessages(ConvertToBusMessages(messages));
                createMessagesMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, OperationStatusEnum.Completed);
                return createMessagesMsgOut;
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                createMessagesMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, OperationStatusEnum.Failed);
                return createMessagesMsgOut;
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }
    }
}
