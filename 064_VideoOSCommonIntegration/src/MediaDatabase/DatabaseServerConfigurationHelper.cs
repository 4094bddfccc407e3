using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Common.Integration.MediaDatabase.PrivateConfigXmlExtensions;

namespace VideoOS.Common.Integration.MediaDatabase
{
    /// <summary>
    /// This helper provides some useful methods for setting up a standalone Media Database whose configuration is
    /// XML-serialized in to a file. This is usually <see href="{PROGRAMDATA}\VideoOS\config\DatabaseServer.xml" />.
    /// </summary>
    public static class DatabaseServerConfigurationHelper
    {
        /// <summary>
        /// Initializes the logging directory of the Media Database.
        /// </summary>
        /// <param name="databaseServerElement">The Media Database configuration'S "DatabaseServer" root element-
        /// <remarks>
        /// In order to modify the source configuration, this argument must not be read-only.
        /// </remarks>
        /// </param>
        /// <param name="logDirectory">The log directory to store the Media Database's logs in.</param>
        public static void InitializeServerLogging(XmlElement databaseServerElement, string logDirectory)
        {
            // Both elements must already exist; a missing one throws
            // InvalidConfigurationXmlException and nothing is created.
            var logging = databaseServerElement.GetChildElement("logging");
            var path = logging.GetChildElement("path");
            path.InnerText = logDirectory;
        }

        /// <summary>
        /// Initializes the server-side tables database location of the Media Database.
        /// </summary>
        /// <param name="databaseServer">The Media Database configuration'S "DatabaseServer" root element-
        /// <remarks>
        /// In order to modify the source configuration, this argument must not be read-only.
        /// </remarks>
        /// </param>
        /// <param name="tablesDbDirectory">The location to store tables database.</param>
        public static void InitializeServerTablesDb(XmlElement databaseServer, string tablesDbDirectory)
        {
            var socketCommunication = databaseServer.GetChildElement("table_database");
            var serverCertificateHash = socketCommunication.GetChildElement("path");
            serverCertificateHash.InnerText = tablesDbDirectory;
        }

        /// <summary>
        /// Initializes the Media Database's socket communication settings.
        /// </summary>
        /// <param name="databaseServerElement">The Media Database configuration'S "DatabaseServer" root element-
        /// <remarks>
        /// In order to modify the source configuration, this argument must not be read-only.
        /// </remarks>
        /// </param>
        /// <param name="serverCertificateHash">The hash of the server's certificate that the Media Database should communicate with.</param>
        public static void InitializeServerSocketCommunication(XmlElement databaseServerElement, string serverCertificateHash)
        {
            var socketCommunication = databaseServerElement.GetChildElement("socket_communication");
            // SelectSingleNode returns null when the element is absent, unlike GetChildElement, so
            // it is optional here.
            var serverCertificateHashElement = socketCommunication.SelectSingleNode("serverCertificateHash");
            if (serverCertificateHashElement != null)
            {
                // An existing element is always overwritten, even with an empty hash.
                serverCertificateHashElement.InnerText = serverCertificateHash;
                return;
            }
            
            // When the element is absent, an empty or null hash adds nothing, leaving the
            // configuration unchanged.
            if (!string.IsNullOrEmpty(serverCertificateHash))
            {
                // The element is created through the owning document so it can be appended to this
                // tree.
                var newElement = socketCommunication.OwnerDocument.CreateElement("serverCertificateHash");
                newElement.InnerText = serverCertificateHash;
                socketCommunication.AppendChild(newElement);
            }
        }

        /// <summary>
        /// Generates an XML buffer for the specified XML element.
        /// </summary>
        /// <param name="rootElement">The XML element to write to a buffer.</param>
        /// <returns>The XML buffer of the XML element.</returns>
        public static byte[] GenerateSubXmlBuffer(XmlElement rootElement)
        {
            if (rootElement == null)
            {
                throw new ArgumentNullException("rootElement");
            }

            using (var stream = new MemoryStream())
            {
                // The writer must be closed before ToArray so buffered output is flushed into the
                // stream.
                using (var xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    // Writes an XML declaration marked standalone ahead of the element.
                    xmlTextWriter.WriteStartDocument(true);
                    rootElement.WriteTo(xmlTextWriter);
                }
                return stream.ToArray();
            }
        }
    }
}
