/*
 * Request and reply types for listing templates. Paging values, a keyword and a private-only flag
 * go in, and a collection of stored templates or an error comes back.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;

/// <summary>
/// Count and StartIndex reach the service exactly as the manager's caller passed them, so the
/// service decides how they page the results.
/// </summary>
public sealed class FindSearchTemplatesParameters
{
    public int Count { get; }
    public int StartIndex { get; }
    public string KeywordFilter { get; }
    public bool PrivateOnlyFilter { get; }

    public FindSearchTemplatesParameters(int count, int startIndex, string keywordFilter, bool privateOnlyFilter)
    {
        this.Count = count;
        this.StartIndex = startIndex;
        this.KeywordFilter = keywordFilter;
        this.PrivateOnlyFilter = privateOnlyFilter;
    }
}

public sealed class FindSearchTemplatesResult
{
    /// <summary>
    /// On success the manager enumerates this collection without a null check.
    /// </summary>
    public IReadOnlyCollection<SearchTemplate> SearchTemplates { get; }
    public SearchTemplateError SearchTemplateError { get; }

    public FindSearchTemplatesResult(IReadOnlyCollection<SearchTemplate> searchTemplates,
        SearchTemplateError searchTemplateError)
    {
        this.SearchTemplates = searchTemplates;
        this.SearchTemplateError = searchTemplateError;
    }
}
