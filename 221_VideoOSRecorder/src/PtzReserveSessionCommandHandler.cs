/*
 * Handles a request to reserve a PTZ session on a device for the calling user, at that user's PTZ
 * priority. The token and the user's DEVICEPTZPRIORITY attribute are checked before the device is
 * looked up. Then, under the device object's lock, a preset-capable device is required and the PTZ
 * provider is asked to reserve the session. Failures become ErrorResponses with numeric codes, and
 * refusals caused by too low a priority are also written as audit entries. On success, the session
 * info becomes a PtzReserveSessionResponse.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Security;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
	/// <summary>
	///  Implements command/response pattern for PTZ control. Command is "ReserveSession".
	///  If success response then: <see cref="PtzReserveSessionResponse"/>
	///  IF fail response then: <see cref="ErrorResponse"/>
	/// </summary>
	internal class PtzReserveSessionCommandHandler : CommandHandlerBase
	{
		private IRecorderEnvironment _environment;
		/// <summary>
		/// Supplies the recorder's display name for the audit entries.
		/// </summary>
		private IRecorderInfo RecorderInfo => _environment.RecorderInfo;

		/// <summary>
		///  Creates a new instance of the command handler.
		/// </summary>
		public PtzReserveSessionCommandHandler(IRecorderEnvironment environment)
		{
			if (environment == null)
				throw new ArgumentNullException(nameof(environment));

			_environment = environment;
		}

		public override void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			if (!(command is PtzReserveSessionCommand _command))
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

			if (!(state is ICallContextInfo _callContext))
				throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));

			if (responseSink == null)
				throw new ArgumentNullException(nameof(responseSink));


			TokenStatus tokenStatus;
			// Unlike the release and stop handlers, the token and priority are checked before the
			// device lookup and outside the device lock.
			var securityToken = _environment.SecurityProvider.GetSecurityToken(_command.UserToken, out tokenStatus);

			if (tokenStatus != TokenStatus.Ok)
			{
				responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to do this action."));
				return;
			}

			int ptzpriority;
			var devicePermisionsBase = _environment.SecurityProvider.GetDeviceAttributeValue(typeof(int), securityToken.Identity, "DEVICEPTZPRIORITY", _command.DeviceId);
			// The attribute must be a boxed int. A null value or any other type counts as having
			// no PTZ rights and ends the command with code 60. A stored priority of 50, for
			// example, is passed unchanged to PtzReserveSession.
			if (devicePermisionsBase != null && devicePermisionsBase is int _ptzpriority)
			{
				ptzpriority = _ptzpriority;
			}
			else // No rights assigned for PTZ to user
			{
				responseSink.AddResponse(new ErrorResponse(60, "Insufficient permissions to do this action."));
				return;
			}

			IDevice device = _environment.DeviceProvider.GetDevice(_command.DeviceId);
			if (device == null)
			{
				_environment.EngineLogger.LogWarning("SynchronizeDevicePresetsCommandHandler. Device not found. DeviceId: {0}", _command.DeviceId);
				responseSink.AddResponse(new ErrorResponse(1, "Device not found"));
				return;
			}

			lock (device)
			{
				if (!device.IsPresetDevice)
				{
					responseSink.AddResponse(new ErrorResponse(11, "Device does not implement the IPreset interface"));
					return;
				}

				PtzSessionInfo ptzSessionInfo = null;
				try
				{
					// The session is reserved for the identity and priority. The call context is
					// used only to supply the caller's IP address for audit entries.
					ptzSessionInfo = _environment.PtzProvider.PtzReserveSession(_command.DeviceId, securityToken.Identity, ptzpriority);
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
					if (ptzException.ErrorDetail == PtzErrorDetail.PtzErrorDeviceDoesNotSupportPtz)
					{
						responseSink.AddResponse(new ErrorResponse(10, "Device does not support PTZ"));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzErrorNoSuchDevice)
					{
						responseSink.AddResponse(new ErrorResponse(1, "Device not found"));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzErrorContactingDevice)
					{
						responseSink.AddResponse(new ErrorResponse(2, "Device is not started"));
						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzPriorityLessThanRequired)
					{
						// Two cases are audited: a priority too low to take over the current
						// session (code 20), and a priority below the patrolling priority (code
						// 43). No other failure is audited.
						responseSink.AddResponse(new ErrorResponse(20, "Priority is to low to take over existing session"));

						// The error response is added before auditing, so it is already in the
						// sink if writing either log fails.
						if (device != null)
						{
							// The denial is recorded twice. It goes to the log manager as a
							// LogEntryAudit, and to the audit-and-system logger as a denied
							// user-control action, with the message supplied as a delegate that
							// returns the AuditPtzNewSessionDenied definition.
							LogEntryAudit entry = LogEntryAuditFactory.AuditPtzNewSessionDenied(device.Id, device.Name, RecorderInfo.DisplayName, securityToken.Identity.DisplayName, securityToken.Identity.DomainAccountName, _callContext.LocationIPAddress);
							_environment.LogManager.AddLogEntry(entry);

							_environment.AuditAndSystemLogger.Log(
								LogEntryId.AuditPtzNewSessionDenied,
								device.Id,
								device.Name,
								RecorderInfo.DisplayName,
								ResourceType.Device,
								SourceType.Device,
								_callContext.LocationIPAddress,
								securityToken.Identity.DomainAccountName,
								AuditType.UserControl,
								AccessGranted.Denied, () =>  // Access Denied
								{
									return Common.Integration.Properties.LogDefinitions.AuditPtzNewSessionDenied;
								}, securityToken.Identity.DisplayName);
						}

						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.PtzPriorityLessThanPatrolling)
					{
						responseSink.AddResponse(new ErrorResponse(43, "Priority is to lower than current patrolling priority"));

						if (device != null)
						{
							// Writes the same two audit records as the code 20 case; only the
							// response code and text differ.
							LogEntryAudit entry = LogEntryAuditFactory.AuditPtzNewSessionDenied(device.Id, device.Name, RecorderInfo.DisplayName, securityToken.Identity.DisplayName, securityToken.Identity.DomainAccountName, _callContext.LocationIPAddress);
							_environment.LogManager.AddLogEntry(entry);

							_environment.AuditAndSystemLogger.Log(
								LogEntryId.AuditPtzNewSessionDenied,
								device.Id,
								device.Name,
								RecorderInfo.DisplayName,
								ResourceType.Device,
								SourceType.Device,
								_callContext.LocationIPAddress,
								securityToken.Identity.DomainAccountName,
								AuditType.UserControl,
								AccessGranted.Denied, () =>  // Access Denied
								{
									return Common.Integration.Properties.LogDefinitions.AuditPtzNewSessionDenied;
								}, securityToken.Identity.DisplayName);
						}

						return;
					}
					else if (ptzException.ErrorDetail == PtzErrorDetail.SessionBusyDoSomethingElse)
					{
						// Code 70 reports that an exclusive session already exists. Unrecognized
						// error details fall through to code 0.
						responseSink.AddResponse(new ErrorResponse(70, "Already exists a exclusive session"));
						return;
					}
					else
					{
						responseSink.AddResponse(new ErrorResponse(0, "Unknown ptz error."));
						return;
					}
				}

				// Reached only when the provider returned normally, because every catch branch
				// returns.
				PtzReserveSessionResponse resp = PtzReserveSessionResponse.Create(ptzSessionInfo);
				responseSink.AddResponse(resp);
			}
		}
	}
}
