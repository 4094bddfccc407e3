/*
 * Stores and reads the folder where LPR reports are saved, as an XML options document kept in the
 * platform configuration under a fixed Guid, and builds a default report file name. Saving wraps
 * the path in one SettingsUserData element with a SettingsPath attribute. Reading walks the stored
 * XML node by node until that element yields a non-blank attribute. When nothing usable is stored,
 * the path falls back to a folder under the user's documents directory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.LPR.Common.Utils;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.Report
{
    internal static class LPRReportPathSettings
    {
        /// <summary>
        /// Saving and reading both use this id with the same flag, so they refer to the same stored
        /// entry.
        /// </summary>
        private static readonly Guid SettingsOptionsId = new Guid("2A383F8F-F674-4CA4-96F7-CC7FD481FAD1");
        private const string SettingsDataXmlName = "SettingsUserData";
        private const string SettingsPathXmlName = "SettingsPath";

        public static void SaveLprPathSettings(string reportPath)
        {
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(SettingsOptionsId, true, BuildSettingsDocument(reportPath));
        }

        public static string GetLprReportPath()
        {
            var reportPath = GetPathFromSavedProperties();

            // An empty or missing saved path becomes the Personal folder plus the
            // CompanyNameFolder option plus the localized report folder name.
            if (string.IsNullOrEmpty(reportPath))
            {
                var myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var companyName = EnvironmentManager.Instance.EnvironmentOptions["CompanyNameFolder"];
                var reportFolderName = ClientStrings.LPRReportManager_ReportFolderName;
                reportPath = Path.Combine(myDocumentsPath, companyName, reportFolderName);
            }

            return reportPath;
        }

        public static string GetDefaultLprReportFileName()
        {
            var fileName = string.Format(CultureInfo.CurrentCulture, ClientStrings.LPRReportManager_ReportFileName, DateTimeFormatter.ToShortDateLongTime(DateTime.Now));

            // Every invalid path or file name character becomes '-'; on Windows, for example, a
            // ':' or '/' in the formatted date turns into a dash.
            foreach (var invalidCharacter in Path.GetInvalidPathChars())
                fileName = fileName.Replace(invalidCharacter,'-');
            foreach (var invalidCharacter in Path.GetInvalidFileNameChars())
                fileName = fileName.Replace(invalidCharacter,'-');

            return fileName;
        }

        private static XmlDocument BuildSettingsDocument(string path)
        {
            XmlDocument document;
            using (var ms = new MemoryStream())
            {
                using (var textWriter = new XmlTextWriter(ms, Encoding.UTF8))
                {
                    textWriter.WriteStartDocument();
                    textWriter.WriteStartElement(SettingsDataXmlName);
                    textWriter.WriteAttributeString(SettingsPathXmlName, path);
                    textWriter.WriteEndElement();
                    textWriter.WriteEndDocument();
                    textWriter.Flush();
                    // The stream is rewound before loading; otherwise Load would start reading at
                    // the end of the written data.
                    ms.Position = 0;
                    document = new XmlDocument();
                    document.Load(ms);
                }
            }

            return document;
        }

        private static string GetPathFromSavedProperties()
        {
            var path = string.Empty;
            var settingsDocument = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(SettingsOptionsId, true);
            if (settingsDocument != null)
            {
                path = GetPathFromXmlDocument(settingsDocument);
            }

            return path;
        }

        private static string GetPathFromXmlDocument(XmlNode settingsDocument)
        {
            var path = string.Empty;
            // The stored node is re-parsed from its OuterXml with a forward-only reader.
            using (var stringReader = new StringReader(settingsDocument.OuterXml))
            {
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    var shouldKeepReading = true;
                    while (shouldKeepReading)
                    {
                        // MoveToContent skips whitespace and declarations; None means the input is
                        // exhausted, and the loop then returns an empty string.
                        var nodeType = xmlReader.MoveToContent();
                        if (nodeType == XmlNodeType.None)
                            shouldKeepReading = false;
                        else
                        {
                            path = GetSettingsPathAttribute(xmlReader);
                            // Reading stops at the first non-blank path; an element with a blank
                            // or missing attribute makes the reader advance one node and keep
                            // looking.
                            shouldKeepReading = string.IsNullOrWhiteSpace(path);
                            if (shouldKeepReading)
                                xmlReader.Read();
                        }
                    }
                }
            }

            return path;
        }

        private static string GetSettingsPathAttribute(XmlReader reader)
        {
            var path = string.Empty;
            if (reader.LocalName == SettingsDataXmlName)
            {
                // The attribute is looked up with no namespace; when it is absent, the method
                // returns an empty string.
                var settingsPath = reader.GetAttribute(SettingsPathXmlName, null);
                if (settingsPath != null)
                    path = settingsPath;
            }
            return path;
        }
    }
}
