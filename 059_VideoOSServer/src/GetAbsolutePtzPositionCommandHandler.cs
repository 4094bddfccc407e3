/*
 * Asks a recording server for a device's absolute PTZ position and writes the outcome to the
 * caller's response sink. Execute checks its arguments, finds the recorder for the device, checks
 * that the recorder is active and connected, then sends the command through the message manager.
 * It blocks until the nested callback signals a reply or a timeout. Each failed step adds one
 * specific response and returns early, so the sink never gets a recorder reply after an error
 * response.
 */
using System;
using System.Threading;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DataContract;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server
{
    /// <summary>
    /// CommandHandler for commands of type <see cref="GetAbsolutePtzPositionCommand"/>  
    /// </summary>
    internal class GetAbsolutePtzPositionCommandHandler : ICommandHandler
    {
        private Server server;

        public GetAbsolutePtzPositionCommandHandler(Server server)
        {
            this.server = server;
        }

        public ICommandHandler Clone()
        {
            // The only state is the shared server reference, so the same instance is handed out
            // instead of a copy.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var getAbsolutePtzPositionCommand = command as GetAbsolutePtzPositionCommand;
            if (getAbsolutePtzPositionCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            var callCtx = state as ICallContextInfo;
            if (callCtx == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            Guid recorderId = Guid.Empty;
            try
            {
                // Any failure in this lookup becomes a response rather than an exception:
                // FailResponse if the exception has no resource string, otherwise an ErrorResponse
                // with GeneralProblem and that string.
                recorderId = DataComponents.ConfigurationDataManager.QueryRecorderIdByDeviceId(getAbsolutePtzPositionCommand.DeviceId);
            }
            catch (OutOfMemoryException) //Gather this type as close as possible, do not catch it anywhere else.
            {
                // Out-of-memory is rethrown, not turned into a response.
                throw;
            }
            catch (Exception e)
            {
                string resStr = ExceptionHandling.GetResourceString(e);
                if (string.IsNullOrEmpty(resStr))
                {
                    responseSink.AddResponse(new FailResponse());
                }
                else
                {
                    responseSink.AddResponse(new ErrorResponse((int)ErrorResponse.ErrorContent.GeneralProblem, resStr));
                }
                return;
            }

            // An empty id means the lookup ran but found no recorder for the device. That gets a
            // plain FailResponse, unlike the RecorderNotFoundResponse below, where the id is known
            // but no active recording server matches it.
            if (recorderId == Guid.Empty)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder for device with id = {DeviceId}.", getAbsolutePtzPositionCommand.DeviceId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            RecordingServer recorder = RecordingServer.QueryActiveRecordingServer(recorderId);
            if (recorder == null)
            {
                Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", recorderId);
                responseSink.AddResponse(new RecorderNotFoundResponse(recorderId));
                return;
            }

            // Checked before sending, so an offline recorder gets RecorderUnavailableResponse at
            // once instead of waiting for the two-minute timeout.
            if (!server.RecorderCommManager.IsRecorderAttachedAndConnected(recorder.ServiceId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                return;
            }

            // The using block closes the wait handle both after the wait and on the early returns
            // from the catch blocks.
            using (MessageManagerCallback callback = new MessageManagerCallback(responseSink))
            {
                try
                {
                    server.MessageManager.SendCommand(recorder.ServiceId, getAbsolutePtzPositionCommand, (IMessageManagerCallback)callback,
                        TimeSpan.FromMinutes(2), callCtx);
                }
                catch (RecorderNotFoundException)
                {
                    // Recorder is unavailable, since it could not be found in the cache
                    responseSink.AddResponse(new RecorderUnavailableResponse(recorderId));
                    return;
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(recorderId));
                    return;
                }

                // This has no timeout of its own and returns only when HandleTimeout or
                // IsLastExpectedResponse sets the event.
                callback.WaitForCompletion();
            }
        }

        private class MessageManagerCallback : IMessageManagerCallback, IDisposable
        {
            private IResponseSink responseSink;
            private ManualResetEvent completeEvent;

            public MessageManagerCallback(IResponseSink responseSink)
            {
                this.responseSink = responseSink;
                completeEvent = new ManualResetEvent(false);
            }

            public void WaitForCompletion()
            {
                completeEvent.WaitOne();
            }

            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                responseSink.AddResponse(new TimeoutResponse());
                completeEvent.Set();
            }

            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                // This only forwards the reply; the wait ends when IsLastExpectedResponse is
                // called.
                responseSink.AddResponse(response);
            }

            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                // It returns true for any response, so the first response checked ends the wait,
                // and the command is treated as having a single reply.
                completeEvent.Set();
                return true;
            }

            public void Dispose()
            {
                completeEvent.Close();
            }
        }

    }
}
