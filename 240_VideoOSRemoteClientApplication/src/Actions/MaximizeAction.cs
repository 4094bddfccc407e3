using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "Maximize" for the MeltaLio Smart Client. 
    /// </summary>
    public class MaximizeAction : ActionBase
    {
        /// <summary>
        /// The unique id for this action.
        /// </summary>
        public override Guid Id => new Guid("2FB05251-8E3A-45a7-ACA4-C4DE86C5017F");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the group of the action.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// Method to maximize the Smart Client.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("Maximize", BindingFlags.Instance | BindingFlags.Public);
        
        /// <summary>
        /// Gets a value indicating whether the action is visible to the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Maximize the Smart Client
        /// </summary>
        public void Maximize()
        {
            // Before the client is ready the call is silently ignored.
            if (!IsReady)
            {
                return;
            }

            // The globally selected window is maximized, which need not be the main window.
            Maximize(GetGlobalSelectedWindowManager);
        }

        /// <summary>
        /// Maximize the Smart Client
        /// </summary>
        /// <param name="windowManager">The window to maximize.</param>
        public static void Maximize([NotNull] IRegularWindowManager windowManager)
        {
            // The null check is for direct callers of this static overload, which do not pass
            // through the IsReady guard.
            windowManager.NullCheck();
            
            // The binding flags in MethodInfo pick the public instance Maximize, so this static
            // overload is not the entry point the action exposes.
            windowManager.Maximize();
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
