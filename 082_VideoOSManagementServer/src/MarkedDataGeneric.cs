using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Management.Common;
using System.Data.SqlClient;
using VideoOS.Utilities.Database;
using System.Runtime.Serialization;
using VideoOS.Common.Integration;
using VideoOS.Management.Server.Properties;
using static VideoOS.Management.Common.MarkedDataDefinitions;

namespace VideoOS.Management.Server
{
    #region Exceptions

    /// <summary>
    /// An exception that indicates that the data references by Marked data could not be found on a database
    /// </summary>
    [Serializable]
    public class MarkedDataNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// A property value which is used to provide the data of the ErrorCode property of this exception.
        /// </summary>
        public const int SqlErrorCode = 60163;

        /// <summary>
        /// Gets the default error code of this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the MarkedDataNotFoundException class.
        /// </summary>
        public MarkedDataNotFoundException() : this(VmoResources.VMO60163)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MarkedDataNotFoundException class.
        /// </summary>
        public MarkedDataNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MarkedDataNotFoundException class.
        /// </summary>
        public MarkedDataNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MarkedDataNotFoundException class using information in
        /// the serialized object data.
        /// </summary>
        protected MarkedDataNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }        
    }

    /// <summary>
    /// An exception indicating that retrieving media from one or more devices failed
    /// </summary>
    [Serializable]
    public sealed class MarkedDataDevicesFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the MarkedDataDevicesFailedException class.
        /// </summary>
        public MarkedDataDevicesFailedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the MarkedDataDevicesFailedException class.
        /// </summary>
        public MarkedDataDevicesFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MarkedDataDevicesFailedException class.
        /// </summary>
        public MarkedDataDevicesFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        private MarkedDataDevicesFailedException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        { }
    }

    #endregion

    #region comment
     /// <summary>
     /// holds a device id and a reference date
     /// </summary>
    internal sealed class MarkedDataReference
     {
        /// <summary>
         /// Gets or sets the reference.
         /// </summary>
         /// <value>The reference.</value>
         public string Reference
         {
             get;
             set;
         }

         /// <summary>
         /// Gets or sets the time.
         /// </summary>
         /// <value>The time.</value>
         public DateTime Time
         {
             get;
             set;
         }

         /// <summary>
         /// Gets or sets the devices.
         /// </summary>
         /// <value>The devices.</value>
         public string[] Devices
        {
             get;
             set;
        }
    }
    #endregion

    /// <summary>
    /// Handles the generic functions and conversions for marked data.
    /// </summary>
    [FunctionHandler("QueryRecordingServerMarkedData")]
    [FunctionHandler("QueryRecorderHasMediaForMovedDevicesWithEvidenceLocks")]
    internal class MarkedDataGeneric : IGenericFunction
    {
        /// <summary>
        /// Queries the marked data by id.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The id.</param>
        /// <returns>Marked data</returns>
        public static GenericObject2 QueryMarkedDataById(IGeminiRequestContext requestContext, string id)
        {
            return ConvertToMarkedDataGenericObject2(MarkedData.QueryMarkedDataItem(requestContext, id));
        }

        /// <summary>
        /// Performs a VMO function call.
        /// </summary>
        /// <param name="requestContext">The client request information. Used to identify the connection.</param>
        /// <param name="functionName">The VMO function name.</param>
        /// <param name="parameters">The VMO function parameters.</param>
        /// <param name="clientVersion"></param>
        /// <returns>The VMO function result.</returns>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case "QueryRecordingServerMarkedData":
                    // Each case name must match one of the FunctionHandler attributes on the
                    // class, or calls never reach this switch.
                    return QueryRecordingServerMarkedData(requestContext, parameters);

                case "QueryRecorderHasMediaForMovedDevicesWithEvidenceLocks":
                    return RecorderHasLockedDeviceDataDistributions(requestContext, parameters);
            }

            // Any name other than the two handled above, including null, ends here; null is shown
            // as "<Null>" in the error text.
            throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
        }

        /// <summary>
        /// Queries the selected recording servers markers on selected devices.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static GenericObject2[] QueryRecordingServerMarkedData(IGeminiRequestContext requestContext,
            GenericObject2[] parameters)
        {
            // wrappers expects the parameters to be in this order:
            // 0 string Id

            GenericObject2 parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");
            // The id is passed through unchecked; how a null or unknown id is handled is decided
            // by MarkedData.
            string id = GenericObjectHelper2.GetProperty<string>(parameter.Properties, "Id");

            return ConvertToMarkedDataGenericObject2s(MarkedData.QueryRecordingServerMarkedData(requestContext, id));
        }

        /// <summary>
        /// Queries the recorder has locked device data distributions.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static GenericObject2[] RecorderHasLockedDeviceDataDistributions(IGeminiRequestContext requestContext,
            GenericObject2[] parameters)
        {
            // wrappers expects the parameters to be in this order:
            // 0 string Id
            GenericObject2 parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");

            List<GenericObject2> markedData = new List<GenericObject2>();
            string id = GenericObjectHelper2.GetProperty<string>(parameter.Properties, "Id");

            // The result carries no data: an empty array means no locked media, and one object
            // holding the queried id means there is some.
            if (MarkedData.RecorderHasLockedDeviceDataDistributions(requestContext, id))
            {
                // The object has no type and no properties; callers only test for its presence.
                markedData.Add(new GenericObject2(id, null, new ObjectProperty2[0], null));
            }

            return markedData.ToArray();
        }

        /// <summary>
        /// Queries the bookmarks search.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="centerTime">The center time.</param>
        /// <param name="timeLimit">The time limit.</param>
        /// <param name="countLimit">The count limit.</param>
        /// <param name="deviceTypes">The device types.</param>
        /// <param name="optDeviceIds">The opt device ids.</param>
        /// <param name="optUsers">The opt users.</param>
        /// <param name="optSearchStr">The opt search string.</param>
        /// <returns></returns>
        public static GenericObject2[] QueryBookmarksSearch(IGeminiRequestContext requestContext,
            DateTime centerTime, DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds,
            string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            // Enum.Parse is case-sensitive here and throws on any name that is not a DeviceType
            // member, failing the whole search. A null deviceTypes array also throws.
            DeviceType[] deviceTypesEnums = deviceTypes.Select(f => (DeviceType)Enum.Parse(typeof(DeviceType), f)).ToArray();
            // The window is passed as an offset from centerTime, so a limit earlier than the
            // center gives a negative span. For example, center 12:00 and limit 10:00 give -2
            // hours.
            TimeSpan timeCount = timeLimit - centerTime;
            return ConvertToMarkedDataGenericObject2s(MarkedData.QueryBookmarksSearch(
                requestContext, centerTime, timeCount, countLimit,
                deviceTypesEnums, optDeviceIds, optUsers, optSearchStr, true, true, true, true, null, null, optFromBookmarkId));
        }

        /// <summary>
        /// Queries the bookmarks search.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="centerTime">The center time.</param>
        /// <param name="timeLimit">The time limit.</param>
        /// <param name="countLimit">The count limit.</param>
        /// <param name="deviceTypes">The device types.</param>
        /// <param name="optDeviceIds">The opt device ids.</param>
        /// <param name="optUsers">The opt users.</param>
        /// <param name="optSearchStr">The opt search string.</param>
        /// <returns></returns>
        public static GenericObject2[] QueryBookmarksSearch2(IGeminiRequestContext requestContext,
            DateTime centerTime, DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds,
            string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string optFromBookmarkId)
        {
            // Same parsing and failure rules as QueryBookmarksSearch above.
            DeviceType[] deviceTypesEnums = deviceTypes.Select(f => (DeviceType)Enum.Parse(typeof(DeviceType), f)).ToArray();
            TimeSpan timeCount = timeLimit - centerTime;
            return ConvertToMarkedDataGenericObject2s(MarkedData.QueryBookmarksSearch(
                requestContext, centerTime, timeCount, countLimit,
                deviceTypesEnums, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, optFromBookmarkId));
        }

        /// <summary>
        /// Queries the marked data search.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="searchText">The search text.</param>
        /// <param name="users">The users.</param>
        /// <param name="createdFromTime">The created from time.</param>
        /// <param name="createdToTime">The created to time.</param>
        /// <param name="markedDataFromTime">The marked data from time.</param>
        /// <param name="markedDataToTime">The marked data to time.</param>
        /// <param name="tagTimeFromTime">The tag time from time.</param>
        /// <param name="tagTimeToTime">The tag time to time.</param>
        /// <param name="retentionExpireFromTime">The retention expire from time.</param>
        /// <param name="retentionExpireToTime">The retention expire to time.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="sortOrder">The sort order.</param>
        /// <param name="sortAscending">if set to <c>true</c> [sort ascending].</param>
        /// <returns></returns>
        public static GenericObject2[] QueryMarkedDataSearch(GeminiRequestContext requestContext,
                    string[] deviceIds, string searchText, string[] users,
                    DateTime createdFromTime, DateTime createdToTime,
                    DateTime markedDataFromTime, DateTime markedDataToTime,
                    DateTime tagTimeFromTime, DateTime tagTimeToTime,
                    DateTime retentionExpireFromTime, DateTime retentionExpireToTime, int pageIndex, int pageSize, String sortOrder, bool sortAscending)
        {
            return ConvertToMarkedDataGenericObject2s(MarkedData.QueryMarkedDataSearch(
                requestContext, deviceIds, searchText, true, true, true, true, users, null, null,
                createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, 
                retentionExpireFromTime, retentionExpireToTime, pageIndex, pageSize, sortOrder, sortAscending));
        }

        /// <summary>
        /// Queries the marked data search2.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="searchText">The search text.</param>
        /// <param name="searchHeader">The searchHeader flag.</param>
        /// <param name="searchDescription">The searchDescription flag.</param>
        /// <param name="searchReference">The searchReference flag.</param>
        /// <param name="searchUser">The searchUser flag.</param>
        /// <param name="headerFilter">The headerFilter criteria.</param>
        /// <param name="descriptionFilter">The descriptionFflter criteria.</param>
        /// <param name="users">The users.</param>
        /// <param name="createdFromTime">The created from time.</param>
        /// <param name="createdToTime">The created to time.</param>
        /// <param name="markedDataFromTime">The marked data from time.</param>
        /// <param name="markedDataToTime">The marked data to time.</param>
        /// <param name="tagTimeFromTime">The tag time from time.</param>
        /// <param name="tagTimeToTime">The tag time to time.</param>
        /// <param name="retentionExpireFromTime">The retention expire from time.</param>
        /// <param name="retentionExpireToTime">The retention expire to time.</param>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="sortOrder">The sort order.</param>
        /// <param name="sortAscending">if set to <c>true</c> [sort ascending].</param>
        /// <returns></returns>
        public static GenericObject2[] QueryMarkedDataSearch2(GeminiRequestContext requestContext,
                    string[] deviceIds, string searchText,
                    bool searchHeader, bool searchDescription, bool searchReference, bool searchUser,
                    string headerFilter, string descriptionFilter,
                    string[] users,
                    DateTime createdFromTime, DateTime createdToTime,
                    DateTime markedDataFromTime, DateTime markedDataToTime,
                    DateTime tagTimeFromTime, DateTime tagTimeToTime,
                    DateTime retentionExpireFromTime, DateTime retentionExpireToTime, int pageIndex, int pageSize, String sortOrder, bool sortAscending)
        {
            return ConvertToMarkedDataGenericObject2s(MarkedData.QueryMarkedDataSearch(
                 requestContext, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, users, headerFilter, descriptionFilter,
                createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFromTime, retentionExpireToTime, pageIndex, pageSize, sortOrder, sortAscending));
        }

        /// <summary>
        /// Creates the marked data.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>Marked data object.</returns>
        public static GenericObject2 CreateMarkedData(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            // Properties missing from the input keep the contract's default values, so they reach
            // the create call as defaults and are not rejected.
            MarkedDataDataContract markedData = ConvertToMarkedData(properties);
            markedData = MarkedData.CreateMarkedData(requestContext, 
                markedData.Id,
                markedData.DeviceIds,
                markedData.Reference,
                markedData.Header,
                markedData.Description,
                markedData.MarkedDataType,
                markedData.StartTime,
                markedData.TagTime,
                markedData.EndTime,
                markedData.UseRetention,
                markedData.RetentionType,
                markedData.RetentionUnits,
                markedData.RetentionExpire);
            return ConvertToMarkedDataGenericObject2(markedData);
        }

        /// <summary>
        /// Updates the marked data.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>Marked data object.</returns>
        public static GenericObject2 UpdateMarkedData(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            MarkedDataDataContract markedData = ConvertToMarkedData(properties);
            // The argument order differs from CreateMarkedData, with the type before the device
            // ids. Keep each call matched to its own signature.
            markedData = MarkedData.UpdateMarkedData(requestContext, 
                markedData.Id,
                markedData.MarkedDataType,
                markedData.DeviceIds,
                markedData.Reference,
                markedData.Header,
                markedData.Description,
                markedData.StartTime,                
                markedData.TagTime,
                markedData.EndTime,
                markedData.UseRetention,
                markedData.RetentionType,
                markedData.RetentionUnits,
                markedData.RetentionExpire);
            return ConvertToMarkedDataGenericObject2(markedData);
        }

        /// <summary>
        /// Deletes the marked data.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="markedDataId">The marked data id.</param>
        public static void DeleteMarkedData(IGeminiRequestContext requestContext, string markedDataId, MarkedDataTypes markedDataType)
        {
            MarkedData.DeleteMarkedData(requestContext, markedDataId, markedDataType);
        }

        /// <summary>
        /// Deletes the bookmarks by device id before time.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="mediaStatus">The media status.</param>
        public static void DeleteBookmarksByDeviceIdBeforeTime(IGeminiRequestContext requestContext, MediaStatusEntry mediaStatus)
        {
            MarkedData.DeleteBookmarksByDeviceIdBeforeTime(requestContext, mediaStatus);
        }

        /// <summary>
        /// Queries the marked data reference.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="realTime">if set to <c>true</c> [real time].</param>
        /// <param name="markedDataTypes">The marked data types.</param>
        /// <returns>Marked data reference.</returns>
        public static MarkedDataReference2 QueryMarkedDataReference(IGeminiRequestContext requestContext, string[] deviceIds, bool realTime, MarkedDataTypes markedDataTypes)
        {
            MarkedDataReference markedReference = MarkedData.QueryMarkedDataReference(requestContext, deviceIds, realTime, markedDataTypes);
            // Devices echoes the requested ids, not devices read from the result. Reference and
            // Time come from the query, which must not return null or this line throws.
            return new MarkedDataReference2()
            {
                Reference = markedReference.Reference,
                Time = markedReference.Time,
                Devices = deviceIds
            };
        }

        private static GenericObject2[] ConvertToMarkedDataGenericObject2s(MarkedDataDataContract[] markedData)
        {
            List<GenericObject2> markedDataList = new List<GenericObject2>();
            // A null array throws here. Null items in it become null entries in the result.
            foreach (MarkedDataDataContract item in markedData)
            {
                markedDataList.Add(ConvertToMarkedDataGenericObject2(item));
            }
            return markedDataList.ToArray();
        }

        private static GenericObject2 ConvertToMarkedDataGenericObject2(MarkedDataDataContract markedData)
        {
            if (markedData == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();

            properties.Add(new ObjectProperty2("Id", markedData.Id));
            // DeviceIds travel as one comma-joined string, and ConvertToMarkedData splits them
            // back on commas. An id that contains a comma would not survive the round trip.
            properties.Add(new ObjectProperty2("DeviceIds", String.Join(",", markedData.DeviceIds)));
            properties.Add(new ObjectProperty2("Description", markedData.Description));
            properties.Add(new ObjectProperty2("Reference", markedData.Reference));
            properties.Add(new ObjectProperty2("UserName", markedData.UserName));
            properties.Add(new ObjectProperty2("Header", markedData.Header));
            properties.Add(new ObjectProperty2("MarkedDataType", markedData.MarkedDataType));
            properties.Add(new ObjectProperty2("StartTime", markedData.StartTime));
            properties.Add(new ObjectProperty2("TagTime", markedData.TagTime));
            properties.Add(new ObjectProperty2("EndTime", markedData.EndTime));
            // UseRetention is not copied from the contract; it is derived as true only when
            // MarkedDataType is 2.
            properties.Add(new ObjectProperty2("UseRetention", markedData.MarkedDataType == 2));
            properties.Add(new ObjectProperty2("RetentionType", markedData.RetentionType));
            properties.Add(new ObjectProperty2("RetentionUnits", markedData.RetentionUnits));
            properties.Add(new ObjectProperty2("RetentionExpire", markedData.RetentionExpire));
            // RetentionSize is sent as a double, but ConvertToMarkedData reads it back as a long.
            properties.Add(new ObjectProperty2("RetentionSize", (double)markedData.RetentionSize));

            // Each sticker size becomes a nested property whose name is the device Guid and whose
            // value is the size as an invariant-culture string. For example, a size of 1048576 is
            // sent as "1048576" with no grouping separators.
            var stickerSizes = markedData.StickerSizes.Select(ss => new ObjectProperty2(ss.DeviceId.ToString(), ss.Size.ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray();

            properties.Add(new ObjectProperty2("StickerSizes", stickerSizes));

            return new GenericObject2(markedData.Id, "MarkedData", properties.ToArray(), null);
        }

        private static MarkedDataDataContract ConvertToMarkedData(ObjectProperty2[] properties)
        {
            MarkedDataDataContract markedData = new MarkedDataDataContract();
            // Each field is set only when its property is present, so a partial update leaves the
            // remaining fields at the contract defaults.
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                markedData.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "DeviceIds"))
            {
                // A trailing comma or an empty string gives empty entries, because Split keeps
                // them.
                markedData.DeviceIds = GenericObjectHelper2.GetProperty<string>(properties, "DeviceIds").Split(',');
            }
            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                markedData.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }
            if (GenericObjectHelper2.Contains(properties, "Reference"))
            {
                markedData.Reference = GenericObjectHelper2.GetProperty<string>(properties, "Reference");
            }
            if (GenericObjectHelper2.Contains(properties, "UserName"))
            {
                markedData.UserName = GenericObjectHelper2.GetProperty<string>(properties, "UserName");
            }
            if (GenericObjectHelper2.Contains(properties, "Header"))
            {
                markedData.Header = GenericObjectHelper2.GetProperty<string>(properties, "Header");
            }
            if (GenericObjectHelper2.Contains(properties, "MarkedDataType"))
            {
                markedData.MarkedDataType = GenericObjectHelper2.GetProperty<int>(properties, "MarkedDataType");
            }
            if (GenericObjectHelper2.Contains(properties, "StartTime"))
            {
                markedData.StartTime = GenericObjectHelper2.GetProperty<DateTime>(properties, "StartTime");
            }
            if (GenericObjectHelper2.Contains(properties, "TagTime"))
            {
                markedData.TagTime = GenericObjectHelper2.GetProperty<DateTime>(properties, "TagTime");
            }
            if (GenericObjectHelper2.Contains(properties, "EndTime"))
            {
                markedData.EndTime = GenericObjectHelper2.GetProperty<DateTime>(properties, "EndTime");
            }
            if (GenericObjectHelper2.Contains(properties, "UseRetention"))
            {
                markedData.UseRetention = GenericObjectHelper2.GetProperty<bool>(properties, "UseRetention");
            }
            if (GenericObjectHelper2.Contains(properties, "RetentionType"))
            {
                markedData.RetentionType = GenericObjectHelper2.GetProperty<int>(properties, "RetentionType");
            }
            if (GenericObjectHelper2.Contains(properties, "RetentionUnits"))
            {
                markedData.RetentionUnits = GenericObjectHelper2.GetProperty<int>(properties, "RetentionUnits");
            }
            if (GenericObjectHelper2.Contains(properties, "RetentionExpire"))
            {
                markedData.RetentionExpire = GenericObjectHelper2.GetProperty<DateTime>(properties, "RetentionExpire");
            }
            if (GenericObjectHelper2.Contains(properties, "RetentionSize"))
            {
                markedData.RetentionSize = GenericObjectHelper2.GetProperty<long>(properties, "RetentionSize");
            }

            if (GenericObjectHelper2.Contains(properties, "StickerSizes"))
            {
                var stickerSizes = GenericObjectHelper2.GetNestedProperties(properties, "StickerSizes");
                // This is the reverse of the format written in ConvertToMarkedDataGenericObject2: the name must parse as a
                // Guid and the value as an invariant-culture long, or it throws. The Select is
                // lazy, so those errors appear only when StickerSizes is enumerated.
                markedData.StickerSizes = stickerSizes.Select(op => new StickerSize2(new Guid(op.Name), long.Parse((string)op.Value, System.Globalization.CultureInfo.InvariantCulture)));
            }

            return markedData;
        }                           
    }
}
