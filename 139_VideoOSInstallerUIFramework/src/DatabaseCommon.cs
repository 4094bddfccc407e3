/*
 * Detects whether a default SQL Server instance is registered on the local machine by reading the
 * SQL Server instance-name registry key, first in the native view and then under Wow6432Node.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Utilities.Database;

namespace VideoOS.Installer.UI.Framework
{
    public static class DatabaseCommon
    {
        const string SQLServerInstanceSubKey = @"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL";
        const string SQLServerInstanceSubKey64 = @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server\Instance Names\SQL";

        public static bool IsDefaultInstancePresent()
        {
            bool defaultInstanceAvailable = false;

            RegistryKey rKey = Registry.LocalMachine.OpenSubKey(SQLServerInstanceSubKey, true);
            // A missing key means no instance list exists in that view, and the default instance
            // appears there only as a value named MSSQLSERVER.
            if ((rKey != null) && (rKey.GetValue("MSSQLSERVER") != null))
            {
                defaultInstanceAvailable = true;
            }

            // The Wow6432Node view is read only when the native key did not show the default
            // instance.
            if (!defaultInstanceAvailable)
            {
                using (RegistryKey rKey64 = Registry.LocalMachine.OpenSubKey(SQLServerInstanceSubKey64, true))
                {
                    if ((rKey64 != null) && (rKey64.GetValue("MSSQLSERVER") != null))
                    {
                        defaultInstanceAvailable = true;
                    }
                }
            }

            return defaultInstanceAvailable;
        }
    }
}
