using System;
using System.Globalization;

using Microsoft.Win32;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// 
    /// <para>Class for accessing registry variables</para>
    /// </summary>
    public static class CheckDevelopmentRegistry
    {
        /// <summary>
        /// All flags are machine-wide, read from HKLM on every access with no caching.
        /// </summary>
        static string regKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Calbevia\Development";
        /// <summary>
        /// This method returns information if the template 
        /// can be reused and doesn't to be rebuild.
        /// </summary>
        /// <remarks>
        /// This method will return true only if the registry key is present
        /// and registry value "NotUsedTemplate" is set to 1
        /// </remarks>
        public static bool NotUsedTemplate
        {
            // A missing key makes GetValue return null and a missing value returns 0, so both give
            // false; any non-zero number gives true.
            get { return Convert.ToBoolean(Registry.GetValue(regKey, "NotUsedTemplate", 0) ?? 0, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Should in a plugin simulate a higher VMS server version than the running VMS server.
        /// </summary>
        public static bool FakeHigherServerVersion
        {
            get { return Convert.ToBoolean(Registry.GetValue(regKey, "FakeHigherServerVersion", 0) ?? 0, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Should the plugin force using IDP as the only way to authenticate against the VMS server.
        /// </summary>
        public static bool IsExternalIdpSupported
        {
            get
            {
                // This flag lives under a separate key from the other development flags.
                const string idpRegKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Calbevia\\IDP";
                return Convert.ToBoolean(Registry.GetValue(idpRegKey, "IsExternalIDPSupported", 0) ?? 0, CultureInfo.InvariantCulture);
            }
        }
    }
}
