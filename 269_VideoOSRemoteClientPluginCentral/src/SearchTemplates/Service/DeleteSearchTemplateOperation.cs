/*
 * Request and reply types for removing one template by id. The reply carries only an error, and
 * the manager treats a null error as success.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

public sealed class DeleteSearchTemplateParameters
{
    public Guid SearchTemplateId { get; }

    public DeleteSearchTemplateParameters(Guid searchTemplateId)
    {
        SearchTemplateId = searchTemplateId;
    }
}

public sealed class DeleteSearchTemplateResult
{
    public SearchTemplateError SearchTemplateError { get; }

    public DeleteSearchTemplateResult(SearchTemplateError searchTemplateError)
    {
        SearchTemplateError = searchTemplateError;
    }
}
