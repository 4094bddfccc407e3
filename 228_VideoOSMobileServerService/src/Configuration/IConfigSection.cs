/*
 * Named configuration section that loads itself from a NameValueCollection and writes itself back,
 * reporting success as a bool.
 */
using System.Collections.Specialized;

// ReSharper disable once CheckNamespace

namespace VideoOS.Mobile.Server.Service.Configuration
{
    public interface IConfigSection
    {
        string SectionName { get; }
        bool InitFromCollection(NameValueCollection serverSection);
        bool ConvToCollection(NameValueCollection serverSection);
    }
}
