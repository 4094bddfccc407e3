/*
 * Holds the driver event listener port, which is 0 from construction until Initialize reads the
 * 'Port' child element through the shared XML extension helpers.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class DriverEventListenerConfig : IDriverEventListenerConfig
    {
        #region Implementations of IDriverEventListenerConfig

        public int Port
        {
            get; set;
        }
        #endregion Implementations of IDriverEventListenerConfig

        public DriverEventListenerConfig()
        {
            Port = 0;
        }

        #region Implementations of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="driverEventListenerNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement driverEventListenerNode)
        {
            if (driverEventListenerNode == null)
            {
                throw new ArgumentNullException(nameof(driverEventListenerNode));
            }
            // XML names are case-sensitive, so the element must be written 'Port' with a capital
            // P. How a missing or non-numeric value is handled rests with
            // ReadChildElementValueAsInt32.
            Port = driverEventListenerNode.ReadChildElementValueAsInt32("Port");
        }
        #endregion Implementations of IConfigSection
    }
}
