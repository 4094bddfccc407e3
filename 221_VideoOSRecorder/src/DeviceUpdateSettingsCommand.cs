/*
 * Carries new settings for one device in one of two forms: MultiDriverSettings, which the handler
 * converts against the device definition, or plain DriverSettings. Each constructor fills one form
 * and leaves the other null.
 */
using System;
using System.Diagnostics;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The device id also serves as the interface source id. Nothing in this class stops both
    /// settings forms from being null.
    /// </summary>
    internal sealed class DeviceUpdateSettingsCommand : CommandBase, ICommandWithSource
    {
        private Guid deviceId;
        private MultiDriverSettings multiDriverSettings;
        /// <summary>
        /// Left null by the MultiDriverSettings constructor, and the other field is left null by
        /// this one.
        /// </summary>
        private DriverSettings driverSettings;

        public Guid DeviceId
        {
            [DebuggerStepThrough]
            get { return this.deviceId; }
        }

        public MultiDriverSettings MultiDriverSettings
        {
            [DebuggerStepThrough]
            get { return this.multiDriverSettings; }
        }

        public DriverSettings DriverSettings
        {
            [DebuggerStepThrough]
            get { return this.driverSettings; }
        }

        /// <summary>
        /// Leaves DriverSettings null, so the handler takes the conversion path.
        /// </summary>
        public DeviceUpdateSettingsCommand(Guid deviceId, MultiDriverSettings multiDriverSettings)
        {
            this.deviceId = deviceId;
            this.multiDriverSettings = multiDriverSettings;
        }

        /// <summary>
        /// Leaves MultiDriverSettings null, so the handler passes these settings to the device as
        /// they are.
        /// </summary>
        public DeviceUpdateSettingsCommand(Guid deviceId, DriverSettings driverSettings)
        {
            this.deviceId = deviceId;
            this.driverSettings = driverSettings;
        }

        #region ICommandWithSource Members

        /// <summary>
        /// Explicit implementation that returns the same value as DeviceId.
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get { return this.deviceId; }
        }

        #endregion
    }
}
