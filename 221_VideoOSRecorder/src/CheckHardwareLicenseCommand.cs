/*
 * Checks that one hardware and each of its started devices is licensed, keyed by the MAC address
 * read live from the device. The handler holds its own lock, then the hardware lock, then briefly
 * the static checkScheduled map. For started hardware it compares the live MAC with the
 * definition's. An unreadable MAC schedules the same command again after 30 seconds. A changed MAC
 * marks the hardware unlicensed, stops it and sends the new MAC to the server. Otherwise the
 * license manager decides: a LicenseException stops the whole hardware, while success moves on to
 * per-device checks. Stopped hardware that is unlicensed is asked to re-enable through an
 * UpdateHardwareCommand.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Licensing;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
	internal sealed class CheckHardwareLicenseCommand : CommandBase
	{
		public Guid HardwareId { get; set; }

		public CheckHardwareLicenseCommand(Guid hardwareId)
		{
			HardwareId = hardwareId;
		}

		public override string ToString()
		{
			return GetType().Name;
		}
	}

	internal sealed class CheckHardwareLicenseCommandHandler : ICommandHandler
	{
		private Recorder recorder;
		/// <summary>
		/// Per-instance lock; Clone returns this, so all callers of one handler are serialized
		/// through it.
		/// </summary>
		private object sync = new object();
		/// <summary>
		/// Static map from hardware id to the token of the command scheduled for retry, shared by
		/// all handler instances; it is only touched under its own lock.
		/// </summary>
		private static Dictionary<Guid, Guid> checkScheduled = new Dictionary<Guid, Guid>();

		public CheckHardwareLicenseCommandHandler(Recorder recorder)
		{
			this.recorder = recorder;
		}

		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			CheckHardwareLicenseCommand aCmd = command as CheckHardwareLicenseCommand;
			if (aCmd == null)
				throw new ArgumentException("Command/Command handler type mismatch", "command");
			if (responseSink == null)
				throw new ArgumentNullException("responseSink");

			// Every outcome except OutOfMemoryException ends with a SuccessResponse, also after an
			// ExceptionResponse has been added.
			try
			{
				CheckHardwareAndDeviceLicense(aCmd, responseSink);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				responseSink.AddResponse(new ExceptionResponse(e));
			}

			responseSink.AddResponse(new SuccessResponse());
		}

		private void CheckHardwareAndDeviceLicense(CheckHardwareLicenseCommand cmd, IResponseSink responseSink)
		{
			lock (sync)
			{
				IHardware hw = recorder.Engine.DriverManager.GetHardware(cmd.HardwareId);
				// The hardware has been removed.
				if (hw == null)
					return;

				lock (hw)
				{
					lock (checkScheduled)
					{
						Guid scheduledToken;
						// Example: command A for a hardware is scheduled and recorded; command B
						// arrives first with another token and returns at once. When A runs, its
						// token matches, the entry is removed and the check proceeds.
						if (checkScheduled.TryGetValue(hw.Id, out scheduledToken))
						{
							// This is another token than the scheduled, it is folded.
							if (scheduledToken != cmd.Token)
								return;
							checkScheduled.Remove(hw.Id);
						}
					}

					if (hw.IsStarted)
					{
						// Find mac address in hardware definition.
						string macInDefinition = hw.RetrieveDefinitionMacAddress();
						if (macInDefinition.Length == 0)
						{
							Recorder.Instance.Logger.LogWarning("Could not get mac address from hardware definition or the mac address was not configured properly in the definition. HardwareId: {0}", hw.Id);
						}
						// An empty result is treated as "device MAC unavailable".
						string actualMacAddress = UpdateHardwareDefinitionHelper.Instance.GetHardwareMacAddress(hw);
						if (actualMacAddress.Length == 0)
						{
							Recorder.Instance.Logger.LogWarning("Could not get hardware mac address. Scheduling new check. HardwareId: {0}", hw.Id);

							lock (checkScheduled)
							{
								// The token is recorded before scheduling; ScheduledCommand wraps
								// this same cmd, so the retry carries the matching token and is
								// not folded away.
								checkScheduled.Add(hw.Id, cmd.Token);
							}
							recorder.Scheduler.ScheduleTask(new ScheduledCommand(cmd), TimeSpan.FromSeconds(30));
							return;
						}

						if (string.Equals(actualMacAddress, macInDefinition, StringComparison.Ordinal))
						{
							hw.IsMacAddressUpdating = false; // Hardware definition was updated in prior to this check.
						}
						else
						{
							Recorder.Instance.Logger.LogInformation("(CheckHardwareLicenseCommand) Found new mac address for hardware. HardwareId: {0}; Previous MAC: {1}; New MAC: {2}", hw.Id, macInDefinition, actualMacAddress);
							hw.IsMacAddressUpdating = true;
							// Admin has changed the mac address, all devices are stopped until the recorder has checked and validated the mac on the new hardware.
							// License check of the new hardware is running after admin has changed the mac address.
							hw.IsLicensed = false;
							// The stop runs synchronously before the settings update is sent, so
							// devices are already down when the server hears of the new MAC.
							responseSink.ProcessSync(new StopHardwareCommand(hw.Id, false), Recorder.Instance.RecorderCallContextInfo);
							UpdateHardwareDefinitionHelper.Instance.SendUpdateHardwareReadOnlySettingsCommandToServer(hw, actualMacAddress);
							return;
						}

						try
						{
							// The return value is not used; only a LicenseException marks the
							// hardware unlicensed.
							recorder.LicenseManager.IsHardwareLicensed(actualMacAddress);
						}
						catch (LicenseException e)
						{
							Recorder.Instance.Logger.LogWarning("Hardware not licensed. Id: {0}; Mac: {1}; Error: {2}", hw.Id, actualMacAddress, e.Message);
							hw.IsLicensed = false;
							// A DeviceLicenseRemoved trigger is raised only for devices still
							// started at this point.
							foreach (IDevice dev in hw.Devices.Where(d => d.IsStarted))
							{
								recorder.RuleEngine.AddTriggerEvent(new TriggerEvent(dev.Id, VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.DeviceLicenseRemoved));
							}

							string hwName = recorder.ConfigurationDatasetHolder.FindHardwareDisplayName(hw.Id);
							RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseHardwareUnlicensed, new[] { hwName });
							recorder.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.LicenseHardwareUnlicensed,
							recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder,
							() => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseHardwareUnlicensed, hwName);

							// Unlike the MAC-change path above, this stop is queued
							// asynchronously.
							responseSink.ProcessAsync(new StopHardwareCommand(hw.Id, false), Recorder.Instance.RecorderCallContextInfo);
							return;
						}
						CheckForDeviceLicenses(responseSink, hw, actualMacAddress);
					}
					else
					{
						// Re-enable path of devices.
						if (!hw.IsLicensed)
						{
							// Stopped but unlicensed hardware is sent an update with NoAction and
							// true, which starts the re-enable path once the check above no longer
							// applies.
							responseSink.ProcessAsync(new UpdateHardwareCommand(hw.Id, UpdateAction.NoAction, true), Recorder.Instance.RecorderCallContextInfo);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each device is locked in turn. A started, licensed device hits continue and keeps
		/// running. A started device that throws LicenseException gets its error and unlicensed
		/// state set, a trigger event and log entries, and is then stopped. A stopped, unlicensed
		/// device gets an UpdateDeviceCommand so it can be re-enabled.
		/// </summary>
		private void CheckForDeviceLicenses(IResponseSink responseSink, IHardware hardware, string actualMacAddress)
		{
			foreach (Device device in hardware.Devices)
			{
				lock (device)
				{
					if (device.IsStarted)
					{
						try
						{
							recorder.LicenseManager.IsDeviceLicensed(actualMacAddress, device.Id);
							continue;
						}
						catch (LicenseException le)
						{
							Recorder.Instance.Logger.LogWarning("Device not licensed. Id: {0}; Error: {1}", device.Id, le.Message);
							recorder.Engine.DriverManager.SetDeviceError(device.Id, true);
							recorder.Engine.DriverManager.SetDeviceLicensed(device.Id, false);//Must be after error is reported, because error state is NOT a part of IDevice.
							recorder.RuleEngine.AddTriggerEvent(new TriggerEvent(device.Id, VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.DeviceLicenseRemoved));

							string deviceName = recorder.ConfigurationDatasetHolder.FindDeviceDisplayName(device.Id);
							RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseDeviceUnlicensed, new[] { deviceName });
							recorder.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.LicenseDeviceUnlicensed,
							recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder,
							() => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseDeviceUnlicensed, deviceName);
						}
						// Only reached when IsDeviceLicensed threw, because the licensed case
						// continues past it.
						recorder.Engine.StopDevice(device);
					}
					else
					{
						// Re-enable path of licensed device. Devices was stopped due to a change of mac also when they didn't need to be, since they are still licensed.
						if (!device.IsLicensed)
						{
							responseSink.ProcessAsync(new UpdateDeviceCommand(device.Id, UpdateAction.NoAction, true), Recorder.Instance.RecorderCallContextInfo);
						}
					}
				}
			}
		}
	}
}
