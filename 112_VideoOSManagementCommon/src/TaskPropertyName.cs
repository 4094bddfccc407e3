/*
 * Property keys of a task itself, in PascalCase, unlike the camelCase input keys of the
 * task-specific classes.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskConfiguration"/>.
    /// </summary>
    public static class TaskPropertyName
    {
        public const string Type = "Type";
        /// <summary>
        /// Target is not the same string as the lowercase target key that the task-specific classes
        /// use.
        /// </summary>
        public const string Target = "Target";
        public const string Information = "Information";
        public const string Status = "Status";
        public const string StatusDetails = "StatusDetails";
        public const string AsyncOperation = "AsyncOperation";
        public const string StartTime = "StartTime";
        public const string EndTime = "EndTime";
        public const string PercentCompleted = "PercentCompleted";
        public const string InputParameters = "InputParameters";
    }
}
