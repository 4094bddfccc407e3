using System;
using VideoOS.Mobile.TrayIconComm;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// Dummy extra class for waiting for V0.4.
    /// </summary>
    public class InternalConfigExt
    {
        /// <summary>
        /// A private constructor means callers reach this class only through Instance.
        /// </summary>
        private InternalConfigExt()
        {
        }

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static InternalConfigExt Instance = new InternalConfigExt();

        private ModifyRegistry GetSettingsRegistry()
        {
            return RegistryHelper.GetRegistry();
        }

        /// <summary>
        /// Returns the Web Client URL.
        /// </summary>
        /// <returns>
        /// Web Client URL
        /// </returns>
        internal string GetWebClientURL()
        {
            String webClientURL = String.Empty;
            // Plain http wins whenever it is enabled, and also when neither channel is enabled;
            // https is used only when http is off and the secured channel is on.
            if (InternalConfig.Config.HasHttp || !InternalConfig.Config.HasHttpSecured)
            {
                webClientURL = String.Format(TrayComm.WEB_CLIENT_URL, "http", InternalConfig.Config.HttpMetaChannel.Address.Port);
            }
            else
            {
                webClientURL = String.Format(TrayComm.WEB_CLIENT_URL, "https", InternalConfig.Config.HttpSecureMetaChannel.Address.Port);
            }
            return webClientURL;
        }
    }
}
