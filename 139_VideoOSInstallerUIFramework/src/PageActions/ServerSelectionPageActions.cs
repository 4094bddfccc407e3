/*
 * Checks a management server address on leaving the server selection page during quiet,
 * non-corporate installs. The address is validated, the server is queried for its details, and a
 * login against its IDP is attempted with the stored credentials. On success the canonical, HTTP,
 * HTTPS and IDP addresses are written to GlobalData for later steps. Any failure throws instead of
 * returning false.
 */
using System.Collections.Generic;
using System.Net;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework.PageActions
{
    public class ServerSelectionPageActions : ServerSelectionPageActionsBase
    {
        public override string PageName => "ServerSelectionPage";
    }

    public abstract class ServerSelectionPageActionsBase : PageSetupActionsBase
    {
        /// <summary>
        /// Starts as the current process's Windows credentials; derived classes can replace them
        /// through SetLoginCheckCredentials before the page is left.
        /// </summary>
        private ICredentials _credentials = CredentialCache.DefaultCredentials;
        
        protected void SetLoginCheckCredentials(ICredentials credentials)
        {
            _credentials = credentials;
        }

        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                throw new System.ArgumentNullException(nameof(parameters));
            }

            // && binds tighter than ||, so either a corporate install or a non-quiet run skips all
            // validation.
            if (parameters.ContainsKey("ISCORPORATEINSTALLER") && parameters["ISCORPORATEINSTALLER"] == "true" ||
                !VideoOS.Installer.Common.GlobalData.GetValueAsBoolean("QUIET-MODE"))
            {
                return base.BeforeLeavePage(parameters);
            }

            if (parameters.ContainsKey("MANAGEMENTSERVERURI") &&
                !string.IsNullOrEmpty(parameters["MANAGEMENTSERVERURI"]))
            {
                if (!Common.Utilities.HostHelper.ValidateAddress(parameters["MANAGEMENTSERVERURI"],
                        out var managementServerUri))
                {
                    throw new System.InvalidOperationException(Resources.ServerSelection_AddressNotValid);
                }

                var serverHelper = new Common.Utilities.ServerHelper();
                // Both the info query and the login must succeed; an unreachable server and a
                // refused login give the same ServerNotFound error.
                if (serverHelper.TryGetManagementServerInfo(managementServerUri, out var mgmtInfo) &&
                    Common.Utilities.ServerHelper.TryLoginToCorporate(managementServerUri, mgmtInfo.IDPAddress, _credentials))
                {
                    // Stores the parsed URI's AbsoluteUri rather than the raw argument, so later
                    // readers see a normalized form.
                    GlobalData.SetValue("MANAGEMENTSERVERURI", managementServerUri.AbsoluteUri,
                        "ServerSelectionPageActions.BeforeLeavePage()");
                    GlobalData.SetValue("MANAGEMENTAPPNAME", mgmtInfo.HttpAddress.AbsoluteUri,
                        "ServerSelectionPageActions.BeforeLeavePage()");
                    GlobalData.SetValue("MANAGEMENTAPPNAMESECURE", mgmtInfo.HttpsAddress.AbsoluteUri,
                        "ServerSelectionPageActions.BeforeLeavePage()");
                    GlobalData.SetValue("IDPADDRESS", mgmtInfo.IDPAddress.AbsoluteUri,
                        "ServerSelectionPageActions.BeforeLeavePage()");
                    return base.BeforeLeavePage(parameters);
                }

                throw new System.InvalidOperationException(Resources.ServerSelection_ServerNotFound);
            }

            // In quiet mode a missing or empty address is fatal, since no user can be asked for
            // one.
            throw new System.InvalidOperationException("Argument MANAGEMENTSERVERURI is not defined.");
        }

    }
}
