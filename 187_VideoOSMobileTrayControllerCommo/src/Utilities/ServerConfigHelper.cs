/*
 * Wraps ServerConfig writes so that callers get a return code or an error string instead of an
 * exception.
 */
using System;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{

    internal class ServerConfigHelper
    {
        public static PortChangeReturnCode ChangeConnectionSetting(ISettingLocatorInConfigXml xmlLocator, object newValue,
            out string errMessage)
        {
            // An empty message together with Successful means the write went through; any
            // exception becomes Error with its message.
            errMessage = string.Empty;
            PortChangeReturnCode returnCode = PortChangeReturnCode.Successful;
            try
            {
                ServerConfig.Instance.ChangeConnectionSetting(xmlLocator, newValue);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                returnCode = PortChangeReturnCode.Error;
            }
            return returnCode;
        }

        /// <summary>
        /// Set Surveillance server address and port
        /// </summary>
        /// <param name="serverUri"></param>
        /// <returns>Error message, empty string is returned if there are no errors </returns>
        public static string SetSurveillanceServerCredentials(string serverUri)
        {
            // Returns the empty string on success and the exception message on a bad URI or a
            // failed write.
            string errMessage = string.Empty;
            try
            {
                Uri uri = new Uri(serverUri);
                // Only a port of 0 is replaced by 80; Uri already reports the scheme default, such
                // as 443 for https without a port.
                var port = uri.Port == 0 ? 80 : uri.Port;

                ServerConfig.Instance.SetManagementServerAddress(uri, port);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
                return errMessage;
            }
            return errMessage;
        }
    }
}
