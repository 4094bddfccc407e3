using System.Collections.Specialized;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// The "AbsService" section of the online service settings; nothing in the server reads a key of it yet, so it
    /// keeps none.
    /// </summary>
    public class AbsServiceSection : IConfigSection
    {
        public string SectionName
        {
            get
            {
                return "AbsService";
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
