/*
 * Fixed error texts for REST responses. Entries that contain {0} are composite format strings, in
 * which string.Format puts its first argument at the {0}.
 */
namespace VideoOS.Management.Server.RestApi
{
    internal static class ErrorMessageConstants
    {
        public const string InvalidId = "Invalid id";
        public const string InvalidFilterValue = "Invalid filter value";
        /// <summary>
        /// For example, string.Format with "name" gives "All fields need to be filled, missing:
        /// name".
        /// </summary>
        public const string AllFieldsNeedsToBeFilled = "All fields need to be filled, missing: {0}";
        public const string InvalidRecordingServerPath = "Parameter: recordingServerPath not formatted correctly";
        public const string TaskNotFound = "Task not found";
        public const string MethodFlowMissingNextMethod = "Method flow missing next MethodId";
        public const string EmptyId = "Empty id";
        /// <summary>
        /// The text ends in a space after {0}, so a formatted message keeps that trailing space.
        /// </summary>
        public const string BadRequestWithMessage = "Bad request: {0} ";
        /// <summary>
        /// For example, string.Format with "abc" gives "Key not found: abc".
        /// </summary>
        public const string KeyNotFoundWithKey = "Key not found: {0}";
        public const string InvalidGuidFormat = "Invalid GUID format";
        public const string UnknownResourceWithResourceName = "Unknown resource: {0}";
        public const string NoContent = "No content";
        public const string ElementGroupNotFound = "Element group not found";
        public const string MissingValueWithValue = "Missing value: {0}";
        public const string MissingParameters = "parameters missing";
    }
}
