using System.Collections.Specialized;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// The "AccessControl" section of the general settings; nothing in the server reads a key of it yet, so it
    /// keeps none.
    /// </summary>
    public class AccessControlSection : IConfigSection
    {
        public string SectionName
        {
            get
            {
                return "AccessControl";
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
