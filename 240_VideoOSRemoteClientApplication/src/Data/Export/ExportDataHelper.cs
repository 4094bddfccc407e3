/*
 * Loads, stores and names export settings. PersistExportData wraps the IExportData.WriteXml output
 * in an ExportData root element, loads it into an XmlDocument and saves it as a user setting under
 * "ExportData". GetXmlSettingsDocument returns that stored document, and
 * ReadFromXmlSettingsDocument feeds it back through ExportData.ReadXml and marks the data as
 * loaded from cache. The remaining methods choose the folder name and location for a new export.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;

namespace VideoOS.RemoteClient.Application.Data.Export
{
	public static class ExportDataHelper
	{
		private const string ExportDataUserSettingsId = "ExportData";
		private const string ExportDataXmlName = "ExportData";


		/// <summary>
		///     Gets the export document from user settings.
		/// </summary>
		/// <returns>The export document from user settings if possible. Otherwise a new document.</returns>
		public static XmlDocument GetXmlSettingsDocument([NotNull]IApplicationController applicationController)
        {
            applicationController.NullCheck(nameof(applicationController));

			// read from user settings.
			var localSettingsManager = applicationController.Configuration.LocalSettingManager;
        	var document = localSettingsManager.GetUserSetting(ExportDataUserSettingsId);

        	return document;
		}
		public static void PersistExportData([NotNull]IApplicationController applicationController, IExportData exportData)
	    {
            applicationController.NullCheck(nameof(applicationController));
            
            var settingsDocument = BuildSettingsDocument(exportData);
			var localSettingsManager = applicationController.Configuration.LocalSettingManager;
			localSettingsManager.SetUserSetting(ExportDataUserSettingsId, settingsDocument);
	    }

		public static void ReadFromXmlSettingsDocument(this ExportData exportData, [NotNull]XmlDocument settingsDocument)
		{
            settingsDocument.NullCheck(nameof(settingsDocument));

			// The document is turned back into text and read with a new XmlReader, because
			// ExportData.ReadXml needs a reader positioned on its element.
			using (var stringReader = new StringReader(settingsDocument.OuterXml))
			using (var exportDataReader = XmlReader.Create(stringReader))
			{
				while (exportDataReader.Read())
				{
					// Only a non-empty ExportData element is handed to ReadXml; with an empty one,
					// the data keeps its constructor defaults.
					if (exportDataReader.NodeType == XmlNodeType.Element && exportDataReader.LocalName == ExportDataXmlName && exportDataReader.IsEmptyElement == false)
					{
						exportData.ReadXml(exportDataReader);
					}

					if (exportDataReader.NodeType == XmlNodeType.EndElement && exportDataReader.LocalName == ExportDataXmlName)
					{
						break;
					}
				}

				// Set even when no ExportData element was found in the document.
				exportData.LoadedFromCache = true;
			}
		}

		/// <summary>
		///     Builds a settings document for exporting.
		/// </summary>
		private static XmlDocument BuildSettingsDocument(IExportData exportData)
		{
			XmlDocument document;
			using (var memoryStream = new MemoryStream())
			using (var writer = new XmlTextWriter(memoryStream, Encoding.UTF8))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement(ExportDataXmlName);

				exportData.WriteXml(writer);

				writer.WriteEndElement();
				writer.WriteEndDocument();
				// The writer must be flushed before the stream is rewound, or buffered output
				// could be missing when the document loads.
				writer.Flush(); //Completes the buffer graph.
				memoryStream.Position = 0; //We must set the stream to the begin.
				document = new XmlDocument();
				document.Load(memoryStream);
			}
			return document;
		}

		public static ValidationResult TrySelectAvailableExportName(this ExportData exportData, [NotNull]IExportDataValidator exportDataValidator)
		{
            exportDataValidator.NullCheck(nameof(exportDataValidator));

            // The base name is tried first. The counter starts at 2, so for "Export" the next
            // candidates are "Export (2)", then "Export (3)".
            int count = 2;
            exportData.SetExportName(exportData.BaseExportName);
			// Loops while a folder with the current name exists. Each new candidate is validated,
			// and the first result that is not OK is returned with that candidate left as
			// ExportName.
			while (Directory.Exists(exportData.SelectedExportPath))
			{
			    exportData.SetExportName(String.Format(CultureInfo.InvariantCulture, "{0} ({1})", exportData.BaseExportName, count++));
			    var result = exportDataValidator.ValidateExportPath(exportData);
			    if (result != ValidationResult.OK)
			    {
			        return result;
			    }
			}

			return ValidationResult.OK;
		}

		public static string GetDefaultExportName()
		{
		    var now = DateTime.Now;

            var exportFormat = Strings.ExportName + " {0} {1}"; 
            // Date and time strings from the current culture can contain characters such as '/' or
            // ':', so they are passed through ReplaceInvalidChars before becoming part of a folder
            // name.
            var date = now.ToShortDateString().ReplaceInvalidChars();
            var time = now.ToLongTimeString().ReplaceInvalidChars();

		    return String.Format(CultureInfo.CurrentCulture, exportFormat, date, time);
		}

        /// <summary>
		/// Get default export path.
		/// </summary>
		public static string GetDefaultExportPath()
		{
            // The result is the Personal special folder combined with the OEM company name and the
            // localized default export folder name.
            string defaultPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			string company = OemResourceController.Instance.CompanyNameString;
			string exportPath = Strings.ExportPathDefault;

			return Path.Combine(defaultPath, company, exportPath);
        }
    }
}
