/*
 * Exposes read-only information calls of a WCF service: the clients reported by the session
 * component and the match operators available for message watches. Both operations use the same
 * wrapper pattern as the message-watch service, setting up the service context, calling a business
 * component, converting its result to contract types, building a Completed or Failed status from
 * the context errors, and deleting the context in finally. A subclass adds nothing but an empty
 * constructor.
 */
using System;
using ServiceModel = System.ServiceModel;
using ContractOperationStatusEnum = VideoOS.Management.Server.OperationStatusEnum;
using ContractGetConnectedClientsMsgOut = VideoOS.Management.Server.GetConnectedClientsMsgOut;
using ContractGetAllMatchOperatorsMsgOut = VideoOS.Management.Server.GetAllMatchOperatorsMsgOut;
using VideoOS.SCH.Services.Business.Definitions.Custom.Contracts.v1;

namespace VideoOS.Management.Server
{
    #region SCHOperationInfoManager_OAuth...

    /// <summary>
    /// Declares no members beyond an empty constructor, so every operation runs the inherited
    /// implementation unchanged.
    /// </summary>
    internal class SCHOperationInfoManagerOAuth : SCHOperationInfoManager
    {
        public SCHOperationInfoManagerOAuth()
        {
        }
    }

    #endregion SCHOperationInfoManager_OAuth...

    #region === SCHOperationInfoManager... ===

    /// <summary>
    /// Uses its own service namespace, distinct from the message-watch service, with the same
    /// per-call instancing and required ASP.NET compatibility.
    /// </summary>
    [ServiceModel.ServiceBehavior(Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1", InstanceContextMode = ServiceModel.InstanceContextMode.PerCall)]
    [ServiceModel.Activation.AspNetCompatibilityRequirements(
            RequirementsMode = ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Required)]
    internal class SCHOperationInfoManager : ServiceChannelServiceV1, ISCHOperationInfoManager
    {
        #region --- Public methods ---

        /// <summary>
        ///     Get a list of connected clients including login user. The client list could be used for implementing kick client.
        /// </summary>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractGetConnectedClientsMsgOut GetConnectedClients(string identityToken)
        {
            // Called outside the try, so an exception during setup leaves the method without the
            // finally block's Delete.
            InitiateServiceContext();

            ContractGetConnectedClientsMsgOut getConnectedClientsMsgOutMsgOut = new ContractGetConnectedClientsMsgOut();

            try
            {
                SCH.Services.Business.Components.Session session = new SCH.Services.Business.Components.Session();
                // The component's client list is converted to contract clients; if either step
                // throws, Clients stays unassigned and the catch reports Failed.
                getConnectedClientsMsgOutMsgOut.Clients = ConvertToContractClients(session.GetAllClients());
                getConnectedClientsMsgOutMsgOut.CurrentStatus = CreateContractStatus(
                                            SCH.Services.ServiceContext.Current.Errors,
                                            ContractOperationStatusEnum.Completed);
                return getConnectedClientsMsgOutMsgOut;
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                getConnectedClientsMsgOutMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                return getConnectedClientsMsgOutMsgOut;
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     Get all log message match operators.
        /// </summary>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractGetAllMatchOperatorsMsgOut GetAllMatchOperators(string identityToken)
        {
            InitiateServiceContext();

            ContractGetAllMatchOperatorsMsgOut getAllMatchOperatorsMsgOut = new ContractGetAllMatchOperatorsMsgOut();

            try
            {
                SCH.Services.Business.Components.MessageWatch messageWatch = new SCH.Services.Business.Components.MessageWatch();
                // These operators are the ones the match expressions sent to AddMatchExpressions
                // and RemoveMatchExpressions refer to.
                getAllMatchOperatorsMsgOut.MatchOperators = ConvertToContractMatchOperators(messageWatch.GetMatchOperators());
                getAllMatchOperatorsMsgOut.CurrentStatus = CreateContractStatus(
                                            SCH.Services.ServiceContext.Current.Errors,
                                            ContractOperationStatusEnum.Completed);
                return getAllMatchOperatorsMsgOut;
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                getAllMatchOperatorsMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                return getAllMatchOperatorsMsgOut;
            }
            finally
            {
                // Deletes the context on both the success and the catch returns, so nothing of
                // this request's context remains afterwards.
                SCH.Services.ServiceContext.Delete();
            }
        }

        #endregion === Public methods ===
    }

    #endregion === SCHOperationInfoManager... ===
}
