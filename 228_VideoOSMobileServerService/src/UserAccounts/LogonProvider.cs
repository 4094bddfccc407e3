/*
 * Logon provider choices; Default, valued 0, is the only member.
 */
namespace VideoOS.Mobile.Server.Service.UserAccounts
{
    public enum LogonProvider
    {
        Default = 0
    }
}
