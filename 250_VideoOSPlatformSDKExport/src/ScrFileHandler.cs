/*
 * Keeps an XML project file named Project.scp in an export folder. It creates the folder and a
 * skeleton document when they are missing, then records offline sources, per-kind device entries
 * and camera device mappings for exported items. The constructor loads or builds the document and
 * saves a new skeleton at once. EnsureSourceDefined then appends nodes in memory, calling
 * CheckMapping for cameras, and these changes reach disk only when Save is called. Lookups match
 * on the upper-cased object GUID, so repeated calls for one item add no second source or device
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Globalization;
using VideoOS.Platform;

namespace VideoOS.Platform.SDK.Export
{
    internal partial class ScrFileHandler
    {
        /// <summary>
        /// The in-memory project document that every method reads and edits; it is written to disk
        /// by Save, or once by the constructor when the file is new.
        /// </summary>
        private XmlDocument doc;
        private string _filePath;

        internal ScrFileHandler(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            _filePath = System.IO.Path.Combine(path, "Project.scp");

            // An existing Project.scp is loaded as it is, so entries from earlier exports into the
            // same folder are kept and extended.
            if (File.Exists(_filePath))
            {
                doc = new XmlDocument();
                doc.Load(_filePath);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
                try
                {
                    using (XmlWriter xmlw = new XmlTextWriter(sw))
                    {
                        // The using block disposes the XmlTextWriter, which also closes the
                        // StringWriter, so sw is cleared here; the finally block then closes sw
                        // only if creating the XmlTextWriter threw.
                        sw = null;

                        // Builds ProjectFile/SystemInformation/Recorders/OfflineRecorderInfo,
                        // holding OfflineSources (with one empty OfflineSourceInfo), Cameras,
                        // Microphones and Speakers, and then SystemInformation/DeviceMappings;
                        // each WriteEndElement below closes the most recently opened element.
                        xmlw.WriteStartElement("ProjectFile");
                        xmlw.WriteStartElement("SystemInformation");
                        xmlw.WriteStartElement("Recorders");
                        xmlw.WriteStartElement("OfflineRecorderInfo");
                        xmlw.WriteStartElement("OfflineSources");
                        xmlw.WriteStartElement("OfflineSourceInfo");

                        xmlw.WriteEndElement();
                        xmlw.WriteEndElement();

                        xmlw.WriteStartElement("Cameras");
                        xmlw.WriteEndElement();

                        xmlw.WriteStartElement("Microphones");
                        xmlw.WriteEndElement();

                        xmlw.WriteStartElement("Speakers");
                        xmlw.WriteEndElement();

                        xmlw.WriteEndElement();
                        xmlw.WriteEndElement();

                        xmlw.WriteStartElement("DeviceMappings");
                        xmlw.WriteEndElement();

                        xmlw.WriteEndElement();
                        xmlw.WriteEndElement();

                        xmlw.Flush();
                    }
                    // The written text is parsed back from the StringBuilder, so doc and the saved
                    // file start from the same content.
                    doc = new XmlDocument();
                    doc.LoadXml(sb.ToString());

                    doc.Save(_filePath);
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            }
        }

        /// <summary>
        /// Needed after EnsureSourceDefined calls; without it their appended nodes exist only in
        /// memory.
        /// </summary>
        internal void Save()
        {
            doc.Save(_filePath);
        }

        /// <summary>
        /// Adds, when absent, an OfflineSourceInfo for the item and an entry in the section for its
        /// kind; any exception is passed to the environment's exception handler instead of reaching
        /// the caller.
        /// </summary>
        internal void EnsureSourceDefined(Item item, string exportAndSourcePath, bool picFormat)
        {
            try
            {
                XmlNode nodeSources = doc.SelectSingleNode("/ProjectFile/SystemInformation/Recorders/OfflineRecorderInfo/OfflineSources");

                // GUIDs are upper-cased both here and when written, so this XPath equality finds
                // earlier entries; for example, a GUID "ab12…" is stored and searched as "AB12…".
                XmlNode nodeOneSource = nodeSources.SelectSingleNode("OfflineSourceInfo[SourceId=\"" + item.FQID.ObjectId.ToString().ToUpper() + "\"]");
                if (nodeOneSource == null)
                {
                    System.Xml.XPath.XPathNavigator navSources = nodeSources.CreateNavigator();
                    // The writer from AppendChild inserts what it writes as new last children of
                    // OfflineSources once it is closed.
                    XmlWriter xw = navSources.AppendChild();

                    xw.WriteStartElement("OfflineSourceInfo");
                    xw.WriteElementString("SourceId", item.FQID.ObjectId.ToString().ToUpper());
                    // picFormat selects the source layout: true writes a SourcePaths/Path and
                    // database type MM025, false writes MediaStorage with BankPath, the literal
                    // table name "{0}" and archives included.
                    if (picFormat)
                    {
                        xw.WriteStartElement("SourcePaths");
                        xw.WriteElementString("Path", exportAndSourcePath);
                        xw.WriteEndElement();

                        xw.WriteElementString("DatabaseType", "MM025");
                    }
                    else
                    {
                        xw.WriteElementString("DatabaseType", "MediaStorage");
                        xw.WriteElementString("BankPath", exportAndSourcePath);
                        xw.WriteElementString("TableName", "{0}");
                        xw.WriteElementString("IncludeArchives", "True");
                    }

                    xw.WriteEndElement();

                    xw.Flush();
                    xw.Close();
                }

                string sourceId = item.FQID.ObjectId.ToString().ToUpper();
                // DeviceId is written with the same value as SourceId.
                string deviceId = sourceId;
                string sectionName = "";
                string itemName = "";
                if (item.FQID.Kind == VideoOS.Platform.Kind.Camera)
                {
                    itemName = "Cameras";
                    sectionName = "OfflineCameraInfo";

                    // Check 'source device' mapping
                    CheckMapping(item);
                }
                else if (item.FQID.Kind == VideoOS.Platform.Kind.Microphone)
                {
                    itemName = "Microphones";
                    sectionName = "OfflineMicrophoneInfo";
                }
                // This is a plain if rather than else if; for a kind other than camera, microphone
                // or speaker, itemName and sectionName stay empty.
                if (item.FQID.Kind == VideoOS.Platform.Kind.Speaker)
                {
                    itemName = "Speakers";
                    sectionName = "OfflineSpeakerInfo";
                }
                XmlNode nodeRecorders = doc.SelectSingleNode("/ProjectFile/SystemInformation/Recorders/OfflineRecorderInfo");

                // When the kind's section element is missing, an empty one is appended and then
                // selected again, so nodeSection refers to the node now in the document.
                XmlNode nodeSection = nodeRecorders.SelectSingleNode(itemName);
                if (nodeSection == null)
                {
                    System.Xml.XPath.XPathNavigator navSources = nodeRecorders.CreateNavigator();
                    XmlWriter xw = navSources.AppendChild();

                    xw.WriteElementString(itemName, "");
                    xw.Flush();
                    xw.Close();
                }
                nodeSection = nodeRecorders.SelectSingleNode(itemName);

                XmlNode nodeOne = nodeSection.SelectSingleNode(sectionName + "[SourceId=\"" + item.FQID.ObjectId.ToString().ToUpper() + "\"]");
                if (nodeOne == null)
                {
                    System.Xml.XPath.XPathNavigator nav = nodeSection.CreateNavigator();
                    XmlWriter xw = nav.AppendChild();
                    xw.WriteStartElement(sectionName);
                    xw.WriteElementString("SourceId", sourceId);
                    xw.WriteElementString("DeviceId", deviceId);
                    xw.WriteElementString("Name", item.Name);
                    xw.WriteEndElement();
                    xw.Flush();
                    xw.Close();
                }
            }
            catch (Exception exc) { EnvironmentManager.Instance.ExceptionHandler("ScrFileHandler", exc); }
        }

        /// <summary>
        /// For each item related to a camera, ensures a DeviceMappingInfo pairing the camera
        /// (DeviceA) with that item (DeviceB), creating DeviceMappings under SystemInformation
        /// first if it is absent.
        /// </summary>
        private void CheckMapping(Item item)
        {
            List<Item> related = item.GetRelated();
            if (related != null && related.Count > 0)
            {
                foreach (Item one in related)
                {
                    Guid deviceAGuid = item.FQID.ObjectId;
                    string deviceA = deviceAGuid.ToString().ToUpper();
                    string deviceB = one.FQID.ObjectId.ToString().ToUpper();

                    XmlNode nodeSource = doc.SelectSingleNode("/ProjectFile/SystemInformation");

                    XmlNode nodeMappings = doc.SelectSingleNode("/ProjectFile/SystemInformation/DeviceMappings");
                    if (nodeMappings == null)
                    {
                        System.Xml.XPath.XPathNavigator navMappings = nodeSource.CreateNavigator();
                        XmlWriter xw = navMappings.AppendChild();

                        xw.WriteElementString("DeviceMappings", "");
                        xw.Flush();
                        xw.Close();
                    }
                    nodeMappings = doc.SelectSingleNode("/ProjectFile/SystemInformation/DeviceMappings");

                    // Only the first DeviceMappingInfo with this DeviceA is examined; a new pair
                    // is appended unless that entry's DeviceB text equals the related item's
                    // upper-cased GUID.
                    XmlNode nodeOne = nodeMappings.SelectSingleNode("DeviceMappingInfo[DeviceA=\"" + deviceA + "\"]");
                    bool found = false;
                    if (nodeOne != null)
                    {
                        XmlNode nodeDeviceB = nodeOne.SelectSingleNode("DeviceB");
                        if (nodeDeviceB != null && nodeDeviceB.InnerText == deviceB)
                            found = true;
                    }

                    if (!found)
                    {
                        System.Xml.XPath.XPathNavigator navMappings = nodeMappings.CreateNavigator();
                        XmlWriter xw2 = navMappings.AppendChild();
                        xw2.WriteStartElement("DeviceMappingInfo");
                        xw2.WriteElementString("DeviceA", deviceA);
                        xw2.WriteElementString("DeviceB", deviceB);
                        xw2.WriteEndElement();
                        xw2.Flush();
                        xw2.Close();
                    }
                }
            }
        }
    }
}
