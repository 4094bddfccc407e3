using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Configuration that relates to the machine hosting the Management Server that has the configuration repository. This is used to verify that configuration is restored on the same machine as it was backed up.
    /// </summary>
    public class BackupConfigSettings
    {
        private const string BackupConfigSettingsXmlRootName = "CorporateBackupSettings";
        /// <summary>
        /// Times are kept to the second, so a round trip drops sub-second precision.
        /// </summary>
        private const string BackupTimeFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// Machine Name that backup was taken on.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// Time when the backup was taken.
        /// </summary>
        public DateTime BackupTime { get; set; }

        /// <summary>
        /// List of all registered services on the machine that backup was taken on. This is used to verify that all services are replaced when restoring from one machine to another one.
        /// </summary>
        public IList<RegisteredService> RegisteredServices { get; private set; }

        /// <summary>
        /// List of settings for the backup components.
        /// </summary>
        public IDictionary<string, BackupConfigComponentSettings> ComponentSettings { get; private set; }

        /// <summary>
        /// Constructor for BackupConfigSettings.
        /// </summary>
        /// <param name="computerName">Machine name that backup is to be taken on.</param>
        /// <param name="registeredServices">List of all registered services on the machine that backup is to be taken on.</param>
        /// <param name="componentSettings">List settings for the backup components.</param>
        public BackupConfigSettings(string computerName, IList<RegisteredService> registeredServices, IDictionary<string, BackupConfigComponentSettings> componentSettings)
        {
            ComputerName = computerName;
            RegisteredServices = registeredServices;
            // The timestamp is taken in UTC when the object is built; reading from xml overwrites
            // it afterwards.
            BackupTime = DateTime.UtcNow;

            if(componentSettings != null)
            {
                ComponentSettings = componentSettings;
            }
            else
            {
                // A null dictionary becomes an empty one, so ComponentSettings is never null.
                ComponentSettings = new Dictionary<string, BackupConfigComponentSettings>();
            }
        }

        /// <summary>
        /// Writes the BackupConfigSettings as Xml using the provided XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">Object used to write Xml.</param>
        public static void WriteCorporateBackupSettingsAsXml(XmlWriter xmlWriter, BackupConfigSettings backupSettings)
        {
            if(xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }
            if(backupSettings == null)
            {
                throw new ArgumentNullException("backupSettings");
            }

            xmlWriter.WriteStartElement(BackupConfigSettingsXmlRootName);

            xmlWriter.WriteAttributeString("ComputerName", backupSettings.ComputerName);
            // The invariant culture keeps the digits and format the same on every machine.
            xmlWriter.WriteAttributeString("BackupTime", backupSettings.BackupTime.ToString(BackupTimeFormat, CultureInfo.InvariantCulture));

            // The RegisteredServices element is left out entirely when the list is null, and the
            // reader then keeps the list null.
            if(backupSettings.RegisteredServices != null)
            {
                xmlWriter.WriteStartElement("RegisteredServices");

                foreach(RegisteredService registeredService in backupSettings.RegisteredServices)
                {
                    RegisteredService.WriteRegisteredServiceAsXml(xmlWriter, registeredService);
                }

                xmlWriter.WriteEndElement(); // RegisteredServices
            }

            foreach(BackupConfigComponentSettings componentSettings in backupSettings.ComponentSettings.Values)
            {
                BackupConfigComponentSettings.WriteComponentSettingsAsXml(xmlWriter, componentSettings);
            }

            xmlWriter.WriteEndElement(); // CorporateBackupSettings
        }

        /// <summary>
        /// Read string with serialized BackupConfigSettings created from WriteCorporateBackupSettingsAsXml and create a new BackupConfigSettings object.
        /// </summary>
        /// <param name="xml">The string with serialized BackupConfigSettings.</param>
        /// <returns>BackupConfigSettings read from string param.</returns>
        /// <exception cref="ArgumentNullException">Occurs when param is null.</exception>
        /// <exception cref="NotSupportedException">Occurs when unknown content is in the string.</exception>
        public static BackupConfigSettings ReadBackupConfigSettingsFromXml(string xml)
        {
            if(xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            string computerName = null;
            DateTime backupTime = DateTime.MinValue;
            IList<RegisteredService> registeredServices = null;
            IDictionary<string, BackupConfigComponentSettings> componentSettings = new Dictionary<string, BackupConfigComponentSettings>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null; // Do not resolve any references to external entities
            // LoadXml rejects malformed xml before the streaming read; the loaded document itself
            // is not used further.
            xmlDoc.LoadXml(xml);

            using(var sr = new StringReader(xml))
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.IgnoreComments = true;
                xrs.IgnoreProcessingInstructions = true;
                xrs.IgnoreWhitespace = true;
                xrs.XmlResolver = null; // Do not resolve any references to external entities
                xrs.ValidationType = System.Xml.ValidationType.Schema;

                using(XmlReader xmlReader = XmlReader.Create(sr, xrs))
                {
                    xmlReader.MoveToContent();

                    if(!xmlReader.Name.Equals(BackupConfigSettingsXmlRootName, StringComparison.Ordinal))
                    {
                        return null;
                    }

                    xmlReader.MoveToFirstAttribute();
                    do
                    {
                        switch(xmlReader.Name)
                        {
                            case "ComputerName":
                                computerName = xmlReader.Value;
                                break;
                            case "BackupTime":
                                // Parsing by the exact format throws FormatException on any other
                                // layout.
                                backupTime = XmlConvert.ToDateTime(xmlReader.Value, BackupTimeFormat);
                                break;
                            default:
                                throw new NotSupportedException("Invalid attribute to the 'CorporateBackupSettings' element: '" + xmlReader.Name + "'.");
                        }
                    }
                    while(xmlReader.MoveToNextAttribute());
                    xmlReader.MoveToElement();

                    if(xmlReader.Read())
                    {
                        if(xmlReader.Name.Equals("RegisteredServices", StringComparison.Ordinal))
                        {
                            registeredServices = new List<RegisteredService>();
                            xmlReader.Read();
                            // ReadOuterXml moves the reader past each element, so this loop ends
                            // at the first node that is not a RegisteredService.
                            while(xmlReader.Name.Equals("RegisteredService", StringComparison.Ordinal))
                            {
                                RegisteredService registeredService = RegisteredService.ReadRegisteredServiceFromXml(xmlReader.ReadOuterXml());
                                registeredServices.Add(registeredService);
                            }
                            // An empty RegisteredServices element ends up directly on
                            // ComponentSettings, and in that case there is no end tag to skip.
                            if(!xmlReader.Name.Equals("ComponentSettings", StringComparison.Ordinal))
                            {
                                xmlReader.Read(); // RegisteredServices end element
                            }
                        }
                        while(xmlReader.Name.Equals("ComponentSettings", StringComparison.Ordinal))
                        {
                            BackupConfigComponentSettings settings = BackupConfigComponentSettings.ReadComponentSettingsFromXml(xmlReader.ReadOuterXml());
                            // Dictionary.Add throws on a duplicate ComponentName, so component
                            // names must be unique in the file.
                            componentSettings.Add(settings.ComponentName, settings);
                        }
                    }
                }
            }

            // The constructor stamps the current time, so the parsed BackupTime must be set
            // afterwards.
            return new BackupConfigSettings(computerName, registeredServices, componentSettings)
            {
                BackupTime = backupTime
            };
        }

        /// <summary>
        /// Write serialized BackupConfigSettings to file.
        /// </summary>
        /// <param name="backupConfigSettings">BackupConfigSettings object to serialize.</param>
        /// <param name="fileName">Name and path of the file to create.</param>
        public static void WriteToFile(BackupConfigSettings backupConfigSettings, string fileName)
        {
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = false;
            // The file is written as UTF-16, and ReadFromFile has to read it with the same
            // Encoding.Unicode.
            xmlWriterSettings.Encoding = Encoding.Unicode;
            xmlWriterSettings.Indent = true; // Add newlines

            using(XmlWriter xmlWriter = XmlWriter.Create(fileName, xmlWriterSettings))
            {
                BackupConfigSettings.WriteCorporateBackupSettingsAsXml(xmlWriter, backupConfigSettings);
                xmlWriter.Flush();
                xmlWriter.Close();
            }
        }

        /// <summary>
        /// Read serialized BackupConfigSettings from file.
        /// </summary>
        /// <param name="fileName">Name and path of the file to read.</param>
        /// <returns>The BackupConfigSettings object that is in the file.</returns>
        public static BackupConfigSettings ReadFromFile(string fileName)
        {
            // The encoding must match WriteToFile, which writes UTF-16.
            var xmlString = File.ReadAllText(fileName, Encoding.Unicode);
            return BackupConfigSettings.ReadBackupConfigSettingsFromXml(xmlString);
        }
    }
}
