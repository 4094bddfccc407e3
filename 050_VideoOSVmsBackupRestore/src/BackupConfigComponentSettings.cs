/*
 * Holds one component's name and its configuration text, and converts them to and from a small XML
 * element. The name goes in a ComponentName attribute and the text goes in a ConfigData child
 * element. The writer appends to the caller's XmlWriter, so the element can sit inside a larger
 * document. The reader parses a standalone string, such as the one ReadOuterXml returns for that
 * element.
 */
using System;
using System.IO;
using System.Xml;

namespace VideoOS.Vms.BackupRestore
{
    public class BackupConfigComponentSettings
    {
        private const string ComponentSettingsXmlRootName = "ComponentSettings";

        /// <summary>
        /// Name of the component
        /// </summary>
        public string ComponentName { get; set; }

        /// <summary>
        /// Config data
        /// </summary>
        public string ConfigData { get; set; }

        public BackupConfigComponentSettings(string componentName, string configData)
        {
            ComponentName = componentName;
            ConfigData = configData;
        }

        /// <summary>
        /// Write the component settings class as xml to an XmlWriter
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="componentSettings"></param>
        public static void WriteComponentSettingsAsXml(XmlWriter xmlWriter, BackupConfigComponentSettings componentSettings)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }
            if (componentSettings == null)
            {
                throw new ArgumentNullException("componentSettings");
            }

            // The element and attribute names written here must match the strings the reader
            // compares ordinally, so renaming one side alone breaks reading.
            xmlWriter.WriteStartElement(ComponentSettingsXmlRootName);
            xmlWriter.WriteAttributeString("ComponentName", componentSettings.ComponentName);
            xmlWriter.WriteStartElement("ConfigData");
            // WriteString escapes markup characters, so ConfigData can hold arbitrary text,
            // including nested XML; ReadString returns it unescaped.
            xmlWriter.WriteString(componentSettings.ConfigData);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }


        /// <summary>
        /// Read component settings from xml string.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns>BackupConfigComponentSettings</returns>
        public static BackupConfigComponentSettings ReadComponentSettingsFromXml(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // Both properties start as null, so if the ConfigData child is missing, ConfigData
            // stays null in the result.
            BackupConfigComponentSettings componentSettings = new BackupConfigComponentSettings(null, null);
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
                    // A different root element returns null rather than throwing, so callers must
                    // check the result.
                    if (!string.Equals(xmlReader.Name, ComponentSettingsXmlRootName, StringComparison.Ordinal))
                    {
                        return null;
                    }
                    //Read attributes 
                    xmlReader.MoveToFirstAttribute();
                    do
                    {
                        // Only ComponentName is accepted; any other attribute name stops the read
                        // with NotSupportedException.
                        switch (xmlReader.Name)
                        {
                            case "ComponentName": componentSettings.ComponentName = xmlReader.Value; break;
                            default: throw new NotSupportedException("Invalid attribute to the 'ComponentSettings' element: '" + xmlReader.Name + "'.");
                        }
                    } while (xmlReader.MoveToNextAttribute());

                    // Goes back from the attribute list to the element so that Read moves to the
                    // first child. That child becomes ConfigData only if it is the first node
                    // after the start tag.
                    xmlReader.MoveToElement();
                    if (xmlReader.Read())
                    {
                        if (string.Equals(xmlReader.Name, "ConfigData", StringComparison.Ordinal))
                        {
                            componentSettings.ConfigData = xmlReader.ReadString();
                        }
                    }
                }
            }
            return componentSettings;
        }
    }
}
