/*
 * Builds the folder path of the .NET Framework v4.0.30319 install under the Windows directory,
 * giving the Framework64 folder on a 64-bit operating system and the Framework folder otherwise.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.ServiceProcess;
using Microsoft.Win32;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Server.Admin.Properties;


namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Helper for locating the .NET Framework installation.
    /// </summary>
    public sealed class DotNetFrameworkHelper
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since its only member
        /// is static.
        /// </summary>
        private DotNetFrameworkHelper()
        {

        }

        /// <summary>
        /// Framework 4.0 installation path in the user machine
        /// </summary>
        public static string GetFramework40Path
        {
            get
            {

                string windir = System.Environment.GetEnvironmentVariable("windir");
                const string framework = @"Microsoft.NET\Framework\v4.0.30319\";
                const string framework64 = @"Microsoft.NET\Framework64\v4.0.30319\";

                string path64 = System.IO.Path.Combine(windir, framework64);
                string path32 = System.IO.Path.Combine(windir, framework);

                // On a 64-bit OS the 32-bit path is replaced, so with windir "C:\Windows" the
                // result is "C:\Windows\Microsoft.NET\Framework64\v4.0.30319\", ending in a
                // separator.
                if (Environment.Is64BitOperatingSystem)
                {
                    path32 = path64;
                }

                return path32;
            }
        }
    }
}
