/*
 * Registers a new management server address by running the server configurator from an elevated
 * action, with the URL as the only entry in Params. A non-zero result opens the configurator again
 * on a page that shows the error, and no success message is shown.
 */
using System;
using System.Collections.Generic;
using static System.FormattableString;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class ChangeServerAddressSCAction : ElevatedAction
    {
        /// <summary>
        /// CTOR for Deserialize process parsing
        /// </summary>
        /// <param name="actionParams"></param>
        internal ChangeServerAddressSCAction(IList<string> actionParams) : base(actionParams)
        {
        }

        /// <summary>
        /// Action Constructor
        /// </summary>
        /// <param name="actionParams"></param>
        public ChangeServerAddressSCAction(IChangeSurveillanceServerSCActionParams actionParams) : base(Array.Empty<string>())
        {
            Params.Add(actionParams.ServerUrl);
        }

        public override TrayActionType ActionType => TrayActionType.ChangeServerAddressSC;
        internal override Action Action => () =>
        {
            // The public constructor adds only the URL, so exactly one entry is required; any
            // other count is reported as a failed elevated process.
            if (Params.Count != 1)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }

            string serverUrl = Params[0];

            //Call the other process to set server address
            int result = ServerConfiguratorLauncher.RunServerConfiguratorAsync(
                "/register",
                Invariant($"/managementserveraddress={serverUrl}")).Result;
            // .Result blocks until the registration run's task completes, and zero means success.
            // For example, a result of 5 reruns the configurator with /showpage=1 and
            // /showerror=5.
            if (result != 0)
            {
                // This task is neither awaited nor read, so the action returns right after
                // starting it.
                ServerConfiguratorLauncher.RunServerConfiguratorAsync(
                    "/showpage=1",
                    Invariant($"/managementserveraddress={serverUrl}"),
                    Invariant($"/showerror={result}"));
                return;
            }

            //Display success message
            TrayUtil.ReportInfo(Messages.MsgAddressChangedSrvRestarted);
        };
    }

    public class ChangeSurveillanceServerSCActionParams : IChangeSurveillanceServerSCActionParams
    {
        public string ServerUrl { get; set; }
    }
}
