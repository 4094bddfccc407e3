/*
 * Reads the server name and ports for VMO communication from a required XML element. ServerName is
 * always read and is required. Port and HttpsPort are read and required only if OverwritePort has
 * not been called first, so the order of the two calls decides which port wins.
 */
using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.Server
{
    internal sealed class VmoCommunicationConfig : IVmoCommunicationConfig
    {
        /// <summary>
        /// OverwritePort sets this and nothing clears it, so every later Initialize keeps the
        /// overriding port and also skips HttpsPort.
        /// </summary>
        private bool portOverwritten;

        public string ServerName { get; private set; }
       
        public Int32 Port { get; private set; }
       
        public Int32 HttpsPort { get;  private set; }

        public VmoCommunicationConfig()
        {
            ServerName = "localhost";
            Port = 80;
            HttpsPort = 443;
        }

        public void OverwritePort(int port)
        {
            Port = port;
            portOverwritten = true;
        }
        
        public void Initialize(XmlElement VMOCommunicationNode)
        {
            if (VMOCommunicationNode == null)
            {
                throw new ServerConfigInvalidException("VMO communication configuration missing.");
            }
            XmlNode serverNameXMLNode = VMOCommunicationNode["ServerName"];
            if (serverNameXMLNode != null)
            {
                ServerName = serverNameXMLNode.InnerText;
            }
            else
            {
                throw new ServerConfigInvalidException("VMO communication server name missing.");
            }

            // Example: OverwritePort(8080) followed by Initialize leaves Port at 8080 and
            // HttpsPort at its 443 default, whatever the XML holds. Calling Initialize first and
            // OverwritePort afterwards lets the override replace the XML port.
            if (!portOverwritten)
            {
                XmlNode portXNLNode = VMOCommunicationNode["Port"];
                if (portXNLNode == null)
                {
                    throw new ServerConfigInvalidException("VMO communication port missing.");
                }

                Port = Convert.ToInt32(portXNLNode.InnerText, CultureInfo.InvariantCulture);

                XmlNode httpsPortXNLNode = VMOCommunicationNode["HttpsPort"];
                if (httpsPortXNLNode == null)
                {
                    throw new ServerConfigInvalidException("VMO communication https port missing.");
                }
                HttpsPort = Convert.ToInt32(httpsPortXNLNode.InnerText, CultureInfo.InvariantCulture);
            }
        }

    }
}
