using System;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The connection changed event args.
    /// </summary>
    internal sealed class ConnectionChangedEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets the unique identifier of the recording server service.
        /// </summary>
        /// <value>The service id.</value>
        public Guid ServiceId { get; private set; }

        /// <summary>
        /// Gets the Recorder URI.
        /// </summary>
        /// <value>The recorder URI.</value>
        public string Uri { get; private set; }

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        /// <value>The connection state.</value>
        public ConnectionState ConnectionState { get; private set; }

        /// <summary>
        /// Gets the exception message.
        /// </summary>
        /// <value>The exception message.</value>
        public string ExceptionMessage { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <param name="connectionState">State of the connection.</param>
        public ConnectionChangedEventArgs(Guid serviceId, ConnectionState connectionState)
            : this(serviceId, connectionState, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="serviceId">The unique identifier of the recording server service.</param>
        /// <param name="connectionState">State of the connection.</param>
        /// <param name="exceptionMessage">Exception message.</param>
        public ConnectionChangedEventArgs(Guid serviceId, ConnectionState connectionState, string exceptionMessage)
        {
            // Built from a service id, so Uri stays null. Readers must check which identifier the
            // event carries.
            ServiceId = serviceId;
            ConnectionState = connectionState;
            ExceptionMessage = exceptionMessage;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="connectionState">State of the connection.</param>
        public ConnectionChangedEventArgs(string uri, ConnectionState connectionState)
            : this(uri, connectionState, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="connectionState">State of the connection.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        public ConnectionChangedEventArgs(string uri, ConnectionState connectionState, string exceptionMessage)
        {
            // Built from a URI, so ServiceId stays Guid.Empty.
            Uri = uri;
            ConnectionState = connectionState;
            ExceptionMessage = exceptionMessage;
        }

        #endregion
    }
}
