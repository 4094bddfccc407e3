/*
 * Re-applies stored configuration to every hardware unit and its devices, one hardware object at a
 * time under a lock on that object. For each unit it starts from the stored hardware settings and
 * strips the event capabilities. It then merges in freshly prepared event-listener settings and
 * the settings of enabled, unblocked devices. A new isolated driver instance is initialised from
 * the definition and all device settings, and the combined XML is pushed through it. Per-hardware
 * failures are logged and counted without stopping the loop, and a SuccessResponse is returned
 * whenever the loop completes. The first driver created stays open until the whole loop ends;
 * every other driver is disposed right after its use.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.ObjectModel.Definition;
using Microsoft.Extensions.Logging;

namespace VideoOS.Recorder
{
    internal sealed class ReapplySettingsCommandHandler : CommandHandlerBase
    {
        private IRecorderEnvironment environment;
        private IReapplySettingsUtilities utilities;
        /// <summary>
        /// These properties read through the environment on each access, so they always see the
        /// environment's current members.
        /// </summary>
        private IRecorderConfig RecorderConfig
        {
            get { return environment.RecorderConfig; }
        }

        private IDeviceProvider DeviceProvider
        {
            get { return environment.DeviceProvider; }
        }

        private IConfigurationLookupProvider ConfigurationLookupProvider
        {
            get { return environment.ConfigurationLookupProvider; }
        }

        private ILogger EngineLogger
        {
            get { return environment.EngineLogger; }
        }

        private IRecorderInfo RecorderInfo
        {
            get { return environment.RecorderInfo; }
        }

        private IDriverFactory DriverFactory
        {
            get { return environment.DriverFactory; }
        }

        /// <summary>
        /// The public constructor uses the nested Utilities class; the internal one lets a
        /// different IReapplySettingsUtilities be supplied.
        /// </summary>
        public ReapplySettingsCommandHandler(IRecorderEnvironment recorderEnvironment)
            : this(recorderEnvironment, new Utilities())
        {
        }

        internal ReapplySettingsCommandHandler(IRecorderEnvironment recorderEnvironment, IReapplySettingsUtilities utilities)
        {
            this.environment = recorderEnvironment;
            this.utilities = utilities;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            ReapplySettingsCommand cmd = command as ReapplySettingsCommand;
            if (cmd == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            // The state must implement ICallContextInfo, otherwise the command is rejected before
            // anything is logged or applied.
            ICallContextInfo callContext = state as ICallContextInfo;
            if (callContext == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            EngineLogger.LogInformation("Begin executing ReapplySettingsCommand."); 
            ResponseBase response = ReapplyHardwareSettings();
            responseSink.AddResponse(response);
        }

        private ResponseBase ReapplyHardwareSettings()
        {
            List<string> succedResponses = new List<string>();
            List<string> failedResponses = new List<string>();

            // A single key is generated per command and passed to every driver instance created
            // during this run.
            string exposureKey = Guid.NewGuid().ToString();

            IDriver privateDriverForKeptOpen = null;
            try
            {
                // Per driver we need the complete list of all settings.
                foreach (IHardware hardware in DeviceProvider.GetAllHardware())
                {
                    // Locking the hardware object serialises this rebuild-and-apply step with any
                    // other code that locks the same instance.
                    lock (hardware)
                    {
                        HardwareUpdateInfo hardwareUpdateInfo = ConfigurationLookupProvider.GetHardwareUpdateInfo(hardware.Id);

                        // The combined settings begin as the stored hardware settings XML; later
                        // merges add to it in order.
                        DriverSettings combinedSettings = new DriverSettings(hardwareUpdateInfo.HardwareRow.Settings);

                        // Event capabilities are removed before the fresh event settings are
                        // merged, so the merged ones are not stripped again.
                        RemoveHardwareEventSettings(hardware, combinedSettings);

                        bool connectAsService = false;
                        string eventServerHost = RecorderInfo.GetEventServerHost(connectAsService, hardware.Uri);
                        DriverSettings eventSettings = PrepareEventSettings(hardware, eventServerHost);

                        combinedSettings.Merge(eventSettings);

                        // This dictionary holds the settings of every device, including disabled
                        // or blocked ones, and is used only to initialise the driver. Add throws
                        // on a repeated DeviceHwid, which happens outside the per-hardware try and
                        // so leaves the method.
                        Dictionary<DeviceHwid, string> deviceSettingsXmlDict = new Dictionary<DeviceHwid, string>();
                        foreach (IDevice device in hardware.Devices)
                        {
                            DeviceUpdateInfo deviceUpdateInfo = ConfigurationLookupProvider.GetDeviceUpdateInfo(device.Id);

                            string deviceSettingsXml = utilities.PrepareDeviceSettingsXml(deviceUpdateInfo);
                            deviceSettingsXmlDict.Add(device.DeviceHwid, deviceSettingsXml);

                            // Only enabled, unblocked devices contribute to the settings that are
                            // actually applied.
                            if (device.Enabled && !device.Blocked)
                            {
                                DriverSettings deviceSettings = new DriverSettings(deviceSettingsXml);
                                combinedSettings.Merge(deviceSettings);
                            }
                        }

                        int driverNumber = hardwareUpdateInfo.HardwareRow.DriverNumber;
                        // Camera data stays empty when the stored column is null; otherwise it is
                        // resolved with the hardware's credentials.
                        string cameraData = string.Empty;
                        if (!hardwareUpdateInfo.HardwareRow.IsCameraDataNull())
                        {
                            cameraData = hardwareUpdateInfo.HardwareRow.ResolveCameraData(hardware.Username, hardware.Password);
                        }

                        IDriver driver = null;
                        try
                        {
                            bool applySucceeded = false;
                            string hardwareDefinitionXml = hardwareUpdateInfo.HardwareDefinitionXml;
                            string hardwareSettingsXml = hardwareUpdateInfo.HardwareRow.Settings;
                            // The initialisation settings are built separately from
                            // combinedSettings: they come from the definition, the stored hardware
                            // settings and all device XMLs.
                            DriverSettings driverSettings = ConfigurationDatasetHolder.CreateSettingsForInitializeHardwareAndDeviceSettings(
                                                                hardwareDefinitionXml, hardwareSettingsXml, deviceSettingsXmlDict);

                            // When no initialisation settings exist, null is passed instead of an
                            // empty XML document; the trailing callback does nothing.
                            driver = DriverFactory.CreateSetupNewIsolatedDriverInstance(driverNumber, hardware.Uri, hardware.Username, hardware.Password, 
                                                                       cameraData, 
                                                                       driverSettings.Count > 0 ? driverSettings.SaveAsXml() : null, 
                                                                       exposureKey, () => { });

                            // The first driver created is kept open for the rest of the run, and
                            // the outer finally disposes it.
                            if (privateDriverForKeptOpen == null)
                                privateDriverForKeptOpen = driver;

                            // A false result is recorded as a failure, just like an exception.
                            applySucceeded = driver.ApplyAllHardwareAndDeviceSettings(combinedSettings.SaveAsXml());
                            if (!applySucceeded)
                            {
                                failedResponses.Add(hardware.Id.ToString());
                                EngineLogger.LogDebug("(ReapplySettingsCommandHandler->ReapplyHardwareSettings) Failed to re-apply settings on HardwareId: {0}", hardware.Id);
                            }
                            else
                            {
                                succedResponses.Add(hardware.Id.ToString());
                            }
                        }
                        catch (Exception e)
                        {
                            failedResponses.Add(hardware.Id.ToString());
                            EngineLogger.LogDebug("(ReapplySettingsCommandHandler->ReapplyHardwareSettings) Failed to re-apply settings on HardwareId: {0}; Exception: {1}; Message: {2}", hardware.Id, e, e.Message);
                        }
                        finally
                        {
                            // Every driver except the retained one is disposed here, whether the
                            // apply succeeded or not.
                            if (driver != privateDriverForKeptOpen && driver != null)
                            {
                                driver.Dispose();
                                driver = null;
                            }
                        }
                    }
                }

                // Both counts are numbers of hardware ids, one entry per processed hardware unit.
                EngineLogger.LogInformation("(ReapplySettingsCommandHandler->ReapplyHardwareSettings) Finished re-apply settings, Succeeded for {0} devices and failed for {1} devices", succedResponses.Count, failedResponses.Count);
                return new SuccessResponse();
            }
            finally
            {
                // This runs even when an exception escapes the loop, so the retained driver is
                // always released.
                if (privateDriverForKeptOpen != null)
                {
                    privateDriverForKeptOpen.Dispose();
                    privateDriverForKeptOpen = null;
                }
            }
        }

        /// <summary>
        /// Default utilities, delegating device settings XML preparation to Device using the device
        /// row and its recording storage row.
        /// </summary>
        private class Utilities : IReapplySettingsUtilities
        {
            public string PrepareDeviceSettingsXml(DeviceUpdateInfo deviceUpdateInfo)
            {
                return Device.PrepareDeviceSettingsXml(deviceUpdateInfo.DeviceRow, deviceUpdateInfo.RecordingStorageDeviceRow);
            }
        }

        /// <summary>
        /// Removes from the given settings the capabilities described by the hardware's main
        /// definition.
        /// </summary>
        private static void RemoveHardwareEventSettings(IHardware hardware, DriverSettings settings)
        {
            MainDefinition mainDefinition = GetMainDefinition(hardware);

            DefinitionUtility.RemoveCapabilities(settings, mainDefinition);
        }

        /// <summary>
        /// Builds event settings from the main definition, the resolved host name and the
        /// configured event-listener and alert ports.
        /// </summary>
        private DriverSettings PrepareEventSettings(IHardware hardware, string hostName)
        {
            MainDefinition mainDefinition = GetMainDefinition(hardware);

            int eventServerPort = RecorderConfig.DriverEventListener.Port;
            int servicesAlertsPort = RecorderConfig.DriverServices.AlertPort;
            return DefinitionUtility.PrepareEventSettings(mainDefinition, eventServerPort, hostName, servicesAlertsPort);
        }

        /// <summary>
        /// Loads the definition with the hardware settings first, followed by each device's
        /// settings in device order. A fresh definition is built on every call, so it runs twice
        /// per hardware unit.
        /// </summary>
        private static MainDefinition GetMainDefinition(IHardware hardware)
        {
            List<string> settings = new List<string>();
            settings.Add(hardware.SettingsAsXml);
            foreach (IDevice device in hardware.Devices)
            {
                settings.Add(device.SettingsAsXml);
            }
            MainDefinition mainDefinition = MainDefinition.LoadXml(hardware.DefinitionAsXml, settings);
            return mainDefinition;
        }
    }
}
