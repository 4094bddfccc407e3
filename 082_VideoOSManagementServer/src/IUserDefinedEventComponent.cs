using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The component responsible for management of user defined events.
    /// Event names must be unique!
    /// </summary>
    internal interface IUserDefinedEventComponent : IDisposable
    {
        /// <summary>
        /// Create a new user-defined event.
        /// </summary>
        /// <param name="newUserDefinedEvent">New user-defined event to create.</param>
        /// <param name="userSid">The userSid that this event is connected to</param>
        void CreateUserDefinedEvent(UserDefinedEvent newUserDefinedEvent, string userSid);

        /// <summary>
        /// Query the ids of all user-defined events.
        /// </summary>
        /// <returns>List of the ids of all UserDefinedEvents that have been registered</returns>
        string[] QueryUserDefinedEventIds();

        /// <summary>
        /// Query information about a user-defined event.
        /// </summary>
        /// <param name="userDefinedEventId">ID of the user-defined event</param>
        /// <returns>A UserDefinedEvent object</returns>
        UserDefinedEvent QueryUserDefinedEvent(string userDefinedEventId);

        /// <summary>
        /// Query information about a user-defined events.
        /// </summary>
        /// <param name="userDefinedEventIds">IDs of user-defined events to query.</param>
        /// <returns>List of UserDefinedEvent objects</returns>
        UserDefinedEvent[] QueryUserDefinedEvents(string[] userDefinedEventIds);

        /// <summary>
        /// Update the information about a user-defined event.
        /// </summary>
        /// <param name="userDefinedEvent">UserDefinedEvent object</param>
        void UpdateUserDefinedEvent(UserDefinedEvent userDefinedEvent);

        /// <summary>
        /// Remove a user-defined events.
        /// </summary>
        /// <param name="userDefinedEventId">ID of the user-defined event</param>
        void DeleteUserDefinedEvent(string userDefinedEventId);
    }
}
