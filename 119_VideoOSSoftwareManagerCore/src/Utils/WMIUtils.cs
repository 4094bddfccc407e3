using System;
using System.Management;
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// Helpers for the WMI tasks.
    /// </summary>
    public static class WMIUtils
    {
        private const uint HKEY_LOCAL_MACHINE = 0x80000002;

        /// <summary>
        /// Connection options for the host's WMI service. The host's account is given unless the
        /// task runs as the current user or on this machine itself, where WMI takes no user
        /// credentials.
        /// </summary>
        public static ConnectionOptions GetConnectionOptions(HostInfo hostInfo)
        {
            var options = new ConnectionOptions();
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.Authentication = AuthenticationLevel.PacketPrivacy;
            options.EnablePrivileges = true;
            if (!hostInfo.CurrentUser && !NetUtils.IsLocalIPAddress(hostInfo.HostName))
            {
                options.Username = hostInfo.AccountName;
                options.Password = hostInfo.Password;
            }
            return options;
        }

        /// <summary>
        /// The host's root\cimv2 namespace.
        /// </summary>
        public static ManagementScope GetScope(HostInfo hostInfo)
        {
            return new ManagementScope(@"\\" + hostInfo.HostName + @"\root\cimv2", GetConnectionOptions(hostInfo));
        }

        /// <summary>
        /// The host's registry provider (StdRegProv).
        /// </summary>
        public static ManagementClass GetRegistry(HostInfo hostInfo)
        {
            var scope = new ManagementScope(@"\\" + hostInfo.HostName + @"\root\default", GetConnectionOptions(hostInfo));
            return new ManagementClass(scope, new ManagementPath("StdRegProv"), null);
        }

        /// <summary>
        /// Lists the subkeys of an HKEY_LOCAL_MACHINE key; returns the provider's error code, 0 on
        /// success.
        /// </summary>
        public static uint EnumLocalMachineKey(ManagementClass registry, string key, out string[] subKeys)
        {
            var inParams = registry.GetMethodParameters("EnumKey");
            inParams["hDefKey"] = HKEY_LOCAL_MACHINE;
            inParams["sSubKeyName"] = key;
            var outParams = registry.InvokeMethod("EnumKey", inParams, null);
            subKeys = (string[])outParams["sNames"] ?? new string[0];
            return (uint)outParams["ReturnValue"];
        }

        /// <summary>
        /// Reads a string value of an HKEY_LOCAL_MACHINE key; null when it is missing.
        /// </summary>
        public static string GetLocalMachineString(ManagementClass registry, string key, string valueName)
        {
            var inParams = registry.GetMethodParameters("GetStringValue");
            inParams["hDefKey"] = HKEY_LOCAL_MACHINE;
            inParams["sSubKeyName"] = key;
            inParams["sValueName"] = valueName;
            var outParams = registry.InvokeMethod("GetStringValue", inParams, null);
            return (uint)outParams["ReturnValue"] == 0 ? (string)outParams["sValue"] : null;
        }

        /// <summary>
        /// Reads a DWORD value of an HKEY_LOCAL_MACHINE key; null when it is missing.
        /// </summary>
        public static uint? GetLocalMachineDWORD(ManagementClass registry, string key, string valueName)
        {
            var inParams = registry.GetMethodParameters("GetDWORDValue");
            inParams["hDefKey"] = HKEY_LOCAL_MACHINE;
            inParams["sSubKeyName"] = key;
            inParams["sValueName"] = valueName;
            var outParams = registry.InvokeMethod("GetDWORDValue", inParams, null);
            return (uint)outParams["ReturnValue"] == 0 ? (uint?)(uint)outParams["uValue"] : null;
        }

        /// <summary>
        /// Converts a CIM_DATETIME string, such as "20240131120000.000000+060", to local time.
        /// </summary>
        public static DateTime ParseCIMDateTime(string cimDateTime)
        {
            return ManagementDateTimeConverter.ToDateTime(cimDateTime);
        }
    }
}
