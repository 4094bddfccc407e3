using System.Xml;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// The current configuration file (online or offline); see <see cref="FileManager"/> and <see cref="FileManagerOffline"/>.
    /// </summary>
    public interface IFileManager
    {
        bool SaveApplicationSettings(XmlDocument applicationSettingsXmlDocument);

        XmlDocument LoadApplicationSettings();

        XmlDocument LoadUserSettings30();

        bool SaveUserSettings30(XmlDocument userSettingsXmlDocument);

        bool SavePositioning(string formName, string settingsFolder, XmlDocument settingsXmlDocument);

        XmlDocument LoadPositioning(string formName, string settingsFolder);

        XmlDocument LoadMigrateLegacyMapSettings();

        bool SaveMigrateLegacyMapSettings(XmlDocument settingsXmlDocument);
    }
}
