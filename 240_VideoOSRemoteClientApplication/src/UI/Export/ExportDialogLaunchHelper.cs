/*
 * Keeps the export dialog's settings in a per-user local setting between sessions. Loading fetches
 * the stored XML document, scans it for the ExportData element and lets ExportData.ReadXml fill a
 * fresh object, falling back to a default ExportData when nothing is stored. Persisting does the
 * reverse: it wraps the output of IExportData.WriteXml in an ExportData root element, parses the
 * result into an XmlDocument and stores it under the same key.
 */
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.DataSerialization.Export;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Helper class to load and persist the export dialog settings
    /// </summary>
    internal class ExportDialogLaunchHelper
    {
        /// <summary>
        /// Key of the user setting. It holds the same text as the element name below, but the two
        /// are used separately, so changing either one stops earlier saved settings from being
        /// found or read.
        /// </summary>
        private const string ExportDataUserSettingsId = "ExportData";
        private const string ExportDataXmlName = "ExportData";

        internal static ExportData LoadExportData()
        {
            LocalSettingManager localSettingManager = Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager;
            XmlDocument userSetting = localSettingManager.GetUserSetting(ExportDataUserSettingsId);
            
            // create new data if the user setting is not found
            ExportData exportData = CreateFromXmlDocument(userSetting);
            if (exportData == null)
            {
                exportData = new ExportData();
            }

            return exportData;
        }

        internal static void PersistExportData(IExportData exportData)
        {
            XmlDocument settingsDocument = BuildSettingsDocument(exportData);
            // Save settings
            var kflsmAppSettings = Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager;
            kflsmAppSettings.SetUserSetting(ExportDataUserSettingsId, settingsDocument);
        }

        #region Helpers for settings file

        private static ExportData CreateFromXmlDocument(XmlDocument settingsDocument)
        {
            if (settingsDocument != null)
            {
                ExportData exportData = new ExportData();
                XmlReader reader = XmlReader.Create(new StringReader(settingsDocument.OuterXml));
                while (reader.Read())
                {
                    // An empty ExportData element is skipped, which leaves the object at its
                    // defaults.
                    if (reader.NodeType == XmlNodeType.Element && reader.LocalName == ExportDataXmlName && !reader.IsEmptyElement)
                    {
                        exportData.ReadXml(reader);
                    }

                    // Reading stops at the closing ExportData element, so anything after it in the
                    // document is ignored.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == ExportDataXmlName)
                    {
                        break;
                    }
                }

                // This is set whenever a stored document exists, even if no ExportData element was
                // found in it.
                exportData.LoadedFromCache = true;
                return exportData;
            }

            return null;
        }

        private static XmlDocument BuildSettingsDocument(IExportData exportData)
        {
            XmlDocument settingsDocument;
            using (MemoryStream memStream = new MemoryStream())
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(memStream, Encoding.UTF8);

                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement(ExportDataXmlName);

                exportData.WriteXml(xmlWriter);

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // The writer is flushed and the stream rewound so that XmlDocument.Load reads the
                // complete output from its start.
                xmlWriter.Flush();
                memStream.Position = 0;

                settingsDocument = new XmlDocument();
                settingsDocument.Load(memStream);
            }

            return settingsDocument;
        }
        #endregion
    }
}
