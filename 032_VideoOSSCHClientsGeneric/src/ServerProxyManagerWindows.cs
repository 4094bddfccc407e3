/*
 * Wraps each SCH server operation in a one-shot call: get a proxy from ProxyUtil for the given
 * GenericClient, make one service call, close the channel and return the reply. No state is kept
 * between calls, and every method opens and closes its own proxy. On failure, the channel is
 * aborted unless it is already closed. The message-creation and operation-info calls log the error
 * and rethrow it. The session and watch calls instead report the error through the client, put the
 * client into its running error state, log it and return null, so their callers must check for
 * null.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;

namespace VideoOS.SCH.Clients.Generic
{
  static internal class ServerProxyManagerWindows
  {
    /// <summary>
    /// Turns the message list into an array for CreateMessages. If messagesToSend is null, ToArray
    /// throws after the proxy already exists, so the catch aborts that open proxy before logging
    /// and rethrowing.
    /// </summary>
    public static CreateMessagesMsgOut SentMessages(List<SCHmessage> messagesToSend, List<SCHmessageDataItem> dataItemsToSend, GenericClient genericClient)
    {
      // Starts as null so the catch can tell whether ProxyUtil returned a proxy before the
      // failure.
      SCHMessageCreatorManagerProxy schMessageCreatorManagerProxy = null;

      try
      {
        schMessageCreatorManagerProxy = ProxyUtil.GetMessageCreatorManagerProxy(genericClient);
        var sentMessage = schMessageCreatorManagerProxy.CreateMessages(messagesToSend.ToArray(), String.Empty);
        // Closed only after the reply is in hand. If Close itself throws, the catch sees a channel
        // that is not Closed and aborts it.
        schMessageCreatorManagerProxy.Instance.Close();
        return sentMessage;
      }
      catch (Exception ex)
      {
        // The null-conditional check covers ProxyUtil throwing before assignment, which leaves the
        // variable null. Abort is used because Close on a faulted WCF channel throws again.
        if (schMessageCreatorManagerProxy?.Instance != null && schMessageCreatorManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageCreatorManagerProxy.Instance.Abort();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);

        // Rethrows with the original stack trace, so the caller must handle the failure; this
        // method never returns null on error.
        throw;
      }
    }

    /// <summary>
    /// Same open-call-close pattern as SentMessages and the same rethrow-on-error policy, applied
    /// to the operation-info service's connected-client query.
    /// </summary>
    public static GetConnectedClientsMsgOut GetConnectedClientNames(GenericClient genericClient)
    {
      SCHOperationInfoManagerProxy opInfoManagerProxy = null;
      try
      {
        opInfoManagerProxy = ProxyUtil.GetOpInfoManagerProxy(genericClient);
        var connectedClients = opInfoManagerProxy.GetConnectedClients(String.Empty);
        opInfoManagerProxy.Instance.Close();
        return connectedClients;
      }
      catch (Exception ex)
      {
        if (opInfoManagerProxy?.Instance != null && opInfoManagerProxy.Instance.State != CommunicationState.Closed)
          opInfoManagerProxy.Instance.Abort();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
        throw;
      }
    }

    /// <summary>
    /// Same pattern against the operation-info service, fetching the match operators; errors are
    /// logged and rethrown rather than turned into null.
    /// </summary>
    public static GetAllMatchOperatorsMsgOut GetMatchOperators(GenericClient genericClient)
    {
      SCHOperationInfoManagerProxy opInfoManagerProxy = null;
      try
      {
        opInfoManagerProxy = ProxyUtil.GetOpInfoManagerProxy(genericClient);
        var allMatchOperators = opInfoManagerProxy.GetAllMatchOperators(String.Empty);
        opInfoManagerProxy.Instance.Close();
        return allMatchOperators;
      }
      catch (Exception ex)
      {
        if (opInfoManagerProxy?.Instance != null && opInfoManagerProxy.Instance.State != CommunicationState.Closed)
          opInfoManagerProxy.Instance.Abort();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);

        throw;
      }
    }

    /// <summary>
    /// Opens a session on the watch service under genericClient.ClientName. Unlike the methods
    /// above, a failure is absorbed here and shows up to the caller only as a null return.
    /// </summary>
    public static BeginSessionMsgOut BeginSession(GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;
      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        var beginSession = schMessageWatchManagerProxy.BeginSession(genericClient.ClientName, String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return beginSession;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        // The error is fired to the client first, then the client is switched into its running
        // error state, and only then is it written to the text log.
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
      }
      // Reached only when the catch ran, because the try block returns on success.
      return null;
    }

    /// <summary>
    /// Ends the session whose ID the caller passes in. On any failure it returns null rather than
    /// an OperationStatus, after the same error reporting as BeginSession.
    /// </summary>
    public static Contracts.schMain.OperationStatus EndSession(string localSessionIDCopy, GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;
      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        var endSession = schMessageWatchManagerProxy.EndSession(localSessionIDCopy, String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return endSession;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
      }
      return null;
    }

    /// <summary>
    /// Polls the watch service for pending messages, passing the session ID and the client's
    /// MillisecsToWaitForMsgs value along with the empty string that every call in this class
    /// sends.
    /// </summary>
    public static CheckForMessagesMsgOut CheckForServerMessages(string localSessionIDCopy, GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;

      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        var checkForMessages = schMessageWatchManagerProxy.CheckForMessages(localSessionIDCopy, 
          genericClient.MillisecsToWaitForMsgs, String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return checkForMessages;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        // Logs with null text, unlike the other methods, which build a message from GetMethodName.
        genericClient.WriteToTextLog(ex, null, LogType.Error);
      }
      return null;
    }

    /// <summary>
    /// Sends the watch items to AddMatchExpressions as an array. A null list throws inside the try,
    /// so it ends in the error-state path and a null return.
    /// </summary>
    public static AddMatchExpressionsMsgOut AddWatchAndExpressionsToServer(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;
      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        var addMatchExpressions = schMessageWatchManagerProxy.AddMatchExpressions(watchItemsToSend.ToArray(), String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return addMatchExpressions;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
      }
      return null;
    }

    public static Contracts.schMain.OperationStatus RemoveMessageWatchFromServer(string messageTypeName, string localSessionIDCopy, GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;
      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        // The session ID is passed before the message type name, the reverse of this method's own
        // parameter order.
        var removeMessageWatch = schMessageWatchManagerProxy.RemoveMessageWatch(localSessionIDCopy, messageTypeName, String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return removeMessageWatch;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
      }
      return null;
    }

    /// <summary>
    /// Removes the given watch items' expressions via RemoveMatchExpressions. Failures, including a
    /// null list, yield null after the client is put into its error state.
    /// </summary>
    public static Contracts.schMain.OperationStatus RemoveExpressionsFromServer(string localSessionIDCopy, List<SCHwatchItem> watchItemsToSend, GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;
      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        var removeMatchExpressions = schMessageWatchManagerProxy.RemoveMatchExpressions(watchItemsToSend.ToArray(), String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return removeMatchExpressions;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
      }
      return null;
    }

    /// <summary>
    /// Asks the watch service to clear the watchers for the given session ID. It follows the same
    /// close-on-success, abort-on-failure and null-on-error pattern as the other session methods.
    /// </summary>
    public static Contracts.schMain.OperationStatus ClearMessageWatchersFromServer(string localSessionIDCopy, GenericClient genericClient)
    {
      SCHMessageWatchManagerProxy schMessageWatchManagerProxy = null;
      try
      {
        schMessageWatchManagerProxy = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
        var clearMessageWatchers = schMessageWatchManagerProxy.ClearMessageWatchers(localSessionIDCopy, String.Empty);
        schMessageWatchManagerProxy.Instance.Close();
        return clearMessageWatchers;
      }
      catch (Exception ex)
      {
        if (schMessageWatchManagerProxy?.Instance != null && schMessageWatchManagerProxy.Instance.State != CommunicationState.Closed)
          schMessageWatchManagerProxy.Instance.Abort();
        genericClient.PrepareAndFireClientError(ex);
        genericClient.ActivateRunningErrorState();
        genericClient.WriteToTextLog(ex, "Exception occurred during " + genericClient.GetMethodName() + "()", LogType.Error);
      }
      return null;
    }
  }
}
