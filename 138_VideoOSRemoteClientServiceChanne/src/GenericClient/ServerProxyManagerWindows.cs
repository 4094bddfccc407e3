/*
 * Static helpers that each make one service-channel call on behalf of a GenericClient and return
 * the server's reply object. Every method first throws if its token is already cancelled, opens a
 * new proxy or connection in a using block so it is disposed after the awaited call, and awaits
 * with ConfigureAwait(false). Message creation and the two operation-info queries log failures and
 * rethrow them. The calls made through CreateMessageWatchManager instead pass the exception to the
 * client's error handling, log it and return null, so their callers must treat null as failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ServiceModel.Channels;

using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    internal static class ServerProxyManagerWindows
    {
        /// <summary>
        /// Submits the messages in a single CreateMessagesAsync call and returns the reply with the
        /// status and the number of messages created. Failures, including an already cancelled
        /// token or a null list, are logged and rethrown.
        /// </summary>
        public static async Task<CreateMessagesMsgOut> SentMessagesAsync(List<SCHmessage> messagesToSend, List<SCHmessageDataItem> dataItemsToSend, GenericClient genericClient, CancellationToken cancellationToken)
        {
            SCHMessageCreatorManagerProxy messageMgr = null;
            CreateMessagesMsgOut _outMsg = null;
            try
            {
                // The token is checked only before the call and is not passed to the proxy, so
                // cancelling later does not stop a request in flight.
                cancellationToken.ThrowIfCancellationRequested();

                using (messageMgr = ProxyUtil.GetMessageCreatorManagerProxy(genericClient))
                {
                    // The list is copied to an array because the contract takes SCHmessage[];
                    // every helper here passes string.Empty as the identity token.
                    CreateMessagesMsgOut outMsg = await messageMgr.CreateMessagesAsync(messagesToSend.ToArray(), string.Empty).ConfigureAwait(false);
                    _outMsg = outMsg;
                }

                // The reply is captured inside the using block and returned after the proxy has
                // been disposed.
                return _outMsg;
            }
            catch (Exception ex)
            {
                // Logged at Error level, then rethrown with a bare throw so the caller gets the
                // original exception and stack trace.
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Asks the server for the connected clients. Of these helpers, only this one aborts the
        /// proxy channel on failure before logging and rethrowing.
        /// </summary>
        public static async Task<GetConnectedClientsMsgOut> GetConnectedClientNamesAsync(GenericClient genericClient, CancellationToken cancellationToken)
        {
            SCHOperationInfoManagerProxy messageOpInfoMgr = null;
            GetConnectedClientsMsgOut _outMsg = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageOpInfoMgr = ProxyUtil.GetOpInfoManagerProxy(genericClient))
                {
                    GetConnectedClientsMsgOut outMsg = await messageOpInfoMgr.GetConnectedClientsAsync(string.Empty).ConfigureAwait(false);
                    _outMsg = outMsg;
                }

                return _outMsg;
            }
            catch (Exception ex)
            {
                // The using block has already disposed the proxy by this point. The null check
                // covers failures before the proxy was assigned, and Abort, which ends the channel
                // at once, is skipped when the channel has already reached Closed.
                if (messageOpInfoMgr != null && messageOpInfoMgr.Instance.State != System.ServiceModel.CommunicationState.Closed)
                {
                    messageOpInfoMgr.Instance.Abort();
                }

                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Fetches the match operators the server offers; failures are logged and rethrown without
        /// aborting the proxy.
        /// </summary>
        public static async Task<GetAllMatchOperatorsMsgOut> GetMatchOperatorsAsync(GenericClient genericClient, CancellationToken cancellationToken)
        {
            SCHOperationInfoManagerProxy messageOpInfoMgr = null;
            GetAllMatchOperatorsMsgOut _outMsg = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageOpInfoMgr = ProxyUtil.GetOpInfoManagerProxy(genericClient))
                {
                    GetAllMatchOperatorsMsgOut outMsg = await messageOpInfoMgr.GetAllMatchOperatorsAsync(string.Empty).ConfigureAwait(false);
                    _outMsg = outMsg;
                }

                return _outMsg;
            }
            catch (Exception ex)
            {
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Opens a session under the client's ClientName; the reply holds the session ID and the
        /// recommended check interval.
        /// </summary>
        public static async Task<BeginSessionMsgOut> BeginSessionAsync(GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            BeginSessionMsgOut _outMsg = null;
            try
            {
                // A cancelled token throws here and lands in the catch below, so cancellation goes
                // to PrepareAndFireClientError and ends in a null result rather than an exception.
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    BeginSessionMsgOut outMsg = await messageWatchMgr.BeginSessionAsync(genericClient.ClientName, string.Empty).ConfigureAwait(false);
                    _outMsg = outMsg;
                }

                return _outMsg;
            }
            catch (Exception ex)
            {
                // Each watch-manager failure follows one order: PrepareAndFireClientError, then
                // ActivateRunningErrorState, then the log entry; the exception is not rethrown.
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            // This null is also the result when the connection could not be created, since
            // CreateMessageWatchManager runs inside the try.
            return null;
        }

        /// <summary>
        /// Ends the given session. The return type is qualified because this namespace also
        /// declares an OperationStatus enum with the same name.
        /// </summary>
        public static async Task<Contracts.schMain.OperationStatus> EndSessionAsync(string localSessionIDCopy, GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    // Returning inside the using block still disposes the connection before the
                    // result reaches the caller.
                    Contracts.schMain.OperationStatus outMsg = await messageWatchMgr.EndSessionAsync(localSessionIDCopy, string.Empty).ConfigureAwait(false);
                    return outMsg;
                }
            }
            catch (Exception ex)
            {
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Polls the server once for messages in the session, passing MillisecsToWaitForMsgs as the
        /// wait time.
        /// </summary>
        public static async Task<CheckForMessagesMsgOut> CheckForServerMessagesAsync(string localSessionIDCopy, GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    CheckForMessagesMsgOut outMsg = await messageWatchMgr.CheckForMessagesAsync(localSessionIDCopy, genericClient.MillisecsToWaitForMsgs, string.Empty).ConfigureAwait(false);
                    return outMsg;
                }
            }
            catch (Exception ex)
            {
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                // Unlike the other helpers, this log entry carries no additional text.
                genericClient.WriteToTextLog(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Sends all watch items with their match expressions in one call; the reply counts the
        /// expressions the server created.
        /// </summary>
        public static async Task<AddMatchExpressionsMsgOut> AddWatchAndExpressionsToServerAsync(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    // A null list throws at ToArray inside the try, so it is handled like any
                    // other failure and yields null.
                    AddMatchExpressionsMsgOut outMsg = await messageWatchMgr.AddMatchExpressionsAsync(watchItemsToSend.ToArray(), string.Empty).ConfigureAwait(false);
                    return outMsg;
                }
            }
            catch (Exception ex)
            {
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Removes one message type's watch from the session. The connection takes the session ID
        /// first and the type name second, the reverse of this method's parameter order.
        /// </summary>
        public static async Task<Contracts.schMain.OperationStatus> RemoveMessageWatchFromServerAsync(string messageTypeName, string localSessionIDCopy, GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    Contracts.schMain.OperationStatus outMsg = await messageWatchMgr.RemoveMessageWatchAsync(localSessionIDCopy, messageTypeName, string.Empty).ConfigureAwait(false);
                    return outMsg;
                }
            }
            catch (Exception ex)
            {
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Removes the match expressions listed in the watch items. Unlike adding, only an
        /// OperationStatus comes back, with no count.
        /// </summary>
        public static async Task<Contracts.schMain.OperationStatus> RemoveExpressionsFromServerAsync(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    Contracts.schMain.OperationStatus outMsg = await messageWatchMgr.RemoveMatchExpressionsAsync(watchItemsToSend.ToArray(), string.Empty).ConfigureAwait(false);
                    return outMsg;
                }
            }
            catch (Exception ex)
            {
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return null;
        }

        /// <summary>
        /// Clears every watch of the session in a single call.
        /// </summary>
        public static async Task<Contracts.schMain.OperationStatus> ClearMessageWatchersFromServerAsync(string localSessionIDCopy, GenericClient genericClient, CancellationToken cancellationToken)
        {
            IMessageWatchManagerConnection messageWatchMgr = null;
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (messageWatchMgr = genericClient.CreateMessageWatchManager())
                {
                    Contracts.schMain.OperationStatus outMsg = await messageWatchMgr.ClearMessageWatchersAsync(localSessionIDCopy, string.Empty).ConfigureAwait(false);
                    return outMsg;
                }
            }
            catch (Exception ex)
            {
                genericClient.PrepareAndFireClientError(ex);
                genericClient.ActivateRunningErrorState();
                genericClient.WriteToTextLog(ex, $"Exception occurred during {genericClient.GetMethodName()}()", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return null;
        }
    }
}
