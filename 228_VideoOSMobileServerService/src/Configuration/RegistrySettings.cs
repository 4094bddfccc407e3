using System;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    internal class RegistrySettings
    {
        /// <summary>
        /// The defaults apply when the registry read throws or a value is missing.
        /// </summary>
        private RegistrySettings()
        {
            DebugLog = false;
            EulaAccepted = true;

            // The registry is read once, while the static Instance is initialised, so later
            // registry changes need a service restart to take effect.
            ReadRegistry();
        }

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static RegistrySettings Instance = new RegistrySettings();

        /// <value>
        ///   <c>true</c> if [debug log]; otherwise, <c>false</c>.
        /// </value>
        public bool DebugLog { get; private set; }

        /// <value>
        /// <c>true</c> if [eula accepted]; otherwise, <c>false</c>.
        /// </value>
        public bool EulaAccepted { get; private set; }

        private void ReadRegistry()
        {
            try
            {
                ModifyRegistry reg = RegistryHelper.GetRegistry();
                string debugLog = reg.Read("DebugLog");
                // Any non-blank value, including "0" or "false", turns debug logging on.
                DebugLog = !string.IsNullOrWhiteSpace(debugLog);
                string eula = reg.Read("EulaAccepted");
                // Only the exact string "No" marks the EULA as not accepted; a missing value
                // counts as accepted.
                EulaAccepted = (eula != "No");
            }
            catch (Exception)
            {
                /* nah, just ignore */
            }
        }
    }
}
