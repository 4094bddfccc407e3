/*
 * Routes restricted-media, bookmark and PTZ preset requests from the client to the command service
 * of the right recording server, and returns the service's answer, or null, false or an empty
 * array when no service is found. A server is chosen in one of two ways. Restricted-media calls
 * and bookmark delete, get and search use a server id, through GetCommandServiceFromServerId or
 * the shared _commandServices map. Bookmark reference, create and update calls and the preset call
 * look the service up from a device id. Synchronous and callback methods hand any exception to
 * HandleCommandExceptionIfNessesary with the server id and a matching error-information object.
 * The Task-returning methods go through CommonSingleServerApiCaller instead, which turns the
 * service's callback result into a completed or faulted task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using System.Threading.Tasks;
using VideoOS.Common.CommandApi;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Server Commands controller is responsible for communication with the
    /// Server Command Service, which determines how and when the information
    /// is sent via the communication with the recording server. 
    /// </summary>
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        #region RestrictedMedia interface implementation (Archive Client PRIBEZO extensions)

        /// <inheritdoc/>
        public RestrictedMediaResult RestrictedMediaDelete(System.Guid serverId, Guid restrictedMediaId, bool handleExceptions)
        {
            // Every synchronous restricted-media method below follows the same pattern. It looks
            // up the service by server id, returns the service's answer directly, and falls
            // through to null when no service exists for the id or when the exception handler
            // returns instead of rethrowing.
            try
            {
                ICommandService commandService = GetCommandServiceFromServerId(serverId);
                // A null service is treated as an unknown server: the call is skipped and the
                // method returns null without going through the exception handler.
                if (commandService != null) return commandService.RestrictedMediaDelete(restrictedMediaId);
            }
            catch (Exception e)
            {
                // The caller's handleExceptions flag is passed on unchanged, together with a fresh
                // RestrictedMediaErrorInformation, so the handler knows which kind of request
                // failed.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            // Reached either when no service was found or after a handled exception. Callers
            // cannot tell these two cases apart from the null alone.
            return null;
        }

        /// <inheritdoc/>
        public Task<RestrictedMediaLiveResult> RestrictedMediaLiveModeEnterAsync(Guid serverId, IEnumerable<Guid> devices, DateTime timeStart)
        {
            // The lambda only starts the service's async call. CommonSingleServerApiCaller
            // supplies the AsyncObjectState whose callback completes the returned task.
            return CommonSingleServerApiCaller<RestrictedMediaLiveResult>(serverId, (commandService, aos) =>
            {
                // devices is enumerated here, inside the helper's try block. A null sequence
                // therefore throws there and ends up as a faulted task rather than an exception
                // thrown to this method's caller.
                commandService.AsyncRestrictedMediaLiveModeEnter(
                    devices.ToArray(),
                    timeStart,
                    aos
                );
            });
        }

        /// <inheritdoc/>
        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid serverId, IEnumerable<Guid> devices, DateTime timeStart, bool handleExceptions)
        {
            try
            {
                ICommandService commandService = GetCommandServiceFromServerId(serverId);
                // devices.ToArray() copies the sequence once at call time. Later changes to the
                // caller's collection do not affect what is sent.
                if (commandService != null) return commandService.RestrictedMediaLiveModeEnter(devices.ToArray(), timeStart);
            }
            catch (Exception e)
            {
                // Errors raised while enumerating devices take this same path, because ToArray
                // runs inside the try block.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            // The result is null for an unknown server, for a null service, or for a handled
            // failure.
            return null;
        }

        /// <inheritdoc/>
        public RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devices, string header, string description, DateTime timeStart, DateTime timeEnd, bool handleExceptions)
        {
            try
            {
                ICommandService commandService = GetCommandServiceFromServerId(serverId);
                // The restricted-media id, the device list, the header and description text, and
                // the start and end times are all forwarded in the service's parameter order. No
                // validation happens here, so checks such as timeStart before timeEnd are left to
                // the service.
                if (commandService != null) return commandService.RestrictedMediaLiveModeExit(restrictedMediaId, devices.ToArray(), header, description, timeStart, timeEnd);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            return null;
        }

        /// <inheritdoc/>
        public Task<RestrictedMediaResult> RestrictedMediaLiveModeExitAsync(Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // The Task form of the exit call. It forwards the same arguments as the synchronous
            // version but reports failures through the task instead of the exception handler.
            return CommonSingleServerApiCaller<RestrictedMediaResult>(serverId, (commandService, aos) =>
            {
                commandService.AsyncRestrictedMediaLiveModeExit(
                    restrictedMediaId,
                    devices.ToArray(),
                    header,
                    description,
                    timeStart,
                    timeEnd,
                    aos
                );
            });
        }

        /// <inheritdoc/>
        public ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll(Guid serverId, bool handleExceptions)
        {
            try
            {
                ICommandService commandService = GetCommandServiceFromServerId(serverId);
                // The service's collection is returned as is. It is null, not empty, when no
                // service exists or a handled error occurs.
                if (commandService != null) return commandService.RestrictedMediaLiveQueryAll();
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            return null;
        }

        /// <inheritdoc/>
        public Task<ReadOnlyCollection<RestrictedMediaLive>> RestrictedMediaLiveQueryAllAsync(Guid serverId)
        {
            // This query takes no arguments besides the callback state, so the lambda only
            // forwards aos.
            return CommonSingleServerApiCaller<ReadOnlyCollection<RestrictedMediaLive>>(serverId, (commandService, aos) =>
            {
                commandService.AsyncRestrictedMediaLiveQueryAll(aos);
            });
        }

        /// <inheritdoc/>
        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid serverId, IEnumerable<Guid> devices, DateTime timeStart, bool handleExceptions)
        {
            try
            {
                ICommandService commandService = GetCommandServiceFromServerId(serverId);
                // Same shape as the enter call: the device list is copied to an array and the
                // start time is passed through unchanged.
                if (commandService != null) return commandService.RestrictedMediaLiveUpdate(devices.ToArray(), timeStart);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            return null;
        }

        /// <inheritdoc/>
        public Task<RestrictedMediaLiveResult> RestrictedMediaLiveUpdateAsync(Guid serverId, IEnumerable<Guid> devices, DateTime timeStart)
        {
            // The update request sends the device array and start time. Its result type,
            // RestrictedMediaLiveResult, is what the helper casts the callback payload to.
            return CommonSingleServerApiCaller<RestrictedMediaLiveResult>(serverId, (commandService, aos) =>
            {
                commandService.AsyncRestrictedMediaLiveUpdate(
                    devices.ToArray(),
                    timeStart,
                    aos
                );
            });
        }

        /// <inheritdoc/>
        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid serverId, IEnumerable<Guid> devices, bool handleExceptions)
        {
            try
            {
                ICommandService commandService = GetCommandServiceFromServerId(serverId);
                // The delete request takes only the device array. It returns a
                // RestrictedMediaLiveResult rather than a bool, so a null here means "not sent or
                // failed".
                if (commandService != null) return commandService.RestrictedMediaLiveDelete(devices.ToArray());
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            return null;
        }

        /// <inheritdoc/>
        public Task<RestrictedMediaLiveResult> RestrictedMediaLiveDeleteAsync(Guid serverId, IEnumerable<Guid> devices)
        {
            // Here too the device array is built inside the helper's try block, so enumeration
            // errors fault the returned task.
            return CommonSingleServerApiCaller<RestrictedMediaLiveResult>(serverId, (commandService, aos) =>
            {
                commandService.AsyncRestrictedMediaLiveDelete(devices.ToArray(), aos);
            });
        }

        /// <summary>
        /// Common helper function for simple async calls inside restricted media that returns a single result
        /// </summary>
        /// <typeparam name="T">Type of result</typeparam>
        /// <param name="serverId"></param>
        /// <param name="call"></param>
        /// <returns></returns>
        private Task<T> CommonSingleServerApiCaller<T>(Guid serverId, Action<ICommandService, AsyncObjectState> call)
        {
            // The completion source is the only link between the service's callback and the
            // awaiting caller. The task completes only when the callback fires or when the catch
            // below sets an exception.
            var tcs = new TaskCompletionSource<T>();
            try
            {
                // There is no null check here. If the lookup yields null, the lambda's member call
                // on it throws inside this try, and the catch turns that into a faulted task.
                ICommandService commandService = GetCommandServiceFromServerId(serverId);

                // The call starts the request and returns. The delegate below runs later, when the
                // service reports its result through AsyncObjectState.
                call(
                    commandService,
                    new AsyncObjectState(
                        delegate (object s, AsyncResultEventArgs a)
                        {
                            // The order of checks matters. A null result completes the task with
                            // default(T), which is null for the reference types used here, before
                            // any type test is made.
                            if (a.Result == null)
                            {
                                // A null payload is treated as success with no value, not as an
                                // error, so awaiting callers must check for null.
                                tcs.SetResult(default(T));
                            }
                            else if (a.Result is T)
                            {
                                // A payload of the expected type is cast and returned. For
                                // example, with T as RestrictedMediaLiveResult, a
                                // RestrictedMediaLiveResult payload completes the task with that
                                // object.
                                tcs.SetResult((T)a.Result);
                            }
                            else if (a.Result is Exception)
                            {
                                // A payload that is an Exception is rethrown to the awaiting
                                // caller as the task's fault instead of being returned as a value.
                                tcs.SetException((Exception)a.Result);
                            }
                            else
                            {
                                // Any other payload type faults the task with a message naming it.
                                // For example, a string payload while T is RestrictedMediaResult
                                // gives "Unexpected API return type: String".
                                tcs.SetException(new Exception("Unexpected API return type: " + a.Result.GetType().Name));
                            }
                        }
                        , null, null)
                );
            }
            catch (Exception e)
            {
                // Exceptions thrown synchronously while starting the call, for instance while
                // building the device array, fault the task here. This method itself never throws
                // them.
                tcs.SetException(e);
            }
            // The task is returned at once. It may already be faulted if starting the call failed.
            return tcs.Task;
        }
        #endregion RestrictedMedia interface implementation

        #region Bookmark interface implementation
        
        /// <inheritdoc/>
        public void AsyncBookmarkGetNewReference(System.Guid deviceId, bool live, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Overloads without asyncState forward null for it. The same pattern holds for every
            // bookmark and preset overload pair below.
            AsyncBookmarkGetNewReference(deviceId, live, resultCallbackEventHandler, null);
        }
        /// <inheritdoc/>
        public void AsyncBookmarkGetNewReference(System.Guid deviceId, bool live, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            // serverId stays Guid.Empty until a service is found. If the device lookup itself
            // throws, the exception handler receives the empty id.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                // When no service is known for the device, nothing is sent, the callback is never
                // invoked, and no error is reported.
                if (commandService != null)
                {
                    // The server id is taken from the resolved service only so that a later
                    // exception can be reported against the right server.
                    serverId = commandService.ServerId;
                    // The caller's handler and asyncState are wrapped in a new AsyncObjectState,
                    // and the result arrives through that handler rather than as a return value.
                    commandService.AsyncBookmarkGetNewReference(deviceId, live, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // Callback-style methods always pass true here, so they have no way to ask for
                // exceptions to be left unhandled.
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public BookmarkReference BookmarkGetNewReference(System.Guid deviceId, bool live, bool handleExceptions)
        {
            // Device-based routing: the bookmark goes to whichever command service the device id
            // maps to, not to a server the caller names.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    // The reference is returned straight from the service. The fallback at the end
                    // of the method is reached only when no service was found or the handler
                    // returned.
                    return commandService.BookmarkGetNewReference(deviceId, live);
                }
            }
            catch (Exception e)
            {
                // Passes the caller's flag with a BookmarkErrorInformation. serverId is non-empty
                // only if the lookup succeeded before the failure.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // A null reference means nothing was created or fetched, either because the device has
            // no service or because the call failed.
            return null;
        }

        /// <inheritdoc/>
        public void AsyncBookmarkCreate(
            System.Guid deviceId,
            DateTime timeBegin,
            DateTime timeTrigged,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Forwards every bookmark field unchanged and supplies null as asyncState to the full
            // overload.
            AsyncBookmarkCreate(
                deviceId,
                timeBegin,
                timeTrigged,
                timeEnd,
                reference,
                header,
                description,
               resultCallbackEventHandler,
                null);
        }
        /// <inheritdoc/>
        public void AsyncBookmarkCreate(
            System.Guid deviceId,
            DateTime timeBegin,
            DateTime timeTrigged,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            ResultCallbackEventHandler resultCallbackEventHandler,
           object asyncState)
        {
            // Empty until the device's service is resolved, so a failure inside
            // GetCommandServiceFromDeviceId is reported with Guid.Empty.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    // Captured before the create call so that a failure during the send is
                    // reported with this server's id.
                    serverId = commandService.ServerId;
                    // The three times (begin, trigged, end) and the reference, header and
                    // description are passed in the order the service expects. No check is made
                    // here that begin is not after end.
                    commandService.AsyncBookmarkCreate(
                        deviceId,
                        timeBegin,
                        timeTrigged,
                        timeEnd,
                        reference,
                        header,
                        description,
                        new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // A handled failure is not delivered to resultCallbackEventHandler. The callback
                // may then never run for this request.
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public Bookmark BookmarkCreate(
            System.Guid deviceId,
            DateTime timeBegin,
            DateTime timeTrigged,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            bool handleExceptions
        )
        {
            // Starts empty and is set only once the device's command service is known. It is used
            // solely for error reporting.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    // Returns the service's Bookmark directly, with the same field order as
                    // AsyncBookmarkCreate.
                    return commandService.BookmarkCreate(
                        deviceId,
                        timeBegin,
                        timeTrigged,
                        timeEnd,
                        reference,
                        header,
                        description);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // Null for an unmapped device or a handled failure. Callers must not assume a bookmark
            // was stored.
            return null;
        }

        /// <inheritdoc/>
        public void AsyncBookmarkUpdate(
            System.Guid bookmarkId,
            System.Guid deviceId,
            DateTime timeBegin,
            DateTime timeTrigged,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Adds a null asyncState and forwards to the full update overload with the bookmark id
            // first.
            AsyncBookmarkUpdate(
                bookmarkId,
                deviceId,
                timeBegin,
                timeTrigged,
                timeEnd,
                reference,
                header,
                description,
               resultCallbackEventHandler,
                null);
        }

        /// <inheritdoc/>
        public void AsyncBookmarkUpdate(
            System.Guid bookmarkId,
            System.Guid deviceId,
            DateTime timeBegin,
            DateTime timeTrigged,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            ResultCallbackEventHandler resultCallbackEventHandler,
            object asyncState)
        {
            // Routing for updates uses deviceId, not bookmarkId, so the device passed in decides
            // which server receives the change.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    // The bookmark id is sent first, followed by the same field list used for
                    // creation and the wrapped callback.
                    commandService.AsyncBookmarkUpdate(
                        bookmarkId,
                        deviceId,
                        timeBegin,
                        timeTrigged,
                        timeEnd,
                        reference,
                        header,
                        description,
                        new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // Always handled with true, like the other callback methods.
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public Bookmark BookmarkUpdate(
            System.Guid bookmarkId,
            System.Guid deviceId,
            DateTime timeBegin,
            DateTime timeTrigged,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            bool handleExceptions
        )
        {
            // As in BookmarkCreate, this is only a label for error reporting and stays Guid.Empty
            // if the lookup throws.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    // The service returns the updated Bookmark, which is passed back unchanged.
                    return commandService.BookmarkUpdate(
                        bookmarkId,
                        deviceId,
                        timeBegin,
                        timeTrigged,
                        timeEnd,
                        reference,
                        header,
                        description);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // Null covers both "no service for the device" and "failure handled", just as for
            // creation.
            return null;
        }

        /// <inheritdoc/>
        public void AsyncBookmarkDelete(System.Guid serverId, System.Guid bookmarkId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // The null-asyncState overload for delete. Unlike create and update, delete routes by
            // an explicit server id.
            AsyncBookmarkDelete(serverId, bookmarkId, resultCallbackEventHandler, null);
        }
        /// <inheritdoc/>
        public void AsyncBookmarkDelete(System.Guid serverId, System.Guid bookmarkId, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            try
            {
                // From here on, bookmark methods use the shared _commandServices map keyed by
                // server id. An unknown id simply leaves the service unfound, and the request is
                // skipped silently.
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // The bookmark id alone identifies what to delete on that server. No device
                    // lookup is involved.
                    commandService.AsyncBookmarkDelete(bookmarkId, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // serverId comes from the caller here, so it is known even when the dictionary
                // lookup or the send fails.
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public bool BookmarkDelete(System.Guid serverId, System.Guid bookmarkId, bool handleExceptions)
        {
            try
            {
                // Initialised only to satisfy the out parameter. TryGetValue overwrites it.
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // The delete call's own result, if any, is not inspected. Success is assumed
                    // as soon as the call returns without throwing.
                    commandService.BookmarkDelete(bookmarkId);
                    // true only when the server id was found and the delete call completed without
                    // an exception.
                    return true;
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // false for an unknown server id and for a handled exception alike.
            return false;
        }

        /// <inheritdoc/>
        public void AsyncBookmarkGet(System.Guid serverId, System.Guid bookmarkId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Forwards with a null asyncState to the full overload.
            AsyncBookmarkGet(serverId, bookmarkId, resultCallbackEventHandler, null);
        }
        /// <inheritdoc/>
        public void AsyncBookmarkGet(System.Guid serverId, System.Guid bookmarkId, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // Fetches one bookmark by id from the named server. The result is delivered
                    // through the caller's handler.
                    commandService.AsyncBookmarkGet(bookmarkId, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // As with other callback methods, a failure goes to the handler with
                // handleExceptions set to true.
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public Bookmark BookmarkGet(
            System.Guid serverId,
            System.Guid bookmarkId,
            bool handleExceptions
            )
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // The service's Bookmark is returned as is, and null may also come back from
                    // the service itself.
                    return commandService.BookmarkGet(
                        bookmarkId);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // Null when the server id is not in _commandServices or when a handled error occurs.
            return null;
        }
        /// <inheritdoc/>
        public void AsyncBookmarkSearchTime(System.Guid serverId, DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // The short search overload forwards with a null asyncState and no field-selection
            // flags or filters.
            AsyncBookmarkSearchTime(serverId, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, resultCallbackEventHandler, null);
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchTime(System.Guid serverId, DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // The extended search overload adds flags choosing which fields to search, plus header
            // and description filters, and forwards them with a null asyncState.
            AsyncBookmarkSearchTime(serverId, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, resultCallbackEventHandler, null);
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchTime(System.Guid serverId, DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // The serverId is used only for routing and is not sent. All other search
                    // arguments, including the optional device, user and text filters, go to the
                    // service as given, even when null.
                    commandService.AsyncBookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // A handled failure here means the caller's result handler is not invoked by this
                // method.
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchTime(System.Guid serverId, DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // The same search with the four field flags and two filters inserted before
                    // the callback state, in the service's parameter order.
                    commandService.AsyncBookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public Bookmark[] BookmarkSearchTime(
            System.Guid serverId,
            DateTime time,
            TimeSpan timeLimit,
            int countLimit,
            MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr,
            bool handleExceptions
            )
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // timeLimit and countLimit are passed unchanged, so this method applies no
                    // limit or default of its own.
                    return commandService.BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // Unlike Get, search methods return an empty array on failure or for an unknown
            // server, so callers can iterate without a null check.
            return new Bookmark[] { };
        }

        /// <inheritdoc/>
        public Bookmark[] BookmarkSearchTime(
            System.Guid serverId,
            DateTime time,
            TimeSpan timeLimit,
            int countLimit,
            MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr,
            bool searchHeader,
            bool searchDescription,
            bool searchReference,
            bool searchUser,
            string headerFilter,
            string descriptionFilter,
            bool handleExceptions
            )
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // Extended synchronous search: the four flags select which fields the text
                    // search covers, and the filters narrow on header and description.
                    return commandService.BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // An empty array here cannot be told apart from a search that matched nothing.
            return new Bookmark[] { };
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchFromBookmark(System.Guid serverId, Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Search starting from an existing bookmark rather than a time. The short form
            // forwards with a null asyncState.
            AsyncBookmarkSearchFromBookmark(serverId, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, resultCallbackEventHandler, null);
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchFromBookmark(System.Guid serverId, Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // The extended from-bookmark search forwards all flags and filters with a null
            // asyncState.
            AsyncBookmarkSearchFromBookmark(serverId, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, resultCallbackEventHandler, null);
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchFromBookmark(System.Guid serverId, Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // fromBookmarkId replaces the time argument of the time search. The limits and
                    // filters are forwarded the same way.
                    commandService.AsyncBookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public void AsyncBookmarkSearchFromBookmark(System.Guid serverId, Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // Same as the short form, with the field flags and filters placed before the
                    // callback state.
                    commandService.AsyncBookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, serverId, new BookmarkErrorInformation());
            }
        }

        /// <inheritdoc/>
        public Bookmark[] BookmarkSearchFromBookmark(
            System.Guid serverId,
            Guid fromBookmarkId,
            TimeSpan timeLimit,
            int countLimit,
            MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr,
            bool handleExceptions
            )
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // Returns the service's array directly, whether or not it is empty.
                    return commandService.BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // An empty array, not null, is returned for an unknown server or a handled error.
            return new Bookmark[] { };
        }

        /// <inheritdoc/>
        public Bookmark[] BookmarkSearchFromBookmark(
            System.Guid serverId,
            Guid fromBookmarkId,
            TimeSpan timeLimit,
            int countLimit,
            MediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr,
            bool searchHeader,
            bool searchDescription,
            bool searchReference,
            bool searchUser,
            string headerFilter,
            string descriptionFilter,
            bool handleExceptions
            )
        {
            try
            {
                ICommandService commandService = null;
                // Get the correct server from its Id
                if (_commandServices.TryGetValue(serverId, out commandService))
                {
                    // Extended synchronous from-bookmark search, with arguments in the same order
                    // as the async form minus the callback state.
                    return commandService.BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new BookmarkErrorInformation());
            }
            // Same fallback as the other searches: an empty array, so no null check is needed by
            // the caller.
            return new Bookmark[] { };
        }
        #endregion Bookmark interface implementation

        #region Presets interface implementation

        /// <inheritdoc/>
        public void AsyncPresetsGet(System.Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            // Presets are fetched by device, and this overload supplies a null asyncState.
            AsyncPresetsGet(deviceId, resultCallbackEventHandler, null);
        }
        /// <inheritdoc/>
        public void AsyncPresetsGet(
            System.Guid deviceId,
            ResultCallbackEventHandler resultCallbackEventHandler,
            object asyncState)
        {
            // Like the bookmark device-routed methods, this stays Guid.Empty if the device lookup
            // throws.
            Guid serverId = Guid.Empty;
            try
            {
                //Send to the server in charge of the device...
                ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    serverId = commandService.ServerId;
                    // Only the device id and the wrapped callback are sent. The preset list comes
                    // back through resultCallbackEventHandler.
                    commandService.AsyncPresetsGet(
                        deviceId,
                        new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception e)
            {
                // Failures are reported with a PresetsErrorInformation, so the handler can tell
                // preset errors apart from bookmark or restricted-media errors.
                HandleCommandExceptionIfNessesary(e, true, serverId, new PresetsErrorInformation());
            }
        }
        #endregion Presets interface implementation
    }
}
