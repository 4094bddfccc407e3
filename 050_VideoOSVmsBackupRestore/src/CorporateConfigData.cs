/*
 * Converts a computer name and a database version string to a two-element XML string and back. The
 * writer emits ComputerName before DBVersion. The reader relies on that order rather than on the
 * element names, so the two methods must change together.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace VideoOS.Vms.BackupRestore
{
    public class CorporateConfigData
    {
        private const string CorporateConfigDataXmlRootName = "CorporateConfigData";

        public string DBVersion { get; set; }
        public string ComputerName { get; set; }

        public CorporateConfigData(string dbVersion, string computerName)
        {
            DBVersion = dbVersion;
            ComputerName = computerName;
        }

        /// <summary>
        /// write the CorporateConfigData class as an xml string
        /// </summary>
        /// <param name="configData"></param>
        /// <returns></returns>
        public static string WriteCorporateConfigDataAsXml(CorporateConfigData configData)
        {
            if (configData == null)
            {
                throw new ArgumentNullException("configData");
            }

            var writerSettings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = false,
                Encoding = Encoding.Unicode
            };
            var sb = new StringBuilder();
            // Output goes to the in-memory StringBuilder. The writer is flushed and closed before
            // sb.ToString(), so no text is left in its buffer.
            using (var xmlWriter = XmlWriter.Create(sb))
            {
                xmlWriter.WriteStartElement(CorporateConfigDataXmlRootName);
                xmlWriter.WriteStartElement("ComputerName");
                xmlWriter.WriteString(configData.ComputerName);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("DBVersion");
                xmlWriter.WriteString(configData.DBVersion);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
                xmlWriter.Close();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Read corporate config data from xml string.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns>CorporateConfigData</returns>
        public static CorporateConfigData ReadCorporateConfigDataFromXml(string xml)
        {
            CorporateConfigData configData = null;
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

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
                    // A different root name returns null rather than throwing.
                    if (!string.Equals(xmlReader.Name, CorporateConfigDataXmlRootName, StringComparison.Ordinal))
                    {
                        return null;
                    }
                    // Moves from the root to its first child, which is taken to be ComputerName
                    // without checking its name.
                    xmlReader.Read();
                    configData = new CorporateConfigData(null, null);
                    // ReadInnerXml returns the element's content as markup and advances past its
                    // end tag to the next sibling, so the second call reads DBVersion. Escaped
                    // characters stay escaped: a name written from A&B comes back as A&amp;B.
                    configData.ComputerName = xmlReader.ReadInnerXml();
                    configData.DBVersion = xmlReader.ReadInnerXml();
                }
            }
            return configData;
        }
    }
}
