/*
 * Service actions a package step can request: stop, start or restart.
 */
namespace VideoOS.SoftwareManager.Core.Package
{
    public enum InstallerActionType
    {
        StopService,
        StartService,
        RestartService
    }
}
