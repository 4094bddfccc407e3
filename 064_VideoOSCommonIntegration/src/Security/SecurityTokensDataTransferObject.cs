using System;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Security
{
    /// <summary>
    /// Transfer Object containing information about an set of SecurityTokens (Used along with serializing)
    /// </summary>
    [Serializable]
    public class SecurityTokensDataTransferObject
    {
        System.Version _version;
        SecurityToken[] _securityTokens;

        /// <summary>
        /// Creates a SecurityTokensDataTransferObject instance.
        /// </summary>
        public SecurityTokensDataTransferObject(SecurityToken[] securityTokens)
        {
            _version = new Version(1, 0, 0, 0);
            // The array is held as given, not copied; null is accepted.
            _securityTokens = securityTokens;
        }

        /// <summary>
        /// Get an array of SecurityTokens
        /// </summary>
        public SecurityToken[] SecurityTokens
        {
            get
            {
                return _securityTokens;
            }
        }

        /// <summary>
        /// Get the version of the encapsiulated data.
        /// </summary>
        public Version Version
        {
            get
            {
                return _version;
            }
        }
    }
}
