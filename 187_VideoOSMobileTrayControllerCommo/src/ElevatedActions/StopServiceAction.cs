/*
 * Stops a service by name in the elevated process. The public constructor saves FullServiceName as
 * its one parameter, and the IList constructor receives the parameters back. StopService requires
 * exactly one before calling the base helper. That helper skips services that cannot stop and
 * otherwise waits for Stopped.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class StopServiceAction : ElevatedAction
    {
        public StopServiceAction() : base()
        {
            Params.Add(FullServiceName);
        }

        internal StopServiceAction(IList<string> actionParams) : base(actionParams)
        {
        }

        public override TrayActionType ActionType => TrayActionType.StopService;

        internal override Action Action => StopService;

        private void StopService()
        {
            if (Params.Count != 1)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }

            string serviceName = Params[0];

            StopService(serviceName);
        }
        
    }
}
