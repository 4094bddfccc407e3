using System.IO;
using System.Xml;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Configuration
{
    /// <summary>
    /// Steps the mobile server's setup shares between its custom actions and its wizard.
    /// </summary>
    public static class CustomActionsCommon
    {
        /// <summary>
        /// Takes the server id, certificate password and exports folder of an installed server from its
        /// configuration file into the installer configuration; values the file lacks stay as they were.
        /// </summary>
        public static void LoadInstallerConfigFromExeConfig(InstallerConfiguration config, string configFilePath)
        {
            if (!File.Exists(configFilePath))
            {
                return;
            }
            var document = new XmlDocument();
            document.Load(configFilePath);
            var identification = document.SelectSingleNode("configuration/ServerSetings/Identification");
            config.ServerId = identification.GetConfigEntry(IdentificationConfig.NameServiceId) ?? config.ServerId;
            config.CertificationPassword = identification.GetConfigEntry(IdentificationConfig.NameCertificatePassword) ?? config.CertificationPassword;
            config.ExportsFolder = document.SelectSingleNode("configuration/ExportSettings/Location").GetConfigEntry("ExportsLocation") ?? config.ExportsFolder;
        }
    }
}
