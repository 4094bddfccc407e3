/*
 * Registers or unregisters an assembly's installer components the way InstallUtil does, through
 * ManagedInstallerClass.InstallHelper, returning true on success and false after logging any
 * exception. The parameterless variants act on the assembly that holds this class, whose path is
 * read once when the type is initialised.
 */
using System;
using System.Configuration.Install;
using System.Reflection;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public static class SelfInstaller
    {
        private static readonly string ExePath = Assembly.GetExecutingAssembly().Location;

        public static bool InstallMe()
        {
            return Install(ExePath);
        }

        public static bool Install(string exePath)
        {
            var success = false;
            try
            {
                ManagedInstallerClass.InstallHelper(new[] { exePath });
                success = true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            return success;
        }

        public static bool UninstallMe()
        {
            return Uninstall(ExePath);
        }

        public static bool Uninstall(string exePath)
        {
            var success = false;
            try
            {
                // The /u switch makes InstallHelper uninstall; the error is logged under
                // SelfInstaller.UninstallMe even when Uninstall is called directly.
                ManagedInstallerClass.InstallHelper(new[] { "/u", exePath });
                success = true;
            }
            catch (Exception e)
            {
                Log.Error(nameof(SelfInstaller) + "." + nameof(UninstallMe), e.Message);
            }

            return success;
        }
    }
}
