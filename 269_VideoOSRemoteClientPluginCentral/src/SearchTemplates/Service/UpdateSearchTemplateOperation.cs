/*
 * Request and reply types for changing an existing template. The id selects the template, and the
 * parameters carry every field. The manager fills the ones it does not change from the existing
 * template, for example IsPrivate.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

public sealed class UpdateSearchTemplateParameters
{
    public Guid SearchTemplateId { get; }
    public string Name { get; }
    public string Description { get; }
    public bool IsPrivate { get; }
    public string SearchQuery { get; }

    public UpdateSearchTemplateParameters(Guid searchTemplateId, string name, string description, bool isPrivate,
        string searchQuery)
    {
        SearchTemplateId = searchTemplateId;
        Name = name;
        this.SearchQuery = searchQuery;
        this.Description = description;
        this.IsPrivate = isPrivate;
    }
}

/// <summary>
/// Holds either the stored template after the update or an error. The manager reads the template
/// only when the error is null.
/// </summary>
public sealed class UpdateSearchTemplateResult
{
    public SearchTemplate SearchTemplate { get; }
    public SearchTemplateError SearchTemplateError { get; }

    public UpdateSearchTemplateResult(SearchTemplate searchTemplate, SearchTemplateError searchTemplateError)
    {
        this.SearchTemplate = searchTemplate;
        this.SearchTemplateError = searchTemplateError;
    }
}
