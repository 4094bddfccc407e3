/*
 * Lists the three states a permission can take; implicit values run 0 (Allow) to 2 (Revoke).
 */
namespace VideoOS.Management.Client
{
    public enum PermissionState
    {
        Allow,
        Deny,
        Revoke
    }
}
