using System;
using System.Drawing;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Clears the EventOccurred viewer signal on a single camera view item, invoked through the
    /// method that MethodInfo looks up by name.
    /// </summary>
    public class ClearEventOccurredSignalOnSelectedCameraAction : ActionBase, IOverlayButtonCapability, IViewItemButtonAction
    {
        #region Construct

        /// <summary>
        /// Construct a new Clear Event Occurred Signal On Selected Camera Action. For internal use by SC only.
        ///</summary>
        public ClearEventOccurredSignalOnSelectedCameraAction()
        {
        }
        #endregion

		/// <summary>
		/// 
		/// </summary>
		public override Guid Id
        {
            get { return new Guid("1B076F93-F1D3-461c-B9C3-F5CB9ED2DE25"); }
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
                // class.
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
                // This string must match the public method name below, or GetMethod returns null.
                return this.GetType().GetMethod("ClearEventOccurredSignalOnSelectedCamera");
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
        /// Clear Event signal icon on the specified camera.
        /// </summary>
        /// <param name="viewItem">
        /// Optional parameter to identify the camera in the selected view.
        /// If omitted, or set to null, the selected camera will be used.</param>
        /// 
        public void ClearEventOccurredSignalOnSelectedCamera(ViewItemBase viewItem = null)
        {
            if (viewItem == null)
            {
                // This default reads the selected item from
                // ControllerManager.ApplicationController, not from the selected window's
                // controller manager.
                viewItem = ControllerManager.ApplicationController.GlobalSelectedViewItem;
            }
            CameraViewItem item = viewItem as CameraViewItem;
            // A null item, or an item that is not a camera, is ignored.
            if (item != null)
            {
                ((CameraViewItem)item).ClearViewerSignals(CameraViewItem.ViewerSignalType.EventOccurred);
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
