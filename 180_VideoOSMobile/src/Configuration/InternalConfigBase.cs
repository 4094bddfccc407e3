using System.Collections.Specialized;
using System.IO;
using System.Xml;
using VideoOS.Mobile.Configuration.Group;

namespace VideoOS.Mobile.Configuration
{
    /// <summary>
    /// The mobile server's settings as its installed configuration file holds them (the executable's
    /// path plus ".config"): each group is a node under "configuration", each section a node under its
    /// group, holding &lt;add key="..." value="..."/&gt; entries. Groups and sections not in the file keep
    /// their defaults.
    /// </summary>
    public class InternalConfigBase
    {
        private readonly string _installationPath;

        public InternalConfigBase(string installationPath)
        {
            _installationPath = installationPath;
        }

        public ManagementServerConfigGroup ManagementServer { get; } = new ManagementServerConfigGroup();

        public HttpMetaChannelConfigGroup HttpMetaChannel { get; } = new HttpMetaChannelConfigGroup();

        public HttpSecureMetaChannelConfigGroup HttpSecureMetaChannel { get; } = new HttpSecureMetaChannelConfigGroup();

        public ServerSettingsConfigGroup ServerSettings { get; } = new ServerSettingsConfigGroup();

        public void InitFromConfigurationFile()
        {
            var path = _installationPath + ".config";
            if (!File.Exists(path))
            {
                return;
            }
            var document = new XmlDocument();
            document.Load(path);
            foreach (IConfigGroup group in new IConfigGroup[] { ManagementServer, HttpMetaChannel, HttpSecureMetaChannel, ServerSettings })
            {
                foreach (var section in group.Items)
                {
                    var node = document.SelectSingleNode("configuration/" + group.GroupName + "/" + section.SectionName);
                    if (node == null)
                    {
                        continue;
                    }
                    var entries = new NameValueCollection();
                    foreach (XmlNode entry in node.ChildNodes)
                    {
                        if (entry.Name == "add" && entry.Attributes?["key"] != null)
                        {
                            entries[entry.Attributes["key"].Value] = entry.Attributes["value"]?.Value;
                        }
                    }
                    section.InitFromCollection(entries);
                }
            }
        }
    }
}
