/*
 * Represents one recording server reached over its web API. The constructor builds an HTTP
 * communicator that authenticates with the server's token cache, and every call to the recorder in
 * this class goes through it. Most public methods wrap a command and the caller's context in a
 * CommandPackage and hand it to the base class's QueueCommand. The protected
 * SendCommandToRecorderAsync and SendResponseToRecorderAsync deliver a command or response through
 * a translator that uses the same communicator. Because EntryIsCompatible resolves to false, every
 * method guarded by it throws NotSupportedByLegacyRecorderException, while the unguarded ones
 * still queue.
 */
namespace VideoOS.Server.RecorderCommunication
{
	using System;
	using System.Net;
	using System.Threading;
	using System.Threading.Tasks;
	using Microsoft.Extensions.Logging;
	using VideoOS.Common.Integration;
	using VideoOS.Common.Integration.Command;
	using VideoOS.Common.Integration.Communication;
	using VideoOS.Common.Integration.Configuration;
	using VideoOS.Common.Integration.Security;
	using VideoOS.Common.Integration.WebApi;
	using VideoOS.Common.Integration.WebApi.Models.Recorder;
	using VideoOS.Rules.Interfaces;

	internal sealed class RecorderEntry252WebApi : WebApiRecorderEntryBase
	{
		/// <summary>
		/// Owns the HTTP communication for this entry; ProcessPendingTasks, IsConnectionAlive and
		/// both translators use it, and Dispose releases it.
		/// </summary>
		private ICommunicator _communicator;
		internal const VideoOS.Common.Integration.WebApi.RecorderVersion APIVersion = VideoOS.Common.Integration.WebApi.RecorderVersion.Since2020R1;

		/// <summary>
		/// Backs SubscriptionOnGlobalEvents; nothing else in this class reads or acts on it.
		/// </summary>
		private bool _eventSubscriptionState;
		/// <summary>
		/// Holds 1 while some thread is running the ProcessPendingTasks loop and 0 otherwise; it is
		/// an int so Interlocked.Exchange can claim and release it atomically.
		/// </summary>
		private int isBusy = 0;
		/// <summary>
		/// Each ProcessPendingTasks call sets this to 1 to request one more processpendingtasks
		/// send. The running loop clears it before each send, so requests that arrive during a send
		/// are merged into one further send.
		/// </summary>
		private int keepRunning = 0;
		public RecorderEntry252WebApi(Guid recorderId, Uri recorderAddress, Guid serviceId,
			RecordingServerServiceType serviceType, RecorderConnectionStatus connectionStatus,
			RecorderAttachStatus attachStatus, RecorderStatuses recorderStatus,
			DecompressionMethods decompression, TimeSpan connectionTimeout)
			: base(recorderId, serviceId, serviceType, recorderAddress, connectionStatus, attachStatus, recorderStatus)
		{
			// The handler is built over the server's token cache so that outgoing requests can
			// carry a server access token.
			var handler = new ServerAccessTokenHandler(Server.Instance.ServerTokenCache);
			// RecorderUri and ServiceConnectionStatus come from the base class, whose constructor
			// has already run at this point; decompression and connectionTimeout pass straight
			// through to the HTTP client communicator.
			var communicator = new VideoOS.Common.Integration.WebApi.HttpClientCommunicator(new Uri(RecorderUri), Server.DebugLoggerFactory.CreateLogger("Server"), handler, ServiceConnectionStatus, decompression, connectionTimeout);
			// Only the wrapper is stored; later calls and Dispose go through it rather than the
			// inner communicator.
			_communicator = new HttpClientCommunicatorWrapper(communicator);
		}

		internal static bool IsEntryCompatible
		{
			get
			{
				_ = VideoOS.Common.Integration.CheckDevelopmentRegistry.FakeHigherServerVersion;
				// The result is a constant false, so EntryIsCompatible, IsConfigurationCompatible
				// and every guard built on them treat this recorder as legacy.
				return false;
			}
		}

		protected override bool EntryIsCompatible
		{
			get
			{
				return IsEntryCompatible;
			}
		}

		/// <summary>
		/// Reports the same value as EntryIsCompatible, so configuration compatibility is false
		/// here too.
		/// </summary>
		public override bool IsConfigurationCompatible
		{
			get
			{
				return EntryIsCompatible;
			}
		}

