/*
 * Base class for the configuration API handlers of search templates; it gives them a shared
 * repository and declares the operations each handler must implement. The repository is injected.
 * When null is passed, a private default is used that forwards every call to the static
 * SearchTemplateItem and SearchTemplateFind members and checks licensing through the feature
 * cache. Subclasses get the repository through the Repository property, so a caller can pass its
 * own ISearchTemplateRepository in place of the static layer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate;
using VideoOS.Management.Server.BusinessObjects.Search.Repository;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.SearchTemplate
{
    [ExcludeFromCodeCoverage]
    internal abstract class SearchTemplateConfigurationApiBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        protected SearchTemplateConfigurationApiBase(ISearchTemplateRepository repository)
        {
            // Null falls back to DefaultRepository, so Repository is never null after
            // construction.
            Repository = repository ?? new DefaultRepository();
        }

        protected ISearchTemplateRepository Repository { get; }
        /// <summary>
        /// This adapter holds no state: each method passes its arguments unchanged to the matching
        /// static call and returns that call's result as is.
        /// </summary>
        private class DefaultRepository : ISearchTemplateRepository
        {
            public bool IsLicensed(IGeminiRequestContext requestContext)
            {
                // A request is licensed when the SaveSearches feature is licensed for the
                // request's context.
                return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "SaveSearches");
            }

            public ISearchTemplateItem CreateSearchTemplate(IGeminiRequestContext requestContext, Guid id, string name, string description,
                string searchQuery, SearchTemplateAvailability availability, bool includesScopeItems)
            {
                return SearchTemplateItem.CreateSearchTemplate(requestContext, id, name, description,
                    searchQuery, availability, includesScopeItems);
            }

            /// <summary>
            /// Find objects carry paging and filter values: a count, a start index, a name filter
            /// and a private-only flag.
            /// </summary>
            public ISearchTemplateFind CreateSearchTemplateFind(IGeminiRequestContext requestContext, int count, int startIndex, string nameFilter, bool privateOnly)
            {
                return SearchTemplateFind.CreateSearchTemplateFind(requestContext,
                    count, startIndex, nameFilter, privateOnly);
            }

            public void DeleteSearchTemplate(IGeminiRequestContext requestContext, Guid id)
            {
                SearchTemplateItem.DeleteSearchTemplate(requestContext, id);
            }

            /// <summary>
            /// There are two overloads: this one looks templates up by id, and the next pages
            /// through them with a count, start index, keyword filter and private-only flag.
            /// </summary>
            public ISearchTemplateItem[] FindSearchTemplates(IGeminiRequestContext requestContext, Guid id)
            {
                return SearchTemplateFind.FindSearchTemplates(requestContext, id);
            }

            public ISearchTemplateItem[] FindSearchTemplates(IGeminiRequestContext requestContext, int count, int startIndex, string keywordFilter, bool privateOnly)
            {
                return SearchTemplateFind.FindSearchTemplates(requestContext, count, startIndex, keywordFilter, privateOnly);
            }

            public ISearchTemplateItem QuerySearchTemplate(IGeminiRequestContext requestContext, Guid id)
            {
                return SearchTemplateItem.QuerySearchTemplate(requestContext, id);
            }

            public ISearchTemplateFind QuerySearchTemplateFind(IGeminiRequestContext requestContext, Guid id)
            {
                return SearchTemplateFind.QuerySearchTemplateFind(requestContext, id);
            }

            public ISearchTemplateFind[] QuerySearchTemplateFinds(IGeminiRequestContext requestContext)
            {
                return SearchTemplateFind.QuerySearchTemplateFinds(requestContext);
            }

            /// <summary>
            /// An update passes the full set of template values, not only the changed ones, and
            /// returns the resulting item.
            /// </summary>
            public ISearchTemplateItem UpdateSearchTemplate(IGeminiRequestContext requestContext, Guid id, string name, string description,
                string searchQuery, SearchTemplateAvailability availability, bool includesScopeItems)
            {
                return SearchTemplateItem.UpdateSearchTemplate(
                    requestContext, id, name, description, searchQuery, availability, includesScopeItems);
            }

            public ISearchTemplateFind UpdateSearchTemplateFind(IGeminiRequestContext requestContext, Guid id, int count, int startIndex, string nameFilter, bool privateOnly)
            {
                return SearchTemplateFind.UpdateSearchTemplateFind(requestContext, id, count,
                    startIndex, nameFilter, privateOnly);
            }
        }

        /// <summary>
        /// Each concrete handler supplies these entry points for listing children, invoking
        /// methods, reading items, and setting and validating items.
        /// </summary>
        public abstract ConfigurationAPI.ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationAPI.ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext,
            ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method);

        public abstract ConfigurationAPI.ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);
        public abstract ConfigurationAPI.ValidateResult SetItem(IGeminiRequestContext requestContext,
            ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ConfigurationAPI.ValidateResult ValidateItem(IGeminiRequestContext requestContext,
            ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);
    }
}
