/*
 * Turns a connector's option properties into serial-port settings, parsing each text value and
 * using a default where the option is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using VideoOS.Platform.Transact.Connector.Property;

namespace VideoOS.Transact.Server.Connectors
{
    internal partial class SerialPortConnectorInstance
    {
        /// <summary>
        /// Reads the port settings from the option properties; an option that is not given takes
        /// the connector's default.
        /// </summary>
        private static ConnectionParameters ExtractParameters(IEnumerable<ConnectorProperty> properties)
        {
            // Only option properties count. ToDictionary throws on two options with the same key,
            // and a null properties sequence throws here.
            var options = properties.OfType<ConnectorOptionProperty>().ToDictionary(p => p.Key, p => p.Value);
            // A key that is present always wins, even with a null value, and that null then
            // reaches the parsers instead of the default.
            string Option(string key, string defaultValue) => options.TryGetValue(key, out var value) ? value : defaultValue;

            return new ConnectionParameters
            {
                PortName = Option(SerialPortConnector.PortNamePropertyKey, null),
                BaudRate = int.Parse(Option(SerialPortConnector.BaudRatePropertyKey, SerialPortConnector.BaudRate9600Key), CultureInfo.InvariantCulture),
                Parity = (Parity)Enum.Parse(typeof(Parity), Option(SerialPortConnector.ParityPropertyKey, SerialPortConnector.ParityNoneKey)),
                DataBits = int.Parse(Option(SerialPortConnector.DataBitsPropertyKey, SerialPortConnector.DataBitsEightKey), CultureInfo.InvariantCulture),
                StopBits = (StopBits)Enum.Parse(typeof(StopBits), Option(SerialPortConnector.StopBitsPropertyKey, SerialPortConnector.StopBitsOneKey)),
                Handshake = (Handshake)Enum.Parse(typeof(Handshake), Option(SerialPortConnector.HandshakePropertyKey, SerialPortConnector.HandshakeNoneKey)),
            };
        }
    }
}
