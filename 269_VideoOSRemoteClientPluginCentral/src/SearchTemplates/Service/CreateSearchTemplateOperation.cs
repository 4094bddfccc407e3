/*
 * Carries the input and output of one create request to the search-template service. The manager
 * sends the values for a new template and reads back either the stored template or an error.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

public sealed class CreateSearchTemplateParameters
{
    public string Name { get; }
    public string Description { get; }
    public bool IsPrivate { get; }
    public string SearchQuery { get; }

    public CreateSearchTemplateParameters(string name, string description, bool isPrivate, string searchQuery)
    {
        Name = name;
        this.SearchQuery = searchQuery;
        this.Description = description;
        this.IsPrivate = isPrivate;
    }
}

/// <summary>
/// The manager treats a non-null error as failure. On success it reads SearchTemplate without a
/// null check.
/// </summary>
public sealed class CreateSearchTemplateResult
{
    public SearchTemplate SearchTemplate { get; }
    public SearchTemplateError SearchTemplateError { get; }

    public CreateSearchTemplateResult(SearchTemplate searchTemplate, SearchTemplateError searchTemplateError)
    {
        this.SearchTemplate = searchTemplate;
        this.SearchTemplateError = searchTemplateError;
    }
}
