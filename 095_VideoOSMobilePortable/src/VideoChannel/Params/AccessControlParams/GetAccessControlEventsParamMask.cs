using System.Linq;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams
{
    /// <summary>
    /// Bitmask of GetAccessControlEvents request params. if bit is set to 1 then param with correct order from least significant has value otherwise param is null.
    /// You can use combination of partly shifted bits. For example you can request page size without start and end timestamp by mask = 1. 
    /// You can request start and end timestamps without page by mask = 12. You can also request whole range of params as mask = 15. Mask = 0 only request all events from the system without limits.
    /// </summary>
    public enum GetAccessControlEventsParamMask
    {
        /// <summary>
        /// Nothing selected.
        /// </summary>
        Nothing = 0,

        /// <summary>
        /// Request response contains PageSize parametr. Based on PageSize the server receives certain number of events and removes the rest of them from the response, if there are any the response will also contain Page parameter.
        /// </summary>
        [Description("PageSize")]
        PageSize = 1,

        /// <summary>
        /// Page parametr will be taken from request response only if PagSize parameter is sent. Page number must not be negative.
        /// </summary>
        [Description("Page")]
        Page = 2,

        /// <summary>
        /// Request response contains StartTimestamp parameter. All events with a timestamp lower than StartTimestamp will be removed.
        /// </summary>
        [Description("StartTimestamp")]
        StartTimestamp = 4,

        /// <summary>
        /// Request response contains EndTimestamp parameter. All events with a timestamp higher than EndTimestamp will be removed.
        /// </summary>
        [Description("EndTimestamp")]
        EndTimestamp = 8,

        /// <summary>
        /// Request response contains IncludeEventsCount parameter. This parameter causes that the response will always contain whole number of events recorded in the given time period also if the PageSize parameter is sent, see remark.
        /// Note: Setting the PagSize parameter without the IncludeEventsCount parameter cause that the EventsCount in response will be equal to PageSize. If the IncludeEventsCount parameter is also sent the EventsCount will equal to the number of events recorded in stream from starting to ending timestamp. If timestamps are not sent, the EventsCount will be equal to the number of events recorded in the stream.
        /// </summary>
        [Description("IncludeEventsCount")]
        IncludeEventsCount = 16,

        /// <summary>
        /// Request response contains AccessControlEventId parameter. All events, except the event with this ID, will be removed from response.
        /// </summary>
        [Description("AccessControlEventId")]
        AccessControlEventId = 32,

        /// <summary>
        /// Request response contains AccessControlRuleId parameter. All events with AccessControlRuleId other than this parameter value will be removed. 
        /// </summary>
        [Description("AccessControlRuleId")]
        AccessControlRuleId = 64,

        /// <summary>
        /// Request response contains ExcludedAccessControlSystemIds parameter. All events with AccessControlSystemId specified in ExcludedAccessControlSystemIds will be removed from the response.
        /// </summary>
        [Description("ExcludedAccessControlSystemIds")]
        ExcludedAccessControlSystemIds = 128,

        /// <summary>
        /// Request response contains ExcludedAccessControlDoorIds parameter. All events with AccessControlDoorId specified in ExcludedAccessControlDoorIds will be removed from the response.
        /// </summary>
        [Description("ExcludedAccessControlDoorIds")]
        ExcludedAccessControlDoorIds = 256,

        /// <summary>
        /// Request response contains ExcludedAccessControlEventCategoryIds parameter. All events with AccessControlEventCategoryId specified in ExcludedAccessControlEventCategoryIds will be removed from the response.
        /// </summary>
        [Description("ExcludedAccessControlEventCategoryIds")]
        ExcludedAccessControlEventCategoryIds = 512,

        /// <summary>
        /// No params in response.
        /// </summary>
        None = 0,

        /// <summary>
        /// Params with AccessControlEventId selected (request for one access control event). No other params are in response.
        /// </summary>
        ByEventId = AccessControlEventId,

        /// <summary>
        /// Params with PageSize, Page and EndTimestamp selected. No other params are in response.
        /// </summary>
        ByTimestamp = PageSize + Page + EndTimestamp,

        /// <summary>
        /// All params selected.
        /// </summary>
        All = (PageSize | Page | StartTimestamp | EndTimestamp | IncludeEventsCount | AccessControlEventId | AccessControlRuleId | ExcludedAccessControlSystemIds | ExcludedAccessControlDoorIds | ExcludedAccessControlEventCategoryIds)
    }
}
