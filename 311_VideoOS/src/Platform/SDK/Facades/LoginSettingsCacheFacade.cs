/*
 * Wraps the static LoginSettingsCache in an interface so callers can depend on
 * ILoginSettingsCacheFacade and substitute it. Each method forwards one call unchanged; Remove
 * maps to RemoveLoginSettings.
 */
using System;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.SDK.Facades
{
    /// <summary>
    /// The global login settings cache (LoginSettingsCache) behind an interface.
    /// </summary>
    internal interface ILoginSettingsCacheFacade
    {
        void Clear();
        LoginSettings GetLoginSettings(Guid serverId);
        void Remove(LoginSettings loginSettings);
    }

    internal class LoginSettingsCacheFacade : ILoginSettingsCacheFacade
    {
        public void Clear()
        {
            LoginSettingsCache.Clear();
        }

        public LoginSettings GetLoginSettings(Guid serverId)
        {
            // Whatever the cache returns for the id is passed back as is.
            return LoginSettingsCache.GetLoginSettings(serverId);
        }

        public void Remove(LoginSettings loginSettings)
        {
            LoginSettingsCache.RemoveLoginSettings(loginSettings);
        }
    }
}
