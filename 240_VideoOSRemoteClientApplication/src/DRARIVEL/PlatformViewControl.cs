/*
 * Hosts plug-in view items in an embedded window of its own. The constructor gets an embedded
 * window manager, initializes its one workroom for WsViewId, puts a ContentGrid over that workroom
 * into Content and shows the view. Live and PlaybackTime pass straight through to the workroom's
 * workspace and browse controller. Every layout change builds a new custom view from Items and
 * ViewLayout, and the workroom's selection changes come back as SelectedItemChanged. Close
 * releases what the constructor set up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.Platform.Client;
using Application = VideoOS.RemoteClient.Application.Application;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// The view control that the client control generates for plug-ins: their items in their layout, shown live or in
    /// playback in an embedded window of its own, as PlatformVideoControl shows a list of cameras. A new layout keeps
    /// the view items that the shown view already holds for the same items.
    /// </summary>
    public sealed class PlatformViewControl : ViewControl
    {
        /// <summary>
        /// Owned by this control: it is created in the constructor and handed back to
        /// MultiWindowController in Close.
        /// </summary>
        private readonly VideoOS.RemoteClient.Application.Controllers.WindowManager.IEmbeddedWindowManager _windowManager;

        /// <summary>
        /// All view selection, mode and browse-time calls go through this workroom.
        /// </summary>
        private readonly VideoOS.RemoteClient.Application.Controllers.Workroom.IEmbeddedWorkroom _workroom;

        private readonly VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid _contentGrid;

        public PlatformViewControl(List<ViewControlItem> items, List<Rectangle> viewLayout, WindowInformation windowInformation)
            : base(items, viewLayout, windowInformation)
        {
            _windowManager = Application.ControllerManager.MultiWindowController.CreateEmbeddedWindowManager();
            _windowManager.WorkroomController.InitializeWorkrooms(new HashSet<Guid> { VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceController.WsViewId }, Guid.Empty, null);
            // GetWorkrooms is asked only after InitializeWorkrooms, which was given just WsViewId,
            // so First takes that id's workroom.
            _workroom = _windowManager.WorkroomController.GetWorkrooms(VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceController.WsViewId).First();
            _workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
            _contentGrid = new VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid(_workroom);
            Content = _contentGrid.WpfControl;
            WindowId = _windowManager.WindowId;
            // Runs once Content and WindowId are set, so the first view is selected in this
            // control's own workroom and grid.
            ShowView();
        }

        public override event EventHandler<ViewControlItemArgs> SelectedItemChanged;

        public override bool Live
        {
            get
            {
                return _workroom.WorkSpaceController.IsLive;
            }
            set
            {
                _workroom.WorkSpaceItem.SwitchMode(value ? VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceMode.Live : VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceMode.Playback, true);
            }
        }

        public override DateTime PlaybackTime
        {
            get
            {
                return _workroom.BrowseController.BrowseTime;
            }
            set
            {
                _workroom.BrowseController.SetBrowseTime(value, true, true);
            }
        }

        /// <summary>
        /// Always returns true. Items and ViewLayout are replaced before ShowView because ShowView
        /// reads both.
        /// </summary>
        public override bool ChangeLayout(List<ViewControlItem> items, List<Rectangle> viewLayout)
        {
            Items = items;
            ViewLayout = viewLayout;
            ShowView();
            return true;
        }

        public override void Close()
        {
            // Unsubscribing first means that no selection change caused by the next steps reaches
            // SelectedItemChanged.
            _workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            _workroom.ViewSelector.SetSelectedView(null, false, VideoOS.RemoteClient.Application.Controllers.SelectionSetterLevel.Window);
            _contentGrid.Close();
            _contentGrid.Dispose();
            // The window manager is returned last, after the grid that renders its workroom has
            // been closed and disposed.
            Application.ControllerManager.MultiWindowController.CloseEmbeddedWindowManager(_windowManager);
        }

        private void ShowView()
        {
            var view = Application.ControllerManager.MultiWindowController.CreateCustomView(Items, ViewLayout.ToArray(), _workroom.ViewSelector.SelectedView);
            _workroom.ViewSelector.SetSelectedView(view, false, VideoOS.RemoteClient.Application.Controllers.SelectionSetterLevel.Window);
        }

        /// <summary>
        /// The view holds each item at its index in the layout, so the selected view item's index names the item.
        /// </summary>
        private void ViewSelector_SelectedViewItemChanged(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.SelectedViewItemChangedEventArgs e)
        {
            // IndexOf gives -1 when the item is not in the view, and a null SelectedView also
            // gives -1. In that case SelectedItem becomes null unless some item's
            // IndexInViewLayout is -1. Example: ViewItems [a, b, c] and e.ViewItem c give 2, which
            // selects the item whose IndexInViewLayout is 2.
            int index = _workroom.ViewSelector.SelectedView?.ViewItems.IndexOf(e.ViewItem) ?? -1;
            SelectedItem = Items.FirstOrDefault(item => item.IndexInViewLayout == index);
            // Raised on every selection change, including when SelectedItem is null.
            SelectedItemChanged?.Invoke(this, new ViewControlItemArgs { ViewControlItem = SelectedItem });
        }
    }
}
