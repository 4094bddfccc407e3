/*
 * Handles a request to forcibly release the PTZ session on a device. After checking the command
 * and call-context types, it looks the device up. Then, while holding the device object's lock, it
 * requires a preset-capable device and a valid user token before asking the PTZ provider to
 * release the session with the caller's context. Each failure becomes an ErrorResponse with a
 * numeric code. On success, the returned session info becomes a ReleasePtzSessionResponse.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Security;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
	/// <summary>
	///  Implements command/response pattern for PTZ control. Command is "ReleaseSession".
	///  If success response then: <see cref="ReleasePtzSessionResponse"/>
	///  IF fail response then: <see cref="ErrorResponse"/>
	/// </summary>
	internal class PtzReleaseSessionCommandHandler : CommandHandlerBase
	{
		/// <summary>
		/// Source of the device, security and PTZ providers and the engine logger used on every
		/// call.
		/// </summary>
		private IRecorderEnvironment _environment;

		/// <summary>
		///  Creates a new instance of the command handler.
		/// </summary>
		public PtzReleaseSessionCommandHandler(IRecorderEnvironment environment)
		{
			if (environment == null)
				throw new ArgumentNullException(nameof(environment));

			_environment = environment;
		}

		public override void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			if (!(command is PtzReleaseSessionCommand _command))
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

			// The state object must carry the caller's call context, which is passed through to
			// the PTZ provider.
			if (!(state is ICallContextInfo _callContext))
				throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

			if (responseSink == null)
				throw new ArgumentNullException(nameof(responseSink));


			IDevice device = _environment.DeviceProvider.GetDevice(_command.DeviceId);
			if (device == null)
			{
				_environment.EngineLogger.LogWarning("SynchronizeDevicePresetsCommandHandler. Device not found. DeviceId: {0}", _command.DeviceId);
				responseSink.AddResponse(new ErrorResponse(1, "Device not found"));
				return;
			}

			// Locking on the device object serializes this work with other code that locks the
			// same device object, including the reserve and stop handlers.
			lock (device)
			{
				if (!device.IsPresetDevice)
				{
					responseSink.AddResponse(new ErrorResponse(11, "Device does not implement the IPreset interface"));
					return;
				}

				TokenStatus tokenStatus;
				// The token is resolved inside the lock. Any status other than Ok ends the command
				// with code 60 before the provider is called.
				var securityToken = _environment.SecurityProvider.GetSecurityToken(_command.UserToken, out tokenStatus);
				if (tokenStatus != TokenStatus.Ok)
				{
					responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to release the session."));
					return;
				}

				PtzSessionInfo ptzSessionInfo = null;
				try
				{
					ptzSessionInfo = _environment.PtzProvider.ForceReleasePtzSession(_command.DeviceId, securityToken, _callContext);
				}
				catch (NotSupportedException)
				{
					responseSink.AddResponse(new ErrorResponse(10, "The device does not support PTZ."));
					return;
				}
				catch (VideoOS.Common.Integration.Drivers.DriverPtzException)
				{
					responseSink.AddResponse(new ErrorResponse(1, "Device could not be contacted or bad values recieved"));
					return;
				}
				catch (PtzException ptzException)
				{
					// Maps the provider's error detail to a response code: 10 for no PTZ, 1 for no
					// such device, 2 for a contact failure, 33 for no session, 42 for a patrolling
					// session, 60 for priority or permission failures, and 0 for anything else.
					// Every branch returns, so a failed release never reaches the success
					// response.
					if (ptzException.ErrorDetail == PtzErrorDetail.PtzErrorDeviceDoesNotSupportPtz)
					{
						responseSink.AddResponse(new ErrorResponse(10, "The device does not support PTZ."));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzErrorNoSuchDevice)
					{
						responseSink.AddResponse(new ErrorResponse(1, "Device was not found"));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzErrorContactingDevice)
					{
						responseSink.AddResponse(new ErrorResponse(2, "Unable to contact the device."));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzNoActiveSession)
					{
						responseSink.AddResponse(new ErrorResponse(33, "No PTZ session running."));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzPriorityLessThanRequired)
					{
						responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to release the session."));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PrevSessionNotInterruptible)
					{
						responseSink.AddResponse(new ErrorResponse(42, "Cannot release patrolling session."));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.InsufficientPermission)
					{
						responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to release the session."));
						return;
					}
					else
					{
						responseSink.AddResponse(new ErrorResponse(0, "Unknown ptz error."));
						return;
					}
				}

				// ptzSessionInfo is always set here, because every catch branch returns.
				ReleasePtzSessionResponse resp = ReleasePtzSessionResponse.Create(ptzSessionInfo);
				responseSink.AddResponse(resp);
			}
		}
	}
}
