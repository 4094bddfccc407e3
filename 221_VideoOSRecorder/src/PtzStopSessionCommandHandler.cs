/*
 * Handles a request to stop a PTZ session on a device for the calling user. The device is looked
 * up first. Then, under the device object's lock, the user token must be valid and the user must
 * have some DEVICEPTZPRIORITY attribute before the PTZ provider is asked to stop the session for
 * the user's identity. Failures become ErrorResponses with numeric codes. Success sends a plain
 * SuccessResponse that carries no session data.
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
	///  Implements command/response pattern for PTZ control. Command is "StopSession".
	///  If success response then: <see cref="VideoOS.Common.Integration.Command.SuccessResponse"/>
	///  IF fail response then: <see cref="ErrorResponse"/>
	/// </summary>
	internal class PtzStopSessionCommandHandler : CommandHandlerBase
	{
		/// <summary>
		/// Source of the device, security and PTZ providers used on each call.
		/// </summary>
		private IRecorderEnvironment _environment;

		/// <summary>
		///  Creates a new instance of the command handler.
		/// </summary>
		public PtzStopSessionCommandHandler(IRecorderEnvironment environment)
		{
			if (environment == null)
				throw new ArgumentNullException(nameof(environment));

			_environment = environment;
		}

		public override void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			if (!(command is PtzStopSessionCommand _command))
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

			if (!(state is ICallContextInfo _callContext))
				throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

			if (responseSink == null)
				throw new ArgumentNullException(nameof(responseSink));


			// A missing device ends the command with code 1 before the lock is taken or the token
			// is checked.
			IDevice device = _environment.DeviceProvider.GetDevice(_command.DeviceId);
			if (device == null)
			{
				_environment.EngineLogger.LogWarning("SynchronizeDevicePresetsCommandHandler. Device not found. DeviceId: {0}", _command.DeviceId);
				responseSink.AddResponse(new ErrorResponse(1, "Device not found"));
				return;
			}

			// Unlike the release handler, this handler makes no preset-capability check before
			// calling the provider.
			lock (device)
			{
				TokenStatus tokenStatus;
				var securityToken = _environment.SecurityProvider.GetSecurityToken(_command.UserToken, out tokenStatus);
				if (tokenStatus != TokenStatus.Ok)
				{
					// A token failure reports code 60, the same code used for a missing priority
					// attribute and for the provider's permission errors.
					responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to release the session."));
					return;
				}

				// Only the presence of the attribute is checked here. Any non-null value passes,
				// whatever its type or size, and the priority itself is not sent to the provider.
				var devicePermisionsBase = _environment.SecurityProvider.GetDeviceAttributeValue(typeof(int), securityToken.Identity, "DEVICEPTZPRIORITY", _command.DeviceId);
				if (devicePermisionsBase == null) // No rights assigned for PTZ to user
				{
					responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to do this action."));
					return;
				}

				try
				{
					// The stop is requested by identity only; the call context checked above is
					// not passed on.
					_environment.PtzProvider.StopPtzSession(_command.DeviceId, securityToken.Identity);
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
					// Uses the same code mapping as the release handler, plus code 90 when the
					// session belongs to another user. Every branch returns, so no SuccessResponse
					// follows a failure.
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
					else if (ptzException.ErrorDetail == PtzErrorDetail.CannotReleaseOtherUserSession)
					{
						responseSink.AddResponse(new ErrorResponse(90, "Cannot release another user session."));
						return;
					}
					else
					{
						responseSink.AddResponse(new ErrorResponse(0, "Unknown ptz error."));
						return;
					}
				}

				// Reached only if StopPtzSession returned without throwing.
				responseSink.AddResponse(new SuccessResponse());
			}
		}
	}
}
