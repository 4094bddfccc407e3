using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoom;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoom.ZoomFunctions;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Reload CameraViewItems action
    /// </summary>
    public class ReloadCameraViewItems : ActionBase, IPluginExporter
    {

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ReloadCameraViewItems() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                // Fixed identity for saved bindings; keep it unchanged.
                return new System.Guid("65917DD8-CD6F-4AB3-8220-F7BDAC609EE1");
            }
        }

        /// <summary>
        /// Get the action group.
        /// </summary>
        [Browsable(false)]
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ViewsGroup;
            }
        }

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // Resolved by name through reflection, so ReloadCameraItems must keep its name.
                return GetType().GetMethod("ReloadCameraItems");
            }
        }

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => true;

        // just reload view Items. Mostly helpful for applying changes in privacy masking / zoom regions

        #endregion

        #region Private methods
        /// <summary>
        /// Reload the current camera view items from server
        /// </summary>
        public void ReloadCameraItems()
        {
            if (!IsReady)
                return;

            // Only a views tab workroom is reloaded; any other workroom type leaves the call
            // without effect.
            if (!((SelectedWorkroom as ViewsTabWorkroom) is ViewsTabWorkroom))
                return;
            
            // Skipped in setup mode so views being edited are not reloaded.
            if (SelectedWorkroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
                return;

            var view = SelectedWorkroom.ViewSelector.SelectedView;
            if (view == null)
                return;
            
            foreach (IRegularWindowManager wnd in Application.ControllerManager.MultiWindowController.GetAllWindowManagers())
            {
                // Every window showing the same view, matched by view id, is reloaded, not only
                // the selected one.
                var workrooms = wnd.WorkroomController.Workrooms.Where(wr => wr.ViewSelector.SelectedView?.Id == view.Id);
                // The query is copied to an array first, because setting the view can change the
                // workroom list it reads from.
                foreach (var wr in workrooms.ToArray())
                {
                    // Setting the same view again forces its camera items to be reloaded.
                    wr.ViewSelector.SetSelectedView(view, true, SelectionSetterLevel.Window);
                }
            }
        }

        /// <summary>
        /// this is an exporting only method. only useful in plugin environment.
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
