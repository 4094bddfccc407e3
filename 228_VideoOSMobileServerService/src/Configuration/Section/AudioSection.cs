using System.Collections.Specialized;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// The "Audio" section of the general settings; nothing in the server reads a key of it yet, so it
    /// keeps none.
    /// </summary>
    public class AudioSection : IConfigSection
    {
        public string SectionName
        {
            get
            {
                return "Audio";
            }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            return true;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            return true;
        }
    }
}