		public override bool SubscriptionOnGlobalEvents
		{
			get
			{
				return _eventSubscriptionState;
			}
			set
			{
				_eventSubscriptionState = value;
			}
		}

		/// <summary>
		/// The Async methods return QueueCommand's Guid to the caller. Like a few Send methods
		/// further down, these five have no compatibility guard, so they still queue on this entry.
		/// </summary>
		public override Guid RecorderAttachAsync(ICallContextInfo callContextInfo)
		{
			CommandPackage package = new CommandPackage(new RecorderAttachCommand(), callContextInfo);
			return QueueCommand(package);
		}

		public override Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
		{
			// The rules-side TriggerEvent is converted with Boundary.ToOld, because the command's
			// constructor takes that converted form.
			TriggerCustomEventCommand command = new TriggerCustomEventCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent));
			CommandPackage package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo)
		{
			TriggerEventAsGlobalCommand command = new TriggerEventAsGlobalCommand(recorderSourceId, VideoOS.Rules.Boundary.ToOld(triggerEvent));
			CommandPackage package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo)
		{
			var cmd = new HardwareScanCommand();
			// The command cancels an existing scan session rather than starting one;
			// CancelScanSession configures it before it is packaged.
			cmd.CancelScanSession(recorderId, scanSessionId);
			var package = new CommandPackage(cmd, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
		{
			// With EntryIsCompatible false, this guard throws before any command is built or
			// queued.
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			UpdateSystemConfigurationCommand command = new UpdateSystemConfigurationCommand(systemConfiguration);
			CommandPackage package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			var command = new ReplaceHardwareUpdateSystemConfigurationCommand(systemConfiguration);
			var package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			UpdateSecurityConfigurationCommand command = new UpdateSecurityConfigurationCommand(securityConfigurationDto);
			CommandPackage package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo)
		{
			// Each request is converted with Boundary.ToOld. Array.ConvertAll throws
			// ArgumentNullException if ruleActionRequests is null, so nothing is queued in that
			// case.
			ExecuteRuleActionsCommand command = new ExecuteRuleActionsCommand(recorderId, System.Array.ConvertAll(ruleActionRequests, VideoOS.Rules.Boundary.ToOld));
			// The sender's time is set on the command after construction so that it travels with
			// the package.
			command.SenderUtcTime = senderTimeUtc;
			CommandPackage package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		public override Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			// The tokens are wrapped in the DTO collection the command takes; this line is reached
			// only past the guard above.
			var tokens = SecurityTokenCollectionDto2.Create(securityTokens);
			UpdateUserSecurityTokensCommand command = new UpdateUserSecurityTokensCommand(tokens);
			CommandPackage package = new CommandPackage(command, callContextInfo);
			return QueueCommand(package);
		}

		/// <summary>
		/// The Send methods queue the same way as the Async ones but discard QueueCommand's Guid;
		/// most of them start with the legacy guard and therefore throw on this entry.
		/// </summary>
		public override void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		/// <summary>
		/// No guard here: file system operations queue regardless of EntryIsCompatible. The same
		/// holds for archiving activation, evidence lock size queries and
		/// EvidenceLockOnOldRecorderCommand2 below.
		/// </summary>
		public override void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo)
		{
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo)
		{
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		public override void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo)
		{
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}


		public override void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo)
		{
			// The first evidence-lock variant is refused outright on this entry, while
			// SendEvidenceLockOnOldRecorderCommand2 queues normally.
			throw new InvalidOperationException("This method should not be used for this recorder version (since 2023R1)");
		}

		public override void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo)
		{
			CommandPackage package = new CommandPackage(command, callContextInfo);
			QueueCommand(package);
		}

		/// <summary>
		/// Sends processpendingtasks to the recorder synchronously, lets only one thread do so at a
		/// time, and merges overlapping calls. For example, if calls B and C arrive while A's send
		/// is in flight, both set keepRunning to 1 and return, and A's loop then makes exactly one
		/// more send on their behalf.
		/// </summary>
		public override void ProcessPendingTasks()
		{
			// The request is recorded first, so a thread already running the loop sees it even if
			// this call returns at the next step.
			Interlocked.Exchange(ref keepRunning, 1);
			// Claims the busy flag; a previous value of 1 means another thread owns the loop and
			// will pick up the request just recorded.
			if(Interlocked.Exchange(ref isBusy, 1) != 0)
			{
				return; // someone else is doing this work so we just return
			}
			try
			{
				// The flag is cleared before each send, so a request arriving during the send sets
				// it again and causes one more pass. When no new request came, the exchange
				// returns 0 and the loop ends.
				while (Interlocked.Exchange(ref keepRunning, 0) == 1)
				{
					// The send blocks and cannot be cancelled. If it throws, the finally block
					// still releases isBusy, so later calls are not locked out.
					_communicator.Send("api/commands/recorder/processpendingtasks", default(CancellationToken));
				}
			}
			finally
			{
				// The claim is released before the recheck; otherwise a caller arriving now would
				// still see isBusy at 1 and return.
				Interlocked.Exchange(ref isBusy, 0);

				// Catches a request that set keepRunning after the loop's last check but returned
				// because isBusy was still 1. The recursive call sets the flag again itself, so
				// clearing it here loses nothing.
				if (Interlocked.Exchange(ref keepRunning, 0) == 1)
				{
					ProcessPendingTasks(); // make sure we process the latest entry
				}
			}
		}

		public override void SendResponse(ResponseBase response)
		{
			// Responses are queued by the base class rather than sent from here.
			base.QueueResponse(response);
		}

		/// <summary>
		/// Guarded like the commands, so on this entry it throws instead of delegating to
		/// GetRecorderTasksBase.
		/// </summary>
		public override ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			return GetRecorderTasksBase(previousSequenceNumber);
		}

		public override ServerTaskDto[] GetRecorderTasksWithPendingStop()
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			return base.GetRecorderTasksWithPendingStopBase();
		}

		public override void UpdateStatusData(string infoType, string data)
		{
			if (!EntryIsCompatible)
				throw new NotSupportedByLegacyRecorderException("The operation is not supported for legacy recording servers");
			UpdateStatusDataBase(infoType, data);
		}

		protected override async Task SendCommandToRecorderAsync(CommandBase command, CommunicationCallContextDto callContextInfo)
		{
			// This is always true here, since EntryIsCompatible is false; the translator receives
			// the flag along with the communicator and the command.
			bool isLegacyRecorder = !EntryIsCompatible;

			// A false result is treated as an unsupported command. It is logged with the recorder
			// id, the type name and the token rather than thrown, so whoever awaits this task sees
			// no exception for it.
			bool isSuccess = await CommandTranslator252WebApi.Translate(_communicator, command, callContextInfo, isLegacyRecorder).ConfigureAwait(false);

			if (!isSuccess)
				RecorderCommManager.Logger.LogError("An unsupported command was attempted sent to a recorder. Recorder: {RecorderId}; Type: {Type}; Token: {Token}", RecorderId, command.GetType().Name, command.Token);
		}

		protected override async Task SendResponseToRecorderAsync(ResponseBase response)
		{
			// Responses follow the same pattern: a false result is logged, not thrown, and this
			// log line carries no recorder id.
			var isSuccess = await ResponseTranslator252WebApi.TranslateAsync(response, _communicator).ConfigureAwait(false);
			if (!isSuccess)
				RecorderCommManager.Logger.LogError("An unsupported response was attempted sent to the recorder. Type: {Type}; Token: {Token}", response.GetType().Name, response.Token);
		}

		/// <summary>
		/// Asks the recorder for its status and reports its IsRunning flag, so a recorder that is
		/// reachable but not running also yields false.
		/// </summary>
		public override bool IsConnectionAlive()
		{
			try
			{
				// A synchronous request; it blocks the calling thread until the communicator
				// returns or throws.
				var status = _communicator.Receive<RecorderStatusModel>("api/recorder/status");
				return status.IsRunning;
			}
			catch (WebApiException)
			{
				// Only WebApiException maps to false; any other exception from the communicator
				// propagates to the caller.
				return false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The communicator is released only on explicit disposal; the base cleanup below runs
			// in both cases.
			if (disposing)
			{
				if (_communicator != null)
				{
					_communicator.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
