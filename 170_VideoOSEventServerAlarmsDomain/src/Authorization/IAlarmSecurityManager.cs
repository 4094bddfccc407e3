using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Authorization
{
    /// <summary>
    /// Manager for alarm security logic.
    /// </summary>
    public interface IAlarmSecurityManager
    {
        /// <summary>
        /// Gets the users that are defined by the user authorization service.
        /// </summary>
        /// <returns>A list of the users known by the user authorization service.</returns>
        ReadOnlyCollection<IUser> GetAllUsers();

        /// <summary>
        /// Gets the users permitted by a certain object for the given objectId.
        /// </summary>
        /// <param name="objectId">The id of the object the users are fetched for.</param>
        /// <returns>A list of the users permitted.</returns>
        ReadOnlyCollection<IUser> GetUsersPermittedByObject(string objectId);

        /// <summary>
        /// Gets the ids of the roles permitted by an object with a specific id.
        /// </summary>
        /// <param name="objectId">The id of the object.</param>
        /// <returns>List of ids of the permitted roles.</returns>
        List<string> GetPermittedRoleIds(string objectId);
    }
}
