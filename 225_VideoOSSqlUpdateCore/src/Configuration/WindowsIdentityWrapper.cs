/*
 * Reports whether the current Windows identity is in the built-in Administrators role, behind an
 * interface callers can substitute.
 */
using System.Security.Principal;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    public class WindowsIdentityWrapper : IWindowsIdentityWrapper
    {
        public bool IsRunningAsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
