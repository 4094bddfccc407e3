using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.UserValidation.Data;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Class to handle tools for finding different userIds
    /// </summary>
    public static class UserIdUtilities
    {
        /// <summary>
        /// Method to return VMS userId from array of userIds.
        /// Prefers WindowsUser and BasicUser over WindowsGroup.
        /// </summary>
        /// <param name="userIds">Array of userId to search through</param>
        /// <returns></returns>
        public static UserId FindVMSUserId(UserId[] userIds)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }

            if (userIds.Length == 0)
            {
                throw new ArgumentException("userIds does not contain any elements", nameof(userIds));
            }
            
            UserId result = null;
            foreach (var userId in userIds)
            {
                // The first WindowsUser or BasicUser in array order wins immediately. For [Group1,
                // Basic, Windows] the result is Basic.
                if (userId.Type == UserIdType.WindowsUser || userId.Type == UserIdType.BasicUser)
                {
                    return userId;
                }

                // The result is overwritten on every match, so the last WindowsGroup wins. For
                // [Group1, Group2] the result is Group2. A null element throws on the Type read.
                if (userId.Type == UserIdType.WindowsGroup)
                {
                    result = userId;
                }
            }

            if (result != null)
            {
                return result;
            }

            // An array containing only access-control or other non-VMS types ends here instead of
            // returning null.
            throw new ArgumentException("userIds does not contain any VMS userId", nameof(userIds));
        }

        /// <summary>
        /// Method to return AccessControl userId from given system id
        /// </summary>
        /// <param name="userIds">Array of userId to search through</param>
        /// <param name="acSystemId">The system id to find within the userIds array</param>
        /// <returns></returns>
        public static UserId FindAccessControlUserIdBySystemId(IEnumerable<UserId> userIds, Guid acSystemId)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }
            
            // This returns the first entry matching both the system id and the access-control
            // type, or null if there is none. An empty sequence gives null without an exception.
            foreach (var userId in userIds)
            {
                if (userId.SystemId == acSystemId && userId.Type == UserIdType.AccessControlUser)
                {
                    return userId;
                }
            }

            // Failed to find AC userId
            return null;
        }

        /// <summary>
        /// Method to return AccessControl userId from given itemId.
        /// Use the registered item managers on the service to find a matching item id
        /// and return the corresponding userId
        /// </summary>
        /// <param name="userIds">Array of userId to search through</param>
        /// <param name="itemId">itemId needed to find corresponding userId</param>
        /// <returns></returns>
        public static UserId FindAccessControlUserIdByItemId(UserId[] userIds, string itemId)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }
            
            if (userIds.Length == 0)
            {
                throw new ArgumentException("userIds does not contain any elements", nameof(userIds));
            }

            if (itemId == null)
            {
                throw new ArgumentNullException(nameof(itemId));
            }
            
            // An itemId that is not a GUID skips the search and returns null rather than throwing.
            if (Guid.TryParse(itemId, out var itemGuid))
            {
                // Find userids with an access control userid
                // Iterate over the userIds
                foreach (var userId in userIds)
                {
                    if (userId.Type == UserIdType.AccessControlUser)
                    {
                        var accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(userId.SystemId);
                        if (accessControlSystem == null)
                        {
                            // Ids whose system is not registered with the manager are skipped, not
                            // treated as failures.
                            continue;
                        }
                        
                        // Look up the element through the system manager
                        var systemManager = accessControlSystem.GetAccessControlSystemManager();
                        var element = systemManager.GetAccessControlElement(itemGuid);

                        // If element is found, it matches the ItemId
                        if (element != null)
                        {
                            // The first access-control id whose system knows the element wins, so
                            // the order of userIds decides between systems.
                            return userId;
                        }
                    }
                }
            }

            // Failed to find AC userId
            return null;
        }
    }
}
