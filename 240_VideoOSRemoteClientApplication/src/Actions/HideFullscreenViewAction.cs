using System;
using System.Reflection;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "HideFullscreenView" for the MeltaLio Smart Client.
    /// </summary>
    public class HideFullscreenViewAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("361025AB-747B-486d-8E29-2A60280C67C1");

        /// <summary>
        /// Gets the action group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Method to hide the full screen view.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("HideFullscreenView");
        
        /// <summary>
        /// Gets a value indicating whether the action is visible to the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Hide the full screen view.
        /// If the user is in Full Screen mode this command will exit Full Screen.
        /// </summary>
        public void HideFullscreenView()
        {
            // Before the client is ready this does nothing and gives the caller no error.
            if (!IsReady)
            {
                return;
            }
            // This acts only on the globally selected window; other windows in full screen stay as
            // they are.
            GetGlobalSelectedWindowManager.ExitFullScreen();
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
