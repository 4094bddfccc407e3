using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// State of a configuration task.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public enum StateEnum
    {
        /// <summary>The task succeeded.</summary>
        Success,
        /// <summary>The task failed.</summary>
        Error,
        /// <summary>The task is in progress.</summary>
        InProgress,
        /// <summary>The task is idle.</summary>
        Idle,
        /// <summary>The task is completed.</summary>
        Completed,
    }
}
