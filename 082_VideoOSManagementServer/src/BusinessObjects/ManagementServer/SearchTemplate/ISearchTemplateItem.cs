using System;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate
{
    /// <summary>
    /// A saved search, stored with its query text, visibility and scope flag.
    /// </summary>
    public interface ISearchTemplateItem
    {
        Guid Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string SearchQuery { get; set; }
        SearchTemplateAvailability Availability { get; set; }
        bool IncludesScopeItems { get; set; }
    }

    /// <summary>
    /// Private is 0, so a value that was never set reads as Private. Reordering these members
    /// changes stored and serialized meaning.
    /// </summary>
    public enum SearchTemplateAvailability
    {
        Private,
        Public,
        // Not the same as Private: the Configuration API coerces None (and any value other than
        // Public) to Public. Appended with a value of its own.
        None,
    }
}
