/*
 * Shuts down recorder subsystems, drives garbage collection and memory logging from timers, wires
 * the rule engine, and keeps configuration in step with the management server. Each shutdown step
 * posts a status message and then stops one component. Any exception other than
 * OutOfMemoryException is sent to the logger, the status messages, the event log and the system
 * log, and is not rethrown. Rule actions that target devices not hosted locally have those devices
 * removed here, and for non-global events they are forwarded to the server as one execution
 * request. Configuration sync pulls datasets from the server, applies them as diffgrams under the
 * _ConfigVersions lock, and then pushes recorder-side changes back. The _configurationFromServerOk
 * and _configurationToServerOk flags record which direction still needs to be synced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Timers;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Database;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Media;

using VideoOS.Common.ServerLog;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Base;
using VideoOS.IO.Drivers.Interfaces;
using VideoOS.IO.Drivers.Util.Media;
using VideoOS.Management.Common;

using VideoOS.Platform.Database.Types;
using VideoOS.Platform.Database.Types.Proxy;
using VideoOS.Platform.Database.Types.Proxy.DataConfiguration;

using VideoOS.Rules;
using VideoOS.Rules.Adapters;
using VideoOS.Rules.Interfaces;

using VideoOS.Recorder.Services;
using VideoOS.Recorder.Services.ConfigurationBackup;
using VideoOS.Recorder.RuleActions;
using VideoOS.Recorder.WebApi;

using VideoOS.IO.Drivers.ManagedWrapper;
using VideoOS.IO.Drivers.ManagedWrapper.Structs;

using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Common.Integration.Media;
using VideoOS.Recorder.WebServer.Routing;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The main body of the Recorder.
    /// </summary>
    partial class Recorder : IRecorder, IRuleActionDataProvider, ISecretRecorderRuleActionDataProvider, IRecorderInfo
	{
		#region Shutdown Handling

		/// <summary>
		/// Every Stop* method below follows this pattern. The status message is posted before the
		/// attempt, and a failure is reported under its own LogEntryId and then swallowed, so the
		/// exception does not reach the caller.
		/// </summary>
		private void StopRecorderTaskManager()
		{
			OnStatusMessage(Properties.Resources.StatusTaskManagerShutdown);
			try
			{
				TaskManager.Stop();
			}
			catch (OutOfMemoryException)
			{
				// The specific catch must come before the general one, since the general catch
				// would otherwise swallow the out-of-memory condition as an ordinary shutdown
				// failure.
				throw;
			}
			catch (Exception x)
			{
				// The exception object itself fills the {0} placeholder, so the full exception
				// text is logged, while the other sinks get only x.Message.
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{0}", x);
				OnStatusMessage(LogEntryId.ShutdownTaskManagerFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownTaskManagerFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownTaskManagerFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownTaskManagerFailed, x.Message);
			}
		}

		private void StopMediaDatabase()
		{
			OnStatusMessage(Properties.Resources.StatusMediaDbShutdown);
			try
			{
				// Stop runs before Dispose. If Stop throws, Dispose is skipped and the failure is
				// reported as a media database shutdown failure.
				MediaDbManager.Stop();
				MediaDbManager.Dispose();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception x)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{0}", x);
				OnStatusMessage(LogEntryId.ShutdownMediaDbFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownMediaDbFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownMediaDbFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownMediaDbFailed, x.Message);
			}
		}

		private void StopCommandProcessors()
		{
			OnStatusMessage(Properties.Resources.StatusCommandProcessorShutdown);
			try
			{
				CommandProcessor.Close();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception x)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{0}", x);
				OnStatusMessage(LogEntryId.ShutdownRecorderCommandProcessorFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownRecorderCommandProcessorFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownRecorderCommandProcessorFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownRecorderCommandProcessorFailed, x.Message);
			}
		}

		private void StopDriverEventListener()
		{
			OnStatusMessage(Properties.Resources.StatusDriverEventListenerShutdown);
			try
			{
				// A null listener is skipped silently, but the shutdown status message has already
				// been posted.
				if (DriverEventListener != null)
					DriverEventListener.Stop();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception x)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{0}", x);
				OnStatusMessage(LogEntryId.ShutdownDriverEventListenerFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownDriverEventListenerFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownDriverEventListenerFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownDriverEventListenerFailed, x.Message);
			}
		}

		private void StopDriverServices()
		{
			OnStatusMessage(Properties.Resources.StatusDriverServicesShutdown);
			try
			{
				// No null check is made here, unlike the driver event listener and the SNMP
				// manager, so this step expects DriverServices to exist.
				DriverServices.Stop();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception x)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{Exception}", x);
				OnStatusMessage(LogEntryId.ShutdownDriverServicesFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownDriverServicesFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownDriverServicesFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownDriverServicesFailed, x.Message);
			}
		}

		private void StopSnmpManager()
		{
			OnStatusMessage(Properties.Resources.StatusStopSNMPManager);
			try
			{
                // A null SNMP manager is skipped without reporting any failure.
                if (SNMPManager != null)
				    SNMPManager.Stop();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception x)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{0}", x);
				OnStatusMessage(LogEntryId.ShutdownRecorderSnmpManagerFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownRecorderSnmpManagerFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownRecorderSnmpManagerFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownRecorderSNMPManagerFailed, x.Message);
			}
		}

		private void StopServerCommunication()
		{
			OnStatusMessage(Properties.Resources.StatusServerCommunicationShutdown);
			try
			{
				// The token request callback is cleared before communication stops. If clearing
				// throws, CommunicationManager.Stop is not reached and the failure is reported as
				// a communication manager shutdown failure.
				Instance.SecurityProvider.TokenHandler.SetTokenRequestCallback(null);

				Instance.CommunicationManager.Stop();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception x)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(Logger, "Exception during shutdown: Exception:\n{0}", x);
				OnStatusMessage(LogEntryId.ShutdownServerCommunicationManagerFailed, x.Message);
				RecorderLogManager.AddEventLogEntry(LogEntryId.ShutdownServerCommunicationManagerFailed, EventLogEntryType.Error, x.Message);
				AuditAndSystemLogger.SystemLog(
					LogLevel.Error,
					LogEntryId.ShutdownServerCommunicationManagerFailed,
					Instance.ServiceId, VideoOS.Common.Integration.OemResources.Instance.Recorder.ServiceName,
					SourceType.Service,
					() => Common.Integration.Properties.LogDefinitions.ShutdownServerCommunicationManagerFailed, x.Message);
			}
		}

		#endregion Shutdown Handling

		#region Monitor Memory Usage

		/// <summary>
		/// When GarbageCollectInterval is positive, every tick forces a collection and returns
		/// without updating _lastCollectionCount. Otherwise a collection is forced only if the
		/// gen-0 count has not moved since the previous tick. For example, if the count was 40 last
		/// tick and is still 40, Collect runs; if it is now 43, the tick is skipped and 43 is
		/// stored.
		/// </summary>
		private void GCCollectTimerCallback(object state)
		{
			if (RecorderConfig.Instance.Main.GarbageCollectInterval > TimeSpan.Zero)
			{
				GC.Collect();
				return;
			}
			else
			{
				// only do it if nothing happened to the GC since last time.
				if (_lastCollectionCount == GC.CollectionCount(0))
					GC.Collect();
			}
			// The count is read after any forced collection, which also counts as a gen-0
			// collection. The next tick therefore compares against a value that already includes
			// it.
			_lastCollectionCount = GC.CollectionCount(0);
		}

		/// <summary>
		/// The peak private memory is tracked here because Process has no peak value for it.
		/// Refresh is needed, otherwise Process returns cached values. Byte counts are divided by
		/// 1024 twice, so 524288000 bytes is logged as 500 MB. The arguments follow the order in
		/// which their placeholders appear in the format.
		/// </summary>
		private void MemoryLoggerTimerCallback(object state)
		{
			_CurrentProcess.Refresh();
			// The peak only ratchets upward. It reflects the largest value seen at a tick, not the
			// true maximum between ticks.
			if (_CurrentProcess.PrivateMemorySize64 > _PeakPrivateMemorySize)
				_PeakPrivateMemorySize = _CurrentProcess.PrivateMemorySize64;
			// Each placeholder uses width 7 and N0, giving zero decimals and culture group
			// separators. For example, 1536.4 MB renders right-aligned as 1,536.
			string LogFormat = "Private memory: {0,7:N0} MB;  Peak: {1,7:N0} MB - " +
				"Virtual memory: {2,7:N0} MB;  Peak: {3,7:N0} MB   -   Working set: {4,7:N0} MB;  Peak: {5,7:N0} MB - Paged memory: {6,7:N0} MB;  Peak: {7,7:N0} MB";
			Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(PerformanceLogger, LogFormat,
					_CurrentProcess.PrivateMemorySize64 / (double)1024 / (double)1024,
					_PeakPrivateMemorySize / (double)1024 / (double)1024,
					_CurrentProcess.VirtualMemorySize64 / (double)1024 / (double)1024,
					_CurrentProcess.PeakVirtualMemorySize64 / (double)1024 / (double)1024,
					_CurrentProcess.WorkingSet64 / (double)1024 / (double)1024,
					_CurrentProcess.PeakWorkingSet64 / (double)1024 / (double)1024,
					_CurrentProcess.PagedMemorySize64 / (double)1024 / (double)1024,
					_CurrentProcess.PeakPagedMemorySize64 / (double)1024 / (double)1024
					);
		}

		#endregion Monitor Memory Usage

		#region RuleEngine

		/// <summary>
		/// Registers the fixed list of action factories, then dynamically supplied ones, then
		/// subscribes four engine events. Calling this twice would attach each handler again, so
		/// every event would be handled twice.
		/// </summary>
		private void InitializeRuleEngineActionRegistrations()
		{
			// New Rule Actions
			RegisterActionFactory(new DeviceStartRuleActionFactory(this));
			RegisterActionFactory(new DeviceStopRuleActionFactory(this));
			RegisterActionFactory(new DeviceStartStopFeedRuleActionFactory(this));
			RegisterActionFactory(new DeviceStartPluginRuleActionFactory(this, AuditAndSystemLogger));
			RegisterActionFactory(new DeviceStopPluginRuleActionFactory(this));
			RegisterActionFactory(new DeviceRecordingRuleActionFactory(this));
			RegisterActionFactory(new DeviceRecordingFramerateRuleActionFactory(this));
			RegisterActionFactory(new DeviceChangeSettingsRuleActionFactory(this));
			RegisterActionFactory(new DeviceFramerateRuleActionFactory(this));
            RegisterActionFactory(new LogServerEntryRuleActionFactory(this, AuditAndSystemLogger));
            RegisterActionFactory(new NotificationRuleActionFactory(this));
            RegisterActionFactory(new SetDeviceOutputRuleActionFactory(this));
            RegisterActionFactory(new SetBookmarkRuleActionFactory(this));
            RegisterActionFactory(new DeviceStartStopPatrollingRuleActionFactory(this));
            RegisterActionFactory(new DevicePauseResumePatrollingRuleActionFactory(this));
            RegisterActionFactory(new GotoPresetRuleActionFactory(this));
            RegisterActionFactory(new GotoDefaultPresetRuleActionFactory(this));
            RegisterActionFactory(new PlaySoundRuleActionFactory(this));
            RegisterActionFactory(new SetMatrixViewRuleActionFactory(this));
            RegisterActionFactory(new SendSNMPTrapRuleActionFactory(this));

            RegisterActionFactory(new SetVideoWallPresetRuleActionFactory(this));
            RegisterActionFactory(new SetMonitorViewRuleActionFactory(this));
            RegisterActionFactory(new SetMonitorCamerasRuleActionFactory(this));
            RegisterActionFactory(new SetMonitorTextRuleActionFactory(this));
            RegisterActionFactory(new RemoveMonitorCamerasRuleActionFactory(this));

			RegisterActionFactory(new ActivateUserDefinedEventOnRemoteSiteRuleActionFactory(this));
            RegisterActionFactory(new ActivateArchivingRuleActionFactory(this));
            RegisterActionFactory(new DeviceEdgeRetrievalRuleActionFactory(this));
            RegisterActionFactory(new DeviceEdgeRetrievalTimeOrMetadataRuleActionFactory(this));
            RegisterActionFactory(new DeviceRecordAllFramesActionFactory(this));
			RegisterActionFactory(new DRARIVELRuleActionFactory(this));
			RegisterActionFactory(new DRARIVELRuleAction2Factory(this));
			RegisterActionFactory(new ChangeHardwarePasswordRuleActionFactory(this));

			// Delegate registration
			RuleEngine.DynamicRegisterRuleActions(this);
			RuleEngine.RuleActionProcessing += RuleEngine_RuleActionProcessing;
			RuleEngine.TriggerEventProcessing += RuleEngine_TriggerEventProcessing;
			RuleEngine.TriggerEventAsGlobal += RuleEngine_TriggerEventAsGlobal;
			RuleEngine.RuleClearStateExternal += RuleEngine_RuleClearStateExternal;
		}

		private void RegisterActionFactory(RuleActionFactoryBase factory)
		{
			RuleEngine.RegisterActionFactory(factory);
		}

		private void RuleEngine_RuleClearStateExternal(object sender, RuleEventArgs e)
		{
			// The rule id becomes the source, so every device state entry recorded under that rule
			// is cleared at once.
			SourceSpecifier invokingRule = new SourceSpecifier(e.RuleId);
			DeviceStateManager.ClearAllBySource(invokingRule);
		}

		/// <summary>
		/// Actions that handle all their targets themselves are left untouched. Remote trigger
		/// events are also left alone, since the server has already filtered them. For local
		/// events, non-local devices are always stripped, but they are forwarded to the server only
		/// when the event is not global.
		/// </summary>
		private void RuleEngine_RuleActionProcessing(object sender, RuleActionProcessingEventArgs e)
		{
			if (e.RuleAction.HandlesAllActionTargets)
				return;

			if (e.TriggerEvent.IsRemoteEvent)
				return;			// Filtering is already done by the server

			bool registerRuleActionExecutionRequests = !e.TriggerEvent.IsGlobal;
			FilterNonLocalItems(e, registerRuleActionExecutionRequests);
		}

		/// <summary>
		/// Modifies e.ExpandedTargets in place so the action runs here only on local devices. Only
		/// Device targets are examined; other target types pass through unchanged. For example, a
		/// target {A local, B remote, AllDevicesStartedByRule} is left as {A,
		/// AllDevicesStartedByRule}, and {B} goes into the forwarded request.
		/// </summary>
		private void FilterNonLocalItems(RuleActionProcessingEventArgs e, bool registerRuleActionExecutionRequests)
		{
			RuleActionExecutionRequest requestToRegister = null;

			foreach (ActionTarget at in e.ExpandedTargets)
			{
				if (at.TargetType == ActionTargetType.Device)
				{
					// A new target of the same type that collects only the ids to hand off.
					ActionTarget atNonLocal = new ActionTarget(at.TargetType);

					foreach (Guid id in at.TargetItems)
					{
						// The two special ids are kept locally because they are placeholders, not
						// real device ids to be checked with IsLocalDevice.
						if ((id != SpecialActionTargets.AllDevicesStartedByRule) && (id != SpecialActionTargets.NoneDevice) && (!ConfigurationDatasetHolder.IsLocalDevice(id)))
						{
							atNonLocal.TargetItems.Add(id);
						}
					}

					if (atNonLocal.TargetItems.Count > 0)
					{
						if (registerRuleActionExecutionRequests)
						{
							if (requestToRegister == null)
							{
								// Created lazily on the first non-local device target, so every
								// device target of this action shares one request. The trigger
								// event is cloned for the request.
								requestToRegister = new RuleActionExecutionRequest(
									e.Rule.ID,
									e.RuleAction.InstanceId,
									e.TriggerEvent.Clone(),
									new ActionTargetCollection());
							}
							requestToRegister.ExpandedTargets.Add(atNonLocal);
						}

						// Removal runs over atNonLocal in a separate loop, so at.TargetItems is
						// not changed while it is being enumerated.
						foreach (Guid id in atNonLocal.TargetItems)
						{
							at.TargetItems.Remove(id);
						}
					}
				}
			}

			if (registerRuleActionExecutionRequests && requestToRegister != null)
			{
				// At most one request is sent per processing event, and it is sent without waiting
				// for the server.
				Instance.CommunicationManager.ExecuteRuleActionsAsync(RecorderId, new RuleActionExecutionRequest[] { requestToRegister });
			}
		}

		#endregion

		#region Attach

		/// <summary>
		/// Returns false unless the communication manager reports Attached. On success it queues a
		/// disk and storage usage collection with a NullResponseSink, so the result is not awaited,
		/// and returns true at once.
		/// </summary>
		public bool AttachRecorder()
		{
			Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(Logger, "RecorderModule: AttachRecorder");
			AttachState state = Instance.CommunicationManager.Start(retry: true);
			if (state != AttachState.Attached)
				return false;
            // We need to initialize the storage and disk info in the CollectRecorderInfoManager for all tables.
			CommandProcessor.ProcessAsync(new CollectRecorderInfoCommand(RecorderInfoTypes.DiskUsageInfo | RecorderInfoTypes.StorageUsageInfo, true), Instance.RecorderCallContextInfo, new NullResponseSink());
			return true;
		}

		private void CommManager_CommunicationStateChanged(object sender, CommunicationStateEventArgs e)
		{
			// A server restart marks the pulled configuration as stale, so it is fetched again
			// even if both flags were set.
			if (e.ServerRestarted)
				_configurationFromServerOk = false;
			// Either direction still being out of sync is enough to trigger an update.
			if ((!_configurationFromServerOk) || (!_configurationToServerOk))
			{
				TryUpdateConfiguration();
			}
		}

		/// <summary>
		/// With checkVersions false, or after a server restart, both datasets are refreshed
		/// unconditionally. Otherwise the server's versions are compared with the local ones. For
		/// example, an equal ConfigVersion but a different SecurityVersion gives dproUpdate false
		/// and cproUpdate true, so only security is fetched.
		/// </summary>
		private void CheckAndUpdateConfig(bool checkVersions, int delayMs)
		{
			// Set only after this call has claimed the flag, so the finally block never clears a
			// flag owned by a concurrent caller.
			bool checkStarted = false;
			try
			{
				if (!Instance.CommunicationManager.IsConfigurationCompatible())
					return;

				bool update = !checkVersions || !_configurationFromServerOk;
				bool dproUpdate = true;
				bool cproUpdate = true;

				lock (checkInProgressLock)
				{
					// Concurrent callers return immediately instead of waiting, so overlapping
					// triggers collapse into the check already running.
					if (checkInProgress)
						return;			// already in progress
					checkInProgress = true;
					checkStarted = true;
				}

				// The delay happens while the flag is held, so calls arriving during the sleep are
				// dropped.
				if (delayMs > 0)
					Thread.Sleep(delayMs);

				// The same lock guards RefreshConfig, so the version comparison cannot interleave
				// with versions being written.
				lock (_ConfigVersions)
				{
					if (!update)
					{
						Common.Integration.Communication.ConfigurationVersionDto configurationVersionDto = Instance.CommunicationManager.GetCurrentConfigurationVersions(ServiceId);
						// A null result is treated as a lost connection, so communication is
						// restarted and no update is attempted. The finally block still releases
						// the in-progress flag.
						if (configurationVersionDto == null)
						{
							// means that communication with the Management Server is not established - restart the communication
							Instance.CommunicationManager.Disconnect();
							Instance.CommunicationManager.Start(retry: true);
							return;
						}
						dproUpdate = !(configurationVersionDto.ConfigVersion == _ConfigVersions.ConfigVersion);
						cproUpdate = !(configurationVersionDto.SecurityVersion == _ConfigVersions.SecurityVersion);
						update = dproUpdate || cproUpdate;
						Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(CommunicationManager.Logger, "Check And Update Config, update={Update} (cfg:{LocalConfigVersion}=={ConfigVersion} scty:{LovalSecurityVersion}=={SecurityVersion})", update, _ConfigVersions.ConfigVersion, configurationVersionDto.ConfigVersion, _ConfigVersions.SecurityVersion, configurationVersionDto.SecurityVersion);
					}
					else
					{
						Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(CommunicationManager.Logger, "Check And Update Config, update={Update} check={Check} ConfigFromServerOk={ConfigFromServerOk}", update, checkVersions, _configurationFromServerOk);
					}
				}
				if (update)
				{
					// Passes false for firstUpdate, so the server data is applied as diffs rather
					// than replacing the datasets.
					RefreshConfigStatus refreshResult = RefreshConfigFromAndToServer(false, dproUpdate, cproUpdate);
					// Only ReconnectRequired leads to action here. Failed and
					// ConfigurationNotCompatible are ignored until the next trigger.
					if (refreshResult == RefreshConfigStatus.ReconnectRequired)
					{
						Instance.CommunicationManager.Disconnect();
						Instance.CommunicationManager.Start(retry: true);
					}
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// Only the message is logged, and the exception is swallowed. The in-progress flag
				// is still released in the finally block.
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(CommunicationManager.Logger, "Check And Update Config failed, exception = {ExceptionMessage}", ex.Message);
			}
			finally
			{
				if (checkStarted)
				{
					lock (checkInProgressLock)
					{
						checkInProgress = false;
					}
				}
			}
		}

		/// <summary>
		/// Retries with no attempt limit until the server answers Success, which returns Success;
		/// other exits are return values or exceptions. UnknownRequest returns ReconnectRequired.
		/// Other non-success answers wait 1 s before retrying. A ServiceUnavailableException waits
		/// RetryAfterInSeconds, so 5 gives 5000 ms. Any other exception returns Failed.
		/// </summary>
		private RefreshConfigStatus RefreshConfigFromAndToServer(bool firstUpdate, bool configDto, bool secutityDto)
		{
			if (!Instance.CommunicationManager.IsConfigurationCompatible())
			{
				return RefreshConfigStatus.ConfigurationNotCompatible;
			}

			CompleteConfigurationDto completeConfiguration = null;
			try
			{
				bool firstTime = true;
				do
				{
					try
					{
						// The lock is held across the fetch and the apply, so the version fields
						// and datasets change together as seen by CheckAndUpdateConfig.
						lock (_ConfigVersions)
						{
							completeConfiguration = Instance.CommunicationManager.GetCompleteConfigurationDto(ServiceId, configDto, secutityDto);

							if (completeConfiguration.ServerResponseStatus == ServerResponseStatusDto.Success)
							{
								Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(CommunicationManager.Logger, "Got configuration from server (config={Config}, security={Security}), updating recorder", configDto, secutityDto);
								RefreshConfig(completeConfiguration, firstUpdate, Instance.RecorderCallContextInfo);
								if (!_configurationToServerOk)
								{
									// Recorder-side changes are pushed only after the server
									// configuration has been applied, and only if the last push
									// did not succeed.
									SendConfigToServer();
								}

								return RefreshConfigStatus.Success;
							}
						}
						if (completeConfiguration.ServerResponseStatus == ServerResponseStatusDto.UnknownRequest)
						{
							return RefreshConfigStatus.ReconnectRequired; // Server does not find the request (e.g. stopped), reconnect and try again.
						}
						if (completeConfiguration.ServerResponseStatus != ServerResponseStatusDto.Success)
						{
							// firstTime limits the busy status message to once per call, however
							// many retries follow.
							if (firstTime)
							{
								firstTime = false;
								OnStatusMessage(Properties.Resources.StatusServerBusyWaitingForConfiguration);
							}
							Thread.Sleep(1000);
						}
					}
					catch (ServiceUnavailableException ex)
					{
						if (firstTime)
						{
							firstTime = false;
							OnStatusMessage(Properties.Resources.StatusServerBusyWaitingForConfiguration);
						}
						Thread.Sleep(ex.RetryAfterInSeconds * 1000);
					}
				} while (completeConfiguration == null || completeConfiguration.ServerResponseStatus != ServerResponseStatusDto.Success);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				OnStatusMessage(Properties.Resources.StatusRetrieveCompleteConfigurationFailed, ex);
				return RefreshConfigStatus.Failed;
			}
			return RefreshConfigStatus.Failed;
		}

		/// <summary>
		/// Callers already hold _ConfigVersions. C# locks are re-entrant, so taking it again here
		/// does not deadlock. The from-server flag is set before anything is applied, and each
		/// version is taken from the LastUpdate of its DTO when that DTO is present.
		/// </summary>
		private void RefreshConfig(Common.Integration.Communication.CompleteConfigurationDto completeConfiguration, bool firstUpdate, ICallContextInfo callContext)
		{
			lock (_ConfigVersions)
			{
				_configurationFromServerOk = true;
				AsyncResponseSink asyncResponseSink = new AsyncResponseSink(null);
				if (completeConfiguration.SystemConfigurationDto != null)
					_ConfigVersions.ConfigVersion = completeConfiguration.SystemConfigurationDto.LastUpdate;
				if (completeConfiguration.SecurityConfigurationDto != null)
					_ConfigVersions.SecurityVersion = completeConfiguration.SecurityConfigurationDto.LastUpdate;

				// The first update replaces both datasets wholesale and dereferences both DTOs, so
				// both must be present on this path.
				if (firstUpdate)
				{
					ConfigurationDatasetHolder.SetConfigurationDataset(completeConfiguration.SystemConfigurationDto.DataSet);
					SecurityProvider.SetSecurityDataset(completeConfiguration.SecurityConfigurationDto.DataSet);
					OnStatusMessage(Properties.Resources.StatusRetrieveCompleteConfigurationSuccess);
					return;
				}
				if (completeConfiguration.SystemConfigurationDto != null)
				{
					ConfigurationDataSet original = ConfigurationDatasetHolder.Copy();
					ConfigurationDataSet newDataSet = completeConfiguration.SystemConfigurationDto.DataSet;
					ConfigurationUpdateTrace cfgTrace = new ConfigurationUpdateTrace();
					// The current and new datasets, and later the diffgram, are dumped for
					// tracing. This happens only for system configuration, not security.
					cfgTrace.DumpConfigurationDataSet(original, "RefreshConfig-Current");
					cfgTrace.DumpConfigurationDataSet(newDataSet, "RefreshConfig-New");
					// The diff is computed from the new dataset against the current one. A null
					// result skips the update entirely.
					ConfigurationDataSet diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet = (ConfigurationDataSet)DataSetUtility.DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(newDataSet, original);
					if (diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet != null)
					{
						cfgTrace.DumpDiffgram(diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet, "RefreshConfig-Diffgram");
						UpdateConfigurationDataSetFromDiffGram(diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet, UpdateConfigurationDataSetOptions.None, asyncResponseSink, callContext);
					}
				}
				if (completeConfiguration.SecurityConfigurationDto != null)
				{
					SecurityDataSet original2 = SecurityProvider.SecurityDataSetCopy();
					SecurityDataSet newDataSet2 = completeConfiguration.SecurityConfigurationDto.DataSet;
					SecurityDataSet diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet2 = (SecurityDataSet)DataSetUtility.DiffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet(newDataSet2, original2);
					if (diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet2 != null)
					{
						// Security changes are applied through their own diffgram path with the
						// flag passed as false.
						UpdateSecurityDatasetFromDiffGram(diffGramToApplyToOrigionalDataSetToMakeItIdenticalWithNewDataSet2, false);
					}
				}
			}
		}

		/// <summary>
		/// Refines driver numbers, then fetches the recorder-made changes and pushes them with
		/// retries when there are any. The to-server flag is set even when there were no changes.
		/// On an exception the flag stays false, so the next communication state change triggers
		/// another sync.
		/// </summary>
		private bool SendConfigToServer()
		{
			if (!Instance.CommunicationManager.IsConfigurationCompatible())
			{
				return false;
			}
			try
			{
				// Allow the recorder to refine the outbound requests
				RefineDriverNumbers();

				// Send it
				RecorderSpecificConfigurationDto publicChanges = ConfigurationDatasetHolder.GetDiffgramWithUpdatesFromRecorder();
				if (publicChanges != null)
				{
					bool firstTime = true;
					// A local firstTime means the busy status message appears at most once per
					// send.
					SetRecorderSpecificConfiguration(publicChanges, ref firstTime);
					OnStatusMessage(Properties.Resources.StatusRecorderConfigurationSentToServer);
				}

				Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(CommunicationManager.Logger, "Send config to server, changes = {Changes}", publicChanges != null);
				_configurationToServerOk = true;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Microsoft.Extensions.Logging.LoggerExtensions.LogWarning(CommunicationManager.Logger, "Unable to send config to server, Exception = {Exception}", ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Retries every second until the server accepts, so the returned value is always Success.
		/// A disconnect throws CommunicationStoppedException, which SendConfigToServer catches and
		/// turns into false. firstTime is passed by ref so the busy message is shown once across
		/// the caller and this loop.
		/// </summary>
		private ServerResponseStatusDto SetRecorderSpecificConfiguration(RecorderSpecificConfigurationDto recorderChanges, ref bool firstTime)
		{
			ServerResponseStatusDto recorderSpecificConfigurationAccepted = ServerResponseStatusDto.Success;
			do
			{
				if (CommunicationManager.Disconnected)
				{
					// We will try again when we are reconnected
					throw new CommunicationStoppedException("Communication manager is disconnected");
				}

				recorderSpecificConfigurationAccepted = CommunicationManager.SetRecorderSpecificConfiguration(RecorderId, recorderChanges);
				if (recorderSpecificConfigurationAccepted != ServerResponseStatusDto.Success)
				{
					if (firstTime)
					{
						firstTime = false;
						OnStatusMessage(Properties.Resources.StatusServerBusyWaitingToSendRecorderConfiguration);
					}
					Microsoft.Extensions.Logging.LoggerExtensions.LogDebug(Logger, "SetRecorderSpecificConfiguration. Response: {Response}", recorderSpecificConfigurationAccepted);
					Thread.Sleep(1000);
				}
			} while (recorderSpecificConfigurationAccepted != ServerResponseStatusDto.Success);
			return recorderSpecificConfigurationAccepted;
		}
		#endregion
	}

}
