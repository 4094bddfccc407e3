/*
 * Saves the export dialog's choices as a per-user XML setting and restores them. It also wraps two
 * other services the dialog needs: media data inspection for a camera and a message box on the
 * main window. Persisting writes an ExportData wrapper element around the IExportData.WriteXml
 * output. Loading searches for that same element and hands the reader to ExportData.ReadXml, so
 * both sides must keep the element name in step.
 */
using System.IO;
using System;
using System.Text;
using System.Xml;
using Autofac;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using static VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.MediaDataInspector;
using VideoOS.RemoteClient.Application.Utility;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    internal class ExportDialogHelper : IExportDialogHelper
    {
        #region Private fields
        /// <summary>
        /// Key under which the local setting manager stores the document, kept separate from the
        /// element name below. Changing the key makes earlier saved settings unreachable; changing
        /// the element name stops them from being parsed.
        /// </summary>
        private const string ExportDataUserSettingsId = "ExportData";
        private const string ExportDataXmlName = "ExportData";
        private readonly IApplicationController _applicationController;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="applicationController">Application controller instance.</param>
        public ExportDialogHelper(IApplicationController applicationController)
        {
            _applicationController = applicationController;
        }

        /// <summary>
        /// Load previous ExportData saved for the current user.
        /// </summary>
        /// <returns>
        /// Exportdata if previous settings existed. Otherwise blank version of ExportData.
        /// </returns>
        public ExportData LoadExportData()
        {
            LocalSettingManager localSetttingsManager = _applicationController.Configuration.LocalSettingManager;
            // A user with no saved setting gets null here, which leads to a new default ExportData
            // on which this code does not set LoadedFromCache.
            XmlDocument settingsXmlDocument = localSetttingsManager.GetUserSetting(ExportDataUserSettingsId);
            ExportData exportData = CreateFromXmlDocument(settingsXmlDocument);
            if (exportData == null)
            {
                exportData = new ExportData();
            }
            return exportData;
        }

        /// <summary>
        /// Save the used ExportData in the settings of the current user. Can later be loaded with
        /// LoadExportData.
        /// </summary>
        /// <param name="exportData">Data to save.</param>
        public void PersistExportData(IExportData exportData)
        {
            XmlDocument settingsXmlDocument = BuildSettingsDocument(exportData);
            LocalSettingManager localSetttingsManager = _applicationController.Configuration.LocalSettingManager;
            localSetttingsManager.SetUserSetting(ExportDataUserSettingsId, settingsXmlDocument);
        }

        public DataInformation GetDataInformation(IServerCommandControllerInterface serverCommandController, Guid cameraId, DateTime startTime, DateTime endTime)
        {
            Device selectedCamera = _applicationController.SystemInformation.ServerConfiguration.GetDevice(cameraId);
            return MediaDataInspector.GetDataInformation(_applicationController, serverCommandController, selectedCamera, startTime, endTime);
        }

        public WpfMessageBoxResult ShowMessagebox(string text, string caption, WpfMessageBoxButton button, WpfMessageBoxImage image)
        {
            return WpfMessageBox.Show(System.Windows.Application.Current.MainWindow,
                text,
                caption,
                button,
                image);
        }

        #region Private methods
        private static ExportData CreateFromXmlDocument(XmlDocument settingsDocument)
        {
            if (settingsDocument != null)
            {
                ExportData data = new ExportData();
                // The document is serialized back to text and reread with a forward-only reader,
                // so that ReadXml can receive a reader positioned on the ExportData start tag.
                XmlReader r = XmlReader.Create(new StringReader(settingsDocument.OuterXml));
                while (r.Read())
                {
                    // An empty ExportData element is skipped, leaving the defaults. Scanning stops
                    // at the first ExportData end tag or at end of input. The result is flagged
                    // LoadedFromCache either way, even when no ExportData element was found.
                    if (r.NodeType == XmlNodeType.Element && r.LocalName == ExportDataXmlName && !r.IsEmptyElement)
                    {
                        data.ReadXml(r);
                    }
                    if (r.NodeType == XmlNodeType.EndElement && r.LocalName == ExportDataXmlName)
                    {
                        break;
                    }
                }
                data.LoadedFromCache = true;
                return data;
            }
            else
            {
                return null;
            }
        }

        private static XmlDocument BuildSettingsDocument(IExportData exportData)
        {
            using (MemoryStream mems = new MemoryStream())
            {
                // The writer targets a memory stream so its output can be loaded into an
                // XmlDocument, the form the setting manager stores.
                XmlTextWriter tw = new XmlTextWriter(mems, Encoding.UTF8);
                tw.WriteStartDocument();
                tw.WriteStartElement(ExportDataXmlName);
                exportData.WriteXml(tw);
                tw.WriteEndElement();
                tw.WriteEndDocument();
                // Flushing pushes the buffered bytes into the stream, and rewinding to position 0
                // lets Load read from the start. Without either step, Load would see an incomplete
                // or empty document.
                tw.Flush();

                mems.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(mems);
                return doc;
            }
        }

        #endregion
    }
}
