namespace VideoOS.Utilities.Telemetry.Configuration
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Places the settings file under CommonApplicationData\&lt;company&gt;\TelemetrySettings.
    /// </summary>
    public static class TelemetrySettingsConfigurator
    {
        private const string DEFAULT_FILE_NAME = "TelemetrySettings.json";
        private const string DEFAULT_FOLDER_NAME = "TelemetrySettings";

        /// <summary>
        /// Creates a default settings file in the common application data folder for the specified company name.
        /// It is assumed that the folder structure 'ProgramData' exists and has right  access rights
        /// for the applications.
        /// If the TelemetrySettings folder does not exist, it will be created.
        /// </summary>
        public static void CreateSettingsFile(string companyName, string? sharedDataFolder = null)
        {
            // When sharedDataFolder is given, it replaces the whole folder path and the company
            // name is not used.
            var settingsFolderPath = sharedDataFolder ?? Path.GetFullPath(GetSettingsFolderPath(companyName));
            var settingsFilePath = Path.Combine(settingsFolderPath, DEFAULT_FILE_NAME);

            if (!Directory.Exists(settingsFolderPath))
            {
                Directory.CreateDirectory(settingsFolderPath);
            }

            // An existing file is never overwritten, so user edits survive later calls.
            if (!File.Exists(settingsFilePath))
            {
                File.WriteAllText(settingsFilePath, ReadEmbeddedSettingsFile());
            }
        }

        /// <summary>
        /// Always gives the default location and ignores any sharedDataFolder override used at
        /// creation.
        /// </summary>
        public static string GetSettingsFilePath(string companyName)
        {
            return Path.GetFullPath(Path.Combine(GetSettingsFolderPath(companyName), DEFAULT_FILE_NAME));
        }

        private static string GetSettingsFolderPath(string companyName)
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                companyName,
                DEFAULT_FOLDER_NAME);
        }

        private static string ReadEmbeddedSettingsFile()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The name must match the embedded resource name, which is built from the default
            // namespace and the file's folder path.
            const string resourceName = "VideoOS.Utilities.Telemetry.TelemetrySettings.json";

            using Stream stream = assembly.GetManifestResourceStream(resourceName) ?? throw new FileNotFoundException($"Embedded resource '{resourceName}' not found in assembly.");
            using StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
