/*
 * Holds the export destination folder, starting from a default under the user's documents folder,
 * and keeps it as a per-user local setting. LoadExportEventUserData replaces the default with the
 * stored value when there is one, and PersistLoadExportEventUserData writes the current value
 * back; both use the application's LocalSettingManager under the same setting name. The stored
 * form is one ExportEventUserData element carrying an ExportEventPath attribute.
 */
using System;
using System.IO;
using System.Xml;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// User related export data e.g. destination.
    /// </summary>
    public class ExportEventUserData
    {
        // local settings xml names
        private const string ExportDataXmlName = "ExportEventUserData";
        /// <summary>
        /// Matched case-insensitively when reading, but always written with this exact casing.
        /// </summary>
        private const string ExportPathXmlName = "ExportEventPath";

        /// <summary>
        /// Export path set in the dialog and used for the export.
        /// </summary>
        public string ExportPath
        {
            get { return _path; }
            set { _path = value; }
        }
        string _path = "";

        /// <summary>
        /// C-tor
        /// </summary>
        public ExportEventUserData()
        {
            // Set before any load, so the path keeps this default when no setting has been stored.
            _path = GetDefaultPath();
        }

        internal void LoadExportEventUserData()
        {
            Data.Configuration.LocalSettings.LocalSettingManager localSettingManager = Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager;
            // first try to load from local setting
            XmlDocument settingsDocument = localSettingManager.GetUserSetting(ExportDataXmlName);
            // A null setting leaves the current path unchanged.
            LoadFromXmlDocument(settingsDocument);
            return;
        }

        internal void PersistLoadExportEventUserData()
        {
            XmlDocument settingsDocument = BuildSettingsDocument();
            Data.Configuration.LocalSettings.LocalSettingManager localSettingManager = Application.ControllerManager.ApplicationController.Configuration.LocalSettingManager;
            localSettingManager.SetUserSetting(ExportDataXmlName, settingsDocument);
        }

        private void LoadFromXmlDocument(XmlDocument settingsDocument)
        {
            if (settingsDocument != null)
            {
                // Re-parses the document's serialized XML with a forward-only reader.
                XmlReader settingsReader = XmlReader.Create(new StringReader(settingsDocument.OuterXml));

                while (settingsReader.Read())
                {
                    if (settingsReader.NodeType == XmlNodeType.Element && settingsReader.LocalName == ExportDataXmlName)
                    {
                        // Walks every attribute of the matching element; a later matching
                        // attribute overwrites an earlier one.
                        settingsReader.MoveToFirstAttribute();
                        do
                        {
                            if (settingsReader.LocalName.Equals(ExportPathXmlName, System.StringComparison.OrdinalIgnoreCase))
                            {
                                ExportPath = settingsReader.Value;
                            }
                        } while (settingsReader.MoveToNextAttribute());
                    }
                    if (settingsReader.NodeType == XmlNodeType.EndElement && settingsReader.LocalName == ExportDataXmlName)
                    {
                        // Reading stops at the closing tag of the first matching element; a
                        // self-closing element yields no end element, so the loop then runs to the
                        // end of the input.
                        return;
                    }
                }
            }
        }

        private XmlDocument BuildSettingsDocument()
        {
            XmlDocument xDoc;
            using (MemoryStream memStream = new MemoryStream())
            {
                // Writes UTF-8 into memory; Flush is needed before rewinding so XmlDocument.Load
                // sees the written bytes.
                XmlTextWriter xTrw = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);
                xTrw.WriteStartDocument();
                xTrw.WriteStartElement(ExportDataXmlName);
                xTrw.WriteAttributeString(ExportPathXmlName, _path);
                xTrw.WriteEndElement();
                xTrw.WriteEndDocument();
                xTrw.Flush();
                memStream.Position = 0;
                xDoc = new XmlDocument();
                xDoc.Load(memStream);
            }
            return xDoc;
        }

        private static string GetDefaultPath()
        {
            string myDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string companyName = Controllers.OemResourceController.Instance.CompanyNameString;
            string folder = Strings.ExportDefaultPath;
            // Result: the Personal folder, then the OEM company name, then the localized export
            // folder name, nested in that order.
            return Path.Combine(myDocument, companyName, folder);
        }
    }
}
