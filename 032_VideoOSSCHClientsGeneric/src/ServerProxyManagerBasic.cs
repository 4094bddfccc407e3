/*
 * Runs each server operation as one short-lived call: a proxy is built for the base URL the
 * client's comm settings compute, using the client's user name, password and timeout. One
 * operation is then invoked with the identity token and the proxy is closed. After a successful
 * close, the URL is reported to genericClient as working. On an exception, a proxy that exists and
 * is not yet closed is aborted and its URL is reported as not working. Message sending and the two
 * lookup calls log and rethrow, while the session and watch calls fire a client error, log, and
 * return null.
 */
using System;
using System.Collections.Generic;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// Keeps no state: each method takes every setting it needs from the passed GenericClient, and
    /// no proxy outlives a single method call.
    /// </summary>
    internal static class ServerProxyManagerBasic
    {
        /// <summary>
        /// Send message(s) and data item(s) to the server.
        /// </summary>
        /// <param name="messagesToSend"></param>
        /// <param name="dataItemsToSend"></param>
        /// <returns></returns>
        public static CreateMessagesMsgOut SentMessages_Basic(List<SCHmessage> messagesToSend, List<SCHmessageDataItem> dataItemsToSend, GenericClient genericClient)
        {
            // Declared outside the try so the catch block can tell whether the proxy was ever
            // created. It stays null if building it throws, and then no URL status is changed.
            schMessageCreatorManagerProxy proxy = null;
            try
            {
                // The base URL is computed for each call rather than cached here, so status
                // changes reported by earlier calls can affect which server this call reaches.
                proxy = ProxyUtil.GetMessageCreatorManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // ToArray copies the list into the array form the contract takes. A null list
                // throws here, after the proxy exists, so the catch aborts it and marks its URL
                // not working.
                CreateMessagesMsgOut createResult = proxy.CreateMessages(messagesToSend.ToArray(), genericClient.CommSettings.IdentityToken);
                // Close comes before reporting success, so a URL is only marked working once both
                // the call and the orderly shutdown have succeeded.
                proxy.Close();
                // ServiceBaseUrl is read back from the proxy rather than recomputed, so the status
                // is recorded against the URL this call actually used.
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return createResult;
            }
            catch (Exception inner)
            {
                // The Closed check skips the abort when the failure came after a successful Close,
                // for example from SetUrlToWorking. In that case the URL is not marked not
                // working.
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    // Abort is used rather than Close because closing a faulted WCF channel throws
                    // again, while Abort tears the channel down at once.
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
                // A bare throw rethrows the original exception with its stack trace, so callers
                // must handle failures themselves; this method never returns null on error.
                throw;
            }
        }

        /// <summary>
        /// Retrieve a string array containing the names of all connected schClients from the server.
        /// </summary>
        /// <returns></returns>
        public static GetConnectedClientsMsgOut GetConnectedClientNames_Basic(GenericClient genericClient)
        {
            schOperationInfoManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetOpInfoManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // Only the identity token is sent, with no session ID, so this can be called
                // before any session exists.
                GetConnectedClientsMsgOut connectedClients = proxy.GetConnectedClients(genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return connectedClients;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
                // As with message sending, failures are rethrown here rather than turned into a
                // null result.
                throw;
            }
        }

        /// <summary>
        /// Retrieve the match operators
        /// </summary>
        /// <returns></returns>
        public static GetAllMatchOperatorsMsgOut GetMatchOperators_Basic(GenericClient genericClient)
        {
            schOperationInfoManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetOpInfoManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // Same call pattern as the connected-clients lookup, on the same proxy type, with
                // only the identity token as input.
                GetAllMatchOperatorsMsgOut matchOperatorsMsg = proxy.GetAllMatchOperators(genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return matchOperatorsMsg;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
                // Rethrown after logging, so the caller sees the original exception.
                throw;
            }
        }

        /// <summary>
        /// Creates a session at the server. 
        /// </summary>
        /// <returns>
        /// BeginSessionMsgOut object. Null if an exception occurs.
        /// </returns>
        public static BeginSessionMsgOut BeginSession_Basic(GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            // Needs no outer scope: it is only returned from inside the try, and the failure path
            // returns a literal null.
            BeginSessionMsgOut startResult = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // The client name and identity token are the only inputs here, unlike the later
                // watch calls, which take a session ID.
                startResult = proxy.BeginSession(genericClient.ClientName, genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return startResult;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                // Unlike the first three methods, the error is raised to the client and then
                // swallowed, so the caller must treat null as failure. The client error is fired
                // before the log line is written.
                genericClient.PrepareAndFireClientError(inner);
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
            }
            // Reached only through the catch block, since the try returns on success.
            return null;
        }

        /// <summary>
        /// Destroys a session at the server. 
        /// </summary>
        /// <param name="localSessionIDCopy"></param>
        /// <returns>
        /// OperationStatus object. Null if an exception occurs.
        /// </returns>
        public static OperationStatus EndSession_Basic(string localSessionIDCopy, GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // The session ID is passed as given. This method keeps no session state and does
                // not clear any copy the caller holds.
                OperationStatus opStatus = proxy.EndSession(localSessionIDCopy, genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return opStatus;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                // Same failure path as BeginSession_Basic: the client error is fired, then the
                // exception is logged, then null is returned.
                genericClient.PrepareAndFireClientError(inner);
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Checks for new SCHmessage objects matching the client's Match expressions created and waits up to millisecsToWaitForMsgs for new messages to arrive before returning. 
        /// This method is typically run repeatedly from a polling thread to check if any new messages needs to be passed back to the matching client.
        /// </summary>
        /// <param name="localSessionIDCopy"></param>
        /// <returns>
        /// CheckForMessagesMsgOut object. Null if an exception occurs.
        /// </returns>
        public static CheckForMessagesMsgOut CheckForServerMessages_Basic(string localSessionIDCopy, GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // Passes the client's MillisecsToWaitForMsgs as the server-side wait, so a single
                // call can last up to that wait before returning.
                CheckForMessagesMsgOut checkResult = proxy.CheckForMessages(localSessionIDCopy, genericClient.MillisecsToWaitForMsgs, genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return checkResult;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.PrepareAndFireClientError(inner);
                // No additional text is logged here, unlike the other methods, which pass the
                // method name. When this is polled repeatedly, each failed poll writes one log
                // entry.
                genericClient.WriteToTextLog(inner, null, LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Sends both MessageWatchers and MatchExpressions to the server in a SCHwatchItem object. This method is called when the client should connect to a specific message type.
        /// </summary>
        /// <param name="localSessionIDCopy"></param>
        /// <param name="watchItemsToSend"></param>
        /// <returns>
        /// AddMatchExpressionsMsgOut object. Null if an exceptions occurs.
        /// </returns>
        public static AddMatchExpressionsMsgOut AddWatchAndExpressionsToServer_Basic(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // Each watch item carries both its watchers and its match expressions. A null list
                // throws after the proxy exists, so that URL is then marked not working.
                AddMatchExpressionsMsgOut addResult = proxy.AddMatchExpressions(watchItemsToSend.ToArray(), genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return addResult;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.PrepareAndFireClientError(inner);
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
            }
            // As in the other session calls, null is the only failure signal the caller gets.
            return null;
        }

        /// <summary>
        /// Removes a message watch from the server. This method is typically called when the clients wants to stop receiving messages of a certain message type.
        /// </summary>
        /// <param name="localSessionIDCopy"></param>
        /// <returns>
        /// OperationStatus object. Null if an exception occurs.
        /// </returns>
        public static OperationStatus RemoveMessageWatchFromServer_Basic(string messageTypeName, string localSessionIDCopy, GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // The server call takes the session ID first and then the message type name, the
                // reverse of this method's parameter order, so keep the two strings in this order
                // when editing.
                OperationStatus opStatus = proxy.RemoveMessageWatch(localSessionIDCopy, messageTypeName, genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return opStatus;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.PrepareAndFireClientError(inner);
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Removes a list of match expressions from the server. This method is typically called when the client changes its mind about an expression.
        /// </summary>
        /// <param name="localSessionIDCopy"></param>
        /// <param name="watchItemsToSend"></param>
        /// <returns>
        /// OperationStatus object. Null if an exception occurs.
        /// </returns>
        public static OperationStatus RemoveExpressionsFromServer_Basic(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // Removal takes the same watch-item array shape as
                // AddWatchAndExpressionsToServer_Basic, so both calls can be fed from the same
                // kind of list.
                OperationStatus opStatus = proxy.RemoveMatchExpressions(watchItemsToSend.ToArray(), genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return opStatus;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.PrepareAndFireClientError(inner);
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
            }
            return null;
        }

        /// <summary>
        /// Removes all of the client's MessageWatchers from the server. This method is typically called when the client should stop receiving any messages.
        /// </summary>
        /// <param name="localSessionIDCopy"></param>
        /// <returns>
        /// OperationStatus object. Null if an exception occurs.
        /// </returns>
        public static OperationStatus ClearMessageWatchersFromServer_Basic(string localSessionIDCopy, GenericClient genericClient)
        {
            schMessageWatchManagerProxy proxy = null;
            try
            {
                proxy = ProxyUtil.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);
                // Clears every watcher of the given session in one call, so no per-type
                // RemoveMessageWatch calls are needed to stop all messages.
                OperationStatus opStatus = proxy.ClearMessageWatchers(localSessionIDCopy, genericClient.CommSettings.IdentityToken);
                proxy.Close();
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);
                return opStatus;
            }
            catch (Exception inner)
            {
                if (proxy != null && proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.PrepareAndFireClientError(inner);
                genericClient.WriteToTextLog(inner, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Exception);
            }
            // Null here means the error was already fired to the client and logged.
            return null;
        }
    }
}
