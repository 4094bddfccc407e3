using System.Collections.Generic;
using VideoOS.Mobile.Configuration.Section;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// The newer sections of the server settings group (HTTP headers and HTTP settings) and the media
    /// processing section of ServerSettings, read from the same "ServerSetings" node; its
    /// Identification is the one of ServerSettings. Its sections are the
    /// shared library's, so it is a group of the shared library too.
    /// </summary>
    public class ServerSettingsExtConfigGroup : VideoOS.Mobile.Configuration.Group.IConfigGroup
    {
        public IdentificationConfig Identification { get; private set; }

        public HttpHeadersConfig HttpHeaders { get; private set; }

        public HttpSettingsConfig HttpSettings { get; private set; }

        public ServerSettingsExtConfigGroup(IdentificationConfig identification, MediaProcessingConfig mediaProcessing)
        {
            Identification = identification;
            HttpHeaders = new HttpHeadersConfig(null, null, null, null, null, null);
            HttpSettings = new HttpSettingsConfig();
            // Identification is read once, through ServerSettings.
            Items = new List<VideoOS.Mobile.Configuration.Section.IConfigSection> { HttpHeaders, HttpSettings, mediaProcessing };
        }

        public List<VideoOS.Mobile.Configuration.Section.IConfigSection> Items { get; private set; }

        public string GroupName => "ServerSetings";
    }
}
