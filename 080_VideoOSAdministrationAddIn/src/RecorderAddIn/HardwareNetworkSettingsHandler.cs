/*
 * Fetches one hardware device's network settings from the server by sending a command and waiting
 * for the reply that carries the same token. PullAsync subscribes a single handler to both the
 * response and the failure events before sending. It then blocks a pool thread on an
 * AutoResetEvent for up to one minute. The matching reply is handed back through a ref parameter,
 * and ProcessPullResponse turns it into an OperationResult, filling HardwareSettings on success.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    internal class HardwareNetworkSettingsHandler
    {
        private readonly Guid _hardwareId;
        private readonly IServerCommandResponse _serverCommandResponse;
        /// <summary>
        /// Stays null until a pull succeeds; a failed pull leaves any earlier value in place.
        /// </summary>
        public HardwareNetworkSettingsModel HardwareSettings { get; private set; }

        public HardwareNetworkSettingsHandler(Guid hardwareId, IServerCommandResponse serverCommandResponse)
        {
            _hardwareId = hardwareId;
            _serverCommandResponse = serverCommandResponse;
        }

        /// <summary>
        /// The same handler goes on both events so that either a normal reply or a failure ends the
        /// wait; HandleResponseEvent removes it from both once its reply arrives.
        /// </summary>
        private void SubscribeResponseEventHandler(EventHandler<ResponseReceivedEventArgs> responseHandler)
        {
            _serverCommandResponse.ResponseReceived += responseHandler;
            _serverCommandResponse.CommandFailed += responseHandler;
        }

        public async Task<OperationResult> PullAsync(CancellationToken cancellationToken)
        {
            GetHardwareNetworkSettingsCommand getCommand = new GetHardwareNetworkSettingsCommand(_hardwareId);
            AutoResetEvent syncEvent = new AutoResetEvent(false);
            ResponseBase commandResponse = null;

            EventHandler<ResponseReceivedEventArgs> responseHandler = null;
            responseHandler = (sender, args) =>
            {
                HandleResponseEvent(args, getCommand.Token, syncEvent, responseHandler, ref commandResponse);
            };

            // Subscribing before sending means a reply that arrives immediately is still seen.
            SubscribeResponseEventHandler(responseHandler);
            _serverCommandResponse.SendCommand(getCommand);

            // The token given to StartNew only stops the wait if it is cancelled before the task
            // starts; once the wait is running, only the reply or the one-minute timeout ends it.
            // A timeout returns failure without an error code.
            if (!await Task.Factory.StartNew(() => syncEvent.WaitOne(TimeSpan.FromMinutes(1)), cancellationToken))
            {
                return new OperationResult(false);
            }

            return ProcessPullResponse(commandResponse);
        }

        /// <summary>
        /// Replies to other commands arrive on the same events, so any reply whose token differs is
        /// ignored. The response is written before Set, so PullAsync finds it when it wakes.
        /// </summary>
        private void HandleResponseEvent(ResponseReceivedEventArgs args, Guid expectedToken, AutoResetEvent syncEvent, EventHandler<ResponseReceivedEventArgs> subscribedHandler, ref ResponseBase response)
        {
            if (args.Response.Token != expectedToken)
            {
                return;
            }

            response = args.Response;
            syncEvent.Set();

            _serverCommandResponse.ResponseReceived -= subscribedHandler;
            _serverCommandResponse.CommandFailed -= subscribedHandler;
        }

        private OperationResult ProcessPullResponse(ResponseBase response)
        {
            if (response == null)
            {
                return new OperationResult(false);
            }

            // Any reply other than the expected type, including one raised through CommandFailed,
            // is a failure; only an ErrorResponse adds an error code.
            if (!(response is GetHardwareNetworkSettingsResponse networkResponse))
            {
                return HandleNonSuccessResponse(response);
            }

            if (!IPAddress.TryParse(networkResponse.HardwareAddress, out IPAddress ipAddress))
            {
                return new OperationResult(false);
            }

            bool ipIsIpV4 = ipAddress.AddressFamily == AddressFamily.InterNetwork;
            bool ipIsIpV6 = ipAddress.AddressFamily == AddressFamily.InterNetworkV6;
            var ipAddressType = ipIsIpV4 ? IPAddressType.IPv4 : ipIsIpV6 ? IPAddressType.IPv6 : IPAddressType.Other;

            // The address is stored in IPAddress.ToString form, while the mask and gateway are
            // passed on as received.
            HardwareSettings = new HardwareNetworkSettingsModel(ipAddressType, ipAddress.ToString(), networkResponse.SubnetMask, networkResponse.DefaultGateway);

            return new OperationResult(true);
        }

        private static OperationResult HandleNonSuccessResponse(ResponseBase response)
        {
            if (response is ErrorResponse errorResponse)
            {
                return new OperationResult(false, errorResponse.ErrorCode);
            }

            return new OperationResult(false);
        }

        /// <summary>
        /// A failed result with a null ErrorCode means no code was supplied, not that nothing went
        /// wrong.
        /// </summary>
        public class OperationResult
        {
            public bool Success { get; }
            public int? ErrorCode { get; }

            public OperationResult(bool success)
            {
                Success = success;
                ErrorCode = null;
            }

            public OperationResult(bool success, int code)
            {
                Success = success;
                ErrorCode = code;
            }
        }
    }
}
