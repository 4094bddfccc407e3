/*
 * Sends a restore-evidence-lock request to every recording server listed in the configuration
 * database and merges their answers into a single response. Execute validates its arguments.
 * CallRecordingServer then copies the requested restore data and sends one command per recorder
 * through the server's message manager, with one shared callback object. The callback counts the
 * registered responses, including ones it makes up for recorders that cannot be reached. When the
 * count equals the number of recorders, it merges the responses, adds them to the sink once, and
 * marks the exchange as finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Clone returns this instance. The only state is the server reference, and each call makes its
    /// own callback object.
    /// </summary>
    internal class RestoreEvidenceLockCommandHandler : ICommandHandler
    {
        Server _server;

        public RestoreEvidenceLockCommandHandler(Server server)
        {
            _server = server;
        }

        /// <summary>
        /// Gets all recording servers from the database and sends a restore evidence lock command to the recording
        /// servers and then collects the responses.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            RestoreEvidenceLockCommand restoreCommand = command as RestoreEvidenceLockCommand;
            if (restoreCommand == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException(@"Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentException("Response Sink object is expected.", "responseSink");
            }

            CallRecordingServer(restoreCommand, responseSink, callContextInfo);
        }

        private void CallRecordingServer(RestoreEvidenceLockCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // Copies each restore item into a new EvidenceLockRestoreData, so the outgoing
            // commands do not hold the incoming command's objects.
            var evidenceLockList = new List<EvidenceLockRestoreData>();
            foreach (var evidenceLock in cmd.RestoreData)
            {
                evidenceLockList.Add(new EvidenceLockRestoreData(
                    evidenceLock.Devices,
                    evidenceLock.RetentionId,
                    evidenceLock.Header,
                    evidenceLock.UserName,
                    evidenceLock.StartDate,
                    evidenceLock.EndDate,
                    evidenceLock.ExpiryDate,
                    evidenceLock.StickerSizes
                        ));
            }

            // The number of recorders sets how many responses the callback waits for. With zero
            // recorders nothing is ever registered, so no merged response reaches the sink.
            var recorders = ConfigurationDataManager.QueryRecorders();
            // A single callback is shared by all recorders, so every response, real or made up,
            // adds to the same count.
            var responseHandler = new RestoreMessageManagerCallback(responseSink, recorders.Length);
            foreach (var recorder in recorders)
            {
                // Each recorder gets its own command instance, built from a fresh array that holds
                // the same restore items.
                var commandToSend = new RestoreEvidenceLockCommand(evidenceLockList.ToArray());
                try
                {
                    //Send command to recording server
                    _server.MessageManager.SendCommand(new Guid(recorder), commandToSend, responseHandler, TimeSpan.FromHours(2), callContextInfo);
                }

                #region Error handling  - simulate a response from recording server
                catch (RecorderNotFoundException)
                {
                    //Recorder is not found or offline
                    Server.Instance.Logger.LogInfo("Recorder with id = {0} is not attached or connected.", recorder);
                    //Prepare a response as the message manager will not callback since the recorder is not available
                    //indicate timeout, to set the failed devices
                    responseHandler.RegisterResponse(null, new ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus.Timeout, null));
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    Server.Instance.Logger.LogWarning("Recorder with id = {0} does not support restore of evidence lock.", recorder);
                    // The made-up Timeout response keeps the count moving toward the total, so the
                    // merge can still happen when a recorder is missing or legacy. Its command is
                    // null and its RestoreData is null.
                    responseHandler.RegisterResponse(null, new ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus.Timeout, null));
                }
                #endregion
            }
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Assume a response from each recording server will be sent.
        /// Merge all the responses into one response when all responses are collected.
        /// </summary>
        private class RestoreMessageManagerCallback : IMessageManagerCallback
        {
            private IResponseSink responseSink;
            private List<ResponseHelper> _registeredResponses;
            /// <summary>
            /// This starting value is always overwritten by the constructor.
            /// </summary>
            private int _totalResponses = 1;
            private object _lastResponseLock = new object();
            /// <summary>
            /// Set once, after the merged response has been added to the sink. The message manager
            /// reads it to learn that no more responses are expected.
            /// </summary>
            private bool _lastResponse;

            public RestoreMessageManagerCallback(IResponseSink responseSink, int numbResponses)
            {
                this.responseSink = responseSink;
                _registeredResponses = new List<ResponseHelper>();
                _totalResponses = numbResponses;
            }

            /// <summary>
            /// A timeout is stored as a TimeoutResponse together with the command. MergeResponses
            /// counts it only when that cast to RestoreEvidenceLockCommand succeeded.
            /// </summary>
            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                RegisterResponse(command as RestoreEvidenceLockCommand, new TimeoutResponse());
            }

            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                RegisterResponse(command as RestoreEvidenceLockCommand, response);
            }

            /// <summary>
            /// Reads the flag under its own lock, so the answer stays false until the merge has
            /// been added to the sink.
            /// </summary>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                lock (_lastResponseLock)
                {
                    return _lastResponse;
                }
            }

            /// <summary>
            /// Holds a response from recording server with the matching RestoreEvidenceLockCommand
            /// </summary>
            internal void RegisterResponse(RestoreEvidenceLockCommand command, ResponseBase response)
            {
                // Both the add and the count check happen under one lock, so exactly one caller
                // sees the count equal the total and performs the merge. The merge runs while this
                // lock is held.
                lock (_registeredResponses)
                {
                    _registeredResponses.Add(new ResponseHelper(command, response));

                    //When a response from each recording server is received, merge the results to one single response.
                    if (_totalResponses == _registeredResponses.Count)
                    {
                        responseSink.AddResponse(MergeResponses());
                        // The locks are always taken in this order: the list first, then the flag.
                        // IsLastExpectedResponse takes only the flag lock, so the two cannot block
                        // each other.
                        lock (_lastResponseLock)
                        {
                            _lastResponse = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Merges the registered responses into one restore response.
            /// </summary>
            /// <returns>The merged response.</returns>
            private ResponseBase MergeResponses()
            {
                // Starts as Success and is overwritten by each non-success status in turn, so the
                // last one wins, except that EvidenceLockMissing overrides everything at the end.
                // For example, Timeout, Success, Timeout gives Timeout, while Timeout,
                // EvidenceLockMissing, Timeout gives EvidenceLockMissing.
                RestoreEvidenceLockResponseStatus resultStatus = RestoreEvidenceLockResponseStatus.Success;
                List<EvidenceLockRestoreData> evidenceListToBeRestored = new List<EvidenceLockRestoreData>();
                bool evidenceLockMissing = false;

                foreach (var response in _registeredResponses)
                {
                    var resp = response.Response as ResponseRestoreEvidenceLock; //restore response from recording server
                    if (resp != null)
                    {
                        Server.Instance.Logger.LogInfo("Response from recorder to RestoreEvidenceLockCommand is '{0}' ", resp.Status);

                        if (resp.Status != RestoreEvidenceLockResponseStatus.Success)
                        {
                            resultStatus = resp.Status;

                            if (resp.Status == RestoreEvidenceLockResponseStatus.EvidenceLockMissing)
                                evidenceLockMissing = true;

                            // Union merges the restore data reported by all recorders, using
                            // EvidenceLockRestoreData's equality to drop duplicates.
                            if (resp.RestoreData != null)
                                evidenceListToBeRestored = evidenceListToBeRestored.Union(resp.RestoreData).ToList();
                        }
                    }
                    else if (response.Response is TimeoutResponse && response.RestoreEvidenceLockCommand != null)
                    {
                        // Only the status changes here; a timeout adds no restore data.
                        Server.Instance.Logger.LogWarning("Response from recorder to RestoreEvidenceLockCommand is '{0}'. All devices are considered as failed.", "Timeout");
                        resultStatus = RestoreEvidenceLockResponseStatus.Timeout;
                    }
                }

                // The result always carries a collection, which is empty when no recorder reported
                // restore data.
                ResponseRestoreEvidenceLock result = new ResponseRestoreEvidenceLock(evidenceLockMissing ? RestoreEvidenceLockResponseStatus.EvidenceLockMissing : resultStatus, new Collection<EvidenceLockRestoreData>(evidenceListToBeRestored));
                return result;
            }

            /// <summary>
            /// Holds a command with a matching response.
            /// </summary>
            private class ResponseHelper
            {
                public ResponseBase Response
                {
                    get;
                    private set;
                }

                public RestoreEvidenceLockCommand RestoreEvidenceLockCommand
                {
                    get;
                    private set;
                }

                public ResponseHelper(RestoreEvidenceLockCommand command, ResponseBase response)
                {
                    Response = response;
                    RestoreEvidenceLockCommand = command;
                }
            }
        }
    }
}
