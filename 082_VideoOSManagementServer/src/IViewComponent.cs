using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for an object that contains all the view related public methods.
    /// </summary>
    public interface IViewComponent : IDisposable
    {
        #region Views

        /// <summary>
        /// Create a view.
        /// </summary>
        /// <param name="parentId">Guid of views parent to create view at</param>
        /// <param name="view">View to create</param>
        void CreateView(string parentId, View view);

        /// <summary>
        /// Query view guids directly under viewgroup.
        /// </summary>
        /// <param name="viewGroupId">The viewgroup to search for Views in</param>
        /// <returns>List of view Guids</returns>
        string[] QueryViewIds(string viewGroupId);

        /// <summary>
        /// Fetch views with given guids
        /// </summary>
        /// <param name="viewIds">Guids of views to fetch</param>
        /// <returns>List of found View objects</returns>
        View[] QueryViewsByIds(string[] viewIds);

        /// <summary>
        /// Fetch views belonging to the given viewgroups
        /// </summary>
        /// <param name="groupIds">Guids of the viewgroups</param>
        /// <returns>Found View objects</returns>
        IEnumerable<View> QueryViewsByGroupIds(Guid[] groupIds);

        /// <summary>
        /// Query views in a hierarchy.
        /// </summary>
        /// <param name="parentId">Guid of viewgroup to start building the hierarchy from |Guid of monitor to check in hierarchy for</param>
        /// <returns>List of found View objects</returns>
        View[] QueryViews(string parentId);

        /// <summary>
        /// Query for all views using only ServerGroupId (and no ClientId)
        /// </summary>
        /// <param name="serverGroupId">ServerGroupId</param>
        /// <returns>List of View with correct ServerGroupId</returns>
        View[] QueryViewHierarchyByServerGroupId(string serverGroupId);

        /// <summary>
        /// Query views by ServerGroupId or ClientId
        /// </summary>
        /// <returns>List of View</returns>
        View[] QueryViewAllNoSecurity();

        /// <summary>
        /// Query for a view guid
        /// </summary>
        /// <param name="viewId">The view guid to query for</param>
        /// <returns>View with given Id</returns>
        View QueryView(string viewId);

        /// <summary>
        /// Update a view
        /// </summary>
        /// <param name="view">The view object that holds a view that will update a view with same guid</param>
        void UpdateView(View view);

        /// <summary>
        /// Delete a view from a hierarchy
        /// </summary>
        /// <param name="viewId">Guid of the view to delete</param>
        void DeleteView(string viewId);

        #endregion

        #region ViewItems

        /// <summary>
        /// Create new viewItem at a view.
        /// </summary>
        /// <param name="viewId">Guid of view to create the viewItem at</param>
        /// <param name="viewItem">The viewItem object to create</param>
        void CreateViewItem(string viewId, ViewItem viewItem);

        /// <summary>
        /// Query for viewItems connected to a view.
        /// </summary>
        /// <param name="viewId">Guid of view to fetch viewItems from</param>
        /// <returns>List of found viewItem ids</returns>
        string[] QueryViewItemIds(string viewId);

        /// <summary>
        /// Query for a viewItem with given guid.
        /// </summary>
        /// <param name="viewItemId">Guid of the viewItem to fetch</param>
        /// <returns>ViewItem with given guid</returns>
        ViewItem QueryViewItem(string viewItemId);

        /// <summary>
        /// Fetch viewItems with given guids
        /// </summary>
        /// <param name="viewItemIds">Guids of viewItems to fetch</param>
        /// <returns>List of found ViewItem objects</returns>
        ViewItem[] QueryViewItemsByIds(string[] viewItemIds);

        /// <summary>
        /// Fetch viewItems belonging to the given views
        /// </summary>
        /// <param name="viewIds">Guids of the views</param>
        /// <returns>Found ViewItem objects</returns>
        IEnumerable<ViewItem> QueryViewItemsByViewIds(Guid[] viewIds);

        /// <summary>
        /// Fetch lightweight viewItems belonging to the given views
        /// </summary>
        /// <param name="viewIds">Guids of the views</param>
        /// <returns>Found ViewItem objects</returns>
        IEnumerable<ViewItem> QueryViewItemsByViewIdsLightweight(Guid[] viewIds);

        /// <summary>
        /// Query all viewItems in a hierarchy using only ServerGroupId (and no ClientId)
        /// </summary>
        /// <param name="serverGroupId">ServerGroupId</param>
        /// <returns>List of ViewItem with correct ServerGroupId</returns>
        ViewItem[] QueryViewItemHierarchyByServerGroupId(string serverGroupId);

        /// <summary>
        /// Queries all viewItem using id, server group id and client id (no security check)
        /// </summary>
        /// <returns>List of ViewItem</returns>
        ViewItem[] QueryViewItemsAll();

        /// <summary>
        /// Update a viewItem.
        /// </summary>
        /// <param name="viewItem">ViewItem to update</param>
        void UpdateViewItem(ViewItem viewItem);

        #endregion

        #region Other

        /// <summary>
        /// Apply a sources view to another view.
        /// </summary>
        /// <param name="sourceViewId">The view to apply</param>
        /// <param name="destinationViewId">The view to be replaced</param>
        /// <param name="sessionId">Session guid</param>
        /// <param name="clientId">Id of client requesting apply</param>
        void ApplyViewToView(string sourceViewId, string destinationViewId, Guid sessionId, string clientId);

        /// <summary>
        /// Change viewItem id when copy is dropped in another item.
        /// </summary>
        /// <param name="existingId">Guid of the viewItem to change id at</param>
        /// <param name="newId">New id</param>
        void ChangeViewItemId(string existingId, string newId);

        /// <summary>
        /// Get id from viewItem stored in another viewitem
        /// </summary>
        /// <param name="viewItemId">ViewItem to find stored viewitem item in</param>
        /// <returns>An id in a stored view</returns>
        string GetIdFromItem(string viewItemId);

        /// <summary>
        /// Determine subtype for viewId
        /// </summary>
        /// <param name="viewId">The ViewId</param>
        /// <param name="videoWallId">Optional out parameter!. The videoWallId if the view is a monitor view</param>
        /// <returns>True if it is a monitor view, otherwise false</returns>
        bool IsMonitorView(string viewId, out string videoWallId);
        #endregion

    }
}
