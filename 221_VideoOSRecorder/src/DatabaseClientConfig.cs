/*
 * Reads the database client section in a fixed order: the 'address' element's text, then the
 * 'port' element parsed as an unsigned 16-bit number, then the 'authentication' element, which is
 * passed on to an owned DatabaseAuthenticationConfig. The first missing or invalid element raises
 * RecorderConfigurationInvalidException, so Address can already be set when a later check fails.
 * The Authentication property returns that same owned instance, so its values are only meaningful
 * after Initialize has run.
 */
using System;
using System.Xml.XPath;

namespace VideoOS.Recorder
{
    class DatabaseClientConfig : IDatabaseClientConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="databaseClientNode"/> is <see langword="null"/>.</exception>
        /// <exception cref="RecorderConfigurationInvalidException">Thrown when configuration is invalid.</exception>
        public void Initialize(IXPathNavigable databaseClientNode)
        {
            if (databaseClientNode == null)
            {
                throw new ArgumentNullException(nameof(databaseClientNode));
            }

            XPathNavigator n = databaseClientNode.CreateNavigator();

            //address
            XPathNavigator addressNode = n.SelectSingleNode("address");
            if (addressNode == null)
            {
                throw new RecorderConfigurationInvalidException("The address node is missing for the database client configuration.");
            }
            Address = addressNode.Value;

            //port
            XPathNavigator portNode = n.SelectSingleNode("port");
            if (portNode == null)
            {
                throw new RecorderConfigurationInvalidException("A port node is missing for the database client configuration.");
            }

            // ushort.TryParse limits the port to 0–65535: "1234" parses, while "70000", "-1" or an
            // empty element fails and raises the configuration error.
            if (ushort.TryParse(portNode.Value, out var port) == false)
            {
                throw new RecorderConfigurationInvalidException("Invalid port value in the database client configuration.");
            }
            Port = port;

            //authentication
            XPathNavigator authenticationNode = n.SelectSingleNode("authentication");
            if (authenticationNode == null)
            {
                throw new RecorderConfigurationInvalidException("An authentication node is missing for the database client configuration.");
            }

            // Errors found inside the authentication section come straight from
            // DatabaseAuthenticationConfig.Initialize and are not wrapped here.
            _authentication.Initialize(authenticationNode);
        }
        #endregion

        #region Implementation of IDatabaseClientConfig
        public string Address
        {
            get; private set;
        }
        public ushort Port
        {
            get; set;
        }
        public IDatabaseAuthenticationConfig Authentication
        {
            get { return _authentication; }
        }
        #endregion

        #region Private variables
        private DatabaseAuthenticationConfig _authentication = new DatabaseAuthenticationConfig();
        #endregion
    }
}
