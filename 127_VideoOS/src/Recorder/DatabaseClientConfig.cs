/*
 * Reads the database client section: an address string, a port, and a nested authentication
 * section handed to a DatabaseAuthenticationConfig. The three parts are read in that order. A
 * required element that is missing or invalid stops reading with a configuration exception, and
 * the parts already read stay assigned. Authentication returns the one instance created with this
 * object, so a reference taken before Initialize sees the values it loads.
 */
using System;
using System.Xml.XPath;

using VideoOS.Platform.Data;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'databaseclient' node type.
    /// </summary>
    internal sealed class DatabaseClientConfig : IDatabaseClientConfig
    {
        /// <inheritdoc />
        public string Address { get; private set; }

        /// <inheritdoc />
        public ushort Port { get; set; }

        /// <inheritdoc />
        public IDatabaseAuthenticationConfig Authentication
        {
            get { return _authentication; }
        }

        /// <see cref="IDatabaseClientConfig.Initialize"/>
        public void Initialize(IXPathNavigable databaseClientNode)
        {
            if (databaseClientNode == null)
                throw new ArgumentNullException(nameof(databaseClientNode));

            XPathNavigator clientNode = databaseClientNode.CreateNavigator();
            XPathNavigator addressNode = clientNode.SelectSingleNode("address");
            if (addressNode == null)
                throw new RecorderConfigurationInvalidException("The address node is missing for the database client configuration.");
            // XPathNavigator.Value on an element is the concatenated text of all its descendants,
            // taken as is without trimming.
            Address = addressNode.Value;

            XPathNavigator portNode = clientNode.SelectSingleNode("port");
            if (portNode == null)
                throw new RecorderConfigurationInvalidException("A port node is missing for the database client configuration.");
            // Parsing as ushort limits the port to 0–65535; for example, '70000' or '-1' fails and
            // throws.
            if (!ushort.TryParse(portNode.Value, out ushort port))
                throw new RecorderConfigurationInvalidException("Invalid port value in the database client configuration.");
            Port = port;

            XPathNavigator authenticationNode = clientNode.SelectSingleNode("authentication");
            if (authenticationNode == null)
                throw new RecorderConfigurationInvalidException("An authentication node is missing for the database client configuration.");

            _authentication.Initialize(authenticationNode);
        }

        private DatabaseAuthenticationConfig _authentication = new DatabaseAuthenticationConfig();
    }
}
