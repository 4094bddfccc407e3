/*
 * Collects the string keys used by the REST API: request parameter names, filter names, names of
 * JSON fields and error parts, the JSON media type, and the keys for time ranges, retention,
 * sorting, security objects and paging. Every member is a const string, so each use is inlined at
 * compile time. Most values are camelCase; CallerID and the media type are not.
 */
namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// A set of reserved keywords/variable names that are used for the REST API, such as disabled, id, value, array, etc
    /// </summary>
    internal static class RestApiConstants
    {
        #region DRARIVEL parameter names
        /// <summary>
        /// Singular and plural forms are separate keys, so deviceId and deviceIds, or devicePath
        /// and devicePaths, name distinct parameters.
        /// </summary>
        public const string DeviceId = "deviceId";
        public const string DeviceIds = "deviceIds";
        public const string DevicePath = "devicePath";
        public const string DevicePaths = "devicePaths";
        /// <summary>
        /// timeBegin and timeEnd are spelled differently from startTime and endTime further down;
        /// each spelling is its own key, and the two cannot stand in for each other.
        /// </summary>
        public const string TimeBegin = "timeBegin";
        public const string TimeTriggered = "timeTriggered";
        public const string TimeEnd = "timeEnd";
        public const string Reference = "reference";
        public const string Header = "header";
        public const string Description = "description";
        public const string Result = "result";
        public const string Time = "time";
        public const string TimeLimit = "timeLimit";
        public const string User = "user";
        public const string Users = "users";
        public const string SearchText = "searchText";
        public const string SearchTime = "searchTime";
        public const string SearchFromBookmark = "searchFromBookmark";
        public const string NewReference = "newReference";
        public const string FromBookmarkId = "fromBookmarkId";
        #endregion DRARIVEL parameter names

        #region Filtering names
        /// <summary>
        /// The value is "params", not "parameters", despite the constant's name.
        /// </summary>
        public const string Parameters = "params";
        /// <summary>
        /// countLimit is separate from the plain "count" key under Variable names.
        /// </summary>
        public const string CountLimit = "countLimit";
        public const string DisplayName = "displayName";
        public const string HeaderContains = "headerContains";
        public const string DescriptionContains = "descriptionContains";
        public const string SearchReference = "searchReference";
        public const string SearchUser = "searchUser";
        public const string SearchHeader = "searchHeader";
        public const string SearchDescription = "searchDescription";
        #endregion Filtering names

        #region Variable names
        /// <summary>
        /// The value is the short form "id"; keys in this region are single lowercase or camelCase
        /// words.
        /// </summary>
        public const string Id = "id";
        public const string Type = "type";
        public const string AllowAllItems = "allowAllItems";
        public const string CanSet = "canSet";
        public const string TranslationId = "translationId";
        public const string Array = "array";
        public const string Count = "count";
        public const string Tasks = "tasks";
        public const string ResourceTypes = "resourceTypes";
        public const string Definitions = "definitions";
        public const string Data = "data";
        public const string Text = "text";
        public const string Resources = "resources";
        public const string Relations = "relations";
        public const string Enabled = "enabled";
        public const string RecordingServerPath = "recordingServerPath";
        public const string Link = "link";
        public const string Options = "options";
        public const string Value = "value";
        public const string ToolTipTranslationId = "toolTipTranslationId";
        public const string ValueType = "valueType";
        public const string Live = "live";
        public const string Hidden = "hidden";
        /// <summary>
        /// Self and Link are separate keys, "self" and "link".
        /// </summary>
        public const string Self = "self";
        #endregion Variable names

        #region Error names
        /// <summary>
        /// The error keys "error", "details" and "property" are separate from the data keys above.
        /// </summary>
        public const string Error = "error";
        public const string Details = "details";
        public const string Property = "property";
        #endregion Error names

        #region HTTP names
        /// <summary>
        /// The registered media type for JSON bodies.
        /// </summary>
        public const string JsonApplication = "application/json";
        #endregion HTTP names

        /// <summary>
        /// The only value in the class written as "CallerID", with uppercase letters in place of
        /// the camelCase used elsewhere.
        /// </summary>
        public const string CallerID = "CallerID";

        /// <summary>
        /// Time range keys come in pairs per field, such as createdFromTime with createdToTime, or
        /// tagFromTime with tagToTime.
        /// </summary>
        public const string StartTime = "startTime";
        public const string TagTime = "tagTime";
        public const string EndTime = "endTime";
        /// <summary>
        /// Four keys share the retention prefix: option, type, units and expire.
        /// </summary>
        public const string RetentionOption = "retentionOption";
        public const string RetentionType = "retentionType";
        public const string RetentionUnits = "retentionUnits";
        public const string RetentionExpire = "retentionExpire";
        public const string CreatedFromTime = "createdFromTime";
        public const string CreatedToTime = "createdToTime";
        public const string FromTime = "fromTime";
        public const string ToTime = "toTime";
        public const string TagFromTime = "tagFromTime";
        public const string TagToTime = "tagToTime";

        public const string ExpireFromTime = "expireFromTime";
        public const string ExpireToTime = "expireToTime";
        /// <summary>
        /// sortOrder and sortAscending are two separate keys.
        /// </summary>
        public const string SortOrder = "sortOrder";
        public const string SortAscending = "sortAscending";

        public const string ObjectIds = "objectIds";
        public const string RoleId = "roleId";
        public const string UserSid = "userSid";

        /// <summary>
        /// "size" and "page" differ in name from PageStart and PageSize on
        /// IRestApiRequestParameters, so any mapping between them lies outside this class.
        /// </summary>
        public const string Size = "size";
        public const string Page = "page";
    }
}
