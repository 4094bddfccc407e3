/*
 * Runs one remote service-channel operation per call, each over a new WCF client proxy: sending
 * messages, listing connected clients and match operators, and opening, polling, changing and
 * ending a watch session. Each method follows the same sequence. It asks the client's
 * communication settings for a server base URL and builds a proxy with that URL plus the stored
 * credentials, timeout and clock-skew limit. It then makes the call with the identity token,
 * closes the proxy and reports the URL as working. On failure the proxy is aborted and the URL is
 * reported as not working; the first three methods log and rethrow, while the session and watch
 * methods fire the client error event, may switch the client into its running error state, log,
 * and return null.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;
using VideoOS.SCH.Clients.Generic.Old;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// Every member is static and works on the GenericClientOld passed in, using its settings, URL
    /// bookkeeping, logging and error events, so the class keeps no state of its own between calls.
    /// </summary>
    [Obsolete("Intended only for backwards compatibility")]
    internal static class ServerProxyManagerWindowsOld
    {
        /// <summary>
        /// Sends the messages in one CreateMessages call. The list is copied to an array inside the
        /// try, so a null list throws there and is logged and rethrown like any transport failure.
        /// </summary>
        public static CreateMessagesMsgOut SentMessages_Windows(List<SCHmessage> messagesToSend, List<SCHmessageDataItem> dataItemsToSend, GenericClientOld genericClient)
        {
            // Declared outside the try so the catch block can tell whether a proxy was ever
            // created; if building it throws, proxy stays null and no URL is marked as failed.
            SCHMessageCreatorManagerClient proxy = null;
            try
            {
                // The base URL is computed again on every call rather than kept in a field, so
                // each request goes to whatever server the settings select at that moment.
                proxy = ProxyUtilOld.GetMessageCreatorManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                // The identity token is passed with each request, alongside the credentials the
                // proxy was built with.
                CreateMessagesMsgOut createMessageReturn = proxy.CreateMessages(messagesToSend.ToArray(), genericClient.CommSettings.IdentityToken);

                // Close comes before the success report, so a URL is marked working only after
                // both the call and an orderly shutdown of the channel have completed.
                proxy.Close();

                // The URL reported is read back from the proxy rather than taken from the settings
                // again, so it is the address this request actually used.
                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return createMessageReturn;
            }
            catch (Exception e)
            {
                // A proxy already in the Closed state means the failure came after Close, while
                // reporting success; then the channel needs no abort and its URL is not marked as
                // failed.
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    // Abort tears the channel down without the closing exchange, which on a
                    // faulted WCF channel would throw again and hide the original exception.
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                // The log text names the calling method through GetMethodName, so entries show
                // which operation failed.
                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);

                // A bare throw keeps the original stack trace; callers of this method and the next
                // two must handle the exception themselves.
                throw;
            }
        }

        /// <summary>
        /// Asks the server for the connected clients' names; failures are handled as in
        /// SentMessages_Windows, reaching the caller after logging.
        /// </summary>
        public static GetConnectedClientsMsgOut GetConnectedClientNames_Windows(GenericClientOld genericClient)
        {
            SCHOperationInfoManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetOpInfoManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                GetConnectedClientsMsgOut connectedClientsReturn = proxy.GetConnectedClients(genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return connectedClientsReturn;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);

                throw;
            }
        }

        /// <summary>
        /// Fetches every match operator the server offers, with the same open, call, close and
        /// report sequence and the same rethrow on failure.
        /// </summary>
        public static GetAllMatchOperatorsMsgOut GetMatchOperators_Windows(GenericClientOld genericClient)
        {
            SCHOperationInfoManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetOpInfoManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                GetAllMatchOperatorsMsgOut matchOperatorsReturn = proxy.GetAllMatchOperators(genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return matchOperatorsReturn;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);

                throw;
            }
        }

        /// <summary>
        /// Opens a server session under the client's name. Unlike the three methods above, failures
        /// are not rethrown: the caller gets null and must treat it as a failed start.
        /// </summary>
        public static BeginSessionMsgOut BeginSession_Windows(GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                BeginSessionMsgOut result = proxy.BeginSession(genericClient.ClientName, genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                // The error event fires before the running error state check and the log entry, so
                // listeners hear of every failure, including those that leave the client out of
                // the error state.
                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);
            }

            // Reached only through the catch block, since the try returns on success.
            return null;
        }

        /// <summary>
        /// Ends the session named by localSessionIDCopy. A null return means the request itself
        /// failed, which is distinct from any OperationStatus the server sends back.
        /// </summary>
        public static Contracts.schMain.OperationStatus EndSession_Windows(string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                Contracts.schMain.OperationStatus result = proxy.EndSession(localSessionIDCopy, genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                // The running error state is entered only when the settings hold no service URLs
                // at all or every URL has been tried; while any URL remains untested, only the
                // error event and the log record the failure.
                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);
            }

            return null;
        }

        /// <summary>
        /// Asks the server for messages for the session, passing MillisecsToWaitForMsgs along with
        /// the session ID; on failure it returns null like the other session methods.
        /// </summary>
        public static CheckForMessagesMsgOut CheckForServerMessages_Windows(string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                CheckForMessagesMsgOut result = proxy.CheckForMessages(localSessionIDCopy, genericClient.MillisecsToWaitForMsgs, genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                // This log call passes null as the extra text, so unlike the other methods its
                // entry does not name the failing method.
                genericClient.WriteToTextLog(e, null, Base.LogType.Error);
            }

            return null;
        }

        /// <summary>
        /// Registers the given watch items with the server in one batch. The list is copied to an
        /// array inside the try, so a null list ends in the catch block and a null result.
        /// </summary>
        public static AddMatchExpressionsMsgOut AddWatchAndExpressionsToServer_Windows(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                AddMatchExpressionsMsgOut result = proxy.AddMatchExpressions(watchItemsToSend.ToArray(), genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);
            }

            return null;
        }

        /// <summary>
        /// Drops the watch for one message type from the session; the server call takes the session
        /// ID before the type name, the reverse of this method's parameter order.
        /// </summary>
        public static Contracts.schMain.OperationStatus RemoveMessageWatchFromServer_Windows(string messageTypeName, string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                Contracts.schMain.OperationStatus result = proxy.RemoveMessageWatch(localSessionIDCopy, messageTypeName, genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);
            }

            return null;
        }

        /// <summary>
        /// Removes the match expressions carried by the given watch items as one batch, the
        /// counterpart of AddWatchAndExpressionsToServer_Windows.
        /// </summary>
        public static Contracts.schMain.OperationStatus RemoveExpressionsFromServer_Windows(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                Contracts.schMain.OperationStatus result = proxy.RemoveMatchExpressions(watchItemsToSend.ToArray(), genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);
            }

            return null;
        }

        /// <summary>
        /// Removes every message watcher registered for the session in a single server call.
        /// </summary>
        public static Contracts.schMain.OperationStatus ClearMessageWatchersFromServer_Windows(string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy(genericClient.CommSettings.CalculateServerBaseUrl(), genericClient.CommSettings.UseServiceChannelLogicalAddress, genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.ConnectAsAnonymous, genericClient.CommSettings.TimeoutInSeconds, genericClient.CommSettings.MaxClockSkewInMinutes);

                Contracts.schMain.OperationStatus result = proxy.ClearMessageWatchers(localSessionIDCopy, genericClient.CommSettings.IdentityToken);

                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception e)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(e);

                // Check if we should engage Running error state
                if (genericClient.CommSettings.ServiceUrlCount == 0 || genericClient.CommSettings.AllUrlsTested)
                    genericClient.ActivateRunningErrorState();

                genericClient.WriteToTextLog(e, "Exception occurred during " + genericClient.GetMethodName() + "()", Base.LogType.Error);
            }

            return null;
        }
    }
}
