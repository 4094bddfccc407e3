/*
 * Static store for the ids of legacy maps already migrated, persisted as a small XML document
 * through ApplicationSettings.FileManager. Init loads the ids from the saved XML and then raises
 * InitializedEvent. Assigning ImportedAlreadyMaps replaces the whole list and saves it at once.
 * GenerateSettings writes a legacymapmigration root holding a migrated element with one map child
 * per id, stored in an id attribute. ExtractOptionList reads that same shape back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using VideoOS.RemoteClient.Application;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow
{
    public class MigrateLegacyMapSettings
    {
        public static event EventHandler? InitializedEvent;

        public static void Init()
        {
            LoadSettings();

            if (InitializedEvent != null)
            {
                // Raised with a null sender and null args, so handlers get no data and must read
                // ImportedAlreadyMaps themselves.
                InitializedEvent(null, null);
            }
        }

        /// <summary>
        /// Only assignment saves. Adding to the list returned by the getter changes memory only,
        /// until SaveSettings is called.
        /// </summary>
        public static List<string> ImportedAlreadyMaps
        {
            get { return _importedAlreadyMaps; }
            set
            {
                _importedAlreadyMaps = value;
                SaveSettings();
            }
        }
        private static List<string> _importedAlreadyMaps = new List<string>();

        public static List<string> SettingsMigratedList
        {
            // Reads the settings file on every access rather than returning the in-memory list,
            // and yields an empty list when nothing is saved.
            get => ExtractOptionList("/legacymapmigration/migrated", new List<string>());
        }

        private static List<string> ExtractOptionList(string xpath, List<string> fallbackValue)
        {
            // With no saved settings the fallback is returned as is.
            XmlDocument? xmlSettings = ApplicationSettings.FileManager.LoadMigrateLegacyMapSettings();
            if (xmlSettings == null)
            {
                return fallbackValue;
            }

            try
            {
                System.Xml.XmlNode? node = xmlSettings.SelectSingleNode(xpath);
                if (node != null)
                {
                    List<string> list = new List<string>();
                    foreach (XmlNode n in node.ChildNodes)
                    {
                        // Child nodes without attributes, such as text or comments, and elements
                        // without an id attribute are skipped.
                        if (n.Attributes != null)
                        {
                            XmlAttribute? att = n.Attributes["id"];
                            if (att != null)
                            {
                                list.Add(att.Value);
                            }
                        }
                    }
                    return list;
                }
            }
            catch (System.Xml.XPath.XPathException)
            {
            }
            // Reached when the node is missing or the XPath is invalid. A found node with no
            // children returns an empty list, not the fallback.
            return fallbackValue;
        }

#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Built from the in-memory list, so it can differ from the file if the list was changed in
        /// place without saving.
        /// </summary>
        public static XmlDocument ExportMigrateLegacyMapSettings()
#pragma warning restore IDE1006 // Naming Styles
        {
            XmlDocument doc;
            doc = GenerateSettings();
            return doc;
        }

        protected static void LoadSettings()
        {
            _importedAlreadyMaps = SettingsMigratedList;
        }

        public static void SaveSettings()
        {
            // Any exception while generating or writing is caught and not rethrown.
            try
            {
                XmlDocument xDoc = GenerateSettings();

                ApplicationSettings.FileManager.SaveMigrateLegacyMapSettings(xDoc);
            }
            catch (Exception)
            {
            }
        }

        protected static XmlDocument GenerateSettings()
        {
            XmlDocument doc = new XmlDocument();

            using (var stream = new MemoryStream())
            {
                // Writes UTF-8 XML into a memory stream and loads it back into the XmlDocument.
                // Flushing and rewinding to position 0 must come before Load, or there is nothing
                // to read.
                var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                xmlWriter.WriteStartDocument(true);

                xmlWriter.WriteStartElement("legacymapmigration");

                //MapsAlreadyImported
                xmlWriter.WriteStartElement("migrated");
                // Ids are written in list order, and duplicates are written as they are.
                foreach (string s in _importedAlreadyMaps)
                {
                    xmlWriter.WriteStartElement("map");
                    xmlWriter.WriteAttributeString("id", s);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                stream.Position = 0;


                doc.Load(stream);
                xmlWriter.Close();
            }

            return doc;
        }
    }
}
