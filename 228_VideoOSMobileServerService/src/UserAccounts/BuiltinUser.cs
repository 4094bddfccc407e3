/*
 * Built-in account choices; None is 0, the enum's default value.
 */
namespace VideoOS.Mobile.Server.Service.UserAccounts
{
    public enum BuiltinUser
    {
        None,
        LocalService,
        NetworkService
    }
}
