using System;
using System.Net.Sockets;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Recorder.DriverEvent
{
    /// <summary>
    /// Holds one alert server per address family the OS supports; an unsupported family leaves its
    /// server and its AlertService property null.
    /// </summary>
    internal sealed class DriverServices : IDriverServices
    {
        private readonly AlertServer alertserver4;
        private readonly AlertServer alertserver6;

        public DriverServices(IEventParserFactory eventParserFactory, IEventDataLookupProcessor eventDataProcessor)
        {
            if (Socket.OSSupportsIPv4)
                alertserver4 = new AlertServer(eventParserFactory, eventDataProcessor);

            if (Socket.OSSupportsIPv6)
                alertserver6 = new AlertServer(eventParserFactory, eventDataProcessor);
        }

        public void Start()
        {
            // The OS support check comes first, so a null server is never dereferenced.
            if (Socket.OSSupportsIPv4 && alertserver4.Enabled)
                alertserver4.Start();

            if (Socket.OSSupportsIPv6 && alertserver6.Enabled)
                alertserver6.Start();
        }

        public void Stop()
        {
            if (Socket.OSSupportsIPv4 && alertserver4.Enabled)
                alertserver4.Stop();

            if (Socket.OSSupportsIPv6 && alertserver6.Enabled)
                alertserver6.Stop();
        }

        public IAlertService AlertService4
        {
            get { return alertserver4; }
        }
        public IAlertService AlertService6
        {
            get { return alertserver6; }
        }

        /// <summary>
        /// Exception thrown whenever a DriverServices object could not be initialised due to a port that was already bound to an AlertServer.
        /// </summary>
        /// <remarks>
        /// The reason for this is that the port is configurable and if multiple IPv4 or IPV6 instances is started with the same port,
        /// they will compete with each other, causing unreliable event handling the the drivers.
        /// </remarks>
        [Serializable]
        public class PortAlreadyInUseException : Exception
        {
            /// <summary>
            /// The port in question (i.e. the port that an AlertServer has already assigned).
            /// </summary>
            public int Port { get; set; }
            public PortAlreadyInUseException(int port)
                : base(string.Format(CultureInfo.InvariantCulture, Properties.Resources.StatusDriverServicesPortFail, port))
            {
                this.Port = port;
            }
            public PortAlreadyInUseException() { }
            public PortAlreadyInUseException(string message) : base(message) { }
            public PortAlreadyInUseException(string message, Exception inner) : base(message, inner) { }
            protected PortAlreadyInUseException(
              SerializationInfo info,
              StreamingContext context) : base(info, context) 
            {
                this.Port = info.GetInt32("PortAlreadyInUseException.Port");
            }

            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                // The key must match the one read in the serialization constructor, or
                // deserialization throws.
                info.AddValue("PortAlreadyInUseException.Port", this.Port);
                base.GetObjectData(info, context);
            }
        }
    }
}
