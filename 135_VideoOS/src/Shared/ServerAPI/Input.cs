using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// An input signal is one of the types of events supported by a MeltaLio system.
    /// </summary>
    public sealed class Input : Device
    {
        /// <summary>
        /// Kept alongside the base class copy so the input-specific security descriptor stays
        /// reachable.
        /// </summary>
        private IInputInfo _inputInfo;

        /// <summary>
        /// Returns the access details.
        /// </summary>
        public InputSecurity InputAccess => new InputSecurity(ServerConfig, _inputInfo.InputSecurity);

        /// <summary>
        /// The same descriptor goes to the Device base and to the local field, so both views always
        /// describe one input.
        /// </summary>
        internal Input(IServerConfiguration serverConfiguration, IInputInfo inputInfo) : 
            base(serverConfiguration, inputInfo)
        {
            _inputInfo = inputInfo;
        }

        /// <summary>
        /// Factory method for creating any device instance.
        /// </summary>
        public static Input Create(IServerConfiguration serverConfiguration, IInputInfo inputInfo)
        {
            // Always a plain Input; unlike the media devices, inputs have no offline variant.
            return new Input(serverConfiguration, inputInfo);
        }
    }
}
