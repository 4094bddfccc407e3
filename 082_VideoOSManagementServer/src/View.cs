using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a view.
    /// </summary>
    public sealed class View
    {

        #region Public Properties
        /// <summary>
        /// Gets or sets the id of the view.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the view.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the view.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the definition of the view.
        /// </summary>
        public string DefinitionXml { get; set; }

        /// <summary>
        /// The creation date of the view.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The timestamp for the last time the view was modified.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the view items.
        /// </summary>
        public ViewItem[] ViewItems { get; set; }

        /// <summary>
        /// Gets or sets the custom properties.
        /// </summary>
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Gets or sets the view group id.
        /// </summary>
        public string ViewGroupId { get; set; }

        /// <summary>
        /// Gets or sets the related view group ids.
        /// </summary>
        public string[] RelatedViewGroupIds { get; set; }

        /// <summary>
        /// Gets or sets the monitor id.
        /// </summary>
        public string MonitorId { get; set; }

        /// <summary>
        /// Gets or sets the smart wall id.
        /// </summary>
        public string VideoWallId { get; set; }
        #endregion Public Properties

        #region Internal Methods

        #region QUERYS
        /// <summary>
        /// Get all views underneath the specified viewgroup Id, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="parentId">viewGroupId</param>
        /// <returns>a sequence of <see cref="View"/> objects</returns>
        internal static View[] QueryViewsNoSecurity(IGeminiRequestContext requestContext, string parentId)
        {
            // Unlike QueryView, no permission check is made here, so callers must filter the
            // result themselves before showing it to a user.
            View[] views;
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // The component is disposed as soon as the query returns, so the array is the only
                // thing kept from it.
                views = viewComponent.QueryViews(parentId);
            }

            return views;
        }

        /// <summary>
        /// Get the full hierarchy of views for the specified server group, in a single query
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="serverGroupId">Server group ID</param>
        /// <returns>a sequence of <see cref="View"/> objects</returns>
        internal static View[] QueryViewHeriarchyByServerGroupIdNoSecurity(IGeminiRequestContext requestContext, string serverGroupId)
        {
            // Returns the whole tree in one query; no read permission is checked, so the caller
            // decides what the user may see.
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                return viewComponent.QueryViewHierarchyByServerGroupId(serverGroupId);
            }
        }

        /// <summary>
        /// Get all Views, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <returns>a sequence of <see cref="View"/> objects</returns>
        internal static View[] QueryViewAllNoSecurity(IGeminiRequestContext requestContext)
        {
            // Every view in the system comes back, including video wall views, with no permission
            // filtering.
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                return viewComponent.QueryViewAllNoSecurity();
            }
        }

        /// <summary>
        /// Queries for a specific set of views based on their ids.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewIds">The sequence of view ids to query.</param>
        /// <returns>A sequence of views.</returns>
        internal static View[] QueryViewsByIds(IGeminiRequestContext requestContext, string[] viewIds)
        {
            View[] views;
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // Views the user cannot read are dropped without error, so the result may be
                // shorter than viewIds.
                views = FilterViewsBasedOnPermissions(requestContext, viewComponent.QueryViewsByIds(viewIds));
            }

            return views;
        }


        /// <summary>
        /// Gets all view ids from a specified viewGroup.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewGroupId">The id of the viewGroup.</param>
        /// <returns>A sequence of view ids.</returns>
        internal static string[] QueryViewIds(IGeminiRequestContext requestContext, string viewGroupId)
        {
            // Stays empty when the user lacks read access, so callers cannot tell a denied group
            // from an empty one.
            string[] viewIds = new string[0];

            // Permissions are kept on the root view group, so a subgroup's access is decided by
            // its root.
            string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext, viewGroupId);

            // One check on the root covers every view in the group; views are not checked one by
            // one.
            if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ", rootViewGroupId))
            {
                using (IViewComponent viewComponent = requestContext.CreateViewComponent())
                {
                    viewIds = viewComponent.QueryViewIds(viewGroupId);
                }
            }

            return viewIds;
        }

        /// <summary>
        /// Queries a specific view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewId">The id of the view to query.</param>
        /// <returns>A View object. If not found, null.</returns>
        internal static View QueryView(IGeminiRequestContext requestContext, string viewId)
        {
            // The id is validated first, and may be normalised through the ref, before it reaches
            // the database.
            Validation.CheckObjectId(ref viewId, "viewId");
            View view = null;
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                view = viewComponent.QueryView(viewId);

                if (view != null)
                {
                    // A view on a video wall is governed by smart wall permission, and its view
                    // group is then not checked.
                    if (!string.IsNullOrEmpty(view.VideoWallId))
                    {
                        if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                            SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ",
                            view.VideoWallId))
                        {
                            view = null;
                        }
                    }
                    else if (!string.IsNullOrEmpty(view.ViewGroupId))
                    {
                        string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext, view.ViewGroupId);
                        // This overload passes the authenticated user's SID explicitly, unlike the
                        // other read checks in this class.
                        if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                           SecurityNamespaceIdentifier.ViewGroup, requestContext.AuthenticatedUserSid,
                            "GENERIC_READ",
                            rootViewGroupId))
                        {
                            view = null;
                        }
                    }
                    else
                    {
                        // A view with neither a video wall nor a view group is treated as
                        // unreadable.
                        view = null;
                    }
                }

            }

            // A view that does not exist and a view the user may not read give the same exception,
            // so callers cannot tell which one it was.
            if (view == null)
            {
                throw new ViewNotFoundException();
            }

            return view;
        }
        #endregion QUERYS
        #region OPERATIONS
        /// <summary>
        /// Applies the view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="sourceViewId">The id of the view to apply.</param>
        /// <param name="destinationViewId">The id of the view to apply to.</param>
        /// <param name="smartClientId">The id of the smart client performing the operation.</param>
        /// <returns>The new view object of the destination view.</returns>
        internal static View ApplyViewToView(IGeminiRequestContext requestContext, string sourceViewId, string destinationViewId, string smartClientId)
        {
            // One session id covers the whole apply, so the database change and the audit entry
            // written at the end can be matched.
            Guid sessionUid = Guid.NewGuid();

            Validation.CheckObjectId(ref sourceViewId, "sourceViewId");
            Validation.CheckObjectId(ref destinationViewId, "destinationViewId");

            // Both reads go through QueryView, so the user must be able to read both views before
            // any operate check runs.
            View destinationView = QueryView(requestContext, destinationViewId);
            View sourceView = QueryView(requestContext, sourceViewId);

            if (destinationView == null || sourceView == null)
            {
                throw new ViewNotFoundException();
            }
            // The operate check uses the destination only; for the source, read access is enough.
            try
            {
                // check security
                if (!string.IsNullOrEmpty(destinationView.VideoWallId))
                {
                    // A video wall needs both the standing permission and the time-based one, so
                    // operating outside the allowed hours is refused.
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", destinationView.VideoWallId);
                    requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", destinationView.VideoWallId);
                }
                else if (!string.IsNullOrEmpty(destinationView.ViewGroupId))
                {
                    string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext, destinationView.ViewGroupId);
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE", rootViewGroupId);
                }
                //For now, there are no permissions on applying views on front or bad or unknown sections...
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // A security object that has gone missing is reported as a missing view, not as a
                // security error.
                throw new ViewNotFoundException();
            }

            using (ViewComponent viewComponent = requestContext.CreateComponent<ViewComponent>())
            {
                // The destination is re-read after the apply, so the caller gets the stored state
                // and not the object that was passed in.
                viewComponent.ApplyViewToView(sourceViewId, destinationViewId, sessionUid, smartClientId);

                destinationView = FindView(requestContext, destinationViewId);
                string navigatedMonitorId;
                // Monitor views raise a different integration event, which carries both the stored
                // monitor id and the navigated one.
                bool isMonitorView = viewComponent.IsMonitorView(destinationViewId, out navigatedMonitorId);
                if (isMonitorView)
                {
                    Integration.FireMonitorViewChanged(requestContext, destinationViewId, destinationView.MonitorId, navigatedMonitorId, EventAction.Updated);
                    ViewGroupCache.Clear();
                }
                else
                {
                    string parentId = GetParentIdFromId(requestContext, destinationViewId);
                    Integration.FireViewChanged(requestContext, destinationViewId, parentId, EventAction.Updated);
                    ViewGroupCache.Clear();    
                }
            }
            // The session is logged only after the change and the notifications have gone through;
            // if any earlier step throws, no audit entry is written.
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionUid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return destinationView;
        }

        /// <summary>
        /// Creates a view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewGroupId">The id of the view group that the view will item be placed in.</param>
        /// <param name="newView">The view to create.</param>
        /// <returns>A View object.</returns>
        internal static View CreateView(IGeminiRequestContext requestContext, string viewGroupId, View newView)
        {
            // The group id, name and description are checked before any permission lookup, so bad
            // input fails the same way for every user.
            Validation.CheckObjectId(ref viewGroupId, "viewGroupId");
            Validation.CheckName(newView.Name, "name");
            string descr = newView.Description;
            // The description may be changed by validation, so it is written back onto the view
            // before it is stored.
            Validation.CheckDescription(ref descr, "description");
            newView.Description = descr;

            //check security
            try
            {
                string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext,viewGroupId);
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext,SecurityNamespaceIdentifier.ViewGroup, "OPERATE", rootViewGroupId);
            }
            catch (SecurityObjectDoesNotExistException)
            {
                // An unknown group is reported as a missing server group, since the view has
                // nowhere to be placed.
                throw new ServerGroupNotFoundException();
            }
            using (ViewComponent viewComponent = requestContext.CreateComponent<ViewComponent>())
            {
                if (newView.ViewItems != null)
                {
                    foreach (ViewItem viewItem in newView.ViewItems)
                    {
                        // The item ids are set before the view is stored, presumably giving a GUID
                        // to any item that has none.
                        viewItem.Id = GeminiResourceComponent.GetGuid(viewItem.Id);
                    }
                }

                // The view id is settled first, because the stored view is re-read by that same
                // id.
                newView.Id = GeminiResourceComponent.GetGuid(newView.Id);
                viewComponent.CreateView(viewGroupId, newView);
                // The caller gets the stored copy; the object passed in is replaced.
                newView = FindView(requestContext, newView.Id);

                string parentId = GetParentIdFromId(requestContext, newView.Id);
                Integration.FireViewChanged(requestContext, newView.Id, parentId, EventAction.Added);
                ViewGroupCache.Clear();
            }

            return newView;
        }


        /// <summary>
        /// Updates the view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="view">The view to update.</param>
        /// <returns>A View object.</returns>
        internal static View UpdateView(IGeminiRequestContext requestContext, View view)
        {
            // There is no id validation here; a view that is not found comes back from the lookup
            // as null.
            Validation.CheckName(view.Name, "name");
            string descr = view.Description;
            Validation.CheckDescription(ref descr, "description");
            view.Description = descr;
            // FindView does no read check, so a missing view is told apart from a permission
            // failure, which comes later from CheckPermission.
            View viewToUpdate = FindView(requestContext, view.Id);
            if (viewToUpdate == null)
            {
                throw new ViewNotFoundException();
            }
            try
            {
                //check security
                if (!string.IsNullOrEmpty(viewToUpdate.VideoWallId))
                {
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", viewToUpdate.VideoWallId);
                    requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", viewToUpdate.VideoWallId);
                }
                else if (!string.IsNullOrEmpty(viewToUpdate.ViewGroupId))
                {
                    string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext,viewToUpdate.ViewGroupId);
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE", rootViewGroupId);
                }
                //For now, there are no permissions on updating views on front or bad or unkown sections...
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new ViewNotFoundException();
            }
            // The input view is stored as given; the id, group and wall found earlier only decide
            // which permission check is made.
            using (ViewComponent viewComponent = requestContext.CreateComponent<ViewComponent>())
            {
                viewComponent.UpdateView(view);
                view = FindView(requestContext, view.Id);
                string navigatedMonitorId;
                bool isMonitorView = viewComponent.IsMonitorView(view.Id, out navigatedMonitorId);
                // On the monitor path the view group cache is left as it is; only the other path
                // clears it.
                if (isMonitorView)
                {
                    Integration.FireMonitorViewChanged(requestContext, view.Id, view.MonitorId, navigatedMonitorId, EventAction.Updated);
                }
                else
                {
                    string parentId = GetParentIdFromId(requestContext, view.Id);

                    Integration.FireViewChanged(requestContext, view.Id, parentId, EventAction.Updated);
                    ViewGroupCache.Clear();
                }
            }

            return view;
        }

        /// <summary>
        /// Deletes the view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewId">The id of the view to delete.</param>
        internal static void DeleteView(IGeminiRequestContext requestContext, string viewId)
        {
            // Views on a video wall cannot be deleted here; that check runs before any permission
            // lookup.
            Validation.CheckObjectId(ref viewId, "viewId");
            View view = FindView(requestContext, viewId);
            if (view == null)
            {
                throw new RemoveNonExistingViewException();
            }

            // An InvalidOperationException is thrown even when the user has full smart wall
            // rights.
            if (!string.IsNullOrEmpty(view.VideoWallId))
            {
                //Cannot delete view covering smart walls. Must do this through smart walls.
                throw new InvalidOperationException();
            }
            else if (!string.IsNullOrEmpty(view.ViewGroupId))
            {
                try
                {
                    // check security  
                    string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext,view.ViewGroupId);
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE", rootViewGroupId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    throw new RemoveNonExistingViewException();
                }
            }
            //For now, there are no permissions on deleting views on front or bad or unknown sections...

            using (ViewComponent viewComponent = requestContext.CreateComponent<ViewComponent>())
            {
                // The parent id is read before the delete, because the view's link to its server
                // group is gone once it is deleted.
                string parentId = GetParentIdFromId(requestContext, viewId);
                viewComponent.DeleteView(viewId);
                // Integrations hear about the delete only after it has succeeded, and the cache is
                // cleared after them.
                Integration.FireViewChanged(requestContext, viewId, parentId, EventAction.Deleted);
                ViewGroupCache.Clear();
            }
        }
        #endregion OPERATIONS

        /// <summary>
        /// Gets the id of the parent view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewItemId">The id of the view item.</param>
        /// <returns>A string with the id.</returns>
        internal static string GetIdFromItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            string id;
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                id = viewComponent.GetIdFromItem(viewItemId);
            }

            return id;
        }

        private static string GetParentIdFromId(IGeminiRequestContext requestContext, string viewId)
        {
            string parentId;

            using (IServerGroupComponent serverGroupComponent = requestContext.CreateServerGroupComponent())
            {
                // The parent of a view is looked up as a server group id, not a view group id;
                // integrations get it as the parent in change events.
                parentId = serverGroupComponent.GetServerGroupIdFromItem(viewId);
            }

            return parentId;
        }

        /// <summary>
        /// Clears the view.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewId">The id of the view to clear.</param>
        /// <param name="smartClientId">The id of the smart client performing the operation.</param>
        /// <returns>The cleared view.</returns>
        internal static View ClearView(IGeminiRequestContext requestContext, string viewId, string smartClientId)
        {
            View view;
            Guid sessionUid = Guid.NewGuid();

            Validation.CheckObjectId(ref viewId, "viewId");
            // QueryView already throws when the view is missing or unreadable, so the user must be
            // able to read the view before the operate check.
            View viewToUpdate = QueryView(requestContext, viewId);
            if (viewToUpdate == null)
            {
                throw new ViewNotFoundException();
            }
            try
            {
                //check security
                if (!string.IsNullOrEmpty(viewToUpdate.VideoWallId))
                {
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", viewToUpdate.VideoWallId);
                    requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", viewToUpdate.VideoWallId);
                }
                else if (!string.IsNullOrEmpty(viewToUpdate.ViewGroupId))
                {
                    string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext,viewToUpdate.ViewGroupId);
                    requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE", rootViewGroupId);
                }
                //For now, there are no special permissions on clearing any views
            }
            catch (SecurityObjectDoesNotExistException)
            {
                throw new ViewNotFoundException();
            }

            // The definition stays null when no smart client id is given, and the clear is then
            // run without a changed definition.
            var xmlDefinition = (string)null;

            if (smartClientId != null)
            {
                var viewDocument = new XmlDocument();

                // LoadXml throws on a null or badly formed definition, and that happens before
                // anything is changed.
                viewDocument.LoadXml(viewToUpdate.DefinitionXml);

                // Only a root element named "view" is touched; if there is none, the node is null
                // and the next line throws.
                var viewXmlNode = viewDocument.SelectSingleNode("/view");

                // The attribute is added only when missing, so the view never ends up with two
                // smartClientId attributes.
                if (!XmlNodeExtensions.HasAttribute<string>(viewXmlNode, "smartClientId", out var oldValue, false))
                    viewXmlNode.Attributes.Append(viewDocument.CreateAttribute("smartClientId"));

                // Any earlier smart client id is overwritten, so the last client to clear the view
                // is the one recorded.
                viewXmlNode.Attributes["smartClientId"].Value = smartClientId;

                xmlDefinition = viewDocument.OuterXml;
            }

            // The clear runs through the video wall component for every kind of view, and the
            // session id passes into it.
            using (var component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
                component.ClearView(viewId, sessionUid, xmlDefinition, smartClientId);

            using (ViewComponent viewComponent = requestContext.CreateComponent<ViewComponent>())
            {
                view = FindView(requestContext, viewId);
                string navigatedMonitorId;
                bool isMonitorView = viewComponent.IsMonitorView(viewId, out navigatedMonitorId);
                if (isMonitorView)
                {
                    Integration.FireMonitorViewChanged(requestContext, viewId, view.MonitorId, navigatedMonitorId, EventAction.Updated);
                }
                else
                {
                    string parentId = GetParentIdFromId(requestContext, viewId);
                    Integration.FireViewChanged(requestContext, viewId, parentId, EventAction.Updated);
                }
            }
            // The cache is cleared for both monitor and non-monitor views, unlike in UpdateView.
            ViewGroupCache.Clear();
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionUid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return view;
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Finds a view by its id, without security filtering.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewId">The id of the view.</param>
        /// <returns>The view, or null if not found.</returns>
        private static View FindView(IGeminiRequestContext requestContext, string viewId)
        {
            // No permission filtering is done, so this may only back checks that run after it or
            // internal lookups.
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                return viewComponent.QueryView(viewId);
            }
        }

        /// <summary>
        /// Filters the views based on permissions.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewArray">The views to filter.</param>
        /// <returns>The views the user is allowed to read.</returns>
        private static View[] FilterViewsBasedOnPermissions(IGeminiRequestContext requestContext, View[] viewArray)
        {
            List<View> results = new List<View>();

            // A null array throws here; an empty array gives an empty result.
            foreach (View view in viewArray)
            {
                // The smart wall permission decides for a wall view, whatever its view group is.
                if (!string.IsNullOrEmpty(view.VideoWallId))
                {
                    if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", view.VideoWallId))
                    {
                        results.Add(view);
                    }
                }
                else if (!string.IsNullOrEmpty(view.ViewGroupId))
                {
                    // The root is looked up again for each view; views in the same group cause
                    // repeated lookups.
                    string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext,view.ViewGroupId);

                    if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ", rootViewGroupId))
                    {
                        results.Add(view);
                    }
                }
            }


            // Views with neither a wall nor a group are left out without error.
            return results.ToArray();
        }
        #endregion Private Methods



        #region Item internal methods

        /// <summary>
        /// QUERY: Get all ViewItems underneath the specified viewGroupId, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="serverGroupId">Server group ID</param>
        internal static ViewItem[] QueryViewItemHeriarchyByServerGroupIdNoSecurity(IGeminiRequestContext requestContext, string serverGroupId)
        {
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                return viewComponent.QueryViewItemHierarchyByServerGroupId(serverGroupId);
            }
        }

        /// <summary>
        /// QUERY: Get all ViewItems, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        internal static ViewItem[] QueryViewItemsAllNoSecurity(IGeminiRequestContext requestContext)
        {
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                return viewComponent.QueryViewItemsAll();
            }
        }
        /// <summary>
        /// QUERY: Get all ViewItems for the supplied list of viewIds, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        internal static ViewItem[] QueryViewItemsByViewIdsNoSecurity(IGeminiRequestContext requestContext, string[] viewIds)
        {
            // Returning early saves a database round trip for an empty list.
            if (viewIds.Length == 0)
            {
                return Array.Empty<ViewItem>();
            }
            
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // Guid.Parse throws FormatException on any id that is not a GUID, so one bad id
                // fails the whole query.
                return viewComponent.QueryViewItemsByViewIds(Array.ConvertAll(viewIds, id => Guid.Parse(id))).ToArray();
            }
        }

        /// <summary>
        /// QUERY: Get view information for the supplied list of view group ids, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="groupIds">IDs of view groups to request the list of views for</param>
        internal static IEnumerable<View> QueryViewsByGroupIdsNoSecurity(IGeminiRequestContext requestContext, string[] groupIds)
        {
            if (groupIds.Length == 0)
            {
                // A shared empty array is returned for an empty list, with no database call.
                return Array.Empty<View>();
            }

            using (var viewComponent = requestContext.CreateViewComponent())
            {
                // This is an IEnumerable; if the component returns a lazy sequence, enumerating it
                // after disposal could fail.
                return viewComponent.QueryViewsByGroupIds(Array.ConvertAll(groupIds, id => Guid.Parse(id)));
            }
        }

        /// <summary>
        /// Queries for view items based on view id, without security filtering
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewId">The viewId.</param>
        /// <returns>A sequence of view items.</returns>
        internal static ViewItem[] QueryViewItemsNoSecurity(IGeminiRequestContext requestContext, string viewId)
        {
            ViewItem[] viewItems = new ViewItem[0];

            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // Two queries are made: first the item ids of the view, then the items for those
                // ids.
                string[] viewItemIds = viewComponent.QueryViewItemIds(viewId);
                viewItems = viewComponent.QueryViewItemsByIds(viewItemIds);
            }

            return viewItems;
        }

        /// <summary>
        /// Queries for a set of view items based on view id.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewId">The id of the view.</param>
        /// <returns>A sequence of view items.</returns>
        internal static ViewItem[] QueryViewItems(IGeminiRequestContext requestContext, string viewId)
        {
            ViewItem[] viewItems = new ViewItem[0];
            // QueryView throws for missing or unreadable views, so the read checks below repeat
            // the ones it made.
            View view = QueryView(requestContext, viewId);

            if (view != null)
            {
                if (!string.IsNullOrEmpty(view.VideoWallId))
                {
                    if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", view.VideoWallId))
                    {
                        return viewItems;
                    }
                }
                else if (!string.IsNullOrEmpty(view.ViewGroupId))
                {
                    string rootViewGroupId = ServerGroup.GetRootViewGroupId(requestContext,view.ViewGroupId);
                    if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ", rootViewGroupId))
                    {
                        return viewItems;
                    }
                }
                else
                {
                    // A view with neither a wall nor a group gets no items, as in QueryView.
                    return viewItems;
                }
                // Once permission has passed, the items are loaded without further filtering.
                return QueryViewItemsNoSecurity(requestContext, viewId);
            }

            return viewItems;
        }

        /// <summary>
        /// Gets the view item.
        /// </summary>
        /// <param name="requestContext">The context of the request.</param>
        /// <param name="viewItemId">The id of the view item.</param>
        /// <returns>The view item.</returns>
        internal static ViewItem QueryViewItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // No permission check is made on a single item; the caller is responsible for
                // access.
                return viewComponent.QueryViewItem(viewItemId);
            }
        }
        #endregion Item internal methods
    }
}
