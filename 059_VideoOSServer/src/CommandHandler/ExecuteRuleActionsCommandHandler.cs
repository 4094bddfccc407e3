/*
 * Splits an incoming batch of rule action execution requests between the local rule engine and the
 * recorders that own the targeted devices, then answers with success. Execute checks its arguments
 * and calls BuildRecorderCommands, which returns one server-side command plus a table of
 * per-recorder commands keyed by recorder Guid. Execute hands the server command to
 * LocalProcessExecuteRuleActionsCommand and then sends each recorder command asynchronously
 * through the recorder communication manager. Unspecified targets stay local, DeviceId targets are
 * grouped by the recorder found in configuration, and the originating recorder (SourceId) is
 * skipped. Before local queuing, trigger event times are shifted by
 * CalculateTimestampCorrectionTimeSpan whenever the sender's timestamp falls outside the allowed
 * delay window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Rules.Interfaces;
using ICallContextInfo = VideoOS.Common.Integration.ICallContextInfo;

namespace VideoOS.Server.CommandHandler
{
	internal sealed class ExecuteRuleActionsCommandHandler : ICommandHandler
	{
		/// <summary>
		/// Supplies the rule engine, the recorder communication manager and the audit/system logger
		/// used by Execute and local processing.
		/// </summary>
		private Server server;
		/// <summary>
		/// Provides the DataComponentFactory used to resolve which recorder handles a device.
		/// </summary>
		private readonly IServerEnvironment environment;

		public ExecuteRuleActionsCommandHandler(IServerEnvironment environment, Server server)
		{
			this.server = server;
			this.environment = environment;
		}

		#region ICommandHandler Members

		/// <summary>
		/// The handler keeps no per-call state in fields, so the same instance is handed out
		/// instead of a copy.
		/// </summary>
		public ICommandHandler Clone()
		{
			return this;
		}

		/// <summary>
		/// Throws ArgumentException for a wrong command or state type and ArgumentNullException for
		/// a null sink. Otherwise it ends with a SuccessResponse even when some recorders could not
		/// be reached, because those failures are only logged.
		/// </summary>
		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			ExecuteRuleActionsCommand cmd = command as ExecuteRuleActionsCommand;
			if (cmd == null)
			{
				throw new ArgumentException("Command/Command handler type mismatch", "command");
			}

			ICallContextInfo context = state as ICallContextInfo;
			if (context == null)
			{
				throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
			}

			if (responseSink == null)
				throw new ArgumentNullException("responseSink");

			if (responseSink == null)
			{
				throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
			}

			// Send the distributed actions to the recorders
			Hashtable table = BuildRecorderCommands(cmd, out var serverCommand);
			// Local requests are queued on the rule engine before any recorder is contacted.
			LocalProcessExecuteRuleActionsCommand(serverCommand);
			foreach (DictionaryEntry e in table)
			{
				Guid id = (Guid)e.Key;
				ExecuteRuleActionsCommand recorderCmd = (ExecuteRuleActionsCommand)e.Value;
				// send only if not same as source recorder
				if (id != cmd.SourceId)
				{
					// Only RecorderNotFoundException is caught here. Any other exception from the
					// send leaves Execute, so the remaining recorders are not contacted and no
					// SuccessResponse is added.
					try
					{
						((RecorderCommunication.IRecorderComm)server.RecorderCommManager).ExecuteRuleActionsAsync(id, Array.ConvertAll(recorderCmd.RuleActionExecutionRequests, VideoOS.Rules.Boundary.ToNew), recorderCmd.SenderUtcTime, context);
					}
					catch (RecorderCommunication.RecorderNotFoundException ex)
					{
						string ruleName = "Unknown";
						// Only a batch with exactly one request is resolved to a rule name; an
						// empty batch or one with several requests is logged as "Unknown".
						if (recorderCmd.RuleActionExecutionRequests.Length == 1)
						{
							try
							{
								Guid ruleId = recorderCmd.RuleActionExecutionRequests[0].RuleId;
								ruleName = DataComponents.ConfigurationDataManager.FindRuleNameByRuleId(ruleId);
							}
							catch (OutOfMemoryException)
							{
								// OutOfMemoryException is rethrown, while any other lookup failure
								// is swallowed and leaves the name as "Unknown".
								throw;
							}
							catch
							{
							}
						}

						// The same rule name and exception message go both to the server log and
						// to the system log at error level.
						ServerLogManager.Instance.AddLogEntry(Common.Integration.LogEntryId.FailedToDistributeRuleActions, ruleName, ex.Message);
						server.AuditAndSystemLogger.SystemLog(LogLevel.Error, Common.Integration.LogEntryId.FailedToDistributeRuleActions, Guid.Empty, Environment.MachineName, Common.Integration.SourceType.Recorder, () => Common.Integration.Properties.LogDefinitions.FailedToDistributeRuleActions, ruleName, ex.Message);
					}
				}
			}

			responseSink.AddResponse(new SuccessResponse());
		}

		/// <summary>
		/// Walks every target of every request and regroups destination items: Unspecified items go
		/// into serverRequests, and DeviceId items go into per-recorder lists in recorderInfo.
		/// Within a list, requests are merged by ID, and each request holds at most one
		/// ActionTarget per target type. For example, if one request has two DeviceId targets whose
		/// devices both map to recorder R, the result is a single request for R with one DeviceId
		/// target listing both devices. serverCommand is always assigned, even when its array is
		/// empty.
		/// </summary>
		private Hashtable BuildRecorderCommands(ExecuteRuleActionsCommand cmd, out ExecuteRuleActionsCommand serverCommand)
		{
			serverCommand = null;
			Hashtable recorderInfo = new Hashtable();
			List<RuleActionExecutionRequest> serverRequests = new List<RuleActionExecutionRequest>();
			foreach (RuleActionExecutionRequest ruleActionExecutionRequest in Array.ConvertAll(cmd.RuleActionExecutionRequests, VideoOS.Rules.Boundary.ToNew))
			{
				// Here we clone to distribute execution request to other recorders from server.
				var triggerEvent = ruleActionExecutionRequest.TriggerEvent.Clone();
				// One cloned event is created per incoming request and shared by all its
				// distributed copies; only the clone is flagged as remote here.
				triggerEvent.IsRemoteEvent = true;

				foreach (ActionTarget target in ruleActionExecutionRequest.ExpandedTargets)
				{
					switch (target.TargetType)
					{
						case ActionTargetType.Unspecified:
							// The debug message is written once per Unspecified target, not once
							// per item.
							Server.Instance.Logger.LogDebug("Targets with ActionTargetType='Unspecified' is not dispatched to other recorders by the server.");

							// Assume destination requests to "this" recorder (event server).
							foreach (Guid destinationGuid in target.TargetItems)
							{
								// Find or create requests for the recorder
								RuleActionExecutionRequest serverRequest = null;
								// Matching on ID merges items from several Unspecified targets of
								// the same request into one server request.
								foreach (RuleActionExecutionRequest rar in serverRequests)
								{
									if (rar.ID == ruleActionExecutionRequest.ID)
									{
										serverRequest = rar;
										break;
									}
								}

								if (serverRequest == null)
								{
									// Keep original IDs (RuleId, RuleActionInstanceId and ID)
									// when distributing action execution requests.
									serverRequest = new RuleActionExecutionRequest(ruleActionExecutionRequest.RuleId,
																					ruleActionExecutionRequest.RuleActionInstanceId,
																					triggerEvent,
																					new ActionTargetCollection());
									// The ID is copied after construction so the copy keeps the
									// incoming request's ID, which is also the key used by the
									// merge search above.
									serverRequest.ID = ruleActionExecutionRequest.ID;
									serverRequests.Add(serverRequest);
								}

								// Find or create action target for the specific request
								ActionTarget actionTarget = null;
								foreach (ActionTarget at in serverRequest.ExpandedTargets)
								{
									if (at.TargetType == target.TargetType)
									{
										actionTarget = at;
										break;
									}
								}

								if (actionTarget == null)
								{
									actionTarget = new ActionTarget(target.TargetType);
									serverRequest.ExpandedTargets.Add(actionTarget);
								}

								// Add destination
								actionTarget.TargetItems.Add(destinationGuid);
							}
							break;

						case ActionTargetType.DeviceId:
							// Assume destinations are deviceIds.
							foreach (Guid destinationDeviceGuid in target.TargetItems)
							{
								// Locate the Recorder handling the device
								Guid recId;
								try
								{
									// Each device is looked up individually in configuration to
									// find its recorder.
									recId = DataComponents.ConfigurationDataManager.QueryRecorderIdByDeviceId(environment.DataComponentFactory, destinationDeviceGuid);
								}
								catch (Utilities.Database.DatabaseException ex)
								{
									Server.Instance.Logger.LogWarning("Could not find recorder from the device id when dispatching RuleActionExecutionRequests. DeviceId: {DeviceId}; Rule id: {RuleId}; Error: {ExceptionMessage}", destinationDeviceGuid,ruleActionExecutionRequest.RuleId,ex.Message);
									// A database failure skips only this device; the other devices
									// and targets are still processed.
									continue;
								}

								// An empty Guid is treated as no recorder found, and the device is
								// skipped with a warning.
								if (recId == Guid.Empty)
								{
									Server.Instance.Logger.LogWarning("Could not find recorder from the device id when dispatching RuleActionExecutionRequests. DeviceId: {DeviceId}; Rule id: {RuleId}",destinationDeviceGuid,ruleActionExecutionRequest.RuleId);
									continue;
								}

								// Don't forward the original request to the originating recorder.
								// We have to split the request since each target may deliver to different recorders.
								if (recId != cmd.SourceId)
								{
									// Find or create new batch of actions requests for the same recorder
									ArrayList recorderRequests = recorderInfo[recId] as ArrayList;
									// A recorder's batch list is created when its first device is
									// encountered.
									if (recorderRequests == null)
									{
										recorderRequests = new ArrayList();
										recorderInfo[recId] = recorderRequests;
									}

									// Find or create new ActionExecutionRequest in the batch
									RuleActionExecutionRequest recorderRequest = null;
									foreach (RuleActionExecutionRequest rar in recorderRequests)
									{
										if (rar.ID == ruleActionExecutionRequest.ID)
										{
											recorderRequest = rar;
											break;
										}
									}

									if (recorderRequest == null)
									{
										// Keep original IDs (RuleId, RuleActionInstanceId and ID)
										// when distributing action execution requests.
										recorderRequest = new RuleActionExecutionRequest(ruleActionExecutionRequest.RuleId,
																						ruleActionExecutionRequest.RuleActionInstanceId,
																						triggerEvent,
																						new ActionTargetCollection());
										// The same ID-preserving copy as on the server side, so
										// each recorder batch merges items per original request.
										recorderRequest.ID = ruleActionExecutionRequest.ID;
										recorderRequests.Add(recorderRequest);
									}

									// Find or create new ActionTarget in the actions request
									ActionTarget actionTarget = null;
									foreach (ActionTarget at in recorderRequest.ExpandedTargets)
									{
										if (at.TargetType == target.TargetType)
										{
											actionTarget = at;
											break;
										}
									}

									if (actionTarget == null)
									{
										actionTarget = new ActionTarget(target.TargetType);
										recorderRequest.ExpandedTargets.Add(actionTarget);
									}

									// Add device id as target
									actionTarget.TargetItems.Add(destinationDeviceGuid);
								}
							}
							break;

						default:
							// Any other target type is dropped with a warning and is delivered
							// neither locally nor to a recorder.
							Server.Instance.Logger.LogWarning("Unexpected ActionTargetType specified for ActionTarget received by server. Type: {TargetType}", target.TargetType);
							break;
					}
				}
			}

			// Create server batch of execution requests
			serverCommand = new ExecuteRuleActionsCommand(cmd.SourceId, serverRequests.ConvertAll(VideoOS.Rules.Boundary.ToOld).ToArray());
			// Create recorder batches of execution requests
			Hashtable recorders = new Hashtable();
			// Each per-recorder list becomes an ExecuteRuleActionsCommand that carries the
			// incoming SourceId and SenderUtcTime.
			foreach (DictionaryEntry pair in recorderInfo)
			{
				Guid id = (Guid)pair.Key;
				ArrayList recorderRequests = (ArrayList)pair.Value;
				//send only if not same as source recorder
				if (id != cmd.SourceId)
				{
					ExecuteRuleActionsCommand recorderCmd = new ExecuteRuleActionsCommand(cmd.SourceId, Array.ConvertAll((RuleActionExecutionRequest[])recorderRequests.ToArray(typeof(RuleActionExecutionRequest)), VideoOS.Rules.Boundary.ToOld));
					// Make sure we preserve the OriginalUtcSendTimestamp
					recorderCmd.SenderUtcTime = cmd.SenderUtcTime;
					recorders[id] = recorderCmd;
				}
			}
			// Keys are recorder Guids and values are ExecuteRuleActionsCommand, which matches the
			// casts in Execute.
			return recorders;
		}

		/// <summary>
		/// Computes a single time correction for the whole batch, then flags each converted
		/// request's trigger event as remote, shifts its time by that correction, and queues it on
		/// the rule engine.
		/// </summary>
		private void LocalProcessExecuteRuleActionsCommand(ExecuteRuleActionsCommand cmd)
		{
			TimeSpan timeCorrectionSpan = CalculateTimestampCorrectionTimeSpan(cmd);

			foreach (RuleActionExecutionRequest e in Array.ConvertAll(cmd.RuleActionExecutionRequests, VideoOS.Rules.Boundary.ToNew))
			{
				e.TriggerEvent.IsRemoteEvent = true;
				e.TriggerEvent.Time = e.TriggerEvent.Time.Add(timeCorrectionSpan);
				server.RuleEngine.AddRuleActionExecutionRequest(e);
			}
		}

		/// <summary>
		/// The correction is zero when now minus SenderUtcTime lies between 0 and maxDelay
		/// milliseconds; otherwise it is the whole difference. With maxDelay 5000 and sender time
		/// T: at now T+2 s there is no correction; at T+30 s, 30 s is added to event times; if the
		/// sender is ahead (now T−5 s), events move 5 s earlier.
		/// </summary>
		private static TimeSpan CalculateTimestampCorrectionTimeSpan(ExecuteRuleActionsCommand cmd)
		{
			// Timestamp field should now contain the UTC time local to the sending server
			DateTime localUtcTime = DateTime.UtcNow;
			TimeSpan localTimeDifference = localUtcTime.Subtract(cmd.SenderUtcTime);
			TimeSpan correctionTimeSpan = new TimeSpan();
			double maxDelay = ServerConfig.Instance.RulesConfiguration.MaxExecuteRuleActionsCommandDelay;

			if (localTimeDifference.TotalMilliseconds < 0 || localTimeDifference.TotalMilliseconds > maxDelay)
			{
				// Time is wrong, adjust timestamp!
				correctionTimeSpan = TimeSpan.FromTicks(localTimeDifference.Ticks);
			}

			return correctionTimeSpan;
		}

		#endregion ICommandHandler Members
	}
}
