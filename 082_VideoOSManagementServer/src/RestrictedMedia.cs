/*
 * Manages restricted media records for recording devices: playback restrictions, which cover a
 * start-to-end span on a set of devices under one id, and live restrictions, which carry one start
 * time per device. Most public create, update and delete methods first run a matching _Validation
 * method. That method checks the feature license and the arguments, loads the devices, and moves
 * each device that is missing, unreadable, not a recording device or lacking the needed permission
 * into the caller's faultDevices list; whole-request failures such as bad arguments or no device
 * left throw instead. The surviving data then goes to a restricted media component, each recording
 * server id it returns is notified, and one log session is written under the same id that was
 * handed to the component. The query methods drop or blank out devices the user may not read
 * restrictions on, and every fault entry is built by CreateFaultDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using VideoOS.Management.Client;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.Security;
using VideoOS.Utilities.Database;
using DeviceType = VideoOS.Management.Common.DeviceType;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds no fields; every method opens and disposes its own components from the request
    /// context, so nothing carries over between calls.
    /// </summary>
    internal static class RestrictedMedia
    {
        #region QueryMethods

        /// <summary>
        /// Queries a restricted media playback by its id.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <returns>The queried restricted media playback. Null if id not exists</returns>
        private static RestrictedMediaDataContract QueryPlaybackWithoutAnyChecks(IGeminiRequestContext requestContext, string id)
        {
            // No license or permission check happens here; UpdatePlayback_Validation and
            // DeletePlayback_Validation run the license check and their own permission checks
            // around this call. new Guid(id) throws FormatException for text that is not a GUID,
            // so callers validate the id before calling.
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                return restrictedMediaComponent.QueryPlayback(new Guid(id));
            }
        }

        /// <summary>
        /// Queries all restricted medias started playback.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public static RestrictedMediaDataContract[] QueryAllPlayback(IGeminiRequestContext requestContext)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            RestrictedMediaDataContract[] restrictedMedias = null;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                // The component returns every playback restriction; the permission filtering below
                // works on that full array.
                restrictedMedias = restrictedMediaComponent.QueryAllPlayback();
            }

            // Remove restricted medias where none of the devices may be viewed
            restrictedMedias = restrictedMedias
                               .Where(r => r.DeviceIds.Any(id => HasDevicePermission(requestContext, id, "READ_RESTRICTIONS")))
                               .ToArray();

            // Replacing the devices, that missing the permission to view with ID.Empty.
            foreach (RestrictedMediaDataContract restrictedMedia in restrictedMedias)
            {
                // The Where above drops whole records with no readable device, and this pass keeps
                // the rest but swaps each unreadable id for Guid.Empty, so the count and position
                // of devices stay the same. Example: devices [A, B, C] with READ_RESTRICTIONS only
                // on B give a record of [Guid.Empty, B, Guid.Empty]; with none readable the record
                // is gone. The contracts from the component are changed in place.
                restrictedMedia.DeviceIds = GetDeviceIdsWithReadPermissions(requestContext, restrictedMedia);
            }

            return restrictedMedias;
        }

        /// <summary>
        /// Replacing the devices, that missing the permission to view with ID.Empty.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="playbackItem"></param>
        /// <returns></returns>
        private static string[] GetDeviceIdsWithReadPermissions(IGeminiRequestContext requestContext, RestrictedMediaDataContract playbackItem)
        {
            // Select maps each id in place, so order is kept and only unreadable ids change. A
            // device unknown to the type lookup also becomes Guid.Empty, because the
            // three-argument HasDevicePermission returns false for it instead of throwing. Used by
            // QueryAllPlayback and for the result of UpdatePlayback.
            return playbackItem.DeviceIds.Select(id => HasDevicePermission(requestContext, id, "READ_RESTRICTIONS") ? id : Guid.Empty.ToString()).ToArray();
        }

        /// <summary>
        /// Queries all restricted medias entered live.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns></returns>
        public static RestrictedMediaLiveDataContract[] QueryAllLive(IGeminiRequestContext requestContext)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            RestrictedMediaLiveDataContract[] restrictedMediaLives = null;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                restrictedMediaLives = restrictedMediaComponent.QueryAllLive();
            }
            // Each live record names one device, so a record is kept only when READ_RESTRICTIONS
            // holds for that device; there is no masking step as for playback.
            return restrictedMediaLives.Where(r => HasDevicePermission(requestContext, r.DeviceId, "READ_RESTRICTIONS")).ToArray();
        }
        #endregion

        /// <summary>
        /// Creates one playback restriction under the caller-chosen id for the devices that pass
        /// validation. Devices that fail are appended to faultDevices and left out, so a partial
        /// success returns a contract listing only the accepted devices. Validation builds the
        /// whole contract, including UserName from the request and LastModified, and the component
        /// call reuses every field of it.
        /// </summary>
        public static RestrictedMediaDataContract CreatePlayback(IGeminiRequestContext requestContext, string id, string[] deviceIds, string header, string description, DateTime startTime, DateTime endTime, List<FaultDevice> faultDevices)
        {
            CreatePlayback_Validation(requestContext, id, deviceIds, header, description, startTime, endTime, out var restrictedMedia, faultDevices);

            // One session id per request; it goes both to the component write and to LogSession
            // below, so the stored change and the logged session carry the same id.
            var logSessionId = Guid.NewGuid();
            Guid[] affectedRecordingServers;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                affectedRecordingServers = restrictedMediaComponent.CreatePlayback(new Guid(restrictedMedia.Id), restrictedMedia.DeviceIds, restrictedMedia.Header, restrictedMedia.Description, restrictedMedia.UserName, restrictedMedia.StartTime, restrictedMedia.EndTime, restrictedMedia.LastModified, logSessionId);
            }

            // Notification starts after the component's using block has disposed it, with one call
            // per recording server id the component returned; the result of
            // TryNotifyRecordingServerAsync is not awaited here.
            foreach (Guid recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            // The session is logged after the notifications, with the user account and remote
            // address taken from the request.
            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return restrictedMedia;
        }

        /// <summary>
        /// Writes nothing; it checks the request and hands back the contract to store through the
        /// out parameter. Order: license, id format, common parameters, then device filtering. It
        /// throws only after filtering has left no device, and by then faultDevices already holds a
        /// reason for each rejected device.
        /// </summary>
        public static void CreatePlayback_Validation(IGeminiRequestContext requestContext, string id, string[] deviceIds, string header, string description, DateTime startTime, DateTime endTime, out RestrictedMediaDataContract restrictedMedia, List<FaultDevice> faultDevices)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            Validation.CheckObjectId(id, "id");
            // deviceIds is reassigned: it comes back deduplicated without regard to case, and the
            // next line narrows it to devices that exist, are readable, record, and allow
            // CREATE_RESTRICTIONS.
            deviceIds = ValidateStandardParameters(deviceIds, header, description, ref startTime, ref endTime);
            deviceIds = CreateOrExtendRestrictedMedia_FilterDeviceIds(requestContext, deviceIds, faultDevices);
            if (deviceIds.Length == 0)
                throw new RestrictedMediaDevicesFailedException("Could not create media restriction. Failed for all devices. (see fault device list for details).");

            // LastModified is stamped here, so the value the component stores is the validation
            // time rather than the time of the write.
            restrictedMedia = new RestrictedMediaDataContract
            {
                Id = id,
                DeviceIds = deviceIds,
                Header = header,
                Description = description,
                UserName = requestContext.UserDomainAccountName,
                StartTime = startTime,
                EndTime = endTime,
                LastModified = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Shared by create and enter-live: the general device filters run first, then
        /// CREATE_RESTRICTIONS, and only ids of the survivors are returned. Example: request [A, B,
        /// C] where B does not exist and C lacks create permission returns [A], and faultDevices
        /// gets B as DeviceNotFound and C as Unauthorized.
        /// </summary>
        private static string[] CreateOrExtendRestrictedMedia_FilterDeviceIds(IGeminiRequestContext requestContext, IEnumerable<string> deviceIds, List<FaultDevice> faultDevices)
        {
            var devices = FilterDeviceIds(requestContext, deviceIds, faultDevices);
            FilterCreatePermissionDevices(devices, requestContext, faultDevices);
            return devices.Select(d => d.Id).ToArray();
        }

        #region Live support
        /// <summary>
        /// Puts devices into restricted live mode from startTime. Devices with no live entry get a
        /// new one. A device already live keeps its entry when the new start is the same or later,
        /// and has its start moved back when the new start is earlier, so this method only moves a
        /// live start earlier. Returns the resulting live entries for the accepted devices.
        /// </summary>
        public static RestrictedMediaLiveDataContract[] EnterLive(IGeminiRequestContext requestContext, string[] deviceIds, DateTime startTime, List<FaultDevice> faultDevices)
        {
            var logSessionId = Guid.NewGuid();
            var affectedRecordingServers = new HashSet<Guid>();

            // Validation returns only the devices not yet live (filteredDeviceIds), fills
            // liveRestrictions with new entries for them, and puts the current live entries of the
            // other accepted devices into existingLiveRestrictions.
            var filteredDeviceIds = EnterLive_Validation(requestContext, deviceIds, ref startTime, out var liveRestrictions, out var existingLiveRestrictions, faultDevices);

            // is enter >= live-start
            liveRestrictions.AddRange(existingLiveRestrictions.Where(lr => startTime >= lr.StartTime));

            // is enter < live-start
            existingLiveRestrictions = existingLiveRestrictions.Where(lr => startTime < lr.StartTime).ToList();

            // Example: entering at 10:00 with X live since 09:50 and Y live since 10:05 returns
            // X's entry unchanged and sends Y to UpdateLive, moving it to 10:00. When no device is
            // new and none needs moving, no component is opened, but the notify loop and
            // LogSession below still run.
            if (filteredDeviceIds.Any() || existingLiveRestrictions.Any())
            {
                DateTime lastModified = DateTime.UtcNow;
                using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
                {
                    if (filteredDeviceIds.Any())
                    {
                        // All new entries were built in EnterLive_Validation with the same user
                        // name and LastModified, so the first match gives the values for the whole
                        // batch. lastModified then carries over to UpdateLive below, keeping new
                        // and moved entries on one timestamp; when no device is new it stays the
                        // UtcNow set above.
                        var first = liveRestrictions.First(r => filteredDeviceIds.Contains(r.DeviceId, StringComparer.OrdinalIgnoreCase));
                        lastModified = first.LastModified;
                        var updatedRecServers = restrictedMediaComponent.EnterLive(filteredDeviceIds, first.UserName, startTime, lastModified, logSessionId);
                        foreach (Guid recId in updatedRecServers)
                        {
                            affectedRecordingServers.Add(recId);
                        }
                    }

                    if (existingLiveRestrictions.Any())
                    {
                        // A database or service failure while moving existing entries is not fatal
                        // when new devices were entered: the existing devices are reported as
                        // UnknownError faults and left out of the result. When no device was new,
                        // nothing else in this call succeeded, so the exception is rethrown.
                        try
                        {
                            var updatedRecServers = restrictedMediaComponent.UpdateLive(existingLiveRestrictions.Select(lr => lr.DeviceId).ToArray(), startTime, lastModified, logSessionId);

                            foreach (Guid recId in updatedRecServers)
                            {
                                affectedRecordingServers.Add(recId);
                            }
                            // The in-memory entries are changed only after UpdateLive has
                            // returned, so after a failure they are left untouched and are not
                            // added to the result.
                            foreach (var lr in existingLiveRestrictions)
                            {
                                lr.StartTime = startTime;
                                lr.LastModified = lastModified;
                            }
                            liveRestrictions.AddRange(existingLiveRestrictions);
                        }
                        catch (Exception ex) when (ex is DatabaseException || ex is VmoServerServiceException)
                        {
                            GeminiTrace.Warning($"RestrictedMedia EnterLive failed to update: {ex.ToString()}");

                            if (!filteredDeviceIds.Any())
                            {
                                throw;
                            }

                            // The -1 device type tells CreateFaultDevice to look the type up from
                            // the id.
                            faultDevices.AddRange(existingLiveRestrictions.Select(d => CreateFaultDevice(requestContext, d.DeviceId, unchecked((DeviceType)(-1)), VmoResources.VMO60000, (int)RestrictedMediaResponseCode.UnknownError)));
                        }
                    }
                }
            }

            // The HashSet merges the recording servers returned by both component calls, so a
            // server affected by both is notified once.
            foreach (Guid recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return liveRestrictions.ToArray();
        }

        /// <summary>
        /// Returns only accepted devices that have no current live entry. Accepted devices that do
        /// have one are passed back through existingLiveRestrictions for EnterLive to sort. Both
        /// out lists are created fresh here.
        /// </summary>
        private static string[] EnterLive_Validation(IGeminiRequestContext requestContext, string[] deviceIds, ref DateTime startTime, out List<RestrictedMediaLiveDataContract> liveRestrictions, out List<RestrictedMediaLiveDataContract> existingLiveRestrictions, List<FaultDevice> faultDevices)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            Validation.CheckObjectIdArray(deviceIds, "deviceIds");
            Validation.CheckDateTimeHigherThan1900(ref startTime, "startTime");
            // Copied after the 1900 check, which may change startTime through ref, because a
            // lambda cannot capture a ref parameter; the copy feeds the entries built at the end.
            var updatedStartTime = startTime;
            // A start in the future is rejected, with no one-second tolerance as in
            // ValidateStandardParameters.
            if (startTime > DateTime.UtcNow)
                throw new ArgumentException(VmoResources.VMO62001, nameof(startTime));

            liveRestrictions = new List<RestrictedMediaLiveDataContract>();
            existingLiveRestrictions = new List<RestrictedMediaLiveDataContract>();
            // Ids differing only in case count as one device from here on.
            deviceIds = RemoveDuplicates(deviceIds);

            // Filter devices for fault devices and create permission - result in WithCreatePermission.....
            deviceIds = CreateOrExtendRestrictedMedia_FilterDeviceIds(requestContext, deviceIds, faultDevices);
            if (deviceIds.Length == 0)
                throw new RestrictedMediaDevicesFailedException("Could not enter restricted live mode. Failed for all devices. (see fault device list for details).");

            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                // For any device, restricted live mode already entered, will be separated and filtered from all existing restricted medias/live.
                // Existing live entries will be updated.
                var existingLiveRestrictionsLocal = restrictedMediaComponent.QueryLiveByIds(deviceIds);
                // The match ignores case, as the device id comparisons in this class do. Example:
                // request [a, B] with B already live leaves deviceIds as [a], and B's entry goes
                // to existingLiveRestrictions.
                deviceIds = deviceIds.Where(id => !existingLiveRestrictionsLocal.Any(r => string.Equals(r.DeviceId, id, StringComparison.OrdinalIgnoreCase))).ToArray();
                existingLiveRestrictions.AddRange(existingLiveRestrictionsLocal);
            }

            // All new entries share one LastModified and the requesting user, which EnterLive
            // relies on when it reads the first of them.
            DateTime lastModified = DateTime.UtcNow;
            var userName = requestContext.UserDomainAccountName;
            liveRestrictions.AddRange(deviceIds.Select(deviceId => new RestrictedMediaLiveDataContract
            {
                DeviceId = deviceId,
                UserName = userName,
                StartTime = updatedStartTime,
                LastModified = lastModified
            }));
            return deviceIds;
        }

        /// <summary>
        /// Ends restricted live mode for the given devices by passing the component a
        /// playback-style record (id, header, description, start and end) together with the
        /// devices, in a single call. The returned contract lists only the devices that passed
        /// validation.
        /// </summary>
        public static RestrictedMediaDataContract ExitLive(IGeminiRequestContext requestContext, string id, string[] deviceIds, string header, string description, DateTime startTime, DateTime endTime, List<FaultDevice> faultDevices)
        {
            var logSessionId = Guid.NewGuid();

            ExitLive_Validation(requestContext, id, deviceIds, header, description, startTime, endTime, out var restrictedMedia, faultDevices);

            Guid[] affectedRecordingServers;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                affectedRecordingServers = restrictedMediaComponent.ExitLive(new Guid(restrictedMedia.Id), restrictedMedia.DeviceIds, restrictedMedia.Header, restrictedMedia.Description, restrictedMedia.UserName, restrictedMedia.StartTime, restrictedMedia.EndTime, restrictedMedia.LastModified, logSessionId);
            }

            foreach (var recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return restrictedMedia;
        }

        /// <summary>
        /// Device-level failures narrow the list one device at a time, but the permission rule for
        /// a start later than the live start fails every device at once.
        /// </summary>
        private static void ExitLive_Validation(IGeminiRequestContext requestContext, string id, string[] deviceIds, string header, string description, DateTime startTime, DateTime endTime, out RestrictedMediaDataContract restrictedMedia, List<FaultDevice> faultDevices)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            Validation.CheckObjectId(id, "id");
            deviceIds = ValidateStandardParameters(deviceIds, header, description, ref startTime, ref endTime);

            // Filter devices for fault devices, no device found and create permission - result in WithCreatePermission.....
            List<Device> devices = FilterDeviceIds(requestContext, deviceIds, faultDevices);
            FilterCreatePermissionDevices(devices, requestContext, faultDevices);
            if (!devices.Any())
                throw new RestrictedMediaDevicesFailedException("Could exit restricted live mode. Failed for all devices. (see fault device list for details).");

            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                // Live entries are read only for devices that passed the general and create
                // filters; a device with no live entry is moved to faultDevices as
                // NotInRestrictedLiveMode.
                var existingLiveRestrictions = restrictedMediaComponent.QueryLiveByIds(devices.Select(d => d.Id));

                // If a required device is not (or will not be) in restricted live mode, that device will be removed from updates and fault list will be created.
                FilterDevicesNotInRestrictedLiveMode(requestContext, devices, existingLiveRestrictions, faultDevices);

                // invalid permissions if (existingLiveRestrictions.StartTime < startTime) && !HasDevicePermission(DELETE_RESTRICTIONS))
                if (!existingLiveRestrictions.Where(lr => lr.StartTime < startTime).All(d => HasDevicePermission(requestContext, d.DeviceId, "DELETE_RESTRICTIONS")))
                {
                    // If any live entry began before the requested startTime and its device lacks
                    // DELETE_RESTRICTIONS, every remaining device fails, not only that one.
                    // Example: X live since 09:00 and exit with startTime 09:30 means X needs
                    // DELETE_RESTRICTIONS; if X lacks it, X and all other remaining devices become
                    // Unauthorized faults.
                    faultDevices.AddRange(devices.Select(d => CreateFaultDevice(requestContext, d.Id, unchecked((DeviceType)(-1)), VmoResources.VMO61008, (int)RestrictedMediaResponseCode.Unauthorized)));
                    devices.Clear();
                }
            }

            // Reached with an empty list when every device lacked a live entry or the permission
            // rule above cleared the list.
            if (!devices.Any())
                throw new RestrictedMediaDevicesFailedException("Could exit restricted live mode. Failed for all devices. (see fault device list for details).");

            restrictedMedia = new RestrictedMediaDataContract
            {
                Id = id,
                DeviceIds = devices.Select(d => d.Id).ToArray(),
                Header = header,
                Description = description,
                UserName = requestContext.UserDomainAccountName,
                StartTime = startTime,
                EndTime = endTime,
                LastModified = DateTime.UtcNow
            };
        }
        #endregion

        /// <summary>
        /// Changes an existing playback restriction: devices can be added and removed and header,
        /// description and times replaced in one call. Unlike create, a failing device makes
        /// validation throw instead of being skipped. The returned contract masks unreadable device
        /// ids with Guid.Empty, as the query methods do.
        /// </summary>
        public static RestrictedMediaDataContract UpdatePlayback(IGeminiRequestContext requestContext, string id, string[] deviceIdsToAdd, string[] deviceIdsToRemove, string header, string description, DateTime startTime, DateTime endTime, List<FaultDevice> faultDevices)
        {
            UpdatePlayback_Validation(requestContext, id, deviceIdsToAdd, deviceIdsToRemove, header, description, startTime, endTime, out var restrictedMediaBefore, out var restrictedMediaAfter, faultDevices);

            var logSessionId = Guid.NewGuid();
            Guid[] affectedRecordingServers;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                affectedRecordingServers = restrictedMediaComponent.UpdatePlayback(new Guid(restrictedMediaAfter.Id), restrictedMediaAfter.DeviceIds, restrictedMediaAfter.Header, restrictedMediaAfter.Description, restrictedMediaAfter.StartTime, restrictedMediaAfter.EndTime, restrictedMediaAfter.LastModified, logSessionId);
            }

            foreach (var recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // Masking happens after the write, so the component received the real ids.
            restrictedMediaAfter.DeviceIds = GetDeviceIdsWithReadPermissions(requestContext, restrictedMediaAfter);
            return restrictedMediaAfter;
        }

        private static void UpdatePlayback_Validation(IGeminiRequestContext requestContext, string id, string[] deviceIdsToAdd, string[] deviceIdsToRemove, string header, string description, DateTime startTime, DateTime endTime, out RestrictedMediaDataContract restrictedMediaBefore, out RestrictedMediaDataContract restrictedMediaAfter, List<FaultDevice> faultDevices)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            // The ref overload of CheckObjectId is used, so the id used below is the value after
            // this check.
            Validation.CheckObjectId(ref id, "id");
            Validation.CheckObjectIdArray(deviceIdsToAdd, "deviceIdsToAdd", false, true);
            Validation.CheckObjectIdArray(deviceIdsToRemove, "deviceIdsToRemove", false, true);
            Validation.CheckName(header, "header");
            Validation.CheckDescription(ref description, "description");
            Validation.CheckDateTimeHigherThan1900(ref startTime, "startTime");
            Validation.CheckDateTimeHigherThan1900(ref endTime, "endTime");

            // Either list may be null; after these lines both are arrays, empty when nothing was
            // passed.
            deviceIdsToAdd = deviceIdsToAdd ?? Array.Empty<string>();
            deviceIdsToRemove = deviceIdsToRemove ?? Array.Empty<string>();

            // Get existing restricted media by id. (no permissions necessary)
            restrictedMediaBefore = QueryPlaybackWithoutAnyChecks(requestContext, id);

            // Validate if restricted media id do not exists
            if (restrictedMediaBefore == null)
                throw new ObjectNotFoundException();

            // Deduplication runs after the existence check and before the list rules, so repeating
            // an id within one list is not an error.
            deviceIdsToAdd = RemoveDuplicates(deviceIdsToAdd);
            deviceIdsToRemove = RemoveDuplicates(deviceIdsToRemove);

            // Validate invalid device ids to add parameter
            if (deviceIdsToAdd.Intersect(deviceIdsToRemove, StringComparer.OrdinalIgnoreCase).Any())
                throw new ArgumentException(VmoResources.VMO62001, nameof(deviceIdsToAdd));
            // Guid.Empty, which the query methods put in place of unreadable ids, is refused as an
            // id to add.
            if (deviceIdsToAdd.Any(d => d.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException(VmoResources.VMO62001, nameof(deviceIdsToAdd));
            // Same time rules as create, except the end time gets no one-second tolerance.
            if (startTime > endTime)
                throw new ArgumentException(VmoResources.VMO62001, nameof(startTime));
            if (endTime > DateTime.UtcNow)
                throw new ArgumentException(VmoResources.VMO62001, nameof(endTime));

            // Each added id must be new to the restriction, and each removed id must already be in
            // it; either mistake fails the whole update.
            if (restrictedMediaBefore.DeviceIds.Intersect(deviceIdsToAdd, StringComparer.OrdinalIgnoreCase).Any())
                throw new ArgumentException(VmoResources.VMO62001, nameof(deviceIdsToAdd));

            var existingDeviceIds = restrictedMediaBefore.DeviceIds;
            if (deviceIdsToRemove.Any(db => !existingDeviceIds.Contains(db, StringComparer.OrdinalIgnoreCase)))
                throw new ArgumentException(VmoResources.VMO62001, nameof(deviceIdsToRemove));

            // Example: before [A, B], add [C], remove [A] gives after [B, C]. Union and Except
            // both ignore case.
            var deviceIdsAfter = restrictedMediaBefore.DeviceIds.Union(deviceIdsToAdd, StringComparer.OrdinalIgnoreCase).Except(deviceIdsToRemove, StringComparer.OrdinalIgnoreCase);

            // UserName stays the creator's name from the stored record; only LastModified takes
            // the current time.
            restrictedMediaAfter = new RestrictedMediaDataContract
            {
                Id = id,
                DeviceIds = deviceIdsAfter.ToArray(),
                Header = header,
                Description = description,
                UserName = restrictedMediaBefore.UserName,
                StartTime = startTime,
                EndTime = endTime,
                LastModified = DateTime.UtcNow
            };

            // Check security
            UpdatePlayback_CheckSecurity(requestContext, restrictedMediaBefore, restrictedMediaAfter, faultDevices);
        }

        /// <summary>
        /// Builds one fault entry. The device type -1, made with unchecked casts throughout, marks
        /// the type as unknown, and the type is then looked up from the id. When that type is
        /// listed in DeviceTypeDictionary and the user lacks GENERIC_READ on the device, the id is
        /// replaced by Guid.Empty, so the fault does not show an id the user may not read. Ids of
        /// types not in the dictionary are reported as given.
        /// </summary>
        private static FaultDevice CreateFaultDevice(IGeminiRequestContext requestContext, string deviceId, DeviceType type, string message, int code)
        {
            if (type == unchecked((DeviceType)(-1)))
            {
                type = DeviceTypeLookup.Instance.QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            }

            if (DeviceTypeInformation.DeviceTypeDictionary.ContainsKey(type) && !HasDevicePermission(requestContext, deviceId, type, "GENERIC_READ"))
            {
                deviceId = Guid.Empty.ToString();
            }

            return new FaultDevice(deviceId, message, code, FaultSource.ManagementServer);
        }

        /// <summary>
        /// Decides which devices need CREATE_RESTRICTIONS and which need DELETE_RESTRICTIONS, and
        /// throws UnauthorizedAccessException if any one is missing. Added devices need create and
        /// removed devices need delete. On top of that, widening or relabelling the restriction
        /// asks create of every device in the result, and narrowing it asks delete of every device
        /// in the result.
        /// </summary>
        private static void UpdatePlayback_CheckSecurity(IGeminiRequestContext requestContext, RestrictedMediaDataContract restrictedMediaBefore, RestrictedMediaDataContract restrictedMediaAfter, List<FaultDevice> faultDevices)
        {
            var devicesToAdd = restrictedMediaAfter.DeviceIds.Except(restrictedMediaBefore.DeviceIds, StringComparer.OrdinalIgnoreCase);
            var devicesToRemove = restrictedMediaBefore.DeviceIds.Except(restrictedMediaAfter.DeviceIds, StringComparer.OrdinalIgnoreCase);
            ISet<string> deviceIdsToCheckForCreatePermission = new HashSet<string>(devicesToAdd, StringComparer.OrdinalIgnoreCase);
            // Both sets ignore case, so a device named by more than one rule below is checked once
            // per permission.
            ISet<string> deviceIdsToCheckForDeletePermission = new HashSet<string>(devicesToRemove, StringComparer.OrdinalIgnoreCase);

            // This "GetDeviceList" call is to check for FAULT devices.
            FilterDeviceIds(requestContext, devicesToAdd.Union(devicesToRemove, StringComparer.OrdinalIgnoreCase), faultDevices);

            // "Normal" Security check for ALL GOOD devices and "Special" Security check for FAULT devices.
            if (faultDevices.Any())
                throw new RestrictedMediaFailedException("Could not update media restriction. Failed for one or more devices. (see fault device list for details).");

            // This point is only reached when the device filter above left faultDevices empty; any
            // entry there fails the whole update. Example: before 10:00–11:00, after 09:30–10:30,
            // same texts: the earlier start asks create and the earlier end asks delete, so every
            // device needs both. Header and description use string.Equals, which is ordinal and
            // case-sensitive, so a change of case alone counts.
            if (!restrictedMediaBefore.Header.Equals(restrictedMediaAfter.Header) ||
                !restrictedMediaBefore.Description.Equals(restrictedMediaAfter.Description) ||
                restrictedMediaBefore.StartTime > restrictedMediaAfter.StartTime ||
                restrictedMediaBefore.EndTime < restrictedMediaAfter.EndTime)
            {
                restrictedMediaAfter.DeviceIds.ToList().ForEach(id => deviceIdsToCheckForCreatePermission.Add(id));
            }
            if (restrictedMediaBefore.StartTime < restrictedMediaAfter.StartTime ||
                restrictedMediaBefore.EndTime > restrictedMediaAfter.EndTime)
            {
                restrictedMediaAfter.DeviceIds.ToList().ForEach(id => deviceIdsToCheckForDeletePermission.Add(id));
            }
            // The first missing permission in either set fails the whole call with the same
            // message, whichever device it was.
            if (deviceIdsToCheckForCreatePermission.Any(id => !HasDevicePermission(requestContext, id, "CREATE_RESTRICTIONS")) ||
                deviceIdsToCheckForDeletePermission.Any(id => !HasDevicePermission(requestContext, id, "DELETE_RESTRICTIONS")))
            {
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }
        }

        #region Live support
        /// <summary>
        /// Moves the start time of live restrictions that already exist for the given devices.
        /// Validation narrows deviceIds to accepted devices and builds one entry per device, all
        /// sharing startTime and LastModified, so the first entry supplies the values sent to the
        /// component. The returned entries keep each device's original UserName.
        /// </summary>
        public static RestrictedMediaLiveDataContract[] UpdateLive(IGeminiRequestContext requestContext, string[] deviceIds, DateTime startTime, List<FaultDevice> faultDevices)
        {
            deviceIds = UpdateLive_Validation(requestContext, deviceIds, startTime, out var liveRestrictions, faultDevices);

            var logSessionId = Guid.NewGuid();
            Guid[] affectedRecordingServers;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                var first = liveRestrictions.First();
                affectedRecordingServers = restrictedMediaComponent.UpdateLive(deviceIds, first.StartTime, first.LastModified, logSessionId);
            }

            foreach (var recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return liveRestrictions;
        }

        /// <summary>
        /// Unlike EnterLive, a device with no live entry becomes a NotInRestrictedLiveMode fault
        /// instead of being entered. Create permission is required of every device; delete
        /// permission only where the new start is later than the current one.
        /// </summary>
        private static string[] UpdateLive_Validation(IGeminiRequestContext requestContext, string[] deviceIds, DateTime startTime, out RestrictedMediaLiveDataContract[] liveRestrictions, List<FaultDevice> faultDevices)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            Validation.CheckObjectIdArray(deviceIds, "deviceIds");
            Validation.CheckDateTimeHigherThan1900(ref startTime, "startTime");
            if (startTime > DateTime.UtcNow)
                throw new ArgumentException(VmoResources.VMO62001, nameof(startTime));

            deviceIds = RemoveDuplicates(deviceIds);

            // Filter devices for fault devices, no device found and create permission - result in WithCreatePermission.....
            List<Device> devices = FilterDeviceIds(requestContext, deviceIds, faultDevices);
            FilterCreatePermissionDevices(devices, requestContext, faultDevices);
            if (!devices.Any())
                throw new RestrictedMediaDevicesFailedException("Could not update restricted live. Failed for all devices. (see fault device list for details).");

            IEnumerable<RestrictedMediaLiveDataContract> existingLiveRestrictions;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                existingLiveRestrictions = restrictedMediaComponent.QueryLiveByIds(devices.Select(d => d.Id));

                // If a required device is not (or will not be) in restricted live mode, that device will be removed from updates and fault list will be created.
                FilterDevicesNotInRestrictedLiveMode(requestContext, devices, existingLiveRestrictions, faultDevices);

                // Example: X live since 10:00, Y since 10:30, new start 10:15: only X's start
                // moves later, so only X is checked for DELETE_RESTRICTIONS. Y moves earlier and
                // needs only the create permission already checked.
                var inLiveRestrictions = existingLiveRestrictions.Where(lr => lr.StartTime < startTime);
                FilterDeletePermissionDevices(devices, inLiveRestrictions.Select(d => d.DeviceId), requestContext, faultDevices);
            }

            if (!devices.Any())
                throw new RestrictedMediaDevicesFailedException("Could not update restricted live. Failed for all devices. (see fault device list for details).");

            var lastModified = DateTime.UtcNow;
            // Single expects exactly one live entry per device and throws when there are several;
            // devices with none were removed above. The ids returned below come from these
            // entries, in the order of devices.
            liveRestrictions = devices.Select(device => new RestrictedMediaLiveDataContract
            {
                DeviceId = device.Id,
                UserName = existingLiveRestrictions.Single(r => r.DeviceId.Equals(device.Id, StringComparison.OrdinalIgnoreCase)).UserName,
                StartTime = startTime,
                LastModified = lastModified
            }).ToArray();

            return liveRestrictions.Select(r => r.DeviceId).ToArray();
        }
        #endregion

        /// <summary>
        /// Removes a whole playback restriction by id. There is no fault list: validation throws on
        /// the first device that fails its check.
        /// </summary>
        public static void DeletePlayback(IGeminiRequestContext requestContext, string id)
        {
            DeletePlayback_Validation(requestContext, id);
            var logSessionId = Guid.NewGuid();
            Guid[] affectedRecordingServers;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                affectedRecordingServers = restrictedMediaComponent.DeletePlayback(new Guid(id), logSessionId);
            }

            foreach (Guid recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        private static void DeletePlayback_Validation(IGeminiRequestContext requestContext, string id)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            Validation.CheckObjectId(id, "id");
            RestrictedMediaDataContract restrictedMedia = QueryPlaybackWithoutAnyChecks(requestContext, id);
            if (restrictedMedia == null)
                throw new ObjectNotFoundException();

            // Both throw flags are set, so the call either returns with every device permitted or
            // throws: UnauthorizedAccessException for a device lacking DELETE_RESTRICTIONS,
            // DeviceNotFoundException for an unknown device.
            CheckDevicePermissions(requestContext, restrictedMedia.DeviceIds, "DELETE_RESTRICTIONS", true, true);
        }

        #region Live support
        /// <summary>
        /// Ends restricted live mode without storing a playback span. Returns the ids of the
        /// devices deleted, converted to Guid, which may be fewer than requested when some went
        /// into faultDevices.
        /// </summary>
        public static IEnumerable<Guid> DeleteLive(IGeminiRequestContext requestContext, string[] deviceIds, List<FaultDevice> faultDevices)
        {
            deviceIds = DeleteLive_Validation(requestContext, deviceIds, faultDevices);

            var logSessionId = Guid.NewGuid();
            Guid[] affectedRecordingServers;
            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                affectedRecordingServers = restrictedMediaComponent.DeleteLive(deviceIds, logSessionId);
            }

            foreach (var recId in affectedRecordingServers)
            {
                Integration.TryNotifyRecordingServerAsync(recId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(logSessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return deviceIds.Select(d => d.ToGuid());
        }

        /// <summary>
        /// Only the general device filters and DELETE_RESTRICTIONS apply here; there is no
        /// create-permission filter.
        /// </summary>
        private static string[] DeleteLive_Validation(IGeminiRequestContext requestContext, string[] deviceIds, List<FaultDevice> faultDevices)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RestrictedMedia");

            Validation.CheckObjectIdArray(deviceIds, "deviceIds");
            deviceIds = RemoveDuplicates(deviceIds);

            // Filter devices for fault devices, no device found and read permission - no permission force .FaultDevices
            List<Device> devices = FilterDeviceIds(requestContext, deviceIds, faultDevices);

            if (!deviceIds.Any())
                throw new RestrictedMediaDevicesFailedException("Could not delete restricted live. Failed for all devices. (see fault device list for details).");

            using (var restrictedMediaComponent = requestContext.CreateRestrictedMediaComponent())
            {
                var existingLiveRestrictions = restrictedMediaComponent.QueryLiveByIds(devices.Select(d => d.Id));

                // If a required device is not in restricted live mode, that device will be removed from updates and fault list will be created.
                FilterDevicesNotInRestrictedLiveMode(requestContext, devices, existingLiveRestrictions, faultDevices);

                // DELETE_RESTRICTIONS permission check
                if (!devices.All(d => HasDevicePermission(requestContext, d.Id, "DELETE_RESTRICTIONS")))
                {
                    // If any remaining device lacks DELETE_RESTRICTIONS, all remaining devices are
                    // reported Unauthorized and the call then throws. Example: [A, B] both live
                    // and B lacks delete puts A and B both in faultDevices, and nothing is
                    // deleted.
                    faultDevices.AddRange(devices.Select(d => CreateFaultDevice(requestContext, d.Id, unchecked((DeviceType)(-1)), VmoResources.VMO61008, (int)RestrictedMediaResponseCode.Unauthorized)));
                    devices.Clear();
                }

                // recalculate deviceIds
                deviceIds = devices.Select(d => d.Id).ToArray();
                if (!deviceIds.Any())
                    throw new RestrictedMediaDevicesFailedException("Could not delete restricted live. Failed for all devices. (see fault device list for details).");
            }

            return deviceIds;
        }
        #endregion

        #region Filter Helper
        /// <summary>
        /// Loads the requested devices and removes, in this order, ids that match no device,
        /// devices the user may not GENERIC_READ, and devices that are not recording devices; each
        /// removed device gets one fault entry. The later filters need the loaded Device objects,
        /// which exist only for found ids. Unreadable devices get the same DeviceNotFound code and
        /// message as missing ones. faultDevices is only appended to.
        /// </summary>
        private static List<Device> FilterDeviceIds(IGeminiRequestContext requestContext, IEnumerable<string> deviceIds, List<FaultDevice> faultDevices)
        {
            List<Device> devices;
            using (var deviceComponent = requestContext.CreateDeviceComponent())
            {
                devices = deviceComponent.QueryDevicesByIds(deviceIds).ToList();
            }

            FilterNotFoundDevices(requestContext, devices, deviceIds, faultDevices);
            FilterReadPermissionDevices(devices, requestContext, faultDevices);
            FilterNonSupportedDevices(requestContext, devices, faultDevices);

            return devices;
        }

        /// <summary>
        /// Removes from devices, in place, each one with no entry in existingLiveRestrictions,
        /// matched ignoring case, and reports it as NotInRestrictedLiveMode. The caller's list
        /// changes, so later steps see only devices in live mode.
        /// </summary>
        private static void FilterDevicesNotInRestrictedLiveMode(IGeminiRequestContext requestContext, List<Device> devices, IEnumerable<RestrictedMediaLiveDataContract> existingLiveRestrictions, List<FaultDevice> faultDevices)
        {
            var devicesWithoutLiveRestriction = devices.Where(d => !existingLiveRestrictions.Any(e => e.DeviceId.Equals(d.Id, StringComparison.OrdinalIgnoreCase))).ToList();
            if (devicesWithoutLiveRestriction.Any())
            {
                faultDevices.AddRange(devicesWithoutLiveRestriction.Select(d => CreateFaultDevice(requestContext, d.Id, d.DeviceType, VmoResources.VMO60403, (int)RestrictedMediaResponseCode.NotInRestrictedLiveMode)));
                devices.RemoveAll(d => devicesWithoutLiveRestriction.Any(dlr => d.Id.Equals(dlr.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Compares the requested ids with the loaded devices, ignoring case. Example: request [A,
        /// B] with only A loaded makes B a DeviceNotFound fault whose type is looked up from its
        /// id.
        /// </summary>
        private static void FilterNotFoundDevices(IGeminiRequestContext requestContext, List<Device> devices, IEnumerable<string> deviceIds, List<FaultDevice> faultDevices)
        {
            var notFoundDeviceIds = deviceIds.Where(id => !devices.Any(d => string.Equals(d.Id, id, StringComparison.OrdinalIgnoreCase))).ToList();
            if (notFoundDeviceIds.Any())
            {
                faultDevices.AddRange(notFoundDeviceIds.Select(id => CreateFaultDevice(requestContext, id, unchecked((DeviceType)(-1)), VmoResources.VMO60071, (int)RestrictedMediaResponseCode.DeviceNotFound)));
                devices.RemoveAll(d => notFoundDeviceIds.Any(id => string.Equals(id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Uses the four-argument HasDevicePermission, which takes the security namespace from the
        /// loaded device type instead of looking the device up by id again.
        /// </summary>
        private static void FilterReadPermissionDevices(List<Device> devices, IGeminiRequestContext requestContext, List<FaultDevice> faultDevices)
        {
            var noReadPermissionDevices = devices.Where(d => !HasDevicePermission(requestContext, d.Id, d.DeviceType, "GENERIC_READ")).ToList();
            if (noReadPermissionDevices.Any())
            {
                faultDevices.AddRange(noReadPermissionDevices.Select(d => CreateFaultDevice(requestContext, d.Id, d.DeviceType, VmoResources.VMO60071, (int)RestrictedMediaResponseCode.DeviceNotFound)));
                devices.RemoveAll(d => noReadPermissionDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Keeps only devices for which DeviceTypeInfo.IsRecordingDevice holds; the others fail
        /// with RestrictedMediasNotSupported.
        /// </summary>
        private static void FilterNonSupportedDevices(IGeminiRequestContext requestContext, List<Device> devices, List<FaultDevice> faultDevices)
        {
            var notSupportedDevices = devices.Where(d => !DeviceTypeInfo.IsRecordingDevice(d.DeviceType)).ToList();
            if (notSupportedDevices.Any())
            {
                faultDevices.AddRange(notSupportedDevices.Select(d => CreateFaultDevice(requestContext, d.Id, d.DeviceType, VmoResources.VMO60374, (int)RestrictedMediaResponseCode.RestrictedMediasNotSupported)));
                devices.RemoveAll(d => notSupportedDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Same pattern as the other filters: collect the denied devices first, report them, then
        /// remove them from the list in place.
        /// </summary>
        private static void FilterCreatePermissionDevices(List<Device> devices, IGeminiRequestContext requestContext, List<FaultDevice> faultDevices)
        {
            var deniedDevices = devices.Where(d => !HasDevicePermission(requestContext, d.Id, "CREATE_RESTRICTIONS")).ToList();
            if (deniedDevices.Any())
            {
                faultDevices.AddRange(deniedDevices.Select(d => CreateFaultDevice(requestContext, d.Id, d.DeviceType, VmoResources.VMO61008, (int)RestrictedMediaResponseCode.Unauthorized)));
                devices.RemoveAll(d => deniedDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Only devices whose ids appear in deviceIds are checked; every other device passes.
        /// UpdateLive passes the devices whose live start would move later.
        /// </summary>
        private static void FilterDeletePermissionDevices(List<Device> devices, IEnumerable<string> deviceIds, IGeminiRequestContext requestContext, List<FaultDevice> faultDevices)
        {
            var deniedDevices = devices.Where(d => deviceIds.Any(i => string.Equals(i, d.Id, StringComparison.OrdinalIgnoreCase) && !HasDevicePermission(requestContext, d.Id, "DELETE_RESTRICTIONS"))).ToList();
            if (deniedDevices.Any())
            {
                faultDevices.AddRange(deniedDevices.Select(d => CreateFaultDevice(requestContext, d.Id, d.DeviceType, VmoResources.VMO61008, (int)RestrictedMediaResponseCode.Unauthorized)));
                devices.RemoveAll(d => deniedDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }
        #endregion

        #region Security
        /// <summary>
        /// Check if the user has permissions for all given devices. If one device do not have
        /// the required permission the operation will stop and an exception will be thrown.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="deviceIds"></param>
        /// <param name="securityActionId"></param>
        /// <param name="throwOnPermissionDenied">Exception of type <see cref="UnauthorizedAccessException" /> is thrown if user has not enough permissions for all required devices.</param>
        /// <param name="throwOnUnknowSecurityAction">Exception of type <see cref="SecurityActionDoesNotExistException" /> is thrown if the security action is unknown.</param>
        private static List<FaultDevice> CheckDevicePermissions(IGeminiRequestContext requestContext, IEnumerable<string> deviceIds, string securityActionId, bool throwOnPermissionDenied, bool throwOnUnknowSecurityAction)
        {
            var ret = new List<FaultDevice>();
            // With the throw flags off, every device is checked even after a failure, so the list
            // holds one fault per failing device.
            foreach (var id in deviceIds)
            {
                if (!CheckDevicePermission(requestContext, id, securityActionId, throwOnPermissionDenied, throwOnUnknowSecurityAction, out var faultDevice))
                    ret.Add(faultDevice);
            }
            return ret;
        }

        /// <summary>
        /// For yes/no checks: a missing permission or an unknown device gives false, while an
        /// unknown security action still throws.
        /// </summary>
        private static bool HasDevicePermission(IGeminiRequestContext requestContext, string deviceId, string securityActionId)
        {
            return CheckDevicePermission(requestContext, deviceId, securityActionId, false, true, out var _);
        }

        /// <summary>
        /// Resolves the device's security namespace from its id, then asks the security manager.
        /// Outcomes: permitted gives true and no fault; unknown device gives
        /// DeviceNotFoundException, or a DeviceNotFound fault and false; denied gives
        /// UnauthorizedAccessException, or an Unauthorized fault and false; unknown action is
        /// rethrown, or gives a fault and false. Which of each pair happens depends on the two
        /// flags. Database connection failures propagate.
        /// </summary>
        private static bool CheckDevicePermission(IGeminiRequestContext requestContext, string deviceId, string securityActionId, bool throwOnPermissionDenied, bool throwOnUnknowSecurityAction, out FaultDevice faultDevice)
        {
            faultDevice = null;
            Guid deviceSecurityNamespaceId;
            try
            {
                deviceSecurityNamespaceId = DeviceTypeLookup.Instance.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            }
            catch (UnknownDeviceException)
            {
                if (throwOnPermissionDenied)
                    throw new DeviceNotFoundException();

                faultDevice = CreateFaultDevice(requestContext, deviceId, unchecked((DeviceType)(-1)), VmoResources.VMO60071, (int)RestrictedMediaResponseCode.DeviceNotFound);
                return false;
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            return CheckDevicePermissionCreateFaultDevice(requestContext, deviceId, deviceSecurityNamespaceId, securityActionId, throwOnPermissionDenied, throwOnUnknowSecurityAction, out faultDevice);
        }

        /// <summary>
        /// Skips the id lookup by taking the namespace from the given device type, so it suits
        /// Device objects already loaded. Denial returns false; no fault entry is created here.
        /// </summary>
        private static bool HasDevicePermission(IGeminiRequestContext requestContext, string deviceId, DeviceType deviceType, string securityActionId)
        {
            var deviceSecurityNamespaceId = DeviceTypeInformation.DeviceTypeDictionary[deviceType].SecurityNamespace;
            if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, deviceSecurityNamespaceId, securityActionId, deviceId))
                return false;

            return true;
        }

        /// <summary>
        /// Second half of CheckDevicePermission, with its own handling for the permission query. An
        /// unknown security action yields a fault with code Unauthorized but message VMO60013.
        /// </summary>
        private static bool CheckDevicePermissionCreateFaultDevice(IGeminiRequestContext requestContext, string deviceId, Guid securityNamespaceId, string securityActionId, bool throwOnPermissionDenied, bool throwOnUnknowSecurityAction, out FaultDevice faultDevice)
        {
            faultDevice = null;
            try
            {
                if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, securityNamespaceId, securityActionId, deviceId))
                {
                    if (throwOnPermissionDenied)
                        throw new UnauthorizedAccessException(VmoResources.VMO61008);

                    faultDevice = CreateFaultDevice(requestContext, deviceId, unchecked((DeviceType)(-1)), VmoResources.VMO61008, (int)RestrictedMediaResponseCode.Unauthorized);
                    return false;
                }
            }
            catch (SecurityActionDoesNotExistException)
            {
                if (throwOnUnknowSecurityAction)
                    throw;

                faultDevice = CreateFaultDevice(requestContext, deviceId, unchecked((DeviceType)(-1)), VmoResources.VMO60013, (int)RestrictedMediaResponseCode.Unauthorized);
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Shared by create and exit-live. Returns deviceIds deduplicated ignoring case; startTime
        /// and endTime may be changed by the 1900 checks through ref, and the changed values reach
        /// the caller. Example for the end check: at 12:00:00, an endTime of 12:00:00.9 is accepted
        /// and 12:00:01.5 is rejected.
        /// </summary>
        private static string[] ValidateStandardParameters(string[] deviceIds, string header, string description, ref DateTime startTime, ref DateTime endTime)
        {
            Validation.CheckObjectIdArray(deviceIds, "deviceIds");
            Validation.CheckName(header, "header");
            Validation.CheckDescription(ref description, "description");
            Validation.CheckDateTimeHigherThan1900(ref startTime, "startTime");
            Validation.CheckDateTimeHigherThan1900(ref endTime, "endTime");

            deviceIds = RemoveDuplicates(deviceIds);

            // a start time greater than end time is not allowed
            if (startTime > endTime)
                throw new ArgumentException(VmoResources.VMO62001, nameof(startTime));

            // tiny cheat, in the case of wrong system time (a little ahead), accept tolerance of 1second .....
            if (endTime > DateTime.UtcNow + TimeSpan.FromSeconds(1))
                throw new ArgumentException(VmoResources.VMO62001, nameof(endTime));

            return deviceIds;
        }

        /// <summary>
        /// Ids differing only in case count as one, and HashSet keeps the first spelling it sees.
        /// Example: ["a", "A", "b"] gives two ids.
        /// </summary>
        private static string[] RemoveDuplicates(string[] deviceIds)
        {
            return new HashSet<string>(deviceIds, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        /// <summary>
        /// Stored as int in FaultDevice entries through CreateFaultDevice. DeviceNotFound also
        /// marks devices the user may not read, and UnknownError marks live entries EnterLive
        /// failed to move.
        /// </summary>
        internal enum RestrictedMediaResponseCode
        {
            UnknownError = 0,
            None = 1,
            Warning = 2,
            Unauthorized = 3,
            DeviceNotFound = 4,
            RestrictedMediasNotSupported = 5,
            AlreadyInRestrictedLiveMode = 6,
            NotInRestrictedLiveMode = 7
        }
    }
}
