/*
 * Answers a request for the current absolute pan, tilt and zoom of one device by sending exactly
 * one response to the sink. It checks the command type and the sink, looks up the device, then
 * holds the device object's lock while it checks that the device supports presets and is started
 * and asks the PTZ provider for the position. A missing, non-preset or stopped device, or a
 * provider exception it catches, ends in an error response instead of a thrown exception.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal class GetAbsolutePtzPositionCommandHandler : CommandHandlerBase
    {
        private IRecorderEnvironment _environment;

        public GetAbsolutePtzPositionCommandHandler(IRecorderEnvironment environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException(nameof(environment));
            }
            _environment = environment;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The as cast turns a wrong command type into null, so the mismatch is reported as an
            // ArgumentException rather than an InvalidCastException.
            var getAbsolutePtzPositionCommand = command as GetAbsolutePtzPositionCommand;
            if (getAbsolutePtzPositionCommand == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", nameof(command));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink));
            }

            var device = _environment.DeviceProvider.GetDevice(getAbsolutePtzPositionCommand.DeviceId);
            if (device == null)
            {
                // An unknown device is logged only as a warning and answered with DeviceNotFound;
                // nothing is thrown.
                _environment.EngineLogger.LogWarning("GetAbsolutePtzPositionCommandHandler. Device not found. DeviceId: {0}", getAbsolutePtzPositionCommand.DeviceId);
                responseSink.AddResponse(new ErrorResponse(ErrorResponse.GetAbsolutePtzPositionErrorCodes.DeviceNotFound, "Device not found"));
                return;
            }

            // Requests for the same device object run one after another, from the capability check
            // through the provider query.
            lock (device)
            {
                if (!device.IsPresetDevice)
                {
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.GetAbsolutePtzPositionErrorCodes.NotPtzCamera, "Device does not implement the IPreset interface"));
                    return;
                }

                Common.Integration.Drivers.PtzArgs ptzArgs = null;
                try
                {
                    if (device.IsStarted)
                    {
                        ptzArgs = _environment.PtzProvider.GetAbsolutePosition(getAbsolutePtzPositionCommand.DeviceId);
                    }
                    else
                    {
                        // A stopped device is answered with DeviceContactFailed without calling
                        // the provider.
                        responseSink.AddResponse(new ErrorResponse(ErrorResponse.GetAbsolutePtzPositionErrorCodes.DeviceContactFailed, "Device could not be contacted"));
                        return;
                    }
                }
                catch (NotSupportedException)
                {
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.GetAbsolutePtzPositionErrorCodes.DriverDoesNotSupportGetAbsolutePosition, "The driver does not support getting the absolute position."));
                    return;
                }
                catch (Common.Integration.Drivers.DriverPtzException)
                {
                    responseSink.AddResponse(new ErrorResponse(ErrorResponse.GetAbsolutePtzPositionErrorCodes.DeviceContactFailedOrBadValuesRecieved, "Device could not be contacted or bad values recieved"));
                    return;
                }                

                // Reached only when the provider call returned normally, because every failure
                // branch has already added its error response and returned.
                var getAbsolutePtzPositionResponse = GetAbsolutePtzPositionResponse.Create(getAbsolutePtzPositionCommand.DeviceId, ptzArgs.Pan, ptzArgs.Tilt, ptzArgs.Zoom);
                responseSink.AddResponse(getAbsolutePtzPositionResponse);
            }
        }
    }    
}
