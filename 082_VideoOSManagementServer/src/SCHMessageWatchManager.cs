/*
 * Exposes message-watch operations of a WCF service as thin wrappers over the SCH business
 * components Session, MessageWatch and Message. Every operation follows one pattern: set up the
 * service context, call the component, build a contract status marked Completed or Failed from the
 * errors gathered in SCH.Services.ServiceContext.Current, and delete that context in a finally
 * block. The session id string returned by BeginSession is what the watch, clear, check and end
 * calls parse back into a Guid. Exceptions raised inside the try blocks are logged and reported as
 * a Failed status instead of reaching the caller.
 */
using System;
using ServiceModel = System.ServiceModel;
using BusMessageWatch = VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch;
using ContractMessage = VideoOS.Management.Server.SCHmessage;
using BusMessage = VideoOS.SCH.Services.Business.Definitions.Custom.Message;
using ContractOperationStatus = VideoOS.Management.Server.OperationStatus;
using ContractOperationStatusEnum = VideoOS.Management.Server.OperationStatusEnum;
using BeginSessionMsgOut = VideoOS.Management.Server.BeginSessionMsgOut;
using CheckForMessagesMsgOut = VideoOS.Management.Server.CheckForMessagesMsgOut;
using AddMatchExpressionsMsgOut = VideoOS.Management.Server.AddMatchExpressionsMsgOut;
using ContractMatchExpression = VideoOS.Management.Server.SCHmatchExpression;
using ContractMatchOperator = VideoOS.Management.Server.MatchOperator;
using ContractSCHwatchItem = VideoOS.Management.Server.SCHwatchItem;
using VideoOS.SCH.Services.Business.Definitions.Custom.Contracts.v1;

namespace VideoOS.Management.Server
{
    #region === SCHMessageWatchManager... ===

