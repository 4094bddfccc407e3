using System;
using System.Collections.Generic;
using System.Linq;
using static VideoOS.Management.Common.MarkedDataDefinitions;
using VideoOS.Management.Server.BusinessObjects;
using VideoOS.WebService.Common.ServerCommandService;
using FaultDevice = VideoOS.WebService.Common.ServerCommandService.FaultDevice;
using WarningDevice = VideoOS.WebService.Common.ServerCommandService.WarningDevice;
using ScsMarkedData = VideoOS.WebService.Common.ServerCommandService.MarkedData;
using ScsMarkedDataReference = VideoOS.WebService.Common.ServerCommandService.MarkedDataReference;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains all actions on server-side for the service.
    /// </summary>
    internal static class ServerCommandServiceMarkedDataHandling
    {
        /// <summary>
        /// Marked data reserve a reference for a marked data.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="deviceIds">The device Ids.</param>
        /// <param name="live">if set to <c>true</c> [live].</param>
        /// <returns>Return a <see cref="ScsMarkedDataReference"/>.</returns>
        public static ScsMarkedDataReference MarkedDataGetNewReference(IGeminiRequestContext requestContext, Guid[] deviceIds, bool live)
        {
            try
            {
                // Device ids are passed on as strings, and the reference is always requested for
                // the bookmark type. A null deviceIds array fails in Select before the query runs
                // and goes through the handler below.
                var result = MarkedData.QueryMarkedDataReference(requestContext, deviceIds.Select(d => d.ToString()).ToArray(), live, VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark);
                return new ScsMarkedDataReference
                {
                    Reference = result.Reference,
                    Time = result.Time
                };
            }
            catch (Exception e)
            {
                // Every failure is passed to the shared handler and then rethrown with its
                // original stack trace. The caller therefore gets a fault rather than a value.
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Creates <see cref="ScsMarkedData"/>
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="markedDataId">The marked data id.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="timeStart">The start time.</param>
        /// <param name="timeTag">The mark time.</param>
        /// <param name="timeEnd">The end time.</param>
        /// <param name="useRetention">if set to <c>true</c> use retention.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="header">The header.</param>
        /// <param name="description">The description.</param>
        /// <param name="markedDataType">Type of the marked data.</param>
        /// <param name="retentionExpire">The retention expiration.</param>
        /// <param name="retentionOption">The retention option.</param>
        /// <returns>Returns a <see cref="MarkedDataResult"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="retentionOption"/> is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when <paramref name="markedDataType"/> is not supported.</exception>
        public static MarkedDataResult MarkedDataCreate(IGeminiRequestContext requestContext, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, bool useRetention, string reference, string header, string description, int markedDataType, DateTime retentionExpire, RetentionOption retentionOption)
        {
            // These argument checks sit outside the try block, so their exceptions reach the
            // caller directly and never pass through the exception handler.
            if (retentionOption == null)
            {
                throw new ArgumentNullException("retentionOption");
            }

            // Only bookmarks are accepted. Any other type value is rejected before anything is
            // created.
            if (markedDataType != (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark)
            {
                throw new ArgumentException("Invalid value.", "markedDataType");
            }
            // Both lists start non-null so the catch blocks below can read them even when
            // CreateMarkedData throws before it assigns its out parameters. Out arguments are
            // passed by reference, so anything the callee assigns before throwing is visible
            // there.
            List<BusinessObjects.FaultDevice> faultDevices = new List<BusinessObjects.FaultDevice>();
            List<BusinessObjects.WarningDevice> warningDevices = new List<BusinessObjects.WarningDevice>();
            try
            {
                // Unlike MarkedDataSearch, a null deviceIds array throws in Select before the
                // create call. It then ends up in the generic catch, not in a result.
                var vmoMarkedData = MarkedData.CreateMarkedData(requestContext,
                    markedDataId.ToString(),
                    deviceIds.Select(d => d.ToString()).ToArray(),
                    reference,
                    header,
                    description,
                    (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark,
                    timeStart,
                    timeTag,
                    timeEnd,
                    useRetention,
                    (int)retentionOption.RetentionOptionType,
                    retentionOption.RetentionUnits,
                    retentionExpire,
                    out faultDevices,
                    out warningDevices);
                // Warnings are returned to the caller but never affect the status; only faults are
                // counted.
                FaultDevice[] faultyDevicesArray = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices);
                WarningDevice[] warningDevicesArray = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices);
                var scsMarkedData = ConvertVmo2ScsMarkedData(vmoMarkedData);
                // The status follows from the fault count. No faults is Success, every device
                // faulted is Failed, and anything in between is Partial. For example, with three
                // devices one fault gives Partial and three faults give Failed.
                return new MarkedDataResult
                {
                    FaultDevices = faultyDevicesArray,
                    WarningDevices = warningDevicesArray,
                    MarkedData = scsMarkedData,
                    Status = faultyDevicesArray.Length == 0
                        ? ResultStatus.Success
                        : deviceIds != null && faultyDevicesArray.Length == deviceIds.Length ? ResultStatus.Failed : ResultStatus.PartlySuccess
                };
            }
            catch (MarkedDataDevicesFailedException)
            {
                // When devices fail as a whole, the result carries the faults recorded before the
                // throw, no warnings, and only the marked data id, since no stored record is
                // returned. The same status rule applies, so an empty fault list still reports
                // Success.
                FaultDevice[] faultyDevicesArray = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices);
                var scsMarkedData = new ScsMarkedData
                {
                    Id = markedDataId
                };
                return new MarkedDataResult
                {
                    FaultDevices = faultyDevicesArray,
                    MarkedData = scsMarkedData,
                    Status = faultyDevicesArray.Length == 0
                        ? ResultStatus.Success
                        : deviceIds != null && faultyDevicesArray.Length == deviceIds.Length ? ResultStatus.Failed : ResultStatus.PartlySuccess
                };
            }
            catch (FeatureNotLicensedException)
            {
                if (deviceIds == null)
                {
                    new WcfWebServiceManagerExceptionHandler().HandleException(new ArgumentNullException("deviceIds"), null);
                    throw;
                }

                ScsMarkedData scsMarkedData = new ScsMarkedData
                {
                    Id = markedDataId
                };
                // A licensing failure becomes a status in the result instead of a fault, with no
                // fault list.
                return new MarkedDataResult
                {
                    FaultDevices = null,
                    MarkedData = scsMarkedData,
                    Status = ResultStatus.FeatureNotLicensed
                };
            }
            catch (UnauthorizedAccessException)
            {
                // Faults gathered before the access check failed are returned only when there are
                // some; otherwise the list is null. The null-conditional also covers an out
                // argument that the callee set to null.
                FaultDevice[] faultyDevicesArray = faultDevices?.Count > 0 ? FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices) : null;
                return new MarkedDataResult
                {
                    FaultDevices = faultyDevicesArray,
                    MarkedData = new ScsMarkedData()
                    {
                        Id = markedDataId
                    },
                    Status = ResultStatus.Unauthorized
                };
            }
            catch (Exception e)
            {
                // Any other exception goes to the shared handler and is rethrown unchanged.
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Updates <see cref="ScsMarkedData"/>
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="markedDataId">The marked data id.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="timeStart">The start time.</param>
        /// <param name="timeTag">The mark time.</param>
        /// <param name="timeEnd">The end time.</param>
        /// <param name="useRetention">if set to <c>true</c> use retention.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="header">The header.</param>
        /// <param name="description">The description.</param>
        /// <param name="markedDataType">Type of the marked data.</param>
        /// <param name="retentionExpire">The retention expiration.</param>
        /// <param name="retentionOption">The retention option.</param>
        /// <returns>Returns a <see cref="MarkedDataResult"/>.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="retentionOption"/> is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when <paramref name="markedDataType"/> is not supported.</exception>
        public static MarkedDataResult MarkedDataUpdate(IGeminiRequestContext requestContext, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, bool useRetention, string reference, string header, string description, int markedDataType, DateTime retentionExpire, RetentionOption retentionOption)
        {
            if (retentionOption == null)
            {
                throw new ArgumentNullException("retentionOption");
            }

            if (markedDataType != (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark)
            {
                throw new ArgumentException("Invalid value.", "markedDataType");
            }

            List<BusinessObjects.FaultDevice> faultDevices = new List<BusinessObjects.FaultDevice>();
            List<BusinessObjects.WarningDevice> warningDevices = new List<BusinessObjects.WarningDevice>();
            try
            {
                // The argument order differs from CreateMarkedData: here the type comes before the
                // device ids.
                var vmoMarkedData = MarkedData.UpdateMarkedData(requestContext,
                    markedDataId.ToString(),
                    (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark,
                    deviceIds.Select(d => d.ToString()).ToArray(),
                    reference,
                    header,
                    description,
                    timeStart,
                    timeTag,
                    timeEnd,
                    useRetention,
                    (int)retentionOption.RetentionOptionType,
                    retentionOption.RetentionUnits,
                    retentionExpire,
                    out faultDevices,
                    out warningDevices);
                FaultDevice[] faultyDevicesArray = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices);
                WarningDevice[] warningDevicesArray = FaultOrWarningDeviceConverter.ToScsWarningDevice(warningDevices);
                var scsMarkedData = ConvertVmo2ScsMarkedData(vmoMarkedData);
                return new MarkedDataResult
                {
                    FaultDevices = faultyDevicesArray,
                    WarningDevices = warningDevicesArray,
                    MarkedData = scsMarkedData,
                    Status = faultyDevicesArray.Length == 0
                        ? ResultStatus.Success
                        : deviceIds != null && faultyDevicesArray.Length == deviceIds.Length ? ResultStatus.Failed : ResultStatus.PartlySuccess
                };
            }
            catch (MarkedDataDevicesFailedException)
            {
                // The same rules as in MarkedDataCreate apply: faults recorded before the throw,
                // no warnings, and the id only.
                FaultDevice[] faultyDevicesArray = FaultOrWarningDeviceConverter.ToScsFaultDevice(faultDevices);
                var scsMarkedData = new ScsMarkedData
                {
                    Id = markedDataId,
                };
                return new MarkedDataResult
                {
                    FaultDevices = faultyDevicesArray,
                    MarkedData = scsMarkedData,
                    Status = faultyDevicesArray.Length == 0
                        ? ResultStatus.Success
                        : deviceIds != null && faultyDevicesArray.Length == deviceIds.Length ? ResultStatus.Failed : ResultStatus.PartlySuccess
                };
            }
            catch (MarkedDataNotFoundException)
            {
                // Update, unlike create, reports an unknown id as a NotFound status rather than a
                // fault.
                ScsMarkedData scsMarkedData = new ScsMarkedData
                {
                    Id = markedDataId
                };
                return new MarkedDataResult {
                    FaultDevices = null,
                    MarkedData = scsMarkedData,
                    Status = ResultStatus.MarkedDataNotFound
                };
            }
            catch (FeatureNotLicensedException)
            {
                if (deviceIds == null)
                {
                    new WcfWebServiceManagerExceptionHandler().HandleException(new ArgumentNullException("deviceIds"), null);
                    throw;
                }

                ScsMarkedData scsMarkedData = new ScsMarkedData
                {
                    Id = markedDataId
                };
                return new MarkedDataResult {
                    FaultDevices = null,
                    MarkedData = scsMarkedData,
                    Status = ResultStatus.FeatureNotLicensed
                };
            }
            catch (UnauthorizedAccessException)
            {
                // Unlike create, an access failure here never returns the faults gathered so far.
                return new MarkedDataResult {
                    FaultDevices = null,
                    MarkedData = new ScsMarkedData()
                    {
                        Id = markedDataId
                    },
                    Status = ResultStatus.Unauthorized
                };
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Deletes <see cref="ScsMarkedData"/>
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="markedDataId">The marked data id.</param>
        /// <returns>Returns a <see cref="MarkedDataResult"/>.</returns>
        public static MarkedDataResult MarkedDataDelete(IGeminiRequestContext requestContext, Guid markedDataId)
        {
            try
            {
                // Delete has no per-device outcome, so success carries empty fault and warning
                // arrays rather than null.
                MarkedData.DeleteMarkedData(requestContext, markedDataId.ToString(), VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark);

                return new MarkedDataResult
                {
                    FaultDevices = Array.Empty<FaultDevice>(),
                    WarningDevices = new WarningDevice[0],
                    MarkedData = new ScsMarkedData { Id = markedDataId },
                    Status = ResultStatus.Success
                };
            }
            catch (MarkedDataNotFoundException)
            {
                // NotFound and FeatureNotLicensed return a null fault list, while Unauthorized
                // below returns an empty one. Callers that read FaultDevices must handle both.
                return new MarkedDataResult { FaultDevices = null, MarkedData = new ScsMarkedData { Id = markedDataId }, Status = ResultStatus.MarkedDataNotFound };
            }
            catch (FeatureNotLicensedException)
            {
                return new MarkedDataResult
                {
                    FaultDevices = null,
                    MarkedData = new ScsMarkedData() {Id = markedDataId},
                    Status = ResultStatus.FeatureNotLicensed
                };
            }
            catch (UnauthorizedAccessException)
            {
                return new MarkedDataResult
                {
                    FaultDevices = Array.Empty<FaultDevice>(),
                    MarkedData = new ScsMarkedData() { Id = markedDataId },
                    Status = ResultStatus.Unauthorized
                };
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Gets <see cref="ScsMarkedData"/>
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="markedDataId">The marked data id.</param>
        /// <returns>Returns a <see cref="ScsMarkedData"/>.</returns>
        public static ScsMarkedData MarkedDataGet(IGeminiRequestContext requestContext, Guid markedDataId)
        {
            try
            {
                // Get has no status result. Not found, unlicensed and access failures all surface
                // as faults through the handler.
                var vmoMarkedData = MarkedData.QueryMarkedDataItem(requestContext, markedDataId.ToString(), (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark);
                var scsMarkedData = ConvertVmo2ScsMarkedData(vmoMarkedData);
                return scsMarkedData;
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Search for marked data based on specified criterias.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="searchText">The search text.</param>
        /// <param name="searchHeader">if set to <c>true</c> search in header.</param>
        /// <param name="searchDescription">if set to <c>true</c> [search description].</param>
        /// <param name="searchReference">if set to <c>true</c> [search reference].</param>
        /// <param name="searchUser">if set to <c>true</c> [search user].</param>
        /// <param name="headerFilter">The header filter.</param>
        /// <param name="descriptionFilter">The description filter</param>
        /// <param name="users">The users.</param>
        /// <param name="createdFromTime">The created from time.</param>
        /// <param name="createdToTime">The created to time.</param>
        /// <param name="markedDataFromTime">The marked data from time.</param>
        /// <param name="markedDataToTime">The marked data to time.</param>
        /// <param name="tagTimeFromTime">The tag time from time.</param>
        /// <param name="tagTimeToTime">The tag time to time.</param>
        /// <param name="retentionExpireFrom">The retention expire from.</param>
        /// <param name="retentionExpireTo">The retention expire to.</param>
        /// <param name="pageIndex">The page index. The boundary is <see cref="int.MaxValue"/>.</param>
        /// <param name="pageSize">The page size. The boundary is <see cref="int.MaxValue"/>.</param>
        /// <param name="sortOrder">The sort order.</param>
        /// <param name="sortAscending">if set to <c>true</c> sorts marked data in ascending order.</param>
        /// <returns>Returns a <see cref="ScsMarkedData"/> array.</returns>
        public static ScsMarkedData[] MarkedDataSearch(IGeminiRequestContext requestContext, Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference,
                                                    bool searchUser, string headerFilter, string descriptionFilter, string[] users,
                                                    DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime,
                                                    DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo,
                                                    int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            try
            {
                // A null device list is passed on as null here, unlike create and update, where it
                // throws. The sort order is sent as the enum member name.
                var deviceIdsString = deviceIds?.Select(id => id.ToString()).ToArray();
                var scsMarkedDataArray = MarkedData.QueryMarkedDataSearch(requestContext, deviceIdsString, searchText, searchHeader, searchDescription, searchReference, searchUser,
                                                                             users, headerFilter, descriptionFilter, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime,
                                                                             tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize,
                                                                             sortOrder.ToString(), sortAscending);

                var markedDatalist = new List<ScsMarkedData>();
                foreach (var vmoMarkedData in scsMarkedDataArray)
                {
                    var scsMarkedData = ConvertVmo2ScsMarkedData(vmoMarkedData);
                    markedDatalist.Add(scsMarkedData);
                }
                return markedDatalist.ToArray();
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// Checks if the specified recording server contain marked data.
        /// </summary>
        /// <param name="requestContext">The context of the caller. Provides header information that is used for trace and authorization.</param>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <returns>Returns true if recording server contain marked data.</returns>
        public static bool RecordingServerContainMarkedData(IGeminiRequestContext requestContext, string recordingServerId)
        {
            try
            {
                return MarkedData.RecordingServerContainMarkedData(requestContext, recordingServerId);
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
        }

        /// <summary>
        /// The Id and every device id must be strings that Guid can parse; otherwise
        /// FormatException is thrown and the callers route it through their exception handler.
        /// </summary>
        private static ScsMarkedData ConvertVmo2ScsMarkedData(MarkedDataDataContract markedData)
        {
            // UseRetention is derived from the type, so it is true for every bookmark.
            // RetentionOption = { ... } has no new: it sets properties on the instance
            // ScsMarkedData already holds, so that property must be non-null after construction.
            // The stored retention type is cast to the enum without a range check.
            return new ScsMarkedData
            {
                Id = new Guid(markedData.Id),
                DeviceIds = markedData.DeviceIds.Select(d => new Guid(d)).ToArray(),
                Created = markedData.Created,
                LastModified = markedData.LastModified,
                User = markedData.UserName,
                Reference = markedData.Reference,
                Header = markedData.Header,
                Description = markedData.Description,
                StartTime = markedData.StartTime,
                TagTime = markedData.TagTime,
                EndTime = markedData.EndTime,
                UseRetention = markedData.MarkedDataType == (int)VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes.Bookmark,
                RetentionOption =
                {
                    RetentionOptionType = (RetentionOptionType)markedData.RetentionType,
                    RetentionUnits = markedData.RetentionUnits
                },
                RetentionExpire = markedData.RetentionExpire,
                RetentionSize = markedData.RetentionSize
            };
        }
    }
}
