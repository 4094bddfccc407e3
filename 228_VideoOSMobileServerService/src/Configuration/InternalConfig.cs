using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Server.Service.Configuration.Group;
using VideoOS.Mobile.Server.Service.Configuration.Section;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// The mobile server's settings as its installed configuration file holds them (the executable's
    /// path plus ".config"): each group is a node under "configuration", each section a node under its
    /// group, holding &lt;add key="..." value="..."/&gt; entries. Groups and sections not in the file keep
    /// their defaults.
    /// </summary>
    public class InternalConfig
    {
        public InternalConfig()
        {
            ServerSettingsExt = new ServerSettingsExtConfigGroup(ServerSettings.Identification, ServerSettings.MediaProcessing);
            Instance = this;
        }

        public static InternalConfig Instance { get; private set; } = new InternalConfig();

        public static InternalConfig Config => Instance;

        /// <summary>
        /// The key the configuration file's encrypted credentials are written with. The source holds no value
        /// for it (its other keys are placeholders too): a placeholder in their style.
        /// </summary>
        internal const string CredentialsEncryptionKey = "<CREDENTIALS_KEY_PLACEHOLDER>";

        /// <summary>
        /// The mobile server's own login to the VMS, once it has logged in.
        /// </summary>
        public static UserContext UserContext { get; set; }

        /// <summary>
        /// The management server's address, credentials and timeouts: the common library's group (its address has
        /// the scheme that tells a secured server); the service's own group of that name is not used.
        /// </summary>
        public VideoOS.Mobile.Configuration.Group.ManagementServerConfigGroup ManagementServer { get; } = new VideoOS.Mobile.Configuration.Group.ManagementServerConfigGroup();

        public HttpMetaChannelConfigGroup HttpMetaChannel { get; } = new HttpMetaChannelConfigGroup();

        public HttpSecureMetaChannelConfigGroup HttpSecureMetaChannel { get; } = new HttpSecureMetaChannelConfigGroup();

        public ServerSettingsConfigGroup ServerSettings { get; } = new ServerSettingsConfigGroup();

        public ServerSettingsExtConfigGroup ServerSettingsExt { get; }

        public GeneralSettingsConfigGroup GeneralSettings { get; } = new GeneralSettingsConfigGroup();

        public ExportSettingsConfigGroup ExportSettings { get; } = new ExportSettingsConfigGroup();

        public QoSTrackerConfigGroup QoSTracker { get; } = new QoSTrackerConfigGroup();

        public ThumbnailsConfigGroup Thumbnails { get; } = new ThumbnailsConfigGroup();

        public HttpVideoChannelConfigGroup HttpVideoChannel { get; } = new HttpVideoChannelConfigGroup();

        /// <summary>
        /// The API gateway's routes: the "ProxyApiGateway" section of the configuration file; without one, a
        /// gateway that is off.
        /// </summary>
        public ProxyApiGatewaySection ProxyApiGateway =>
            _proxyApiGateway ?? (_proxyApiGateway = ConfigurationManager.GetSection("ProxyApiGateway") as ProxyApiGatewaySection ?? new ProxyApiGatewaySection());

        private ProxyApiGatewaySection _proxyApiGateway;

        /// <summary>
        /// The system information account of the mobile server item's settings (set in the admin plug-in).
        /// </summary>
        public string SystemInfoUserName { get; private set; }

        public string SystemInfoPassword { get; private set; }

        /// <summary>
        /// Outputs and events may be triggered (the server item's setting).
        /// </summary>
        public bool OutputsAndEventsEnabled { get; private set; }

        /// <summary>
        /// Clients may ask for key frames only (the server item's "KeyFramesOnly", as the admin plug-in's report names it).
        /// </summary>
        public bool KeyFramesOnlyEnabled { get; private set; }

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            settings.TryGetValue(Definitions.SystemInfoUserName, out var userName);
            settings.TryGetValue(Definitions.SystemInfoPassword, out var password);
            SystemInfoUserName = userName;
            SystemInfoPassword = password;
            OutputsAndEventsEnabled = settings.TryGetValue(Definitions.OutputsAndEvents, out var outputsAndEvents) && outputsAndEvents.IsTrue();
            KeyFramesOnlyEnabled = settings.TryGetValue("KeyFramesOnly", out var keyFramesOnly) && keyFramesOnly.IsTrue();
        }

        public bool HasHttp => HttpMetaChannel.Address.Enabled;

        public bool HasHttpSecured => HttpSecureMetaChannel.Address.Enabled;

        public void InitFromConfigurationFile()
        {
            var path = Assembly.GetEntryAssembly().Location + ".config";
            if (!File.Exists(path))
            {
                return;
            }
            var document = new XmlDocument();
            document.Load(path);
            foreach (IConfigGroup group in new IConfigGroup[] { HttpMetaChannel, HttpSecureMetaChannel, ServerSettings, GeneralSettings, ExportSettings, QoSTracker, Thumbnails, HttpVideoChannel })
            {
                foreach (var section in group.Items)
                {
                    InitSection(document, group.GroupName, section.SectionName, section.InitFromCollection);
                }
            }
            foreach (VideoOS.Mobile.Configuration.Group.IConfigGroup group in new VideoOS.Mobile.Configuration.Group.IConfigGroup[] { ManagementServer, ServerSettingsExt })
            {
                foreach (var section in group.Items)
                {
                    InitSection(document, group.GroupName, section.SectionName, section.InitFromCollection);
                }
            }
        }

        private static void InitSection(XmlDocument document, string groupName, string sectionName, Func<NameValueCollection, bool> initFromCollection)
        {
            var node = document.SelectSingleNode("configuration/" + groupName + "/" + sectionName);
            if (node == null)
            {
                return;
            }
            var entries = new NameValueCollection();
            foreach (XmlNode entry in node.ChildNodes)
            {
                if (entry.Name == "add" && entry.Attributes?["key"] != null)
                {
                    entries[entry.Attributes["key"].Value] = entry.Attributes["value"]?.Value;
                }
            }
            initFromCollection(entries);
        }
    }
}
