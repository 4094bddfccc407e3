/*
 * Produces an XML description of the telemetry environment for validation.
 * ExportEnvironmentSettings reads the static flag from TelemetryKeyProvider, which is true until a
 * provider sees a non-production license. In production it returns an empty document with no root
 * element; otherwise it returns a TelemetrySettings element with Type set to Developer.
 * GenerateSettings writes that XML into a memory stream, then flushes and rewinds it before
 * loading a new XmlDocument. Init stores the file manager and rejects null.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Managers.FileManagers;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// Settings for smart client telemetry.
    /// </summary>
    public class TelemetrySettings
    {
        [NotNull] private static IFileManager _fileManager;

        public static void Init([NotNull] IFileManager fileManager)
        {
            _fileManager = fileManager ?? throw new ArgumentNullException(nameof(fileManager));
        }

        /// <summary>
        /// Export environment settings.
        /// Is used to do telemetry validations.
        /// </summary>
        /// <returns></returns>
        public static XmlDocument ExportEnvironmentSettings()
        {
            if (TelemetryKeyProvider.IsProductionEnvironment)
                return new XmlDocument();
            var environmentSettings = GenerateSettings();
            return environmentSettings;
        }

        protected static XmlDocument GenerateSettings()
        {
            var telemetryEnvSettings = new XmlDocument();

            using (var stream = new MemoryStream())
            {
                var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement("TelemetrySettings");
                xmlWriter.WriteElementString("Type", "Developer");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                stream.Position = 0;
                telemetryEnvSettings.Load(stream);
                xmlWriter.Close();
            }
            return telemetryEnvSettings;
        }
    }
}
