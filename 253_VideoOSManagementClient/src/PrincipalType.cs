/*
 * Says whether a principal is a role or a Windows user or group; values 0 and 1.
 */
namespace VideoOS.Management.Client
{
    public enum PrincipalType
    {
        Role,
        WindowsUserOrGroup
    }
}
