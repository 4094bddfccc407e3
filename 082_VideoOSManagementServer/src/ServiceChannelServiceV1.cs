/*
 * Converts between the versioned contract types exposed to clients and the business-layer types
 * used by the service channel, and sets up the service context for untrusted callers. Inbound
 * conversions build business messages and message watches from contract objects. They reject
 * duplicate data keys and drop watches whose session ID is not a GUID. Outbound conversions build
 * contract messages, clients, match operators and error arrays, and error statuses route their
 * number and description through ServiceContext.CreateError. The watch conversion logs through
 * ServiceContext.Current, so it depends on InitiateServiceContext having configured the context
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.SCH.Base;
using VideoOS.SCH.Services;
using VideoOS.SCH.Services.Business.Components;
using VideoOS.SCH.Services.Business.Definitions.Custom;
using VideoOS.SCH.Services.Business.Definitions.Custom.Contracts.v1;
using ErrorItem = VideoOS.Management.Server.ErrorItem;
using OperationStatus = VideoOS.Management.Server.OperationStatus;

namespace VideoOS.Management.Server
{
    internal abstract class ServiceChannelServiceV1 : ServiceChannelService
    {
        #region private methods

        #region Conversion & Creation
        /// <summary>
        /// Maps each business error to a new contract ErrorItem, keeping input order. The result is
        /// a fresh array, so an empty input gives a zero-length array rather than null.
        /// </summary>
        protected static ErrorItem[] ConvertToContractErrors(IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem> busErrors)
        {
            List<ErrorItem> contractErrors = new List<ErrorItem>();
            ErrorItem newItem;

            foreach (VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem busError in busErrors)
            {
                newItem = new ErrorItem();
                newItem.ErrorNumber = busError.ErrorNumber;
                newItem.ErrorDescription = busError.ErrorDescription;
                contractErrors.Add(newItem);
            }

            return contractErrors.ToArray();
        }
        /// <summary>
        /// Builds the single error through ServiceContext.CreateError and copies the number and
        /// description that call returns, so the contract item reflects its result rather than the
        /// raw arguments. The result is always a one-element array.
        /// </summary>
        protected static ErrorItem[] CreateContractErrors(int errNumber, string errDescription)
        {
            VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem err = ServiceContext.CreateError(errNumber, errDescription);

            ErrorItem newItem = new ErrorItem();
            newItem.ErrorNumber = err.ErrorNumber;
            newItem.ErrorDescription = err.ErrorDescription;

            return new[] { newItem };
        }
        /// <summary>
        /// Pairs the converted business errors with the given status code; the code is taken as
        /// passed and not derived from the errors.
        /// </summary>
        protected static OperationStatus CreateContractStatus(IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.ErrorItem> busErrors, OperationStatusEnum statusCode)
        {
            return new OperationStatus
            {
                Errors = ConvertToContractErrors(busErrors),
                Status = statusCode
            };
        }
        /// <summary>
        /// Handles a single error: for example, (-200003, message, Failed) yields a status with
        /// Status Failed and one error item built by CreateContractErrors.
        /// </summary>
        protected static OperationStatus CreateContractStatus(int errorNumber, string errorDescription, OperationStatusEnum statusCode)
        {
            return new OperationStatus { Errors = CreateContractErrors(errorNumber, errorDescription), Status = statusCode };
        }

        /// <summary>
        /// Collects the data items into a dictionary keyed by Key, so each key appears once in the
        /// business message. The ID, type name and creation time are copied unchanged.
        /// </summary>
        protected static VideoOS.SCH.Services.Business.Definitions.Custom.Message ConvertToBusMessage(VideoOS.Management.Server.SCHmessage contractMessage)
        {
            Dictionary<string, VideoOS.SCH.Services.Business.Definitions.Custom.MessageData> busDataItems = new Dictionary<string, VideoOS.SCH.Services.Business.Definitions.Custom.MessageData>();

            foreach (SCHmessageDataItem dataItem in contractMessage.DataItems)
            {
                // A repeated key aborts the whole conversion with error -204000: for keys "a",
                // "b", "a" the third item throws and no message is returned. This check raises the
                // service channel's own error before Dictionary.Add would throw its generic one.
                if (busDataItems.ContainsKey(dataItem.Key))
                {
                    throw new ServiceChannelException(-204000);
                }

                busDataItems.Add(dataItem.Key, new VideoOS.SCH.Services.Business.Definitions.Custom.MessageData(dataItem.Key, dataItem.Value));
            }

            return new VideoOS.SCH.Services.Business.Definitions.Custom.Message(contractMessage.MessageID, contractMessage.MsgTypeName,
                contractMessage.Created, busDataItems);
        }
        /// <summary>
        /// Null input yields null, while an empty sequence yields an empty array. A duplicate key
        /// in any one message throws out of the whole batch.
        /// </summary>
        protected static VideoOS.SCH.Services.Business.Definitions.Custom.Message[] ConvertToBusMessages(IEnumerable<VideoOS.Management.Server.SCHmessage> contractMessages)
        {
            if (contractMessages == null)
            {
                return null;
            }

            List<VideoOS.SCH.Services.Business.Definitions.Custom.Message> busMessages = new List<VideoOS.SCH.Services.Business.Definitions.Custom.Message>();
            foreach (VideoOS.Management.Server.SCHmessage contractMessage in contractMessages)
            {
                busMessages.Add(ConvertToBusMessage(contractMessage));
            }

            return busMessages.ToArray();
        }

        /// <summary>
        /// Flattens the business message's data dictionary back into an array of key/value items,
        /// so item order is whatever the dictionary enumerates.
        /// </summary>
        protected static VideoOS.Management.Server.SCHmessage ConvertToContractMessage(VideoOS.SCH.Services.Business.Definitions.Custom.Message busMessage)
        {
            VideoOS.Management.Server.SCHmessage contractMessage = new VideoOS.Management.Server.SCHmessage();
            VideoOS.Management.Server.SCHmessageDataItem dataItem;

            List<VideoOS.Management.Server.SCHmessageDataItem> busDataItems = new List<VideoOS.Management.Server.SCHmessageDataItem>();
            foreach (MessageData busData in busMessage.Data.Values)
            {
                dataItem = new VideoOS.Management.Server.SCHmessageDataItem();
                dataItem.Key = busData.Key;
                dataItem.Value = busData.Value;

                busDataItems.Add(dataItem);
            }

            contractMessage.MessageID = busMessage.ID;
            contractMessage.MsgTypeName = busMessage.MessageTypeName;
            contractMessage.Created = busMessage.Created;
            contractMessage.DataItems = busDataItems.ToArray();

            return contractMessage;
        }
        /// <summary>
        /// Unlike the inbound conversion, both null and empty input give null here, so a caller
        /// with no messages receives null rather than an empty array. Count() walks the sequence
        /// once before the foreach walks it again.
        /// </summary>
        protected static VideoOS.Management.Server.SCHmessage[] ConvertToContractMessages(IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.Message> busMessages)
        {
            if (busMessages != null && busMessages.Count<VideoOS.SCH.Services.Business.Definitions.Custom.Message>() > 0)
            {
                List<VideoOS.Management.Server.SCHmessage> contractMessages = new List<VideoOS.Management.Server.SCHmessage>();

                foreach (VideoOS.SCH.Services.Business.Definitions.Custom.Message busMessage in busMessages)
                {
                    contractMessages.Add(ConvertToContractMessage(busMessage));
                }
                return contractMessages.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Builds the match expressions first, each pairing a key/value with an operator name. They
        /// are discarded if the session ID fails to parse.
        /// </summary>
        protected static VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch ConvertToBusMessageWatch(SCHwatchItem contractWatchItem)
        {
            List<MatchExpression> busMatchOperators = new List<MatchExpression>();

            foreach (SCHmatchExpression contractMatchExpr in contractWatchItem.MatchExpressions)
            {
                busMatchOperators.Add(new MatchExpression(new MessageData(contractMatchExpr.Data.Key, contractMatchExpr.Data.Value), contractMatchExpr.OperatorName));
            }

            Guid sessionID;
            // GuidUtil.GuidTryParse decides validity; on success the watch carries the parsed
            // session GUID, the type name and the match expressions.
            if (GuidUtil.GuidTryParse(contractWatchItem.SessionID, out sessionID))
            {
                return new VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch(sessionID, contractWatchItem.MsgTypeName,
                    busMatchOperators);
            }

            // On failure, error -204001 is recorded and logged in the current service context and
            // null is returned instead of throwing, so the caller can skip this watch.
            ServiceContext.Current.AddErrAndLog(-204001, "Incoming string ('" + contractWatchItem.SessionID + "') cannot be converted to a guid.", LogType.Error);

            return null;
        }
        /// <summary>
        /// Null input gives null, and watches that fail conversion are left out, so the result can
        /// be shorter than the input. For example, three items with one unparsable session ID give
        /// a two-element array, and the error stays recorded in the current context.
        /// </summary>
        protected static VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch[] ConvertToBusMessageWatchers(IEnumerable<SCHwatchItem> contractWatchItems)
        {
            if (contractWatchItems == null)
            {
                return null;
            }

            List<VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch> busMessageWatchers = new List<VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch>();
            VideoOS.SCH.Services.Business.Definitions.Custom.MessageWatch busMessageWatch;
            foreach (SCHwatchItem contractWatchItem in contractWatchItems)
            {
                busMessageWatch = ConvertToBusMessageWatch(contractWatchItem);

                if (busMessageWatch != null)
                {
                    busMessageWatchers.Add(busMessageWatch);
                }
            }

            return busMessageWatchers.ToArray();
        }

        /// <summary>
        /// Copies the client name and, when present, the member groups as an array. A null group
        /// list leaves MemberGroups at the contract object's default.
        /// </summary>
        protected static VideoOS.Management.Server.SCHclient ConvertToContractClient(ServiceChannelClient busClient)
        {
            VideoOS.Management.Server.SCHclient client = new VideoOS.Management.Server.SCHclient();

            client.ClientName = busClient.Name;

            if (busClient.MemberGroups != null)
            {
                client.MemberGroups = busClient.MemberGroups.ToArray();
            }

            return client;
        }
        /// <summary>
        /// Null input gives null; otherwise the result holds one contract client per business
        /// client, in input order.
        /// </summary>
        protected static VideoOS.Management.Server.SCHclient[] ConvertToContractClients(IEnumerable<ServiceChannelClient> busClients)
        {
            if (busClients == null)
            {
                return null;
            }

            List<VideoOS.Management.Server.SCHclient> contractClients = new List<VideoOS.Management.Server.SCHclient>();

            foreach (ServiceChannelClient client in busClients)
            {
                contractClients.Add(ConvertToContractClient(client));
            }

            return contractClients.ToArray();
        }

        protected static VideoOS.Management.Server.MatchOperator ConvertToContractMatchOperator(VideoOS.SCH.Services.Business.Definitions.Custom.MatchOperator busOperator)
        {
            return new VideoOS.Management.Server.MatchOperator { Name = busOperator.Name, Description = busOperator.Description };
        }
        /// <summary>
        /// Null input gives null; otherwise each operator is reduced to its name and description,
        /// in input order.
        /// </summary>
        protected static VideoOS.Management.Server.MatchOperator[] ConvertToContractMatchOperators(IEnumerable<VideoOS.SCH.Services.Business.Definitions.Custom.MatchOperator> busOperators)
        {
            if (busOperators == null)
            {
                return null;
            }

            List<VideoOS.Management.Server.MatchOperator> conOperators = new List<VideoOS.Management.Server.MatchOperator>();

            foreach (VideoOS.SCH.Services.Business.Definitions.Custom.MatchOperator busOperator in busOperators)
            {
                conOperators.Add(ConvertToContractMatchOperator(busOperator));
            }

            return conOperators.ToArray();
        }
        #endregion

        /// <summary>
        /// Declared with new rather than override, so it hides the base method: a call through a
        /// ServiceChannelService reference does not reach this version. It creates the context with
        /// untrusted client authentication and returns null on success. If creation or the
        /// message-log setting throws, it returns a failed status with code -200003 and the
        /// exception message.
        /// </summary>
        protected new OperationStatus InitiateServiceContext()
        {
            OperationStatus contractStatus = null;

            try
            {
                // Create service context
                ServiceContext.Create(false, ClientAuthenticationType.Untrusted, "", "", new TextLogger("ServiceChannel"), Application.GetMessageLogFileName(), 1);
                // Runs only after Create succeeds, and copies the application's message-log flag
                // into the new current context.
                ServiceContext.Current.MessageLogEnabled = Application.MessageLogEnabled;
            }
            catch (Exception ex)
            {
                Logger txtLogger = new TextLogger("ServiceChannel");

                txtLogger.Log(ex, "Exception occurred during service initiation [Authorisation + ServiceContext.Create()] in " + GetCallingMethodName(), LogType.Error);

                contractStatus = CreateContractStatus(-200003, ex.Message, OperationStatusEnum.Failed);
            }

            return contractStatus;
        }
        #endregion
    }
}
