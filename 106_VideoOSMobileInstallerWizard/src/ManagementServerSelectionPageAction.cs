/*
 * Page action for the page named ServerPage. Before the page is left, it switches the login check
 * to the chosen service account when a custom account is selected, and then defers to the base
 * page logic.
 */
using System.Collections.Generic;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.MSI;
using VideoOS.Installer.UI.Framework;
using VideoOS.Installer.UI.Framework.PageActions;

namespace VideoOS.Mobile.InstallerWizard
{
    public class ManagementServerSelectionPageAction : ServerSelectionPageActionsBase
    {
        public override string PageName
        {
            get { return "ServerPage"; }
        }

        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            // Only a USERACCOUNT value that parses as true counts as a custom account; a missing
            // or unparsable value leaves the login check credentials untouched.
            if (parameters.TryGetValue(ParametersKeys.MosServiceUserAccount, out var useCustomAccounts) &&
                bool.TryParse(useCustomAccounts, out bool isCustomAccount) && isCustomAccount)
            {
                parameters.TryGetValue(ParametersKeys.MosServiceUsername, out var username);
                // The password parameter holds the encrypted form and is decrypted just before the
                // credentials are resolved.
                parameters.TryGetValue(ParametersKeys.MosServicePassword, out var encryptedPassword);
                SetLoginCheckCredentials(ServerHelper.ResolveCredentials(username, EncryptHelper.DecryptPassword(encryptedPassword, true)));
            }

            return base.BeforeLeavePage(parameters);
        }
    }
}
