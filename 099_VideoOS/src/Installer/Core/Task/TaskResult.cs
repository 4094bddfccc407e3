using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Task
{
    /// <summary>
    /// This enum contains the different result of a task
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum TaskResult
    {
        /// <summary>
        /// Default value, should never happen.
        /// </summary>
        Unknown = 2,

        /// <summary>
        /// The task completed successfully.
        /// </summary>
        Success = 0,

        /// <summary>
        /// An unexpected error was encountered doing the task.
        /// </summary>
        Error = 4,

        /// <summary>
        /// The task was aborted because the there were warnings.
        /// </summary>
        Warning = 3,

        /// <summary>
        /// The task was aborted because the user for some reason have pressed cancel.
        /// </summary>
        TerminatedByUser = 1,
    }
}
