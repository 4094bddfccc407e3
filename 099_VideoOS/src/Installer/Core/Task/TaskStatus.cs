using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Task
{
    /// <summary>
    /// These enums specifies the different states of a task.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum TaskStatus
    {
        /// <summary>
        /// The StatusManager is marked as started.
        /// </summary>
        Started = 0,

        /// <summary>
        /// The StatusManager have just been generated.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The StatusManager is marked as running.
        /// </summary>
        Running = 2,

        /// <summary>
        /// The StatusManager is marked as paused.
        /// </summary>
        Paused = 3,

        /// <summary>
        /// The StatusManager is marked as completed.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// The StatusManager is marked as terminating.
        /// </summary>
        Terminating = 5,
    }
}
