/*
 * Request and reply types for fetching one template by id. The reply holds a template and an error
 * in the same way as the create and update replies.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

public sealed class GetSearchTemplateParameters
{
    public Guid SearchTemplateId { get; }

    public GetSearchTemplateParameters(Guid searchTemplateId)
    {
        SearchTemplateId = searchTemplateId;
    }
}

/// <summary>
/// A non-null error is meant to be checked before SearchTemplate is read.
/// </summary>
public sealed class GetSearchTemplateResult
{
    public SearchTemplate SearchTemplate { get; }
    public SearchTemplateError SearchTemplateError { get; }

    public GetSearchTemplateResult(SearchTemplate searchTemplate, SearchTemplateError searchTemplateError)
    {
        this.SearchTemplate = searchTemplate;
        this.SearchTemplateError = searchTemplateError;
    }
}
