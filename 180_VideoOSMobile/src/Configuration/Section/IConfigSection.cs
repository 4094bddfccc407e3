/*
 * Describes a named configuration section that loads itself from, and writes itself into, a
 * NameValueCollection.
 */
using System.Collections.Specialized;

namespace VideoOS.Mobile.Configuration.Section
{
    public interface IConfigSection
    {
        string SectionName
        {
            get;
        }

        bool InitFromCollection(NameValueCollection section);
        bool ConvToCollection(NameValueCollection serverSection);
    }
}
