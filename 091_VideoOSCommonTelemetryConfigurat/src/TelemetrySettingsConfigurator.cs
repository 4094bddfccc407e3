using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Common.Telemetry.Configuration;

/// <summary>
/// Places the default monitoring settings under
/// sharedDataFolder\TelemetrySettings\TelemetrySettings.json.
/// </summary>
public static class TelemetrySettingsConfigurator
{
    public const string SettingsFileName = "TelemetrySettings.json";
    public const string SettingsFolderName = "TelemetrySettings";

    /// <summary>
    /// Creates the settings file if it does not exist.
    /// </summary>
    /// <param name="sharedDataFolder">The folder where the settings file will be created. The path must exist.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="sharedDataFolder"/> is null or empty.</exception>
    public static void CreateSettingsFile(string sharedDataFolder)
    {
        if (string.IsNullOrEmpty(sharedDataFolder))
        {
            throw new ArgumentNullException(nameof(sharedDataFolder));
        }

        var settingsFolder = Path.Combine(sharedDataFolder, SettingsFolderName);
        var settingsFile = Path.Combine(settingsFolder, SettingsFileName);

        // CreateDirectory only creates the last level here; the shared data folder itself must
        // already exist.
        if (!Directory.Exists(settingsFolder))
        {
            Directory.CreateDirectory(settingsFolder);
        }

        // An existing file is never overwritten, so edits made after first run survive later
        // calls.
        if (File.Exists(settingsFile))
        {
            return;
        }

        File.WriteAllText(settingsFile, ReadEmbeddedSettingsFile());
    }

    private static string ReadEmbeddedSettingsFile()
    {
        var assembly = Assembly.GetExecutingAssembly();
        var resourcePath = $"VideoOS.Common.Telemetry.{SettingsFileName}";
        // The manifest name is the root namespace plus the file name, so renaming the file, moving
        // it into a folder or changing the root namespace breaks the lookup and this throws.
        using var stream = new StreamReader(assembly.GetManifestResourceStream(resourcePath) ?? throw new FileNotFoundException($"Embedded resource '{resourcePath}' not found in assembly."));
        return stream.ReadToEnd();
    }
}
