using System;
using System.IO;
using System.Xml;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Configuration of a backup component. This is used to verify that the correct component is passed config during restore when multiple components of the same type are handled. 
    /// </summary>
    public class BackupConfigComponentSettings
    {
        /// <summary>
        /// Reading returns null when the root element name differs from this one.
        /// </summary>
        private const string ComponentSettingsXmlRootName = "ComponentSettings";

        /// <summary>
        /// Backup component name
        /// </summary>
        public string ComponentName { get; set; }

        /// <summary>
        /// Component specific settings
        /// </summary>
        public string ConfigData { get; set; }

        /// <summary>
        /// Constructor for BackupConfigComponentSettings
        /// </summary>
        /// <param name="componentName">Backup component name.</param>
        /// <param name="configData">Component specific settings.</param>
        public BackupConfigComponentSettings(string componentName, string configData)
        {
            ComponentName = componentName;
            ConfigData = configData;
        }

        /// <summary>
        /// Writes the BackupConfigComponentSettings as Xml using the provided XmlWriter.
        /// </summary>
        /// <param name="xmlWriter">Object used to write Xml.</param>
        public static void WriteComponentSettingsAsXml(XmlWriter xmlWriter, BackupConfigComponentSettings componentSettings)
        {
            if(xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }
            if(componentSettings == null)
            {
                throw new ArgumentNullException("componentSettings");
            }

            xmlWriter.WriteStartElement(ComponentSettingsXmlRootName);

            xmlWriter.WriteAttributeString("ComponentName", componentSettings.ComponentName);

            xmlWriter.WriteStartElement("ConfigData");
            // ConfigData is written as escaped element text, so any string content survives the
            // round trip.
            xmlWriter.WriteString(componentSettings.ConfigData);
            xmlWriter.WriteEndElement(); // ConfigData

            xmlWriter.WriteEndElement(); // ComponentSettings
        }

        /// <summary>
        /// Read Xml with serialized BackupConfigComponentSettings created from WriteComponentSettingsAsXml and create a new BackupConfigComponentSettings object.
        /// </summary>
        /// <param name="xml">The xml with serialized BackupConfigComponentSettings.</param>
        /// <returns>BackupConfigComponentSettings read from string param.</returns>
        /// <exception cref="ArgumentNullException">Occurs when param is null.</exception>
        /// <exception cref="NotSupportedException">Occurs when unknown content is in the xml.</exception>
        public static BackupConfigComponentSettings ReadComponentSettingsFromXml(string xml)
        {
            if(xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // Fields missing from the xml stay null in the result.
            BackupConfigComponentSettings settings = new BackupConfigComponentSettings(null, null);

            using(var sr = new StringReader(xml))
            {
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.IgnoreComments = true;
                xrs.IgnoreProcessingInstructions = true;
                xrs.IgnoreWhitespace = true;
                // With no resolver, external entities and DTD references are not fetched.
                xrs.XmlResolver = null; // Do not resolve any references to external entities
                xrs.ValidationType = System.Xml.ValidationType.Schema;

                using(XmlReader xmlReader = XmlReader.Create(sr, xrs))
                {
                    xmlReader.MoveToContent();

                    if(!xmlReader.Name.Equals(ComponentSettingsXmlRootName, StringComparison.Ordinal))
                    {
                        // A wrong root returns null rather than throwing; BackupConfigSettings
                        // then reads ComponentName from that null and throws a
                        // NullReferenceException.
                        return null;
                    }

                    // This assumes the element has at least one attribute; with none, the loop
                    // still checks the element's own name and throws NotSupportedException.
                    xmlReader.MoveToFirstAttribute();
                    do
                    {
                        switch(xmlReader.Name)
                        {
                            case "ComponentName":
                                settings.ComponentName = xmlReader.Value;
                                break;
                            default:
                                // Unknown attributes are rejected so that xml from another format
                                // is not silently accepted.
                                throw new NotSupportedException("Invalid attribute to the 'ComponentSettings' element: '" + xmlReader.Name + "'.");
                        }
                    }
                    while(xmlReader.MoveToNextAttribute());
                    xmlReader.MoveToElement();

                    if(xmlReader.Read())
                    {
                        if(xmlReader.Name.Equals("ConfigData", StringComparison.Ordinal))
                        {
                            // A missing ConfigData child leaves ConfigData null instead of
                            // failing.
                            settings.ConfigData = xmlReader.ReadString();
                        }
                    }
                }
            }
            return settings;
        }
    }
}
