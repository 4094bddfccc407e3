/*
 * Restarts the service through the base stop, pause and start helpers. The public constructor
 * stores FullServiceName, which Init must have set, as the single parameter. The IList constructor
 * takes that list back. RestartService rejects any count other than one and otherwise restarts the
 * named service.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class RestartServiceAction : ElevatedAction
    {
        public RestartServiceAction() : base()
        {
            Params.Add(FullServiceName);
        }

        internal RestartServiceAction(IList<string> actionParams) : base(actionParams)
        {
        }

        public override TrayActionType ActionType => TrayActionType.RestartService;

        internal override Action Action => RestartService;

        private void RestartService()
        {
            if (Params.Count != 1)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }

            string serviceName = Params[0];

            RestartService(serviceName);
        }
    }
}
