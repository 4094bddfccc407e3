using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Parent site address (readonly)
    /// </summary>
    public class ReadOnlyAddress
    {
        #region constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.VmoClient.ReadOnlyAddress"/> class.
        /// </summary>
        /// <param name="serverUrl">Server URL.</param>
        /// <param name="type">Type.</param>
        public ReadOnlyAddress(Uri serverUrl, AddressType type)
        {
            // Values are fixed at construction. This type has no change events.
            _serverUrl = serverUrl;
            _addressType = type;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets the server URL.
        /// </summary>
        /// <value>The server URL.</value>
        public Uri ServerUrl { get { return _serverUrl; } }

        /// <summary>
        /// Gets the type of the address.
        /// </summary>
        /// <value>The type of the address.</value>
        public AddressType AddressType { get { return _addressType; } }
        #endregion

        private Uri _serverUrl;
        private AddressType _addressType;
    }
}
