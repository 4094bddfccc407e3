using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.ProcessScheduler;
using VideoOS.RemoteClient.Plugin.VideoWall.UIElements;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.VideoWall
{
    /// <summary>
    /// This class is the content holder for VideoWall. It contains and manages the content (the VideoWallUserControl). It receives messages from the RemoteClientApplication regarding
    /// user interaction like double click and drag and drop.
    /// </summary>
    public class VideoWallContentHolder : ContentHolderBase, IToolBarItemSendCameraToSmartWallProvider
    {
        #region Private Fields
        private VideoWallUserControl _vwUserControl;
        private VideoWallViewItem _viewItem;
        private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;
        #endregion Private Fields

        /// <summary>
        /// VideoWallContent constructor. Turns off the default dragging cursors. Calls Initialize which sets up the VideoWallUserControl.
        /// </summary>
        /// <param name="viewItem"></param>
        /// <param name="workroom"></param>
        public VideoWallContentHolder(ViewItemBase viewItem, IWorkroom workroom) : base(viewItem, workroom)
        {
            // The content draws its own cursors while dragging, so the host's default dragging
            // cursors are switched off.
            _uiComponentControl.UseDefaultDraggingCursors = false;
            
            Initialize();
            
            // The send-camera toolbar item is enabled only when a wall with monitors exists;
            // otherwise it keeps the state the toolbar gave it. This assumes the toolbar item was
            // already handed in through SendCameraToSmartWallSetToolBarItem.
            if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
            {
                _toolBarItemSendCameraToSmartWall.State = State.Enabled;
            }
        }

        private void Initialize()
        {
            // Any other kind of view item leaves the content holder without a user control; all
            // later calls check for null.
            _viewItem = ViewItem as VideoWallViewItem;

            // the content cannot be set unless the window has been initiated. The process where the elements are generated and the contentholderbase is initialized we should have the UIComponentControl defined.
            if (_viewItem == null || _uiComponentControl == null)
            {
                return;
            }

            // set the contentControl
            _vwUserControl = new VideoWallUserControl(_workroom, _viewItem, this);
            _vwUserControl.OnDoubleClickEvent += VideoWallUserControl_OnDoubleClickEvent;
            _vwUserControl.OnLeftClickVideoWallEvent += VwUserControlOnOnLeftClickVideoWallEvent;
            _vwUserControl.MouseLeftButtonDown += _vwUserControl_MouseLeftButtonDown;

            // Drag and drop between tiles goes to the containing grid, so view items can be
            // swapped into and out of this tile.
            _vwUserControl.DragEnterAllowedHandler = () => ContainingGrid.ComputeDropEffectForDraggedViewItem(ContentHolderControl);
            _vwUserControl.DragDropHandler = item => ContainingGrid.DropSwappedViewItemFromWpfPlugin(item, ContentHolderControl);
            _uiComponentControl.SetContent(_vwUserControl, "SmartWallViewItem");
        }

        /// <summary>
        /// Only single clicks raise a click event; a double click reaches the holder through
        /// OnDoubleClickEvent instead.
        /// </summary>
        private void _vwUserControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                FireClickEvent();
            }
        }

        /// <summary>
        /// Shuts down the VideoWallContentHolder. Breaks down all the Plugin displays, shuts down all Video displays and deregister all callbacks.
        /// </summary>
        public override void Close()
        {
            // Run general close stuff
            base.Close();

            // Handlers are removed before Shutdown so the user control no longer refers back to
            // this holder.
            if (_vwUserControl != null)
            {
                _vwUserControl.OnDoubleClickEvent -= VideoWallUserControl_OnDoubleClickEvent;
                _vwUserControl.OnLeftClickVideoWallEvent -= VwUserControlOnOnLeftClickVideoWallEvent;
                _vwUserControl.MouseLeftButtonDown -= _vwUserControl_MouseLeftButtonDown;
                _vwUserControl.Shutdown();
                _vwUserControl = null;
            }

            if (_viewItem != null)
            {
                // The view item is released after its flag is reset, so a later holder built for
                // the same item does not see it as shut down.
                _viewItem.IsShutdown = false;
                _viewItem = null;
            }
        }

        /// <summary>
        /// Might be called after the view has stopped being the active window.
        /// </summary>
        public override void ResetContentHolderFocus()
        {
            if (_vwUserControl != null)
            {
                _vwUserControl.ResetFocus();
            }
        }

        /// <summary>
        /// This method must be implemented for passing the double click to the content holder.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void VideoWallUserControl_OnDoubleClickEvent(object sender)
        {
            // Inform my super class that a double click happened. Thereto this class fires the
            // ContentHolderDoubleClickEvent
            FireDoubleClickEvent();
        }

        /// <summary>
        /// Event occures when the left mouse button is pressed. Will trigger a click event and helps activating the video wall content holder.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void VwUserControlOnOnLeftClickVideoWallEvent(object sender)
        {
            FireClickEvent();
        }

        /// <summary>
        /// Sets up the send camera to video wall toolbar item.
        /// </summary>
        /// <param name="toolBarItem">The tool bar item.</param>
        public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
        {
            _toolBarItemSendCameraToSmartWall = toolBarItem;
        }

        /// <summary>
        /// Initializes the sub item lists when triggered by the event
        /// </summary>
        public void SendCameraToSmartWallSubitemsRootShown()
        {
            // Sub items are built lazily, only when the root menu is shown, using the view item of
            // this tile.
            _toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
        }

    }
}
