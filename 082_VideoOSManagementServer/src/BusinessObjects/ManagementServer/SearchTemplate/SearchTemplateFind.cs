/*
 * Holds the paging and filter settings of a saved-search "find": count, start index, keyword
 * filter and a private-only flag. It also provides static operations that pass these settings to a
 * search template data component. Every call is scoped to the authenticated user's SID. Each
 * method null-checks the request context and uses a fresh component inside a using block. Whenever
 * the find is not private, READ_PUBLIC_SEARCH is required on the SaveSearch namespace at "/".
 * Default supplies a fixed id, a count of 1000, a start index of 0, an empty filter and public
 * scope.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate
{
    public sealed class SearchTemplateFind : ISearchTemplateFind
    {
        private static readonly Guid _defaultId = new Guid("15FDE99A-A90F-4C58-9160-DDC6233A8A64");
        /// <summary>
        /// Static initializers run in textual order, so _defaultId must stay declared above Default
        /// or Default.Id would be Guid.Empty. The two int defaults are constants, so their position
        /// does not matter.
        /// </summary>
        internal static ISearchTemplateFind Default { get; } = new SearchTemplateFind
                                                               {
                                                                   Id = _defaultId,
                                                                   Count = _defaultCount,
                                                                   StartIndex = _defaultStartIndex,
                                                                   KeywordFilter = string.Empty,
                                                                   PrivateOnly = false
                                                               };

        private const int _defaultCount = 1000;
        private const int _defaultStartIndex = 0;

        public Guid Id { get; set; }
        public int Count { get; set; }
        public int StartIndex { get; set; }
        public string KeywordFilter { get; set; }
        public bool PrivateOnly { get; set; }

        internal static ISearchTemplateFind[] QuerySearchTemplateFinds(IGeminiRequestContext requestContext)
        {
            requestContext.NullCheck();

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                // No permission check is made here. What is returned is scoped only by the user
                // SID passed to the component.
                return component.QuerySearchTemplateFinds(requestContext.AuthenticatedUserSid);
            }
        }

        internal static ISearchTemplateFind QuerySearchTemplateFind(IGeminiRequestContext requestContext, Guid id)
        {
            requestContext.NullCheck();

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                return component.QuerySearchTemplateFind(requestContext.AuthenticatedUserSid, id);
            }
        }

        internal static ISearchTemplateItem[] FindSearchTemplates(IGeminiRequestContext requestContext, Guid id)
        {
            requestContext.NullCheck();

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                // The stored find's PrivateOnly flag decides whether the public-search check runs.
                // The same component is used first to read that flag and then to run the search.
                if (component.QuerySearchTemplateFind(requestContext.AuthenticatedUserSid, id).PrivateOnly == false)
                {
                    requestContext.GetSecurityManagerService()
                        .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "READ_PUBLIC_SEARCH", "/");
                }

                return component.FindSearchTemplates(requestContext.AuthenticatedUserSid, id);
            }
        }

        internal static ISearchTemplateItem[] FindSearchTemplates(IGeminiRequestContext requestContext,
                                                                  int count,
                                                                  int startIndex,
                                                                  string keywordFilter,
                                                                  bool privateOnly)
        {
            requestContext.NullCheck();
            // The check runs before a component is created, so a denied caller never opens one.
            // With privateOnly true, no check is made at all.
            if (privateOnly == false)
            {
                requestContext.GetSecurityManagerService()
                    .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "READ_PUBLIC_SEARCH", "/");
            }

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                return component.FindSearchTemplates(requestContext.AuthenticatedUserSid,
                                                     count,
                                                     startIndex,
                                                     keywordFilter,
                                                     privateOnly);
            }
        }

        internal static ISearchTemplateFind CreateSearchTemplateFind(IGeminiRequestContext requestContext,
                                                                     int count,
                                                                     int startIndex,
                                                                     string keywordFilter,
                                                                     bool privateOnly)
        {
            requestContext.NullCheck();
            // Creating a public find needs the same READ_PUBLIC_SEARCH permission as reading one.
            if (privateOnly == false)
            {
                requestContext.GetSecurityManagerService()
                    .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "READ_PUBLIC_SEARCH", "/");
            }

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                return component.CreateSearchTemplateFind(requestContext.AuthenticatedUserSid,
                                                          count,
                                                          startIndex,
                                                          keywordFilter,
                                                          privateOnly);
            }
        }

        internal static ISearchTemplateFind UpdateSearchTemplateFind(IGeminiRequestContext requestContext,
                                                                     Guid id,
                                                                     int count,
                                                                     int startIndex,
                                                                     string keywordFilter,
                                                                     bool privateOnly)
        {
            requestContext.NullCheck();
            // Only the new privateOnly value is checked, not the stored one. Updating a stored
            // public find to private therefore needs no permission here.
            if (privateOnly == false)
            {
                requestContext.GetSecurityManagerService()
                    .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "READ_PUBLIC_SEARCH", "/");
            }

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                return component.UpdateSearchTemplateFind(requestContext.AuthenticatedUserSid,
                                                          id,
                                                          count,
                                                          startIndex,
                                                          keywordFilter,
                                                          privateOnly);
            }
        }
    }
}
