using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    /// <summary>
    /// Object containing information about the search templates that matched the parameters passed to <see cref="ISearchTemplateManager.FindSearchTemplatesAsync"/>.
    /// </summary>
    public interface IFindSearchTemplatesResult : IResult
    {
        /// <summary>
        /// <b>If successful:</b>
        /// <para>The search templates that matched the given parameters.</para>
        /// <b>If unsuccessful:</b>
        /// <para>An empty list.</para>
        /// </summary>
        List<ISearchTemplate> SearchTemplates { get; }
    }
}
