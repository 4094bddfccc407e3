/*
 * Internal contract that looks up the LoginSettings for a given ServerId.
 */
namespace VideoOS.Platform.Login
{
    internal interface ILoginSettingsCacheWrapper
    {
        LoginSettings GetLoginSettings(ServerId serverId);
    }
}
