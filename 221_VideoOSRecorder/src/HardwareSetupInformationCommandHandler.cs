/*
 * Gathers the setup information needed to add a piece of hardware, using a setup driver instance
 * created from the command's address, credentials and optional HTTPS port. The driver's definition
 * and settings are checked (MAC format, HTTPS match), compared against hardware already in the
 * configuration, and cleaned up (implementation paths, hardware-specific info, AAC audio when
 * unsupported). The results are then packed with per-device settings into one response. Heartbeat
 * responses are sent along the way, throttled through a last-sent time kept on the handler
 * instance. Known driver and definition exceptions become unsupported or error responses; any
 * other exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The only mutable state is the last heartbeat time, so heartbeat throttling carries over
    /// between Execute calls made on the same instance.
    /// </summary>
    internal class HardwareSetupInformationCommandHandler : CommandHandlerBase
    {
        private IRecorderEnvironment recorderEnvironment;
        private IConfigurationLookupProvider ConfigurationLookupProvider => recorderEnvironment.ConfigurationLookupProvider;
        private IDriverFactory DriverFactory => recorderEnvironment.DriverFactory;
        private ILogger Logger => recorderEnvironment.EngineLogger;
        /// <summary>
        /// Starting at DateTime.MinValue means the first SendHeartBeat call always sends, because
        /// MinValue plus 20 seconds is earlier than any current UTC time.
        /// </summary>
        private DateTime lastHeartBeat = DateTime.MinValue;
        /// <summary>
        /// Minimum gap between heartbeats; a call made inside the gap is dropped, not delayed.
        /// </summary>
        private TimeSpan heartBeartInterval = TimeSpan.FromSeconds(20);
        public HardwareSetupInformationCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException(nameof(recorderEnvironment));
            }
            this.recorderEnvironment = recorderEnvironment;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The pattern match checks the type and binds cmd in one step; a wrong command type is
            // rejected before any heartbeat is sent.
            if (!(command is HardwareSetupInformationCommand cmd))
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            // Sent before driver creation. The driver also gets a callback that goes through the
            // same throttle, so it cannot flood the sink.
            SendHeartBeat(responseSink);
            try
            {
                // Null when the command has no HTTPS port; otherwise a small settings XML that
                // turns HTTPS on at that port before the driver starts.
                string initString = SecondHttpsPortInit(cmd);
                // The using block disposes the driver on every exit, including the early return
                // for already added hardware and every exception handled below.
                using (IDriver driver = DriverFactory.CreateSetupNewDriverInstance(cmd.DriverNumber, cmd.Uri, cmd.UserName, cmd.Password, cmd.CustomDriverData, initString,
                         /*heartbeatFunction*/ () => SendHeartBeat(responseSink)))
                {
                    //clear any blocking alert
                    SendHeartBeat(responseSink);

                    MainDefinition definition = MainDefinition.LoadXml(driver.DefinitionAsXml);
                    HardwareSettingUtilities driverSettings = new HardwareSettingUtilities(driver.SettingsAsXml);


                    string macAddress = driverSettings.MacAddress;
                    // Requires six two-digit hex groups, each after the first optionally preceded
                    // by a colon or dash, with case ignored; for example 00:1A:2B:3C:4D:5E and
                    // 001a2b3c4d5e both pass.
                    if (!Regex.IsMatch(macAddress, "[0-9a-f]{2}([:-]?[0-9a-f]{2}){5}", RegexOptions.IgnoreCase))
                    {
                        throw new InvalidSettingException(string.Format(CultureInfo.InvariantCulture, "The format of the MAC address setting for the hardware is invalid. DriverNumber: '{0}', Value: '{1}'", cmd.DriverNumber, macAddress));
                    }
                    // Only checked when the caller supplied a port. For example, command port 443
                    // with settings reporting HTTPS on 8443 gives false and an
                    // InvalidSettingException.
                    if (cmd.HttpsPort != null)
                    {
                        if (!IsHttpsConfigurationCorrect(cmd.HttpsPort, driverSettings, definition))
                        {
                            throw new InvalidSettingException(string.Format(CultureInfo.InvariantCulture, "The hardware was initialized with an HTTPS port, but HTTPS is not enabled in the settings or the port number does not match the specified port.", new object[0]));
                        }
                    }
                    // A non-empty Guid means some hardware already uses this MAC. The caller can
                    // still proceed by naming the same MAC in AcceptMacAddress; the comparison
                    // ignores case, so 00:1A:2B:3C:4D:5E accepts 00:1a:2b:3c:4d:5e.
                    if (ConfigurationLookupProvider.QueryHardwareIdFromMacAddress(macAddress) != Guid.Empty)
                    {
                        bool alreadyAdded = true;
                        if (!string.IsNullOrEmpty(cmd.AcceptMacAddress) && string.Equals(macAddress, cmd.AcceptMacAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            alreadyAdded = false;
                        }
                        if (alreadyAdded)
                        {
                            // Reports the duplicate and ends the command without building any
                            // setup information.
                            HardwareAlreadyAddedResponse alreadyAddedResponse = new HardwareAlreadyAddedResponse();
                            responseSink.AddResponse(alreadyAddedResponse);
                            return;
                        }
                    }
                    // The Guid constructor throws a FormatException on a malformed id, which only
                    // the final catch handles: it is logged and rethrown.
                    Guid driverId = new Guid(definition.Base.driver.id);
                    // Definitions whose assembly comes from DRARIVELDriverFramework keep their
                    // implementation paths, made relative to the native and DRARIVEL driver folders.
                    // All other definitions have their path names cleared.
                    if (definition.HardwareDefinition.Base.implementation.assemblyfilename.Contains("DRARIVELDriverFramework"))
                    {
                        definition.UpdateImplementationDetailPathNamesToRelative(recorderEnvironment.DriverFactory.NativeDriversPath, recorderEnvironment.DriverFactory.DRARIVELDriversPath);
                    }
                    else
                    {
                        definition.UpdateImplementationDetailPathNames("", "");
                    }
                    // Validation runs on the definition after the path rewrite above.
                    // Hardware-specific info is removed only from the serialized copy that is
                    // sent.
                    definition.ValidateSemantics();
                    string definitionXML = definition.SaveAsXml();
                    definitionXML = DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(definitionXML);
                    // Raw driver settings, rewritten below only when the caller does not support
                    // AAC.
                    string hardwareSettingsXml = driver.SettingsAsXml;


                    // When AAC is unsupported, any AAC audio codec setting is replaced with the
                    // default or first encoding the hardware capabilities list.
                    if (!cmd.AacSupported)
                    {
                        CapabilitiesCollection hardwareCapabilities = definition.HardwareDefinition.Capabilities;
                        hardwareSettingsXml = CheckAndReplaceAacEncoding(hardwareCapabilities, hardwareSettingsXml);
                    }

                    HardwareSetupInformation driverCreationInformation = new HardwareSetupInformation(driverId, definitionXML, hardwareSettingsXml, driver.ProductId, driver.DriverNumber);
                    foreach (IDriverDevice device in driver.Devices)
                    {
                        // A fresh, empty preset collection per device, so every device is sent an
                        // empty presets XML.
                        PtzPresetCollection presets = new PtzPresetCollection();

                        DeviceDefinition deviceDefinition = definition.HardwareDefinition.DeviceDefinitions[device.Hwid];
                        string deviceSettings = device.SettingsAsXml;


                        // Settings are adjusted against the device capabilities first and then
                        // against each stream's capabilities. Each pass works on the output of the
                        // one before it.
                        if (!cmd.AacSupported)
                        {
                            deviceSettings = CheckAndReplaceAacEncoding(deviceDefinition.Capabilities, deviceSettings);
                            foreach (StreamDefinition stream in deviceDefinition.Streams)
                            {
                                deviceSettings = CheckAndReplaceAacEncoding(stream.Capabilities, deviceSettings);
                            }
                        }

                        // Built from the AAC-adjusted settings, so the default stream never refers
                        // to an audio encoding that was just replaced.
                        string defaultStreamXml = VideoOS.Common.Integration.Configuration.Device.GetDefaultStreamXml4NewDevice(deviceDefinition, deviceSettings);

                        // An ArgumentException raised here is rewrapped as ICPDriverException.
                        // That turns it into an InitHardwareError response instead of the generic
                        // log-and-rethrow.
                        try
                        {
                            ValidateEvents(deviceDefinition.Events);
                        }
                        catch (ArgumentException ae)
                        {
                            throw new ICPDriverException(ae.Message, ae);
                        }

                        DeviceSetupInformation deviceCreationInformation = new DeviceSetupInformation(((Hwid)device.Hwid).Text, device.DeviceType, deviceSettings, presets.SaveAsXml(), defaultStreamXml);
                        driverCreationInformation.Devices.Add(deviceCreationInformation);
                    }

                    HardwareSetupInformationResponse driverCreationResponse = new HardwareSetupInformationResponse(driverCreationInformation);
                    responseSink.AddResponse(driverCreationResponse);
                }
            }
            catch (ICPUnsupportedProductException dnse)
            {
                // The driver reports an unsupported product; the reply carries the product name,
                // version and error code instead of a failure.
                string uri = cmd.Uri?.ToString() ?? "<empty>";
                string serverType = dnse?.ServerType ?? "<empty>";
                string prodVersion = dnse?.ProductVersion ?? "<empty>";

                // Uri, server type and version fall back to "<empty>" so the log line is always
                // complete.
                Logger.LogInformation("Unsupported hardware found during get hardware setup information, hardware URI:{0}, driver#:{1}, serverType:{2}, productVersion:{3}, exception:\n{4}", uri, cmd.DriverNumber, serverType, prodVersion, dnse);
                HardwareUnsupportedResponse response = new HardwareUnsupportedResponse(dnse.ProductName, dnse.ProductVersion, dnse.ErrorCode);
                responseSink.AddResponse(response);
            }
            catch (ICPLogOnException lone)
            {
                string uri = cmd.Uri?.ToString() ?? "<empty>";
                Logger.LogInformation("Unable to logon to remote system during get hardware setup information, hardware URI:{0}, driver#:{1}, exception:\n{2}", uri, cmd.DriverNumber, lone);
                HardwareSetupErrorResponse response = new HardwareSetupErrorResponse(lone.ErrorCode, lone.Message);
                responseSink.AddResponse(response);
            }
            catch (ICPDriverException ie)
            {
                string uri = cmd.Uri?.ToString() ?? "<empty>";
                Logger.LogInformation("Invalid hardware setup information received, hardware URI:{0}, driver#:{1}, exception:\n{2}", uri, cmd.DriverNumber, ie);
                // The driver error is reported as InitHardwareError with the exception message;
                // the command itself completes normally.
                HardwareSetupErrorResponse response = new HardwareSetupErrorResponse(VideoOS.Common.Integration.ErrorCodes.InitHardwareError, ie.Message);
                responseSink.AddResponse(response);
            }
            catch (InvalidDefinitionException ide)
            {
                string uri = cmd.Uri?.ToString() ?? "<empty>";
                Logger.LogInformation("Invalid hardware setup information received, hardware URI:{0}, driver#:{1}, exception:\n{2}", uri, cmd.DriverNumber, ide);
                // Definition problems get their own error code, InitHardwareDefinitionError, so
                // the caller can tell them apart from driver errors.
                HardwareSetupErrorResponse response = new HardwareSetupErrorResponse(VideoOS.Common.Integration.ErrorCodes.InitHardwareDefinitionError, ide.Message);
                responseSink.AddResponse(response);
            }
            catch (Exception ex)
            {
                string uri = cmd.Uri?.ToString() ?? "<empty>";
                // Any other failure is logged with the URI and driver number and then rethrown to
                // the command infrastructure.
                Logger.LogError("Failed to get hardware setup information, hardware URI:{0}, driver#:{1}, exception:\n{2}", uri, cmd.DriverNumber, ex);
                throw;
            }
        }

        /// <summary>
        /// Event display names must be unique within one device. For example, two events that both
        /// resolve to "Motion" throw on the second. An empty collection passes.
        /// </summary>
        private static void ValidateEvents(VideoOS.Common.Integration.Definition.EventDefinitionCollection events)
        {
            var names = new HashSet<string>();
            foreach (EventDefinition eventDefinition in events)
            {
                if (!names.Add(eventDefinition.DisplayNameResolved))
                {
                    throw new ICPDriverException("Duplicate event definition '" + eventDefinition.DisplayNameResolved + "' on device");
                }
            }
        }

        /// <summary>
        /// Check if https configuration from driver is correct compared to the definition. The item communicationProtocol
        /// is used to check if http, https or both protocols are supported. For pre 20.1 DRARIVEL drivers this element always
        /// return 0 (http). So for these drivers a extra check on the https mode and port must also be performed.
        /// 
        /// This is needed due to a bug fix where the driver did not return the correct protocol, and instead always returned
        /// Http. Now it will return the protocol based on available settings. This will also affect old drivers based on
        /// VideoOS.IO.Drivers. But as the check on the API gateway port currently is not supported in the old system, the
        /// user might initialize a driver with https but with the wrong hardware port, so this is still checked.
        /// </summary>
        private static bool IsHttpsConfigurationCorrect(int? httpsPort, HardwareSettingUtilities hardwareSettings, MainDefinition mainDefinition)
        {
            // Old DRARIVEL driver and ICP drivers are based on the Integration Library and it will always return the correct protocol from
            // version 20.1 and forward. Plugins that calls devNecDiscoverGetServerSetup themselves must have been updated as well.
            if (mainDefinition.HardwareDefinition.Base.implementation.assemblyfilename.Contains("DRARIVELDriverFramework") || mainDefinition.HardwareDefinition.Base.implementation.assemblyfilename.Contains("NorsaTixDriver"))
            {
                // Definitions whose assembly file name contains either framework name pass without
                // checking the port settings.
                return true;
            }

            if (hardwareSettings.HttpsEnabled)
            {
                // The caller only calls this with a non-null port, so Value does not throw. The
                // result is true only when HTTPS is enabled and the ports are equal.
                return hardwareSettings.HttpsPort == httpsPort.Value;
            }

            return false;
        }

        /// <summary>
        /// Returns the settings XML unchanged unless at least one audio codec entry is AAC and the
        /// capabilities offer a replacement encoding. Otherwise the entries for the capabilities'
        /// hwid are set to that encoding and the settings are re-serialized.
        /// </summary>
        private static string CheckAndReplaceAacEncoding(CapabilitiesCollection capabilities, string settingsXml)
        {
            DriverSettings driverSettings = new DriverSettings(settingsXml);
            string audioCodecTypeId = TypeReferenceIds.AudioCodec.ToString();
            IEnumerable<SettingEntry> currentAudioEncodings = driverSettings.GetSettingsByTypeReferenceId(audioCodecTypeId);
            if (currentAudioEncodings.Count() > 0 && currentAudioEncodings.Any(DefinitionUtility.IsSettingAac))
            {
                string replacementEncoding = DefinitionUtility.GetDefaultOrFirstAudioEncodingFromDefinition(capabilities);
                // An empty replacement keeps the AAC setting, because there is nothing to switch
                // to.
                if (!string.IsNullOrEmpty(replacementEncoding))
                {
                    driverSettings.UpdateByTypeId(capabilities.Hwid.Text, audioCodecTypeId, replacementEncoding);
                    settingsXml = driverSettings.SaveAsXml();
                }
            }

            return settingsXml;
        }

        /// <summary>
        /// Sends at most one heartbeat per interval. For example, calls at 0 s, 10 s and 25 s send
        /// at 0 s and 25 s only, and lastHeartBeat then holds 25 s.
        /// </summary>
        private void SendHeartBeat(IResponseSink responseSink)
        {
            DateTime now = DateTime.UtcNow;
            if (now > lastHeartBeat + heartBeartInterval)
            {
                responseSink.AddResponse(new HeartBeatResponse());
                lastHeartBeat = now;
            }
        }

        /// <summary>
        /// Generate init string based on https port from command. Some drivers (VmsGatewayDriver) require https port to be supplied
        /// before driver is created, e.g. in order to aquire a session token used to create the hardware id. 
        /// </summary>
        /// <returns></returns>
        private static string SecondHttpsPortInit(HardwareSetupInformationCommand cmd)
        {
            string initString = null;
            // Without a port, a null init string is passed to driver creation.
            if (cmd.HttpsPort != null)
            {
                DriverSettings driverSettings = new DriverSettings();
                // Both entries go under "hardware", with HTTPSPort as the decimal text of the
                // port, for example "443".
                driverSettings.CreateOrUpdate("hardware", "HTTPSEnabled", "Yes",
                    TypeReferenceIds.HttpsEnabled.ToString());
                driverSettings.CreateOrUpdate("hardware", "HTTPSPort", cmd.HttpsPort.ToString(),
                    TypeReferenceIds.HttpsPort.ToString());
                initString = driverSettings.SaveAsXml();
            }
            return initString;
        }
    }
}
