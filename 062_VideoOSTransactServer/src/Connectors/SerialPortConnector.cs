/*
 * Describes a serial port connector to the host: a fixed identity, display texts, the settings a
 * user can choose, and a factory for instances that do the reading. GetPropertyDefinitions queries
 * the machine's serial ports each time it is enumerated. With at least one port it yields six
 * option properties. Each one comes from a Create...Property method that pairs a key, a localized
 * heading and tooltip, and a default key with the list from the matching Create...Options method.
 * With no ports it yields a single placeholder under the port key instead. The public key
 * constants are the stored values of those options.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Resources;

namespace VideoOS.Transact.Server.Connectors
{
    internal class SerialPortConnector : ConnectorDefinition
    {
        /// <summary>
        /// Used both as the placeholder option's key and as its default, so a port setting saved
        /// while no ports exist holds this value instead of a port name.
        /// </summary>
        public const string NoSerialPortsKey = "NoSerialPorts";
        /// <summary>
        /// Property keys that identify each setting in the definitions yielded below; the port key
        /// is shared by the real port list and the no-ports placeholder.
        /// </summary>
        public const string PortNamePropertyKey = "PORT_NAME";
        public const string BaudRatePropertyKey = "BAUD_RATE";
        public const string ParityPropertyKey = "PARITY";
        public const string DataBitsPropertyKey = "DATA_BITS";
        public const string StopBitsPropertyKey = "STOP_BITS";
        public const string HandshakePropertyKey = "HANDSHAKE";

        /// <summary>
        /// Baud rate keys are the decimal rates themselves and double as the option display text.
        /// </summary>
        public const string BaudRate1200Key = "1200";
        public const string BaudRate2400Key = "2400";
        public const string BaudRate4800Key = "4800";
        public const string BaudRate9600Key = "9600";
        public const string BaudRate19200Key = "19200";
        public const string BaudRate38400Key = "38400";
        public const string BaudRate57600Key = "57600";
        public const string BaudRate115200Key = "115200";

        /// <summary>
        /// Parity keys spell the names of the System.IO.Ports.Parity members; only their display
        /// texts are localized.
        /// </summary>
        public const string ParityEvenKey = "Even";
        public const string ParityMarkKey = "Mark";
        public const string ParityNoneKey = "None";
        public const string ParityOddKey = "Odd";
        public const string ParitySpaceKey = "Space";

        /// <summary>
        /// Data bit keys are the bit counts, shown to the user as the same digits.
        /// </summary>
        public const string DataBitsFiveKey = "5";
        public const string DataBitsSixKey = "6";
        public const string DataBitsSevenKey = "7";
        public const string DataBitsEightKey = "8";

        /// <summary>
        /// Stop bit keys spell System.IO.Ports.StopBits member names, while the display text is a
        /// number.
        /// </summary>
        public const string StopBitsOneKey = "One";
        public const string StopBitsOnePointFiveKey = "OnePointFive";
        public const string StopBitsTwoKey = "Two";

        /// <summary>
        /// Handshake keys spell System.IO.Ports.Handshake member names; "None" repeats the parity
        /// value but lives under a different property key, so the two do not clash.
        /// </summary>
        public const string HandshakeNoneKey = "None";
        public const string HandshakeRequestToSendKey = "RequestToSend";
        public const string HandshakeRequestToSendXOnXOffKey = "RequestToSendXOnXOff";
        public const string HandshakeXOnXOffKey = "XOnXOff";

        /// <summary>
        /// Returned by Id for every definition object, so the connector reports the same identity
        /// on every run.
        /// </summary>
        private static readonly Guid ConnectorId = new Guid("72A98A59-337A-4CE1-9CA2-32F531E778E4");
        private readonly ILog _log;

        /// <summary>
        /// The log is required here because every instance created later receives this same log.
        /// </summary>
        public SerialPortConnector(ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            _log = log;
        }

        public override Guid Id
        {
            get { return ConnectorId; }
        }

        public override string Name
        {
            get { return "Serial Port Connector"; }
        }

        public override string DisplayName
        {
            get { return Strings.SerialPortConnector_DisplayName; }
        }

        public override string VersionText
        {
            get { return "12.3.9225.1"; }
        }
        public override string Manufacturer
        {
            get { return OemResources.Manufacturer; }
        }
        /// <summary>
        /// Init and Close only log; the definition opens no port and keeps nothing but the log.
        /// </summary>
        public override void Init()
        {
            // The log source is the type's full name joined to the current method name, so it ends
            // in ".Init".
            _log.Debug(GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Init completed.");
        }

        public override void Close()
        {
            _log.Debug(GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Close completed.");
        }

        /// <summary>
        /// Iterator method: nothing, not even the port query, runs until the caller enumerates, and
        /// each enumeration queries the ports again.
        /// </summary>
        public override IEnumerable<ConnectorPropertyDefinition> GetPropertyDefinitions()
        {
            // The yield order fixes the order of the settings: port, baud rate, parity, data bits,
            // stop bits, handshake.
            if (AvailableSerialPorts())
            {
                yield return CreateSerialPortNameProperty();
                yield return CreateBaudRateProperty();
                yield return CreateParityProperty();
                yield return CreateDataBitsProperty();
                yield return CreateStopBitsProperty();
                yield return CreateHandshakeProperty();
            }
            else
            {
                // The placeholder reuses the port key and heading, so the port field still appears
                // but offers only the no-ports option.
                yield return CreateNoSerialPortsProperty();
            }
        }

        private static bool AvailableSerialPorts()
        {
            // True when the operating system reports at least one port name.
            string[] allPosts = SerialPort.GetPortNames();
            return allPosts.Any();
        }

        private static ConnectorOptionsPropertyDefinition CreateNoSerialPortsProperty()
        {
            var noSerialPortOption = new ConnectorPropertyValueOption(NoSerialPortsKey, Strings.SerialPortConnector_NoAvailableSerialPorts);
            return new ConnectorOptionsPropertyDefinition(PortNamePropertyKey, Strings.SerialPortConnector_SerialPortOptionHeading, NoSerialPortsKey, Strings.SerialPortConnector_SerialPortOptionToolTip, new[] { noSerialPortOption });
        }

        private static ConnectorOptionsPropertyDefinition CreateSerialPortNameProperty()
        {
            // Each port name is both option key and display text, in the order GetPortNames
            // returns them; if COM3 and then COM1 come back, COM3 becomes the default. The ports
            // are queried again here, so FirstOrDefault gives a null default if this second list
            // is empty.
            List<ConnectorPropertyValueOption> serialPortOptions = SerialPort.GetPortNames().Select(port => new ConnectorPropertyValueOption(port, port)).ToList();
            string defaultPortName = serialPortOptions.FirstOrDefault()?.Key;
            return new ConnectorOptionsPropertyDefinition(PortNamePropertyKey, Strings.SerialPortConnector_SerialPortOptionHeading, defaultPortName, Strings.SerialPortConnector_SerialPortOptionToolTip, serialPortOptions);
        }

        private static ConnectorOptionsPropertyDefinition CreateBaudRateProperty()
        {
            // Defaults to 9600 baud, one of the eight offered rates from 1200 to 115200.
            return new ConnectorOptionsPropertyDefinition(BaudRatePropertyKey, Strings.SerialPortConnector_BaudRateOptionHeading, BaudRate9600Key, Strings.SerialPortConnector_BaudRateOptionToolTip, CreateBaudRateOptions());
        }

        private static IList<ConnectorPropertyValueOption> CreateBaudRateOptions()
        {
            return new List<ConnectorPropertyValueOption>
            {
                new ConnectorPropertyValueOption(BaudRate1200Key, BaudRate1200Key),
                new ConnectorPropertyValueOption(BaudRate2400Key, BaudRate2400Key),
                new ConnectorPropertyValueOption(BaudRate4800Key, BaudRate4800Key),
                new ConnectorPropertyValueOption(BaudRate9600Key, BaudRate9600Key),
                new ConnectorPropertyValueOption(BaudRate19200Key, BaudRate19200Key),
                new ConnectorPropertyValueOption(BaudRate38400Key, BaudRate38400Key),
                new ConnectorPropertyValueOption(BaudRate57600Key, BaudRate57600Key),
                new ConnectorPropertyValueOption(BaudRate115200Key, BaudRate115200Key),
            };
        }

        private static ConnectorOptionsPropertyDefinition CreateParityProperty()
        {
            // Defaults to no parity.
            return new ConnectorOptionsPropertyDefinition(ParityPropertyKey, Strings.SerialPortConnector_ParityOptionHeading, ParityNoneKey, Strings.SerialPortConnector_ParityOptionToolTip, CreateParityOptions());
        }

        private static IList<ConnectorPropertyValueOption> CreateParityOptions()
        {
            return new List<ConnectorPropertyValueOption>
            {
                new ConnectorPropertyValueOption(ParityNoneKey, Strings.SerialPortConnector_ParityOptionNone),
                new ConnectorPropertyValueOption(ParityEvenKey, Strings.SerialPortConnector_ParityOptionEven),
                new ConnectorPropertyValueOption(ParityOddKey, Strings.SerialPortConnector_ParityOptionOdd),
                new ConnectorPropertyValueOption(ParityMarkKey, Strings.SerialPortConnector_ParityOptionMark),
                new ConnectorPropertyValueOption(ParitySpaceKey, Strings.SerialPortConnector_ParityOptionSpace),
            };
        }

        private static ConnectorOptionsPropertyDefinition CreateDataBitsProperty()
        {
            // Defaults to 8 data bits; the options run from 8 down to 5.
            return new ConnectorOptionsPropertyDefinition(DataBitsPropertyKey, Strings.SerialPortConnector_DataBitsOptionHeading, DataBitsEightKey, Strings.SerialPortConnector_DataBitsOptionToolTip, CreateDataBitsOptions());
        }

        private static IList<ConnectorPropertyValueOption> CreateDataBitsOptions()
        {
            return new List<ConnectorPropertyValueOption>
            {
                new ConnectorPropertyValueOption(DataBitsEightKey, "8"),
                new ConnectorPropertyValueOption(DataBitsSevenKey, "7"),
                new ConnectorPropertyValueOption(DataBitsSixKey, "6"),
                new ConnectorPropertyValueOption(DataBitsFiveKey, "5"),
            };
        }

        private static ConnectorOptionsPropertyDefinition CreateStopBitsProperty()
        {
            return new ConnectorOptionsPropertyDefinition(StopBitsPropertyKey, Strings.SerialPortConnector_StopBitsOptionHeading, StopBitsOneKey, Strings.SerialPortConnector_StopBitsOptionToolTip, CreateStopBitsOptions());
        }

        private static IList<ConnectorPropertyValueOption> CreateStopBitsOptions()
        {
            return new List<ConnectorPropertyValueOption>
            {
                new ConnectorPropertyValueOption(StopBitsOneKey, "1"),
                new ConnectorPropertyValueOption(StopBitsOnePointFiveKey, 1.5.ToString(CultureInfo.CurrentCulture)),
                new ConnectorPropertyValueOption(StopBitsTwoKey, "2"),
            };
        }

        private static ConnectorOptionsPropertyDefinition CreateHandshakeProperty()
        {
            // Defaults to no handshake; choosing either RTS option also makes the instance raise
            // DTR when it builds the port.
            return new ConnectorOptionsPropertyDefinition(HandshakePropertyKey, Strings.SerialPortConnector_HandshakeBitsOptionHeading, HandshakeNoneKey, Strings.SerialPortConnector_HandshakeBitsOptionToolTip, CreateHandshakeOptions());
        }

        private static IList<ConnectorPropertyValueOption> CreateHandshakeOptions()
        {
            return new List<ConnectorPropertyValueOption>
            {
                new ConnectorPropertyValueOption(HandshakeNoneKey, Strings.SerialPortConnector_HandshakeOptionNone),
                new ConnectorPropertyValueOption(HandshakeRequestToSendKey, Strings.SerialPortConnector_HandshakeOptionRts),
                new ConnectorPropertyValueOption(HandshakeXOnXOffKey, Strings.SerialPortConnector_HandshakeOptionXonXoff),
                new ConnectorPropertyValueOption(HandshakeRequestToSendXOnXOffKey, Strings.SerialPortConnector_HandshakeOptionRtsAndXonXoff),
            };
        }

        /// <summary>
        /// Each call returns a new, separate instance that shares only the log; its Init must
        /// supply the receiver and settings before it starts reading.
        /// </summary>
        public override ConnectorInstance CreateConnectorInstance()
        {
            return new SerialPortConnectorInstance(_log);
        }
    }
}
