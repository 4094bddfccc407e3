using System;
using System.IO;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Recorder.ObjectModel;
using Device = VideoOS.Recorder.ObjectModel.Device;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The recorder's engine: the driver factory that loads the driver DLLs, the plug-in factory,
    /// and the driver manager that holds the hardware and devices and runs their pipelines. The
    /// recorder creates it, scans for drivers and plug-ins, hands it the hardware configurations
    /// and starts and stops it.
    /// </summary>
    internal sealed class Engine
    {
        public Engine(Recorder recorder)
        {
            Recorder = recorder ?? throw new ArgumentNullException(nameof(recorder));
            Logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Engine");
            DriverFactory = new DriverFactory
            {
                DriversPath = RecorderConfig.Instance.Files.DriversDirectory ?? @"./Drivers",
                DRARIVELDriversPath = RecorderConfig.Instance.Files.DRARIVELDriversDirectory ?? @"../DRARIVELDrivers",
            };
            PluginFactory = new PluginFactory(RecorderConfig.Instance.Files.PluginsDirectory);
            DriverManager = new DriverManager(recorder, false);
        }

        public Recorder Recorder { get; }

        public ILogger Logger { get; }

        public DriverFactory DriverFactory { get; }

        public PluginFactory PluginFactory { get; }

        public DriverManager DriverManager { get; }

        /// <summary>
        /// True from Start until Stop.
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Reads the driver list from the drivers folders and loads the plug-ins.
        /// </summary>
        public void ScanForDriversAndPlugins()
        {
            DriverFactory.Refresh();
            PluginFactory.ScanForPlugins();
        }

        /// <summary>
        /// Unloads the plug-ins; the drivers close with their hardware when the engine stops.
        /// </summary>
        public void CloseDriversAndPlugins()
        {
            PluginFactory.Close();
        }

        /// <summary>
        /// The folder of the native device pack drivers.
        /// </summary>
        /// <exception cref="InvalidRecordingServerSetupException">No device pack folder is set or it does not exist.</exception>
        public string GetNativeDriverPath()
        {
            string path = DriverFactory.NativeDriversPath;
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                throw new InvalidRecordingServerSetupException("The device pack folder is not found: " + path);
            }
            return path;
        }

        public void Start()
        {
            DriverManager.Start();
            IsStarted = true;
        }

        public void Stop()
        {
            IsStarted = false;
            DriverManager.Stop();
        }

        /// <summary>
        /// Loads the driver of each hardware configuration (a hardware already loaded is updated).
        /// </summary>
        public void SetConfiguration(HardwareConfiguration[] hardwareConfigurations)
        {
            foreach (HardwareConfiguration hardwareConfiguration in hardwareConfigurations)
            {
                try
                {
                    DriverManager.LoadDriver(hardwareConfiguration);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to load the driver of a hardware. Exception: {Exception}", ex);
                }
            }
        }

        /// <summary>
        /// Starts the device; false when it is not known.
        /// </summary>
        public bool StartDevice(Device device)
        {
            return DriverManager.StartDevice(device.Id);
        }

        public void StopDevice(Device device)
        {
            DriverManager.StopDevice(device.Id);
        }

        /// <summary>
        /// Starts or stops the device's feed; a device that is not known is left alone.
        /// </summary>
        public void StartStopDeviceFeed(Guid deviceId, bool start)
        {
            Device device = DriverManager.GetDeviceInstance(deviceId);
            if (device == null)
            {
                return;
            }
            if (start)
            {
                device.StartFeed();
            }
            else
            {
                device.StopFeed();
            }
        }

        /// <summary>
        /// Writes what the engine holds beyond the configuration into the data set. The engine's
        /// hardware and devices are loaded from the configuration and hold nothing more, so the
        /// data set is left as it is.
        /// </summary>
        public void GetConfiguration(ConfigurationDataSet configurationDataSet)
        {
            if (configurationDataSet == null)
                throw new ArgumentNullException(nameof(configurationDataSet));
        }

        /// <summary>
        /// The event type definitions that the drivers raise and the configuration lacks; none
        /// (null) here, as the drivers' events are the definitions' own.
        /// </summary>
        public string GetDeviceEventChanges(ConfigurationDataSet configurationDataSet)
        {
            if (configurationDataSet == null)
                throw new ArgumentNullException(nameof(configurationDataSet));
            return null;
        }

        /// <summary>
        /// Applies a configuration change to the loaded hardware: removed hardware is unregistered,
        /// and hardware whose row or devices changed is loaded again from the recorder's
        /// configuration (a loaded hardware is updated).
        /// </summary>
        public void UpdateConfigurationFromDiffGram(ConfigurationDataSet diffGram, bool replaceHardware, bool privacyProtectionLicensingChanged, VideoOS.Common.Integration.Command.IResponseSink responseSink, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            if (diffGram == null)
                throw new ArgumentNullException(nameof(diffGram));

            var changedHardware = new System.Collections.Generic.HashSet<Guid>();
            foreach (ConfigurationDataSet.HardwareRow row in diffGram.Hardware)
            {
                if (row.RowState == System.Data.DataRowState.Deleted)
                {
                    DriverManager.UnregisterHardware(new Guid((string)row["IDHardware", System.Data.DataRowVersion.Original]));
                    continue;
                }
                changedHardware.Add(new Guid(row.IDHardware));
            }
            foreach (ConfigurationDataSet.DevicesRow row in diffGram.Devices)
            {
                if (row.RowState != System.Data.DataRowState.Deleted && !string.IsNullOrEmpty(row.IDHardware))
                    changedHardware.Add(new Guid(row.IDHardware));
            }

            foreach (Guid hardwareId in changedHardware)
            {
                HardwareConfiguration hardwareConfiguration = Recorder.ConfigurationDatasetHolder.GetHardwareConfiguration(hardwareId);
                if (hardwareConfiguration == null)
                {
                    continue;
                }
                try
                {
                    DriverManager.LoadDriver(hardwareConfiguration);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to update the driver of a hardware. Hardware id: {HardwareId} Exception: {Exception}", hardwareId, ex);
                }
            }
        }
    }
}
