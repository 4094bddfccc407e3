using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows synchronous access control commands
    /// </summary>
    public interface IAccessControlSync
    {
        /// <summary>
        /// Get list of access control events, based on type and time
        /// </summary>
        /// <param name="getAccessControlEventsParams">Parameters containing access control event request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing access control event data</returns>
        GetAccessControlEventsResponse GetAccessControlEvents(GetAccessControlEventsParams getAccessControlEventsParams, TimeSpan timeout);

        /// <summary>
        /// Get list of all access control events waiting for action
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing access control event data</returns>
        GetAccessRequestEventsResponse GetAccessRequestEvents(TimeSpan timeout);

        /// <summary>
        /// Get doors, optionally provide door filter
        /// </summary>
        /// <param name="doorId">Id of doors to fetch, if Guid.Empty => All doors</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing door data</returns>
        GetAccessControlDoorsResponse GetAccessControlDoor(Guid doorId, TimeSpan timeout);

        /// <summary>
        /// Get doors, optionally provide filters
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing door data</returns>
        GetAccessControlDoorsResponse GetAccessControlDoors(TimeSpan timeout);

        /// <summary>
        /// Get doors, optionally provide filters
        /// </summary>
        /// <param name="getAccessControlDoorsParams">Parameters containing access control door filter request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing door data</returns>
        GetAccessControlDoorsResponse GetAccessControlDoors(GetAccessControlDoorsParams getAccessControlDoorsParams, TimeSpan timeout);

        /// <summary>
        /// Get the latest state of a specified door from an access control system
        /// </summary>
        /// <param name="accessControlSystemId">Access control system Id from which the door is available</param>
        /// <param name="doorId">Door Id to fetch its current state</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing door state data</returns>
        GetAccessControlDoorStatesResponse GetAccessControlDoorStates(Guid accessControlSystemId, Guid doorId, TimeSpan timeout);

        /// <summary>
        /// Get the access request event types of the given access control systems
        /// </summary>
        /// <param name="accessControlSystemIds">List of access control systems for which the user has permissions</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing access request event types</returns>
        GetAccessRequestEventTypesResponse GetAccessRequestEventTypes(List<Guid> accessControlSystemIds, TimeSpan timeout);

        /// <summary>
        /// Get list of access control systems
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing access control systems</returns>
        GetAccessControlSystemsResponse GetAccessControlSystems(TimeSpan timeout);

        /// <summary>
        /// Get list of access control door categories
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing door category data</returns>
        GetAccessControlDoorCategoriesResponse GetAccessControlDoorCategories(TimeSpan timeout);

        /// <summary>
        /// Get list of access control door types
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing door type data</returns>
        GetAccessControlDoorTypesResponse GetAccessControlDoorTypes(TimeSpan timeout);

        /// <summary>
        /// Get list of access control event categories
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing event category data</returns>
        GetAccessControlEventCategoriesResponse GetAccessControlEventCategories(TimeSpan timeout);

        /// <summary>
        /// Execute an access control command by providing access control system Id, command Id and parameters for the command.
        /// AccessControlSystemId and CommandId can be fetched from GetAccessControlevents and GetAccessControlSystems
        /// Family:	Application
        /// </summary>
        /// <param name="executeAccessControlCommandParams">Parameters containing access control command request</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and command execution result</returns>
        BaseCommandResponse ExecuteAccessControlCommand(ExecuteAccessControlCommandParams executeAccessControlCommandParams, TimeSpan timeout);
    }
}
