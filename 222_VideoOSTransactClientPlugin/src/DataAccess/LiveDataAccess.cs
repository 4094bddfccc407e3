/*
 * Keeps a live feed of transaction lines for one source from the Transact query service and
 * reports service problems to the Smart Client message area. StartLiveSessionAsync opens a session
 * and stores its id and the preceding-line count. GetLiveLinesAsync then polls that session, and
 * it reopens the session with the stored count whenever the id is empty or the service rejects it.
 * StopLiveSessionAsync ends the session. Each call retries in a loop until it succeeds or its
 * token is cancelled, except for the source errors that StartLiveSessionAsync rethrows.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Platform.Transact.Services.Exceptions;
using VideoOS.Transact.ClientPlugin.Resources;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
    internal class LiveDataAccess : ILiveDataAccess
    {
        /// <summary>
        /// Pause taken before a poll only when the previous poll returned lines; after an empty
        /// poll the next request goes out at once.
        /// </summary>
        private static readonly TimeSpan _liveLinesRequestDelay = TimeSpan.FromMilliseconds(200);
        /// <summary>
        /// Wait between attempts after any failed service call.
        /// </summary>
        private static readonly TimeSpan _retryDelay = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Sent with each GetLiveLines request as its Timeout value.
        /// </summary>
        private static readonly TimeSpan _getLiveLinesTimeout = TimeSpan.FromSeconds(30);
        private readonly Guid _sourceId;
        private readonly ITransactQueryClient _queryClient;
        /// <summary>
        /// Guid.Empty means no open session: GetLiveLinesAsync opens one on seeing it, and
        /// StopLiveSessionAsync then has nothing to stop.
        /// </summary>
        private Guid _currentSessionId = Guid.Empty;
        /// <summary>
        /// True when the last successful poll returned no lines, which makes the next
        /// GetLiveLinesAsync skip the 200 ms pause.
        /// </summary>
        private bool _lastLiveLinesTimedOut;
        /// <summary>
        /// Static, so every instance in the process posts and clears its messages under this same
        /// id.
        /// </summary>
        private static readonly Guid _errorMessageId = Guid.NewGuid();
        /// <summary>
        /// Set by ShowErrorMessage. ClearErrorMessage posts a clear only while this is true.
        /// </summary>
        private bool _errorMessageShown;
        /// <summary>
        /// Kept from the last StartLiveSessionAsync call so that a session reopened by
        /// GetLiveLinesAsync asks for the same count. It stays 0 if no session was ever started.
        /// </summary>
        private int _precedingLines;

        public LiveDataAccess(ITransactQueryClient queryClient, Guid sourceId)
        {
            _queryClient = queryClient;
            _sourceId = sourceId;
        }

        public Guid SourceId => _sourceId;

        /// <summary>
        /// Loops until the service opens a session, then returns the lines the service sent with
        /// it, up to precedingLines of them.
        /// </summary>
        public async Task<IEnumerable<TransactionLine>> StartLiveSessionAsync(int precedingLines, CancellationToken cancellationToken)
        {
            _precedingLines = precedingLines;

            while (true)
            {
                // Checked on each pass because, while the service keeps failing, cancellation is
                // the only way out of this loop besides the two rethrown errors.
                cancellationToken.ThrowIfCancellationRequested();

                IEnumerable<TransactionLine> transactionLines;
                try
                {
                    var parameters = new StartLiveSessionParameters
                    {
                        SourceId = _sourceId,
                        PrecedingLineCount = precedingLines,
                    };

                    StartLiveSessionResult result = await _queryClient.StartLiveSessionAsync(parameters);
                    // A success removes any error message left by an earlier failed attempt.
                    ClearErrorMessage();

                    _currentSessionId = result.SessionId;
                    transactionLines = result.TransactionLines;
                }
                catch (TransactServiceException ex)
                {
                    // An unknown or unlicensed source is not retried: the matching message is
                    // shown and the exception goes to the caller. Any other service error is
                    // logged, shown as the generic fetch error, and retried after one second.
                    if (ex.InnerException is FaultException<QueryServiceFaultDetail> serviceException &&
                        serviceException.Detail.ErrorCode == QueryServiceFaultErrorCodes.UnknownSource)
                    {
                        ShowErrorMessage(Strings.LiveDataAccess_UnknownSourceError);
                        throw;
                    }

                    if (ex.InnerException is FaultException<QueryServiceFaultDetail> serviceException2 &&
                        serviceException2.Detail.ErrorCode == QueryServiceFaultErrorCodes.UnlicensedSource)
                    {
                        ShowErrorMessage(Strings.TransactDataUnlicensedSourceError);
                        throw;
                    }

                    EnvironmentManager.Instance.Log(true, "Transact", string.Format(CultureInfo.CurrentCulture, "Failed to start live session for source '{0}'. Error: {1}", _sourceId, ex.Message));
                    ShowErrorMessage();
                    // The delay observes the token, so cancelling during the wait throws instead
                    // of starting another attempt.
                    await Task.Delay(_retryDelay, cancellationToken);
                    continue;
                }

                return transactionLines;
            }
        }

        /// <summary>
        /// Returns the next batch of live lines, opening a session first if none is open. Service
        /// errors are retried every second until a call succeeds or the token is cancelled.
        /// </summary>
        public async Task<IEnumerable<TransactionLine>> GetLiveLinesAsync(CancellationToken cancellationToken)
        {
            // Delay after request only if NOT timed out
            if (!_lastLiveLinesTimedOut)
            {
                // Example: a poll that returned 3 lines leads to a 200 ms wait here, while a poll
                // that returned none leads to no wait.
                await Task.Delay(_liveLinesRequestDelay);
            }

            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Start new live session if needed
                if (_currentSessionId == Guid.Empty)
                {
                    // The lines this call returns are not used here. Because the call sits outside
                    // the try, an unknown or unlicensed source error from it leaves this method.
                    await StartLiveSessionAsync(_precedingLines, cancellationToken);
                }

                cancellationToken.ThrowIfCancellationRequested();

                IEnumerable<TransactionLine> transactionLines;
                try
                {
                    var parameters = new GetLiveLinesParameters
                    {
                        SessionId = _currentSessionId,
                        Timeout = _getLiveLinesTimeout
                    };

                    GetLiveLinesResult result = await _queryClient.GetLiveLinesAsync(parameters);
                    ClearErrorMessage();

                    // An empty result sets the flag that suppresses the pacing delay on the next
                    // call.
                    _lastLiveLinesTimedOut = !result.TransactionLines.Any();
                    transactionLines = result.TransactionLines;
                }
                catch (TransactServiceException ex)
                {
                    // Queue containing unknown session:  Start new session
                    if (ex.InnerException is FaultException<QueryServiceFaultDetail> serviceException &&
                        serviceException.Detail.ErrorCode == QueryServiceFaultErrorCodes.InvalidSessionId)
                    {
                        // Emptying the id makes the next pass open a fresh session with
                        // _precedingLines before polling again.
                        EnvironmentManager.Instance.Log(true, "Transact", string.Format(CultureInfo.InvariantCulture, "Failed to get lines for session '{0}' - Starting new session. Error: {1}", _currentSessionId, ex.Message));
                        _currentSessionId = Guid.Empty;
                        await Task.Delay(_retryDelay, cancellationToken);
                        continue;
                    }

                    if (ex.InnerException is FaultException<QueryServiceFaultDetail> serviceException2 &&
                        serviceException2.Detail.ErrorCode == QueryServiceFaultErrorCodes.UnknownSource)
                    {
                        // Unlike StartLiveSessionAsync, these two source errors during polling are
                        // not rethrown. The message is shown and the poll repeats every second.
                        ShowErrorMessage(Strings.LiveDataAccess_UnknownSourceError);
                        await Task.Delay(_retryDelay, cancellationToken);
                        continue;
                    }

                    if (ex.InnerException is FaultException<QueryServiceFaultDetail> serviceException3 &&
                        serviceException3.Detail.ErrorCode == QueryServiceFaultErrorCodes.UnlicensedSource)
                    {
                        ShowErrorMessage(Strings.TransactDataUnlicensedSourceError);
                        await Task.Delay(_retryDelay, cancellationToken);
                        continue;
                    }

                    EnvironmentManager.Instance.Log(true, "Transact", string.Format(CultureInfo.InvariantCulture, "Failed to get lines for session '{0}' - Retrying. Error: {1}", _currentSessionId, ex.Message));
                    ShowErrorMessage();
                    await Task.Delay(_retryDelay, cancellationToken);
                    continue;
                }

                return transactionLines;
            }
        }

        /// <summary>
        /// Ends the current session, if one is open, and clears any error message this instance has
        /// shown.
        /// </summary>
        public async Task StopLiveSessionAsync()
        {
            ClearErrorMessage();
            if (_currentSessionId == Guid.Empty)
            {
                return;
            }

            Guid stopSessionId = _currentSessionId;
            // The id is emptied before the request, so the instance already counts as having no
            // session; a failed stop is only logged.
            _currentSessionId = Guid.Empty;

            try
            {
                await _queryClient.StopLiveSessionAsync(
                    new StopLiveSessionParameters {SessionId = stopSessionId});
            }
            catch (TransactServiceException ex)
            {
                EnvironmentManager.Instance.Log(true, "Transact", string.Format(CultureInfo.InvariantCulture, "Failed to stop live session for source '{0}'. Error: {1}", _sourceId, ex.Message));
            }
        }

        /// <summary>
        /// Posts an error to the Smart Client under the shared id. With no argument, it uses the
        /// generic data fetch error text.
        /// </summary>
        private void ShowErrorMessage(string messageContent = null)
        {
            if (messageContent == null)
            {
                messageContent = Strings.TransactDataFetchError;
            }

            var msData = new SmartClientMessageData
            {
                MessageId = _errorMessageId,
                MessageType = SmartClientMessageDataType.Error,
                Priority = SmartClientMessageDataPriority.Normal,
                IsClosable = true,
                Message = messageContent
            };

            _errorMessageShown = true;

            EnvironmentManager.Instance.PostMessage(new Message("SmartClient.SmartClientMessageCommand", msData));
        }

        /// <summary>
        /// Sends a message with the shared id and empty text, but only if this instance has shown
        /// an error.
        /// </summary>
        private void ClearErrorMessage()
        {
            if (_errorMessageShown)
            {
                var clearMsData = new SmartClientMessageData
                {
                    MessageId = _errorMessageId,
                    Message = string.Empty,
                };

                EnvironmentManager.Instance.PostMessage(new Message("SmartClient.SmartClientMessageCommand", clearMsData));
            }
        }
    }
}
