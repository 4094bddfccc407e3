using System;
using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Event.PlatformPlugin.Shared.AlarmSecurity
{
    /// <summary>
    /// Contract for finding which users are allowed to see alarm-related objects. Callers can use
    /// it, for example, to limit who an alarm may be assigned to.
    /// </summary>
    public interface IAlarmSecurityClient
    {
        #region Get users

        /// <summary>
        /// Gets the users that has access to specified object
        /// </summary>
        /// <param name="objectId">Object to find all users for.</param>
        /// <returns>All users which has access to the object</returns>
        Identity[] GetUsersPermittedByObject(string objectId);

        /// <summary>
        /// Gets the users that has access to specified objects
        /// </summary>
        /// <param name="objectIdList">Objects to find all users for.</param>
        /// <returns>All users which has access to the object list</returns>
        Identity[] GetUsersPermittedByObjectList(string[] objectIdList);

        /// <summary>
        /// Gets the users authorized for specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>All users which has access </returns>
        Identity[] GetUsersPermittedByKind(Guid type);

        /// <summary>
        /// Gets the users authorized for specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="serverIds">Use these endpoints</param>
        /// <returns>All users which has access </returns>
        Identity[] GetUsersPermittedByKind(Guid type, string[] serverIds);

        /// <summary>
        /// Gets all users, both windows, basic and video os.
        /// </summary>
        Identity[] GetAllUsers();
        #endregion

        /// <summary>
        /// Opens the client.
        /// </summary>
        void OpenClient();

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        CommunicationState State { get; }

        /// <summary>
        /// Closes the client.
        /// </summary>
        void Close();
    }
}
