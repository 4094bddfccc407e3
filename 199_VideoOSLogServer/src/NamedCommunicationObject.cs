using System.ServiceModel;

namespace VideoOS.LogServer
{
    /// <summary>
    /// Holds a service with a name.
    /// </summary>
    internal struct NamedCommunicationObject
    {
        /// <summary>
        /// A communication object, only ServiceHost and WcfEventsWebSocketsManager are supported.
        /// </summary>
        public ICommunicationObject Service;

        /// <summary>
        /// Name of the service in the communication object.
        /// </summary>
        public string ServiceName;

        /// <summary>
        /// Should <see cref="Service"/> be started in this application?
        /// </summary>
        public bool ShouldBeStarted;
    }
}
