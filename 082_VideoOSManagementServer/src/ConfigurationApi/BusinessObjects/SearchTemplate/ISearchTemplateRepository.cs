/*
 * Stores search templates and the saved paged searches run over them, each call scoped by a
 * request context. Templates are created, read, updated and deleted by Guid, and a template's
 * availability and scope flag travel with it. A find records a count, start index, keyword filter
 * and private-only flag. IsLicensed lets callers check licensing before using the rest.
 */
using VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.SearchTemplate
{
    internal interface ISearchTemplateRepository
    {
        bool IsLicensed(IGeminiRequestContext requestContext);
        ISearchTemplateItem QuerySearchTemplate(IGeminiRequestContext requestContext, System.Guid id);
        ISearchTemplateItem CreateSearchTemplate(IGeminiRequestContext requestContext, System.Guid id,
            string name, string description, string searchQuery, SearchTemplateAvailability availability, bool includesScopeItems);
        ISearchTemplateItem UpdateSearchTemplate(IGeminiRequestContext requestContext, System.Guid id,
            string name, string description, string searchQuery, SearchTemplateAvailability availability, bool includesScopeItems);
        void DeleteSearchTemplate(IGeminiRequestContext requestContext, System.Guid id);
        /// <summary>
        /// Returns every stored find, while QuerySearchTemplateFind below returns one by its Guid.
        /// </summary>
        ISearchTemplateFind[] QuerySearchTemplateFinds(IGeminiRequestContext requestContext);
        ISearchTemplateFind QuerySearchTemplateFind(IGeminiRequestContext requestContext, System.Guid id);
        /// <summary>
        /// Takes only a find's Guid, while the overload below takes the four paging and filter
        /// values a find holds, passed directly.
        /// </summary>
        ISearchTemplateItem[] FindSearchTemplates(IGeminiRequestContext requestContext, System.Guid id);
        ISearchTemplateItem[] FindSearchTemplates(IGeminiRequestContext requestContext, int count, int startIndex,
            string keywordFilter, bool privateOnly);
        ISearchTemplateFind CreateSearchTemplateFind(IGeminiRequestContext requestContext, int count, int startIndex,
            string keywordFilter, bool privateOnly);
        /// <summary>
        /// Takes the find's Guid plus all four values, so an update passes the full set again.
        /// </summary>
        ISearchTemplateFind UpdateSearchTemplateFind(IGeminiRequestContext requestContext, System.Guid id, int count,
            int startIndex, string keywordFilter, bool privateOnly);
    }
}
