using System;
using System.Collections.Generic;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.TrayController.Common.Interfaces;
using VideoOS.Mobile.TrayController.Common.Properties;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Utilities.Security;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Carries the new folder, old-file handling and config path as string parameters so the action
    /// can be rebuilt in the elevated process.
    /// </summary>
    public class ChangeExportFolderAction : ElevatedAction
    {
        private readonly Dictionary<CommonReturnCode, string> _errorMessages = new Dictionary<CommonReturnCode, string>(TrayUtil.errorMessages);

        /// <summary>
        /// Action Constructor
        /// </summary>
        /// <param name="actionParams"></param>
        public ChangeExportFolderAction(IChangeExportFolderActionParams actionParams):base(Array.Empty<string>())
        {
            // Order is read back by index in Action: path, old-file option name, config path.
            Params.Add(actionParams.SelectedPath);
            Params.Add(actionParams.OldFilesConfig.ToString());
            Params.Add(actionParams.ConfigPath);
        }

        /// <summary>
        /// CTOR for Deserialize process parsing
        /// </summary>
        /// <param name="actionParams"></param>
        internal ChangeExportFolderAction(IList<string> actionParams) : base(actionParams)
        {
        }

        /// <summary>
        /// Reports the investigation-folder action type although it sets the export location.
        /// </summary>
        public override TrayActionType ActionType => TrayActionType.ChangeInvestigationFolder;

        internal override Action Action => () =>
        {
            if (Params.Count != 3)
            {
                TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
                return;
            }
            string selectedPath = Params[0];
            // Config must be loaded before the proxy is built, since its pipe address uses the
            // service id.
            ServerConfig.Init(Params[2]);

            //load and validate export action
            if (Enum.TryParse(Params[1], out OldFilesConfig exportsAction))
            {
                // Permissions are set before the server is told to use the folder; a failure here
                // is only logged and the move still goes ahead.
                SetExportFolderToSecure(selectedPath);
                SetExportLocation(selectedPath, exportsAction);
                return;
            }

            TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed);
        };
        /// <summary>
        /// Set the secure flags to the new export folder
        /// </summary>
        ///  <param name="selectedPath">The path to be set as secure folder</param>
        private void SetExportFolderToSecure(string selectedPath)
        {
            try
            {
                SecureFolder secureFolder = new SecureFolder();
                var mobileServiceFullAccount =
                    AccountHelper.GetAccountNameUnderWhichServiceRuns(
                        CommonUtilities.OemResources.Instance.MobileServerFullProductName);
                secureFolder.CreateSecureFolder(selectedPath, mobileServiceFullAccount);
            }
            catch (Exception ex)
            {
                Log.Error(nameof(ChangeExportFolderAction)+"."+nameof(SetExportFolderToSecure), ex.Message);
            }
        }

        /// <summary>
        /// Set the export  folder with the call to MOBILE PROCESS
        /// </summary>
        /// <param name="selectedPath">The new path to be set</param>
        /// <param name="oldExportsAction"></param>
        private void SetExportLocation(string selectedPath, OldFilesConfig oldExportsAction)
        {
            //Call the other process to set the export location
            var proxy = new ServiceProxyMobile();
            var status = proxy.SetExportLocation(selectedPath, oldExportsAction);
            if (status == CommonReturnCode.Ok)
            {
                // The local config is only updated after the server accepts the new path.
                ServerConfig.Instance.SetExportFolderInConfig(selectedPath);
            }
            else
            {
                // Throws KeyNotFoundException for any return code missing from the copied message
                // table.
                TrayUtil.ReportInfo(_errorMessages[status]);
            }
        }
    }

    public class ChangeExportFolderActionParams : IChangeExportFolderActionParams
    {
        /// <summary>
        /// The path to store all investigations
        /// </summary>
        public string SelectedPath { get; set; }

        /// <summary>
        /// The action to take with the pervious investigations before changing the location
        /// </summary>
        public OldFilesConfig OldFilesConfig { get; set; }

        /// <summary>
        /// Path to the configuration file in the tray controlle 
        /// </summary>
        public string ConfigPath { get; set; }
    }

}
