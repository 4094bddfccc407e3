using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.AlarmDisables
{
    /// <summary>
    /// An interface for the alarm disablement logic. Disable alarms will prevent a client from receiving an alarm update
    /// originating in the specific source and event type.
    /// </summary>
    public interface IDisableAlarmManager
    {
        /// <summary>
        /// gets all disable alarm items to which the given user has access
        /// </summary>
        /// <param name="userIds">The users for which to check the permission</param>
        /// <param name="languageId">The language of which the set should be in</param>
        /// <param name="isAdmin">If true, the method will return all disable alarm items, regardless of user</param>
        /// <returns>all disable alarm items which are allowed for the user</returns>
        ReadOnlyCollection<DisableAlarmItem> GetDisableAlarmItems(IUser[] userIds, string languageId,
            bool isAdmin = false);

        /// <summary>
        /// adds a new disable alarm item
        /// </summary>
        /// <param name="disableAlarmsItems">the new disable alarm items to add</param>
        /// <param name="userIds">the users to check the permissions for</param>
        void AddDisableAlarmsItems(List<DisableAlarmItem> disableAlarmsItems, IUser[] userIds);

        /// <summary>
        /// deletes a specific disable alarm item belonging to a specific source
        /// </summary>
        /// <param name="sourceId">the id of the source whose item to delete</param>
        /// <param name="disableAlarmItemId">the id of the item to delete</param>
        /// <param name="userIds">the users to check permissions for</param>
        /// <param name="isAdmin">If true, the method will ignore user ownership and delete the disable item anyway</param>
        void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId, IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// gets all event types for which the disable alarm operations are allowed, according to user permissions
        /// </summary>
        /// <param name="userIds">the users for which to check the permissions</param>
        /// <param name="sourceId">the source for which to get the event types</param>
        /// <param name="languageId">the language of which to display the event types</param>
        /// <param name="isAdmin">If true, the method will return all event types, regardless of user</param>
        /// <returns>all permitted event types</returns>
        ReadOnlyCollection<EventType> GetEventTypesForUser(IUser[] userIds, Guid sourceId,
            string languageId, bool isAdmin = false);

        /// <summary>
        /// modifies an existing disable alarm item
        /// </summary>
        /// <param name="disableAlarmItem">the new updated disable alarm item</param>
        /// <param name="userIds">the users to check the permissions for</param>
        /// <param name="isAdmin">If true, the method will ignore user ownership and modify the disable item anyway</param>
        void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem, IUser[] userIds, bool isAdmin = false);

        /// <summary>
        /// Gets event type IDs from provided category IDs
        /// </summary>
        /// <param name="categoryIds">the ids of the categories from which we want to get the corresponding event types</param>
        /// <param name="notFoundCategoryIds">this is an output parameter, that will contain the ids of categories that were missing corresponding event types</param>
        /// <returns>the ids of the event types that were found</returns>
        IEnumerable<Guid> GetEventTypeIdsFromEventCategoryIds(IEnumerable<Guid> categoryIds,
            out IEnumerable<Guid> notFoundCategoryIds);

        /// <summary>
        /// gets the disable alarm items for a specific source
        /// </summary>
        /// <param name="sourceId">the id of the source whose items to get</param>
        /// <param name="userIds">the users to check permissions for</param>
        /// <param name="languageId"> the id of the language in which the items are to be fetched</param>
        /// <param name="isAdmin">If true, the method will return all disable alarm items, regardless of user</param>
        /// <returns>the disable alarm items belonging to that source</returns>
        ReadOnlyCollection<DisableAlarmItem> GetDisableAlarmItemsForSource(Guid sourceId,
            IUser[] userIds, string languageId, bool isAdmin = false);

        /// <summary>
        /// gets the suppress status items for a specific source
        /// </summary>
        /// <param name="sourceId">the id of the source whose items to get</param>
        /// <param name="userIds">the users to check permissions for</param>
        /// <param name="isAdmin">If true, the method will ignore user ownership and return the suppress item anyway</param>
        /// <returns>the suppress status items belonging to that source</returns>
        ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItemsForSource(Guid sourceId,
            IUser[] userIds, bool isAdmin = false);
    }
}
