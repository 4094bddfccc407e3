using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// Answers what a user may do with items, singly or in batches; forceCheck lets a caller bypass
    /// any stored answer.
    /// </summary>
    public interface IItemAuthorization
    {
        /// <summary>
        /// Indicate that the object can be closed
        /// </summary>
        void Close();

        /// <summary>
        /// Check user authorization to the item and his children
        /// </summary>
        /// <param name="user">The user to check authorization.</param>
        /// <param name="type">The item type.</param>
        /// <param name="id">The item id.</param>
        /// <param name="forceCheck">If true force check user rights.</param>
        /// <returns>
        /// AuthorizationType response for item.
        /// </returns>
        AuthorizationType CheckAuthorization(IUser user, Guid type, string id, bool forceCheck);

        /// <summary>
        /// Check user authorization to the list of items and his children
        /// </summary>
        /// <param name="user">The user to check authorization.</param>
        /// <param name="types">List of item types.</param>
        /// <param name="ids">List of item ids.</param>
        /// <param name="forceCheck">If true force check user rights.</param>
        AuthorizationType[] CheckAuthorization(IUser user, Guid[] types, string[] ids, bool forceCheck);

        /// <summary>
        /// Populate user authorization cache of all item
        /// </summary>
        /// <param name="user">The user to populate cache.</param>
        void FetchCache(IUser user);

        /// <summary>
        /// Clear user authorization cache of all item
        /// </summary>
        /// <param name="user">The user to clear cache.</param>
        void ClearCache(IUser user);

    }
}
