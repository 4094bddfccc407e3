namespace VideoOS.SCH.Clients.Generic
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Base;
    using Contracts.schMain;
    using Old;

    /// <summary> Static wrapper methods calling the server services through proxies that use the BasicHttpBinding. </summary>
    [Obsolete("Intended only for backwards compatibility")]
    internal static class ServerProxyManagerBasicOld
    {
        /// <summary> Sends the messages to the server. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="messagesToSend"> The messages to send. </param>
        /// <param name="dataItemsToSend"> The data items to send. May be null. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> A CreateMessagesMsgOut. </returns>
        public static CreateMessagesMsgOut SentMessages_Basic(List<SCHmessage> messagesToSend, List<SCHmessageDataItem> dataItemsToSend, GenericClientOld genericClient)
        {
            // The proxy is declared outside the try so the catch can abort it and report its URL.
            SCHMessageCreatorManagerClient proxy = null;
            try
            {
                // The base URL is recalculated on every call, so a URL marked not working can be
                // replaced by a different one on the next attempt.
                proxy = ProxyUtilOld.GetMessageCreatorManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                // The data items argument is not sent. Only the messages go to CreateMessages.
                var result = proxy.CreateMessages(messagesToSend.ToArray(), genericClient.CommSettings.IdentityToken);
                // Close runs before the URL is marked working. A failure while closing still
                // counts as an error for that URL.
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                // A null proxy means creation failed, for example from a bad URI. In that case no
                // URL is marked, because none is known.
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    // Abort is used instead of Close because a faulted channel throws when closed
                    // gracefully.
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
                // The send and info methods rethrow after logging. The session and watch methods
                // instead fire a client error event and return null.
                throw;
            }
        }

        // --------- Message operation info proxy methods --------------

        /// <summary> Gets a list of client names, for all currently connected client programs. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> The connected client names. </returns>
        public static GetConnectedClientsMsgOut GetConnectedClientNames_Basic(GenericClientOld genericClient)
        {
            SCHOperationInfoManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetOpInfoManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                var result = proxy.GetConnectedClients(genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
                throw;
            }
        }

        /// <summary> Gets a list of the match operators defined on the server. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> The match operators. </returns>
        public static GetAllMatchOperatorsMsgOut GetMatchOperators_Basic(GenericClientOld genericClient)
        {
            SCHOperationInfoManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetOpInfoManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                var result = proxy.GetAllMatchOperators(genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
                throw;
            }
        }

        // --------- Message watch proxy methods --------------

        /// <summary> Begins a session on the server, by creating and initializing an empty message queue. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> A new local session ID. </returns>
        public static BeginSessionMsgOut BeginSession_Basic(GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                var result = proxy.BeginSession(genericClient.ClientName, genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                // The error is raised to subscribers before logging. Callers must treat a null
                // result as failure.
                genericClient.PrepareAndFireClientError(ex);
                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
            }
            // Null is returned only from the catch path. A successful call returns the server's
            // result, which may itself be null.
            return null;
        }

        /// <summary> Ends/removes/closes this sessions on the server. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="localSessionIDCopy"> Identifier for the copy of the local session. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> An OperationStatus. </returns>
        public static Contracts.schMain.OperationStatus EndSession_Basic(string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                // The session ID is passed as a string copy. The server ends that session no
                // matter which URL handled BeginSession.
                var result = proxy.EndSession(localSessionIDCopy, genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(ex);
                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
            }
            return null;
        }

        /// <summary> Checks if any of the defined match expressions have triggered any new messages to the session queue. Delivers new messages, and possibly message data items. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="localSessionIDCopy"> Identifier for the copy of the local session. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> A CheckForMessagesMsgOut. </returns>
        public static CheckForMessagesMsgOut CheckForServerMessages_Basic(string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                // The server may hold this call for up to MillisecsToWaitForMsgs. This time must
                // stay below the receive and send timeouts, or polling will time out and mark the
                // URL not working.
                var result = proxy.CheckForMessages(localSessionIDCopy, genericClient.MillisecsToWaitForMsgs, genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }
                genericClient.PrepareAndFireClientError(ex);
                // A null log text is passed here, unlike the other methods. Repeated polling
                // failures are therefore logged without the method name.
                genericClient.WriteToTextLog(ex, null, LogType.Error);
            }
            return null;
        }

        /// <summary> Adds a set of match expressions to the message queue. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="localSessionIDCopy"> Identifier for the copy of the local session. </param>
        /// <param name="watchItemsToSend"> The watch items to send. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> An AddMatchExpressionsMsgOut. </returns>
        public static AddMatchExpressionsMsgOut AddWatchAndExpressionsToServer_Basic(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                // The session ID is not sent. The watch items must identify their own session.
                var result = proxy.AddMatchExpressions(watchItemsToSend.ToArray(), genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(ex);
                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
            }
            return null;
        }

        /// <summary> Removes the match expressions for specified messageType. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="messageTypeName">          Name of the message type. </param>
        /// <param name="localSessionIDCopy">       Identifier for the copy of the local session. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> An OperationStatus. </returns>
        public static Contracts.schMain.OperationStatus RemoveMessageWatchFromServer_Basic(string messageTypeName, string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                // The argument order is session, then type name, which differs from this method's
                // own parameter order.
                var result = proxy.RemoveMessageWatch(localSessionIDCopy, messageTypeName, genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(ex);
                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
            }
            return null;
        }

        /// <summary> Removes a set of match expressions from the message queue. No errors if the expression do not exist. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="localSessionIDCopy"> Identifier for the copy of the local session. </param>
        /// <param name="watchItemsToSend"> The watch items to send. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> An OperationStatus. </returns>
        public static Contracts.schMain.OperationStatus RemoveExpressionsFromServer_Basic(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                var result = proxy.RemoveMatchExpressions(watchItemsToSend.ToArray(), genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(ex);
                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
            }
            return null;
        }

        /// <summary> Clears all match expression from the message queue. </summary>
        /// <exception cref="Exception"> Thrown when an exception error condition occurs. </exception>
        /// <param name="localSessionIDCopy"> Identifier for the copy of the local session. </param>
        /// <param name="genericClient">  The generic coordinator client. </param>
        /// <returns> An OperationStatus. </returns>
        public static Contracts.schMain.OperationStatus ClearMessageWatchersFromServer_Basic(string localSessionIDCopy, GenericClientOld genericClient)
        {
            SCHMessageWatchManagerClient proxy = null;
            try
            {
                proxy = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClient.CommSettings.CalculateServerBaseUrl(),
                    genericClient.CommSettings.ConnectAsUserName, genericClient.CommSettings.ConnectAsPassword, genericClient.CommSettings.TimeoutInSeconds);

                var result = proxy.ClearMessageWatchers(localSessionIDCopy, genericClient.CommSettings.IdentityToken);
                proxy.Close();

                genericClient.SetUrlToWorking(proxy.ServiceBaseUrl);

                return result;
            }
            catch (Exception ex)
            {
                if (proxy != null && proxy.State != CommunicationState.Closed)
                {
                    proxy.Abort();
                    genericClient.SetUrlToNotWorking(proxy.ServiceBaseUrl);
                }

                genericClient.PrepareAndFireClientError(ex);
                genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
            }
            return null;
        }
    }
}
