/*
 * Puts the administrator check behind an interface so it can be substituted.
 */
namespace VideoOS.SqlUpdate.Core.Configuration
{
    public interface IWindowsIdentityWrapper
    {
        bool IsRunningAsAdministrator();
    }
}
