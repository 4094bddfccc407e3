/*
 * Starts a service by name in the elevated process. The public constructor stores the static
 * FullServiceName, set by Init, as the only parameter. The IList constructor receives the
 * parameters back. StartService reports a failure unless there is exactly one, and otherwise calls
 * the base helper, which polls until Running or Stopped.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class StartServiceAction : ElevatedAction
    {
        public StartServiceAction() : base()
        {
            Params.Add(FullServiceName);
        }

        internal StartServiceAction(IList<string> actionParams) : base(actionParams)
        {
        }

        public override TrayActionType ActionType => TrayActionType.StartService;

        internal override Action Action => StartService;

        private void StartService()
        {
            if (Params.Count != 1)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }

            string serviceName = Params[0];

            StartService(serviceName);
        }
    }
}
