/*
 * Disposable contract for server information and system settings. Settings are read by SettingList
 * value or by string name, but written only by name, with a bool result. GetServerInformation also
 * returns privateViewGroupCreated as an out flag.
 */
using System;

using VideoOS.Vms.Utilities.SystemSettings;

namespace VideoOS.Management.Server
{
    interface IManagementServerComponent : IDisposable
    {
        ServerInformation GetServerInformation(string userSid, out bool privateViewGroupCreated);

        string GetSystemSetting(SettingList setting);

        string GetSystemSetting(string setting);

        bool SetSystemSetting(string setting, string value);
    }
}
