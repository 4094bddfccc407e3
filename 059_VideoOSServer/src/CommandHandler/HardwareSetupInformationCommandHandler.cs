/*
 * Finds the recording service for the command's recorder id and checks that it is attached and
 * connected. It then sends the command through the server's message manager along with the
 * caller's call context. Responses from the collector are forwarded to the sink one at a time, and
 * the first response that is not a heartbeat ends the exchange. A service that cannot be found
 * gets a fail response, and a disconnected or vanished recorder gets a recorder-unavailable
 * response. A legacy recorder that cannot handle the command gets a not-supported response.
 */
using System;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Asks the recording server to read a hardware's setup information (definition and settings)
    /// at its address. The recorder's heartbeats and its answer are passed on as they come; the
    /// wait ends at the answer or after two minutes without one, as the callers wait.
    /// </summary>
    internal sealed class HardwareSetupInformationCommandHandler : ICommandHandler
    {
        private readonly IServerEnvironment _serverEnvironment;
        /// <summary>
        /// Provides the logger and the message manager that Execute uses.
        /// </summary>
        private readonly Server _server;

        public HardwareSetupInformationCommandHandler(IServerEnvironment serverEnvironment, Server server)
        {
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            HardwareSetupInformationCommand cmd = command as HardwareSetupInformationCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            Guid recorderCommServiceId = _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(cmd.RecorderId);
            // An empty GUID from the query means no service is known for the recorder, so a
            // warning is logged and a plain fail response is returned.
            if (recorderCommServiceId == Guid.Empty)
            {
                _server.Logger.LogWarning("Could not find recording service for recorder with id = {ServerId}.", cmd.RecorderId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(recorderCommServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderCommServiceId));
                return;
            }

            try
            {
                // The using block disposes the collector whether the loop ends normally or through
                // one of the caught exceptions.
                using (IMessageManagerResponseCollector responses = _server.MessageManager.SendCommand(recorderCommServiceId, cmd, callContextInfo))
                {
                    ResponseBase response;
                    do
                    {
                        // Each call starts a fresh two-minute wait, so heartbeats keep the
                        // exchange going. With a heartbeat every minute it never times out, while
                        // two minutes without any response ends it through the TimeoutException
                        // handler.
                        response = responses.GetNextResponse(TimeSpan.FromMinutes(2));
                        // Each response, heartbeat or final, goes to the sink before the type
                        // test, so the final answer also reaches the caller.
                        responseSink.AddResponse(response);
                    }
                    while (response is HeartBeatResponse);
                }
            }
            catch (TimeoutException)
            {
                // A timeout only logs a warning; the sink gets no response for this case beyond
                // any heartbeats already passed on.
                _server.Logger.LogWarning("No hardware setup information from recorder {ServerId} within the timeout.", cmd.RecorderId);
            }
            catch (RecorderNotFoundException)
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderCommServiceId));
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                responseSink.AddResponse(new RecorderNotSupportedResponse(recorderCommServiceId));
            }
        }
    }
}
