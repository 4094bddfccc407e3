using VideoOS.Common.Integration;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the PTZ handler for devices that support PTZ functionality.
    /// </summary>
    internal sealed class PtzHandler : IPtzHandler
    {
        private Device device;
        private IPtzProviderInfo ptzProviderInfo;

        /// <summary>
        /// Uses the process-wide PTZ provider; the internal overload allows another provider to be
        /// injected.
        /// </summary>
        public PtzHandler(Device device) : this(device, RecorderEnvironment.Instance.PtzProvider)
        {
        }

        internal PtzHandler(Device device, IPtzProviderInfo ptzProviderInfo)
        {
            this.device = device;
            this.ptzProviderInfo = ptzProviderInfo;
        }
    }
}
