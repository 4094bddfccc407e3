/*
 * Public management server permission values numbered 0 to 7 without gaps, with no count member,
 * unlike the internal device enums.
 */
namespace VideoOS.Management.VmoClient
{
    public enum ManagementServerPermissionSetValue
    {
        Connect = 0,
        Read = 1,
        Edit = 2,
        AdministrateSecurity = 3,
        StatusApi = 4,
        AdministrateFederatedSiteHierarchy =5,
        BackupConfiguration = 6,
        AuthorizeUser = 7
    }
}
