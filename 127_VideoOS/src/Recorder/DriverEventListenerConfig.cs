/*
 * Holds the driver event listener port, which is 0 from construction until Initialize reads the
 * 'Port' child element as an integer.
 */
using System;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'driverEventListener' node type.
    /// </summary>
    internal sealed class DriverEventListenerConfig : IDriverEventListenerConfig
    {
        /// <inheritdoc />
        public int Port { get; set; }

        /// <inheritdoc />
        public DriverEventListenerConfig()
        {
            Port = 0;
        }

        /// <inheritdoc />
        public void Initialize(XmlElement driverEventListenerNode)
        {
            if (driverEventListenerNode == null)
                throw new ArgumentNullException(nameof(driverEventListenerNode));

            // Port has a public setter, so other code can still replace the value read here.
            Port = driverEventListenerNode.ReadChildElementValueAsInt32("Port");
        }
    }
}
