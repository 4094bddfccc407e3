/*
 * Processes an update-hardware command for one hardware unit: it checks the arguments, clears a
 * matching pending retry, then hands off to removal, driver reload, credential update, state
 * update or settings update. Reload and credential updates stop the hardware, do their work,
 * rewrite the command's flags and then run the state update, which stops or starts the hardware
 * depending on enabled, blocked, MAC address and license checks. When a driver load times out or
 * the MAC address cannot be read, the command is kept per hardware id and scheduled to run again
 * after 30 seconds, and later retries for that id merge into it. Hardware work runs under a lock
 * on the hardware object, and the retry dictionary has its own lock plus a volatile flag.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using VideoOS.Common;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Properties;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Licensing;
using VideoOS.Rules.Adapters.VmsCommand;
using VideoOS.Rules.Exceptions;
using VideoOS.Rules.Service.Wrappers;
using VideoOS.Rules.ProgramLog.Common;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Rules;

using Microsoft.Extensions.Logging;
using DriverSettings = VideoOS.Common.Integration.DriverSettings;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
#endregion Using Directives

namespace VideoOS.Recorder
{
	/// <summary>
	/// Command Handler for UpdateHardwareCommand
	/// </summary>
	internal sealed class UpdateHardwareCommandHandler : CommandHandlerBase
	{
		#region Variables

		/// <summary>
		/// Set to true whenever a retry is stored and recomputed from the dictionary count in
		/// Execute, so Execute can skip taking the dictionary lock when no retry has been stored.
		/// </summary>
		private volatile bool somethingIsScheduled;

		/// <summary>
		/// Pending retry commands keyed by hardware id, guarded by locking this dictionary; there
		/// is at most one entry per id because later retries merge into the stored command instead
		/// of adding another.
		/// </summary>
		private readonly Dictionary<Guid, UpdateHardwareCommand> scheduledCommands = new Dictionary<Guid, UpdateHardwareCommand>();
		/// <summary>
		/// Source of the random startup delay in HardwareStartupDelaying.
		/// </summary>
		private readonly Random random = new Random();
		private readonly IRecorderEnvironment recorderEnvironment;

		#endregion Variables

		#region Protected Properties

		/// <summary>
		/// This and the properties below read through the environment on every access instead of
		/// caching the service.
		/// </summary>
		private ILogger Logger => recorderEnvironment.EngineLogger;

		private IRecorderInfo RecorderInfo => recorderEnvironment.RecorderInfo;

		private IRecorderConfig RecorderConfig => recorderEnvironment.RecorderConfig;

		private IRecorderLogManager RecorderLogManager => recorderEnvironment.RecorderLogManager;

		private IConfigurationLookupProvider ConfigurationLookupProvider => recorderEnvironment.ConfigurationLookupProvider;

		private IDeviceProvider DeviceProvider => recorderEnvironment.DeviceProvider;

		private ILicensedHardwareProvider LicensedHardwareProvider => recorderEnvironment.LicensedHardwareProvider;

		private VideoOS.Common.Interfaces.Scheduler.IScheduler Scheduler => recorderEnvironment.Scheduler;

		private ICommandProcessor CommandProcessor => recorderEnvironment.CommandProcessor;

		private ICommManager CommunicationManager => recorderEnvironment.CommManager;

		private IUpdateHardwareDefinitionHelper UpdateHardwareDefinitionHelper => recorderEnvironment.UpdateHardwareDefinitionHelper;

		#endregion Protected Properties

		#region Constructor

		public UpdateHardwareCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			// A null environment is rejected here, so the service properties can assume it is
			// present.
			this.recorderEnvironment = recorderEnvironment ?? throw new ArgumentNullException(nameof(recorderEnvironment));
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Each outcome is written to responseSink rather than returned; the command must be an
		/// UpdateHardwareCommand and state must implement ICallContextInfo, otherwise an
		/// ArgumentException is thrown before any work is done.
		/// </summary>
		public override void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			if (!(command is UpdateHardwareCommand commandUpdateHardware))
			{
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
			}

			if (!(state is ICallContextInfo callContextInfo))
			{
				throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
			}

			if (responseSink == null)
			{
				throw new ArgumentNullException(nameof(responseSink));
			}

			Logger.LogDebug("UpdateHardwareCommand.Execute(). Hardware id: {0}", commandUpdateHardware.HardwareId);

			// remove this UpdateHardwareCommand from the scheduled commmands list
			if (somethingIsScheduled)
			{
				// Only an entry whose Token equals this command's token is removed; a command for
				// the same hardware with another token leaves the pending retry in place, and the
				// flag is recomputed under the lock either way.
				lock (scheduledCommands)
				{
					if (scheduledCommands.TryGetValue(commandUpdateHardware.HardwareId, out UpdateHardwareCommand scheduledCommand))
					{
						if (scheduledCommand.Token == commandUpdateHardware.Token)
						{
							scheduledCommands.Remove(commandUpdateHardware.HardwareId);
						}
						somethingIsScheduled = scheduledCommands.Count > 0;
					}
				}
			}

			// Remove is checked before any flag, so a removal ignores ReloadDriver, credential and
			// state flags.
			if (commandUpdateHardware.UpdateAction == UpdateAction.Remove)
			{
				responseSink.AddResponse(RemoveHardware(commandUpdateHardware.HardwareId));
				return;
			}

			// Precedence is ReloadDriver, then credentials, then state, then a plain settings
			// update; only one branch runs, but the first two continue into the state update
			// themselves.
			if (commandUpdateHardware.ReloadDriver)
			{
				ReloadDriver(commandUpdateHardware, responseSink, callContextInfo);
				return;
			}
			else if (commandUpdateHardware.UpdateHardwareCredentials)
			{
				UpdateHardwareCredentials(commandUpdateHardware, responseSink, callContextInfo);
				return;
			}
			else if (commandUpdateHardware.UpdateHardwareState)
			{
				UpdateHardwareState(commandUpdateHardware, responseSink, callContextInfo);
				return;
			}
			UpdateSettings(commandUpdateHardware, responseSink, callContextInfo);
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Stops the hardware if it is running, reloads the driver from the stored configuration,
		/// and compares the hardware URI before and after; an unchanged URI leads straight into the
		/// state update, while a changed one triggers a MAC address check that may end the call
		/// with a FailResponse.
		/// </summary>
		private void ReloadDriver(UpdateHardwareCommand command, IResponseSink responseSink, ICallContextInfo callContextInfo)
		{
			Logger.LogInformation("(UpdateHardwareCommandHandler->ReloadDriver) HardwareId: {0}", command.HardwareId);

			var hardware = DeviceProvider.GetHardware(command.HardwareId);
			if (hardware == null)
			{
				responseSink.AddResponse(new ErrorResponse(0, "Hardware not found"));
				return;
			}

			// UpdateHardwareState locks the same object again on this thread, which Monitor
			// allows, so the whole reload and restart sequence runs under one lock.
			lock (hardware)
			{
				// If hardware is started, stop the hardware first
				if (hardware.IsStarted)
				{
					// The stop runs synchronously so the driver is not reloaded while the hardware
					// is still running.
					responseSink.ProcessSync(new StopHardwareCommand(hardware.Id, false), callContextInfo);
				}

				// Captured before the reload so a URI change made by the new driver can be
				// detected.
				string oldHardwareUri = hardware.Uri.ToString();

				HardwareConfiguration hardwareConfig = ConfigurationLookupProvider.GetHardwareConfiguration(hardware.Id);
				if (hardwareConfig == null)
				{
					Logger.LogWarning("(UpdateHardwareCommandHandler->ReloadDriver) Failed to get hardware configuration while reloading driver");
					responseSink.AddResponse(new FailResponse());
					return;
				}

				try
				{
					if (!hardware.ReloadDriver(hardwareConfig))
					{
						Logger.LogWarning("(UpdateHardwareCommandHandler->ReloadDriver) Failed to reload driver");
						responseSink.AddResponse(new FailResponse());
						return;
					}
				}
				catch (DriverLoadException)
				{
					// DriverLoadException is thrown when the loading of the Driver process (IntegrationManager)
					// times out.  This can happen if the driver process is slow to start or the driver process
					// calls managed code that is registered in the recorder config service.
					Logger.LogInformation("(UpdateHardwareCommandHandler->ReloadDriver) DriverLoadException. Schedule command to run in 30 seconds. HardwareId: {0}", hardware.Id);
					// The command is scheduled unchanged, so the retry in 30 seconds attempts the
					// driver reload again.
					ScheduleOrMergeWithScheduledCommand(command);
					responseSink.AddResponse(new FailResponse());
					return;
				}

				Logger.LogInformation("(UpdateHardwareCommandHandler->ReloadDriver) Driver reloaded. HardwareId: {0}", hardware.Id);

				string newHardwareUri = hardware.Uri.ToString();

				// The comparison ignores case; for example, URIs differing only in letter case
				// count as unchanged and skip the MAC check.
				if (!string.Equals(oldHardwareUri, newHardwareUri, StringComparison.OrdinalIgnoreCase))
				{
					// The mac address might have been changed
					Logger.LogInformation("(UpdateHardwareCommandHandler->ReloadDriver) Uri for hardware changed. " +
					                      "HardwareId: {0}; Uri before: {1}; Uri after: {2}", hardware.Id, oldHardwareUri, newHardwareUri);

					// Retrieve the current MAC address.
					string macAddressBefore = hardware.RetrieveDefinitionMacAddress();

					// An empty result is only logged; processing continues and the comparison
					// below is then made against an empty string.
					if (macAddressBefore.Length == 0)
					{
						Logger.LogWarning(
							"(UpdateHardwareCommand->ReloadDriver) Could not get mac address from hardware definition or the mac address was not configured properly in the definition. HardwareId: {0}",
							hardware.Id);
					}

					// Get the latest MAC address.
					string macAddressAfter = UpdateHardwareDefinitionHelper.GetHardwareMacAddress(hardware);

					// Before scheduling, the flags are rewritten so the retry skips the reload and
					// goes to the state update; the stored object is this same command instance.
					if (macAddressAfter.Length == 0)
					{
						Logger.LogWarning(
							"(UpdateHardwareCommandHandler->ReloadDriver) Could not get hardware mac address after reload of driver. " +
							"Scheduling new check. HardwareId: {0}",
							hardware.Id);

						// Schedule this command for later
						command.UpdateAction = UpdateAction.Update;
						command.UpdateHardwareState = true;
						command.ReloadDriver = false;
						ScheduleOrMergeWithScheduledCommand(command);
						responseSink.AddResponse(new FailResponse());
						return;
					}

					// If the device reports the MAC already in the definition, the updating flag
					// is cleared and processing falls through to the state update below.
					if (string.Equals(macAddressAfter, macAddressBefore, StringComparison.OrdinalIgnoreCase))
					{
						// It has already been updated by someone else.
						hardware.IsMacAddressUpdating = false;
					}
					else
					{
						// Update the MAC address if the management server mismatch table is not full.
						Logger.LogInformation("(UpdateHardwareCommand->ReloadDriver) Found new mac address for hardware. " +
						                      "HardwareId: {0}; Previous MAC: {1}; New MAC: {2}", hardware.Id, macAddressBefore, macAddressAfter);
						// The hardware is not started in this call; the response is a FailResponse
						// whether or not the server accepts the new MAC, and a retry is scheduled
						// only when sending fails.
						hardware.IsMacAddressUpdating = true;

						// Schedule this command if the update command fails. Reason could be connection problem.
						command.UpdateAction = UpdateAction.Update;
						command.UpdateHardwareState = true;
						command.ReloadDriver = false;

						if (!UpdateHardwareDefinitionHelper.SendUpdateHardwareReadOnlySettingsCommandToServer(hardware, macAddressAfter))
						{
							ScheduleOrMergeWithScheduledCommand(command);
						}

						responseSink.AddResponse(new FailResponse());
						return;
					}
				}

				// Continue into UpdateHardwareState flow
				command.UpdateAction = UpdateAction.Update;
				// The flags are rewritten before the state update so that, if CanHardwareStart
				// schedules this command, the retry runs the state update instead of reloading
				// again.
				command.ReloadDriver = false;
				command.UpdateHardwareState = true;

				UpdateHardwareState(command, responseSink, callContextInfo);

				// Hardware could contain new devices that we have not received events for. Report that all data is present on all devices.
				foreach (var device in hardware.Devices)
				{
					// The range MinValue to MaxValue covers all time, and each returned task is
					// not awaited, so the loop does not wait for these reports.
					CommunicationManager.ReportMediaCommittedToDatabaseAsync(device.Id, DateTime.MinValue, DateTime.MaxValue);
				}
			}
		}

		/// <summary>
		/// Stops the hardware if it is running, applies the resolved user name and password from
		/// the stored configuration, then runs the state update, which restarts the hardware when
		/// it is enabled and may start.
		/// </summary>
		private void UpdateHardwareCredentials(UpdateHardwareCommand command, IResponseSink responseSink, ICallContextInfo callContextInfo)
		{
			Logger.LogInformation("(UpdateHardwareCommandHandler->UpdateHardwareCredentials) HardwareId: {0}", command.HardwareId);

			var hardware = DeviceProvider.GetHardware(command.HardwareId);
			if (hardware == null)
			{
				responseSink.AddResponse(new ErrorResponse(0, "Hardware not found"));
				return;
			}

			lock (hardware)
			{
				// If hardware is started, stop the hardware first
				if (hardware.IsStarted)
				{
					responseSink.ProcessSync(new StopHardwareCommand(hardware.Id, false), callContextInfo);
				}

				// With no configuration the hardware stays stopped and a FailResponse is returned
				// without a state update.
				HardwareConfiguration hardwareConfig = ConfigurationLookupProvider.GetHardwareConfiguration(command.HardwareId);
				if (hardwareConfig == null)
				{
					responseSink.AddResponse(new FailResponse());
					return;
				}

				// Update hardware credentials
				hardware.SetCredentials(hardwareConfig.UserNameResolved, hardwareConfig.PasswordResolved);
				Logger.LogInformation("(UpdateHardwareCommandHandler->UpdateHardwareCredentials) Hardware credentials is updated. HardwareId: {0}", hardware.Id);

				// Continue into UpdateHardwareState flow
				command.UpdateAction = UpdateAction.Update;
				// Clearing the credential flag means a retry scheduled later from CanHardwareStart
				// goes to the state update and does not set credentials again.
				command.UpdateHardwareCredentials = false;
				command.UpdateHardwareState = true;

				UpdateHardwareState(command, responseSink, callContextInfo);
			}
		}

		/// <summary>
		/// Makes the running state match configuration: disabled or blocked hardware is stopped,
		/// enabled hardware that is stopped is checked and started, and enabled hardware already
		/// running is left as is; an engine not yet started or read-only hardware returns success
		/// without any change.
		/// </summary>
		private void UpdateHardwareState(UpdateHardwareCommand command, IResponseSink responseSink, ICallContextInfo callContextInfo)
		{
			Logger.LogInformation("(UpdateHardwareCommandHandler->UpdateHardwareState) HardwareId: {0}", command.HardwareId);
			
			if (!RecorderInfo.IsEngineStarted)
			{
				Logger.LogInformation("(UpdateHardwareCommandHandler->UpdateHardwareState) Engine is not started yet. HardwareId: {0}", command.HardwareId);
				responseSink.AddResponse(new SuccessResponse());
				return;
			}

			var hardware = DeviceProvider.GetHardware(command.HardwareId);
			if (hardware == null)
			{
				responseSink.AddResponse(new ErrorResponse(0, "Hardware not found"));
				return;
			}

			if (hardware.IsReadOnly)
			{
				Logger.LogInformation("(UpdateHardwareCommandHandler->UpdateHardwareState) Hardware is read-only. HardwareId: {0}", command.HardwareId);
				responseSink.AddResponse(new SuccessResponse());
				return;
			}

			lock (hardware)
			{
				// Either condition alone is enough to stop the hardware; for example, enabled but
				// blocked hardware is stopped.
				if (!hardware.Enabled || hardware.Blocked)
				{
					Logger.LogDebug(
						"(UpdateHardwareCommand->UpdateHardwareState) Driver is blocked or not enabled. HardwareId: {0}",
						hardware.Id);

					if (hardware.IsStarted)
					{
						Logger.LogInformation("(UpdateHardwareCommand->UpdateHardwareState) Begin stopping hardware. HardwareId: {0}", hardware.Id);
						responseSink.ProcessSync(new StopHardwareCommand(hardware.Id, false), callContextInfo);
					}
				}
				else
				{
					Logger.LogDebug("(UpdateHardwareCommand->UpdateHardwareState) Driver is enabled. HardwareId: {0}", hardware.Id);
					if (!hardware.IsStarted)
					{
						Logger.LogDebug("(UpdateHardwareCommand->UpdateHardwareState) Begin starting hardware. HardwareId: {0}", hardware.Id);

						// When the checks fail the hardware stays stopped; a retry may already
						// have been scheduled inside CanHardwareStart.
						if (!CanHardwareStart(command, hardware))
						{
							responseSink.AddResponse(new FailResponse());
							return;
						}

						// An exception from StartHardware propagates out of this method, so no
						// response is added for that case.
						StartHardware(command, responseSink, callContextInfo, hardware);
					}
				}

				// Success is also reported when StartHardware returned early because the recorder
				// is closing.
				responseSink.AddResponse(new SuccessResponse());
			}
		}

		/// <summary>
		/// Returns true only when the definition holds a MAC address and the license check throws
		/// no LicenseException; the finally block writes the result to IsLicensed on every exit, so
		/// missing-MAC paths and exceptions leave it false.
		/// </summary>
		private bool CanHardwareStart(UpdateHardwareCommand command, IHardware hardware)
		{
			bool result = false;

			try
			{
				//Prepare hardware for startup.
				string macAddress = hardware.RetrieveDefinitionMacAddress();
				// A missing MAC is only logged here; the decision is made after the delay.
				if (macAddress.Length == 0)
				{
					Logger.LogInformation(
						"(UpdateHardwareCommand->UpdateHardwareState) Could not get mac address from hardware definition or the mac address was not configured properly in the definition. HardwareId: {0}",
						hardware.Id);
				}
				// The delay runs on every path that reaches this point, before the device is
				// queried, while the caller still holds the hardware lock.
				HardwareStartupDelaying();

				// Get check if hardware is missing mac address
				if (macAddress.Length == 0)
				{
					// Get the mac address of the hardware
					string hardwareMacAddress = UpdateHardwareDefinitionHelper.GetHardwareMacAddress(hardware);

					// The device gave no MAC, so a retry is scheduled and the connection is marked
					// broken; the message is logged only when a new retry was created, not when it
					// was merged into an existing one.
					if (hardwareMacAddress.Length == 0)
					{
						ScheduleOrMergeWithScheduledCommand(command, out bool scheduled, out bool merged);
						if (scheduled)
						{
							Logger.LogInformation(
								"(UpdateHardwareCommand->UpdateHardwareState) Could not get hardware mac address. Scheduling start hardware command. HardwareId: {0}",
								hardware.Id);
						}

						hardware.IsConnectionBroken = true;
						return false;
					}
					
					Logger.LogInformation("(UpdateHardwareCommand->UpdateHardwareState) Found new mac address for hardware. " +
					                      "HardwareId: {0}; Previous MAC: {1}; New MAC: {2}", hardware.Id, macAddress, hardwareMacAddress);
					// The device reported a MAC that the definition lacks; it is sent to the
					// server and the method returns false either way, so starting waits for a
					// retry or a later update.
					hardware.IsMacAddressUpdating = true;
					//Schedule the command if the update command fails. Reason could be connection problem.
					if (!UpdateHardwareDefinitionHelper.SendUpdateHardwareReadOnlySettingsCommandToServer(hardware, hardwareMacAddress))
					{
						ScheduleOrMergeWithScheduledCommand(command);
					}

					return false;
				}

				hardware.IsMacAddressUpdating = false;

				try
				{
					// The return value is not used; only a LicenseException marks the hardware
					// unlicensed, and any other exception propagates with IsLicensed set to false.
					LicensedHardwareProvider.IsHardwareLicensed(macAddress);
					result = true;
				}
				catch (LicenseException licenseException)
				{
					Logger.LogDebug(
						"(UpdateHardwareCommand->UpdateHardwareState) Configured hardware not licensed. Id: {0}; Mac: {1}; Error: {2}",
						hardware.Id,
						macAddress,
						licenseException.Message);
				}

				if (!result) //An exception was thrown while checking license.
				{
					Logger.LogWarning("(UpdateHardwareCommand->UpdateHardwareState) Hardware not licensed. Id: {0}; Mac: {1}", hardware.Id, macAddress);

					// The display name is used for both the recorder log entry and the system log
					// entry below.
					string displayName = ConfigurationLookupProvider.FindHardwareDisplayName(hardware.Id);
					RecorderLogManager.AddLogEntry(LogEntryId.LicenseHardwareUnlicensed, displayName);

					// Log to the system log.
					recorderEnvironment.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.LicenseHardwareUnlicensed,
						recorderEnvironment.RecorderInfo.RecorderId, recorderEnvironment.RecorderInfo.DisplayName,
						SourceType.Recorder, () => LogDefinitions.LicenseHardwareUnlicensed, displayName);
					
					return false;
				}
			}
			finally
			{
				hardware.IsLicensed = result;
			}

			return true;
		}

		/// <summary>
		/// Sleeps a random time below the configured maximum; for example, with a maximum of 1000
		/// Next returns 0 to 999, a draw of 30 skips the sleep and a draw of 400 sleeps 400 ms,
		/// while a maximum of zero or less never sleeps.
		/// </summary>
		private void HardwareStartupDelaying()
		{
			// Delay the startup of the hardware with a random interval between 0 and HardwareStartupMaxDelay (in milliseconds)
			if (RecorderConfig.Main.HardwareStartupMaxDelay > 0)
			{
				int sleepTime = random.Next(0, RecorderConfig.Main.HardwareStartupMaxDelay);

				if (sleepTime > 50) // things on recorder starts when 25 ms has passed - no reason to sleep for 20-30 ms
				{
					Thread.Sleep(sleepTime);
				}
			}
		}

		/// <summary>
		/// Builds one merged settings set from the hardware row, the recorder event settings and
		/// each active device's settings, caches and applies it, starts the hardware, initializes
		/// it and then updates every device; between stages a closing recorder ends the method
		/// silently, and any exception is logged and rethrown.
		/// </summary>
		private void StartHardware(UpdateHardwareCommand command, IResponseSink responseSink, ICallContextInfo callContextInfo, IHardware hardware)
		{
			try
			{
				if (RecorderInfo.IsClosing)
				{
					return;
				}

				// Any exception from here on is logged and rethrown by the catch below, and the
				// finally block still runs.
				HardwareUpdateInfo hardwareUpdateInfo = ConfigurationLookupProvider.GetHardwareUpdateInfo(command.HardwareId);

				// Capabilities from the loaded definition are removed from these settings next,
				// before the recorder's event settings are merged in.
				DriverSettings driverSettings = new DriverSettings(hardwareUpdateInfo.HardwareRow.Settings);

				// Need to check if the driver supports events
				RemoveHardwareEventSettings(hardware, driverSettings);
				// Manually set the 'EventServerHostName' and 'EventServerPort' when the object is requested from configuration.
				// The ws also currently does this but is not so efficient in some cases.

				bool isIpV4 = false; // Setting this to false despite the recorder supports IpV6
				string hostName = RecorderInfo.GetEventServerHost(isIpV4, hardware.Uri);

				DriverSettings eventSettings = PrepareEventSettings(hardware, hostName);

				// The merged event settings carry the event host and the ports taken from recorder
				// configuration.
				driverSettings.Merge(eventSettings);

				// Merge settings for all devices along with other hardware settings.
				foreach (VideoOS.Recorder.ObjectModel.Device device in hardware.Devices)
				{
					// Disabled or blocked devices contribute no settings to the merged set.
					if (device.Enabled == false || device.Blocked)
					{
						continue;
					}
					// Get settings from database for the device
					DeviceUpdateInfo deviceUpdateInfo = ConfigurationLookupProvider.GetDeviceUpdateInfo(device.Id);

					string deviceSettingsXml = VideoOS.Recorder.ObjectModel.Device.PrepareDeviceSettingsXml(deviceUpdateInfo.DeviceRow, deviceUpdateInfo.RecordingStorageDeviceRow);

					DriverSettings deviceSettings = new DriverSettings(deviceSettingsXml);
					driverSettings.Merge(deviceSettings);
				}

				if (RecorderInfo.IsClosing)
				{
					return;
				}

				// SetXmlCache adds definition settings to the object it receives, so it is given
				// the clone and not driverSettings, which is applied below.
				SetXmlCache(driverSettings.Clone(), hardware, hardwareUpdateInfo);

				if (RecorderInfo.IsClosing)
				{
					return;
				}

				// Apply to the hardware instance
				bool firstTimeSettingsUpdate = hardware.ApplyAllHardwareAndDeviceSettings(driverSettings.SaveAsXml());

				// After a first-time settings update, settings updates stay disabled until the
				// finally block enables them again.
				if (firstTimeSettingsUpdate)
				{
					hardware.DisableSettingsUpdates();
				}

				if (RecorderInfo.IsClosing)
				{
					return;
				}

				// Apply the event settings to the definition, but wait to send them to the hardware until the hardware has been started.
				PrepareAndApplyHardwareEventSettings(hardware);

				Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateHardwareState) Hardware instance. HardwareId: {0}", hardware.Id);

				// Start the hardware
				hardware.Start(); // This will throw an exception if it fails

				Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateHardwareState) Hardware instance started. HardwareId: {0}", hardware.Id);

				// Initialize the hardware
				responseSink.ProcessSync(new UpdateHardwareCommand(hardware.Id, UpdateAction.Initialize), callContextInfo);

				Logger.LogInformation("(UpdateHardwareCommandHandler->UpdateHardwareState) Starting devices. HardwareId: {0}", hardware.Id);

				// Start the devices
				// Start the ancillaries first since the cameras and microphones should be using the assigned ancillary info
				var orderedDevices = from d in hardware.Devices orderby d.DeviceHwid.Type select d;
				// Devices are updated synchronously one at a time in the order above, and closing
				// stops the loop before the next device.
				foreach (VideoOS.Recorder.ObjectModel.Device device in orderedDevices)
				{
					if (RecorderInfo.IsClosing)
					{
						return;
					}

					Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateHardwareState) Processing UpdateDeviceCommand. HardwareId: {0}; DeviceId {1}", hardware.Id, device.Id);
					// These go through the command processor rather than the response sink, with
					// NoAction and the flag set to true.
					CommandProcessor.ProcessSync(new UpdateDeviceCommand(device.Id, UpdateAction.NoAction, true), callContextInfo);
				}
			}
			catch(Exception ex)
			{
				Logger.LogError("Start hardware failed, HardwareId: {0}, exception:\n{1}", hardware.Id, ex);
				throw;
			}
			finally
			{
				// Settings updates are turned back on after success or failure, but not while the
				// recorder is closing.
				if (!RecorderInfo.IsClosing)
				{
					hardware.EnableSettingsUpdates();

				}
			}
		}

		/// <summary>
		/// Parses the hardware definition, copies each setting found under a settings element with
		/// an hwid attribute into driverSettings, serializes the result and takes its properties
		/// element, then removes the properties block from the definition and passes the digest,
		/// settings XML and stripped definition to the hardware; for example, a setting named N
		/// with value V under hwid X becomes CreateOrUpdate("X", "N", "V", "").
		/// </summary>
		public static void SetXmlCache(DriverSettings driverSettings, IHardware hardware, HardwareUpdateInfo hardwareUpdateInfo)
		{
			//Reconstruct hardware definition.
			XmlDocument xmlHardwareDef = new XmlDocument();
			xmlHardwareDef.LoadXml(hardwareUpdateInfo.HardwareDefinitionXml);

			// Put definitions into driver settings
			XmlNodeList settingsNodes = xmlHardwareDef.SelectNodes("/definition/properties/settings[@hwid]");
			// A null node list throws InvalidOperationException, which reaches the caller before
			// any cache update.
			if (settingsNodes == null)
			{
				throw new InvalidOperationException();
			}

			foreach (XmlNode node in settingsNodes.OfType<XmlNode>())
			{
				foreach (XmlNode elementNode in node.SelectNodes("setting").OfType<XmlNode>())
				{
					driverSettings.CreateOrUpdate(node.Attributes["hwid"].Value, elementNode["name"].InnerText, elementNode["value"].InnerText, "");
				}
			}

			// Create properties node for driver settings.
			XmlDocument driverSettingsDocument = new XmlDocument();
			driverSettingsDocument.LoadXml(driverSettings.SaveAsXml());
			XmlNode driverConfiguration = driverSettingsDocument.SelectSingleNode("properties");
			string driverConfigurationXml = driverConfiguration.OuterXml;

			// Remove properties and child nodes from hardware definition
			XmlNode hardwareProperties = xmlHardwareDef.SelectSingleNode("/definition/properties");
			if (hardwareProperties != null)
			{
				// The properties block is removed only after its settings were copied above, so
				// the cached definition no longer contains them.
				hardwareProperties.ParentNode.RemoveChild(hardwareProperties);
			}

			string hardwareDefinitionXml = xmlHardwareDef.InnerXml;

			// Update hardwares threadpool cache of settings
			hardware.SetXmlCache(hardwareUpdateInfo.HardwareRow.C18NDigest, driverConfigurationXml, hardwareDefinitionXml);
		}

		/// <summary>
		/// Removes from the settings the capabilities described by a definition built from the
		/// hardware's current XML.
		/// </summary>
		private static void RemoveHardwareEventSettings(IHardware hardware, DriverSettings settings)
		{
			MainDefinition mainDefinition = GetMainDefinition(hardware);
			DefinitionUtility.RemoveCapabilities(settings, mainDefinition);
		}
		
		/// <summary>
		/// Passes the hardware settings first and then each device's settings, for every device
		/// whether or not it is enabled.
		/// </summary>
		private static MainDefinition GetMainDefinition(IHardware hardware)
		{
			// Preparations
			List<string> settingsStrings = new List<string>();
			settingsStrings.Add(hardware.SettingsAsXml);
			foreach (VideoOS.Recorder.ObjectModel.Device device in hardware.Devices)
			{
				settingsStrings.Add(device.SettingsAsXml);
			}

			var mainDefinition = MainDefinition.LoadXml(hardware.DefinitionAsXml, settingsStrings);

			return mainDefinition;
		}

		/// <summary>
		/// Prepare and Apply Hardware Event Settings
		/// </summary>
		/// <param name="hardware">IHardware</param>
		private void PrepareAndApplyHardwareEventSettings(IHardware hardware)
		{
			// Manually set the 'EventServerHostName' and 'EventServerPort' when the object is requested from configuration.
			// The ws also currently does this but is not so efficient in some cases.
			bool isIpV4 = false; // Setting this to false despite the recorder supports IpV6
			string hostName = RecorderInfo.GetEventServerHost(isIpV4, hardware.Uri);

			DriverSettings settings = PrepareEventSettings(hardware, hostName);

			// Nothing is sent to the driver when no event settings were produced.
			if (settings.Count > 0)
			{
				string settingsAsXml = settings.SaveAsXml();
				hardware.DriverUpdateSettings(settingsAsXml);
			}
		}

		/// <summary>
		/// The event settings use the driver event listener port and the alert port from recorder
		/// configuration together with the given host name.
		/// </summary>
		private DriverSettings PrepareEventSettings(IHardware hardware, string hostName)
		{
			// Preparations
			MainDefinition mainDefinition = GetMainDefinition(hardware);
			int port = RecorderConfig.DriverEventListener.Port;
			int alertPort = RecorderConfig.DriverServices.AlertPort;

			// Prepare and apply event settings
			return DefinitionUtility.PrepareEventSettings(mainDefinition, port, hostName, alertPort);
		}

		/// <summary>
		/// Callers that do not need to know whether the command was scheduled or merged use this
		/// overload.
		/// </summary>
		private void ScheduleOrMergeWithScheduledCommand(UpdateHardwareCommand command)
		{
			ScheduleOrMergeWithScheduledCommand(command, out bool scheduled, out bool merged);
		}

		/// <summary>
		/// With a retry already stored for the hardware, the new command is merged into it and no
		/// second timer is started, so the original 30-second schedule stands; otherwise this
		/// command is stored and scheduled, and the flag is set while the lock is still held.
		/// </summary>
		private void ScheduleOrMergeWithScheduledCommand(UpdateHardwareCommand command, out bool scheduled, out bool merged)
		{
			scheduled = false;
			merged = false;

			lock (scheduledCommands)
			{
				if (scheduledCommands.TryGetValue(command.HardwareId, out UpdateHardwareCommand scheduledCommand))
				{
					scheduledCommand.MergeWithCommand(command);
					merged = true;
					return;
				}

				Scheduler.ScheduleTask(new ScheduledCommand(command), TimeSpan.FromSeconds(30));
				scheduledCommands.Add(command.HardwareId, command);
				scheduled = true;
				somethingIsScheduled = true;
			}
		}

		#region Update Settings

		/// <summary>
		/// Runs a settings update under the hardware lock; missing hardware gives an ErrorResponse,
		/// Add and Remove throw InvalidOperationException, and NoAction, Initialize and Update
		/// report success.
		/// </summary>
		private void UpdateSettings(UpdateHardwareCommand command, IResponseSink responseSink, ICallContextInfo callContextInfo)
		{
			Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateSettings) HardwareId: {0}", command.HardwareId);

			var hardware = DeviceProvider.GetHardware(command.HardwareId);
			if (hardware == null)
			{
				responseSink.AddResponse(new ErrorResponse(0, "Hardware not found"));
				return;
			}

			lock (hardware)
			{
				switch (command.UpdateAction)
				{
					case UpdateAction.NoAction:
						UpdateSettings_Action_NoAction(command, callContextInfo, hardware);
						responseSink.AddResponse(new SuccessResponse());
						return;
					case UpdateAction.Add:
						throw new InvalidOperationException("Should not be called with Update Action: Add");
					case UpdateAction.Remove:
						throw new InvalidOperationException("Should not be called with Update Action: Remove");
					case UpdateAction.Initialize:
					case UpdateAction.Update:
						UpdateSettings_Action_InitializeOrupdate(command, callContextInfo, hardware);
						responseSink.AddResponse(new SuccessResponse());
						return;
				}
			}
		}

		private void UpdateSettings_Action_NoAction(UpdateHardwareCommand command, ICallContextInfo callContextInfo, IHardware hardware)
		{
			// Device updates are forwarded only to running hardware; otherwise nothing happens and
			// the caller still reports success.
			if (hardware.IsStarted && command.DeviceUpdates.Count > 0)
			{
				foreach (UpdateDeviceCommand deviceCommand in command.DeviceUpdates)
				{
					CommandProcessor.ProcessSync(deviceCommand, callContextInfo);
				}
			}
		}

		/// <summary>
		/// For running hardware, reloads the hardware row settings, removes capabilities, sends
		/// them to the driver, refreshes name and subtype, forwards device updates, and then starts
		/// the event settings update in the background without waiting; stopped hardware only gets
		/// its display name refreshed.
		/// </summary>
		private void UpdateSettings_Action_InitializeOrupdate(UpdateHardwareCommand command, ICallContextInfo callContextInfo, IHardware hardware)
		{
			if (RecorderInfo.IsClosing)
			{
				return;
			}

			if (hardware.IsStarted)
			{
				Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateSettings) Updating hardware settings. {0}", hardware.Id);

				HardwareUpdateInfo hardwareUpdateInfo = ConfigurationLookupProvider.GetHardwareUpdateInfo(command.HardwareId);

				DriverSettings driverSettings = new DriverSettings(hardwareUpdateInfo.HardwareRow.Settings);

				RemoveHardwareEventSettings(hardware, driverSettings);

				// Update configuration
				string driverSettingsXml = driverSettings.SaveAsXml();
				hardware.DriverUpdateSettings(driverSettingsXml);
				hardware.Name = hardwareUpdateInfo.HardwareRow.Name;
				hardware.Subtype = (Subtypes)hardwareUpdateInfo.HardwareRow.SubType;

				if (command.DeviceUpdates.Count > 0)
				{
					foreach (UpdateDeviceCommand deviceCommand in command.DeviceUpdates)
					{
						if (RecorderInfo.IsClosing)
						{
							return;
						}

						CommandProcessor.ProcessSync(deviceCommand, callContextInfo);
					}
				}

				if (RecorderInfo.IsClosing)
				{
					return;
				}

				UpdateEventSettingsAsync(hardware, hardwareUpdateInfo);
			}
			else
			{
				hardware.Name = ConfigurationLookupProvider.FindHardwareDisplayName(command.HardwareId);
			}
		}

		#endregion

		/// <summary>
		/// The stop runs with the recorder's own call context and its responses go to a
		/// NullResponseSink, so this method returns success whatever the stop reports.
		/// </summary>
		private ResponseBase RemoveHardware(Guid hardwareId)
		{
			// Remove the hardware from the recorder (stop it - it will not be restarted)
			CommandProcessor.ProcessSync(new StopHardwareCommand(hardwareId, true), RecorderInfo.RecorderCallContextInfo, new NullResponseSink());
			return new SuccessResponse();
		}

		/// <summary>
		/// The work runs as a long-running task, and the returned task is the logging continuation,
		/// so it completes normally even when the work fails; the task takes the hardware lock
		/// itself, so its body runs only after the calling thread has released that lock.
		/// </summary>
		private Task UpdateEventSettingsAsync(IHardware hardware, HardwareUpdateInfo hardwareUpdateInfo)
		{
			return Task.Factory.StartNew(() =>
			{
				// Because this task is run in background - it should use an already acquired lock
				lock (hardware)
				{
					if (RecorderInfo.IsClosing)
					{
						return;
					}

					if (hardware.IsStarted == false)
					{
						return;
					}

					// Preparations
					List<string> settingsStrings = new List<string>();

					settingsStrings.Add(hardware.SettingsAsXml);
					foreach (VideoOS.Recorder.ObjectModel.Device device in hardware.Devices)
					{
						settingsStrings.Add(device.SettingsAsXml);
					}

					// The definition is rebuilt from the current hardware and device settings so
					// SupportEvents reflects the running state.
					var mainDefinition = MainDefinition.LoadXml(hardware.DefinitionAsXml, settingsStrings);

					// Only update event settings when hardware support events.
					if(mainDefinition.HardwareDefinition.SupportEvents)
					{
						// Apply the event settings to the definition, but wait to send them to the hardware until the hardware has been started.
						Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateEventSettingsAsync) Prepare and apply recorder event settings. HardwareId: {0}", hardware.Id);
						PrepareAndApplyHardwareEventSettings(hardware);

						if (RecorderInfo.IsClosing)
						{
							return;
						}

						Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateEventSettingsAsync) Start applying hardware event settings. HardwareId: {0}", hardware.Id);

						// Apply the event settings on the hardware
						try
						{
							// A null event settings column is sent as DriverSettings.EmptyXml.
							if (hardwareUpdateInfo.HardwareRow.IsEventSettingsNull())
							{
								hardware.DriverApplyEventConfigurationSettings(DriverSettings.EmptyXml);
							}
							else
							{
								hardware.DriverApplyEventConfigurationSettings(hardwareUpdateInfo.HardwareRow.EventSettings);
							}
						}
						catch (NotSupportedException nse)
						{
							// A driver that does not support the call is only warned about; other
							// exceptions end the task and are logged by the continuation.
							Logger.LogWarning("(UpdateHardwareCommandHandler->UpdateEventSettingsAsync) Failed to apply event settings on driver. HardwareId: {0}; ProductId: {1}; Error: {2}", hardware.Id, hardware.ProductId, nse.Message);
						}

						Logger.LogDebug("(UpdateHardwareCommandHandler->UpdateEventSettingsAsync) Finished applying hardware event settings. HardwareId: {0}", hardware.Id);
					}
				}
			}, TaskCreationOptions.LongRunning).ContinueWith(t =>
			{
				// Only the first inner exception of the faulted task is logged.
				if (t.Exception != null && t.Exception.InnerException != null)
				{
					Logger.LogError("(UpdateHardwareCommandHandler->UpdateEventSettingsAsync) Exception: {0}", t.Exception.InnerException);
				}
			});
		}

		#endregion Private Methods
	}
}
