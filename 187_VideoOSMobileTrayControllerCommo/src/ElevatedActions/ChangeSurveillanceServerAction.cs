/*
 * Changes the surveillance server address from an elevated action. The public constructor packs
 * the config path, the server URL and FullServiceName into Params; the deserializing constructor
 * restores that list, and Action reads the entries back by position. The service is restarted and
 * success reported only when the helper returns an empty string.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class ChangeSurveillanceServerAction : ElevatedAction
    {
        /// <summary>
        /// CTOR for Deserialize process parsing
        /// </summary>
        /// <param name="actionParams"></param>
        internal ChangeSurveillanceServerAction(IList<string> actionParams) : base(actionParams)
        {
        }

        /// <summary>
        /// Action Constructor
        /// </summary>
        /// <param name="actionParams"></param>
        public ChangeSurveillanceServerAction(IChangeSurveillanceServerActionParams actionParams):base(Array.Empty<string>())
        {
            // Order matters: Action reads index 0 as the config path, 1 as the URL and 2 as the
            // service name.
            Params.Add(actionParams.ConfigPath);
            Params.Add(actionParams.ServerUrl);
            Params.Add(FullServiceName);
        }

        public override TrayActionType ActionType => TrayActionType.ChangeServerAddress;
        internal override Action Action => () =>
        {
            // Any other count, such as a list rebuilt from malformed data, is reported as a failed
            // elevated process and nothing is changed.
            if (Params.Count != 3)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }
            
            ServerConfig.Init(Params[0]);
            string serverUrl = Params[1];
            string serviceName = Params[2];
            
            //Call the other process to set server address
            string resultStr = ServerConfigHelper.SetSurveillanceServerCredentials(serverUrl);
            // An empty string means success; any other text is logged, a generic address-change
            // error is shown, and the service is not restarted.
            if (string.Empty != resultStr)
            {
                Log.Error(nameof(ChangeSurveillanceServerAction)+"."+nameof(Action)+"()", resultStr);
                TrayUtil.ReportError(Messages.MsgAddressChangeError);
                return;
            }
            
            //Restart service
            RestartService(serviceName);

            //Display success message
            TrayUtil.ReportInfo(Messages.MsgAddressChangedSrvRestarted);
        };
    }

    public class ChangeSurveillanceServerActionParams : IChangeSurveillanceServerActionParams
    {
        /// <summary>
        /// Path to the configuration file in the tray controlle 
        /// </summary>
        public string ConfigPath { get;set; }

        public string ServerUrl { get; set; }
    }
}