    /// <summary>
    /// PerCall makes WCF create a new service instance for each request, so nothing is kept on the
    /// object between calls; the required ASP.NET compatibility means the host must run with
    /// compatibility mode enabled or activation fails.
    /// </summary>
    [ServiceModel.ServiceBehavior(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1", InstanceContextMode = ServiceModel.InstanceContextMode.PerCall)]
    [ServiceModel.Activation.AspNetCompatibilityRequirements(
        RequirementsMode = ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Required)]
    internal class SCHMessageWatchManager : ServiceChannelServiceV1, ISCHMessageWatchManager
    {
        #region --- Public methods ---

        /// <summary>
        ///     Begin a session by giving a display name of the client e.g. 'MSFT SharePoint Client'.
        ///     Returns SessionID (Guid) as a string.
        /// </summary>
        /// <param name="clientName"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public BeginSessionMsgOut BeginSession(string clientName, string identityToken)
        {
            // Called outside the try, so an exception thrown here leaves the method directly and
            // the finally block's Delete does not run for it.
            InitiateServiceContext();

            // Created before the try so the success, failure and catch paths can all return the
            // same object with its status set.
            BeginSessionMsgOut beginSessionMsgOut = new BeginSessionMsgOut();

            try
            {
                Guid sessionID;
                int recommendedMsgChkIntervalInMs;
                // The session id and suggested polling interval come back as out values; on false,
                // SessionID and RecommendedMsgChkIntervalInMs are never assigned and the reply
                // carries only the Failed status with the recorded errors.
                if (new SCH.Services.Business.Components.Session().BeginSession(clientName, out sessionID, out recommendedMsgChkIntervalInMs) == false)
                {
                    beginSessionMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                    return beginSessionMsgOut;
                }

                // The Guid reaches the client as text and must come back in a form GuidTryParse
                // accepts, or the other operations take their unparsable-id branch.
                beginSessionMsgOut.SessionID = sessionID.ToString();
                beginSessionMsgOut.RecommendedMsgChkIntervalInMs = recommendedMsgChkIntervalInMs;
                // A Completed status still carries whatever errors the component added to the
                // context during the call.
                beginSessionMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors
                    , ContractOperationStatusEnum.Completed);
                return beginSessionMsgOut;
            }
            catch (Exception exp)
            {
                // Called before CreateContractStatus reads the context errors, so anything it
                // records there becomes part of the Failed status.
                AddErrAndLogBusinessException(exp);
                beginSessionMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                return beginSessionMsgOut;
            }
            finally
            {
                // Runs on every exit from the try, including early returns and the catch, so the
                // context is removed after each request whichever path returned.
                SCH.Services.ServiceContext.Delete();
            }
        }

        /// <summary>
        ///     End a session which will remove all messages and match expressions that are cached for the session.
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractOperationStatus EndSession(string sessionID, string identityToken)
        {
            InitiateServiceContext();

            try
            {
                Guid sessionIDguid;
                // A malformed id takes the else branch, which logs code -204001 together with the
                // raw string and returns Failed without reaching the catch.
                if (SCH.Base.GuidUtil.GuidTryParse(sessionID, out sessionIDguid))
                {
                    // Only a true result returns Completed; a false result drops out of the if and
                    // reaches the Failed return after the if/else.
                    if (new SCH.Services.Business.Components.Session().EndSession(sessionIDguid))
                    {
                        return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Completed);
                    }
                }
                else
                {
                    SCH.Services.ServiceContext.Current.AddErrAndLog(-204001,
                        "Incoming string ('" + sessionID + "') cannot be converted to a guid.",
                         SCH.Base.LogType.Error);
                    return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                }

                // Reached when the id parsed but EndSession returned false, so a well-formed id
                // that the component does not end successfully still yields Failed.
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     Add a log message watch to make the service cache messages of type logMsgInfoTypeName.
        ///     logMsgInfoTypeName e.g. 'SharepointLogInfo:2'.
        ///     Note: Log message type must exist in ConfigData.xml.
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="messageTypeName"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractOperationStatus AddMessageWatch(string sessionID,
                                                       string messageTypeName, string identityToken)
        {
            InitiateServiceContext();

            try
            {
                Guid sessionIDguid;
                if (SCH.Base.GuidUtil.GuidTryParse(sessionID, out sessionIDguid))
                {
                    // No result is read from this call; the method goes on to Completed unless it
                    // throws, and any errors the component recorded still travel in the status.
                    new SCH.Services.Business.Components.MessageWatch().AddMessageWatch(sessionIDguid, messageTypeName);
                }
                else
                {
                    // Same code and message as the other session-keyed operations, so clients see
                    // one failure shape for an unparsable id.
                    SCH.Services.ServiceContext.Current.AddErrAndLog(-204001,
                        "Incoming string ('" + sessionID + "') cannot be converted to a guid.",
                         SCH.Base.LogType.Error);
                    return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                }

                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Completed);
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     Add one or many match expression that must be true for the system to cache log messages.
        ///     watchItems: One or many log messages.
        ///     MatchOperator: An match operator from SCHOperationInfoManager.GetMatchOperators().
        ///     MatchExps: ex. Windows login MatchExp: 'return op_EqualString(streamContext.User, "MicrosoftSharePoint\Administrator");'.
        ///     Note: if you specify a log message type that already exists in configuration file the LogMsg type from SDK will override it!
        /// </summary>
        /// <param name="watchItems"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public AddMatchExpressionsMsgOut AddMatchExpressions(ContractSCHwatchItem[] watchItems,
                                                             string identityToken)
        {
            InitiateServiceContext();

            AddMatchExpressionsMsgOut addExpressionsMsgOut = new AddMatchExpressionsMsgOut();

            try
            {
                // This operation takes no session id argument; the watch items are converted
                // before the component is called, so an exception during conversion is caught and
                // reported like one from the component.
                SCH.Services.Business.Components.MessageWatch messageWatch = new SCH.Services.Business.Components.MessageWatch();
                // Holds the count returned by the component; on the catch path it is never
                // assigned and keeps whatever value the new reply object started with.
                addExpressionsMsgOut.NoofExpressionsCreated =
                        messageWatch.AddMatchExpressions(ConvertToBusMessageWatchers(watchItems));
                addExpressionsMsgOut.CurrentStatus = CreateContractStatus(
                    SCH.Services.ServiceContext.Current.Errors,
                    ContractOperationStatusEnum.Completed);
                return addExpressionsMsgOut;
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                addExpressionsMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                return addExpressionsMsgOut;
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     Remove a separate log info message watch.
        ///     logMsgInfoTypeName e.g. 'SharepointLogInfo:2'.
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="messageTypeName"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractOperationStatus RemoveMessageWatch(string sessionID,
                                                          string messageTypeName, string identityToken)
        {
            InitiateServiceContext();

            try
            {
                Guid sessionIDguid;
                if (SCH.Base.GuidUtil.GuidTryParse(sessionID, out sessionIDguid))
                {
                    // Passes the same session and message type pair that AddMessageWatch takes,
                    // and reports Completed unless the id fails to parse or an exception is
                    // thrown.
                    new SCH.Services.Business.Components.MessageWatch().RemoveMessageWatch(sessionIDguid, messageTypeName);
                }
                else
                {
                    SCH.Services.ServiceContext.Current.AddErrAndLog(-204001,
                    "Incoming string ('" + sessionID + "') cannot be converted to a guid.",
                     SCH.Base.LogType.Error);
                    return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                }

                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Completed);
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     This operation removes message match expressions Remove one or many match expression.
        ///     watchItems: One or many log messages.
        ///     MatchOperator: An match operator from SCHOperationInfoManager.GetMatchOperators().
        ///     MatchExps: ex. Windows login MatchExp: 'return op_EqualString(streamContext.User, "MicrosoftSharePoint\Administrator");'.
        /// </summary>
        /// <param name="watchItems"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractOperationStatus RemoveMatchExpressions(ContractSCHwatchItem[] watchItems,
                                                              string identityToken)
        {
            InitiateServiceContext();

            try
            {
                SCH.Services.Business.Components.MessageWatch messageWatch = new SCH.Services.Business.Components.MessageWatch();
                // Uses the same ConvertToBusMessageWatchers conversion as AddMatchExpressions, so
                // items are shaped identically for removal and adding; unlike adding, no count is
                // returned, only the status.
                messageWatch.RemoveMatchExpressions(ConvertToBusMessageWatchers(watchItems));
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Completed);
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     Remove all message watchers for the specified session ID.
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public ContractOperationStatus ClearMessageWatchers(string sessionID, string identityToken)
        {
            InitiateServiceContext();

            try
            {
                Guid sessionIDguid;
                if (SCH.Base.GuidUtil.GuidTryParse(sessionID, out sessionIDguid))
                {
                    // Takes only the session id and calls RemoveMessageWatchers for the whole
                    // session, where RemoveMessageWatch targets one message type name.
                    new SCH.Services.Business.Components.MessageWatch().RemoveMessageWatchers(sessionIDguid);
                }
                else
                {
                    SCH.Services.ServiceContext.Current.AddErrAndLog(-204001,
                        "Incoming string ('" + sessionID + "') cannot be converted to a guid.",
                        SCH.Base.LogType.Error);
                    return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                }

                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Completed);
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                return CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }


        /// <summary>
        ///     Check if any log messages exists are available for the specified session that fulfil any expression.
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="millisecsToWaitForMsgs"></param>
        /// <param name="identityToken"></param>
        /// <returns></returns>
        public CheckForMessagesMsgOut CheckForMessages(string sessionID, int millisecsToWaitForMsgs,
                                                               string identityToken)
        {
            InitiateServiceContext();

            CheckForMessagesMsgOut checkForMessagesMsgOut = new CheckForMessagesMsgOut();

            try
            {
                Guid sessionIDguid;
                if (SCH.Base.GuidUtil.GuidTryParse(sessionID, out sessionIDguid))
                {
                    SCH.Services.Business.Components.Message message = new SCH.Services.Business.Components.Message();
                    // millisecsToWaitForMsgs is handed to the component unchanged, and the
                    // returned business messages are converted to contract messages before being
                    // placed on the reply.
                    checkForMessagesMsgOut.Messages = ConvertToContractMessages(
                        message.CheckForMessages(sessionIDguid, millisecsToWaitForMsgs));
                }
                else
                {
                    // On an unparsable id Messages is never assigned, so the reply carries only
                    // the Failed status.
                    SCH.Services.ServiceContext.Current.AddErrAndLog(-204001,
                        "Incoming string ('" + sessionID + "') cannot be converted to a guid.",
                        SCH.Base.LogType.Error);
                    checkForMessagesMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                    return checkForMessagesMsgOut;
                }

                // Set after the messages were fetched and converted, so an exception in either
                // step skips this line and the catch reports Failed instead.
                checkForMessagesMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Completed);
                return checkForMessagesMsgOut;
            }
            catch (Exception exp)
            {
                AddErrAndLogBusinessException(exp);
                checkForMessagesMsgOut.CurrentStatus = CreateContractStatus(SCH.Services.ServiceContext.Current.Errors, ContractOperationStatusEnum.Failed);
                return checkForMessagesMsgOut;
            }
            finally
            {
                SCH.Services.ServiceContext.Delete();
            }
        }

        #endregion === Public methods ===
    }

    #endregion === SCHMessageWatchManager... ===
}
