/*
 * Stores a service id in the recorder section of an existing recorderconfig.xml and writes the
 * file only when the element is missing or holds a different id, so repeated calls with the same
 * id leave the file untouched.
 */
namespace VideoOS.Failover.Service
{
    using System;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// code for modifying the recorderconfig.xml
    /// </summary>
    internal static class RecorderConfigFile
    {
        /// <summary>
        /// Writes the service id into 'recorder/serviceid' of the existing recorderconfig.xml.
        /// </summary>
        /// <param name="configFilePath">recorderconfig.xml path</param>
        /// <param name="serviceId">The serviceid to put in recorderconfig.xml</param>
        public static void WriteServiceId(string configFilePath, Guid serviceId)
        {
            if (File.Exists(configFilePath) == false)
            {
                throw new FileNotFoundException();
            }

            XmlDocument xmlFile = new XmlDocument();
            xmlFile.Load(configFilePath);
            // The absolute XPath expects root recorderconfig with a direct recorder child.
            XmlNode recorderElement = xmlFile.DocumentElement.SelectSingleNode("/recorderconfig/recorder");
            XmlNode serviceidNode = recorderElement.SelectSingleNode("serviceid");
            if (serviceidNode == null)
            {
                serviceidNode = xmlFile.CreateElement("serviceid");
                recorderElement.AppendChild(serviceidNode);
                // Guid.ToString uses the hyphenated D format, which Guid.TryParse below reads
                // back.
                serviceidNode.InnerText = serviceId.ToString();
                xmlFile.Save(configFilePath);
            }
            else
            {
                if (!Guid.TryParse(serviceidNode.InnerText, out Guid serviceIdInFile))
                {
                    // Unparseable text counts as Guid.Empty, which differs from any non-empty
                    // serviceId and so gets overwritten.
                    serviceIdInFile = Guid.Empty;
                }

                if (serviceIdInFile != serviceId)
                {
                    serviceidNode.InnerText = serviceId.ToString();
                    xmlFile.Save(configFilePath);
                }
            }
        }
    }
}
