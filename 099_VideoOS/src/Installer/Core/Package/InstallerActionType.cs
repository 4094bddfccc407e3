using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Package
{
    /// <summary>
    /// These enums specifies the different actions possible within a task.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum InstallerActionType
    {
        /// <summary>
        /// Stops a service.
        /// </summary>
        StopService = 0,

        /// <summary>
        /// Starts a service.
        /// </summary>
        StartService = 1,

        /// <summary>
        /// Restarts a service.
        /// </summary>
        RestartService = 2,
    }
}
