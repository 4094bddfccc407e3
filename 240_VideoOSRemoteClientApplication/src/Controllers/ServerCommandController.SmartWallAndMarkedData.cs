/*
 * Routes client requests for edge retrieval, patrolling profiles, permission checks, Smart Wall
 * control, audit logging, manual recording, marked data and restricted media to a command service.
 * Each request goes to one of three places: the master service, a service found by server id in
 * _commandServices, or a service resolved from a device or server id by helper lookups. Many
 * methods wrap the call in a try/catch that passes any failure to
 * HandleCommandExceptionIfNessesary, together with a server id and an error-information object for
 * the feature. If that handler returns, they fall back to null, false or nothing. The
 * manual-recording, marked-data and asynchronous restricted-media methods instead delegate to
 * CommonSingleServerApiCaller with a lambda that receives a command service plus a second
 * argument, which it forwards unchanged as the last parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data;
using CommonCommandApi = VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.AuditLog;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Shared;
using IMarkedDataResultInternal = VideoOS.Shared.ServerAPI.Interface.IMarkedDataResult;
using VRCVideoWall = VideoOS.RemoteClient.Data.VideoWall;
using VSIServerAPI = VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// ServerCommandController
    ///
    /// The main purpose of this class is to give access to CommandService in an easy way from different places and threads.
    ///
    /// Clients can just call GetCommandService() to access the commandservice and don't need to handle authentication and
    /// reconnect issues since this is handled in the local wrapper.
    ///
    /// </summary>
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        //======================================================

        #region Edge Retrieval

        /// <summary>
        /// Fault-tolerant version, this method catches all exceptions, handles them, and returns null if any command service fails.
        /// </summary>
        public async Task<ReadOnlyCollection<VideoOS.Shared.ServerAPI.Interface.IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(
            bool handleExceptions, CancellationToken cancellationToken)
        {
            // A failure in any single server's call lands in this one try block's catch. That
            // discards the results already collected from every other server, and the method
            // returns null if the handler returns.
            try
            {
                var retVal = new List<VideoOS.Shared.ServerAPI.Interface.IEdgeRetrievalTask>();

                // Create tasks for all command services
                var tasks = new List<Task<IEnumerable<VideoOS.Shared.ServerAPI.Interface.IEdgeRetrievalTask>>>();
                // Every registered command service is queried, not only the master. With none
                // registered, the loop adds nothing, WhenAll completes at once and an empty
                // collection is returned.
                foreach (var commandService in _commandServices.Values)
                {
                    // Each call is started here and awaited only after the loop, so the per-server
                    // requests run concurrently rather than one after another.
                    tasks.Add(commandService.GetAllEdgeRetrievalTasksAsync(cancellationToken));
                }

                // Wait for all tasks to complete
                var results = await Task.WhenAll(tasks);

                // Collect results
                results.ForEach(t => retVal.AddRange(t));

                // Task.WhenAll keeps results in the order the tasks were added, so the list is
                // grouped per server in the order _commandServices.Values enumerated them. The
                // read-only wrapper stops callers from adding or removing items.
                return new ReadOnlyCollection<VideoOS.Shared.ServerAPI.Interface.IEdgeRetrievalTask>(retVal);
            }
            catch (Exception e)
            {
                // The server id is Guid.Empty because the failure is not tied to one server here.
                // The caller's handleExceptions flag is passed on unchanged.
                HandleCommandExceptionIfNessesary(e, handleExceptions, Guid.Empty, new GetEdgeRetrievalErrorInformation());
            }

            // Reached only when the handler returns instead of throwing. Callers must treat null
            // as failure, which differs from an empty collection meaning no tasks were found.
            return null;
        }

        /// <summary>
        /// Fault-tolerant version, this method catches all exceptions, handles them, and returns success/failure.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="serverId">Specifies which CommandService should execute the command (performed on the server where the specific EdgeRetrieval tasks is located).</param>
        ///
        public async Task StopEdgeRetrievalTaskAsync(long taskId, Guid serverId, bool handleExceptions, CancellationToken cancellationToken)
        {
            try
            {
                // An unknown serverId is not an error. The lookup fails and the method completes
                // without contacting any server or calling the handler.
                if (_commandServices.TryGetValue(serverId, out var commandService))
                {
                    // The stop request goes only to the service registered under serverId; no
                    // other server is asked.
                    await commandService.StopEdgeRetrievalTaskAsync(taskId, cancellationToken);
                }
            }
            catch (Exception e)
            {
                // Unlike the collection method, the failure is attributed to the given serverId
                // and described with update-type error information.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new UpdateEdgeRetrievalErrorInformation());
            }
        }

        #endregion //Edge Retrieval

        //======================================================

        #region Patrolling Profiles

        /// <summary>
        /// Get a list of patrolling profiles available on the camera.
        /// Only overall permission demands can be checked on device/recorder scope, therefore patrolling profile permissions
        /// are not available internally until the master server has been contacted at least once.
        /// Some clients need the profiles to be available before the master server is contacted to check device capabilities.
        /// Caching this information will slightly improve performance.
        /// </summary>
        public ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            try
            {
                // The service is resolved from the device id rather than a server id, so the
                // request reaches whichever service the lookup associates with that camera.
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                // A missing service is turned into a connection-failure exception, so it flows
                // through the same catch and handler as a failed call.
                if (commandService == null)
                {
                    throw new CommonCommandApi.CommandAPIVMOConnectionFailureException();
                }
                return commandService.GetPatrollingProfiles(deviceId);
            }
            catch (Exception e)
            {
                // handleExceptions is fixed to true here, and the failure is attributed to
                // MasterServerId even though the service was resolved from the device.
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new PatrollingProfileErrorInformation());
            }
            // Null comes back only after a handled failure; a successful call returns whatever the
            // service produced.
            return null;
        }

        /// <summary>
        /// Create a new patrolling profile on the camera.
        /// </summary>
        /// <param name="patrollingProfile">Patrolling Profile to create</param>
        /// <returns>The resulting patrolling profile after it has been created</returns>
        /// <exception cref="CommonCommandApi.CommandAPIVMOException"></exception>
        public IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            // The null check sits outside the try, so ArgumentNullException reaches the caller
            // directly and is never routed to the handler.
            if (patrollingProfile == null)
            {
                throw new ArgumentNullException(nameof(patrollingProfile));
            }

            try
            {
                // The profile's own DeviceId chooses the target service, so the profile must
                // already carry the camera's id before creation.
                var deviceId = patrollingProfile.DeviceId;
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService == null)
                {
                    throw new CommonCommandApi.CommandAPIVMOConnectionFailureException();
                }
                return commandService.CreatePatrollingProfile(patrollingProfile);
            }
            catch (CommonCommandApi.CommandAPIVMOException)
            {
                // CommandAPIVMOException and its subtypes are rethrown unchanged, matching the
                // documented exception. Only other exception types reach the handler.
                throw;
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new PatrollingProfileErrorInformation());
            }
            // Null is returned only when the handler returns after a non-command-API exception.
            return null;
        }

        /// <summary>
        /// Delete a patrolling profile from the camera.
        /// </summary>
        /// <param name="deviceId">Id of device to delete profile from</param>
        /// <param name="patrollingProfileId">Id of patrolling profile to delete</param>
        /// <exception cref="CommonCommandApi.CommandAPIVMOException"></exception>
        public void DeletePatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            try
            {
                // Deletion needs both ids: deviceId picks the service, while only
                // patrollingProfileId is sent to it.
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService == null)
                {
                    throw new CommonCommandApi.CommandAPIVMOConnectionFailureException();
                }
                commandService.DeletePatrollingProfile(patrollingProfileId);
            }
            catch (CommonCommandApi.CommandAPIVMOException)
            {
                throw;
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new PatrollingProfileErrorInformation());
            }
        }

        /// <summary>
        /// Update a patrolling profile.
        /// </summary>
        /// <param name="patrollingProfile">Patrolling Profile to update</param>
        /// <returns>The resulting patrolling profile after it has been updated</returns>
        /// <exception cref="CommonCommandApi.CommandAPIVMOException"></exception>
        public IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            // As with creation, a null profile is rejected before the try, so this exception
            // bypasses the handler.
            if (patrollingProfile == null)
            {
                throw new ArgumentNullException(nameof(patrollingProfile));
            }

            try
            {
                // Updates are routed by the profile's DeviceId in the same way as creation.
                var deviceId = patrollingProfile.DeviceId;
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService == null)
                {
                    throw new CommonCommandApi.CommandAPIVMOConnectionFailureException();
                }
                return commandService.UpdatePatrollingProfile(patrollingProfile);
            }
            catch (CommonCommandApi.CommandAPIVMOException)
            {
                throw;
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new PatrollingProfileErrorInformation());
            }
            return null;
        }

        #endregion // Patrolling Profiles

        //======================================================

        #region Drarivel Fixed functions

        /// <summary>
        /// Checks if the user has the specified permission on any resource in the specified security namespace.
        /// </summary>
        /// <param name="securityNamespace">The Id of the security namespace of the permissions to check</param>
        /// <param name="securityAction">The security action to check, this is the unique key of the action within the security namespace</param>
        /// <returns></returns>
        public bool HasOverallPermission(Guid securityNamespace, string securityAction)
        {
            // Only the master service is asked and there is no try/catch, so any exception it
            // throws propagates to the caller.
            return _masterCommandService.HasOverallPermission(securityNamespace, securityAction);
        }

        #endregion // Drarivel Fixed funcitons


        //======================================================

        #region Smart Wall

        internal async Task<VRCVideoWall.VideoWall> GetVideoWallAsync(Guid id, CancellationToken cancellationToken)
        {
            // Stays null when the handler returns after a failure, and that null is what the
            // method then yields.
            VRCVideoWall.VideoWall vw = null;
            try
            {
                // ConfigureAwait(false) lets the continuation run on any thread rather than the
                // captured context, so code after the await must not touch UI objects. The same
                // holds for every Smart Wall method below.
                vw = await _masterCommandService.GetVideoWallAsync(id, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // All Smart Wall calls go to the master service, so failures are attributed to
                // MasterServerId with SmartWallErrorInformation, and handleExceptions is fixed to
                // true.
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
            return vw;
        }

        /// <summary>
        /// Sends the whole wall object to the master. If the handler returns after a failure, the
        /// task still completes normally, so callers cannot tell from the task alone whether the
        /// update succeeded.
        /// </summary>
        internal async Task UpdateVideoWallAsync(VRCVideoWall.VideoWall videoWall, CancellationToken cancellationToken)
        {
            try
            {
                await _masterCommandService.UpdateVideoWallAsync(videoWall, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Looks up a single monitor by both the wall id and the monitor id, yielding null after a
        /// handled failure.
        /// </summary>
        internal async Task<VRCVideoWall.Monitor> GetVideoWallMonitorAsync(Guid videoWallId, Guid monitorId, CancellationToken cancellationToken)
        {
            VRCVideoWall.Monitor monitor = null;
            try
            {
                monitor = await _masterCommandService.GetVideoWallMonitorAsync(videoWallId, monitorId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
            return monitor;
        }

        /// <summary>
        /// Pushes a changed monitor of the given wall to the master, and completes normally if the
        /// handler returns after a failure.
        /// </summary>
        internal async Task UpdateMonitorAsync(Guid videoWallId, VRCVideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            try
            {
                await _masterCommandService.UpdateMonitorAsync(videoWallId, monitor, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Takes the wall object itself, not just its id, along with the preset id. A null result
        /// means a handled failure.
        /// </summary>
        internal async Task<Preset> GetVideoWallPresetAsync(VRCVideoWall.VideoWall videoWall, Guid presetId, CancellationToken cancellationToken)
        {
            Preset preset = null;
            try
            {
                preset = await _masterCommandService.GetVideoWallPresetAsync(videoWall, presetId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
            return preset;
        }

        /// <summary>
        /// Forwards to UpdateVideoWallPresetAsync on the master, the one Smart Wall wrapper here
        /// whose name differs from the call it makes.
        /// </summary>
        internal async Task UpdatePresetAsync(Guid videoWallId, Preset preset, CancellationToken cancellationToken)
        {
            try
            {
                await _masterCommandService.UpdateVideoWallPresetAsync(videoWallId, preset, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// A separate master call from UpdateMonitorAsync, though both take the wall id and a whole
        /// monitor object.
        /// </summary>
        internal async Task UpdateMonitorViewAndStateAsync(Guid videoWallId, VRCVideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            try
            {
                await _masterCommandService.UpdateMonitorViewAndStateAsync(videoWallId, monitor, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Requests that 'SmartWall' activate the given preset.
        /// </summary>
        public async Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken)
        {
            try
            {
                // Only ids are sent here, unlike UpdatePresetAsync, which sends a full Preset
                // object.
                await _masterCommandService.ActivatePresetAsync(videoWallId, presetId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Requests that 'SmartWall' set the content of the given viewItem on the specified monitor
        /// </summary>
        public async Task SetViewItemOnMonitorAsync(Guid videoWallId, Guid monitorId, string viewItemXml, int position, CancellationToken cancellationToken)
        {
            try
            {
                // viewItemXml is forwarded as an uninterpreted string, and position selects the
                // slot. Neither is checked before sending.
                await _masterCommandService.SetViewItemOnMonitorAsync(videoWallId, monitorId, viewItemXml, position, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Requests that 'SmartWall' set the views to the given ViewGroup on a specified monitor.
        /// </summary>
        /// <param name="videoWallId"></param>
        /// <param name="monitor"></param>
        /// <param name="viewId">Select the ViewLayout to show a blank ViewLayout</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="CommonCommandApi.CommandAPIVMOException"/>
        public async Task SetViewAsync(Guid videoWallId, VRCVideoWall.Monitor monitor, Guid viewId, CancellationToken cancellationToken)
        {
            try
            {
                // Every exception, including CommandAPIVMOException, is caught here and handed to
                // the handler, so whether one reaches the caller depends on what that handler
                // does.
                await _masterCommandService.SetViewAsync(videoWallId, monitor, viewId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Sets which viewLayout to show when in fullscreen
        /// </summary>
        public async Task ChangeViewLayoutAsync(Guid videoWallId, Guid monitorId, Guid viewLayoutId, CancellationToken cancellationToken)
        {
            try
            {
                // Identifies the monitor by id, whereas SetViewAsync and the two clear methods
                // pass a whole Monitor object.
                await _masterCommandService.ChangeViewLayoutAsync(videoWallId, monitorId, viewLayoutId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Clears a SmartWall.
        /// </summary>
        public async Task ClearViewAsync(Guid videoWallId, VRCVideoWall.Monitor monitor, CancellationToken cancellationToken)
        {
            try
            {
                // Clears the view on the given monitor of the wall; clearing a single slot is done
                // by ClearViewItemAsync instead.
                await _masterCommandService.ClearViewAsync(videoWallId, monitor, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Clears the content (if any) of the given view item
        /// </summary>
        /// <param name="position">The item position in the currently selected viewLayout</param>
        public async Task ClearViewItemAsync(Guid videoWallId, VRCVideoWall.Monitor monitor, int position, CancellationToken cancellationToken)
        {
            try
            {
                // Position is forwarded without any range check in this method.
                await _masterCommandService.ClearViewItemAsync(videoWallId, monitor, position, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        /// <summary>
        /// Sends information to the SmartWallService that the Smart Wall's state should change.
        /// </summary>
        public async Task SetMonitorStateAsync(Guid videoWallId, Guid monitorId, string xmlState, CancellationToken cancellationToken)
        {
            try
            {
                // xmlState is forwarded verbatim; this method neither builds the state nor reads a
                // reply.
                await _masterCommandService.SetMonitorStateAsync(videoWallId, monitorId, xmlState, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
        }

        public async Task<bool> IsPermittedTimeBasedActionAsync(
            Guid videoWallId,
            VSIServerAPI.SmartWallActionPermissionToken action,
            CancellationToken cancellationToken)
        {
            try
            {
                // The master's answer is returned as is when the call succeeds.
                return await _masterCommandService.IsPermittedTimeBasedActionAsync(videoWallId, action, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, true, MasterServerId, new SmartWallErrorInformation());
            }
            // A handled failure yields false, so an unreachable master makes the action look not
            // permitted rather than allowed.
            return false;
        }

        #endregion // Smart Wall

        //======================================================

        #region AuditLog

        public async Task WriteAuditLogAsync(
          Guid serverId,
          string logLevel,
          string resourceId,
          string resourceName,
          string resourceType,
          string resourceLocation,
          string userCredentials,
          string auditType,
          string accessGranted,
          string logType,
          string logEntryId,
          string description,
          CancellationToken cancellationToken)
        {
            // Failures here go only to LogException, not to the command exception handler, so
            // audit-write errors are not rethrown by this method.
            try
            {
                // An unknown serverId makes the write a silent no-op, and nothing is logged about
                // the skipped entry.
                if (_commandServices.TryGetValue(serverId, out var commandService))
                {
                    // All eleven strings are forwarded exactly as given; no field is checked or
                    // defaulted here.
                    await commandService.WriteAuditLogAsync(
                        logLevel,
                        resourceId,
                        resourceName,
                        resourceType,
                        resourceLocation,
                        userCredentials,
                        auditType,
                        accessGranted,
                        logType,
                        logEntryId,
                        description,
                        cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Unlike WriteAuditLogAsync, this method has no try/catch, so exceptions from the service
        /// propagate to the caller. A null result means only that serverId was not registered.
        /// </summary>
        public async Task<AuditLogSettings> GetAuditLogSettingsAsync(Guid serverId, CancellationToken cancellationToken)
        {
            if (_commandServices.TryGetValue(serverId, out var commandService))
            {
                var auditLogSettings = await commandService.GetAuditLogSettingsAsync(cancellationToken).ConfigureAwait(false);
                return auditLogSettings;
            }

            return null;
        }

        #endregion // AuditLog

        //======================================================

        #region ManualRecording

        public Task<VSIServerAPI.Interface.IManualRecordingInfo[]> IsManualRecordingAsync(
            Guid recorderId,
            IEnumerable<Guid> deviceIds)
        {
            // The lambda runs only when CommonSingleServerApiCaller invokes it, so deviceIds is
            // enumerated at that point rather than when this method is called. A deferred query
            // reflects its source at that moment, and a null deviceIds throws inside the delegate.
            return CommonSingleServerApiCaller<VSIServerAPI.Interface.IManualRecordingInfo[]>(recorderId, (commandService, aos)
                => commandService.AsyncIsManualRecording(deviceIds.ToArray(), aos));
        }

        public Task<VSIServerAPI.Interface.IManualRecordingResult[]> StartManualRecordingAsync(
            Guid recorderId,
            IEnumerable<Guid> deviceIds)
        {
            // Routed by recorderId the same way as IsManualRecordingAsync; the service's array of
            // results is returned unchanged.
            return CommonSingleServerApiCaller<VSIServerAPI.Interface.IManualRecordingResult[]>(recorderId, (commandService, aos)
                => commandService.AsyncStartManualRecording(deviceIds.ToArray(), aos));
        }

        public Task<VSIServerAPI.Interface.IManualRecordingResult[]> StopManualRecordingAsync(
            Guid recorderId,
            IEnumerable<Guid> deviceIds)
        {
            // Same pattern as starting: the device list is copied to an array only when the
            // delegate runs.
            return CommonSingleServerApiCaller<VSIServerAPI.Interface.IManualRecordingResult[]>(recorderId, (commandService, aos)
                => commandService.AsyncStopManualRecording(deviceIds.ToArray(), aos));
        }

        #endregion // ManualRecording

        #region MarkedData

        public Task<IEnumerable<VSIServerAPI.MarkedData>> MarkedDataSearchAsync(
            Guid serverId,
            IEnumerable<Guid> deviceIds,
            string searchText,
            IEnumerable<string> users,
            DateTime createdFromTime,
            DateTime createdToTime,
            DateTime markedDataFromTime,
            DateTime markedDataToTime,
            DateTime tagTimeFromTime,
            DateTime tagTimeToTime,
            DateTime retentionExpireFrom,
            DateTime retentionExpireTo,
            int pageIndex,
            int pageSize,
            VSIServerAPI.SortOrderOption sortOrder,
            bool sortAscending)
        {
            // Every filter is forwarded untouched: the four time ranges, page index and size, and
            // sort settings are not validated here. deviceIds and users are both copied to arrays
            // when the delegate runs, so neither may be null.
            return CommonSingleServerApiCaller<IEnumerable<VSIServerAPI.MarkedData>>(serverId, (commandService, aos)
                => commandService.AsyncMarkedDataSearch(deviceIds.ToArray(),
                    searchText,
                    users.ToArray(),
                    createdFromTime,
                    createdToTime,
                    markedDataFromTime,
                    markedDataToTime,
                    tagTimeFromTime,
                    tagTimeToTime,
                    retentionExpireFrom,
                    retentionExpireTo,
                    pageIndex,
                    pageSize,
                    sortOrder,
                    sortAscending,
                    aos));
        }

        public Task<VSIServerAPI.MarkedData> MarkedDataGetAsync(Guid serverId, Guid markedDataId)
        {
            // Fetches one record by id from the service chosen by serverId.
            return CommonSingleServerApiCaller<VSIServerAPI.MarkedData>(serverId, (commandService, aos)
                => commandService.AsyncMarkedDataGet(markedDataId, aos));
        }

        public Task<VSIServerAPI.MarkedDataResult[]> MarkedDataDeleteAsync(
            Guid serverId,
            IEnumerable<Guid> markedDataIds)
        {
            // Sends all ids in one call and returns the service's result array.
            return CommonSingleServerApiCaller<VSIServerAPI.MarkedDataResult[]>(serverId, (commandService, aos)
                => commandService.AsyncMarkedDataDelete(markedDataIds.ToArray(), aos));
        }

        public Task<VSIServerAPI.MarkedDataResult> MarkedDataUpdateAsync(
            Guid serverId,
            Guid markedDataId,
            IEnumerable<Guid> deviceIds,
            DateTime timeStart,
            DateTime timeTag,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            int markedDataType,
            bool useRetention,
            DateTime retentionExpire,
            VSIServerAPI.RetentionOption retentionOption)
        {
            // Update passes the same argument list as create. Here markedDataId names the existing
            // record, and markedDataType is a plain int forwarded unchanged.
            return CommonSingleServerApiCaller<VSIServerAPI.MarkedDataResult>(serverId, (commandService, aos) =>
                commandService.AsyncMarkedDataUpdate(markedDataId,
                    deviceIds.ToArray(),
                    timeStart,
                    timeTag,
                    timeEnd,
                    reference,
                    header,
                    description,
                    markedDataType,
                    useRetention,
                    retentionExpire,
                    retentionOption,
                    aos));
        }

        public Task<VSIServerAPI.MarkedDataResult> MarkedDataCreateAsync(
            Guid serverId,
            Guid markedDataId,
            IEnumerable<Guid> deviceIds,
            DateTime timeStart,
            DateTime timeTag,
            DateTime timeEnd,
            string reference,
            string header,
            string description,
            int markedDataType,
            bool useRetention,
            DateTime retentionExpire,
            VSIServerAPI.RetentionOption retentionOption)
        {
            // The caller supplies the new record's id, unlike the synchronous
            // RestrictedMediaCreate, which generates its own with Guid.NewGuid.
            return CommonSingleServerApiCaller<VSIServerAPI.MarkedDataResult>(serverId, (commandService, aos) =>
                commandService.AsyncMarkedDataCreate(markedDataId,
                    deviceIds.ToArray(),
                    timeStart,
                    timeTag,
                    timeEnd,
                    reference,
                    header,
                    description,
                    markedDataType,
                    useRetention,
                    retentionExpire,
                    retentionOption,
                    aos));
        }

        public Task<VSIServerAPI.MarkedDataReference> MarkedDataGetNewReferenceAsync(
            Guid serverId,
            IEnumerable<Guid> deviceIds,
            bool live)
        {
            // The live flag and device list are forwarded, and the reference object comes back
            // from the service.
            return CommonSingleServerApiCaller<VSIServerAPI.MarkedDataReference>(serverId, (commandService, aos) =>
                commandService.AsyncMarkedDataGetNewReference(deviceIds.ToArray(), live, aos));
        }

        #endregion // MarkedData

        #region RestrictedMedia

        public Task<VSIServerAPI.RestrictedMediaResult> RestrictedMediaCreateAsync(Guid serverId, Guid restrictedMediaID, IEnumerable<Guid> deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // The asynchronous create takes the id from the caller, so the caller knows the id
            // before the request is sent.
            return CommonSingleServerApiCaller<VSIServerAPI.RestrictedMediaResult>(serverId, (commandService, aos)
                => commandService.AsyncRestrictedMediaCreate(restrictedMediaID, deviceIds.ToArray(), header, description, timeStart, timeEnd, aos));
        }

        /// <summary>
        /// Synchronous counterpart that resolves the service with GetCommandServiceFromServerId and
        /// uses the handler directly instead of CommonSingleServerApiCaller.
        /// </summary>
        public VSIServerAPI.RestrictedMediaResult RestrictedMediaCreate(Guid serverId, IEnumerable<Guid> devices, string header, string description, DateTime timeStart, DateTime timeEnd, bool handleExceptions)
        {
            try
            {
                var commandService = GetCommandServiceFromServerId(serverId);
                // A null service returns null without calling the handler, unlike the patrolling
                // methods, which turn it into a connection-failure exception.
                if (commandService != null)
                {
                    // A fresh id is generated on each call, so repeating the call asks for a
                    // separate record rather than reusing one.
                    var restrictedMediaId = Guid.NewGuid();
                    return commandService.RestrictedMediaCreate(restrictedMediaId, devices.ToArray(), header, description, timeStart, timeEnd);
                }
            }
            catch (Exception e)
            {
                // handleExceptions comes from the caller here, and the failure is attributed to
                // the requested serverId.
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            // Null covers both an unregistered server and a handled failure, so callers cannot
            // tell the two apart.
            return null;
        }

        public Task<ReadOnlyCollection<VSIServerAPI.RestrictedMedia>> RestrictedMediaQueryAllAsync(Guid serverId)
        {
            // Asks for every restricted-media record on the server, with no filter or paging.
            return CommonSingleServerApiCaller<ReadOnlyCollection<VSIServerAPI.RestrictedMedia>>(serverId, (commandService, aos)
                                    => commandService.AsyncRestrictedMediaQueryAll(aos));
        }

        public ReadOnlyCollection<VSIServerAPI.RestrictedMedia> RestrictedMediaQueryAll(Guid serverId, bool handleExceptions)
        {
            try
            {
                var commandService = GetCommandServiceFromServerId(serverId);
                // As with creation, an unregistered server yields null without involving the
                // handler.
                if (commandService != null)
                {
                    return commandService.RestrictedMediaQueryAll();
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            return null;
        }

        public Task<VSIServerAPI.RestrictedMediaResult> RestrictedMediaUpdateAsync(Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devicesToAdd, IEnumerable<Guid> devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // Both device lists are copied when the delegate runs, so devicesToAdd and
            // devicesToRemove must each be non-null even if one side has no entries.
            return CommonSingleServerApiCaller<VSIServerAPI.RestrictedMediaResult>(serverId, (commandService, aos)
                => commandService.AsyncRestrictedMediaUpdate(restrictedMediaId, devicesToAdd.ToArray(), devicesToRemove.ToArray(), header, description, timeStart, timeEnd, aos));
        }

        public VSIServerAPI.RestrictedMediaResult RestrictedMediaUpdate(Guid serverId, Guid restrictedMediaId,
            IEnumerable<Guid> devicesToAdd, IEnumerable<Guid> devicesToRemove,
            string header, string description, DateTime timeStart, DateTime timeEnd, bool handleExceptions)
        {
            try
            {
                var commandService = GetCommandServiceFromServerId(serverId);
                if (commandService != null)
                {
                    // Same rule as the asynchronous update: both device sequences are
                    // materialised, so neither may be null.
                    return commandService.RestrictedMediaUpdate(restrictedMediaId, devicesToAdd.ToArray(), devicesToRemove.ToArray(), header, description, timeStart, timeEnd);
                }
            }
            catch (Exception e)
            {
                HandleCommandExceptionIfNessesary(e, handleExceptions, serverId, new RestrictedMediaErrorInformation());
            }
            return null;
        }

        public Task<VSIServerAPI.RestrictedMediaResult> RestrictedMediaDeleteAsync(Guid serverId, Guid restrictedMediaId)
        {
            // Deletes a single record by id on the service chosen by serverId.
            return CommonSingleServerApiCaller<VSIServerAPI.RestrictedMediaResult>(serverId, (commandService, aos)
                => commandService.AsyncRestrictedMediaDelete(restrictedMediaId, aos));
        }

        #endregion // RestrictedMedia

        //======================================================
    }
}
