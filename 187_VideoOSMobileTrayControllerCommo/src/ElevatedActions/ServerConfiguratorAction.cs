/*
 * Launches the server configurator with no parameters, so its command line carries only the action
 * type and language. Unlike the service actions, it stores no service name. If the configurator is
 * missing, the user sees the certificate-change error message.
 */
using System;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class ServerConfiguratorAction : ElevatedAction
    {
        public override TrayActionType ActionType => TrayActionType.LaunchServerConfigurator;
        internal override Action Action => LaunchConfigurator;

        private void LaunchConfigurator()
        {
            if (ServerConfiguratorLauncher.ServerConfiguratorExists)
            {
                ServerConfiguratorLauncher.RunServerConfiguratorAsync();
            }
            else
            {
                TrayUtil.ReportError(Messages.MsgErrorChangingCertificate);
            }
        }
        
        public ServerConfiguratorAction() : base()
        {
        }
    }
}
