using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Parent site address
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Fires when the value of the address has changed
        /// </summary>
        internal event EventHandler ChangedEvent;

        /// <summary>
        /// Called when the object was changed
        /// </summary>
        internal virtual void OnChanged()
        {
            // Copying the handler first avoids a race where the last subscriber detaches between
            // the null check and the call.
            EventHandler handler = ChangedEvent;
            if (handler != null)
                handler(this, new EventArgs());
        }

        #region constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.VmoClient.Address"/> class.
        /// </summary>
        /// <param name="serverUrl">Server URL.</param>
        /// <param name="type">Type.</param>
        public Address(Uri serverUrl, AddressType type)
        {
            // Neither argument is validated. A null URL makes AddressCollection.ToServerAddress
            // throw later.
            _serverUrl = serverUrl;
            _addressType = type;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or sets the server URL.
        /// </summary>
        /// <value>The server URL.</value>
        public Uri ServerUrl { get { return _serverUrl; } set { _serverUrl = value; OnChanged();} }

        /// <summary>
        /// Gets or sets the type of the address.
        /// </summary>
        /// <value>The type of the address.</value>
        public AddressType AddressType { get { return _addressType; } set { _addressType = value;  OnChanged();} }
        #endregion

        private Uri _serverUrl;
        private AddressType _addressType;
    }
}
