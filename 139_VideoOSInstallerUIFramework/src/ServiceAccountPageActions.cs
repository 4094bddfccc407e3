/*
 * Backs the installer's service account page. When the user leaves the page, the account name, its
 * non-localised form and the user-account flag are copied from the page parameters into GlobalData
 * wherever GlobalData has no value yet, and an empty or unreadable encrypted password is dropped.
 * For a user account with a typed password, the password is then checked and leaving is refused on
 * failure. GlobalData is the state shared between the two methods, and it is read again after
 * validation so the check sees the copied values.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.ServiceAccountHelper;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// ServiceAccountPageActions.cs class for the service account
    /// setup screen.
    /// This class contains methods to manipulate the setup UI in response
    /// to user events.
    /// </summary>
    public class ServiceAccountPageActions : PageSetupActionsBase
    {
        #region Properties

        public override string PageName
        {
            get { return "ServiceAccountPage"; }
        }

        #endregion

        #region PageActions Members

        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            return base.BeforeActivatePage(parameters);
        }

        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            base.BeforeLeavePage(parameters);
            // Snapshot of GlobalData, taken in case validation copies nothing.
            Dictionary<string, string> localisedParameters = GlobalData.ToDict();

            if (ValidateServiceAccountParameters(parameters))
            {
                // Refreshed only when validation reports a copied page parameter, so a newly
                // stored SERVICEACCOUNT is the one passed to the password check.
                localisedParameters = GlobalData.ToDict();
            }

            // Validate the password if required for a user account.
            if (GlobalData.GetValueAsBoolean("USERACCOUNT")
                && (localisedParameters.ContainsKey("INTERNALPASSWORD"))
                && (!string.IsNullOrEmpty(localisedParameters["INTERNALPASSWORD"])))
            {
                // SERVICEACCOUNT can be indexed directly because validation throws before this
                // point when neither GlobalData nor the page parameters hold it.
                ServiceAccountErrorString validationErrorString =
                    Account.ServiceAccountPasswordValidation(
                            localisedParameters["SERVICEACCOUNT"],
                            localisedParameters["INTERNALPASSWORD"]);

                if (validationErrorString != ServiceAccountErrorString.SuccessMessage)
                {
                    // If the helper returns instead of throwing, returning false keeps the user on
                    // the page.
                    ServiceAccountErrorHelper.ThrowErrorMessage(validationErrorString);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Check the relevant parameters for the page is present and valid.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private bool ValidateServiceAccountParameters(Dictionary<string, string> parameters)
        {
            // Becomes true only when SERVICEACCOUNT, SERVICEACCOUNT_NONLOC or USERACCOUNT is
            // copied from the page parameters. The fallback name mapping and the password removal
            // leave it unchanged.
            bool parametersUpdated = false;

            // Values already in GlobalData take priority over the page. If both lack the account,
            // an ArgumentNullException named "Params.SERVICEACCOUNT" is thrown.
            if (!GlobalData.HasParameter("SERVICEACCOUNT"))
            {
                if (parameters.ContainsKey("SERVICEACCOUNT"))
                {
                    GlobalData.SetValue("SERVICEACCOUNT", 
                        parameters["SERVICEACCOUNT"], "ServiceAccountPageActions.ValidateServParams()");
                    parametersUpdated = true;
                }
                else
                    throw new ArgumentNullException("Params." + "SERVICEACCOUNT");
            }

            if (!GlobalData.HasParameter("SERVICEACCOUNT_NONLOC"))
            {
                if (parameters.ContainsKey("SERVICEACCOUNT_NONLOC"))
                {
                    GlobalData.SetValue("SERVICEACCOUNT_NONLOC", 
                        parameters["SERVICEACCOUNT_NONLOC"], "ServiceAccountPageActions.ValidateServParams()");
                    parametersUpdated = true;
                }
                else
                {
                    // With no non-localised name supplied, the localised name is compared against
                    // the Network Service, Local Service and Local System resource names in turn.
                    // For example, a name equal to the Local Service resource name stores
                    // localService.NonLocalisedAccountName.
                    ServiceAccountItem networkService =
                        new ServiceAccountItem(Resources.ServiceAccount_NetworkServiceName,
                                               System.ServiceProcess.ServiceAccount.NetworkService);

                    // Read from the page parameters, not GlobalData, so the key must be present
                    // there for this fallback.
                    string serviceAccountName = parameters["SERVICEACCOUNT"];

                    string serviceAccount = string.Empty;
                    // String.Equals here is an ordinal, case-sensitive comparison, so a
                    // differently cased name matches none of the three built-in accounts.
                    if (networkService.AccountName.Equals(serviceAccountName))
                    {
                        serviceAccount = networkService.NonLocalisedAccountName;
                    }
                    else
                    {
                        ServiceAccountItem localService =
                            new ServiceAccountItem(Resources.ServiceAccount_LocalServiceName,
                            System.ServiceProcess.ServiceAccount.LocalService);

                        if (localService.AccountName.Equals(serviceAccountName))
                        {
                            serviceAccount = localService.NonLocalisedAccountName;
                        }
                        else
                        {
                            ServiceAccountItem localSystem =
                                new ServiceAccountItem(Resources.ServiceAccount_LocalSystemName,
                                System.ServiceProcess.ServiceAccount.LocalSystem);

                            if (localSystem.AccountName.Equals(serviceAccountName))
                            {
                                serviceAccount = localSystem.NonLocalisedAccountName;
                            }
                        }
                    }
                    // A custom user account matches none of the built-in names, so an empty string
                    // is stored here.
                    GlobalData.SetValue("SERVICEACCOUNT_NONLOC", 
                        serviceAccount, "ServiceAccountPageActions.ValidateServParams()");
                }
            }

            // USERACCOUNT is optional: unlike SERVICEACCOUNT, a missing value raises no error.
            if (!GlobalData.HasParameter("USERACCOUNT") && parameters.ContainsKey("USERACCOUNT"))
            {
                GlobalData.SetValue("USERACCOUNT", parameters["USERACCOUNT"], "ServiceAccountPageActions.ValidateServParams()");
                parametersUpdated = true;
            }

            // Remove an empty or unreadable encrypted password so it is not used.
            if (GlobalData.HasParameter("ENCRYPTEDPASSWORD"))
            {
                string encryptedPassword = string.Empty;
                if (GlobalData.TryGetValue("ENCRYPTEDPASSWORD", out encryptedPassword))
                {
                    if (string.IsNullOrEmpty(encryptedPassword))
                    {
                        GlobalData.RemoveValue("ENCRYPTEDPASSWORD");
                    }
                }
                else
                {
                    // A failed lookup is treated the same as an empty value.
                    GlobalData.RemoveValue("ENCRYPTEDPASSWORD");
                }
            }

            // The result tells BeforeLeavePage whether to take a fresh copy of GlobalData.
            return parametersUpdated;
        }

        #endregion
    }
}
