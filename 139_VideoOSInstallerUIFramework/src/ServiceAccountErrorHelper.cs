/*
 * Turns a service-account error code into a user-facing failure. noError does nothing. Every other
 * value raises UIFrameworkErrorException, whose message is the account-logon-failed headline, a
 * newline and the resource text for that code.
 */
using System;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using ServiceAccountHelper = VideoOS.Installer.Common.ServiceAccountHelper;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework.IISSetup;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework
{
    public static class ServiceAccountErrorHelper
    {
        public static void ThrowErrorMessage(ServiceAccountHelper.ServiceAccountErrorString errorString)
        {
            // Callers can pass any check result without testing it first, because only an actual
            // error throws.
            if (errorString != ServiceAccountHelper.ServiceAccountErrorString.noError)
            {
                SetErrorMessage(errorString);
            }
        }

        private static void SetErrorMessage(ServiceAccountHelper.ServiceAccountErrorString errorString)
        {
            // Stays empty for any enum value without a case below, and then the message is just
            // the headline.
            string errorMessage = String.Empty;

            switch (errorString)
            {
                case ServiceAccountHelper.ServiceAccountErrorString.accessDenied:
                    errorMessage = Resources.ServiceAccount_MessageAccessDenied;
                    break;
                case ServiceAccountHelper.ServiceAccountErrorString.addAccountRightFailed:
                    errorMessage = Resources.ServiceAccount_MessageAddAcountRightFailed;
                    break;
                case ServiceAccountHelper.ServiceAccountErrorString.nameNotFound:
                    errorMessage = Resources.ServiceAccount_MessageNameNotFound;
                    break;
                case ServiceAccountHelper.ServiceAccountErrorString.passwordInvalid:
                    errorMessage = Resources.ServiceAccount_MessagePasswordInvalid;
                    break;
                case ServiceAccountHelper.ServiceAccountErrorString.unknownError:
                    errorMessage = Resources.ServiceAccount_MessageUnknownError;
                    break;
            }

            // Reached for every value passed in, so this method never returns normally.
            throw new UIFrameworkErrorException(Resources.ServiceAccount_MessageAccountLogOnFailed + Environment.NewLine + errorMessage, true);
        }
    }
}
