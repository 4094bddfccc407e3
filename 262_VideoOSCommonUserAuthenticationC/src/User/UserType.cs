/*
 * Identity kinds; InvalidIdentity is 0, so a default-initialised value reads as invalid.
 */
namespace VideoOS.Common.UserAuthenticationCache.User
{
    public enum UserType
    {
        InvalidIdentity = 0,
        UnknownIdentityType = 1,
        WindowsUser = 2,
        WindowsGroup = 3,
        Role = 4,
        BasicUser = 5,
        AccessControlUser = 6
    }
}
