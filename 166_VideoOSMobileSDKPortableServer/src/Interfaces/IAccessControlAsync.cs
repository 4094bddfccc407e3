/*
 * Declares the asynchronous access-control queries and one command: events, request events and
 * their types, doors and their states, systems, and door and event categories and types. Each
 * method returns an IAsyncResult and takes optional success and fail callbacks typed to its
 * response, both defaulting to null. The AccessControlParams alias resolves the nested parameter
 * types.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using AccessControlParams = VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    public interface IAccessControlAsync
    {
        /// <summary>
        /// Filters travel in the params object; both callbacks share the events response type.
        /// </summary>
        IAsyncResult GetAccessControlEvents(
            AccessControlParams.GetAccessControlEventsParams getAccessControlEventsParams,
            OnResponse<Base.CommandResults.GetAccessControlEventsResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlEventsResponse> onFail = null);

        /// <summary>
        /// Takes no filter, only the two callbacks.
        /// </summary>
        IAsyncResult GetAccessRequestEvents(
            OnResponse<Base.CommandResults.GetAccessRequestEventsResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessRequestEventsResponse> onFail = null);

        /// <summary>
        /// Looks up a single door by id, yet answers with the same doors response type as the list
        /// calls.
        /// </summary>
        IAsyncResult GetAccessControlDoor(
            Guid doorId,
            OnResponse<Base.CommandResults.GetAccessControlDoorsResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlDoorsResponse> onFail = null);

        /// <summary>
        /// Parameterless form of the doors query.
        /// </summary>
        IAsyncResult GetAccessControlDoors(
            OnResponse<Base.CommandResults.GetAccessControlDoorsResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlDoorsResponse> onFail = null);

        /// <summary>
        /// Overload of the doors query that narrows it with a params object.
        /// </summary>
        IAsyncResult GetAccessControlDoors(
            AccessControlParams.GetAccessControlDoorsParams getAccessControlDoorsParams,
            OnResponse<Base.CommandResults.GetAccessControlDoorsResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlDoorsResponse> onFail = null);

        /// <summary>
        /// Needs both the access control system id and the door id.
        /// </summary>
        IAsyncResult GetAccessControlDoorStates(
            Guid accessControlSystemId,
            Guid doorId,
            OnResponse<Base.CommandResults.GetAccessControlDoorStatesResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlDoorStatesResponse> onFail = null);

        /// <summary>
        /// Takes a list of access control system ids to scope the query.
        /// </summary>
        IAsyncResult GetAccessRequestEventTypes(
            List<Guid> accessControlSystemIds,
            OnResponse<Base.CommandResults.GetAccessRequestEventTypesResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessRequestEventTypesResponse> onFail = null);

        /// <summary>
        /// Parameterless query of access control systems.
        /// </summary>
        IAsyncResult GetAccessControlSystems(
            OnResponse<Base.CommandResults.GetAccessControlSystemsResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlSystemsResponse> onFail = null);

        IAsyncResult GetAccessControlDoorCategories(
            OnResponse<Base.CommandResults.GetAccessControlDoorCategoriesResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlDoorCategoriesResponse> onFail = null);

        IAsyncResult GetAccessControlDoorTypes(
            OnResponse<Base.CommandResults.GetAccessControlDoorTypesResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlDoorTypesResponse> onFail = null);

        IAsyncResult GetAccessControlEventCategories(
            OnResponse<Base.CommandResults.GetAccessControlEventCategoriesResponse> onSuccess = null,
            OnResponse<Base.CommandResults.GetAccessControlEventCategoriesResponse> onFail = null);

        /// <summary>
        /// Replies with BaseCommandResponse rather than a dedicated response type.
        /// </summary>
        IAsyncResult ExecuteAccessControlCommand(
            AccessControlParams.ExecuteAccessControlCommandParams executeAccessControlCommandParams,
            OnResponse<Base.CommandResults.BaseCommandResponse> onSuccess = null,
            OnResponse<Base.CommandResults.BaseCommandResponse> onFail = null);
    }
}
