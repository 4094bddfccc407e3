/*
 * Applies a DeviceUpdateSettingsCommand to a running device, and never writes a response.
 * MultiDriverSettings takes precedence: it is converted to driver settings using the device's
 * definition. Otherwise the plain DriverSettings are sent as given. If the device is unknown, not
 * started, or the command carries neither form, nothing is done.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal sealed class DeviceUpdateSettingsCommandHandler : ICommandHandler
    {
        private Recorder recorder;

        public DeviceUpdateSettingsCommandHandler(Recorder recorder)
        {
            this.recorder = recorder;
        }

        #region ICommandHandler Members

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DeviceUpdateSettingsCommand cmd = command as DeviceUpdateSettingsCommand;

            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }
            // An unknown device id ends the command silently.
            Device dev = recorder.Engine.DriverManager.GetDeviceInstance(cmd.DeviceId);
            if (dev == null)
            {
                return;
            }

            // Checked first, so if both forms were ever set, the plain DriverSettings would be
            // ignored.
            if (cmd.MultiDriverSettings != null)
            {
                // The definition is loaded before the lock is taken; only this branch needs it, to
                // map the multi-driver settings onto the device's capabilities.
                MainDefinition md = MainDefinition.LoadXml(dev.Hardware.DefinitionAsXml, new string[] { dev.Hardware.SettingsAsXml, dev.SettingsAsXml });
                DeviceDefinition devDef = md.HardwareDefinition.GetDeviceDefinition(dev.DeviceHwid);
                lock (dev)
                {
                    if (dev.IsStarted)
                    {
                        // The conversion runs inside the lock and only when the device is started,
                        // so a stopped device receives nothing.
                        DriverSettings driverSettings = cmd.MultiDriverSettings.ConvertToDriverSettings(devDef);
                        dev.UpdateSettings(driverSettings.SaveAsXml());
                    }
                }
            }
            else if (cmd.DriverSettings != null)
            {
                // Plain settings need no definition and go straight to the device, under the same
                // lock and started check.
                lock (dev)
                {
                    if (dev.IsStarted)
                    {
                        dev.UpdateSettings(cmd.DriverSettings.SaveAsXml());
                    }
                }
            }
        }

        #endregion
    }
}
