/*
 * Declares search template operations in which every member takes the authenticated user's SID as
 * its first argument. Templates are created, updated, queried and deleted by Guid, and the
 * changing calls also take a sessionId. Find objects carry the same count, startIndex,
 * keywordFilter and privateOnly values as the direct FindSearchTemplates overload, and the other
 * FindSearchTemplates overload takes the Guid of one of these finds.
 */
using System;
using VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component exposing functions for working with search templates.
    /// </summary>
    public interface ISearchTemplateComponent : IDisposable
    {
        ISearchTemplateItem QuerySearchTemplate(string authenticatedUserSid, Guid id);

        /// <summary>
        /// Create and Update have the same parameter list, so arguments given in the wrong order
        /// compile for either call without an error.
        /// </summary>
        ISearchTemplateItem CreateSearchTemplate(string authenticatedUserSid, Guid id, string name, string description, string searchQuery, SearchTemplateAvailability availability, bool includesScopeItems, Guid sessionId);

        ISearchTemplateItem UpdateSearchTemplate(string authenticatedUserSid, Guid id, string name, string description, string searchQuery, SearchTemplateAvailability availability, bool includesScopeItems, Guid sessionId);

        void DeleteSearchTemplate(string authenticatedUserSid, Guid id, Guid sessionId);

        ISearchTemplateFind[] QuerySearchTemplateFinds(string authenticatedUserSid);

        ISearchTemplateFind QuerySearchTemplateFind(string authenticatedUserSid, Guid id);

        ISearchTemplateItem[] FindSearchTemplates(string authenticatedUserSid, Guid findId);

        /// <summary>
        /// The count and startIndex arguments select a window of the matches rather than the whole
        /// result.
        /// </summary>
        ISearchTemplateItem[] FindSearchTemplates(string authenticatedUserSid, int count, int startIndex, string keywordFilter, bool privateOnly);

        ISearchTemplateFind CreateSearchTemplateFind(string authenticatedUserSid, int count, int startIndex, string keywordFilter, bool privateOnly);

        ISearchTemplateFind UpdateSearchTemplateFind(string authenticatedUserSid, Guid id, int count, int startIndex, string keywordFilter, bool privateOnly);
    }
}
