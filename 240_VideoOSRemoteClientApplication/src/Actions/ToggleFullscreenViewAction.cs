/*
 * Toggles the globally selected window between full screen and its other state. A window in full
 * screen exits it, and any other WindowState enters full screen. It is an application-group action
 * with no license requirement, visible to the API and included in exports, and it does nothing
 * until IsReady.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Used to toggle between full screen and normal mode view.
    /// </summary>
    public class ToggleFullscreenViewAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <inheritdoc />
        public override Guid Id
        {
            get
            {
                // A fixed id, parsed again on each read, so every read returns an equal value.
                return new Guid("A853216D-BCF9-40fa-82CC-20D0A1FAFB34");
            }
        }

        /// <inheritdoc />
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <inheritdoc />
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

        /// <inheritdoc />
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is found by its exact public name, so renaming ToggleFullscreenView
                // would make this property return null.
                return GetType().GetMethod("ToggleFullscreenView");
            }
        }

        /// <inheritdoc />
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method, which should be executed. 
        /// Toggles between full screen and normal mode view.
        /// </summary>
        public void ToggleFullscreenView()
        {
            if (!IsReady)
            {
                return;
            }

            // GetGlobalSelectedWindowManager is read again for each use rather than stored, so the
            // check and the switch both go to whichever window it returns at that moment.
            if (GetGlobalSelectedWindowManager.WindowState == WindowStates.FullScreen)
            {
                GetGlobalSelectedWindowManager.ExitFullScreen();
            }
            else
            {
                GetGlobalSelectedWindowManager.EnterFullScreen();
            }
        }
        /// <inheritdoc />
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
