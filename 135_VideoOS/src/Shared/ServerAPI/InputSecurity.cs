/*
 * Exposes an input's read permission from its security info; Input.InputAccess builds a fresh
 * instance on every read.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// InputSecurity class
    /// </summary>
    public sealed class InputSecurity : ConfigurationItem
    {
        IInputSecurityInfo _inputSecurityInfo;

        /// <summary>
        /// Reads ReadInput from the info on each call; nothing is cached.
        /// </summary>
        public bool InputAccess => _inputSecurityInfo.ReadInput;

        internal InputSecurity(IServerConfiguration serverConfiguration, IInputSecurityInfo inputSecurityInfo) :
            base(serverConfiguration)
        {
            _inputSecurityInfo = inputSecurityInfo;
        }
    }
}
