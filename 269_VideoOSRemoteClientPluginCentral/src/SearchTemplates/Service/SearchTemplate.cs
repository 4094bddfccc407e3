/*
 * Immutable record of a stored template as the service returns it. All five values are set once in
 * the constructor and only read afterwards, and the manager copies each into its own template
 * objects.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

public sealed class SearchTemplate
{
    public Guid Id { get; }
    public string Name { get; }
    public string Description { get; }
    public bool IsPrivate { get; }
    public string SearchQuery { get; }

    public SearchTemplate(Guid id, string name, string description, bool isPrivate, string searchQuery)
    {
        this.Id = id;
        this.Name = name;
        this.SearchQuery = searchQuery;
        this.Description = description;
        this.IsPrivate = isPrivate;
    }
}
