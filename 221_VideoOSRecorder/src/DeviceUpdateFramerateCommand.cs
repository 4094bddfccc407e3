/*
 * Carries a request to change a device's frame rate, either to a desired value or back to its
 * stored default. The fields are set once in the constructor and exposed read-only. The device id
 * also serves as the command's source id.
 */
using System;
using System.Diagnostics;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Immutable after construction. When ResetToDefault is true, the handler ignores
    /// DesiredFramerate.
    /// </summary>
    internal sealed class DeviceUpdateFramerateCommand : CommandBase, ICommandWithSource
    {
        private Guid deviceId;
        private bool resetToDefault;
        private double desiredFramerate;

        public Guid DeviceId
        {
            [DebuggerStepThrough]
            get { return this.deviceId; }
        }

        public bool ResetToDefault
        {
            [DebuggerStepThrough]
            get { return this.resetToDefault; }
        }

        public double DesiredFramerate
        {
            [DebuggerStepThrough]
            get { return this.desiredFramerate; }
        }

        /// <summary>
        /// Takes the values as given, with no validation of the id or the frame rate.
        /// </summary>
        public DeviceUpdateFramerateCommand(Guid deviceId, bool resetToDefault, double desiredFramerate)
        {
            this.deviceId = deviceId;
            this.resetToDefault = resetToDefault;
            this.desiredFramerate = desiredFramerate;
        }

        #region ICommandWithSource Members

        /// <summary>
        /// Explicit implementation, so the source id is reachable only through the interface and
        /// always equals DeviceId.
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get { return this.deviceId; }
        }

        #endregion
    }
}
