/*
 * Serializes a whole backup description to XML and back. The layout is a root element with
 * ComputerName and BackupTime attributes, then an optional RegisteredServices element holding one
 * entry per service, then one ComponentSettings element per component. Writing passes each service
 * and component to its own static writer on the shared XmlWriter. Reading walks the root with a
 * forward-only XmlReader and hands the outer XML string of each child to the matching static
 * reader, so the child order the writer produces is the order the reader expects. WriteToFile and
 * ReadFromFile wrap this pair with a UTF-16 file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Represents the configuration for the corporate backup.
    /// It contains settings for all installed components on the corporate server and the list of registered services.
    /// </summary>
    public class BackupConfigSettings
    {
        private const string BackupConfigSettingsXmlRootName = "CorporateBackupSettings";
        /// <summary>
        /// The pattern gives fourteen digits with no separators or zone marker. The same constant
        /// is used to write and to parse, so changing it changes both, and files written with the
        /// old pattern can no longer be read.
        /// </summary>
        private const string BackupTimeFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// Name of the computer that created the config settings.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// Time the backup configuration was created.
        /// </summary>
        public DateTime BackupTime { get; set; }

        /// <summary>
        /// Gets the registered services. Can be null.
        /// </summary>
        public IList<RegisteredService> RegisteredServices { get; private set; }

        /// <summary>
        /// Gets the component settings.
        /// </summary>
        public IDictionary<string, BackupConfigComponentSettings> ComponentSettings { get; private set; }

        public BackupConfigSettings(string computerName, IList<RegisteredService> registeredServices, IDictionary<string, BackupConfigComponentSettings> componentSettings)
        {
            ComputerName = computerName;
            RegisteredServices = registeredServices;
            // Starts as the moment of construction in UTC. ReadBackupConfigSettingsFromXml
            // overwrites it with the parsed value after construction.
            BackupTime = DateTime.UtcNow;
            // A null dictionary is replaced by an empty one, so ComponentSettings is never null.
            // RegisteredServices keeps null if null is passed.
            if (componentSettings != null)
            {
                ComponentSettings = componentSettings;
            }
            else
            {
                ComponentSettings = new Dictionary<string, BackupConfigComponentSettings>();
            }
        }

        /// <summary>
        /// Write the backup config settings as xml to an XmlWriter
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="backupSettings">The backup config settings.</param>
        public static void WriteCorporateBackupSettingsAsXml(XmlWriter xmlWriter, BackupConfigSettings backupSettings)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }
            if (backupSettings == null)
            {
                throw new ArgumentNullException("backupSettings");
            }

            xmlWriter.WriteStartElement(BackupConfigSettingsXmlRootName);
            xmlWriter.WriteAttributeString("ComputerName", backupSettings.ComputerName);
            // Formatted with the invariant culture so the digits do not depend on the machine's
            // regional settings.
            xmlWriter.WriteAttributeString("BackupTime", backupSettings.BackupTime.ToString(BackupTimeFormat, CultureInfo.InvariantCulture));

            // If the list is null, the RegisteredServices element is left out and the reader gives
            // back null. An empty list writes an empty element and reads back as an empty list.
            if (backupSettings.RegisteredServices != null)
            {
                xmlWriter.WriteStartElement("RegisteredServices");
                foreach (RegisteredService service in backupSettings.RegisteredServices)
                {
                    RegisteredService.WriteRegisteredServiceAsXml(xmlWriter, service);
                }
                xmlWriter.WriteEndElement();
            }

            // Only the values are written. On reading, the dictionary is rebuilt keyed by each
            // entry's ComponentName, whatever keys the original dictionary used.
            foreach (BackupConfigComponentSettings componentSettings in backupSettings.ComponentSettings.Values)
            {
                BackupConfigComponentSettings.WriteComponentSettingsAsXml(xmlWriter, componentSettings);
            }

            xmlWriter.WriteEndElement();//;Root
        }

        /// <summary>
        /// Read backup config settings from xml string.
        /// </summary>
        /// <param name="xml">XML text that represents a <see cref="BackupConfigSettings"/></param>
        /// <returns>A <see cref="BackupConfigSettings"/></returns>
        public static BackupConfigSettings ReadBackupConfigSettingsFromXml(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            string computerName = null;
            // Stays DateTime.MinValue if the BackupTime attribute is absent.
            var backupTime = DateTime.MinValue;
            IList<RegisteredService> registeredServices = null;
            IDictionary<string, BackupConfigComponentSettings> componentSettings = new Dictionary<string, BackupConfigComponentSettings>();

            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);

            using (var stringReader = new StringReader(xml))
            {
                var readerSettings = new XmlReaderSettings()
                {
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true,
                    XmlResolver = null, // XML External Entity injection
                    ValidationType = ValidationType.Schema,
                };
                using (var xmlReader = XmlReader.Create(stringReader, readerSettings))
                {
                    xmlReader.MoveToContent();
                    // Any other root element returns null, not an exception.
                    if (!string.Equals(xmlReader.Name, BackupConfigSettingsXmlRootName, StringComparison.Ordinal))
                    {
                        return null;
                    }
                    //Read attributes 
                    xmlReader.MoveToFirstAttribute();
                    do
                    {
                        switch (xmlReader.Name)
                        {
                            case "ComputerName":
                                computerName = xmlReader.Value;
                                break;
                            case "BackupTime":
                                // Accepts only text in exactly the BackupTimeFormat pattern; any
                                // other text makes XmlConvert throw FormatException.
                                backupTime = XmlConvert.ToDateTime(xmlReader.Value, BackupTimeFormat);
                                break;
                            default: throw new NotSupportedException("Invalid attribute to the 'CorporateBackupSettings' element: '" + xmlReader.Name + "'.");
                        }
                    }
                    while (xmlReader.MoveToNextAttribute());

                    xmlReader.MoveToElement();
                    // Moves to the root's first child. If the root has no children, neither branch
                    // below matches and the result keeps its empty defaults.
                    if (xmlReader.Read())
                    {
                        if (string.Equals(xmlReader.Name, "RegisteredServices", StringComparison.Ordinal))
                        {
                            registeredServices = new List<RegisteredService>();
                            // Steps into the list. Each ReadOuterXml below returns one service's
                            // markup and leaves the reader on the next sibling, so the loop ends
                            // at the first node that is not a service.
                            xmlReader.Read();
                            while (string.Equals(xmlReader.Name, "RegisteredService", StringComparison.Ordinal))
                            {
                                var registeredService = RegisteredService.ReadRegisteredServiceFromXml(xmlReader.ReadOuterXml());
                                registeredServices.Add(registeredService);
                            }
                            // After a non-empty list, the reader sits on the RegisteredServices
                            // end tag and must step past it. After an empty RegisteredServices
                            // element, the earlier Read has already landed on the next sibling,
                            // and reading again would skip the first ComponentSettings.
                            if (!string.Equals(xmlReader.Name, "ComponentSettings", StringComparison.Ordinal))
                            {
                                xmlReader.Read();
                            }
                        }
                        while (string.Equals(xmlReader.Name, "ComponentSettings", StringComparison.Ordinal))
                        {
                            var setting = BackupConfigComponentSettings.ReadComponentSettingsFromXml(xmlReader.ReadOuterXml());
                            // Dictionary.Add throws ArgumentException when two components share a
                            // name, so a duplicate makes the whole read fail instead of
                            // overwriting an entry.
                            componentSettings.Add(setting.ComponentName, setting);
                        }
                    }
                }
            }
            // The initializer runs after the constructor, so it replaces the constructor's UtcNow
            // timestamp with the time read from the XML.
            return new BackupConfigSettings(computerName, registeredServices, componentSettings) { BackupTime = backupTime };
        }

        /// <summary>
        /// Write a <see cref="BackupConfigSettings"/> to a file (Unicode).
        /// </summary>
        /// <param name="backupConfigSettings">The backup config settings to write to file.</param>
        /// <param name="fileName">Name of the file to write.</param>
        public static void WriteToFile(BackupConfigSettings backupConfigSettings, string fileName)
        {
            // Keeps the XML declaration and indents child elements. Encoding.Unicode writes
            // UTF-16, which ReadFromFile assumes when it loads the text.
            var writerSettings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = false,
                Encoding = Encoding.Unicode,
                Indent = true
            };
            using (var writer = XmlWriter.Create(fileName, writerSettings))
            {
                WriteCorporateBackupSettingsAsXml(writer, backupConfigSettings);
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Creates a <see cref="BackupConfigSettings"/> from a file (Unicode).
        /// </summary>
        /// <param name="fileName">Name of the file to read.</param>
        /// <returns>A config settings built from the specified file.</returns>
        public static BackupConfigSettings ReadFromFile(string fileName)
        {
            // Reads the whole file into one string, decoding it as UTF-16 to match WriteToFile,
            // and then parses it.
            return ReadBackupConfigSettingsFromXml(File.ReadAllText(fileName, Encoding.Unicode));
        }
    }
}
