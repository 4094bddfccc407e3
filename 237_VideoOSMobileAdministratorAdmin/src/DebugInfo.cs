using System;
using Microsoft.Win32;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Helpers;

namespace VideoOS.Mobile.Administrator.Admin
{
    /// <summary>
    /// Test different Registry values
    /// </summary>
    internal class DebugInfo
    {
        public static DebugInfo Instance = new DebugInfo();

        /// <summary>
        /// If registry value was set to output extra debug information
        /// </summary>
        public bool ExtendedDebugInfo { get; private set; }

        /// <summary>
        /// If registry value was set to output extra admin information
        /// </summary>
        public bool ExtendedAdmin { get; private set; }

        private DebugInfo()
        {
            ExtendedDebugInfo = false;
            ExtendedAdmin = false;

            ReadRegistry();
        }

        /// <summary>
        /// Reads the current user's settings once, at construction. Any failure, such as a missing
        /// key, leaves both flags false.
        /// </summary>
        private void ReadRegistry()
        {
            try
            {
                using (ModifyRegistry rWrite = Utilities.RegistryHelper.Instance.GetExplicitRegistryEntry(RegistryHive.CurrentUser, Utilities.RegistryHelper.Instance.SubKeyName))
                {
                    var regValue = rWrite.Read(@"ExtendedDebugInfo");
                    // Any value that is not null, empty or whitespace turns the flag on, including
                    // "0" or "false".
                    ExtendedDebugInfo = !string.IsNullOrWhiteSpace(regValue);
                    regValue = rWrite.Read(@"ExtendedAdmin");
                    ExtendedAdmin = !string.IsNullOrWhiteSpace(regValue);
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
