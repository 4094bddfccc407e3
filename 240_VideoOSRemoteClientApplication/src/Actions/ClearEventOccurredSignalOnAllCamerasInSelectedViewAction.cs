using System;
using System.Drawing;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Clears the EventOccurred viewer signal on every camera in a view. It is invoked through the
    /// method that MethodInfo looks up by name.
    /// </summary>
    public class ClearEventOccurredSignalOnAllCamerasInSelectedViewAction : ActionBase, IOverlayButtonCapability, IViewButtonAction
    {
        #region Construct

        /// <summary>
        /// Construct a new Clear Event Occurred Signal On All Cameras In Selected View Action. For internal use by SC only.
        ///</summary>
        public ClearEventOccurredSignalOnAllCamerasInSelectedViewAction()
        {
        }
        #endregion

		/// <summary>
		/// 
		/// </summary>
		public override Guid Id
        {
            // The Guid is built from the same literal on every access, so the value never changes.
            get { return new Guid("8E600307-D53A-4015-878B-71482981A5E1"); }
        }


        /// <summary>
        /// 
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.CameraGroup; }
        }

        protected static Image _actionIcon;

        /// <summary>
        /// 
        /// </summary>
        public override Image Icon
        {
            get 
            {
                // The icon is loaded on first access and then shared by all instances of this
                // class through the static field.
                if (_actionIcon == null)
                {
                    _actionIcon = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources." + "icn16x16_single_delete.png"));
                }
                return _actionIcon;

            }
        }


        /// <summary>
        /// 
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // This string must match the public method name below; after a rename GetMethod
                // finds no method and returns null.
                return this.GetType().GetMethod("ClearEventOccurredSignalOnAllCamerasInSelectedView");
            }
        }

        /// <summary>
        /// Indicates whether this action is to be accessible from API on the client as well as use by the ApplicationActionPlugin and ApplicationButton.ExecuteAction
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Clear Event signal icon on all the cameras in the specified view. 
        /// </summary>
        /// <param name="view">
        /// Optional parameter to identify the view.
        /// If omitted, or set to null, the selected view will be used.</param>
        public void ClearEventOccurredSignalOnAllCamerasInSelectedView(View view = null)
        {
            if (view == null)
            {
                // When no view is given, the selected view of the globally selected window is
                // used.
                Controllers.ControllerManager.IControllerManager cm = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
                view = cm.ApplicationController.SelectedView;
            }
            // The view can still be null when that window has no selected view; nothing is cleared
            // then.
            if (view != null)
            {
                foreach (ViewItemBase viewItemBase in view.ViewItems)
                {
                    CameraViewItem item = viewItemBase as CameraViewItem;
                    // View items that are not cameras are skipped.
                    if (item != null)
                    {
                        ((CameraViewItem)item).ClearViewerSignals(CameraViewItem.ViewerSignalType.EventOccurred);
                    }
                }
            }
        }


        /// <summary>
        /// This action will be included in the ActionPlugins that are exported.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
