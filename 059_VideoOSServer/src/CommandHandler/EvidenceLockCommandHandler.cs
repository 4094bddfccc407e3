/*
 * Splits an evidence lock request by recording server, sends one sub-command per server and
 * answers the caller with one merged response. Execute checks argument types, then
 * CallRecordingServer resolves each device through VerifyRecorder and groups lock and delete
 * devices separately. A fresh MessageManagerCallback per request is told how many answers to
 * expect. Sent answers, timeouts and send failures all go through RegisterResponse, and the final
 * expected answer triggers MergeResponses and a single AddResponse on the sink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
	class EvidenceLockCommandHandler : ICommandHandler
	{
		private Server _server;
		public EvidenceLockCommandHandler(Server server)
		{
			_server = server;
		}
		/// <summary>
		/// Both arguments are checked with 'as' casts; a wrong command type or a state that is not
		/// an ICallContextInfo throws ArgumentException before anything is sent.
		/// </summary>
		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			EvidenceLockCommand evidenceCmd = command as EvidenceLockCommand;
			if (evidenceCmd == null)
			{
				throw new ArgumentException("Command/Command handler type mismatch", "command");
			}
			ICallContextInfo callContextInfo = state as ICallContextInfo;
			if (callContextInfo == null)
			{
				throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
			}
			CallRecordingServer(evidenceCmd, responseSink, callContextInfo);
		}
		/// <summary>
		/// Collects the answers for one request; nothing reaches the sink until exactly the count
		/// given to the constructor has been registered.
		/// </summary>
		class MessageManagerCallback : IMessageManagerCallback
		{
			/// <summary>
			/// Pairs an answer with the sub-command it belongs to, so a timeout can be turned into
			/// failures for that sub-command's devices.
			/// </summary>
			class ResponseHelper
			{
				public ResponseBase Response { get; private set; }
				public EvidenceLockCommand EvidenceLockCommand { get; private set; }
				public ResponseHelper(EvidenceLockCommand command, ResponseBase response)
				{
					Response = response;
					EvidenceLockCommand = command;
				}
			}
			IResponseSink responseSink;
			bool _lastResponse;
			List<ResponseHelper> _registeredResponses;

			int _totalResponses = 1;
			private object _lastResponseLock = new object();
			public MessageManagerCallback(IResponseSink responseSink, int numbResponses)
			{
				this.responseSink = responseSink;
				_registeredResponses = new List<ResponseHelper>();
				_totalResponses = numbResponses;
			}

			/// <summary>
			/// A timeout counts toward the expected total like any answer; MergeResponses turns it
			/// into UnknownError entries for the timed-out sub-command's devices.
			/// </summary>
			void IMessageManagerCallback.HandleTimeout(CommandBase command)
			{
				RegisterResponse(command as EvidenceLockCommand, new TimeoutResponse());
			}
			void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
			{
				RegisterResponse(command as EvidenceLockCommand, response);
			}
			/// <summary>
			/// Ignores its arguments and turns true only after the merged response has been handed
			/// to the sink.
			/// </summary>
			bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
			{
				lock (_lastResponseLock)
				{
					return _lastResponse;
				}
			}

			/// <summary>
			/// The list lock keeps two concurrent answers from both seeing the final count.
			/// Example: with 3 expected, the third call merges and sends while the first two only
			/// store. The flag is set after AddResponse, so completion is never reported early.
			/// Also called directly, with a null command, for unresolved devices.
			/// </summary>
			internal void RegisterResponse(EvidenceLockCommand command, ResponseBase response)
			{
				lock (_registeredResponses)
				{
					_registeredResponses.Add(new ResponseHelper(command, response));
					if (_totalResponses == _registeredResponses.Count)
					{
						responseSink.AddResponse(MergeResponses());
						
						lock (_lastResponseLock)
						{
							_lastResponse = true;
						}
					}
				}
			}
			/// <summary>
			/// The status stays Success unless an answer differs, and then the last differing
			/// status wins; the operation type comes from the last usable answer; each message is
			/// appended after a newline. Example: a Success answer with message A plus a timeout
			/// for 3 devices gives status Error, text newline A newline timeout text, and 3
			/// UnknownError devices. Other response types, and timeouts without a command, add
			/// nothing.
			/// </summary>
			private ResponseBase MergeResponses()
			{
				OperationType operationType = OperationType.AddUpdate;
				string message = string.Empty;

				EvidenceLockResponseStatus evidenceLockResponseStatus = EvidenceLockResponseStatus.Success;
				Dictionary<string, EvidenceLockResponseCode> mergedFailedDevices = new Dictionary<string, EvidenceLockResponseCode>();
				IEnumerable<StickerSize> stickerSizes = Enumerable.Empty<StickerSize>();

				foreach (var helper in _registeredResponses)
				{
					var lockResponse = helper.Response as ResponseEvidenceLock2;
					if (lockResponse != null)
					{
						Server.Instance.Logger.LogInfo(
							"Response from recorder to EvidenceLockCommand is '{0}' Message:'{1}' Failed devices count: {2}",
							lockResponse.Status,
							lockResponse.Message,
							lockResponse.FailedDevices.Count);

						operationType = lockResponse.OperationType;
						message = message + Environment.NewLine + lockResponse.Message;
						if (lockResponse.Status != EvidenceLockResponseStatus.Success)
							evidenceLockResponseStatus = lockResponse.Status;
						foreach (var kvp in lockResponse.FailedDevices)
						{
							mergedFailedDevices.Add(kvp.Key, kvp.Value);
						}
						stickerSizes = stickerSizes.Concat(lockResponse.StickerSizes);
					}
					else if (helper.Response is TimeoutResponse && helper.EvidenceLockCommand != null)
					{
						Server.Instance.Logger.LogWarning("Response from recorder to EvidenceLockCommand is '{0}'. All devices are considered as failed.","Timeout");
						message = message + Environment.NewLine + Resources.EvidenceLockCommand_TimeoutReceived;
						operationType = helper.EvidenceLockCommand.CommandAction;
						evidenceLockResponseStatus = EvidenceLockResponseStatus.Error;
						foreach (string device in helper.EvidenceLockCommand.DeviceIds)
						{
							mergedFailedDevices.Add(device, EvidenceLockResponseCode.UnknownError);
						}
					}
				}
				var lockCommandResponse = new ResponseEvidenceLock2(operationType, evidenceLockResponseStatus, message, mergedFailedDevices, stickerSizes);
				return lockCommandResponse;
			}
		}
		/// <summary>
		/// Devices are keyed by the ServiceId that VerifyRecorder returns, so each server gets one
		/// command per list; unresolved devices from both lists share a single RecorderNotFound
		/// answer.
		/// </summary>
		public void CallRecordingServer(EvidenceLockCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
		{
			Dictionary<Guid, List<string>> deviceInRecorders = new Dictionary<Guid, List<string>>();
			List<string> notFoundRecorders = new List<string>();
			foreach (var deviceId in cmd.DeviceIds)
			{
				Guid recorderId;
				if (!VerifyRecorder(deviceId, out recorderId))
				{
					notFoundRecorders.Add(deviceId);
					continue;
				}

				if (!deviceInRecorders.ContainsKey(recorderId))
					deviceInRecorders[recorderId] = new List<string>();
				deviceInRecorders[recorderId].Add(deviceId);
			}
			Dictionary<Guid, List<string>> deleteDeviceInRecorders = new Dictionary<Guid, List<string>>();
			if (cmd.DevicesToDelete != null)
			{
				foreach (var deviceId in cmd.DevicesToDelete)
				{
					Guid recorderId;
					if (!VerifyRecorder(deviceId, out recorderId))
					{
						notFoundRecorders.Add(deviceId);
						continue;
					}

					if (!deleteDeviceInRecorders.ContainsKey(recorderId))
						deleteDeviceInRecorders[recorderId] = new List<string>();
					deleteDeviceInRecorders[recorderId].Add(deviceId);
				}
			}

			// Expected answers: one per lock group, one per delete group, one for all unresolved
			// devices. Example: 5 devices on 2 servers with 1 unresolved and no deletions gives 3.
			var msgManagerCallback = new MessageManagerCallback(responseSink, deviceInRecorders.Count + (notFoundRecorders.Count==0?0:1) + deleteDeviceInRecorders.Count);
			if (notFoundRecorders.Count != 0)
			{
				msgManagerCallback.RegisterResponse(
					null,
					new ResponseEvidenceLock2(cmd.CommandAction, 
								EvidenceLockResponseStatus.Error, 
								"Recorder is not found",
								notFoundRecorders.ToArray(),
								EvidenceLockResponseCode.RecorderNotFound));
			}
			foreach (var kvp in deviceInRecorders)
			{
				EvidenceLockCommand evidenceLockCommand = new EvidenceLockCommand(
																					cmd.Id,
																					cmd.NewStickerId,
																					kvp.Value.ToArray(),
																					cmd.ReferenceId,
																					cmd.Header,
																					cmd.StartTime,
																					cmd.EndTime,
																					cmd.ExpiryDate,
																					cmd.Group,
																					cmd.AddedBy,
																					cmd.CommandAction
																				 );
				// Send failures are registered as error answers covering this group's devices, so
				// the expected count can still be reached.
				try
				{
					_server.MessageManager.SendCommand(kvp.Key, evidenceLockCommand, msgManagerCallback, TimeSpan.FromMinutes(5), callContextInfo);
				}
				catch (RecorderCommunication.RecorderNotFoundException e)
				{
					msgManagerCallback.RegisterResponse(evidenceLockCommand, 
						new ResponseEvidenceLock2(cmd.CommandAction, EvidenceLockResponseStatus.Error, e.Message, kvp.Value.ToArray(), EvidenceLockResponseCode.RecorderNotFound));

				}
				catch (RecorderCommunication.NotSupportedByLegacyRecorderException e)
				{
					msgManagerCallback.RegisterResponse(evidenceLockCommand, 
						new ResponseEvidenceLock2(cmd.CommandAction, EvidenceLockResponseStatus.Error, e.Message, kvp.Value.ToArray(), EvidenceLockResponseCode.LegacyNotSupported));
				}
			}
			foreach (var kvp in deleteDeviceInRecorders)
			{
				// Deletions go out as separate Remove commands, one per server holding devices to
				// delete.
				EvidenceLockCommand evidenceLockCommand = new EvidenceLockCommand(
																					cmd.Id,
																					cmd.NewStickerId,
																					kvp.Value.ToArray(),
																					cmd.ReferenceId,
																					cmd.Header,
																					cmd.StartTime,
																					cmd.EndTime,
																					cmd.ExpiryDate,
																					cmd.Group,
																					cmd.AddedBy,
																					OperationType.Remove
																				 );
				try
				{
					_server.MessageManager.SendCommand(kvp.Key, evidenceLockCommand, msgManagerCallback, TimeSpan.FromMinutes(5), callContextInfo);
				}
				catch (RecorderCommunication.RecorderNotFoundException e)
				{
					msgManagerCallback.RegisterResponse(evidenceLockCommand,
						new ResponseEvidenceLock2(cmd.CommandAction, EvidenceLockResponseStatus.Error, e.Message, kvp.Value.ToArray(), EvidenceLockResponseCode.RecorderNotFound));

				}
				catch (RecorderCommunication.NotSupportedByLegacyRecorderException e)
				{
					msgManagerCallback.RegisterResponse(evidenceLockCommand,
						new ResponseEvidenceLock2(cmd.CommandAction, EvidenceLockResponseStatus.Error, e.Message, kvp.Value.ToArray(), EvidenceLockResponseCode.LegacyNotSupported));
				}
			}
		}

		/// <summary>
		/// Succeeds only if the device maps to a non-empty recorder id whose server is active,
		/// attached and connected; otherwise it logs a warning, leaves serviceId as Guid.Empty and
		/// returns false.
		/// </summary>
		private bool VerifyRecorder(string deviceId, out Guid serviceId)
		{
			var recorderId = Guid.Empty;
			serviceId = Guid.Empty;

			try
			{
				recorderId = ConfigurationDataManager.QueryRecorderIdByDeviceId(new Guid(deviceId));
			}
			catch (ConfigurationDataSubsystemException)
			{
				Server.Instance.Logger.LogWarning("Could not find recorder for device with id = {0}.",
					deviceId);
				return false;
			}
			
			if (recorderId == Guid.Empty)
			{
				Server.Instance.Logger.LogWarning("Could not find recorder for device with id = {0}.",
					deviceId);
				return false;
			}

			var rs = RecordingServer.QueryActiveRecordingServer(recorderId);
			if (rs == null)
			{
				Server.Instance.Logger.LogWarning("Recorder with id = {0} is not active",
					recorderId);
				return false;
			}

			if (!_server.RecorderCommManager.IsRecorderAttachedAndConnected(rs.ServiceId))
			{
				Server.Instance.Logger.LogWarning("Recorder with id = {0} is not attached or connected.",
					recorderId);
				return false;
			}

			serviceId = rs.ServiceId;
			return true;
		}
		/// <summary>
		/// Returns the same instance; the handler holds only the server, and each request builds
		/// its own callback.
		/// </summary>
		public ICommandHandler Clone()
		{
			return this;
		}
	}
}
