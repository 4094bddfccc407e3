/*
 * Exposes an output's Activate permission from its security info; Output.OutputAccess builds a new
 * instance with its ServerConfig on every read.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// OutputSecurity class
    /// </summary>
    public sealed class OutputSecurity : ConfigurationItem
    {
        IOutputSecurityInfo _outputSecurityInfo;

        /// <summary>
        /// Read from the info on each call.
        /// </summary>
        public bool Activate => _outputSecurityInfo.Activate;

        internal OutputSecurity(IServerConfiguration serverConfiguration, IOutputSecurityInfo outputSecurityInfo) : 
            base(serverConfiguration)
        {
            _outputSecurityInfo = outputSecurityInfo;
        }
    }
}
