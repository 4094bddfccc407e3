/*
 * Fetches the list of user accounts on one hardware device by sending a get-users command and
 * awaiting the reply that matches its token. PullAsync subscribes a single handler to both the
 * success and failure events, sends the command, and waits up to one minute on an AutoResetEvent
 * inside a task. The handler records the matching reply and unsubscribes itself.
 * ProcessPullResponse then turns the reply into an OperationResult and, on success, fills
 * HardwareUsers, which callers should read only after Success is true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    internal class HardwareGetUsersHandler
    {
        /// <summary>
        /// Stays null until a pull succeeds.
        /// </summary>
        public IList<HardwareUser> HardwareUsers { get; private set; }

        private Guid _hardwareId;

        private IServerCommandResponse _serverCommandResponse;

        public HardwareGetUsersHandler(Guid hardwareId, IServerCommandResponse serverCommandResponse)
        {
            _hardwareId = hardwareId;
            _serverCommandResponse = serverCommandResponse;
        }

        /// <summary>
        /// Failure notifications go to the same handler, so they also release the wait in
        /// PullAsync.
        /// </summary>
        private void SubscribeResponseEventHandler(EventHandler<ResponseReceivedEventArgs> responseHandler)
        {
            _serverCommandResponse.ResponseReceived += responseHandler;
            _serverCommandResponse.CommandFailed += responseHandler;
        }

        public async Task<OperationResult> PullAsync(CancellationToken cancellationToken)
        {
            var getCommand = new GetHardwareUsersCommand(_hardwareId);
            
            var syncEvent = new AutoResetEvent(false);
            ResponseBase commandResponse = null;
            EventHandler<ResponseReceivedEventArgs> responseHandler = null;
            
            // The handler is declared first and assigned afterwards so the lambda can pass itself
            // along and be unsubscribed later.
            responseHandler = (sender, args) => HandleResponseEvent(args, getCommand.Token, syncEvent, responseHandler, ref commandResponse);
            
            SubscribeResponseEventHandler(responseHandler);

            _serverCommandResponse.SendCommand(getCommand);

            // The blocking WaitOne runs on a separate task. The cancellation token only stops that
            // task from starting; once it is waiting, it ends only by signal or after one minute.
            var isResponsedWithinTimeout = await Task.Factory.StartNew(() => syncEvent.WaitOne(TimeSpan.FromMinutes(1)), cancellationToken);
            if(!isResponsedWithinTimeout)
            {
                // No reply within one minute gives a failure result with no error code.
                return new OperationResult(false);
            }

            return ProcessPullResponse(commandResponse);
        }

        private void HandleResponseEvent(ResponseReceivedEventArgs args, Guid expectedToken, AutoResetEvent syncEvent, EventHandler<ResponseReceivedEventArgs> subscribedHandler, ref ResponseBase response)
        {
            // Replies to other commands arrive on the same events and are ignored.
            if (args.Response.Token != expectedToken)
                return;

            // The reply is written through ref into PullAsync's captured local before Set releases
            // the waiting task.
            response = args.Response;
            syncEvent.Set();
            _serverCommandResponse.ResponseReceived -= subscribedHandler;
            _serverCommandResponse.CommandFailed -= subscribedHandler;
        }

        private OperationResult ProcessPullResponse(ResponseBase response)
        {
            if(response == null)
            {
                return new OperationResult(false);
            }
            
            // Any reply that is not a user list, including error and exception replies, becomes a
            // failure result.
            if(!(response is GetHardwareUsersResponse))
            {
                return HandleNonSuccessResponse(response);
            }

            var getUsersResponse = response as GetHardwareUsersResponse;
            HardwareUsers = getUsersResponse.HardwareUsers;
            return new OperationResult(true);
        }

        private static OperationResult HandleNonSuccessResponse(ResponseBase response)
        {
            // Only ErrorResponse carries a numeric code; any other reply type fails without one.
            if (!(response is ErrorResponse errorResponse))
            {
                return new OperationResult(false);
            }

            return new OperationResult(false, errorResponse.ErrorCode);
        }

        /// <summary>
        /// A success flag with an optional server error code, which is null when no code applies.
        /// </summary>
        public class OperationResult
        {
            public bool Success { get;  }

            public int? ErrorCode => _errorCode;

            private readonly int? _errorCode;

            public OperationResult(bool success)
            {
                Success = success;
                _errorCode = null;
            }

            public OperationResult(bool success, int code)
            {
                Success = success;
                _errorCode = code;
            }
        }
    }
}
