/*
 * Manages marked data records of two kinds, evidence locks and bookmarks, on behalf of an
 * authenticated request: queries, searches, creation, update, deletion, reference numbering and
 * expiry cleanup. Every public entry point first checks the type's feature license. It then
 * validates parameters and, where devices are involved, narrows or rejects them by per-device
 * permission checks. Only after those checks does it hand work to a marked data component created
 * from the request context and disposed after each call. Create and update run a validation step
 * that builds the contract and a list of FaultDevice entries, then an internal step that writes to
 * the database. For evidence locks, that internal step also notifies the affected recording
 * servers, writes a session log under a shared event id and triggers built-in events per device.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// All members are static, so the only state shared between calls is the type map and the
    /// volatile old-schema flag below.
    /// </summary>
    internal static class MarkedData
    {
        /// <summary>
        /// Per-type settings: the license feature name, the security action names for read, create
        /// and delete, and the device types a mark of that type may be placed on.
        /// </summary>
        private class MarkedDataTypeInfo
        {
            public VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes MarkedDataType { get; }
            public string FeatureFlag { get; }
            public string SecurityActionRead { get; }
            public string SecurityActionCreate { get; }
            public string SecurityActionDelete { get; }
            public IEnumerable<DeviceType> SupportedDeviceTypes { get; }

            public MarkedDataTypeInfo(VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType, string featureFlag, DeviceType[] supportedDeviceTypes,
                string securityActionRead, string securityActionCreate, string securityActionDelete)
            {
                this.MarkedDataType = markedDataType;
                this.FeatureFlag = featureFlag;
                this.SupportedDeviceTypes = supportedDeviceTypes;
                this.SecurityActionRead = securityActionRead;
                this.SecurityActionCreate = securityActionCreate;
                this.SecurityActionDelete = securityActionDelete;
            }
        }

        /// <summary>
        /// Looked up by the validated type in every path that needs a feature flag, security action
        /// or supported device list.
        /// </summary>
        private static Dictionary<VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes, MarkedDataTypeInfo> markedDataTypeMap;
        /// <summary>
        /// The next four values name a sequence counter and the system setting holding a reference
        /// prefix; QueryMarkedDataReference picks the bookmark pair or the general pair.
        /// </summary>
        private const string BookmarkSequenceCounterName = "BookmarkId";
        private const string BookmarkReferencePrefixName = "BookmarkIdPrefix";
        private const string GeneralSequenceCounterName = "MarkedDataId";
        private const string GeneralReferencePrefixName = "MarkedDataIdPrefix";
        /// <summary>
        /// Starts true and is overwritten with the result of each old-schema recorder query; once a
        /// query finds none, it stays false and later evidence lock creations skip that query
        /// entirely.
        /// </summary>
        private static volatile bool checkForOldShemaRecorders = true;

        /// <summary>
        /// Type-checked read: validates the type and id, loads the record without security, then
        /// applies the type's read permission itself.
        /// </summary>
        public static MarkedDataDataContract QueryMarkedDataItem(IGeminiRequestContext requestContext, string markedDataId, int markedDataType)
        {
            // Throws ArgumentException for any integer other than the evidence lock or bookmark
            // values, before any database work.
            var type = ValidateMarkedDataType(markedDataType, nameof(markedDataType));
            var markedDataTypeInfo = markedDataTypeMap[type];
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, markedDataTypeInfo.FeatureFlag);
            Validation.CheckObjectId(ref markedDataId, nameof(markedDataId), allowEmpty: false);

            MarkedDataDataContract returnData;

            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                returnData = markedDataComponent.QueryMarkedDataItemNoSecurity(markedDataId);
            }

            // A missing record gives null rather than an exception; callers such as
            // DeleteMarkedData turn that null into MarkedDataNotFoundException.
            if (returnData == null)
            {
                return null;
            }

            // The stored type must match the requested one, so a bookmark id cannot be read
            // through the evidence lock path or the other way round.
            if (returnData.MarkedDataType != markedDataType)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(markedDataType));
            }

            string permissionToCheck = markedDataTypeInfo.SecurityActionRead;

            // Read permission on any one device is enough; a record whose DeviceIds is empty
            // yields false here, so it is reported as null just like a record the user cannot see.
            bool hasAnyReadPermissions = returnData.DeviceIds.Any(id => HasDevicePermission(requestContext, id, permissionToCheck));

            if (!hasAnyReadPermissions)
            {
                return null;
            }

            return returnData;
        }

        /// <summary>
        /// Untyped read: the type comes from the stored record, so the license check can only run
        /// after the record has been fetched.
        /// </summary>
        public static MarkedDataDataContract QueryMarkedDataItem(IGeminiRequestContext requestContext, string markedDataId)
        {
            Validation.CheckObjectId(ref markedDataId, nameof(markedDataId), allowEmpty: false);

            MarkedDataDataContract returnData;
            VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes type;

            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                returnData = markedDataComponent.QueryMarkedDataItemNoSecurity(markedDataId);
            }

            if (returnData == null)
            {
                return null;
            }

            // The stored integer is cast straight to the enum and used as the map key; this
            // overload does not pass it through ValidateMarkedDataType.
            type = (VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes)returnData.MarkedDataType;
            var markedDataTypeInfo = markedDataTypeMap[type];
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, markedDataTypeInfo.FeatureFlag);

            string permissionToCheck = markedDataTypeInfo.SecurityActionRead;

            bool hasAnyReadPermissions = returnData.DeviceIds.Any(id => HasDevicePermission(requestContext, id, permissionToCheck));

            if (!hasAnyReadPermissions)
            {
                return null;
            }

            return returnData;
        }

        /// <summary>
        /// Bookmark search with two modes: with no device ids it searches by the user's roles,
        /// otherwise by the given devices that pass a READ_BOOKMARKS check.
        /// </summary>
        public static MarkedDataDataContract[] QueryBookmarksSearch(IGeminiRequestContext requestContext,
            DateTime centerTime, TimeSpan timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers,  string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string optFromBookmarkId)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "Bookmarking");
            MarkedDataDataContract[] returnData = null;

            // If the client is not specifying any Device IDs, then search by the roles of the user
            if (optDeviceIds == null || optDeviceIds.Length == 0)
            {
                // Expanded membership yields every role the user belongs to, passed as strings so
                // the component can filter bookmarks by role.
                string[] roleIdStrings = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded)
                    .MemberOfRoles.Select(f => f.ToString()).ToArray();

                BookmarkSearchParametersNoDeviceFilter filterInfo = new BookmarkSearchParametersNoDeviceFilter
                {
                    CenterTime = centerTime, TimeLimit = timeLimit, CountLimit = countLimit, DeviceTypes = deviceTypes, Users = optUsers, SearchString = optSearchStr,
                    SearchHeader = searchHeader, SearchDescription = searchDescription, SearchReference = searchReference, HeaderFilter = headerFilter,
                    DescriptionFilter = descriptionFilter, SearchUser = searchUser, FromBookmarkId = optFromBookmarkId,
                };

                using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
                {
                    returnData = markedDataComponent.QueryBookmarksSearchNoDeviceFilter(roleIdStrings, filterInfo);
                }
            }
            else
            {
                // Both throw flags are false, so unknown devices and denied devices come back as
                // FaultDevice entries instead of aborting the search.
                var faultDevices = CheckDevicePermissions(requestContext, optDeviceIds, "READ_BOOKMARKS",
                    throwOnPermissionDenied: false, throwOnUnknowSecurityAction: false);
                // Devices without read rights are silently dropped; if every id is dropped the
                // search still runs with an empty device array.
                optDeviceIds = optDeviceIds.Except(faultDevices.Select(x => x.DeviceId)).ToArray();

                BookmarkSearchParametersDeviceFilter filterInfo = new BookmarkSearchParametersDeviceFilter
                {
                    CenterTime = centerTime, TimeLimit = timeLimit, CountLimit = countLimit, DeviceIds = optDeviceIds, Users = optUsers, SearchString = optSearchStr,
                    SearchHeader = searchHeader, SearchDescription = searchDescription, SearchReference = searchReference, HeaderFilter = headerFilter,
                    DescriptionFilter = descriptionFilter, SearchUser = searchUser, FromBookmarkId = optFromBookmarkId,
                };

                using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
                {
                    returnData = markedDataComponent.QueryBookmarksSearchDeviceFilter(filterInfo);
                }
            }

            return returnData;
        }

        /// <summary>
        /// Evidence lock search; the type is fixed to MarkedData below, so bookmarks never appear
        /// in these results whatever the filters say.
        /// </summary>
        public static MarkedDataDataContract[] QueryMarkedDataSearch(IGeminiRequestContext requestContext,
            string[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string[] users, string headerFilter, string descriptionFilter,
            DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime,
            DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFromTime, DateTime retentionExpireToTime,
            int pageIndex, int pageSize, string sortOrder, bool sortAscending)
        {
            // Unlike the bookmark search, this uses the fixed "EvidenceLock" feature name rather
            // than the type map.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "EvidenceLock");

            MarkedDataSearchParams parameters = new MarkedDataSearchParams
            {
                DeviceIds = deviceIds,
                SearchString = searchText,
                SearchHeader = searchHeader,
                SearchDescription = searchDescription,
                SearchReference = searchReference,
                SearchUser = searchUser,
                DescriptionFilter = descriptionFilter,
                HeaderFilter = headerFilter,
                Users = users,
                CreatedFromTime = createdFromTime,
                CreatedToTime = createdToTime,
                MarkedDataFromTime = markedDataFromTime,
                MarkedDataToTime = markedDataToTime,
                TagTimeFromTime = tagTimeFromTime,
                TagTimeToTime = tagTimeToTime,
                RetentionExpireFromTime = retentionExpireFromTime,
                RetentionExpireToTime = retentionExpireToTime,
                PageIndex = pageIndex,
                PageSize = pageSize,
                SortOrder = sortOrder,
                SortAscending = sortAscending,
                MarkedDataType = VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData,
            };

            MarkedDataDataContract[] returnData;
            // The user's expanded role ids are sent with the parameters so the component can limit
            // results by role.
            string[] roleIds = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded)
                .MemberOfRoles.Select(f => f.ToString()).ToArray();

            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                returnData = markedDataComponent.QueryMarkedDataSearch(roleIds, parameters);
            }

            return returnData;
        }

        /// <summary>
        /// MarkedData API
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="markedDataId">The mark identifier.</param>
        /// <param name="deviceIds">The device ids that this mark belongs to.</param>
        /// <param name="reference">The reference of the mark (external system)</param>
        /// <param name="header">The header of the mark (externam system).</param>
        /// <param name="description">The description of the mark (external system).</param>
        /// <param name="markedDataType">type, 2=evidencelock, 8=Bookmark</param>
        /// <param name="startTime">The start time (UTC) for the mark.</param>
        /// <param name="tagTime">The tag time (UTC) for the mark.</param>
        /// <param name="endTime">The end time (UTC) for the mark.</param>
        /// <param name="useRetention">if set to <c>true</c> [delete mark when retention has expired] if not set to true, the mark will exist for ever or until deleted by a user.</param>
        /// <param name="retentionType">Type of the retention. System (default) can not be used, since it can not calculated location unit.</param>
        /// <param name="retentionUnits">Retention Units.</param>
        /// <param name="retentionExpire">The expire time (UTC) for the retention, aka when the mark is deleted forever.</param>
        /// <exception cref="ArgumentException">Thrown if one of the parameters are wrong</exception>
        /// <exception cref="FeatureDisabledException">Thrown if feature is disabled in current license.</exception>
        /// <exception cref="DeviceNotFoundException">Thrown if one of the devices are not found/configured.</exception>
        /// <exception cref="DatabaseConnectionException">Thrown if failing to connect to the database</exception>
        /// <exception cref="MarkedDataDevicesFailedException">Thrown if all devices fail.</exception>
        public static MarkedDataDataContract CreateMarkedData(IGeminiRequestContext requestContext, string markedDataId,
            string[] deviceIds, string reference, string header, string description, int markedDataType,
            DateTime startTime, DateTime tagTime, DateTime endTime, bool useRetention, int retentionType, int retentionUnits, DateTime retentionExpire)
        {
            // Throwing variant: any device-level problem, whether partial or total, becomes an
            // exception, and the mark is only written when every requested device passes.
            MarkedDataDataContract markedData;
            // Passed as an out argument, which aliases this variable, so a list assigned inside
            // the validation is visible in the catch block even though the call threw.
            List<FaultDevice> faultDevices = null;

            try
            {
                CreateMarkeddata_Validation(requestContext, markedDataId, deviceIds, reference, header, description, markedDataType, startTime, tagTime, endTime, useRetention, retentionType, retentionUnits,
                    retentionExpire, out markedData, out faultDevices);
            }
            catch (MarkedDataDevicesFailedException)
            {
                // When every device failed, the first recorded FaultDevice message becomes the
                // service exception; without any entry an access-denied exception is raised.
                if (faultDevices != null && faultDevices.Any())
                {
                    throw VmoServerServiceException.CreateFromVmoErrorMessage(faultDevices.First().Message);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }

            // Partial failure also aborts here, before anything is written, so no mark is created
            // on a subset of the requested devices.
            if (faultDevices.Any())
            {
                throw VmoServerServiceException.CreateFromVmoErrorMessage(faultDevices.First().Message);
            }

            // The affected recorder ids are discarded because this variant reports no warnings.
            CreateMarkedDataInternal(requestContext, markedData, out Guid[] _);
            return markedData;
        }
        /// <summary>
        /// MarkedData API
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="markedDataId">The mark identifier.</param>
        /// <param name="deviceIds">The device ids that this mark belongs to.</param>
        /// <param name="reference">The reference of the mark (external system)</param>
        /// <param name="header">The header of the mark (externam system).</param>
        /// <param name="description">The description of the mark (external system).</param>
        /// <param name="markedDataType">type, 2=evidencelock, 8=Bookmark</param>
        /// <param name="startTime">The start time (UTC) for the mark.</param>
        /// <param name="tagTime">The tag time (UTC) for the mark.</param>
        /// <param name="endTime">The end time (UTC) for the mark.</param>
        /// <param name="useRetention">if set to <c>true</c> [delete mark when retention has expired] if not set to true, the mark will exist for ever or until deleted by a user.</param>
        /// <param name="retentionType">Type of the retention. System (default) can not be used, since it can not calculated location unit.</param>
        /// <param name="retentionUnits">Retention Units.</param>
        /// <param name="retentionExpire">The expire time (UTC) for the retention, aka when the mark is deleted forever.</param>
        /// <param name="faultDevices">On return the fault devices.</param>
        /// <param name="warningDevices">On return the warning devices.</param>
        /// <exception cref="ArgumentException">Thrown if one of the parameters are wrong</exception>
        /// <exception cref="FeatureDisabledException">Thrown if feature is disabled in current license.</exception>
        /// <exception cref="DeviceNotFoundException">Thrown if one of the devices are not found/configured.</exception>
        /// <exception cref="DatabaseConnectionException">Thrown if failing to connect to the database</exception>
        /// <exception cref="MarkedDataDevicesFailedException">Thrown if all devices fail.</exception>
        public static MarkedDataDataContract CreateMarkedData(IGeminiRequestContext requestContext, string markedDataId,
            string[] deviceIds, string reference, string header, string description, int markedDataType,
            DateTime startTime, DateTime tagTime, DateTime endTime, bool useRetention, int retentionType, int retentionUnits,
            DateTime retentionExpire, out List<FaultDevice> faultDevices, out List<WarningDevice> warningDevices)
        {
            // Non-throwing variant for partial failure: devices that fail are returned in
            // faultDevices and the mark is created on the rest, but if all devices fail the
            // exception from validation still propagates.
            warningDevices = new List<WarningDevice>();
            MarkedDataDataContract markedData;
            // On success markedData.DeviceIds holds only the devices that passed every filter.
            CreateMarkeddata_Validation(requestContext, markedDataId, deviceIds, reference, header, description, markedDataType, startTime, tagTime, endTime, useRetention, retentionType, retentionUnits,
                    retentionExpire, out markedData, out faultDevices);
            // Recorder ids returned by the write feed the offline check, so warnings are computed
            // only after the mark exists.
            CreateMarkedDataInternal(requestContext, markedData, out var affectedRecorderIds);
            warningDevices.AddRange(CheckForWarnings(requestContext, markedData, affectedRecorderIds));
            return markedData;
        }

        /// <summary>
        /// Builds RecorderOffline warnings for evidence locks; bookmarks always give an empty list.
        /// </summary>
        private static IEnumerable<WarningDevice> CheckForWarnings(IGeminiRequestContext requestContext, MarkedDataDataContract markedData, Guid[] affectedRecorderIds)
        {
            List<WarningDevice> warningDevices = new List<WarningDevice>();

            // Only evidence locks involve recording servers here, since notifications are also
            // limited to that type.
            if (markedData.MarkedDataType == (int) VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                foreach (Guid affectedRecorderId in affectedRecorderIds)
                {
                    bool isRecorderOnline = Integration.IsRecorderOnline(affectedRecorderId.ToString());
                    if (!isRecorderOnline)
                    {
                        // With one affected recorder every device of the mark must live on it, so
                        // all devices are warned without a query; with several, only devices that
                        // have media on the offline recorder are warned.
                        if (affectedRecorderIds.Length == 1)
                        {
                            foreach (string confirmedDeviceId in markedData.DeviceIds)
                            {
                                warningDevices.Add(new WarningDevice(confirmedDeviceId, VmoResources.VMO60337, (int)EvidenceLockWarningCode.RecorderOffline));
                            }
                        }
                        else
                        {
                            // Device ids are matched ignoring case because they come back from a
                            // separate query and may differ in casing from the mark's ids.
                            using (var deviceComponent = requestContext.CreateDeviceComponent())
                            {
                                var deviceIdsSql = new List<string>(deviceComponent.QueryDeviceIdsWithMediaOnRecorder(affectedRecorderId.ToString()));
                                foreach (string confirmedDeviceId in markedData.DeviceIds)
                                {
                                    if (deviceIdsSql.Contains(confirmedDeviceId, StringComparer.OrdinalIgnoreCase))
                                    {
                                        warningDevices.Add(new WarningDevice(confirmedDeviceId, VmoResources.VMO60337, (int)EvidenceLockWarningCode.RecorderOffline));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return warningDevices;
        }

        /// <summary>
        /// Shared validation for both create variants; the order is type, license, id, plain
        /// parameters, retention rules, then device filtering, so cheap argument errors throw
        /// before any device query.
        /// </summary>
        private static void CreateMarkeddata_Validation(IGeminiRequestContext requestContext, string markedDataId, string[] deviceIds, string reference, string header, string description, int markedDataType, DateTime startTime, DateTime tagTime, DateTime endTime, bool useRetention, int retentionType, int retentionUnits, DateTime retentionExpire, out MarkedDataDataContract markedData, out List<FaultDevice> faultDevices)
        {
            var markedDataTypeChecked = ValidateMarkedDataType(markedDataType, nameof(markedDataType));
            MarkedDataTypeInfo markedDataTypeInfo = markedDataTypeMap[markedDataTypeChecked];
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, markedDataTypeInfo.FeatureFlag);
            Validation.CheckObjectId(ref markedDataId, nameof(markedDataId), allowEmpty: false);
            // Normalizes description and times to UTC, removes duplicate device ids and enforces
            // the time and retention rules; the returned array replaces the caller's ids.
            deviceIds = ValidateStandardParameters(deviceIds, reference, header, ref description, ref startTime, ref tagTime, ref endTime, useRetention, markedDataTypeChecked, ref retentionExpire);

            // Evidence locks need a retention choice allowed for one of the user's roles;
            // bookmarks must use zero for both retention values.
            if (markedDataTypeChecked == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                ValidateTimeOptionEvidenceLock(requestContext, retentionType, retentionUnits);
            }
            else
            {
                ValidateRetentionValuesBookmarks(retentionType, retentionUnits);
            }

            // Created before filtering so the caller can read it even when the exception below is
            // thrown.
            faultDevices = new List<FaultDevice>();
            deviceIds = MarkedData_FilterDeviceIds(requestContext, deviceIds, markedDataTypeInfo, faultDevices, true);

            // Thrown only when no device survives; partial failure is left to the caller through
            // the faultDevices list.
            if (deviceIds.Length == 0)
            {
                throw new MarkedDataDevicesFailedException("Could not create marked data (evidence lock or bookmark). Failed for all devices. (see fault device list for details).");
            }

            // Marks "size not yet known": evidence locks use -1 and bookmarks use 0, for the total
            // and for each device.
            long noSizeValue = markedDataTypeChecked == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData ? -1 : 0;
            markedData = new MarkedDataDataContract
            {
                Id = markedDataId,
                UserName = requestContext.UserDomainAccountName,
                DeviceIds = deviceIds,
                Reference = reference,
                Header = header,
                Description = description,
                MarkedDataType = markedDataType,
                StartTime = startTime,
                TagTime = tagTime,
                EndTime = endTime,
                RetentionType = retentionType,
                RetentionUnits = retentionUnits,
                RetentionExpire = retentionExpire,
                RetentionSize = noSizeValue,
                StickerSizes = deviceIds.Select(id => new StickerSize2(new Guid(id), noSizeValue))
            };

        }

        /// <summary>
        /// Bookmarks carry no retention settings, so any non-zero type or unit is rejected.
        /// </summary>
        private static void ValidateRetentionValuesBookmarks(int retentionType, int retentionUnits)
        {
            if (retentionType != 0)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(retentionType));
            }
            if (retentionUnits != 0)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(retentionUnits));
            }
        }

        /// <summary>
        /// Runs the requested ids through a fixed chain of filters; each filter removes its rejects
        /// from devices and appends one FaultDevice per reject, so a device is reported for the
        /// first check it fails only.
        /// </summary>
        private static string[] MarkedData_FilterDeviceIds(IGeminiRequestContext requestContext, IEnumerable<string> deviceIds,
            MarkedDataTypeInfo markedDataTypeInfo, List<FaultDevice> faultDevices, bool checkCreatePermissions)
        {
            List<Device> devices;
            using (var deviceComponent = requestContext.CreateDeviceComponent())
            {
                devices = deviceComponent.QueryDevicesByIds(deviceIds).ToList();
            }

            // Order matters: not-found ids go first because the later filters read DeviceType and
            // EdgeStoragePlayback from the loaded Device objects.
            FilterNotFoundDevices(devices, deviceIds, faultDevices);
            FilterReadPermissionDevices(devices, requestContext, faultDevices);
            FilterNonSupportedDevices(devices, markedDataTypeInfo, faultDevices);
            FilterRemotePlaybackDevices(devices, markedDataTypeInfo, faultDevices);

            // False when checking devices being removed from an evidence lock during update, where
            // create permission is not required.
            if (checkCreatePermissions)
            {
                FilterCreatePermissionDevices(devices, requestContext, markedDataTypeInfo, faultDevices);
            }
            // Runs last because it may query the database for old-schema recorders; earlier
            // filters shrink the list it checks.
            FilterNonSupportedRecorderDevices(devices, requestContext, markedDataTypeInfo, faultDevices);

            // Returns the surviving ids as stored in the Device objects, not as the caller spelled
            // them.
            return devices.Select(d => d.Id).ToArray();
        }

        /// <summary>
        /// An id is missing when no loaded device matches it ignoring case; such ids get a
        /// DeviceNotFound entry under their own id.
        /// </summary>
        private static void FilterNotFoundDevices(List<Device> devices, IEnumerable<string> deviceIds, List<FaultDevice> faultDevices)
        {
            // Compares each requested id against every loaded device, so the cost grows with the
            // product of the two counts.
            var notFoundDeviceIds = deviceIds
                .Where(id => !devices.Any(d => string.Equals(d.Id, id, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            if (notFoundDeviceIds.Any())
            {
                faultDevices.AddRange(notFoundDeviceIds
                    .Select(id => new FaultDevice(id, VmoResources.VMO60071, (int)EvidenceLockResponseCode.DeviceNotFound, FaultSource.ManagementServer)));
                devices.RemoveAll(d => notFoundDeviceIds.Any(id => string.Equals(id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Uses the device-type overload of HasDevicePermission, which takes the namespace from the
        /// type dictionary instead of a per-id lookup.
        /// </summary>
        private static void FilterReadPermissionDevices(List<Device> devices, IGeminiRequestContext requestContext, List<FaultDevice> faultDevices)
        {
            var noReadPermissionDevices = devices.Where(d => !HasDevicePermission(requestContext, d.Id, d.DeviceType, "GENERIC_READ")).ToList();
            if (noReadPermissionDevices.Any())
            {
                faultDevices.AddRange(noReadPermissionDevices
                    .Select(d => new FaultDevice(Guid.Empty.ToString(), VmoResources.VMO60071, (int)EvidenceLockResponseCode.DeviceNotFound, FaultSource.ManagementServer)));

                devices.RemoveAll(d => noReadPermissionDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Rejects devices whose type is not in the supported list for this mark type; the message
        /// differs between evidence locks and bookmarks, the response code does not.
        /// </summary>
        private static void FilterNonSupportedDevices(List<Device> devices, MarkedDataTypeInfo markedDataTypeInfo, List<FaultDevice> faultDevices)
        {
            var notSupportedDevices = devices
                .Where(d => !markedDataTypeInfo.SupportedDeviceTypes.Contains(d.DeviceType))
                .ToList();
            
            if (notSupportedDevices.Any())
            {
                if (markedDataTypeInfo.MarkedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
                {
                    faultDevices.AddRange(notSupportedDevices
                        .Select(d => new FaultDevice(d.Id, VmoResources.VMO60331, (int)EvidenceLockResponseCode.MarkedDataNotSupported, FaultSource.ManagementServer)));
                }
                else
                {
                    faultDevices.AddRange(notSupportedDevices
                        .Select(d => new FaultDevice(d.Id, VmoResources.VMO60332, (int)EvidenceLockResponseCode.MarkedDataNotSupported, FaultSource.ManagementServer)));
                }

                devices.RemoveAll(d => notSupportedDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Evidence locks cannot be placed on devices set to play back from edge storage; bookmarks
        /// skip this check.
        /// </summary>
        private static void FilterRemotePlaybackDevices(List<Device> devices, MarkedDataTypeInfo markedDataTypeInfo, List<FaultDevice> faultDevices)
        {
            if (markedDataTypeInfo.MarkedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                var edgePlaybackDevices = devices.Where(d => d.EdgeStoragePlayback).ToList();
                if (edgePlaybackDevices.Any())
                {
                    faultDevices.AddRange(edgePlaybackDevices
                        .Select(d => new FaultDevice(d.Id, VmoResources.VMO60333, (int)EvidenceLockResponseCode.EdgeStoragePlaybackError, FaultSource.ManagementServer)));

                    devices.RemoveAll(d => edgePlaybackDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
                }
            }
        }

        /// <summary>
        /// Uses the type's create action, for example the evidence lock create action for an
        /// evidence lock request.
        /// </summary>
        private static void FilterCreatePermissionDevices(List<Device> devices, IGeminiRequestContext requestContext, MarkedDataTypeInfo markedDataTypeInfo, List<FaultDevice> faultDevices)
        {
            var deniedDevices = devices
                .Where(d => !HasDevicePermission(requestContext, d.Id, markedDataTypeInfo.SecurityActionCreate))
                .ToList();
            if (deniedDevices.Any())
            {
                faultDevices.AddRange(deniedDevices
                    .Select(d => new FaultDevice(d.Id, VmoResources.VMO61008, (int)EvidenceLockResponseCode.Unauthorized, FaultSource.ManagementServer)));

                devices.RemoveAll(d => deniedDevices.Any(n => string.Equals(n.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Evidence locks only: devices with media on a recorder that the component reports as old
        /// schema are rejected as LegacyNotSupported.
        /// </summary>
        private static void FilterNonSupportedRecorderDevices(List<Device> devices, IGeminiRequestContext requestContext, MarkedDataTypeInfo markedDataTypeInfo, List<FaultDevice> faultDevices)
        {
            // Reading the volatile flag first avoids the query once an earlier call found no
            // old-schema recorders.
            if (checkForOldShemaRecorders && markedDataTypeInfo.MarkedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
                {
                    string[] oldSchemaRecorders = markedDataComponent.QueryOldSchemeRecordingServers();
                    bool recordersExist = oldSchemaRecorders.Any();
                    // The flag follows the latest result; concurrent calls may each run the query
                    // before one of them stores false.
                    checkForOldShemaRecorders = recordersExist;
                    if (recordersExist)
                    {
                        using (var deviceComponent = requestContext.CreateDeviceComponent())
                        {
                            var deviceIdsOnOldRecordersSql = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                            foreach (var oldSchemaRecorderId in oldSchemaRecorders)
                            {
                                deviceIdsOnOldRecordersSql.UnionWith(deviceComponent.QueryDeviceIdsWithMediaOnRecorder(oldSchemaRecorderId));
                            }

                            // Ids from all old recorders are merged into one case-insensitive set,
                            // so each device needs a single lookup.
                            var devicesOnOldRecorders = devices.Where(d => deviceIdsOnOldRecordersSql.Contains(d.Id)).ToList();
                            if (devicesOnOldRecorders.Any())
                            {
                                faultDevices.AddRange(devicesOnOldRecorders
                                    .Select(d => new FaultDevice(d.Id, VmoResources.VMO60336, (int)EvidenceLockResponseCode.LegacyNotSupported, FaultSource.ManagementServer)));

                                devices.RemoveAll(d => devicesOnOldRecorders.Any(door => string.Equals(door.Id, d.Id, StringComparison.OrdinalIgnoreCase)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a validated new mark and then runs the side effects in a fixed order: recorder
        /// notification, session log, then built-in events.
        /// </summary>
        private static void CreateMarkedDataInternal(IGeminiRequestContext requestContext, MarkedDataDataContract markedData, out Guid[] affectedRecorderIds)
        {
            VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataTypeChecked = (VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes)markedData.MarkedDataType;

            // One event id is passed to both the database write and the session log, which ties
            // the two records to the same operation.
            Guid eventId = Guid.NewGuid();
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                affectedRecorderIds = markedDataComponent.CreateMarkedData(new Guid(markedData.Id), markedData.DeviceIds, markedData.Reference,
                    // not supported: in api -> markedData.CreatorId
                    markedData.UserName, markedData.Header, markedData.Description, (VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes)markedData.MarkedDataType,
                    markedData.StartTime, markedData.TagTime, markedData.EndTime, (OptionType)markedData.RetentionType, markedData.RetentionUnits, markedData.RetentionExpire,
                    markedData.RetentionSize, eventId);
            }

            // Only evidence lock writes are pushed to recording servers; bookmarks are not
            // notified.
            if (markedDataTypeChecked == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                foreach (Guid affectedRecorderId in affectedRecorderIds)
                {
                    Integration.TryNotifyRecordingServerAsync(affectedRecorderId);
                }
            }

            // The log is written after the database call succeeded, so a failing write leaves no
            // session entry.
            using (VmoLogManager vmoLog = new VmoLogManager(requestContext))
            {
                vmoLog.LogSession(eventId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // BookmarkCreated and EvidenceLockCreated triggered by database procedure
            if (markedData.MarkedDataType == (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            { // Evidenlock:
                // All devices share one timestamp so the events for a single lock carry the same
                // time.
                string builtInId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.RecordingsEvidenceLocked.ToString();
                DateTime time = DateTime.UtcNow;
                foreach (string deviceId in markedData.DeviceIds)
                {
                    UserDefinedEvent.TriggerBuiltInEventForDevice(requestContext, builtInId, deviceId, time);
                }
            }
        }

        /// <summary>
        /// Throwing update variant: validation and security run first, and any FaultDevice aborts
        /// the update before the write.
        /// </summary>
        public static MarkedDataDataContract UpdateMarkedData(IGeminiRequestContext requestContext, string markedDataId, int markedDataType, string[] deviceIds, string reference, string header,
            string description, DateTime startTime, DateTime tagTime, DateTime endTime, bool useRetention, int retentionType, int retentionUnits, DateTime retentionExpire)
        {
            MarkedDataDataContract markedDataBefore;
            MarkedDataDataContract markedDataAfter;
            // Aliased by the out argument, so the list filled in UpdateMarkedData_CheckSecurity is
            // readable in the catch.
            List<FaultDevice> faultDevices = null;

            try
            {
                UpdateMarkedData_Validation(requestContext, markedDataId, markedDataType, deviceIds, reference, header, description, startTime,
                    tagTime, endTime, useRetention, retentionType, retentionUnits, retentionExpire, out markedDataBefore, out markedDataAfter, out faultDevices);
            }
            catch (MarkedDataDevicesFailedException)
            {
                if (faultDevices != null && faultDevices.Any())
                {
                    throw VmoServerServiceException.CreateFromVmoErrorMessage(faultDevices.First().Message);
                }
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }

            // Defensive second check; the evidence lock security step already throws when the list
            // is not empty.
            if (faultDevices.Any())
            {
                throw VmoServerServiceException.CreateFromVmoErrorMessage(faultDevices.First().Message);
            }

            UpdateMarkedDataInternal(requestContext, markedDataBefore, markedDataAfter, out Guid[] _);

            return markedDataAfter;
        }

        /// <summary>
        /// Update variant that reports warnings; with it, device failures still surface as
        /// exceptions from validation because the security step throws on any FaultDevice.
        /// </summary>
        public static MarkedDataDataContract UpdateMarkedData(IGeminiRequestContext requestContext, string markedDataId, int markedDataType, string[] deviceIds, string reference, string header,
            string description, DateTime startTime, DateTime tagTime, DateTime endTime, bool useRetention, int retentionType, int retentionUnits, DateTime retentionExpire, out List<FaultDevice> faultDevices, out List<WarningDevice> warningDevices)
        {
            warningDevices = new List<WarningDevice>();
            MarkedDataDataContract markedDataBefore;
            MarkedDataDataContract markedDataAfter;
            // Both contracts are built here: the stored state and the requested state that
            // UpdateMarkedDataInternal will write.
            UpdateMarkedData_Validation(requestContext, markedDataId, markedDataType, deviceIds, reference, header, description, startTime,
                    tagTime, endTime, useRetention, retentionType, retentionUnits, retentionExpire, out markedDataBefore, out markedDataAfter, out faultDevices);
            UpdateMarkedDataInternal(requestContext, markedDataBefore, markedDataAfter, out Guid[] affectedRecorderIds);

            warningDevices.AddRange(CheckForWarnings(requestContext, markedDataAfter, affectedRecorderIds));
            return markedDataAfter;
        }

        /// <summary>
        /// Loads the current mark through the typed read, so a mark the user cannot read, or one of
        /// another type, counts as not found.
        /// </summary>
        private static void UpdateMarkedData_Validation(IGeminiRequestContext requestContext, string markedDataId, int markedDataType, string[] deviceIds, string reference, string header, string description, DateTime startTime, DateTime tagTime, DateTime endTime, bool useRetention, int retentionType, int retentionUnits, DateTime retentionExpire, out MarkedDataDataContract markedDataBefore, out MarkedDataDataContract markedDataAfter, out List<FaultDevice> faultDevices)
        {
            var markedDataTypeChecked = ValidateMarkedDataType(markedDataType, nameof(markedDataType));
            MarkedDataTypeInfo markedDataTypeInfo = markedDataTypeMap[markedDataTypeChecked];
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, markedDataTypeInfo.FeatureFlag);
            Validation.CheckObjectId(ref markedDataId, nameof(markedDataId), allowEmpty: false);

            // Passing the type makes a type mismatch throw ArgumentException instead of returning
            // the record.
            markedDataBefore = QueryMarkedDataItem(requestContext, markedDataId, markedDataType);
            if (markedDataBefore == null)
            {
                throw new MarkedDataNotFoundException();
            }

            if (markedDataTypeChecked == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark)
            {
                // Bookmarks cannot be updated changing on which device they are set
                deviceIds = markedDataBefore.DeviceIds;
            }
            // For bookmarks this validates the stored single device again, so the bookmark rule of
            // exactly one device still holds.
            deviceIds = ValidateStandardParameters(deviceIds, reference, header, ref description, ref startTime, ref tagTime, ref endTime, useRetention, markedDataTypeChecked, ref retentionExpire);

            if (markedDataTypeChecked == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                ValidateTimeOptionEvidenceLock(requestContext, retentionType, retentionUnits);
            }
            else
            {
                ValidateRetentionValuesBookmarks(retentionType, retentionUnits);
            }

            // Id, type, owner name and sizes are carried over from the stored record; the caller
            // cannot change them through this path.
            markedDataAfter = new MarkedDataDataContract
            {
                Id = markedDataBefore.Id,
                MarkedDataType = markedDataBefore.MarkedDataType,
                DeviceIds = deviceIds,
                Reference = reference,
                Header = header,
                Description = description,
                StartTime = startTime,
                TagTime = tagTime,
                EndTime = endTime,
                RetentionType = retentionType,
                RetentionUnits = retentionUnits,
                RetentionExpire = retentionExpire,
                UserName = markedDataBefore.UserName,
                RetentionSize = markedDataBefore.RetentionSize,
                StickerSizes = markedDataBefore.StickerSizes
            };

            // The list stays empty unless the evidence lock filters find problems, and those
            // problems throw; bookmarks never add to it.
            faultDevices = new List<FaultDevice>();
            UpdateMarkedData_CheckSecurity(requestContext, markedDataTypeChecked, markedDataBefore, markedDataAfter, faultDevices);

            // Any change to the time range, device set or expiry invalidates stored sizes, so they
            // are reset to the "unknown" value; a change only to header, description, reference or
            // tag time keeps the old sizes.
            if (markedDataBefore.StartTime != markedDataAfter.StartTime ||
                markedDataBefore.EndTime != markedDataAfter.EndTime ||
                !SequencesAreEquivalent(markedDataBefore.DeviceIds, markedDataAfter.DeviceIds, StringComparer.OrdinalIgnoreCase) ||
                markedDataBefore.RetentionExpire != markedDataAfter.RetentionExpire)
            {
                long noSizeValue = markedDataTypeChecked == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData ? -1 : 0;
                markedDataAfter.RetentionSize = noSizeValue;
                markedDataAfter.StickerSizes = deviceIds.Select(id => new StickerSize2(new Guid(id), noSizeValue));
            }
        }

        /// <summary>
        /// Decides which permissions an update needs by comparing before and after; any missing
        /// permission throws UnauthorizedAccessException.
        /// </summary>
        private static void UpdateMarkedData_CheckSecurity(IGeminiRequestContext requestContext, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType,
            MarkedDataDataContract markedDataBefore, MarkedDataDataContract markedDataAfter, List<FaultDevice> faultDevices)
        {
            switch (markedDataType)
            {
                case VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData:
                    // Set differences ignoring case, for example before {A, B} and after {b, C}
                    // give added {C} and removed {A}.
                    var devicesAdded = markedDataAfter.DeviceIds.Except(markedDataBefore.DeviceIds, StringComparer.OrdinalIgnoreCase);
                    var devicesRemoved = markedDataBefore.DeviceIds.Except(markedDataAfter.DeviceIds, StringComparer.OrdinalIgnoreCase);
                    var deviceIdsToCheckForCreatePermission = new HashSet<string>(devicesAdded, StringComparer.OrdinalIgnoreCase);
                    var deviceIdsToCheckForDeletePermission = new HashSet<string>(devicesRemoved, StringComparer.OrdinalIgnoreCase);

                    // Only the FaultDevice side effects matter; the filtered arrays are discarded,
                    // and added devices must also pass the create permission filter.
                    MarkedData_FilterDeviceIds(requestContext, devicesAdded, markedDataTypeMap[markedDataType], faultDevices, true);
                    MarkedData_FilterDeviceIds(requestContext, devicesRemoved, markedDataTypeMap[markedDataType], faultDevices, false);

                    // Any problem on any added or removed device aborts the whole update, even
                    // though the message speaks of all devices.
                    if (faultDevices.Any())
                    {
                        throw new MarkedDataDevicesFailedException("Could not update evidence lock. Failed for all devices. (see fault device list for details).");
                    }

                    // Changing the header or widening the protected period needs create rights on
                    // every device: an earlier start, later end or later expiry, for example start
                    // 10:00 moved to 09:30.
                    if (!markedDataBefore.Header.Equals(markedDataAfter.Header) ||
                        markedDataBefore.StartTime > markedDataAfter.StartTime ||
                        markedDataBefore.EndTime < markedDataAfter.EndTime ||
                        markedDataBefore.RetentionExpire < markedDataAfter.RetentionExpire)
                    {
                        markedDataAfter.DeviceIds.ToList().ForEach(id => deviceIdsToCheckForCreatePermission.Add(id));
                    }

                    // Narrowing the period needs delete rights on every device: a later start,
                    // earlier end or earlier expiry; a change that both widens and narrows needs
                    // both.
                    if (markedDataBefore.StartTime < markedDataAfter.StartTime ||
                        markedDataBefore.EndTime > markedDataAfter.EndTime ||
                        markedDataBefore.RetentionExpire > markedDataAfter.RetentionExpire)
                    {
                        markedDataAfter.DeviceIds.ToList().ForEach(id => deviceIdsToCheckForDeletePermission.Add(id));
                    }

                    // HasDevicePermission throws when the action name is unknown, so a misnamed
                    // action surfaces as an exception instead of a denial.
                    bool noCreatePermission = deviceIdsToCheckForCreatePermission.Any(id => !HasDevicePermission(requestContext, id, "CREATE_EVIDENCE_LOCK"));
                    bool noDeleteEl = deviceIdsToCheckForDeletePermission.Any(id => !HasDevicePermission(requestContext, id, "DELETE_EVIDENCE_LOCK"));

                    if (noCreatePermission || noDeleteEl)
                    {
                        throw new UnauthorizedAccessException(VmoResources.VMO61008);
                    }
                    break;
                // Bookmarks only need the edit action on each device; their device set cannot
                // change because it was copied from the stored record.
                case VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark:
                    if (markedDataAfter.DeviceIds.Any(id => !HasDevicePermission(requestContext, id, "EDIT_BOOKMARKS")))
                    {
                        throw new UnauthorizedAccessException(VmoResources.VMO61008);
                    }
                    break;
            }
        }

        /// <summary>
        /// Equal when both are the same reference, or have the same count and every item of the
        /// first is found in the second with the comparer; without duplicates this is set equality
        /// ignoring order.
        /// </summary>
        private static bool SequencesAreEquivalent(IEnumerable<string> sequence1, IEnumerable<string> sequence2, IEqualityComparer<string> comparer)
        {
            if (ReferenceEquals(sequence1, sequence2))
            {
                return true;
            }
            if (sequence1 == null || sequence2 == null)
            {
                return false;
            }
            // Count() may enumerate each sequence, and Contains below scans the second sequence
            // once per item.
            if (sequence1.Count() != sequence2.Count())
            {
                return false;
            }

            foreach (string item in sequence1)
            {
                if (!sequence2.Contains(item, comparer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the updated mark and runs the same side effects as creation, with
        /// EvidenceLockChanged as the built-in event.
        /// </summary>
        private static MarkedDataDataContract UpdateMarkedDataInternal(IGeminiRequestContext requestContext, MarkedDataDataContract markedDataBefore, MarkedDataDataContract markedDataAfter, out Guid[] affectedRecorderIds)
        {
            VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType = (VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes)markedDataAfter.MarkedDataType;
            Guid eventId = Guid.NewGuid();
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                // Type and creator are not sent, so an update cannot change them in storage.
                affectedRecorderIds = markedDataComponent.UpdateMarkedData(new Guid(markedDataAfter.Id), markedDataAfter.DeviceIds, markedDataAfter.Reference,
                    // not supported: in api -> markedData.CreatorId
                    // not supported: in api -> markedDataType
                    markedDataAfter.Header, markedDataAfter.Description,
                    markedDataAfter.StartTime, markedDataAfter.TagTime, markedDataAfter.EndTime, (OptionType)markedDataAfter.RetentionType, markedDataAfter.RetentionUnits, markedDataAfter.RetentionExpire,
                    markedDataAfter.RetentionSize, markedDataAfter.StickerSizes, eventId);
            }

            // Recorders returned by the update are notified only for evidence locks.
            if (markedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                foreach (Guid affectedRecorderId in affectedRecorderIds)
                {
                    Integration.TryNotifyRecordingServerAsync(affectedRecorderId);
                }
            }

            using (VmoLogManager vmoLog = new VmoLogManager(requestContext))
            {
                vmoLog.LogSession(eventId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // BookmarkUpdated/EvidenceLockUpdated triggered by database procedure
            if (markedDataAfter.MarkedDataType == (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            { // Evidenlock:
                // Events are raised for the devices the mark had before the update.
                string builtInId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.EvidenceLockChanged.ToString();
                DateTime time = DateTime.UtcNow;
                foreach (string deviceId in markedDataBefore.DeviceIds)
                {
                    UserDefinedEvent.TriggerBuiltInEventForDevice(requestContext, builtInId, deviceId, time);
                }
            }
            return (markedDataAfter);
        }

        /// <summary>
        /// Deletion requires the delete action on every device of the mark; a single denial aborts
        /// with an exception.
        /// </summary>
        public static void DeleteMarkedData(IGeminiRequestContext requestContext, string markedDataId, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType)
        {
            var type = ValidateMarkedDataType((int)markedDataType, nameof(markedDataType));
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, markedDataTypeMap[markedDataType].FeatureFlag);
            Validation.CheckObjectId(ref markedDataId, nameof(markedDataId), allowEmpty: false);

            // The typed read returns null when the user cannot read any device, so such a mark is
            // reported as not found rather than forbidden.
            MarkedDataDataContract markedData = QueryMarkedDataItem(requestContext, markedDataId, (int)markedDataType);
            if (markedData == null)
            {
                throw new MarkedDataNotFoundException();
            }
            if (markedData.MarkedDataType != (int)markedDataType)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(markedDataType));
            }

            string securityActionId = markedDataTypeMap[markedDataType].SecurityActionDelete;
            // Both throw flags are true: an unknown device gives DeviceNotFoundException and a
            // denied one UnauthorizedAccessException, before anything is deleted.
            CheckDevicePermissions(requestContext, markedData.DeviceIds, securityActionId, throwOnPermissionDenied: true, throwOnUnknowSecurityAction: true);

            Guid[] affectedRecorderIds = { };
            Guid eventId = Guid.NewGuid();
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                affectedRecorderIds = markedDataComponent.DeleteMarkedData(new Guid(markedDataId), eventId);
            }

            if (markedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                foreach (Guid affectedRecorderId in affectedRecorderIds)
                {
                    Integration.TryNotifyRecordingServerAsync(affectedRecorderId);
                }
            }

            using (VmoLogManager vmoLog = new VmoLogManager(requestContext))
            {
                vmoLog.LogSession(eventId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // BookmarkDeleted/EvidenceLockDeleted triggered by database procedure
            if (markedData.MarkedDataType == (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData)
            {
                string builtInId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.RecordingsEvidenceUnlocked.ToString();
                DateTime time = DateTime.UtcNow;
                foreach (string deviceId in markedData.DeviceIds)
                {
                    UserDefinedEvent.TriggerBuiltInEventForDevice(requestContext, builtInId, deviceId, time);
                }
            }
        }

        /// <summary>
        /// Passes the media status straight to the component; no license or permission check runs
        /// on this path.
        /// </summary>
        public static void DeleteBookmarksByDeviceIdBeforeTime(IGeminiRequestContext requestContext, MediaStatusEntry mediaStatus)
        {
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                markedDataComponent.DeleteBookmarksByDeviceIdBeforeTime(mediaStatus);
            }
        }

        /// <summary>
        /// Each call gets a new value from the named counter through its own component instance.
        /// </summary>
        public static int NextSequenceCounterValue(IGeminiRequestContext requestContext, string counterName)
        {
            int result;
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                result = markedDataComponent.NextSequenceCounterValue(counterName);
            }
            return result;
        }

        /// <summary>
        /// Builds a reference string from a prefix setting and the next counter value; the bookmark
        /// type uses the bookmark counter, prefix and event, any other type the general ones.
        /// </summary>
        public static MarkedDataReference QueryMarkedDataReference(IGeminiRequestContext requestContext, string[] deviceIds, bool realTime, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType)
        {
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, markedDataTypeMap[markedDataType].FeatureFlag);
            DateTime time = DateTime.UtcNow;
            string counterName = GeneralSequenceCounterName;
            string referencePrefixName = GeneralReferencePrefixName;
            string builtInId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.MarkedDataReferenceRequested.ToString();
            // HasFlag tests whether the bookmark bit is set in the given value, not exact
            // equality.
            if (markedDataType.HasFlag(VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark))
            {
                counterName = BookmarkSequenceCounterName;
                referencePrefixName = BookmarkReferencePrefixName;
                builtInId = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.BookmarkReferenceRequested.ToString();

            }
            // Only real-time requests check read access on every device, throwing on the first
            // denial, and trigger an event per device.
            if (realTime)
            {
                string securityActionId = "GENERIC_READ";
                CheckDevicePermissions(requestContext, deviceIds, securityActionId, throwOnPermissionDenied: true, throwOnUnknowSecurityAction: true);
                foreach (string deviceId in deviceIds)
                {
                    UserDefinedEvent.TriggerBuiltInEventForDevice(requestContext, builtInId, deviceId, time);
                }
            }
            // The counter advances on every call, real-time or not, so consumed numbers are never
            // reused.
            int nextSequenceCounterValue = NextSequenceCounterValue(requestContext, counterName);
            string referencePrefix = ServerInformation.GetSystemSetting(requestContext, referencePrefixName);
            // D6 pads to at least six digits, for example prefix "X" and value 42 give "X000042";
            // values above 999999 simply get more digits.
            return new MarkedDataReference
            {
                Reference = string.Format(CultureInfo.InvariantCulture, "{0}{1:D6}", referencePrefix, nextSequenceCounterValue),
                Time = time,
                Devices = deviceIds
            };
        }

        /// <summary>
        /// Deletes each expired evidence lock through the public delete path, so license, read and
        /// delete permission checks of this request context apply to every item.
        /// </summary>
        public static void CleanExpiredMarkedData(IGeminiRequestContext requestContext)
        {
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                foreach (MarkedDataDataContract toDelete in markedDataComponent.QueryExpiredMarkedData())
                {
                    try
                    {
                        // Exceptions other than not-found, such as a permission denial, propagate
                        // and stop the loop for the remaining items.
                        DeleteMarkedData(requestContext, toDelete.Id, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData);
                    }
                    catch (MarkedDataNotFoundException)
                    {
                        // another client might have managed to delete the same marked data exactly at the same time.
                    }
                }
            }
        }

        /// <summary>
        /// True when the component returns at least one item for the recorder.
        /// </summary>
        public static bool RecordingServerContainMarkedData(IGeminiRequestContext requestContext, string recordingServerId)
        {
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                var markedDataItems = markedDataComponent.QueryRecordingServerMarkedData(recordingServerId);
                return markedDataItems.Length != 0;
            }
        }

        /// <summary>
        /// Returns the component's array as is, with no permission filtering.
        /// </summary>
        public static MarkedDataDataContract[] QueryRecordingServerMarkedData(IGeminiRequestContext requestContext, string recordingServerId)
        {
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                return markedDataComponent.QueryRecordingServerMarkedData(recordingServerId);
            }
        }

        /// <summary>
        /// Passes the answer through from the component.
        /// </summary>
        public static bool RecorderHasLockedDeviceDataDistributions(IGeminiRequestContext requestContext, string recorderId)
        {
            using (var markedDataComponent = requestContext.CreateMarkedDataComponent())
            {
                return markedDataComponent.RecorderHasLockedDeviceDataDistributions(recorderId);
            }
        }

        /// <summary>
        /// These values are cast to int for FaultDevice and WarningDevice codes.
        /// </summary>
        private enum EvidenceLockResponseCode // enum values equal to Recorder/RecorderEvidenceLock.EvidenceLockResponseCode
        {
            UnknownError = 0, None = 1, Warning = 2, RecorderNotFound = 3, LegacyNotSupported = 4, MediaDBError = 5,
            Unauthorized = 6, EdgeStoragePlaybackError = 7, DeviceNotFound = 8, ErrorFailoverMode = 9, MarkedDataNotSupported = 10,
        }

        private enum EvidenceLockWarningCode // enum values equal to Recorder/RecorderEvidenceLock.EvidenceLockWarningCode
        {
            UnknownError = 0, RecorderOffline = 1,
        }

        /// <summary>
        /// Checks one action on each device and gathers the non-throwing failures; with throw flags
        /// set, the first failure aborts instead.
        /// </summary>
        private static List<FaultDevice> CheckDevicePermissions(IGeminiRequestContext requestContext, string[] deviceIds, string securityActionId,
            bool throwOnPermissionDenied, bool throwOnUnknowSecurityAction)
        {
            var failingDevices = new List<FaultDevice>();
            foreach (var deviceId in deviceIds)
            {
                if (!CheckDevicePermission(requestContext, deviceId, securityActionId, throwOnPermissionDenied, throwOnUnknowSecurityAction, out var faultDevice))
                {
                    failingDevices.Add(faultDevice);
                }
            }
            return failingDevices;
        }

        /// <summary>
        /// Unknown devices and denials give false; an unknown security action name throws.
        /// </summary>
        private static bool HasDevicePermission(IGeminiRequestContext requestContext, string deviceId, string securityActionId)
        {
            bool throwOnPermissionDenied = false;
            bool throwOnUnknowSecurityAction = true;
            return CheckDevicePermission(requestContext, deviceId, securityActionId, throwOnPermissionDenied, throwOnUnknowSecurityAction, out _);
        }

        /// <summary>
        /// Resolves the device's security namespace from its id, then delegates to the namespace
        /// overload.
        /// </summary>
        private static bool CheckDevicePermission(IGeminiRequestContext requestContext, string deviceId, string securityActionId,
            bool throwOnPermissionDenied, bool throwOnUnknowSecurityAction, out FaultDevice faultDevice)
        {
            faultDevice = null;
            Guid securityNamespaceId;
            try
            {
                // An unknown device becomes DeviceNotFoundException when denials should throw,
                // otherwise a DeviceNotFound FaultDevice and false.
                securityNamespaceId = DeviceTypeLookup.Instance.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            }
            catch (UnknownDeviceException)
            {
                // The throwOnPermissionDenied flag also decides whether an unknown device throws.
                if (throwOnPermissionDenied)
                {
                    throw new DeviceNotFoundException();
                }
                faultDevice = new FaultDevice(deviceId, VmoResources.VMO60071, (int)EvidenceLockResponseCode.DeviceNotFound, FaultSource.ManagementServer);
                return false;
            }
            catch (DatabaseConnectionException)
            {
                throw; // rethrow true catch
            }

            return CheckDevicePermission(requestContext, deviceId, securityNamespaceId, securityActionId, throwOnPermissionDenied, throwOnUnknowSecurityAction, out faultDevice);
        }

        /// <summary>
        /// Skips the per-id namespace lookup by reading the namespace for a known device type, so
        /// it only suits devices already loaded.
        /// </summary>
        private static bool HasDevicePermission(IGeminiRequestContext requestContext, string deviceId, DeviceType deviceType, string securityActionId)
        {
            Guid securityNamespaceId = DeviceTypeInformation.DeviceTypeDictionary[deviceType].SecurityNamespace;
            bool throwOnPermissionDenied = false;
            bool throwOnUnknowSecurityAction = true;
            return CheckDevicePermission(requestContext, deviceId, securityNamespaceId, securityActionId, throwOnPermissionDenied, throwOnUnknowSecurityAction, out _);
        }

        /// <summary>
        /// Returns true when the security service grants the action on the device in the given
        /// namespace.
        /// </summary>
        private static bool CheckDevicePermission(IGeminiRequestContext requestContext, string deviceId, Guid securityNamespaceId, string securityActionId,
            bool throwOnPermissionDenied, bool throwOnUnknowSecurityAction, out FaultDevice faultDevice)
        {
            faultDevice = null;
            try
            {
                // A denial either throws UnauthorizedAccessException or yields an Unauthorized
                // FaultDevice, depending on the flag.
                bool hasSavePermission = requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, securityNamespaceId, securityActionId, deviceId);
                if (!hasSavePermission)
                {
                    if (throwOnPermissionDenied)
                    {
                        throw new UnauthorizedAccessException(VmoResources.VMO61008);
                    }
                    faultDevice = new FaultDevice(deviceId, VmoResources.VMO61008, (int)EvidenceLockResponseCode.Unauthorized, FaultSource.ManagementServer);
                    return false;
                }
            }
            catch (SecurityActionDoesNotExistException)
            {
                // An unknown action name is rethrown unchanged or recorded with its own message
                // but the same Unauthorized code.
                if (throwOnUnknowSecurityAction)
                {
                    throw; // rethrow
                }

                faultDevice = new FaultDevice(deviceId, VmoResources.VMO60013, (int)EvidenceLockResponseCode.Unauthorized, FaultSource.ManagementServer);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks ids, texts and times, normalizes them in place through ref parameters, and
        /// returns the de-duplicated device ids.
        /// </summary>
        private static string[] ValidateStandardParameters(string[] deviceIds, string reference, string header, ref string description, ref DateTime startTime, ref DateTime tagTime, ref DateTime endTime, bool useRetention, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes markedDataType, ref DateTime retentionExpire)
        {
            Validation.CheckObjectIdArray(deviceIds, nameof(deviceIds), allowEmpty: false);
            Validation.CheckName(reference, nameof(reference));
            Validation.CheckName(header, nameof(header));
            Validation.CheckDescription(ref description, nameof(description));
            Validation.CheckDateTimeHigherThan1900(ref startTime, nameof(startTime), convertToUtc: true);
            Validation.CheckDateTimeHigherThan1900(ref tagTime, nameof(tagTime), convertToUtc: true);
            Validation.CheckDateTimeHigherThan1900(ref endTime, nameof(endTime), convertToUtc: true);
            Validation.CheckDateTimeHigherThan1900(ref retentionExpire, nameof(retentionExpire), convertToUtc: true);

            // Ids differing only in case collapse to one, for example two spellings of one GUID
            // give a single id; HashSet does not keep input order.
            deviceIds = RemoveDuplicates(deviceIds);

            // Evidence locks must use retention and bookmarks must not; either mismatch is an
            // argument error.
            if ((markedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData && !useRetention) ||
                (markedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark && useRetention != false))
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(useRetention));
            }

            // Counted after de-duplication, so two spellings of the same id still satisfy the
            // bookmark rule of exactly one device.
            if (markedDataType == VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark && deviceIds.Length != 1)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(deviceIds));
            }
            // The tag time must lie inside the range, endpoints included: start 10:00 and end
            // 11:00 accept a tag at 10:00 or 11:00 but not at 11:01.
            if (startTime > endTime)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(startTime));
            }
            if (tagTime < startTime || tagTime > endTime)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(tagTime));
            }
            // Retention is only accepted once the protected period has ended: with now at 12:00,
            // an end time of 12:30 is rejected.
            if (useRetention && DateTime.UtcNow < endTime)
            {
                throw new ArgumentException(VmoResources.VMO62027);
            }
            // An expiry already in the past is rejected.
            if (useRetention && DateTime.UtcNow > retentionExpire)
            {
                throw new ArgumentException(VmoResources.VMO62001, nameof(retentionExpire));
            }
            return deviceIds;
        }

        /// <summary>
        /// Converts the integer to one of the two supported enum values; any other value, including
        /// combined flags, throws.
        /// </summary>
        private static VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes ValidateMarkedDataType(int value, string parameterName)
        {
            switch (value)
            {
                case (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData:
                    return VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.MarkedData;
                case (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark:
                    return VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark;
            }
            throw new ArgumentException(VmoResources.VMO62001, parameterName);
        }

        /// <summary>
        /// Accepts the requested retention when any role of the user offers it and throws
        /// otherwise, including for a user with no roles.
        /// </summary>
        private static void ValidateTimeOptionEvidenceLock(IGeminiRequestContext requestContext, int retentionType, int retentionUnits)
        {
            // Get Report Options List
            var retentionOptionsXmlFormatter = RetentionOptionsXmlManager.Deserialize(ServerInformation.GetSystemSetting(requestContext, VideoOS.Vms.Utilities.SystemSettings.SettingList.RetentionOptions));
            // Roles are tried in turn and the first match returns, so one permissive role is
            // enough.
            foreach (Role role in Role.FindRolesByMember(requestContext, requestContext.AuthenticatedUserSid))
            {
                IEnumerable<VideoOS.Common.Integration.RetentionTime> retentionTimes;
                try
                {
                    RetentionOptionRoleRelation relation = RetentionOptionRoleRelation.QueryRetentionOptionRoleRelationByRoleId(requestContext, role.Id);
                    // Single throws InvalidOperationException when no option set, or more than
                    // one, has the related id.
                    retentionTimes = retentionOptionsXmlFormatter.RetentionOptions.Single(i => string.Equals(i.Id.ToString(), relation.IdRetention, StringComparison.OrdinalIgnoreCase)).RetentionTimes;
                    // choose retention time list under role
                }
                catch (RetentionOptionRoleRelationNotExistException)
                {
                    // A role with no relation falls back to the option set marked as default,
                    // which must be unique.
                    retentionTimes = retentionOptionsXmlFormatter.RetentionOptions.Single(i => i.Default).RetentionTimes;
                    // choose retention time list of default
                }

                // A System entry accepts any request, a UserDefined entry accepts a UserDefined
                // request whatever its units, and other entries need the type and unit to match
                // exactly.
                foreach (var retentionTime in retentionTimes)
                {
                    // check system type
                    if (retentionTime.Option == OptionType.System)
                    {
                        return;
                    }

                    // check custom type
                    if (retentionTime.Option == OptionType.UserDefined &&
                        retentionType == (int)OptionType.UserDefined)
                    {
                        return;
                    }

                    // check options different of custom type
                    if ((int)retentionTime.Option == retentionType && retentionTime.Unit == retentionUnits)
                    {
                        return;
                    }
                }
            }
            // Reached only when no role's option list matched the request.
            throw new ArgumentException(VmoResources.VMO62001, nameof(retentionType));
        }

        /// <summary>
        /// Ignores case, matching how the rest of this class compares device ids.
        /// </summary>
        private static string[] RemoveDuplicates(string[] deviceIds)
        {
            var uniqueIds = new HashSet<string>(deviceIds, StringComparer.OrdinalIgnoreCase);
            return uniqueIds.ToArray();
        }
    }
}
