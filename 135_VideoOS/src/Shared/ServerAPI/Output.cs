using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// An Output can be used to trigger a setting in an external system like light or a siren.
    /// </summary>
    public sealed class Output : Device
    {
        /// <summary>
        /// Kept alongside the base class copy so the output-specific security descriptor stays
        /// reachable.
        /// </summary>
        private IOutputInfo _outputInfo;

        /// <summary>
        /// Returns the access details.
        /// </summary>
        public OutputSecurity OutputAccess => new OutputSecurity(ServerConfig, _outputInfo.OutputSecurity);

        /// <summary>
        /// The same descriptor goes to the Device base and to the local field, so both views always
        /// describe one output.
        /// </summary>
        internal Output(IServerConfiguration serverConfiguration, IOutputInfo outputInfo) :
            base(serverConfiguration, outputInfo)
        {
            _outputInfo = outputInfo;
        }

        /// <summary>
        /// Factory method for creating any device instance.
        /// </summary>
        public static Output Create(IServerConfiguration serverConfiguration, IOutputInfo outputInfo)
        {
            // Always a plain Output; outputs have no offline variant.
            return new Output(serverConfiguration, outputInfo);
        }
    }
}
