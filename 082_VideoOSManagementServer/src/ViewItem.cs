/*
 * Holds one view item's data and the static operations that read, clear, update and re-id view
 * items through view components. Each changing operation loads the stored item first and picks its
 * check by where the item sits: a video wall id leads to SmartWall OPERATE checks, both plain and
 * time-based, otherwise a view group id leads to a ViewGroup OPERATE check on the group's root,
 * and an item with neither gets no check. After the change, ClearViewItem and UpdateViewItem
 * reload the item, and wall items raise a monitor-view event while others raise a view-item event.
 * Reads split the same way with GENERIC_READ and hide items the caller cannot read or that have
 * neither id.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This class represents a ViewItem.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Have to match interface")]
    public sealed class ViewItem
    {
        /// <summary>
        /// Gets or sets the id of the view item.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Setter has to work during deserialization.")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the position of the view item.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets the definition of this view item.
        /// </summary>
        public string DefinitionXml { get; set; }

        /// <summary>
        /// Gets or sets the id of the user defined that owns this view item.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "It is the id of a view +limitation in file format since all ids are strings.")]
        public string ViewId { get; set; }

        /// <summary>
        /// Gets or sets the custom properties that are part of this item.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "CustomProperties have to be settable.")]
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Gets or sets the parent view group id, or Guid.Empty
        /// </summary>
        public string ViewGroupId { get; set; }

        /// <summary>
        /// Gets or sets the related view group ids, or empty
        /// </summary>
        public string[] RelatedViewGroupIds { get; set; }

        /// <summary>
        /// Gets or sets the monitor id, or Guid.Empty
        /// </summary>
        public string MonitorId { get; set; }

        /// <summary>
        /// Gets or sets the video wall id, or Guid.Empty
        /// </summary>
        public string VideoWallId { get; set; }
        
        /// <summary>
        /// Empties the item through VideoWallFunctionalityComponent, tagged with a new session guid
        /// and the smart client id, then writes that session to the log with the caller's account
        /// and address. The permission check runs before the clear, and the reload comes after it,
        /// so the event and the returned item show the cleared state.
        /// </summary>
        internal static ViewItem ClearViewItem(IGeminiRequestContext requestContext, string viewItemId, string smartClientId)
        {
            System.Guid session = System.Guid.NewGuid();

            ViewItem viewItem;
            using (requestContext.CreateComponent<ViewComponent>())
            {
                viewItem = FindViewItem(requestContext, viewItemId);
            }

            // A missing item is reported as ViewNotFoundException.
            if (viewItem == null)
            {
                throw new ViewNotFoundException();
            }

            // The wall id wins: when both ids are set, only the SmartWall checks run and the view
            // group is not checked.
            if (!string.IsNullOrEmpty(viewItem.VideoWallId))
            {
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", viewItem.VideoWallId);
                // Besides the standing OPERATE right, the time-based check for the same wall is
                // also made before the item is touched.
                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", viewItem.VideoWallId);
            }
            else if (!string.IsNullOrEmpty(viewItem.ViewGroupId))
            {
                // Group items are checked against the root of their group tree, found by
                // ServerGroup.GetRootViewGroupId, not against the item's own group.
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE", ServerGroup.GetRootViewGroupId(requestContext, viewItem.ViewGroupId));
            }
            	
            using (VideoWallFunctionalityComponent component = requestContext.CreateComponent<VideoWallFunctionalityComponent>())
            {
                component.ClearViewItem(viewItemId, session, smartClientId);
            }

            using (requestContext.CreateComponent<ViewComponent>())
            {
                viewItem = FindViewItem(requestContext, viewItemId);
                // The event type is chosen from the reloaded item's wall id.
                if (!string.IsNullOrEmpty(viewItem.VideoWallId))
                {
                    // Wall items report the change as a monitor view change carrying view, monitor
                    // and wall ids; non-wall items report it as a view item change.
                    Integration.FireMonitorViewChanged(requestContext, viewItem.ViewId, viewItem.MonitorId, viewItem.VideoWallId, EventAction.Updated);
                }
                else
                {
                    Integration.FireViewItemChanged(requestContext, viewItem.Id, viewItem.ViewId, EventAction.Updated);
                }
            }

            // The session guid passed to the component ties this log entry to the logged changes
            // of the clear.
            using (Log.VmoLogManager vmoLogHandler = new Log.VmoLogManager(requestContext))
            {
                vmoLogHandler.LogSession(session, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            
            return viewItem;
        }
    
        /// <summary>
        /// Permissions are judged from the stored item, not from the values in the incoming item,
        /// so the check follows where the item already is. The incoming item is then written and
        /// the stored result returned.
        /// </summary>
        internal static ViewItem UpdateViewItem(IGeminiRequestContext requestContext, ViewItem viewItem)
        {
            string id = viewItem.Id;
            // CheckObjectId takes the id by ref, and the possibly rewritten local id is used for
            // every lookup after this.
            Validation.CheckObjectId(ref id, "viewItemId", false);

            ViewItem oldViewItem;
            using (requestContext.CreateComponent<ViewComponent>())
            {
                oldViewItem = FindViewItem(requestContext, id);
            }

            if (oldViewItem == null)
            {
                throw new ViewNotFoundException();
            }

            if (!string.IsNullOrEmpty(oldViewItem.VideoWallId))
            {
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", oldViewItem.VideoWallId);
                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE", oldViewItem.VideoWallId);
            }
            else if (!string.IsNullOrEmpty(oldViewItem.ViewGroupId))
            {
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE", ServerGroup.GetRootViewGroupId(requestContext, oldViewItem.ViewGroupId));
            }
            
            using (ViewComponent componet = requestContext.CreateComponent<ViewComponent>())
            {
                componet.UpdateViewItem(viewItem);
                viewItem = FindViewItem(requestContext, id);
                // The event type follows the old wall id, and the monitor id comes from the old
                // item, while view and wall ids come from the reloaded one; an item that sat on a
                // wall therefore reports a monitor view change.
                if (!string.IsNullOrEmpty(oldViewItem.VideoWallId))
                {
                    Integration.FireMonitorViewChanged(requestContext, viewItem.ViewId, oldViewItem.MonitorId, viewItem.VideoWallId, EventAction.Updated);
                }
                else
                {
                    Integration.FireViewItemChanged(requestContext, viewItem.Id, viewItem.ViewId, EventAction.Updated);
                }
            }

            return viewItem;
        }

        /// <summary>
        /// Change a view item Id from an id to a new Id, without firing an event. This is to be used when creating a new ViewItem having an existing Guid in hand
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="existingId"></param>
        /// <param name="newId"></param>
        /// <param name="fireChangeEvent"></param>
        internal static void ChangeViewItemId(IGeminiRequestContext requestContext, string existingId, string newId, bool fireChangeEvent = true)
        {
            ViewItem oldViewItem;
            using (requestContext.CreateComponent<ViewComponent>())
            {
                oldViewItem = FindViewItem(requestContext, existingId);
            }

            // Same order as the other changes: look up, reject a missing item, then check
            // permissions, and only then change anything.
            if (oldViewItem == null)
            {
                throw new ViewNotFoundException();
            }

            if (!string.IsNullOrEmpty(oldViewItem.VideoWallId))
            {
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "OPERATE",
                                                                                    oldViewItem.VideoWallId);
                requestContext.GetService<SecurityManagerService>().CheckTimeBasedPermission(requestContext, SecurityNamespaceIdentifier.SmartWall,
                    "OPERATE", oldViewItem.VideoWallId);
            }
            else if (!string.IsNullOrEmpty(oldViewItem.ViewGroupId))
            {
                requestContext.GetService<SecurityManagerService>().CheckPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "OPERATE",
                                                                                    ServerGroup.GetRootViewGroupId(requestContext, oldViewItem.ViewGroupId));
            }
            
            using (ViewComponent componet = requestContext.CreateComponent<ViewComponent>())
            {
                componet.ChangeViewItemId(existingId, newId);
                // The view item event carries the new id, because the old id is no longer valid once the
                // change is made. The other values come from the item as it was before the change.
                if (fireChangeEvent)
                {
                    // With fireChangeEvent false no event is raised at all; the default is true.
                    if (!string.IsNullOrEmpty(oldViewItem.VideoWallId))
                    {
                        Integration.FireMonitorViewChanged(requestContext, oldViewItem.ViewId, oldViewItem.MonitorId, oldViewItem.VideoWallId, EventAction.Updated);
                    }
                    else
                    {
                        Integration.FireViewItemChanged(requestContext, newId, oldViewItem.ViewId, EventAction.Updated);
                    }
                }
            }
        }

        /// <summary>
        /// Does no permission check; each caller applies its own, and callers treat null as not
        /// found.
        /// </summary>
        private static ViewItem FindViewItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            using (IViewComponent componet = requestContext.CreateViewComponent())
            {
                return componet.QueryViewItem(viewItemId);
            }
        }

        /// <summary>
        /// Returns null in three cases that callers cannot tell apart: no such item, no
        /// GENERIC_READ on the item's wall or root group, or an item with neither a wall id nor a
        /// group id.
        /// </summary>
        internal static ViewItem QueryViewItem(IGeminiRequestContext requestContext, string viewItemId)
        {
            Validation.CheckObjectId(ref viewItemId, "viewItemId", false);

            ViewItem viewItem;
            using (requestContext.CreateViewComponent())
            {
                viewItem = FindViewItem(requestContext, viewItemId);
            }

            if (viewItem != null)
            {
                // Does security exist or is this accessible by everyone?
                if (!string.IsNullOrEmpty(viewItem.VideoWallId))
                {
                    // The wall read check takes priority, as in the changing operations.
                    if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ",
                                                                                        viewItem.VideoWallId))
                    {
                        return null;
                    }
                }
                else if (!string.IsNullOrEmpty(viewItem.ViewGroupId))
                {
                    // Group items are again judged by their root view group.
                    if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ", ServerGroup.GetRootViewGroupId(requestContext, viewItem.ViewGroupId)))
                    {
                        return null;
                    }
                }
                else
                {
                    //VideoWallId or ViewGroupId is not set...
                    return null;
                }
            }

            return viewItem;
        }

        /// <summary>
        /// Looks the view up through View.QueryView first; when that returns null, the result is an
        /// empty array, never null.
        /// </summary>
        internal static string[] QueryViewItemIds(IGeminiRequestContext requestContext, string viewId)
        {
            string[] result = new string[0];

            View view = View.QueryView(requestContext, viewId);
            if (view != null)
            {
                using (IViewComponent viewComponent = requestContext.CreateViewComponent())
                {
                    // Uses the id of the loaded view, not the passed string.
                    result = viewComponent.QueryViewItemIds(view.Id);
                }
            }

            return result;
        }

        internal static ViewItem[] QueryViewItemsByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            ViewItem[] viewItems;
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // The component's results pass through FilterViewsBasedOnPermissions, so
                // unreadable items are dropped silently instead of causing an error.
                viewItems = FilterViewsBasedOnPermissions(requestContext, viewComponent.QueryViewItemsByIds(ids));
            }

            return viewItems;
        }

        internal static ViewItem[] QueryViewItemsAll(IGeminiRequestContext requestContext)
        {
            ViewItem[] viewItems;
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // Same filtering as QueryViewItemsByIds, applied to every stored item.
                viewItems = FilterViewsBasedOnPermissions(requestContext, viewComponent.QueryViewItemsAll());
            }

            return viewItems;
        }

        /// <summary>
        /// Returns items without any permission filter. Every id is parsed with Guid.Parse before
        /// the query, so a malformed id throws FormatException and nothing is queried.
        /// </summary>
        internal static IEnumerable<ViewItem> QueryViewItemsByViewIds(IGeminiRequestContext requestContext, string[] viewIds)
        {
            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                return viewComponent.QueryViewItemsByViewIds(System.Array.ConvertAll(viewIds, System.Guid.Parse));
            }
        }

        internal static IEnumerable<ViewItem> QueryViewItemsByViewIdsLightweight(IGeminiRequestContext requestContext, string[] viewIds)
        {
            // An empty id list returns an empty array at once, without creating a view component.
            if (viewIds.Length == 0)
                return System.Array.Empty<ViewItem>();

            using (IViewComponent viewComponent = requestContext.CreateViewComponent())
            {
                // Like QueryViewItemsByViewIds, ids are parsed as guids and no permission filter
                // is applied.
                var result = viewComponent.QueryViewItemsByViewIdsLightweight(System.Array.ConvertAll(viewIds, System.Guid.Parse));
                return result;
            }
        }

        /// <summary>
        /// Keeps the input order and drops items the caller cannot read, making one permission call
        /// per item. Example: a readable wall item, a group item whose root group is unreadable and
        /// an item with neither id give a one-element result holding the wall item.
        /// </summary>
        private static ViewItem[] FilterViewsBasedOnPermissions(IGeminiRequestContext requestContext, ViewItem[] viewItemArray)
        {
            List<ViewItem> filteredViewItems = new List<ViewItem>();

            foreach (var viewItem in viewItemArray)
            {
                // The wall id is checked first, so a group id on a wall item is ignored.
                if (!string.IsNullOrEmpty(viewItem.VideoWallId))
                {
                    if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                        SecurityNamespaceIdentifier.SmartWall, "GENERIC_READ", viewItem.VideoWallId))
                    {
                        filteredViewItems.Add(viewItem);
                    }
                }
                else if (!string.IsNullOrEmpty(viewItem.ViewGroupId))
                {
                    if (requestContext.GetSecurityManagerService().HasObjectPermission(requestContext,
                        SecurityNamespaceIdentifier.ViewGroup, "GENERIC_READ", ServerGroup.GetRootViewGroupId(requestContext, viewItem.ViewGroupId)))
                    {
                        filteredViewItems.Add(viewItem);
                    }
                }
            }
            // Items with neither id fall through both branches and are never added.
            return filteredViewItems.ToArray();
        }
    }
}
