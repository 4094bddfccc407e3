/*
 * Static helpers for server operations beyond plain create, read, update and delete: monitor and
 * view actions, view creation, view item id changes, site attach, detach and authorization, role
 * copying and source queries. Ids go to the server as strings. Several helpers then overwrite the
 * local object's ObjectProperties with the server's reply, which replaces local unsaved edits.
 * Create, attach and copy build or fill an object from the reply and add it to the matching
 * GenericRepository cache, while detach removes it. The query helpers build new objects with a
 * final constructor argument of true and do not cache them.
 */
using System;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    internal class GenericRepositoryFunctions
    {
        internal static void ApplyLayout(IVmoRepositories repositories, Guid layoutId, Monitor monitor)
        {
            // Only properties are replaced from the reply; relations stay as they were.
            VMOWebserviceObject webObj = repositories.ServerCommunication.ApplyLayout(monitor.Id.ToString(), layoutId.ToString());
            monitor.ObjectProperties = webObj.Properties;
        }

        internal static void ApplyCamerasToMonitorView(IVmoRepositories repositories, Monitor monitor, Guid[] cameraIds, Guid[] cameraGroupIds, int fromPosition)
        {
            // cameraIds and cameraGroupIds must not be null, because LINQ Select throws
            // ArgumentNullException on a null source. Empty arrays send empty lists.
            VMOWebserviceObject webObj = repositories.ServerCommunication.ApplyCamerasToMonitorView(monitor.Id.ToString(), cameraIds.Select(i => i.ToString()).ToArray(), cameraGroupIds.Select(i => i.ToString()).ToArray(), fromPosition);
            monitor.ObjectProperties = webObj.Properties;
        }

        internal static void ApplyCamerasAndLayoutToMonitorView(IVmoRepositories repositories, Monitor monitor, Guid[] cameraIds, Guid[] cameraGroupIds, int fromPosition, Guid layoutId)
        {
            VMOWebserviceObject webObj = repositories.ServerCommunication.ApplyCamerasAndLayoutToMonitorView(monitor.Id.ToString(), cameraIds.Select(i => i.ToString()).ToArray(), cameraGroupIds.Select(i => i.ToString()).ToArray(), fromPosition, layoutId.ToString());
            monitor.ObjectProperties = webObj.Properties;
        }

        internal static void ApplyViewItemsXmlToMonitorView(IVmoRepositories repositories, Monitor monitor, string[] viewItemsXml, int fromPosition)
        {
            VMOWebserviceObject webObj = repositories.ServerCommunication.ApplyViewItemXmlsToMonitorView(monitor.Id.ToString(), viewItemsXml, fromPosition);
            monitor.ObjectProperties = webObj.Properties;
        }


        internal static void ApplyMonitorStateToMonitor(IVmoRepositories repositories, Monitor monitor, string xmlState)
        {
            // The server reply is not read, so the monitor's local properties are not refreshed.
            repositories.ServerCommunication.ApplyMonitorStateToMonitor(monitor.Id.ToString(), xmlState);
        }

        public static void ApplyTextAndLayoutToMonitorView(IVmoRepositories repositories, Monitor monitor, string message, int viewPosition, Guid layoutId)
        {
            VMOWebserviceObject webObj = repositories.ServerCommunication.ApplyTextAndLayoutToMonitorView(monitor.Id.ToString(), message, viewPosition, layoutId.ToString());
            monitor.ObjectProperties = webObj.Properties;
        }

        internal static void RemoveCamerasFromMonitorView(IVmoRepositories repositories, Monitor monitor, Guid[] cameraIds, Guid[] cameraGroupIds)
        {
            // Does not refresh the monitor locally, and null arrays throw as in the apply methods.
            repositories.ServerCommunication.RemoveCamerasFromMonitorView(monitor.Id.ToString(), cameraIds.Select(i => i.ToString()).ToArray(), cameraGroupIds.Select(i => i.ToString()).ToArray());
        }

        internal static void ClearViewItem(IVmoRepositories repositories, ViewItem viewItem)
        {
            // Only the view item's properties are refreshed; its cache entry is untouched.
            VMOWebserviceObject webObj = repositories.ServerCommunication.ClearViewItem(viewItem.Id.ToString());
            viewItem.ObjectProperties = webObj.Properties;
        }

        internal static void ClearView(IVmoRepositories repositories, View view)
        {
            VMOWebserviceObject webObj = repositories.ServerCommunication.ClearView(view.Id.ToString());
            view.ObjectProperties = webObj.Properties;
        }

        internal static void ApplyViewToView(IVmoRepositories repositories, Guid sourceViewId, View view)
        {
            VMOWebserviceObject webObj = repositories.ServerCommunication.ApplyViewToView(sourceViewId.ToString(), view.Id.ToString());
            view.ObjectProperties = webObj.Properties;
        }

        /// <summary>
        /// Creates the view including its view items in one SOAP call
        /// </summary>
        internal static void CreateView(IVmoRepositories repositories, View view)
        {
            // The two lists are filled in step, so index i of each belongs to the same view item.
            // A null CustomViewItem sends two empty arrays.
            var viewItemProperties = new System.Collections.Generic.List<VmoPropertyCollection>();
            var viewItemCustomProperties = new System.Collections.Generic.List<CustomPropertyCollection>();

            if (view.CustomViewItem != null)
                foreach (var viewItem in view.CustomViewItem)
                {
                    viewItemProperties.Add(viewItem.ObjectProperties);
                    viewItemCustomProperties.Add(viewItem.CustomProperties);
                }

            var webObj = repositories.ServerCommunication.CreateView(view.ViewGroupId, view.ObjectProperties, view.GetCustomProperties(),
                viewItemProperties.ToArray(), viewItemCustomProperties.ToArray());
            view.ObjectProperties = webObj.Properties;
            view.Relations = webObj.Relations;
            // The id must be set before AddToCache because the cache is keyed by InternalId. The
            // view items themselves are not added to any cache here.
            view.InternalId = webObj.Id;
            repositories.GetGenericRepository<View>().AddToCache(view);
        }

        internal static void ChangeViewItemId(IVmoRepositories repositories, ViewItem viewItem, string newId, string viewId)
        {
            // Order matters: the entry is removed under the old id before InternalId changes, then
            // added under the new id. Removing after the change would miss the old key and leave a
            // stale entry with its Deleted handler and registration.
            repositories.ServerCommunication.ChangeViewItemId(viewItem.InternalId, newId, viewId);
            repositories.GetGenericRepository<ViewItem>().RemoveFromCache(viewItem.InternalId);
            viewItem.InternalId = newId;
            repositories.GetGenericRepository<ViewItem>().AddToCache(viewItem);
        }

        internal static ChildSite AttachChildSite(IVmoRepositories repositories, Guid childSiteId, AddressCollection addresses, string childSiteVersion)
        {
            var webObj = repositories.ServerCommunication.AttachChildSite(childSiteId.ToString(), addresses, childSiteVersion);
            // The ChildSite is built directly with false and cached in the Site repository, so
            // that cache holds ChildSite instances.
            var obj = new ChildSite(webObj.Id, webObj.Properties, webObj.Relations, repositories, false);
            repositories.GetGenericRepository<Site>().AddToCache(obj);
            return obj;
        }

        internal static void DetachChildSite(IVmoRepositories repositories, ChildSite childSite)
        {
            // The site leaves the cache only if the server detach returns without throwing.
            repositories.ServerCommunication.DetachSite(childSite.InternalId);
            repositories.GetGenericRepository<Site>().RemoveFromCache(childSite.InternalId);
        }

        internal static MasterSite AttachMasterSite(IVmoRepositories repositories, Guid masterSiteId, AddressCollection addresses, string masterSiteVersion)
        {
            var webObj = repositories.ServerCommunication.AttachMasterSite(masterSiteId.ToString(), addresses, masterSiteVersion);
            // Like AttachChildSite, the MasterSite instance goes into the Site repository cache.
            var obj = new MasterSite(webObj.Id, webObj.Properties, webObj.Relations, repositories, false);
            repositories.GetGenericRepository<Site>().AddToCache(obj);
            return obj;
        }

        internal static void AuthorizeMasterSite(IVmoRepositories repositories, MasterSite masterSite)
        {
            // The call takes no id. The reply refreshes the given masterSite's properties, and its
            // relations stay unchanged.
            var webObject = repositories.ServerCommunication.AuthorizeMasterSite();
            repositories.GetGenericRepository<Site>().RefreshObjectInternal(masterSite, webObject);
        }

        internal static SystemMonitorStateSource[] QuerySystemsMonitorStateSourcesByType(IVmoRepositories repositories, string[] types)
        {
            // Null or empty types throw before any server call. A null reply returns null, not an
            // empty array.
            if (types == null || types.Length == 0)
            {
                throw new ArgumentException("The types array is either null or empty", "types");
            }
            VMOWebserviceObject[] webObjs = repositories.ServerCommunication.QuerySystemMonitorStateSourcesByTypes(types);
            if (webObjs == null)
            {
                return null;
            }
            return webObjs.Select(g => new SystemMonitorStateSource(g.Id, g.Properties, g.Relations, repositories, true)).ToArray();
        }

        internal static SystemMonitorStateSource[] QuerySystemsMonitorStateSourcesByIds(IVmoRepositories repositories, string[] ids)
        {
            // Same rules as the query by types: empty input throws, a null reply returns null, and
            // the results are not cached.
            if (ids == null || ids.Length == 0)
            {
                throw new ArgumentException("the ids array is either null or empty", "ids");
            }
            VMOWebserviceObject[] webObjs = repositories.ServerCommunication.QuerySystemMonitorStateSourcesByIds(ids);
            if (webObjs == null)
            {
                return null;
            }
            return webObjs.Select(g => new SystemMonitorStateSource(g.Id, g.Properties, g.Relations, repositories, true)).ToArray();
        }

        internal static RuleSource[] QueryAllRuleSources(IVmoRepositories repositories)
        {
            // Has no argument check; a null reply is passed back as null.
            VMOWebserviceObject[] webObjs = repositories.ServerCommunication.QueryAllRuleSources();
            if (webObjs == null)
            {
                return null;
            }
            return webObjs.Select(g => new RuleSource(g.Id, g.Properties, g.Relations, repositories, true)).ToArray();
        }

        internal static Role CopyRole(Role sourceRole, string name, string description)
        {
            // Uses sourceRole's repositories, so the copy goes to the same server and cache as the
            // source role.
            var roleWebObj = sourceRole.Repositories.ServerCommunication.CopyRole(sourceRole.InternalId, name, description);
            var obj = new Role(roleWebObj.Id, roleWebObj.Properties, roleWebObj.Relations, sourceRole.Repositories, false);
            sourceRole.Repositories.GetGenericRepository<Role>().AddToCache(obj);
            return obj;
        }
    }
}
