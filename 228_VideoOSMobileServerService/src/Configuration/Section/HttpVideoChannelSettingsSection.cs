using System.Collections.Specialized;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// Settings section of the HTTP video channel: the content type of its responses (binary frames,
    /// "application/octet-stream" unless the file says otherwise).
    /// </summary>
    public class HttpVideoChannelSettingsSection : IConfigSection
    {
        public const string NameContentType = "ContentType";

        public string SectionName => "Settings";

        public string ContentType { get; private set; } = "application/octet-stream";

        public bool InitFromCollection(NameValueCollection section)
        {
            if (string.IsNullOrEmpty(section[NameContentType]))
                return false;
            ContentType = section[NameContentType];
            return true;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            serverSection[NameContentType] = ContentType;
            return true;
        }
    }
}
