/*
 * Keeps per-hardware state for reading a device's actual MAC address and for pushing the driver's
 * read-only settings, including the MAC address, to the management server. Initialize must run
 * first: it stores the recorder used for system logging and subscribes to hardware removal so that
 * per-hardware state is dropped when a device goes away. A failed MAC lookup is logged once per
 * hardware until a lookup succeeds again. Sends are throttled per hardware to one per five
 * seconds; each send builds settings from the driver's definition, checks the MAC address, and
 * hands them to the communication manager. Per-hardware entries live in a lock-guarded dictionary,
 * and each entry is also the lock for its own fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Recorder.ObjectModel;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Schema = VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This class is used in order to refresh and send definition and read-only in recording server to Management server.
    /// </summary>
    internal sealed class UpdateHardwareDefinitionHelper : IUpdateHardwareDefinitionHelper
    {
        /// <summary>
        /// Map from hardware id to its state, filled on first use by either public method and
        /// emptied per id by the HardwareRemoved handler.
        /// </summary>
        private HardwareStateInfoList hardwareStateInfoList = new HardwareStateInfoList();
        /// <summary>
        /// Created on first access to Instance and shared by all callers afterwards.
        /// </summary>
        private static UpdateHardwareDefinitionHelper instance;
        /// <summary>
        /// Throttle window: a send within 5000 ms of the previous send for the same hardware is
        /// skipped but still reported as success.
        /// </summary>
        private const double MinimumMillisecondsBetweenCommands = 5000;
        /// <summary>
        /// Set by Initialize and dereferenced in the logging calls, so Initialize must run before
        /// the other public methods.
        /// </summary>
        private Recorder recorder;

        /// <summary>
        /// Default instance.
        /// </summary>
        public static UpdateHardwareDefinitionHelper Instance
        {
            get
            {
                // Fast path without locking once the instance exists.
                if (instance != null)
                    return instance;

                // Double-checked locking: the second null test inside the lock stops two threads
                // that both passed the first test from creating two instances.
                lock (typeof(UpdateHardwareDefinitionHelper))
                {
                    if (instance == null)
                        instance = new UpdateHardwareDefinitionHelper();

                    return instance;
                }
            }
        }

        public void Initialize(Recorder recorder)
        {
            this.recorder = recorder;
            // Without this subscription, a re-added device with the same id would inherit the old
            // throttle time and logged flag.
            this.recorder.Engine.DriverManager.HardwareRemoved += DriverManager_HardwareRemoved;
        }

        private void DriverManager_HardwareRemoved(object sender, HardwareEventArgs e)
        {
            // Removing an id that was never stored does nothing.
            hardwareStateInfoList.SafeRemoveHardwareStateInfo(e.Hardware.Id);
        }

        /// <summary>
        /// Returns the mac address of the network camera with the specified id.
        ///
        /// This method will return the actual mac address, no matter what the hw definiton on the management server contains as setting for mac address.
        /// Note: This method dead locks if called in HardwareSetXml callback.
        /// </summary>
        /// <param name="hardware">The hardware.</param>
        /// <returns>
        /// The mac address of the network camera with the specified id
        /// </returns>
        public string GetHardwareMacAddress(IHardware hardware)
        {
            if (hardware == null)
                throw new ArgumentNullException("hardware");

            // An empty string means the lookup failed; the value is returned unchanged either way,
            // so callers must test its length.
            string foundMacAddress = hardware.RetrieveActualMacAddress();
            HardwareStateInfo hardwareStateInfo = hardwareStateInfoList.SafeGetHardwareStateInfo(hardware.Id);
            // Locking the per-hardware entry makes the check-and-set of the logged flag atomic, so
            // concurrent failures for one device log only once.
            lock (hardwareStateInfo)
            {
                // Success re-arms the flag, so a later failure is logged again; for example fail,
                // fail, succeed, fail produces two error entries.
                if (foundMacAddress.Length > 0)
                    hardwareStateInfo.GetMacAddressFailedIsLogged = false;
                else if (hardwareStateInfo.GetMacAddressFailedIsLogged == false)
                {
                    string displayName = Recorder.Instance.ConfigurationDatasetHolder.FindHardwareDisplayName(hardware.Id);
                    RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseGetHardwareMacAddressFailed, displayName);
                    recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.LicenseGetHardwareMacAddressFailed,
                                 recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder, () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseGetHardwareMacAddressFailed, displayName);
                    hardwareStateInfo.GetMacAddressFailedIsLogged = true;
                }
            }

            return foundMacAddress;
        }

        /// <summary>
        /// Sends the update read only settings command to server.
        /// </summary>
        /// <param name="hardware">The hardware.</param>
        /// <param name="actualMacAddress">The actual mac address.</param>
        /// <returns></returns>
        public bool SendUpdateHardwareReadOnlySettingsCommandToServer(IHardware hardware, string actualMacAddress)
        {
            if (hardware == null)
                throw new ArgumentNullException("hardware");
            if (actualMacAddress == null)
                throw new ArgumentNullException("actualMacAddress");

            // Upper-casing affects the log lines and the value passed on; the later comparison
            // with the driver's value ignores case anyway.
            actualMacAddress = actualMacAddress.ToUpperInvariant();

            try
            {
                HardwareStateInfo hardwareStateInfo = hardwareStateInfoList.SafeGetHardwareStateInfo(hardware.Id);
                lock (hardwareStateInfo)
                {
                    // Example: a last send at time t gives an earliest send time of t + 5 s, so a
                    // call at t + 3 s is skipped and one at t + 6 s sends.
                    DateTime earliestSendTimeUtc = hardwareStateInfo.LastHardwareDefinitionUpdateSentUtc.AddMilliseconds(MinimumMillisecondsBetweenCommands);
                    if (DateTime.UtcNow < earliestSendTimeUtc)
                    {
                        // Definition and read only settings are being refreshed now
                        Recorder.Instance.Logger.LogInformation("Skip sending UpdateHardwareReadOnlySettings. Already sent. HardwareId: {0}; Mac address: {1}", hardware.Id, actualMacAddress);
                        // Returns true because a send inside the window is taken as covering this
                        // request.
                        return true;
                    }

                    Recorder.Instance.Logger.LogInformation("Sending UpdateHardwareReadOnlySettings to server. HardwareId: {0}; Mac address: {1}", hardware.Id, actualMacAddress);
                    // Runs on the caller's thread up to the communication manager call, so an
                    // InvalidSettingException from validation reaches the catch blocks below.
                    SendHardwareReadOnlySettingsUpdateToServerAsync(hardware, actualMacAddress);
                    // Stamped only after the helper returns; if it throws, the time stays
                    // unchanged and the next call can retry at once.
                    hardwareStateInfo.LastHardwareDefinitionUpdateSentUtc = DateTime.UtcNow;
                }
            }
            catch (InvalidSettingException exception)
            {
                // A missing or mismatching setting is reported in the user log and the system log
                // as an invalid MAC address.
                string displayName = Recorder.Instance.ConfigurationDatasetHolder.FindHardwareDisplayName(hardware.Id);
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseChangedUpdatedHardwareMacAddressInvalid, displayName);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.LicenseChangedUpdatedHardwareMacAddressInvalid,
                        recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder, () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseChangedUpdatedHardwareMacAddressInvalid, displayName);
                Recorder.Instance.Logger.LogError("Failed to send UpdateHardwareReadOnlySettings to server. HardwareId: {0}; Error: {1}", hardware.Id, exception.Message);
                return false;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown instead of being swallowed by the general catch below.
                throw;
            }
            catch (Exception exception)
            {
                // Any other failure goes to the logger only and is reported to the caller as
                // false.
                Recorder.Instance.Logger.LogError("Failed to send UpdateHardwareReadOnlySettings to server. HardwareId: {0}; Error: {1}", hardware.Id, exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the hardware read only settings update to server asynchronous.
        /// </summary>
        /// <param name="hardware">The hardware.</param>
        /// <param name="foundMacAddress">The mac address found on the camera.</param>
        private void SendHardwareReadOnlySettingsUpdateToServerAsync(IHardware hardware, string foundMacAddress)
        {
            // Collects the values to send, keyed by each capability's hardware id and name.
            DriverSettings settings = new DriverSettings();

            // Two views of the same hardware: the driver's current definition supplies the values,
            // the server's stored definition decides which capabilities are included.
            string driverHardwareDefinitionXml = hardware.RetrieveHardwareDefinitionXml();
            MainDefinition driverMainDefinition = MainDefinition.LoadXml(driverHardwareDefinitionXml);
            MainDefinition serverMainDefinition = MainDefinition.LoadXml(hardware.DefinitionAsXml);

            // Every capability is handled in turn, and one invalid capability aborts the whole
            // update, so no partial set is sent.
            foreach (CapabilityDefinition capabilityDefinition in serverMainDefinition.HardwareDefinition.Capabilities)
            {
                // Only read only capabilities and the MAC address capability (which isn't marked as read only due to the special handling)
                if (capabilityDefinition.TypeDefinition.Access != Schema.access.read && capabilityDefinition.TypeDefinition.ReferenceId != TypeReferenceIds.MacAddress)
                    continue;

                // Looked up by the server capability's name; a null result means the driver does
                // not report that setting.
                SettingDefinition driverSettingDefinition = driverMainDefinition.HardwareDefinition.Settings[capabilityDefinition.Name];
                if (driverSettingDefinition == null)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "Read only setting retrieved from driver is null. ProductId: '{0}', Capability: '{1}'", hardware.ProductId, capabilityDefinition.Name);
                    throw new InvalidSettingException(message);
                }
                else if (capabilityDefinition.TypeDefinition.ReferenceId == TypeReferenceIds.MacAddress)
                {
                    // Mac address accepts ":", "-" and no separator. We require ":" which is currently the only supported separator.
                    if (!Regex.IsMatch(driverSettingDefinition.Value, "[0-9a-f]{2}([:-]?[0-9a-f]{2}){5}", RegexOptions.IgnoreCase))
                    {
                        // The pattern accepts six hexadecimal pairs separated by ':', '-' or
                        // nothing, for example 00:11:22:33:44:55 or 001122334455, ignoring case.
                        string message = string.Format(CultureInfo.InvariantCulture, "The format of the MAC address setting for the hardware is invalid. ProductId: '{0}', Capability: '{1}', Value: '{2}'", hardware.ProductId, capabilityDefinition.Name, driverSettingDefinition.Value);
                        throw new InvalidSettingException(message);
                    }

                    // The MAC address in the driver's definition must equal the address passed in,
                    // compared without regard to case.
                    if (!string.Equals(driverSettingDefinition.Value, foundMacAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        string message = string.Format(CultureInfo.InvariantCulture, "The mac address returned by GetInfo() is not the same as the mac address returned by GetXml(). ProductId: '{0}', GetInfo: {1}; GetXml: {2}. ", hardware.ProductId, foundMacAddress, driverSettingDefinition.Value);
                        throw new InvalidSettingException(message);
                    }
                }

                // The reference id is stored as text together with the hardware id, name and
                // value.
                settings.CreateOrUpdate(capabilityDefinition.Hwid.Text, capabilityDefinition.Name, driverSettingDefinition.Value, capabilityDefinition.TypeDefinition.ReferenceId.ToString());
            }

            // Logged as identified before the compatibility check, so this entry appears even when
            // the update is then reported as not possible.
            string displayName = Recorder.Instance.ConfigurationDatasetHolder.FindHardwareDisplayName(hardware.Id);
            RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseChangedMacAddressIdentified, displayName);
            recorder.AuditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.LicenseChangedMacAddressIdentified,
                           recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder, () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseChangedMacAddressIdentified, displayName);

            try
            {
                // Compatibility is checked first; an incompatibility found during the call itself
                // is raised as ConfigurationIncompatibleException and logged the same way below.
                if (Recorder.Instance.CommunicationManager.IsConfigurationCompatible())
                {
                    // Sends the collected settings, serialized as XML, for this hardware id.
                    Recorder.Instance.CommunicationManager.UpdateHardwareReadOnlySettingsAsync(hardware.Id, settings.SaveAsXml());
                }
                else
                {
                    RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseChangedMacAddressUpdateNotPossible, displayName);
                    recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.LicenseChangedMacAddressUpdateNotPossible,
                                    recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder, () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseChangedMacAddressUpdateNotPossible, displayName);
                    Recorder.Instance.Logger.LogWarning("Cannot update mac address for hardware. The Recording Server and the Management Server are not compatible. HardwareId: {HardwareId}", hardware.Id);
                }
            }
            catch (ConfigurationIncompatibleException)
            {
                // Same user log, system log and warning entries as the incompatible branch above.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.LicenseChangedMacAddressUpdateNotPossible, displayName);
                recorder.AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.LicenseChangedMacAddressUpdateNotPossible,
                                recorder.LogRecorderId, recorder.LogRecorderName, SourceType.Recorder, () => VideoOS.Common.Integration.Properties.LogDefinitions.LicenseChangedMacAddressUpdateNotPossible, displayName);
                Recorder.Instance.Logger.LogWarning("Failed to update mac address for hardware. The Recording Server and the Management Server are not compatible. HardwareId: {HardwareId}", hardware.Id);
            }
        }

        /// <summary>
        /// Mutable per-hardware state; callers lock the instance itself while reading or writing
        /// its fields.
        /// </summary>
        private class HardwareStateInfo
        {
            public Guid HardwareId;
            public bool GetMacAddressFailedIsLogged;
            public DateTime LastHardwareDefinitionUpdateSentUtc;

            public HardwareStateInfo(Guid hardwareId)
            {
                HardwareId = hardwareId;
                GetMacAddressFailedIsLogged = false;
                // MinValue means never sent, so the first throttle check for a device always
                // passes.
                LastHardwareDefinitionUpdateSentUtc = DateTime.MinValue;
            }
        }

        private class HardwareStateInfoList
        {
            /// <summary>
            /// Guarded by locking the list instance in both methods.
            /// </summary>
            private readonly Dictionary<Guid, HardwareStateInfo> internalDictionary = new Dictionary<Guid, HardwareStateInfo>();

            /// <summary>
            /// Get-or-create happens under one lock, so two threads asking for the same new id
            /// receive the same entry and therefore the same lock object.
            /// </summary>
            public HardwareStateInfo SafeGetHardwareStateInfo(Guid hardwareId)
            {
                lock (this)
                {
                    HardwareStateInfo hardwareStateInfo;
                    if (internalDictionary.TryGetValue(hardwareId, out hardwareStateInfo))
                        return hardwareStateInfo;

                    hardwareStateInfo = new HardwareStateInfo(hardwareId);
                    internalDictionary.Add(hardwareId, hardwareStateInfo);
                    return hardwareStateInfo;
                }
            }

            /// <summary>
            /// A thread still holding a removed entry keeps using it; the next lookup for that id
            /// creates a fresh entry.
            /// </summary>
            public void SafeRemoveHardwareStateInfo(Guid hardwareId)
            {
                lock (this)
                {
                    internalDictionary.Remove(hardwareId);
                }
            }
        }
    }
}
