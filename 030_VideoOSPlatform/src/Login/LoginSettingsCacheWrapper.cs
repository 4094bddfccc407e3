namespace VideoOS.Platform.Login
{
    /// <summary>
    /// The production <see cref="ILoginSettingsCacheWrapper"/>: it reads the process-wide
    /// <see cref="LoginSettingsCache"/>. Tests hand in their own wrapper instead.
    /// </summary>
    internal class LoginSettingsCacheWrapper : ILoginSettingsCacheWrapper
    {
        public LoginSettings GetLoginSettings(ServerId serverId)
        {
            return LoginSettingsCache.GetLoginSettings(serverId);
        }
    }
}
