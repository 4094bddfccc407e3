/*
 * Applies a DeviceUpdateFramerateCommand to a running device. The handler loads the device's
 * definition together with its hardware and device settings. For the device-level frame-rate
 * capability and for each stream's frame-rate capability, it builds a setting either from the
 * desired value, rounded to a supported value, or from the device's stored configuration. It then
 * pushes these settings to the device in one update. No response is ever added to the sink, and
 * the state argument is not used.
 */
using System;


using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class DeviceUpdateFramerateCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Source of the driver manager used to find devices and of the configuration dataset used
        /// for stored defaults.
        /// </summary>
        private Recorder recorder;

        public DeviceUpdateFramerateCommandHandler(Recorder recorder)
        {
            this.recorder = recorder;
        }

        #region ICommandHandler Members

        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// A missing device, a stopped device or a definition with no frame-rate capability all end
        /// silently, with no update and no response.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DeviceUpdateFramerateCommand cmd = command as DeviceUpdateFramerateCommand;

            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }
            // A null result here means the device id is unknown, and the command is dropped.
            Device dev = recorder.Engine.DriverManager.GetDeviceInstance(cmd.DeviceId);
            if (dev == null)
            {
                return;
            }

            // Built before taking the device lock, from the hardware definition with the hardware
            // settings and device settings passed in that order.
            MainDefinition md = MainDefinition.LoadXml(dev.Hardware.DefinitionAsXml, new string[] { dev.Hardware.SettingsAsXml, dev.SettingsAsXml });

            if (cmd.ResetToDefault == false)
            {
                // IsStarted is checked inside the lock, so the device cannot be found running and
                // then updated after another lock holder has changed it.
                lock (dev)
                {
                    if (dev.IsStarted)
                    {
                        DeviceDefinition devDef = md.HardwareDefinition.GetDeviceDefinition(dev.DeviceHwid);
                        DriverSettings driverSettings = new DriverSettings();
                        // The device-level frame-rate capability is optional, and each stream is
                        // checked separately below.
                        CapabilityDefinition fps = devDef.Capabilities.FindByTypeReferenceId(TypeReferenceIds.Fps);
                        if (fps != null)
                        {
                            // The desired rate is rounded with the higher-or-equal method, so the
                            // value sent always comes from what the capability allows.
                            string setting = DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.HigherOrEqual, fps, cmd.DesiredFramerate);
                            driverSettings.CreateOrUpdate(fps.Hwid.Text, fps.Name, setting, TypeReferenceIds.Fps.ToString());
                        }
                        // Every stream that has its own frame-rate capability gets the same
                        // desired rate, rounded against that stream's own capability.
                        foreach (StreamDefinition sd in devDef.Streams)
                        {
                            CapabilityDefinition streamFramerateCapDef = sd.Capabilities.FindByTypeReferenceId(TypeReferenceIds.Fps);
                            if (streamFramerateCapDef != null)
                            {
                                string setting = DefinitionUtility.RoundCapabilityValue(DefinitionUtility.RoundingMethod.HigherOrEqual, streamFramerateCapDef, cmd.DesiredFramerate);
                                driverSettings.CreateOrUpdate(streamFramerateCapDef.Hwid.Text, streamFramerateCapDef.Name, setting, TypeReferenceIds.Fps.ToString());
                            }
                        }
                        // UpdateSettings is called only when at least one frame-rate setting was
                        // produced.
                        if (driverSettings.Count > 0)
                        {
                            dev.UpdateSettings(driverSettings.SaveAsXml());
                        }
                    }
                }
            }
            else
            {   // Reset to default framerate
                // Fetched before taking the lock; its device row holds the stored configuration
                // used as the default.
                DeviceUpdateInfo duf = recorder.ConfigurationDatasetHolder.GetDeviceUpdateInfo(cmd.DeviceId);
                lock (dev)
                {
                    if (dev.IsStarted)
                    {
                        // The stored settings are parsed from the device row and used as the
                        // source of default values.
                        DriverSettings driverSettingsStored = new DriverSettings(duf.DeviceRow.Settings);
                        DeviceDefinition devDef = md.HardwareDefinition.GetDeviceDefinition(dev.DeviceHwid);
                        DriverSettings driverSettings = new DriverSettings();
                        CapabilityDefinition fps = devDef.Capabilities.FindByTypeReferenceId(TypeReferenceIds.Fps);
                        if (fps != null)
                        {
                            // A capability with no stored value is left out instead of being
                            // reset.
                            string setting = driverSettingsStored.Get(fps.Hwid.Text, fps.Name);
                            if (setting != null)
                            {
                                driverSettings.CreateOrUpdate(fps.Hwid.Text, fps.Name, setting, TypeReferenceIds.Fps.ToString());
                            }
                        }
                        foreach (StreamDefinition sd in devDef.Streams)
                        {
                            CapabilityDefinition streamFramerateCapDef = sd.Capabilities.FindByTypeReferenceId(TypeReferenceIds.Fps);
                            if (streamFramerateCapDef != null)
                            {
                                string setting = driverSettingsStored.Get(streamFramerateCapDef.Hwid.Text, streamFramerateCapDef.Name);
                                if (setting != null)
                                {
                                    driverSettings.CreateOrUpdate(streamFramerateCapDef.Hwid.Text, streamFramerateCapDef.Name, setting, TypeReferenceIds.Fps.ToString());
                                }
                            }
                        }
                        // As in the other branch, the device is updated only when some stored
                        // frame-rate value was found.
                        if (driverSettings.Count > 0)
                        {
                            dev.UpdateSettings(driverSettings.SaveAsXml());
                        }
                    }
                }
            }
        }

        #endregion
    }
}
