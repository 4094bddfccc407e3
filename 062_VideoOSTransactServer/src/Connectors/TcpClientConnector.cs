using System;
using System.Collections.Generic;
using System.Reflection;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.Resources;
using Strings = VideoOS.Transact.Server.Resources.Strings;

namespace VideoOS.Transact.Server.Connectors
{
    /// <summary>
    /// Provides methods for configuring ConnectorDefinitions
    /// </summary>
    internal class TcpClientConnector : ConnectorDefinition
    {
        private readonly ILog _log;
        /// <summary>
        /// This fixed id identifies the connector type. Changing it would make existing
        /// configurations refer to a different connector.
        /// </summary>
        private static readonly Guid ConnectorId = new Guid("A20D8523-547B-4BB3-B5AA-7899C62C68F6");

        public const string HostPropertyKey = "HOST";
        /// <summary>
        /// An empty default means no host is filled in until the user enters one.
        /// </summary>
        public static readonly string HostDefaultValue = string.Empty;

        public const string PortPropertyKey = "PORT";
        public const int PortDefaultValue = 8080;

        /// <summary>
        /// Default constructor for the Connector class
        /// </summary>
        /// <param name="log">The log used.</param>
        public TcpClientConnector(ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }
            _log = log;
        }

        /// <summary>
        /// The global id for the connector
        /// </summary>
        public override Guid Id
        {
            get { return ConnectorId; }
        }

        /// <summary>
        /// The preferred connector name
        /// </summary>
        public override string Name
        {
            get { return "TCP Client Connector"; }
        }

        /// <summary>
        /// The localized display name of the connector
        /// </summary>
        public override string DisplayName
        {
            get { return Strings.TcpClientConnector_DisplayName; }
        }

        /// <summary>
        /// The version text for the connector
        /// </summary>
        public override string VersionText
        {
            get { return "12.3.9225.1"; }
        }

        /// <summary>
        /// The manufacturer name for the connector
        /// </summary>
        public override string Manufacturer
        {
            get { return OemResources.Manufacturer; }
        }

        #region Connector methods
        /// <summary>
        /// Initializes the connector.
        /// </summary>
        public override void Init()
        {
            _log.Debug(GetType().FullName + "." + MethodBase.GetCurrentMethod().Name, "Init completed.");
        }

        /// <summary>
        /// Disposes any allocated resources.
        /// </summary>
        public override void Close()
        {
            _log.Debug(GetType().FullName + "." + MethodBase.GetCurrentMethod().Name, "Close completed.");
        }
        #endregion

        #region Connector configuration methods

        /// <summary>
        /// Gets the definition of the properties required to connect to the external source
        /// </summary>
        /// <returns>The property definitions</returns>
        public override IEnumerable<ConnectorPropertyDefinition> GetPropertyDefinitions()
        {
            yield return new ConnectorStringPropertyDefinition(HostPropertyKey, Strings.TcpClientConnector_HostNamePropertyText,
                HostDefaultValue, Strings.TcpClientConnector_HostNamePropertyTooltip);

            yield return new ConnectorIntegerPropertyDefinition(PortPropertyKey, Strings.TcpClientConnector_PortNumberPropertyText,
                PortDefaultValue, Strings.TcpClientConnector_PortNumberPropertyTooltip) { MinValue=0, MaxValue=65535};
        }

        /// <summary>
        /// Creates an instance of the connector to be used
        /// </summary>
        public override ConnectorInstance CreateConnectorInstance()
        {
            // Each call returns a new instance that shares this definition's log. The instance
            // keeps its own connection state.
            return new TcpClientConnectorInstance(_log);
        }

        #endregion
    }
}
