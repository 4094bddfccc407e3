/*
 * Shared string constants for JSON keys in REST requests and responses, plus the JSON media type,
 * so code that builds or parses them spells each key once. Values are lower camel case while
 * member names are Pascal case, and a few differ more, such as Parameters holding "params".
 */
using System;

namespace VideoOS.Platform.Proxy.RestApi
{
    internal static class RestApiConstants
    {
        /// <summary>
        /// Singular and plural keys such as deviceId and deviceIds, or user and users, are separate
        /// field names, so swapping one for the other addresses a different field.
        /// </summary>
        public const string DeviceId = "deviceId";
        public const string DeviceIds = "deviceIds";
        public const string DevicePath = "devicePath";
        public const string DevicePaths = "devicePaths";
        public const string TimeBegin = "timeBegin";
        public const string TimeTriggered = "timeTrigged";
        public const string TimeEnd = "timeEnd";
        public const string Reference = "reference";
        public const string Header = "header";
        public const string Description = "description";
        public const string Result = "result";
        public const string Time = "time";
        public const string TimeLimit = "timeLimit";
        public const string User = "user";
        public const string Users = "users";
        public const string Search = "search";
        public const string NewReference = "newReference";
        public const string FromBookmarkId = "fromBookmarkId";
        /// <summary>
        /// Look for this member when matching the key params; its name is Parameters, not Params.
        /// </summary>
        public const string Parameters = "params";
        public const string CountLimit = "countLimit";
        public const string DisplayName = "displayName";
        public const string Id = "id";
        public const string Type = "type";
        public const string CanSet = "canSet";
        public const string TranslationId = "translationId";
        public const string Array = "array";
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

        /// <summary>
        /// The standard JSON media type string, unlike the entries above, which are field names
        /// inside the body.
        /// </summary>
        public const string JsonApplication = "application/json";
    }
}
