/*
 * A saved search template record, with static operations that read, create, update and delete
 * templates through a search template data component scoped to the user's SID. Any availability
 * other than Private requires the SaveSearch permission that fits the operation: READ_, CREATE_,
 * EDIT_ or DELETE_PUBLIC_SEARCH at "/". Each write generates a new session Guid and hands it to
 * the component. It then logs that session with the caller's account name and IP, and finally
 * fires a "SaveSearches" configuration-changed notification for the template id.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer.SearchTemplate
{
    public sealed class SearchTemplateItem : ISearchTemplateItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string SearchQuery { get; set; }
        public SearchTemplateAvailability Availability { get; set; }
        public bool IncludesScopeItems { get; set; }

        internal static ISearchTemplateItem QuerySearchTemplate(IGeminiRequestContext requestContext, Guid id)
        {
            requestContext.NullCheck();

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                // Availability is only known from the stored record, so the item is loaded before
                // the check. A denied caller gets the exception, not the item.
                var item = component.QuerySearchTemplate(requestContext.AuthenticatedUserSid, id);
                if (item.Availability != SearchTemplateAvailability.Private)
                {
                    requestContext.GetSecurityManagerService()
                    .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "READ_PUBLIC_SEARCH", "/");
                }

                return item;
            }
        }

        internal static ISearchTemplateItem CreateSearchTemplate(IGeminiRequestContext requestContext,
                                                                 Guid id,
                                                                 string name,
                                                                 string description,
                                                                 string searchQuery,
                                                                 SearchTemplateAvailability availability,
                                                                 bool includesScopeItems)
        {
            requestContext.NullCheck();

            // The check runs before any write, so a denied caller creates nothing.
            if (availability != SearchTemplateAvailability.Private)
            {
                requestContext.GetSecurityManagerService()
                    .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "CREATE_PUBLIC_SEARCH", "/");
            }

            ISearchTemplateItem resultItem;
            // This one Guid links the component's change to the session log entry written
            // afterwards.
            var sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                resultItem = component.CreateSearchTemplate(requestContext.AuthenticatedUserSid, id, name, description,
                                                            searchQuery, availability, includesScopeItems, sessionId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            // The notification is sent only after the component is disposed and the log is
            // written. If either step throws, nothing is fired. The id is formatted with Guid's
            // default hyphenated form.
            Integration.FireConfigurationChanged(requestContext, "SaveSearches", id.ToString(), EventAction.Added, name);
            return resultItem;
        }

        internal static ISearchTemplateItem UpdateSearchTemplate(IGeminiRequestContext requestContext,
                                                                 Guid id,
                                                                 string name,
                                                                 string description,
                                                                 string searchQuery,
                                                                 SearchTemplateAvailability availability,
                                                                 bool includesScopeItems)
        {
            requestContext.NullCheck();

            // The check uses both the availability being written and the stored one.
            SearchTemplateAvailability storedAvailability;
            // The stored availability is read with its own component, which is disposed before the
            // check. The write opens a second one. For example, stored public with new private
            // still needs EDIT_PUBLIC_SEARCH, while private to private needs none.
            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                storedAvailability = component.QuerySearchTemplate(requestContext.AuthenticatedUserSid, id).Availability;
            }
            if (availability != SearchTemplateAvailability.Private || storedAvailability != SearchTemplateAvailability.Private)
            {
                requestContext.GetSecurityManagerService()
                    .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "EDIT_PUBLIC_SEARCH", "/");
            }

            ISearchTemplateItem resultItem;
            var sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                resultItem = component.UpdateSearchTemplate(requestContext.AuthenticatedUserSid, id, name, description,
                                                            searchQuery, availability, includesScopeItems, sessionId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            Integration.FireConfigurationChanged(requestContext, "SaveSearches", id.ToString(), EventAction.Updated, name);
            return resultItem;
        }

        internal static void DeleteSearchTemplate(IGeminiRequestContext requestContext, Guid id)
        {
            requestContext.NullCheck();

            var sessionId = Guid.NewGuid();

            using (var component = requestContext.CreateSearchTemplateDataComponent())
            {
                try
                {
                    // Only SearchTemplateNotExistException is translated into
                    // SearchTemplateDeleteException. A permission failure from the check passes
                    // through unchanged.
                    var search = component.QuerySearchTemplate(requestContext.AuthenticatedUserSid, id);
                    if (search.Availability != SearchTemplateAvailability.Private)
                    {
                        requestContext.GetSecurityManagerService()
                            .CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.SaveSearch, "DELETE_PUBLIC_SEARCH", "/");
                    }
                }
                catch (SearchTemplateNotExistException)
                {
                    throw new SearchTemplateDeleteException();
                }

                // The delete runs on the same component, and only after the availability check has
                // passed.
                component.DeleteSearchTemplate(requestContext.AuthenticatedUserSid, id, sessionId);
            }

            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            // No name is available for a deleted template, so an empty string is sent as the name.
            Integration.FireConfigurationChanged(requestContext, "SaveSearches", id.ToString(), EventAction.Deleted, string.Empty);
        }
    }
}
