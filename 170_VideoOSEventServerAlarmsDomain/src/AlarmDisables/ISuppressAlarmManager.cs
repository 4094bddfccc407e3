using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.AlarmDisables
{
    /// <summary>
    /// Manages suppress status items. Every call takes the users that permissions are checked
    /// against. isAdmin defaults to false, so a caller must opt in explicitly to ignore user
    /// ownership. Items are added in batches but are modified and deleted one at a time. Modify
    /// takes the whole updated item, and delete takes its id. Lookup by source mirrors the
    /// GetSuppressStatusItemsForSource method of the disable alarm manager.
    /// </summary>
    public interface ISuppressAlarmManager
    {
        ///<summary>
        /// Returns an item with the given ID, if it exists
        /// </summary>
        /// <param name="suppressStatusItemId">ID of the suppress item</param>
        /// <param name="users">Users to check permissions against</param>
        /// <param name="isAdmin">If true, the method will ignore user ownership and return the suppress item anyway</param>
        SuppressStatusItem TryGetExistingSuppressStatusItem(Guid suppressStatusItemId, IUser[] users, bool isAdmin = false);

        /// <summary>
        /// Retrieves all suppress status items
        /// </summary>
        /// <param name="userIds">Users to check permissions against</param>
        /// <param name="isAdmin">If true, the method will return all suppress status items, regardless of user</param>
        /// <returns>all suppress status items</returns>
        ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItems(IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// Retrieves all suppress status items for a source
        /// </summary>
        /// <param name="sourceId">the id of the source whose items to get</param>
        /// <param name="userIds">Users to check permissions against</param>
        /// <param name="isAdmin">If true, the method will ignore user ownership and return all suppress status items of the given source, regardless of user</param>
        /// <returns>all suppress status items for the given source</returns>
        ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItemsForSource(Guid sourceId, IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// Adds new suppress status items
        /// </summary>
        /// <param name="suppressStatusItems">New suppress status items to add</param>
        /// <param name="userIds">Users to check permissions against</param>
        /// <param name="isAdmin">If true, user ownership will be ignored and we will perform the action anyway</param>
        void AddSuppressStatusItems(List<SuppressStatusItem> suppressStatusItems, IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// Modifies an existing suppress status item
        /// </summary>
        /// <param name="suppressStatusItem">Updated suppress status item</param>
        /// <param name="userIds">Users to check permissions against</param>
        /// <param name="isAdmin">If true, user ownership will be ignored and we will perform the action anyway</param>
        void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem, IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// Deletes an existing suppress status item
        /// </summary>
        /// <param name="suppressStatusItemId">Id of the suppress status item to delete</param>
        /// <param name="userIds">Users to check permissions against</param>
        /// <param name="isAdmin">If true, user ownership will be ignored and we will perform the action anyway</param>
        void DeleteSuppressStatusItem(Guid suppressStatusItemId, IUser[] userIds, bool isAdmin = false);
    }
}
