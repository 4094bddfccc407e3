/*
 * Binds the selected view of a workroom to a WPF grid of content holders. It builds one
 * ContentHolderBase per layout slot, keeps them in _contentHolders by grid index, and tracks at
 * most one selected holder and one maximized holder. The constructor subscribes to workroom, view
 * selector, window, view automation, option and global mouse events, and Close must run
 * UnsubscribeEvents to detach them again. Drag-enter checks and drops are routed by payload type
 * and by workspace state. Drops in Setup replace view items in the view and signal the view group
 * as modified, while drops in live or playback only place temporary view items. Most structural
 * changes run between FreezeUI and UnfreezeUI so that view updates stay suppressed until the
 * affected slots are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Extensions;
using VideoOS.RemoteClient.Application.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.BookmarkContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.EmptyContentType;
using VideoOS.RemoteClient.Application.Data.DragDrop;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.Data.DragDrop;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.RemoteClient.UI.Common.WPF.VideoPlayer.Export;
using VideoOS.RemoteClient.UI.Common.WPF.VideoPlayer.Playback;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;
using ViewGroup = VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup;
using DraggedContentTypeList = VideoOS.RemoteClient.Application.DragDrop.DraggedContentTypeList;

namespace VideoOS.RemoteClient.Application.UI.Content.Grid
{
    /// <summary>
    /// Maps each grid slot index to a content holder for one workroom. The number of slots follows
    /// the selected view's layout size, and a slot stays null when ContentTypesManager finds no
    /// content type for the view item placed there.
    /// </summary>
    public class ContentGrid : IDisposable
    {
        /// <summary>
        /// Kept in step with _contentGridWpf.SelectedGridControl: the selection methods set and
        /// clear both together, and UpdateGrid clears both before a rebuild.
        /// </summary>
        [CanBeNull] private ContentHolderBase _selectedContentHolder;
        /// <summary>
        /// At most one holder is maximized. While this is set, UpdateContentHoldersHiddenState
        /// hides every other non-null slot, and SelectContentHolder ignores requests for any other
        /// holder.
        /// </summary>
        [CanBeNull] private ContentHolderBase _maximizedContentHolder;
        /// <summary>
        /// The WPF grid that hosts each holder's control. It is created in the constructor, and
        /// only Dispose(true) disposes it.
        /// </summary>
        [CanBeNull] private ContentGridWpf _contentGridWpf;

        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(
            "Client");

        /// <summary>
        /// Set on the first Dispose(true) so the WPF control is disposed once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Mirrors the WPF control's hidden-by-parent notification; while true, every holder is
        /// forced hidden regardless of window state or maximize.
        /// </summary>
        private bool _hiddenByParent;
        /// <summary>
        /// Re-entrancy guard: UpdateGrid returns at once while this is set, so a view-item change
        /// raised during a rebuild cannot start a nested rebuild.
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// View item states that arrived while the workroom was not selected. RefreshGrid passes
        /// them to UpdateGrid once and then clears them, so they apply to a single rebuild.
        /// </summary>
        [CanBeNull] private IList<string> _lastViewItemStates;

        /// <summary>
        /// Requires a non-null workroom and caches its window manager and controller manager before
        /// subscribing, because the handlers read both through these properties.
        /// </summary>
        public ContentGrid([NotNull] IWorkroom workroom)
        {
            // Validates the argument before any member is read from it.
            workroom.NullCheck();
            Workroom = workroom;
            WindowManager = workroom.WindowManager;
            ControllerManager = WindowManager.ControllerManager;

            // The WPF control is created before any subscription so that its drag, remove-button,
            // size and hidden-by-parent events reach this grid.
            _contentGridWpf = new ContentGridWpf();
            _contentGridWpf.GridDragEnterEvent += ContentGrid_DragEnterEvent;
            _contentGridWpf.GridDragDropEvent += ContentGrid_DragDropEvent;
            _contentGridWpf.GridControlRemoveButtonClickedEvent += ContentGrid_GridControlRemoveButtonClickedEvent;
            _contentGridWpf.SizeChanged += ContentGrid_SizeChanged;
            // Forwards through the HiddenByParent setter, which re-evaluates every holder's hidden
            // state only when the value actually changes.
            _contentGridWpf.HiddenByParentChanged += (sender, hiddenByParent) => HiddenByParent = hiddenByParent;

            // Workspace state events remove temporary items just before Setup is entered, and
            // refresh remove buttons and selectability after each change.
            Workroom.WorkSpaceController.WorkspaceStateChanging += WorkSpaceController_WorkspaceStateChanging;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.ViewSelector.SelectedViewItemChangeRequest += ViewSelector_SelectedViewItemChangeRequest;
            Workroom.SelectionChanged += Workroom_SelectionChanged;
            Workroom.WorkSpaceItem.WorkSpaceModeChangingEvent += WorkSpaceItem_WorkSpaceModeChangingEvent;

            // A view change rebuilds the grid; a selected-item change only updates the hotspot
            // camera.
            ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            // Window state changes, such as minimizing, feed into each holder's hidden state.
            WindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;

            // View automation requests carry a workroom, and each handler acts only when that
            // workroom is this one.
            ControllerManager.ViewAutomation.MaximizeViewItemRequestEvent += ViewAutomation_MaximizeViewItemRequestEvent;
            ControllerManager.ViewAutomation.RestoreViewItemRequestEvent += ViewAutomation_RestoreViewItemRequestEvent;
            ControllerManager.ViewAutomation.ToggleViewItemMaximizedStateRequestEvent +=
                ViewAutomation_ToggleViewItemMaximizedStateRequestEvent;

            // Option events update the grid spacer border width.
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged +=
                GlobalViewSelection_SelectedViewItemChanged;

            // Hiding the mouse cursor clears every holder's mouse-over flag.
            HideMouseCursor.Instance.MouseVisibilityChanged += Instance_MouseVisibilityChanged;

            // Applies the current grid spacer option once here, because the OptionsLoaded and
            // OptionChanged handlers react only to later loads and changes.
            AssignOptionToControl();

            // Each global mouse move makes every non-null holder recheck whether the mouse is over
            // it.
            GlobalMouseHook.MouseMove += GlobalMouseHook_MouseMove;
        }

        /// <summary>
        /// Indexed by grid position. It starts empty, gets a new array of layout size in
        /// InitializeContentHolderFromViewItemStates, and is reset to empty in SetEmptyView.
        /// </summary>
        [NotNull] private ContentHolderBase[] _contentHolders = new ContentHolderBase[] { };
        /// <summary>
        /// SelectContentHolder returns at once while this is false.
        /// </summary>
        private bool _allowContentHolderSelected = true;
        /// <summary>
        /// Applied to every existing holder when it changes, and to each holder placed later in
        /// UpdateGridPosition.
        /// </summary>
        private bool _contentHolderToolBarEnabled = true;

        /// <summary>
        /// Start of the current on-screen interval reported by SendTelemetryEvent. It is reset when
        /// a new view is shown, when the workroom is selected, and when the workspace mode changes.
        /// </summary>
        private DateTime _contentOnScreenStartTime = DateTime.UtcNow;

        /// <summary>
        /// Application-wide selection shared across windows. It is compared with this workroom to
        /// choose whether a selection is set at Window or Application level.
        /// </summary>
        [CanBeNull]
        private IApplicationViewSelection GlobalViewSelection => ControllerManager.ApplicationController.GlobalViewSelection;

        private IViewSelector ViewSelector => Workroom.ViewSelector;
        public IWorkroom Workroom { get; }
        public IWindowManager WindowManager { get; }
        public IControllerManager ControllerManager { get; }

        /// <summary>
        /// Only disposes the WPF control. Event handlers are detached by Close, so Close has to run
        /// before Dispose to stop this grid from receiving events.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tears the grid down. It detaches every subscription first so no handler runs while
        /// holders close, reports on-screen time if this workroom is visible, closes every holder,
        /// and finally clears the workroom-level selection.
        /// </summary>
        public void Close()
        {
            UnsubscribeEvents();

            // A workroom that is not selected already reported its time in
            // Workroom_SelectionChanged when it was deselected, so telemetry is sent here only for
            // the visible one.
            if (ViewSelector.SelectedView != null && Workroom.IsSelected)
            {
                SendTelemetryEvent(ViewSelector.SelectedView);
            }

            // For views kept in memory, Workroom_SelectionChanged deactivates the holders when the
            // workroom is deselected. They are reactivated here before being closed.
            if (ViewSelector.SelectedView != null &&
                ViewSelector.SelectedView.KeepViewInMemory &&
                !Workroom.IsSelected)
            {
                foreach (ContentHolderBase contentHolder in _contentHolders.Where(x => x != null))
                {
                    contentHolder.Reactivated();
                }
            }

            // CloseContentHolder ignores null, so empty slots in the array are harmless here.
            foreach (ContentHolderBase contentHolder in _contentHolders)
            {
                CloseContentHolder(contentHolder);
            }

            ((WorkroomViewSelector)Workroom.ViewSelector).InternalOnlyClearViewSelection(
                SelectionClearLevel.Workroom);
        }

        /// <summary>
        /// A call with disposing false does nothing. Repeated calls are ignored once _disposed is
        /// set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                _contentGridWpf.Dispose();
            }
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions one for one, and adds the AddItem handler
        /// attached in UpdateGridWithNewView to the current view's item list. The lambda for
        /// HiddenByParentChanged is not among them.
        /// </summary>
        private void UnsubscribeEvents()
        {
            _contentGridWpf.GridDragEnterEvent -= ContentGrid_DragEnterEvent;
            _contentGridWpf.GridDragDropEvent -= ContentGrid_DragDropEvent;
            _contentGridWpf.GridControlRemoveButtonClickedEvent -= ContentGrid_GridControlRemoveButtonClickedEvent;
            _contentGridWpf.SizeChanged -= ContentGrid_SizeChanged;

            Workroom.WorkSpaceController.WorkspaceStateChanging -= WorkSpaceController_WorkspaceStateChanging;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.ViewSelector.SelectedViewItemChangeRequest -= ViewSelector_SelectedViewItemChangeRequest;
            Workroom.SelectionChanged -= Workroom_SelectionChanged;
            Workroom.WorkSpaceItem.WorkSpaceModeChangingEvent -= WorkSpaceItem_WorkSpaceModeChangingEvent;

            ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
            ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;

            WindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;

            ControllerManager.ViewAutomation.MaximizeViewItemRequestEvent -=
                ViewAutomation_MaximizeViewItemRequestEvent;
            ControllerManager.ViewAutomation.RestoreViewItemRequestEvent -= ViewAutomation_RestoreViewItemRequestEvent;
            ControllerManager.ViewAutomation.ToggleViewItemMaximizedStateRequestEvent -=
                ViewAutomation_ToggleViewItemMaximizedStateRequestEvent;

            ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            ControllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
            ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItemChanged -=
                GlobalViewSelection_SelectedViewItemChanged;

            // Only the current view's item list holds the AddItem handler, because
            // UpdateGridWithNewView moves it from the old view to the new one on every view
            // change.
            if (ViewSelector.SelectedView != null)
            {
                ViewSelector.SelectedView.ViewItems.AddItem -= ViewItems_AddItem;
            }

            HideMouseCursor.Instance.MouseVisibilityChanged -= Instance_MouseVisibilityChanged;
            GlobalMouseHook.MouseMove -= GlobalMouseHook_MouseMove;
        }

        /// <summary>
        /// Raised after a holder click has been turned into a selection and a hotspot update.
        /// </summary>
        public event EventHandler ClickEvent;
        /// <summary>
        /// Starts with an empty handler so that FireOnLocationAndSizeChangedEvent can invoke it
        /// without a null check.
        /// </summary>
        internal event SizeChangedEventHandler OnSizeChanged = (a, b) => { };

        protected virtual void FireClickEvent() => ClickEvent?.Invoke(this, new EventArgs());

        #region Source/Target options

        /// <summary>
        /// Changing the value pushes it to every current holder. UpdateGridPosition also applies it
        /// to each holder it places, so holders created later follow it too.
        /// </summary>
        public bool ContentHolderToolBarEnabled
        {
            get => _contentHolderToolBarEnabled;
            set
            {
                if (_contentHolderToolBarEnabled != value)
                {
                    _contentHolderToolBarEnabled = value;
                    UpdateContentHolderToolBarEnabledState();
                }
            }
        }

        /// <summary>
        /// Setting an unchanged value does nothing. A change re-evaluates the hidden state of all
        /// holders.
        /// </summary>
        internal bool HiddenByParent
        {
            get => _hiddenByParent;
            set
            {
                if (_hiddenByParent != value)
                {
                    _hiddenByParent = value;
                    UpdateContentHoldersHiddenState();
                }
            }
        }

        public ContentGridWpf WpfControl => _contentGridWpf;

        #endregion

        /// <summary>
        /// Lets each holder keep its mouse-over state right even when the mouse moves outside the
        /// grid's own controls; null slots are skipped.
        /// </summary>
        private void GlobalMouseHook_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            foreach (ContentHolderBase contentHolder in _contentHolders)
            {
                if (contentHolder != null)
                {
                    contentHolder.CheckMouseOverState();
                }
            }
        }

        /// <summary>
        /// Hiding the cursor clears every holder's mouse-over flag. Making the cursor visible again
        /// changes nothing here, and the flags come back through the mouse-move checks.
        /// </summary>
        private void Instance_MouseVisibilityChanged(object sender, MouseVisibilityEventArgs e)
        {
            if (!e.IsMouseVisible)
            {
                HideContentToolbar();
            }
        }

        /// <summary>
        /// Selects the clicked holder with deselectIfNotSelectable and forceGlobalSelection set, so
        /// clicking a non-selectable holder outside Setup clears the current selection. It then
        /// points the hotspot at the holder's camera and raises ClickEvent.
        /// </summary>
        private void ContentHolder_ClickEvent(object sender, EventArgs e)
        {
            var theContentHolder = (ContentHolderBase) sender;
            SelectContentHolder(theContentHolder, true, false, false, true);
            UpdateHotspotCamera(theContentHolder);

            this.FireClickEvent();
        }

        /// <summary>
        /// Picks a camera id in priority order: the holder's active camera, then a camera view
        /// item's CameraId, then the embedded camera of a platform view item whose DisplayName is
        /// "VideoPreview". In Setup, or when none of these gives a non-empty id, the hotspot is
        /// left unchanged. Example: a CameraViewItem whose ActiveCameraId is empty falls through to
        /// its CameraId.
        /// </summary>
        private void UpdateHotspotCamera(ContentHolderBase contentHolder)
        {
            if (contentHolder != null && Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                var cameraId = Guid.Empty;
                if (contentHolder.ActiveCameraId != Guid.Empty)
                {
                    cameraId = contentHolder.ActiveCameraId;
                }
                else if (contentHolder.ViewItem is CameraViewItem cam)
                {
                    cameraId = cam.CameraId;
                }
                else if (contentHolder.ViewItem is PlatformViewItem { DisplayName: "VideoPreview" } viewItemPlatformViewItem)
                {
                    cameraId = viewItemPlatformViewItem.EmbeddedCameraId;
                }

                if (cameraId != Guid.Empty)
                {
                    // The id is resolved against the server configuration, and the result is
                    // handed to the workroom's hotspot controller.
                    Camera camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration
                        .GetCamera(cameraId);
                    Workroom.HotspotController.UpdateHotspotCamera(camera);
                }
            }
        }

        /// <summary>
        /// Double-click toggles the state. A maximizable holder that is not yet maximized gets
        /// maximized; double-clicking the maximized holder, or any non-maximizable holder, restores
        /// the grid.
        /// </summary>
        private void ContentHolder_DoubleClickEvent(object sender, EventArgs e)
        {
            var theContentHolder = (ContentHolderBase) sender;

            if (theContentHolder != _maximizedContentHolder && theContentHolder.Maximizable)
            {
                MaximizeContentHolder(theContentHolder);
            }
            else
            {
                RestoreContentHolder();
            }
        }

        /// <summary>
        /// Selects with refocus but without deselecting on non-selectable holders and without
        /// forcing global selection, unlike a click.
        /// </summary>
        private void ContentHolder_SelectRequestEvent(object sender, EventArgs e)
        {
            var theContentHolder = (ContentHolderBase) sender;
            SelectContentHolder(theContentHolder, false, true, false, false);
        }

        /// <summary>
        /// A holder's request to drop its selection forces the cleared selection through to the
        /// view selector.
        /// </summary>
        private void ContentGrid_DeselectRequestEvent(object sender, EventArgs e)
        {
            DeselectContentHolder(true);
        }

        /// <summary>
        /// Non-maximizable holders ask in vain: the request is ignored, and nothing is restored
        /// either.
        /// </summary>
        private void ContentHolder_MaximizeRequestEvent(object sender, EventArgs e)
        {
            var theContentHolder = (ContentHolderBase) sender;
            if (theContentHolder.Maximizable)
            {
                MaximizeContentHolder(theContentHolder);
            }
        }

        /// <summary>
        /// A restore request from any holder other than the maximized one is ignored, so it cannot
        /// undo another holder's maximize.
        /// </summary>
        private void ContentHolder_RestoreRequestEvent(object sender, EventArgs e)
        {
            var theContentHolder = (ContentHolderBase) sender;
            if (theContentHolder == _maximizedContentHolder)
            {
                RestoreContentHolder();
            }
        }

        #region contentGrid event handlers
        /// <summary>
        /// Indexes outside the current slot array are ignored; a valid index replaces that slot
        /// with an empty view item and signals the view group.
        /// </summary>
        private void ContentGrid_GridControlRemoveButtonClickedEvent(object sender,
            GridControlRemoveButtonClickedEventArgs e)
        {
            if (e.Index >= 0 && e.Index < _contentHolders.Length)
            {
                ReplaceWithEmptyViewItem(e.Index, true);
            }
        }

        /// <summary>
        /// Clears the selection, puts a fresh empty view item marked dirty at the position in the
        /// selected view, and rebuilds only that slot. With signalViewModified, the application is
        /// told that the containing view group changed, and this grid is passed as CustomData so
        /// listeners can recognise the source.
        /// </summary>
        private void ReplaceWithEmptyViewItem(int position, bool signalViewModified)
        {
            DeselectContentHolder(true);

            var emptyViewItem = (EmptyViewItem)ContentTypesManager.EmptyContentType.GenerateViewItem();
            emptyViewItem.SetDirty();
            ViewSelector.SelectedView.ViewItems.ReplaceAt(position, emptyViewItem);

            UpdateGridPosition(ViewSelector.SelectedView.ViewItems, position, null);

            if (signalViewModified)
            {
                ViewGroup viewGroup =
                    ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(
                        ViewSelector.SelectedView);
                var viewGroupEvent = new ViewGroupEventArgs(viewGroup) {CustomData = this};
                ControllerManager.ApplicationController.ViewGroupModified(viewGroupEvent);
            }
        }
        #endregion

        #region Drag Drop related

        /// <summary>
        /// Reports back through e.AllowDrop whether the current payload may be dropped on the
        /// hovered slot.
        /// </summary>
        private void ContentGrid_DragEnterEvent(object sender, DragEnterEventArgs e)
        {
            e.AllowDrop = DragEnterDropAllowed(e.DragData, e.GridIndex, e.DragEventArgs);
        }

        /// <summary>
        /// Decides whether a drag over a slot may end in a drop. It records this workroom as the
        /// multi-window drag-over target, marks any WPF drag event handled, applies the Setup-mode
        /// window restrictions, and then dispatches on the payload type to one of the
        /// ComputeDropEffect helpers. Payload types not listed are refused.
        /// </summary>
        private bool DragEnterDropAllowed(object dragData, int dropPosition, System.Windows.DragEventArgs dragEventArgs)
        {
            // Set before any check because HandleDrop reads the drag-over workroom later, and
            // ComputeDropEffectForSwappedContentTypeBase writes the hovered position into it.
            ControllerManager.MultiWindowController.DragOverInfo = new DragOverWorkroomInfo(Workroom);

            // Null when DropDataFromWpfPlugin simulates this check without a WPF drag event.
            if (dragEventArgs != null)
            {
                dragEventArgs.Handled = true;
            }

            // In Setup, overlay buttons require the root window manager to be the main window
            // manager, and every other payload requires this window itself to be the main window.
            if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                if (dragData is DraggedOverlayButtonList)
                {
                    if (!(Workroom.WindowManager.GetRootWindowManager is IMainWindowManager))
                    {
                        // Only the root window can have access to overlay buttons.
                        return false;
                    }
                }
                else if (!(Workroom.WindowManager is IMainWindowManager))
                {
                    // Pop-up and floating windows can not be in setup mode
                    return false;
                }
            }

            if (dragData is DraggedOverlayButtonList)
            {
                return ComputeDropEffectForDraggedOverlayButtons(dropPosition);
            }

            if (dragData is DraggedDeviceIdList)
            {
                return ComputeDropEffectForDraggedContentTypeBase(dropPosition);
            }

            if (dragData is DraggedContentTypeList)
            {
                return ComputeDropEffectForDraggedContentTypeBase(dropPosition);
            }

            // A string is first tried as serialized drag data. If it deserializes, only platform
            // content types are accepted, and outside Setup only when they allow it. A string that
            // does not deserialize goes to the content-type check, and HandleDrop later parses it
            // as a Guid.
            if (dragData is string dataString)
            {
                DragDataBase deserializeResult = DragDataBase.Deserialize(dataString);

                if (deserializeResult != null)
                {
                    if (deserializeResult is PlatformContentTypesDragData pctDragData)
                    {
                        if ((Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                            ||
                            (pctDragData.AllowDropInNonSetupMode))
                        {
                            return ComputeDropEffectForDraggedContentTypeBase(dropPosition);
                        }
                    }
                    return false;
                }

                return ComputeDropEffectForDraggedContentTypeBase(dropPosition);
            }

            if (dragData is ContentTypeBase)
            {
                return ComputeDropEffectForDraggedContentTypeBase(dropPosition);
            }

            // A bare Guid is a dragged view id, which can only go to a smart wall view.
            if (dragData is Guid)
            {
                return ComputeDropEffectForDraggedView();
            }

            // A view item dragged out of a slot is checked as a swap, which has no per-slot type
            // limit.
            if (dragData is DraggedViewItem)
            {
                return ComputeDropEffectForSwappedContentTypeBase(dropPosition);
            }

            return false;
        }

        /// <summary>
        /// Allowed only in Setup, only onto a slot whose view item type is exactly CameraViewItem
        /// (the exact type comparison refuses derived types), and only when the view group is
        /// absent or not read-only.
        /// </summary>
        private bool ComputeDropEffectForDraggedOverlayButtons(int dropPosition)
        {
            bool isAllowed = false;
            if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                // A null slot gives a null type, which fails the comparison below.
                Type contentHolderType = _contentHolders[dropPosition]?.ViewItem.GetType();
                if (contentHolderType == typeof(CameraViewItem))
                {
                    View view = ViewSelector.SelectedView;
                    ViewGroup viewGroup =
                        ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(
                            view);
                    if (viewGroup == null || !viewGroup.ReadOnly)
                    {
                        isAllowed = true;
                    }
                }
            }

            return isAllowed;
        }

        /// <summary>
        /// Refuses the drop when there is no view or view group, when the group is a smart wall,
        /// when the index is outside the view items, or when a read-only group is in Setup.
        /// Otherwise Setup accepts any slot, while live or playback accepts only slots holding
        /// exactly a camera or an empty view item. Example: dropping a camera on slot 2 of a
        /// four-item view in Live, where slot 2 holds a camera item, is allowed.
        /// </summary>
        private bool ComputeDropEffectForDraggedContentTypeBase(int gridIndex)
        {
            bool isAllowed = false;
            View view = ViewSelector.SelectedView;
            ViewGroup viewGroup =
                ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(
                    view);

            if (view == null || viewGroup == null ||
                viewGroup.ViewGroupType == ViewGroup.ViewGroupTypes.SmartWall ||
                gridIndex < 0 || gridIndex >= view.ViewItems.Count ||
                (viewGroup.ReadOnly && Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup))
            {
                isAllowed = false;
            }
            else if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                isAllowed = true;
            }
            else
            {
                Type theType = view.ViewItems[gridIndex].GetType();
                if (theType == typeof(CameraViewItem)
                    || theType == typeof(EmptyViewItem)
                    )
                {
                    isAllowed = true;
                }
                else
                {
                    isAllowed = false;
                }
            }

            return isAllowed;
        }

        /// <summary>
        /// Uses the same gate as ComputeDropEffectForDraggedContentTypeBase but without the
        /// per-slot type limit. On success it broadcasts this process as the drop target through
        /// DragDropHelper.
        /// </summary>
        private bool ComputeDropEffectForSwappedContentTypeBase(int gridIndex)
        {
            bool isAllowed = false;
            // The hovered index is recorded for the grid splitter even when the drop is then
            // refused.
            ControllerManager.MultiWindowController.DragOverInfo.DragOverPosition = gridIndex; //For showing grid splitter.
            View view = ViewSelector.SelectedView;
            ViewGroup viewGroup =
                ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(
                    view);

            if (view != null && viewGroup != null &&
                viewGroup.ViewGroupType != ViewGroup.ViewGroupTypes.SmartWall &&
                gridIndex >= 0 && gridIndex < view.ViewItems.Count &&
                (!viewGroup.ReadOnly || Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup))
            {
                DragDropHelper.BroadcastDropTargetSmartClientProcessId();
                isAllowed = true;
            }

            return isAllowed;
        }

        /// <summary>
        /// A view dragged as its Guid may only be dropped outside Setup onto a smart wall view, and
        /// only if the monitor showing this view grants Operate. When no monitor is found,
        /// Monitor.NotAnObject is used instead, so the permission check needs no null test.
        /// </summary>
        private bool ComputeDropEffectForDraggedView()
        {
            var isAllowed = false;
            View view = ViewSelector.SelectedView;

            if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup && view != null &&
                view.ViewType == View.ViewTypes.SmartWall)
            {
                Monitor monitor = ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(view.Id) ??
                                  Monitor.NotAnObject;
                isAllowed = monitor.Permission.HasFlag(Permission.Operate);
            }

            return isAllowed;
        }

        /// <summary>
        /// Forwards the payload, slot and drop point from the WPF grid to HandleDrop.
        /// </summary>
        private void ContentGrid_DragDropEvent(object sender, DragDropEventArgs e)
        {
            HandleDrop(e.DragData, e.GridIndex, e.DropPoint);
        }

        /// <summary>
        /// Applies a drop that DragEnterDropAllowed accepted. Holding Ctrl at drop time makes a
        /// view-item swap a copy, leaving the source slot unchanged. Setup drops go to
        /// DropSwappedViewItem or DropContentTypeInSetupMode; other states use the drag-over
        /// workroom recorded during drag-enter and route by payload type.
        /// </summary>
        private void HandleDrop(object dragData, int dropPosition, Point dropPoint)
        {
            // Compares for exactly Control, so Ctrl pressed together with Shift or Alt does not
            // count as a copy.
            bool isCtrlPressed = System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control;

            if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                if (dragData is DraggedViewItem)
                {
                    DropSwappedViewItem(dropPosition, dragData as DraggedViewItem, isCtrlPressed);
                }
                else
                {
                    // In Setup, a string that deserializes but is not platform drag data is
                    // dropped without effect. A string that does not deserialize but parses as a
                    // Guid is treated as a one-item device id list.
                    if (dragData is string dataString)
                    {
                        DragDataBase deserializeResult = DragDataBase.Deserialize(dataString);

                        if (deserializeResult != null)
                        {
                            if (deserializeResult is PlatformContentTypesDragData pctDragData)
                            {
                                DropContentTypeInSetupMode(pctDragData, dropPosition, dropPoint);
                            }
                        }
                        else if (Guid.TryParse(dataString, out var id))
                        {
                            var draggedDataList = new DraggedDeviceIdList();
                            draggedDataList.Add(id);
                            DropContentTypeInSetupMode(draggedDataList, dropPosition, dropPoint);
                        }
                    }
                    else
                    {
                        DropContentTypeInSetupMode(dragData, dropPosition, dropPoint);
                    }
                }

                // Called after every Setup drop, whichever branch above ran.
                SCEnvironmentManager.SmartClientConfigurationReloadEnd();
            }
            else
            {
                // Outside Setup, the drop acts only if drag-enter recorded a workroom target;
                // otherwise nothing happens, including the reload-end call.
                if (ControllerManager.MultiWindowController.DragOverInfo is DragOverWorkroomInfo dragInfo)
                {
                    IWorkroom dragOverWorkroom = dragInfo.DragOverWorkroom;

                    if (dragData is DraggedDeviceIdList)
                    {
                        // Camera list drops need CameraViewItem among the plugin view item types,
                        // and are ignored when the drag-over workroom shows a smart wall view.
                        if (ViewItemBase.PluginTypes.Contains(typeof(CameraViewItem)))
                        {
                            View.ViewTypes viewType = dragOverWorkroom.ViewSelector.SelectedView.ViewType;
                            if (viewType != View.ViewTypes.SmartWall)
                            {
                                var draggedCameraIdList = dragData as DraggedDeviceIdList;
                                DropCameraListInNonSetupMode(dropPosition, draggedCameraIdList);
                            }
                        }
                    }
                    else if (dragData is Guid guid)
                    {
                        DropViewInNonSetupMode(guid);
                    }
                    else if (dragData is string)
                    {
                        // A string that deserializes as platform drag data is shown temporarily
                        // only if it allows drops outside Setup. A string that does not
                        // deserialize but parses as a Guid shows that camera temporarily in the
                        // drop slot.
                        DragDataBase deserializeResult = DragDataBase.Deserialize((string)dragData);

                        if (deserializeResult != null)
                        {
                            if (deserializeResult is PlatformContentTypesDragData pctDragData)
                            {
                                if (pctDragData.AllowDropInNonSetupMode)
                                {
                                    DropPlatformContentTypeInNonSetupMode(pctDragData, dropPosition);
                                }
                            }
                        }
                        else if (ViewItemBase.PluginTypes.Contains(typeof(CameraViewItem)))
                        {
                            var draggedData = (string) dragData;
                            var cameraId = Guid.Empty;
                            if (Guid.TryParse(draggedData, out cameraId))
                            {
                                ShowCameraTemporarily(dropPosition, cameraId);
                            }
                        }
                    }
                    else if (dragData is DraggedViewItem)
                    {
                        View.ViewTypes viewType = dragOverWorkroom.ViewSelector.SelectedView.ViewType;
                        if (viewType != View.ViewTypes.SmartWall)
                        {
                            DropSwappedViewItem(dropPosition, dragData as DraggedViewItem, isCtrlPressed);
                        }
                    }

                    SCEnvironmentManager.SmartClientConfigurationReloadEnd();
                }
            }
        }

        /// <summary>
        /// Entry point for WPF plugin controls. It maps the target control to its grid index and
        /// applies the swap check, recording this workroom as the drag-over target first, as
        /// DragEnterDropAllowed does.
        /// </summary>
        public bool ComputeDropEffectForDraggedViewItem(IContentHolderControlBase draggedTo)
        {
            if (draggedTo != null)
            {
                ControllerManager.MultiWindowController.DragOverInfo = new DragOverWorkroomInfo(Workroom);
                int gridIndex = _contentGridWpf.GetGridIndex(draggedTo);
                return this.ComputeDropEffectForSwappedContentTypeBase(gridIndex);
            }

            return false;
        }

        /// <summary>
        /// Re-runs the swap check for the target control before applying it, reading Ctrl at this
        /// moment to choose between swap and copy.
        /// </summary>
        public void DropSwappedViewItemFromWpfPlugin(DraggedViewItem viewItem, IContentHolderControlBase droppedTo)
        {
            if (this.ComputeDropEffectForDraggedViewItem(droppedTo))
            {
                var isCtrlPressed = System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control;
                if (viewItem != null && droppedTo != null)
                {
                    int gridIndex = _contentGridWpf.GetGridIndex(droppedTo);
                    this.DropSwappedViewItem(gridIndex, viewItem, isCtrlPressed);
                }
            }
        }

        /// <summary>
        /// Lets WPF plugins drop arbitrary payloads. A control that is not in the grid (negative
        /// index) is ignored, and the drag-enter check runs again before HandleDrop.
        /// </summary>
        public void DropDataFromWpfPlugin(object dragData, IContentHolderControlBase droppedTo, Point dropPoint)
        {
            if (dragData != null && droppedTo != null)
            {
                int gridIndex = _contentGridWpf.GetGridIndex(droppedTo);
                if (gridIndex < 0)
                {
                    return;
                }

                bool enter = DragEnterDropAllowed(dragData, gridIndex, null); // simulate check that would have been done in a normal DragDrop draw for drop effects
                if (enter)
                {
                    this.HandleDrop(dragData, gridIndex, dropPoint);
                }
            }
        }

        /// <summary>
        /// Handles Setup drops by payload kind. An overlay button is handed to the camera holder at
        /// the drop slot together with the drop point. A device list fills the drop slot and then
        /// the following empty slots. A platform or named content type creates one view item at the
        /// slot. Any change to the view's items ends with one view-group modified signal.
        /// </summary>
        private void DropContentTypeInSetupMode(object dragData, int dropPosition, Point dropPoint)
        {
            bool viewGroupModified = false;

            var overlayButtonActions = dragData as DraggedOverlayButtonList;
            var deviceIdList = dragData as DraggedDeviceIdList;
            var contentTypes = dragData as DraggedContentTypeList;
            var pcdd = dragData as PlatformContentTypesDragData;

            if (overlayButtonActions != null)
            {
                // Only the first entry of the overlay button list is used. A non-string entry, or
                // a name whose action lacks the overlay capability, is ignored.
                string actionName = overlayButtonActions[0] as string;
                IOverlayButtonCapability action = null;
                if (actionName != null)
                {
                    action = ActionsManager.GetAction(actionName) as IOverlayButtonCapability;
                }

                if (action != null)
                {
                    var cvi = _contentHolders[dropPosition]?.ViewItem as CameraViewItem;
                    if (cvi != null)
                    {
                        // The camera holder is looked up through the view item for this workroom
                        // rather than taken from the slot array.
                        var cch = cvi.GetContentHolder(Workroom) as CameraContentHolder;
                        if (cch != null)
                        {
                            // Drop coordinates are truncated to whole pixels; for example (120.7,
                            // 45.2) becomes (120, 45).
                            cch.OverlayButtonDropped(action, new System.Drawing.Point((int) dropPoint.X, (int) dropPoint.Y));
                        }
                    }
                }
            }
            else if (deviceIdList != null)
            {
                // Ids not found in the server configuration are skipped, so the device list can be
                // shorter than the dragged id list.
                List<Device> devices = new List<Device>();
                foreach (Guid draggedId in deviceIdList)
                {
                    Device device =
                        ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(
                            draggedId);
                    if (device != null)
                    {
                        devices.Add(device);
                    }
                }

                AddDroppedDeviceList(ref viewGroupModified, dropPosition, devices);
                // After a single-device drop the drop slot is selected with refocus and global
                // selection forced; a multi-device drop clears the selection instead.
                if (devices.Count == 1 && _contentHolders[dropPosition] != null)
                {
                    // Assumption is that if there is a single device, we want to show the View Properties.
                    SelectContentHolder(_contentHolders[dropPosition], true, true, false, true, false);
                }
                else
                {
                    DeselectContentHolder(true);
                }
            }
            else if (pcdd != null || contentTypes != null)
            {
                ContentTypeBase contentType = null;
                if (pcdd != null)
                {
                    // Only the first dragged content type is used. Its Id string is parsed as a
                    // Guid and matched against the view item plugins of feature-flag-enabled
                    // plugin definitions.
                    var pluginId = new Guid(pcdd.ContentTypes[0].Id);

                    foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                    {
                        if (pluginDefinition.ViewItemPlugins != null)
                        {
                            if (((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                            {
                                foreach (ViewItemPlugin viewItemPlugin in pluginDefinition.ViewItemPlugins)
                                {
                                    if (viewItemPlugin.Id == pluginId)
                                    {
                                        contentType = new PlatformContentType(viewItemPlugin);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only the first type name is used. It is resolved with Type.GetType, so it
                    // must be a name that call can load.
                    string contentTypeName = contentTypes[0];
                    Type contentTypeType = Type.GetType(contentTypeName);

                    // nonPublic set to true allows content types whose parameterless constructor
                    // is not public. An instance that is not a ContentTypeBase gives null, and
                    // then nothing is dropped.
                    contentType = Activator.CreateInstance(contentTypeType, true) as ContentTypeBase;
                }

                if (contentType != null)
                {
                    // The content type builds the item for the selected view and the drop
                    // position.
                    ViewItemBase viewItemBase = contentType.GenerateViewItem(ViewSelector.SelectedView.Id, dropPosition);

                    if (viewItemBase != null)
                    {
                        // The selection is cleared without forcing, because the slot is about to
                        // get a new holder.
                        DeselectContentHolder(false);

                        // With view updates frozen, ViewItems_AddItem skips its full refresh while
                        // the item is replaced; only the single slot is rebuilt below.
                        FreezeUI();

                        try
                        {
                            // Known plugin types and platform view items are inserted as they are.
                            // Any other type is stored as an UnknownViewItem built from its
                            // serialized XML.
                            if (ViewItemBase.PluginTypes.Contains(viewItemBase.GetType())
                                ||
                                viewItemBase.GetType() == typeof(PlatformViewItem))
                            {
                                // Dragged properties are set on a platform item before it enters
                                // the view, and ConfigCompleteInit runs only after it has been
                                // inserted.
                                if (viewItemBase.GetType() == typeof(PlatformViewItem))
                                {
                                    PlatformContentTypesDragData pctDragData = pcdd;
                                    if (pctDragData.ContentTypes[0].Properties != null)
                                    {
                                        foreach (PlatformContentTypesDragData.ContentType.ContentTypeProperty property in
                                            pctDragData.ContentTypes[0].Properties)
                                        {
                                            ((PlatformViewItem) viewItemBase).SetProperty(property.Key, property.Value);
                                        }
                                    }
                                }

                                ViewSelector.SelectedView.ViewItems.ReplaceAt(dropPosition, viewItemBase);

                                if (viewItemBase.GetType() == typeof(PlatformViewItem))
                                {
                                    ((PlatformViewItem)viewItemBase).ConfigCompleteInit();
                                }
                            }
                            else
                            {
                                XmlNode viewItemNode = GetViewItemXmlNode(viewItemBase);
                                ViewSelector.SelectedView.ViewItems.ReplaceAt(dropPosition,
                                    new UnknownViewItem(viewItemNode));
                            }
                        }
                        finally
                        {
                            UnfreezeUI();
                        }

                        // The item is marked dirty and the group flagged as modified only after
                        // the UI is unfrozen.
                        viewItemBase.SetDirty();
                        viewGroupModified = true;

                        // Rebuilds just the drop slot so its holder matches the new item.
                        UpdateGridPosition(ViewSelector.SelectedView.ViewItems, dropPosition, null);

                        // The new holder is selected if a content type produced one for the slot.
                        if (_contentHolders[dropPosition] != null)
                        {
                            SelectContentHolder(_contentHolders[dropPosition], true, true, false, true, false);
                        }
                    }
                }
            }

            // One signal covers all changes made by this drop.
            if (viewGroupModified)
            {
                SignalChangesToViewGroup();
            }
        }

        /// <summary>
        /// Notifies the application that the view group of the selected view changed, with this
        /// grid as CustomData. Nothing happens when no group contains the view.
        /// </summary>
        private void SignalChangesToViewGroup()
        {
            ViewGroup viewGroup =
                ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(
                    ViewSelector.SelectedView);
            if (viewGroup != null)
            {
                var viewGroupEvent = new ViewGroupEventArgs(viewGroup) {CustomData = this};
                ControllerManager.ApplicationController.ViewGroupModified(viewGroupEvent);
            }
        }

        /// <summary>
        /// Puts the dragged view on the video wall monitor that currently shows this grid's view,
        /// addressed through the monitor's parent wall id. The monitor has to grant Operate.
        /// </summary>
        private void DropViewInNonSetupMode(Guid draggedViewId)
        {
            if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                return;
            }

            VideoWallManager videoWallManager = ControllerManager.ApplicationController.VideoWallManager;
            View selectedView = ViewSelector.SelectedView;
            if (selectedView != null && videoWallManager != null)
            {
                Guid currentViewId = ViewSelector.SelectedView.Id;

                Monitor currentMonitor = videoWallManager.GetMonitorByViewId(currentViewId);
                if (currentMonitor != null && currentMonitor.Permission.HasFlag(Permission.Operate))
                {
                    videoWallManager.SetView(currentMonitor.Parent.Id, currentMonitor, draggedViewId);
                }
            }
        }

        /// <summary>
        /// Moves or copies a view item dragged from a slot, possibly in another window or process,
        /// into dropPosition. The item is rebuilt from its XML with a new Id. Outside Setup both
        /// slots get temporary items; in Setup the view itself is changed and the group is
        /// signalled. Without Ctrl, and when the drag began in this window and process, the
        /// target's previous content goes back to the source index, which makes the drop a swap.
        /// </summary>
        private void DropSwappedViewItem(int dropPosition, DraggedViewItem draggedSwapedViewItem,
            bool isCtrlPressed)
        {
            if (draggedSwapedViewItem == null)
                return;

            int currentProcessId = Process.GetCurrentProcess().Id;
            Guid currentWindowId = Workroom.WindowManager.WindowId;
            // Same index, window and process means the item was dropped where it started, so
            // nothing changes.
            if ((draggedSwapedViewItem.DraggedIndex == dropPosition) && (currentWindowId == draggedSwapedViewItem.WindowId) &&
                (currentProcessId == draggedSwapedViewItem.StartingDragProcessId)) //Avoid dragging to same position.
                return;

            // The drop proceeds only while the workspace controller reports live or playback.
            if (!Workroom.WorkSpaceController.IsLiveOrPlayback)
            {
                return;
            }

            // The dragged item is rebuilt before the target check; an empty target slot then
            // aborts the drop.
            ViewItemBase draggedViewItem = GenerateViewItemFrom(draggedSwapedViewItem.ViewItemXml);
            if (_contentHolders[dropPosition] == null)
            {
                return;
            }

            // The target's current item is cloned with IsDragging serialization data so it can be
            // reinserted at the source index, independent of the holder that is about to be
            // replaced.
            ViewItemBase currentViewItem = CloneViewItemForDrop(_contentHolders[dropPosition].ViewItem);

            FreezeUI();
            try
            {
                // The selection is remembered by its index in the globally selected view and
                // restored at the end, because replacing slots rebuilds their holders.
                var selectedIndex = GetGlobalSelectedContentHolderIndex();
                // A fresh Id keeps the dropped copy distinct from the item it came from.
                draggedViewItem.Id = Guid.NewGuid();

                if (Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    // The source slot is overwritten only if placing the dragged item succeeded.
                    // Selection is restored once at the end, not after each temporary placement.
                    if (ShowViewItemTemporarily(dropPosition, draggedViewItem, false))
                    {
                        if (!isCtrlPressed &&
                            (currentWindowId == draggedSwapedViewItem.WindowId) &&
                            (currentProcessId == draggedSwapedViewItem.StartingDragProcessId))
                        {
                            ShowViewItemTemporarily(draggedSwapedViewItem.DraggedIndex, currentViewItem, false);
                        }
                    }
                }
                else
                {
                    ReplaceViewItemAt(ViewSelector.SelectedView.ViewItems, dropPosition, draggedViewItem);
                    draggedViewItem.SetDirty();

                    // In Setup the swap-back also requires the main window, so the view is not
                    // changed from a pop-up window.
                    if (!isCtrlPressed && Workroom.WindowManager is IMainWindowManager &&
                        (currentWindowId == draggedSwapedViewItem.WindowId) &&
                        (currentProcessId == draggedSwapedViewItem.StartingDragProcessId))
                    {
                        currentViewItem.Id = Guid.NewGuid();
                        ReplaceViewItemAt(ViewSelector.SelectedView.ViewItems, draggedSwapedViewItem.DraggedIndex,
                            currentViewItem);
                        currentViewItem.SetDirty();
                    }

                    SignalChangesToViewGroup();
                }

                // Reselects whatever now sits at the remembered index, without global selection.
                SetSelectedContentHolderBy(selectedIndex);
            }
            finally
            {
                UnfreezeUI();
            }
        }

        /// <summary>
        /// Parses the XML carried by the drag and lets ViewItemBase create the matching view item
        /// type from the root element.
        /// </summary>
        private static ViewItemBase GenerateViewItemFrom(string viewItemXml)
        {
            var viewItemDocument = new XmlDocument();
            viewItemDocument.LoadXml(viewItemXml);
            ViewItemBase viewItemBase =
                ViewItemBase.GenerateViewItem(viewItemDocument.DocumentElement);

            return viewItemBase;
        }

        /// <summary>
        /// Turning view updates off makes ViewItems_AddItem skip its full refresh; every caller
        /// pairs this with UnfreezeUI in a finally block.
        /// </summary>
        private void FreezeUI()
        {
            Workroom.ViewSelector.EnableViewUpdate = false;
        }

        private void UnfreezeUI()
        {
            Workroom.ViewSelector.EnableViewUpdate = true;
        }

        /// <summary>
        /// Replaces the item in the list and rebuilds only that slot's holder.
        /// </summary>
        private void ReplaceViewItemAt(ConfigurationItemList viewItemList, int viewItemPosition,
            ViewItemBase newViewItem)
        {
            viewItemList.ReplaceAt(viewItemPosition, newViewItem);
            UpdateGridPosition(viewItemList, viewItemPosition, null);
        }

        // Creates an independent copy of viewItem by serialization and creating a new viewItem to receive the value of
        // the old one, by deserialization.
        private static ViewItemBase CloneViewItemForDrop(ViewItemBase currentViewItem)
        {
            return CloneViewItem(currentViewItem, new OfflineSerializationData { IsDragging = true });
        }

        // Creates an independent copy of viewItem by serialization/deserialization.
        private static ViewItemBase CloneViewItem(ViewItemBase currentViewItem, OfflineSerializationData offlineData)
        {
            // Serializes the item to UTF-8 XML in memory, selects the root viewitem element, and
            // creates a new item from its outer XML. The returned object is a separate instance
            // with the same serialized content.
            using (var stringWriter = new MemoryStream())
            {
                var xmlWriter = new XmlTextWriter(stringWriter, Encoding.UTF8);
                currentViewItem.Serialize(xmlWriter, offlineData);
                xmlWriter.Flush();
                // The stream is rewound so XmlDocument.Load reads from the beginning of what was
                // just written.
                stringWriter.Position = 0;
                var viewDocument = new XmlDocument();
                viewDocument.Load(stringWriter);
                // The absolute path expects the serialized root element to be named viewitem.
                XmlNode viewItemNode = viewDocument.SelectSingleNode("/viewitem");
                xmlWriter.Close();

                var viewItemDocument = new XmlDocument();
                viewItemDocument.LoadXml(viewItemNode.OuterXml);
                currentViewItem = ViewItemBase.GenerateViewItem(viewItemDocument.DocumentElement);
            }

            return currentViewItem;
        }

        /// <summary>
        /// Fills slots from dropPosition onwards with the dragged cameras. The position advances on
        /// every iteration, but the camera index advances only when a slot accepts the camera.
        /// Example: three cameras dropped at slot 1 of a four-slot grid whose slot 2 holds neither
        /// a camera nor an empty item go to slots 1 and 3, and the third camera is not placed.
        /// </summary>
        private void DropCameraListInNonSetupMode(int dropPosition, DraggedDeviceIdList draggedCameraIdList)
        {
            if (Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                return;
            }

            if (draggedCameraIdList == null || draggedCameraIdList.Count == 0)
            {
                return;
            }

            for (int draggedIndex = 0, position = dropPosition;
                position < _contentHolders.Length && draggedIndex < draggedCameraIdList.Count;
                position++)
            {
                Guid deviceId = draggedCameraIdList[draggedIndex];

                // Only allow drop using the %LiveDefault logics from the 'Overview' tab.
                bool isDropAllowed = ShowCameraTemporarily(position, deviceId);
                if (isDropAllowed)
                {
                    draggedIndex++;
                }
            }
        }

        /// <summary>
        /// Finds the view item plugin whose Id matches the first dragged content type, builds a
        /// platform view item, applies the dragged properties, shows the item temporarily at the
        /// slot and then completes its configuration. If no plugin matches, the grid is left
        /// unchanged.
        /// </summary>
        private void DropPlatformContentTypeInNonSetupMode(
            PlatformContentTypesDragData platformContentTypesDragData,
            int dropPosition)
        {
            ContentTypeBase contentType = null;
            if (platformContentTypesDragData != null)
            {
                var pluginId = new Guid(platformContentTypesDragData.ContentTypes[0].Id);

                foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                {
                    if (pluginDefinition.ViewItemPlugins != null)
                    {
                        if (((SCEnvironmentManager)EnvironmentManager.Instance).CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (ViewItemPlugin viewItemPlugin in pluginDefinition.ViewItemPlugins)
                            {
                                if (viewItemPlugin.Id == pluginId)
                                {
                                    contentType = new PlatformContentType(viewItemPlugin);
                                    var viewItem = (PlatformViewItem)contentType.GenerateViewItem();

                                    if (platformContentTypesDragData.ContentTypes[0].Properties != null)
                                    {
                                        foreach (PlatformContentTypesDragData.ContentType.ContentTypeProperty property
                                            in platformContentTypesDragData.ContentTypes[0].Properties)
                                        {
                                            viewItem.SetProperty(property.Key, property.Value);
                                        }
                                    }

                                    // ConfigCompleteInit runs after the item is placed, in the
                                    // same order as the Setup path where it follows ReplaceAt.
                                    ShowViewItemTemporarily(dropPosition, viewItem);
                                    viewItem.ConfigCompleteInit();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion Drag Drop related

        /// <summary>
        /// Reports the grid's screen position and size to OnSizeChanged listeners. Nothing is
        /// reported while either dimension is zero, as before the first WPF layout pass.
        /// </summary>
        private void FireOnLocationAndSizeChangedEvent()
        {
            double actualWidth = _contentGridWpf.ActualWidth;
            double actualHeight = _contentGridWpf.ActualHeight;

            if (actualWidth > 0 && actualHeight > 0)
            {
                // The control's top-left corner converted to screen coordinates.
                Point currentScreenPosition = _contentGridWpf.PointToScreen(new Point(0, 0));
                var theLocation = new Point(currentScreenPosition.X, currentScreenPosition.Y);
                var theSize = new Size(actualWidth, actualHeight);

                ViewAreaChangedEventArgs viewAreaChangedEventArgs =
                    new ViewAreaChangedEventArgs(theSize, theLocation);

                OnSizeChanged(this, viewAreaChangedEventArgs);
            }
        }

        /// <summary>
        /// Places devices starting at dropPosition. Cameras become camera view items, microphones
        /// and speakers become audio view items, and other devices are skipped. After each device
        /// the next target is the first empty view item after the current index within the layout;
        /// when none is left, the rest of the list is not placed. Example: four cameras dropped on
        /// slot 0 of a 2x2 view whose slots 1 and 3 are empty fill slots 0, 1 and 3.
        /// </summary>
        private void AddDroppedDeviceList(ref bool viewGroupModified, int dropPosition, List<Device> devices)
        {
            var index = dropPosition;
            for (var i = 0; i < devices.Count; i++)
            {
                var device = devices[i];
                if (device is Camera)
                {
                    var cameraViewItem =
                        (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                    if (cameraViewItem != null)
                    {
                        // The dropped camera becomes both the default and the current camera, and
                        // its name is cached as the last known display name.
                        cameraViewItem.DefaultCameraId = device.DeviceId;
                        cameraViewItem.CameraId = device.DeviceId;
                        cameraViewItem.LastKnownDefaultCameraDisplayName = device.Name;

                        // Without a registered plugin type the item is stored as an
                        // UnknownViewItem built from its serialized XML.
                        if (ViewItemBase.PluginTypes.Contains(typeof(CameraViewItem)))
                        {
                            ViewSelector.SelectedView.ViewItems.ReplaceAt(index, cameraViewItem);
                        }
                        else
                        {
                            XmlNode viewItemNode = GetViewItemXmlNode(cameraViewItem);
                            ViewSelector.SelectedView.ViewItems.ReplaceAt(index, new UnknownViewItem(viewItemNode));
                        }

                        viewGroupModified = true;
                        UpdateGridPosition(ViewSelector.SelectedView.ViewItems, index, null);
                    }
                }
                else if (device is Microphone || device is Speaker)
                {
                    var audioViewItem = (AudioViewItem)ContentTypesManager.AudioContentType.GenerateViewItem();
                    if (audioViewItem != null)
                    {
                        // The audio view item's own Id is set to the device id.
                        audioViewItem.Id = device.DeviceId;
                        audioViewItem.DeviceId = device.DeviceId;
                        audioViewItem.DeviceType = device is Microphone
                            ? AudioViewItem.AudioDeviceType.Microphone
                            : AudioViewItem.AudioDeviceType.Speaker;

                        if (ViewItemBase.PluginTypes.Contains(typeof(AudioViewItem)))
                        {
                            ViewSelector.SelectedView.ViewItems.ReplaceAt(index, audioViewItem);
                        }
                        else
                        {
                            XmlNode viewItemNode = GetViewItemXmlNode(audioViewItem);
                            ViewSelector.SelectedView.ViewItems.ReplaceAt(index, new UnknownViewItem(viewItemNode));
                        }

                        viewGroupModified = true;
                        UpdateGridPosition(ViewSelector.SelectedView.ViewItems, index, null);
                    }
                }

                // The search runs even when the current device was skipped, so a skipped device
                // still moves placement to the next empty slot.
                var nextIndex = index + 1;
                index = -1;
                for (var j = nextIndex; j < ViewSelector.SelectedView.ViewLayout.Size; j++)
                {
                    if (ViewSelector.SelectedView.ViewItems[j] is EmptyViewItem)
                    {
                        index = j;
                        break;
                    }
                }

                if (index < 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Serializes the item and returns its root viewitem element. When offline, serialization
        /// gets the offline data directory; online it gets null offline data.
        /// </summary>
        private XmlNode GetViewItemXmlNode(ViewItemBase viewItem)
        {
            OfflineSerializationData offlineSerializationData = null;
            using (var stringWriter = new MemoryStream())
            {
                var xmlWriter = new XmlTextWriter(stringWriter, Encoding.UTF8);
                if (Application.ControllerManager.ApplicationController.IsOffline)
                {
                    offlineSerializationData = new OfflineSerializationData();
                    offlineSerializationData.ExportDataDirectory = 
                        Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory;
                }
                viewItem.Serialize(xmlWriter, offlineSerializationData);
                xmlWriter.Flush();
                stringWriter.Position = 0;
                var viewDocument = new XmlDocument();
                viewDocument.Load(stringWriter);
                XmlNode viewItemNode = viewDocument.SelectSingleNode("/viewitem");
                xmlWriter.Close();
                return viewItemNode;
            }
        }

        /// <summary>
        /// Moves the AddItem subscription from the old view to the new one, then rebuilds the grid
        /// only when the workroom is visible, embedded, or the view is null. A hidden workroom gets
        /// an empty grid and keeps viewItemStates for RefreshGrid.
        /// </summary>
        private void UpdateGridWithNewView(View view, IList<string> viewItemStates, [CanBeNull] View oldView, bool defaultViewItemsReinserted)
        {
            if (oldView != null)
            {
                oldView.ViewItems.AddItem -= ViewItems_AddItem;
            }

            if (view != null)
            {
                view.ViewItems.AddItem += ViewItems_AddItem;
            }

            if (view == null || Workroom.IsSelected || Workroom is IEmbeddedWorkroom)
            {
                // The wait cursor covers the rebuild and is reset in the finally block, even if
                // the rebuild throws.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    // The selection is cleared without forcing before the slots are rebuilt.
                    DeselectContentHolder(false);

                    UpdateGrid(viewItemStates);

                    // A maximized holder survives the view change only for smart wall views or for
                    // views that keep their maximized item.
                    if (view == null || (view.ViewType != View.ViewTypes.SmartWall && !view.KeepMaximizedViewItem))
                    {
                        RestoreContentHolder();
                    }

                    // Cleanup: removed temporary view items.
                    if (!Workroom.WorkSpaceController.IsLiveOrPlayback)
                    {
                        // Temporary items are removed only when default view items were reinserted
                        // and the workspace is not in live or playback.
                        if (defaultViewItemsReinserted)
                        {
                            RemoveTemporaryViewItems(true);
                        }
                    }
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
            else
            {
                SetEmptyView();

                // Save the viewItemStates for re-initializing after the view is selected.
                _lastViewItemStates = viewItemStates;
            }
        }

        #region viewSelector event handlers

        /// <summary>
        /// Reports the old view's on-screen time unless this window's workroom controller is an
        /// EmbeddedWorkroomController, restarts the timer, and then rebuilds for the new view.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            if (e.OldView != null &&
                !(Workroom.WindowManager.WorkroomController is EmbeddedWorkroomController))
            {
                SendTelemetryEvent(e.OldView);
            }
            _contentOnScreenStartTime = DateTime.UtcNow;
            this.UpdateGridWithNewView(e.View, e.ViewItemStates, e.OldView, e.DefaultViewItemsReinserted);
        }

        /// <summary>
        /// Refreshes the whole grid when an item is added to the shown view, unless the workroom is
        /// hidden or view updates are frozen. If the added item's Id matches the selected holder's
        /// item, the selection is cleared first.
        /// </summary>
        private void ViewItems_AddItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            if (Workroom.IsSelected && ViewSelector.EnableViewUpdate)
            {
                var contentId = _selectedContentHolder?.ViewItem.Id;
                var id = args.Item.Id;
                if (contentId == id)
                {
                    DeselectContentHolder(false);
                }

                this.RefreshGrid(true);
            }
        }

        /// <summary>
        /// Skips the request when the item is already selected here, ForceSelection is off, and
        /// either ForceGlobalSelection is off or the global selection already holds the item. A
        /// null item, or one with no holder in this grid, deselects instead.
        /// </summary>
        private void ViewSelector_SelectedViewItemChangeRequest(object sender,
            SelectedViewItemChangedEventArgs e)
        {
            ViewItemBase oldSelectedViewItem = null;
            if (_selectedContentHolder != null)
            {
                oldSelectedViewItem = _selectedContentHolder.ViewItem;
            }

            if (!e.ForceGlobalSelection || GlobalViewSelection?.SelectedViewItem == e.ViewItem)
            {
                if (!e.ForceSelection && oldSelectedViewItem == e.ViewItem)
                {
                    return;
                }
            }

            if (e.ViewItem == null)
            {
                DeselectContentHolder(e.ForceSelection, e.ForceGlobalSelection);
                return;
            }

            // The holder is found by reference to the view item, so an equal but separate item
            // instance is not matched.
            ContentHolderBase newSelectedContentHolder = GetContentHolder(e.ViewItem);
            if (newSelectedContentHolder != null)
            {
                SelectContentHolder(newSelectedContentHolder, false, true, e.ForceSelection, e.ForceGlobalSelection,
                    e.UpdateHotspot);
            }
            else
            {
                DeselectContentHolder(e.ForceSelection, e.ForceGlobalSelection);
            }
        }

        /// <summary>
        /// On deselection the on-screen time is reported; on selection the timer restarts. Views
        /// kept in memory, and any grid with deactivated holders, switch their holders between
        /// Deactivate and Reactivated instead of rebuilding. Otherwise selection refreshes the
        /// grid, and deselection empties it and clears the window's selection for this workroom.
        /// </summary>
        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            if (ViewSelector.SelectedView == null)
                return;

            if (!e.IsSelected)
            {
                SendTelemetryEvent(ViewSelector.SelectedView);
            }
            else
            {
                _contentOnScreenStartTime = DateTime.UtcNow;
            }

            // Once any holder is deactivated, the next selection goes through the reactivation
            // branch instead of a refresh, even if the view is no longer kept in memory.
            if ((ViewSelector.SelectedView.KeepViewInMemory && !e.IsSelected) ||
                _contentHolders.Any(x => x != null && !x.IsActivated)
               )
            {
                for (var i = 0; i < _contentHolders.Length; i++)
                {
                    if (_contentHolders[i] != null)
                    {
                        if (e.IsSelected)
                        {
                            _contentHolders[i].Reactivated();
                            _contentHolders[i].IsActivated = true;
                        }
                        else
                        {
                            _contentHolders[i].Deactivate();
                            _contentHolders[i].IsActivated = false;
                        }
                    }
                }
            }
            else
            {
                if (e.IsSelected)
                {
                    this.RefreshGrid(false);
                }
                else
                {
                    SetEmptyView();
                    ((WindowViewSelectionObserver)Workroom.WindowManager.WindowViewSelection)
                        .InternalOnlyClearViewSelection(Workroom, SelectionClearLevel.Workroom);
                }
            }
        }

        /// <summary>
        /// Each workspace mode change closes the current telemetry interval and starts a new one.
        /// </summary>
        private void WorkSpaceItem_WorkSpaceModeChangingEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            View theView = ViewSelector.SelectedView;
            if (theView != null)
            {
                SendTelemetryEvent(theView);
                _contentOnScreenStartTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// When the selected item has no holder in this workroom, the main window's holder is used
        /// to pick the hotspot camera.
        /// </summary>
        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            if (e.UpdateHotspot)
            {
                ViewItemBase selectedViewItem = ViewSelector.SelectedViewItem;
                if (selectedViewItem != null)
                {
                    ContentHolderBase contentHolder = selectedViewItem.GetContentHolder(Workroom);
                    if (contentHolder == null)
                    {
                        contentHolder = selectedViewItem.GetMainWindowContentHolder();
                    }
                    UpdateHotspotCamera(contentHolder);
                }
            }
        }

        /// <summary>
        /// The global highlight is recomputed only while this workroom is visible.
        /// </summary>
        private void GlobalViewSelection_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            if (Workroom.IsSelected)
            {
                UpdateGlobalSelectedViewItemState();
            }
        }

        /// <summary>
        /// Highlights the global selection only when its item has a holder here and the global
        /// selection belongs to this workroom; otherwise the highlight is cleared.
        /// </summary>
        private void UpdateGlobalSelectedViewItemState()
        {
            ViewItemBase globalSelectedViewItem = GlobalViewSelection.SelectedViewItem;
            ContentHolderBase globalSelectedContentHolder = globalSelectedViewItem?.GetContentHolder(Workroom);
            if (globalSelectedContentHolder != null && Workroom == GlobalViewSelection.SelectedWorkroom)
            {
                _contentGridWpf.GlobalSelectedGridControl = globalSelectedContentHolder.ContentHolderControl;
            }
            else
            {
                _contentGridWpf.GlobalSelectedGridControl = null;
            }
        }

        #endregion viewSelector event handlers

        #region workSpaceController event handlers
        /// <summary>
        /// Temporary items placed in live or playback are removed just before switching to Setup,
        /// while the current selection is kept.
        /// </summary>
        private void WorkSpaceController_WorkspaceStateChanging(object sender, WorkSpaceStateChangingEventArgs e)
        {
            if (e.NewWorkSpaceState == WorkSpaceState.Setup)
            {
                if (Workroom.WorkSpaceController.IsLiveOrPlayback)
                {
                    RemoveTemporaryViewItems(false);
                }
            }
        }

        /// <summary>
        /// Remove buttons depend on the Setup state. When the new state is not Setup, a selected
        /// holder that is not selectable is deselected, since SelectContentHolder accepts such
        /// holders only in Setup.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateRemoveButtonState();
            if (e.WorkSpaceState != WorkSpaceState.Setup && _selectedContentHolder != null &&
                !_selectedContentHolder.Selectable)
            {
                DeselectContentHolder(true);
            }
        }

        #endregion workSpaceController event handlers

        #region Send Telemetry Event
        /// <summary>
        /// Builds an event name and properties from the on-screen start time, the view and the
        /// workroom, and tracks the event with the name prefixed by "Deselecting workspace: ". It
        /// does not reset _contentOnScreenStartTime; the callers do that.
        /// </summary>
        private void SendTelemetryEvent(View viewToAnalyze)
        {
            (string, IDictionary<string, string>) results = TelemetryBuilder.BuildWorkspaceContentProperties(_contentOnScreenStartTime, viewToAnalyze, Workroom);
            string name = results.Item1;
            IDictionary<string, string>  properties = results.Item2;
            ClientControl.Instance.TelemetryClient.TrackEvent($"Deselecting workspace: {name}", properties);
        }
        #endregion

        /// <summary>
        /// Walks the slots by index; for each holder showing a temporary item, the view's list
        /// removes the temporary item at that index and the slot is rebuilt from whatever the list
        /// then holds.
        /// </summary>
        internal void RemoveTemporaryViewItems(bool removeSelection)
        {
            if (removeSelection)
            {
                DeselectContentHolder(false);
            }

            if (ViewSelector.SelectedView != null)
            {
                for (var i = 0; i < _contentHolders.Length; i++)
                {
                    if (_contentHolders[i] != null && _contentHolders[i].ViewItem.IsTemporary)
                    {
                        ViewSelector.SelectedView.ViewItems.RemoveTemporaryViewItem(i);
                        UpdateGridPosition(ViewSelector.SelectedView.ViewItems, i, null);
                    }
                }
            }
        }

        #region viewAutomation event handlers

        /// <summary>
        /// Requests addressed to other workrooms are ignored, as are items that have no holder
        /// here.
        /// </summary>
        private void ViewAutomation_MaximizeViewItemRequestEvent(object sender, WorkroomViewItemEventArgs e)
        {
            if (e.Workroom == Workroom)
            {
                ContentHolderBase contentHolder = GetContentHolder(e.ViewItem);
                if (contentHolder != null)
                {
                    this.MaximizeContentHolder(contentHolder);
                }
            }
        }

        /// <summary>
        /// Restores only when the named item's holder is the one currently maximized.
        /// </summary>
        private void ViewAutomation_RestoreViewItemRequestEvent(object sender, WorkroomViewItemEventArgs e)
        {
            if (e.Workroom == Workroom)
            {
                ContentHolderBase contentHolder = GetContentHolder(e.ViewItem);
                if (contentHolder != null && contentHolder.Maximized)
                {
                    RestoreContentHolder();
                }
            }
        }

        /// <summary>
        /// Toggles based on the holder's own Maximized flag.
        /// </summary>
        private void ViewAutomation_ToggleViewItemMaximizedStateRequestEvent(object sender,
            WorkroomViewItemEventArgs e)
        {
            if (e.Workroom == Workroom)
            {
                ContentHolderBase contentHolder = GetContentHolder(e.ViewItem);
                if (contentHolder != null)
                {
                    if (contentHolder.Maximized)
                    {
                        RestoreContentHolder();
                    }
                    else
                    {
                        this.MaximizeContentHolder(contentHolder);
                    }
                }
            }
        }

        #endregion viewAutomation event handlers

        #region windowManager event handlers

        /// <summary>
        /// Minimizing or restoring the window recomputes which holders are hidden.
        /// </summary>
        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            this.UpdateContentHoldersHiddenState();
        }

        #endregion windowManager event handlers

        #region ContentGrid event handlers

        /// <summary>
        /// Each WPF size change reports the new screen area to OnSizeChanged listeners.
        /// </summary>
        private void ContentGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.FireOnLocationAndSizeChangedEvent();
        }

        #endregion ContentGrid event handlers

        #region optionManager event handlers

        /// <summary>
        /// A full reload of options re-reads the grid spacer value.
        /// </summary>
        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            AssignOptionToControl();
        }

        /// <summary>
        /// Only a change to the grid spacer option affects this grid.
        /// </summary>
        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(global::VideoOS.Common.SharedComponent.Options.OptionId.ViewGridSpacer))
            {
                AssignOptionToControl();
            }
        }

        #endregion optionManager event handlers

        #region contentGrid methods
        private void VideoWallManager_OnVideoWallViewChanged(object sender, MonitorViewChangedEventArgs e)
        {
            //No longer in use
        }

        /// <summary>
        /// Maps the grid spacer option to a border width: Hide gives 0, and Pixel1 to Pixel4 give 1
        /// to 4. Any other value, or an option that is not an EnumOption, leaves the width
        /// unchanged.
        /// </summary>
        private void AssignOptionToControl()
        {
            var option =
                ControllerManager.ApplicationController.OptionManager.GetOption(global::VideoOS.Common.SharedComponent.Options.OptionId.ViewGridSpacer) as
                    EnumOption;

            if (option != null)
            {
                switch ((global::VideoOS.Common.SharedComponent.Options.OptionViewGridSpacer) option.Value)
                {
                    case global::VideoOS.Common.SharedComponent.Options.OptionViewGridSpacer.Hide:
                    {
                        this._contentGridWpf.UpdateGridBorderWidth(0);
                    }
                        break;
                    case global::VideoOS.Common.SharedComponent.Options.OptionViewGridSpacer.Pixel1:
                    {
                        this._contentGridWpf.UpdateGridBorderWidth(1);
                    }
                        break;
                    case global::VideoOS.Common.SharedComponent.Options.OptionViewGridSpacer.Pixel2:
                    {
                        this._contentGridWpf.UpdateGridBorderWidth(2);
                    }
                        break;
                    case global::VideoOS.Common.SharedComponent.Options.OptionViewGridSpacer.Pixel3:
                    {
                        this._contentGridWpf.UpdateGridBorderWidth(3);
                    }
                        break;
                    case global::VideoOS.Common.SharedComponent.Options.OptionViewGridSpacer.Pixel4:
                    {
                        this._contentGridWpf.UpdateGridBorderWidth(4);
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds with any states saved while the workroom was hidden, clears them so they apply
        /// only once, and then reselects the view selector's selected item.
        /// </summary>
        public void RefreshGrid(bool updateHotspot)
        {
            UpdateGrid(_lastViewItemStates);

            _lastViewItemStates = null;

            SelectLastSelectedContentHolder(updateHotspot);
        }

        /// <summary>
        /// Lets the owner report a window move, which changes the grid's screen position without a
        /// WPF size change.
        /// </summary>
        public void ApplicationLocationChanged()
        {
            FireOnLocationAndSizeChangedEvent();
        }

        /// <summary>
        /// Method used to drop cameras in non-setup mode.
        /// </summary>
        /// <param name="gridIndex"></param>
        /// <param name="cameraId"></param>
        /// <returns></returns>
        public bool ShowCameraTemporarily(int gridIndex, Guid cameraId)
        {
            return this.ShowCameraTemporarily(gridIndex, cameraId, Guid.Empty);
        }

        /// <summary>
        /// On a camera slot the existing item is cloned and pointed at the new camera, keeping its
        /// other settings. On an empty slot a new camera item is created, provided the camera
        /// exists in the configuration. Any other slot type refuses. Returns whether a temporary
        /// item was shown.
        /// </summary>
        internal bool ShowCameraTemporarily(int gridIndex, Guid cameraId, Guid streamId)
        {
            bool cameraViewDropped = false;

            var cameraViewItem = _contentHolders[gridIndex]?.ViewItem as CameraViewItem;
            var emptyViewItem = _contentHolders[gridIndex]?.ViewItem as EmptyViewItem;

            // Only allow drop using the %LiveDefault logics from the 'Overview'-tab.
            if (cameraViewItem != null)
            {
                CameraViewItem newCameraViewItem = CloneViewItem(cameraViewItem, null) as CameraViewItem;
                if (newCameraViewItem != null)
                {
                    newCameraViewItem.CameraId = cameraId;
                    // When no stream is given, the default live stream is kept only if the camera
                    // is the slot's default camera; otherwise the live stream is cleared. Example:
                    // dropping a slot's default camera back onto it restores its default stream.
                    if (streamId == Guid.Empty)
                    {
                        if (cameraId == newCameraViewItem.DefaultCameraId)
                        {
                            newCameraViewItem.LiveStreamId = newCameraViewItem.DefaultLiveStreamId;
                        }
                        else
                        {
                            newCameraViewItem.LiveStreamId = Guid.Empty;
                        }
                    }
                    else
                    {
                        newCameraViewItem.LiveStreamId = streamId;
                    }

                    cameraViewDropped = this.ShowViewItemTemporarily(gridIndex, newCameraViewItem);
                }
            }
            else if (emptyViewItem != null)
            {
                Camera camera =
                    ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

                cameraViewItem =
                    (CameraViewItem) ContentTypesManager.CameraContentType.GenerateViewItem();

                if (camera != null)
                {
                    cameraViewItem.DefaultCameraId = camera.DeviceId;
                    cameraViewItem.CameraId = camera.DeviceId;
                    cameraViewItem.DefaultLiveStreamId = streamId;
                    cameraViewItem.LiveStreamId = streamId;
                    cameraViewItem.LastKnownDefaultCameraDisplayName = camera.Name;

                    cameraViewDropped = ShowViewItemTemporarily(gridIndex, cameraViewItem);
                }
            }

            return cameraViewDropped;
        }

        /// <summary>
        /// If cameraViewItem is associated with a visible content holder this method will update it to the stream
        /// with the specified id. If other view items in the view are bound to the stream the cameraViewItem will not
        /// be the same as the previously visible camera view item.
        /// </summary>
        /// <param name="cameraViewItem">the presented camera view item</param>
        /// <param name="cameraId">selected camera id</param>
        /// <param name="streamId">selected stream id</param>
        internal void ReplaceCameraViewItemTemporarily(CameraViewItem cameraViewItem, Guid cameraId, Guid streamId)
        {
            // Matches by reference and stops at the first slot holding the item; nothing happens
            // if no slot shows it.
            for (var i = 0; i < _contentHolders.Length; i++)
            {
                ContentHolderBase contentHolder = _contentHolders[i];
                if (contentHolder?.ViewItem == cameraViewItem)
                {
                    this.ShowCameraTemporarily(i, cameraId, streamId);
                    return;
                }
            }
        }

        /// <summary>
        /// Collects the items of non-null slots that are marked temporary, in slot order.
        /// </summary>
        internal IEnumerable<ViewItemBase> GetTemporaryGridViewItems()
        {
            List<ViewItemBase> result = new List<ViewItemBase>();
            foreach (ContentHolderBase contentHolderBase in _contentHolders)
            {
                if (contentHolderBase != null && contentHolderBase.ViewItem.IsTemporary)
                {
                    result.Add(contentHolderBase.ViewItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the slot index of the holder that GetContentHolder finds for the item.
        /// </summary>
        internal int GetGridPositionOfViewItem(ViewItemBase viewItem)
        {
            ContentHolderBase contentHolder = GetContentHolder(viewItem);
            for (var i = 0; i < _contentHolders.Length; i++)
            {
                if (_contentHolders[i] == contentHolder)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Finds the maximized holder's slot by reference, or -1 when nothing is maximized.
        /// </summary>
        internal int GetGridPositionOfMaxmimzedViewItem()
        {
            if (_maximizedContentHolder != null)
            {
                ContentHolderBase contentHolder = _maximizedContentHolder;
                for (var i = 0; i < _contentHolders.Length; i++)
                {
                    if (_contentHolders[i] == contentHolder)
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// ElementAtOrDefault tolerates an out-of-range index, which then does nothing.
        /// </summary>
        internal void MaximizeViewItem(int gridIndex)
        {
            ContentHolderBase contentHolder = _contentHolders.ElementAtOrDefault(gridIndex);
            if (contentHolder != null)
            {
                this.MaximizeContentHolder(contentHolder);
            }
        }

        /// <summary>
        /// Restores the given slot's holder directly, even when it is not the maximized one.
        /// </summary>
        internal void RestoreViewItem(int gridIndex)
        {
            ContentHolderBase contentHolder = _contentHolders.ElementAtOrDefault(gridIndex);
            if (contentHolder != null)
            {
                RestoreContentHolder(contentHolder);
            }
        }

        /// <summary>
        /// Index of the selected item within the globally selected view's items. It is -1 when
        /// nothing is selected, when there is no global view, or when IndexOf does not find the
        /// item.
        /// </summary>
        private int GetGlobalSelectedContentHolderIndex()
        {
            var result = -1;
            if (_selectedContentHolder?.ViewItem != null &&
                GlobalViewSelection.SelectedView != null)
            {
                result = GlobalViewSelection.SelectedView.ViewItems.IndexOf(_selectedContentHolder.ViewItem);
            }

            return result;
        }

        /// <summary>
        /// Ignores -1, out-of-range indexes and null slots; otherwise selects with refocus.
        /// </summary>
        private void SetSelectedContentHolderBy(int index, bool globalSelect = false)
        {
            if (index != -1 && index < _contentHolders.Length && _contentHolders[index] != null)
            {
                SelectContentHolder(_contentHolders[index], false, true, false, globalSelect);
            }
        }

        /// <summary>
        /// Marks the item temporary and puts it into the slot while view updates are frozen. With
        /// keepViewItemSelection it first notes whether the selected holder is in this grid and
        /// which view and root window hold the global selection. Afterwards it selects the replaced
        /// slot and brings back the noted root window if the global view changed.
        /// </summary>
        internal bool ShowViewItemTemporarily(int gridIndex, ViewItemBase viewItem, bool keepViewItemSelection = true)
        {
            if (viewItem == null)
            {
                return false;
            }

            // The temporary mark is what RemoveTemporaryViewItems and GetTemporaryGridViewItems
            // look for.
            viewItem.IsTemporary = true;
            View keepGlobalSelectedView = null;
            IWindowManager keepGlobalSelectedWindowManager = null;
            bool keepSelection = false;

            if (keepViewItemSelection)
            {
                if (_selectedContentHolder != null)
                {
                    for (var i = 0; i < _contentHolders.Length; i++)
                    {
                        if (_contentHolders[i] == _selectedContentHolder)
                        {
                            keepSelection = true;
                            break;
                        }
                    }
                }

                keepGlobalSelectedView = GlobalViewSelection.SelectedView;
                keepGlobalSelectedWindowManager = GlobalViewSelection.SelectedWindowManager?.GetRootWindowManager;
            }

            FreezeUI();
            try
            {
                ViewSelector.SelectedView.ViewItems.ReplaceAt(gridIndex, viewItem);
                UpdateGridPosition(ViewSelector.SelectedView.ViewItems, gridIndex, null);

                if (keepViewItemSelection)
                {
                    if (keepSelection)
                    {
                        // Global selection is forced only if the global selection was on this
                        // grid's view before the change.
                        var selectGlobally = keepGlobalSelectedView == ViewSelector.SelectedView;
                        SetSelectedContentHolderBy(gridIndex, selectGlobally);
                    }

                    // Check that the same window has focus after the setting the content to be selected above.
                    // The keepSelectedContentWindow could in theory be disposed since it was saved, so we take a risk
                    // and catch the exception that may occur in that special case.
                    try
                    {
                        if (GlobalViewSelection.SelectedView != keepGlobalSelectedView)
                        {
                            if (keepGlobalSelectedWindowManager is IRegularWindowManager rootWindow)
                            {
                                ControllerManager.MultiWindowController.SelectWindow(rootWindow);
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }
            finally
            {
                UnfreezeUI();
            }

            // Any non-null item counts as shown.
            return true;
        }

        /// <summary>
        /// Detaches the smart wall change listener that UpdateGrid adds for smart wall views.
        /// </summary>
        internal void UnregisterVideoWallManagerEvent()
        {
            RemoveVideoWallManagerEventListener();
        }


        #region Update grid

        /// <summary>
        /// Update the content of the grid
        /// </summary>
        /// <param name="viewItemStates"></param>
        private void UpdateGrid([CanBeNull] IList<string> viewItemStates)
        {
            // A call made while a rebuild is running returns at once.
            if (_isUpdating)
            {
                return;
            }

            _isUpdating = true;

            FreezeUI();
            try
            {
                // retain variables to be reset for later use
                ContentHolderBase selectedContentHolder = _selectedContentHolder;
                // The selection is remembered and cleared so holders closed during the rebuild do
                // not stay selected. SetSelectedContentHolder restores it only if the same holder
                // object is still in a slot.
                IContentHolderControlBase selectedGridControl = _contentGridWpf.SelectedGridControl;
                IContentHolderControlBase globalSelectedGridControl = _contentGridWpf.GlobalSelectedGridControl;

                _selectedContentHolder = null;
                _contentGridWpf.SelectedGridControl = null;

                RemoveVideoWallManagerEventListener();

                // Find existing ContentHolders
                var savedContentHolders = new Dictionary<Guid, ContentHolderBase>();
                // Unique identifiers of the new view's items decide which current holders can be
                // reused.
                IEnumerable<Guid> viewItemIdentifiers =
                    ViewSelector.SelectedView?.ViewItems.OfType<ViewItemBase>().Select(x => x.UniqueIdentifier) ??
                    Enumerable.Empty<Guid>();

                // Only holders whose item identifier still exists in the new view are kept for
                // reuse, keyed by that identifier.
                if (_contentHolders.Any() && ViewSelector.SelectedView != null)
                {
                    savedContentHolders = _contentHolders
                        .Where(x => x != null
                                    // Only reuse the content holder if the view item identifier still exist in the
                                    // new view.
                                    && viewItemIdentifiers.Contains(x.ViewItem.UniqueIdentifier))
                        .ToDictionary(x => x.ViewItem.UniqueIdentifier, x => x);
                }

                // With no view, every holder is closed and the view-level selection is cleared.
                if (ViewSelector.SelectedView == null)
                {
                    SetEmptyView();

                    ((WorkroomViewSelector) Workroom.ViewSelector).InternalOnlyClearViewSelection(
                        SelectionClearLevel.View);
                }
                else
                {
                    if (ViewSelector.SelectedView.ViewType == View.ViewTypes.SmartWall)
                    {
                        // Monitor all video wall changes when the selected view has the smart wall view type.
                        AddVideoWallManagerEventListener();
                    }

                    var viewLayout = ViewSelector.SelectedView.ViewLayout;
                    // SetGridLayout reports whether the layout requires a content reload. Only
                    // then are the holders not kept for reuse closed and a new slot array filled.
                    var reloadContent = _contentGridWpf.SetGridLayout(viewLayout.ViewLayoutArray);
                    if (reloadContent)
                    {
                        // Remove event handlers from all ContentHolders not in the saved bunch
                        foreach (ContentHolderBase contentHolder in _contentHolders
                                     .Where(x => x != null && !savedContentHolders.ContainsKey(x.ViewItem.UniqueIdentifier)))
                        {
                            CloseContentHolder(contentHolder);
                        }

                        InitializeContentHolderFromViewItemStates(viewLayout, viewItemStates, savedContentHolders);
                    }

                    var errorMessage = new StringBuilder();

                    // A second pass compares each slot with the item now at that index. A
                    // different identifier or different content rebuilds the slot, and an
                    // identical item keeps its holder and is removed from the reuse dictionary.
                    if (IsSelectedViewNotEmpty(ViewSelector.SelectedView, errorMessage))
                    {
                        for (var i = 0; i < viewLayout.Size; i++)
                        {
                            if (!IsIndexInRange(i, ViewSelector.SelectedView.ViewItems, errorMessage))
                            {
                                break;
                            }

                            var newItem = ViewSelector.SelectedView.ViewItems[i] as ViewItemBase;

                            if (this.CanInitializeContentHolderAt(newItem, i, errorMessage))
                            {
                                if (newItem.UniqueIdentifier != _contentHolders[i].ViewItem.UniqueIdentifier 
                                    || 
                                    !_contentHolders[i].ViewItem.CompareContent(newItem)
                                   )
                                {
                                    InitializeContentHolderFromViewItemState(viewItemStates, i, savedContentHolders);
                                }
                                else
                                {
                                    savedContentHolders.Remove(newItem.UniqueIdentifier);
                                }
                            }
                        }
                    }

                    // Problems collected by the checks are logged once per rebuild instead of
                    // stopping it.
                    if (errorMessage.ToString() != "")
                    {
                        _logger.LogError("ContentGrid: {ErrorMessage}", errorMessage);
                    }
                }

                // Selection and highlights are restored only if the remembered holder survived the
                // rebuild.
                SetSelectedContentHolder(selectedContentHolder, selectedGridControl, globalSelectedGridControl);
                UpdateRemoveButtonState();

                // New holders start visible, so the forced hidden state is applied again here.
                if (_hiddenByParent)
                {
                    UpdateContentHoldersHiddenState();
                }
            }
            finally
            {
                UnfreezeUI();
                _isUpdating = false;
            }
        }

        /// <summary>
        /// A slot can be compared only when the new item exists and the slot has a holder with an
        /// item. Otherwise the reason is appended to errorMessage and false is returned.
        /// </summary>
        private bool CanInitializeContentHolderAt(ViewItemBase newItem, int ind, StringBuilder errorMessage)
        {
            if (newItem != null && ind < _contentHolders.Length && _contentHolders[ind] != null &&
                _contentHolders[ind].ViewItem != null)
            {
                return true;
            }

            if (newItem == null)
            {
                errorMessage.AppendFormat(CultureInfo.InvariantCulture, "newItem is (null) for index {0}.", ind);
            }

            if (ind >= _contentHolders.Length)
            {
                errorMessage.AppendFormat(CultureInfo.InvariantCulture, "Index {0} >= _contentHolders.Length ({1}).",
                    ind, _contentHolders.Length);
                return false;
            }

            if (_contentHolders[ind] == null)
            {
                errorMessage.AppendFormat(CultureInfo.InvariantCulture, "_contentHolders[{0}] is (null).", ind);
            }
            else if (_contentHolders[ind].ViewItem == null)
            {
                errorMessage.AppendFormat(CultureInfo.InvariantCulture, "_contentHolders[{0}].ViewItem is (null).",
                    ind);
            }

            return false;
        }

        /// <summary>
        /// Appends the index and count to errorMessage when the layout has more slots than the view
        /// has items.
        /// </summary>
        private bool IsIndexInRange(int ind, ConfigurationItemList viewItems, StringBuilder errorMessage)
        {
            if (ind < viewItems.Count)
            {
                return true;
            }

            errorMessage.AppendFormat(CultureInfo.InvariantCulture, "Index ({0}) >= ViewSelector.SelectedView.ViewItems.Count ({1})",
                ind, viewItems.Count);

            return false;
        }

        /// <summary>
        /// Requires a view with a layout. The message records which part is missing, for example
        /// "SelectedView is not (null). ViewLayout is (null)."
        /// </summary>
        private bool IsSelectedViewNotEmpty(View theView, StringBuilder errorMessage)
        {
            if (theView != null && theView.ViewLayout != null)
            {
                return true;
            }

            errorMessage.AppendFormat(CultureInfo.CurrentCulture, "SelectedView is {0}(null).", theView != null ? "not " : "");
            if (theView != null)
            {
                errorMessage.AppendFormat(CultureInfo.CurrentCulture, " ViewLayout is {0}(null).", theView.ViewLayout != null ? "not " : "");
            }

            return false;
        }

        /// <summary>
        /// Clears the maximize state and allocates a new array of layout size before filling every
        /// slot. Holders from the old array come back only through savedContentHolders.
        /// </summary>
        private void InitializeContentHolderFromViewItemStates(ViewLayoutBase viewLayout, [CanBeNull] IList<string> viewItemStates, IDictionary<Guid, ContentHolderBase> savedContentHolders)
        {
            _maximizedContentHolder = null;
            _contentGridWpf.MaximizedGridControl = null;
            _contentHolders = new ContentHolderBase[viewLayout.Size];
            for (var i = 0; i < viewLayout.Size; i++)
            {
                InitializeContentHolderFromViewItemState(viewItemStates, i, savedContentHolders);
            }
        }

        /// <summary>
        /// A non-empty state list has to hold an entry for itemIndex. On smart wall views the
        /// wall's title bar settings are applied to the new holder.
        /// </summary>
        private void InitializeContentHolderFromViewItemState(IList<string> viewItemStates, int itemIndex, IDictionary<Guid, ContentHolderBase> savedContentHolders)
        {
            string viewItemState = null;
            // If using stored view items these are always be in view initial order
            if (viewItemStates != null && viewItemStates.Any())
            {
                viewItemState = viewItemStates[itemIndex];
            }

            UpdateGridPosition(ViewSelector.SelectedView.ViewItems, itemIndex, viewItemState, savedContentHolders);

            if (ViewSelector.SelectedView.ViewType == View.ViewTypes.SmartWall)
            {
                SetCameraTitleBarSettings(_contentHolders[itemIndex]);
            }
        }

        /// <summary>
        /// Closes every holder, gives the WPF grid an empty layout, and leaves an empty slot array,
        /// so the later loops run zero times.
        /// </summary>
        private void SetEmptyView()
        {
            _maximizedContentHolder = null;
            _contentGridWpf.MaximizedGridControl = null;
            foreach (ContentHolderBase contentHolder in _contentHolders)
            {
                CloseContentHolder(contentHolder);
            }
            _contentGridWpf.SetGridLayout(new System.Drawing.Rectangle[] { });
            _contentHolders = new ContentHolderBase[] { };
        }

        /// <summary>
        /// Reinstates a previous selection and its grid highlights only when the same holder object
        /// is still in the array, and returns whether it was found.
        /// </summary>
        private bool SetSelectedContentHolder(ContentHolderBase contentHolder,
            IContentHolderControlBase control, IContentHolderControlBase globalControl)
        {
            if (_contentHolders == null)
            {
                return false;
            }

            foreach (ContentHolderBase cc in _contentHolders)
            {
                if (cc == contentHolder)
                {
                    _selectedContentHolder = contentHolder;

                    _contentGridWpf.SelectedGridControl = control;
                    _contentGridWpf.GlobalSelectedGridControl = globalControl;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Detaches the six handlers added in RegisterEventHandlers, unlinks the holder from its
        /// view item, and closes it; null is ignored.
        /// </summary>
        private void CloseContentHolder(ContentHolderBase contentHolder)
        {
            if (contentHolder != null)
            {
                contentHolder.ClickEvent -= ContentHolder_ClickEvent;
                contentHolder.DoubleClickEvent -= ContentHolder_DoubleClickEvent;
                contentHolder.SelectRequestEvent -= ContentHolder_SelectRequestEvent;
                contentHolder.DeselectRequestEvent -= ContentGrid_DeselectRequestEvent;
                contentHolder.MaximizeRequestEvent -= ContentHolder_MaximizeRequestEvent;
                contentHolder.RestoreRequestEvent -= ContentHolder_RestoreRequestEvent;
            
                contentHolder.ViewItem.RemoveContentHolder(contentHolder);
                contentHolder.Close();
            }
        }
        
        /// <summary>
        /// For camera items other than bookmark items, sets the smart wall status-text and
        /// title-bar flags from the wall that shows this view and switches the context to
        /// SmartWall; on other views it switches the context back to Normal.
        /// </summary>
        private void SetCameraTitleBarSettings(ContentHolderBase contentHolder)
        {
            if (contentHolder != null && ViewSelector.SelectedView != null && contentHolder.ViewItem is CameraViewItem &&
                !(contentHolder.ViewItem is BookmarkViewItem))
            {
                if (ViewSelector.SelectedView.ViewType == View.ViewTypes.SmartWall)
                {
                    Monitor videoWallMonitor =
                        this.ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(
                            ViewSelector.SelectedView.Id);
                    if (videoWallMonitor != null)
                    {
                        VideoWall videoWall = videoWallMonitor.Parent;
                        if (videoWall != null)
                        {
                            if (contentHolder.ViewItem is CameraViewItem cameraViewItem)
                            {
                                cameraViewItem.ShowStatusTextSmartWall = videoWall.ShowStatusText;
                                cameraViewItem.ShowTitlebarSmartWall = videoWall.ShowTitleBar;
                                cameraViewItem.Context = CameraViewItem.ViewItemContext.SmartWall;
                            }
                        }
                    }
                }
                else
                {
                    if (contentHolder.ViewItem is CameraViewItem cvi)
                    {
                        cvi.Context = CameraViewItem.ViewItemContext.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Every handler added here is removed again in CloseContentHolder.
        /// </summary>
        private void RegisterEventHandlers(ContentHolderBase contentHolder)
        {
            contentHolder.ClickEvent += ContentHolder_ClickEvent;
            contentHolder.DoubleClickEvent += ContentHolder_DoubleClickEvent;
            contentHolder.SelectRequestEvent += ContentHolder_SelectRequestEvent;
            contentHolder.DeselectRequestEvent += ContentGrid_DeselectRequestEvent;
            contentHolder.MaximizeRequestEvent += ContentHolder_MaximizeRequestEvent;
            contentHolder.RestoreRequestEvent += ContentHolder_RestoreRequestEvent;
        }

        /// <summary>
        /// Fills a specific content holder with viewitem
        /// </summary>
        /// <param name="viewItems"></param>
        /// <param name="position"></param>
        /// <param name="viewItemState">Saved xml of the ViewItem that a ContentHolder could be initialized with, currently only implemented for BookmarkContentHolder</param>
        protected void UpdateGridPosition(ConfigurationItemList viewItems, int position,
            string viewItemState, IDictionary<Guid, ContentHolderBase> savedContentHolders = null)
        {
            // If this slot held the maximized holder, the maximize state is cleared now and
            // applied again to the slot's new holder at the end.
            var reinsertMaximized = false;
            if (_contentHolders[position] != null && _contentHolders[position] == _maximizedContentHolder)
            {
                reinsertMaximized = true;
                _maximizedContentHolder = null;
            }


            // ReSharper disable once AssignNullToNotNullAttribute
            ViewItemBase viewItemBase = position < viewItems.Count
                ? (ViewItemBase)viewItems[position]
                : new EmptyViewItem();

            // The old holder is closed unless it is kept for reuse under the new item's
            // identifier.
            if (savedContentHolders == null ||
                !savedContentHolders.ContainsKey(viewItemBase.UniqueIdentifier))
            {
                CloseContentHolder(_contentHolders[position]);
            }

            _contentGridWpf.ClearGridControl(position);
            _contentHolders[position] = null;

            // No content type for the item leaves the slot null.
            ContentTypeBase contentType = ContentTypesManager.GetContentTypeUsingViewItem(viewItemBase);

            if (contentType == null)
            {
                return;
            }

            bool newContentHolder = false;
            // A reused holder is taken out of the dictionary so it cannot be placed in a second
            // slot.
            if (savedContentHolders != null && savedContentHolders.TryGetValue(viewItemBase.UniqueIdentifier, out var value))
            {
                //Reuse old content holder
                savedContentHolders.Remove(viewItemBase.UniqueIdentifier);

                _contentHolders[position] = value;
            }
            else
            {
                // A new holder is linked to this grid, gets its event handlers, and is registered
                // with its view item for this workroom.
                _contentHolders[position] = contentType.GenerateContentHolder(viewItemBase, Workroom);
                // Start process of loading the cameras only at new or changed position or if forced by arg.
                newContentHolder = true;
                _contentHolders[position].ContainingGrid = this;

                RegisterEventHandlers(_contentHolders[position]);

                //Assign content holder to view item
                _contentHolders[position].ViewItem.AddContentHolder(Workroom, _contentHolders[position]);
            }

            // Shortcut labels are one-based: slot 0 gets "1".
            _contentHolders[position].SetShortcutIndex((position + 1).ToString(CultureInfo.InvariantCulture));

            var bIsEmptyContentHolder = _contentHolders[position] is EmptyContentHolder;

            _contentGridWpf.SetGridControl(position, _contentHolders[position].ContentHolderControl, bIsEmptyContentHolder);
            
            // Only new holders are initialized, with the saved state if any; reused holders are
            // not initialized again.
            if (newContentHolder)
            {
                _contentHolders[position].Init(viewItemState);
            }

            _contentHolders[position].EnableToolBarByContentGrid(ContentHolderToolBarEnabled);

            // If we are maximized and the maximized view Item has moved postion, then reinsert it. Handle MaxPlayback to Live switch also.
            if (reinsertMaximized)
            {
                // A holder that cannot be maximized clears its Maximized flag instead, as happens
                // when the slot's new content does not allow it.
                if (_contentHolders[position].Maximizable)
                {
                    MaximizeContentHolder(_contentHolders[position]);
                }
                else
                {
                    RestoreContentHolder(_contentHolders[position]);
                }
            }
        }

        /// <summary>
        /// Applies a selection request. Any holder is refused while another one is maximized.
        /// Reselecting the current holder only refocuses it, unless a forced or pending global
        /// selection needs propagating. A non-selectable holder outside Setup is refused,
        /// optionally clearing the selection. The result is passed to the workroom's view selector
        /// while the workroom is visible.
        /// </summary>
        private void SelectContentHolder([NotNull] ContentHolderBase contentHolder, bool deselectIfNotSelectable, bool refocusContentHolder,
            bool forceSelection, bool forceGlobalSelection, bool updateHotspot = true)
        {
            if (!_allowContentHolderSelected)
                return;

            // While a holder is maximized, only that holder can be selected.
            if (_maximizedContentHolder != null && contentHolder != _maximizedContentHolder)
            {
                return; //If there is a maximized content holder only selection of it is possible
            }

            // Reselecting the current holder is a no-op apart from refocusing, unless a forced
            // global selection still has to reach the global selection.
            if (contentHolder == _selectedContentHolder && !forceSelection)
            {
                if (!forceGlobalSelection ||
                    (GlobalViewSelection.SelectedWorkroom == Workroom &&
                     GlobalViewSelection.SelectedViewItem == contentHolder.ViewItem)
                   )
                {
                    if (refocusContentHolder && _selectedContentHolder.Selectable)
                    {
                        ReturnFocusToMainWindow();
                        _selectedContentHolder.ResetContentHolderFocus();
                    }

                    return;
                }
            }

            // Non-selectable holders can be selected only in Setup.
            if (!contentHolder.Selectable && Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                if (deselectIfNotSelectable)
                {
                    DeselectContentHolder(true);
                }

                return;
            }

            // Deselect the previous content holder
            if (Workroom.IsSelected && _selectedContentHolder != null &&
                _selectedContentHolder != contentHolder)
            {
                // The previous holder loses its Selected flag only while the workroom is visible.
                _selectedContentHolder.Selected = false;
                _contentGridWpf.SelectedGridControl = null;
                _selectedContentHolder = null;
            }

            // The previous holder is kept so Selected and the refocus are applied only when the
            // selection actually changes.
            ContentHolderBase cc = _selectedContentHolder;
            _selectedContentHolder = contentHolder;
            _contentGridWpf.SelectedGridControl = _selectedContentHolder.ContentHolderControl;

            if (_selectedContentHolder.Selectable && _selectedContentHolder != cc)
            {
                _selectedContentHolder.Selected = true;
                if ((refocusContentHolder || forceSelection))
                {
                    ReturnFocusToMainWindow();
                    RefocusContentHolder(_selectedContentHolder);
                }
            }

            // The selection is passed up at Application level when it is forced or when this
            // workroom already owns the global selection, otherwise at Window level.
            if (Workroom.IsSelected)
            {
                SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window;
                if (forceGlobalSelection || GlobalViewSelection.SelectedWorkroom == Workroom)
                {
                    selectionSetterLevel = SelectionSetterLevel.Application;
                }

                ((WorkroomViewSelector) Workroom.ViewSelector).InternalOnlySetSelectedViewItem(
                    _selectedContentHolder.ViewItem,
                    forceSelection,
                    selectionSetterLevel,
                    updateHotspot);
            }
        }

        /// <summary>
        /// Moves WPF logical and keyboard focus to the current window, then puts back
        /// _selectedContentHolder in case focus handlers changed it during the move.
        /// </summary>
        private void ReturnFocusToMainWindow()
        {
            ContentHolderBase theSelectedContentHolder = _selectedContentHolder;
            FocusManager.SetFocusedElement(ControllerManager.MultiWindowController.GetCurrentWindow(),
                ControllerManager.MultiWindowController.GetCurrentWindow());
            Keyboard.Focus(ControllerManager.MultiWindowController.GetCurrentWindow());
            _selectedContentHolder = theSelectedContentHolder;
        }

        /// <summary>
        /// Resets the holder's focus. If the selection was cleared meanwhile, the holder is
        /// selected again and highlighted.
        /// </summary>
        private void RefocusContentHolder([NotNull] ContentHolderBase contentHolder)
        {
            // Deactivate and reactivate.
            contentHolder.ResetContentHolderFocus();

            if (_selectedContentHolder == null)
            {
                // Restore
                contentHolder.Selected = true;

                _selectedContentHolder = contentHolder;
                _contentGridWpf.SelectedGridControl = contentHolder.ContentHolderControl;
            }
        }

        /// <summary>
        /// Clears the local selection, then, while the workroom is visible, passes a null item to
        /// the view selector at Window or Application level, chosen as in SelectContentHolder.
        /// </summary>
        internal void DeselectContentHolder(bool forceSelection, bool forceGlobalSelection = false)
        {
            if (_selectedContentHolder != null)
            {
                _selectedContentHolder.Selected = false;
                _contentGridWpf.SelectedGridControl = null;
                _selectedContentHolder = null;
            }

            if (Workroom.IsSelected)
            {
                SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window;
                if (forceGlobalSelection || GlobalViewSelection.SelectedWorkroom == Workroom)
                {
                    selectionSetterLevel = SelectionSetterLevel.Application;
                }

                ((WorkroomViewSelector) Workroom.ViewSelector).InternalOnlySetSelectedViewItem(
                    null,
                    forceSelection,
                    selectionSetterLevel,
                    true);
            }
        }

        /// <summary>
        /// Maximizes the content holder.
        /// </summary>
        /// <param name="contentHolder">Content holder to maximize.</param>
        protected void MaximizeContentHolder(ContentHolderBase contentHolder)
        {
            // Maximizing a non-maximizable holder restores the grid instead.
            if (_maximizedContentHolder == contentHolder)
            {
                return;
            }

            if (!contentHolder.Maximizable)
            {
                RestoreContentHolder();
                return;
            }

            // Only one holder in the grid: due to maximizing controls we need to set
            // ContentHolder.Maximized property after MaximizedGridControl is set to enable
            // the maximize button in its menu
            if (_contentHolders.Length == 1)
            {
                RestoreContentHolder();
                _maximizedContentHolder = contentHolder;
                _maximizedContentHolder.Maximized = true;
                return;
            }

            // The earlier maximized holder is restored first, so only one holder is maximized at a
            // time.
            RestoreContentHolder();
            // Null slots are skipped.
            foreach (var holder in _contentHolders)
            {
                if (holder != null && holder != contentHolder)
                {
                    holder.Hidden = true;
                }
            }

            _maximizedContentHolder = contentHolder;
            _maximizedContentHolder.Maximized = true;
            _contentGridWpf.MaximizedGridControl = _maximizedContentHolder.ContentHolderControl;
            _maximizedContentHolder.ContentHolderControl.Invalidate();
        }

        /// <summary>
        /// Restores the maximized content holder.
        /// </summary>
        protected void RestoreContentHolder(ContentHolderBase contentHolder = null)
        {
            // With no argument and nothing maximized there is nothing to restore.
            if (_maximizedContentHolder == null &&
                contentHolder == null) // If contentHolder is null, restore the _maximizedContentHolder
            {
                return;
            }

            // Only one holder in the grid: due to maximizing controls we need to set
            // ContentHolder.Maximized property before MaximizedGridControl is set to enable
            // the maximize button in its menu
            if (_contentHolders.Length == 1)
            {
                // In a one-slot grid only the flag is cleared, because MaximizedGridControl was
                // never set there.
                if (_maximizedContentHolder != null)
                {
                    _maximizedContentHolder.Maximized = false;
                }
                else if (contentHolder != null)
                {
                    contentHolder.Maximized = false;
                }

                _maximizedContentHolder = null;
                UpdateContentHoldersHiddenState();
                return;
            }

            if (_maximizedContentHolder != null)
            {
                _maximizedContentHolder.Maximized = false;
            }
            else if (contentHolder != null)
            {
                contentHolder.Maximized = false;
            }

            _contentGridWpf.MaximizedGridControl = null;
            _maximizedContentHolder = null;
            UpdateContentHoldersHiddenState();
        }


        /// <summary>
        /// Hidden has this priority: hidden by parent, then a minimized window, then another holder
        /// being maximized; otherwise the holder is visible. Only changed values are written, and
        /// null slots are skipped.
        /// </summary>
        private void UpdateContentHoldersHiddenState()
        {
            if (_contentHolders == null)
                return;

            foreach (ContentHolderBase contentHolderBase in _contentHolders)
            {
                bool newHiddenValue = false;
                if (_hiddenByParent)
                {
                    newHiddenValue = true;
                }
                else
                {
                    if (WindowManager.WindowState == WindowStates.Minimized)
                    {
                        newHiddenValue = true;
                    }
                    else
                    {
                        if (_maximizedContentHolder != null && _maximizedContentHolder != contentHolderBase)
                        {
                            newHiddenValue = true;
                        }
                    }
                }

                if (contentHolderBase != null && contentHolderBase.Hidden != newHiddenValue)
                {
                    contentHolderBase.Hidden = newHiddenValue;
                }
            }
        }

        /// <summary>
        /// Updates the remove button's state, i.e. update the visibility of all remove buttons.
        /// </summary>
        protected void UpdateRemoveButtonState()
        {
            // Remove buttons are shown only in Setup and only for a view group that is not
            // read-only.
            var showRemoveButtons = false;
            if (ViewSelector.SelectedView != null &&
                ControllerManager.ApplicationController.Configuration != null)
            {
                ViewGroup viewGroup =
                    ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(
                        ViewSelector.SelectedView);

                if (viewGroup != null && !viewGroup.ReadOnly &&
                    Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    showRemoveButtons = true;
                }
            }

            _contentGridWpf.ShowRemoveButtons = showRemoveButtons;
        }

        private ContentHolderBase GetContentHolder(ViewItemBase viewItem)
        {
            foreach (ContentHolderBase contentHolder in _contentHolders)
            {
                // Skips null slots; compares by reference so a cloned view item never
                // matches.
                if (contentHolder != null && contentHolder.ViewItem == viewItem)
                    return contentHolder;
            }

            return null;
        }

        /// <summary>
        /// UpdateGrid removes this listener before each add, which keeps at most one subscription.
        /// </summary>
        private void AddVideoWallManagerEventListener()
        {
            ControllerManager.ApplicationController.VideoWallManager.OnVideoWallViewChanged +=
                VideoWallManager_OnVideoWallViewChanged;
        }

        private void RemoveVideoWallManagerEventListener()
        {
            ControllerManager.ApplicationController.VideoWallManager.OnVideoWallViewChanged -=
                VideoWallManager_OnVideoWallViewChanged;
        }

        /// <summary>
        /// Clearing MouseOverView hides toolbars that depend on the mouse hovering over the holder.
        /// </summary>
        private void HideContentToolbar()
        {
            foreach (ContentHolderBase contentHolderBase in _contentHolders)
            {
                if (contentHolderBase != null)
                {
                    contentHolderBase.MouseOverView = false;
                }
            }
        }

        /// <summary>
        /// Pushes the grid-level toolbar switch to every holder.
        /// </summary>
        private void UpdateContentHolderToolBarEnabledState()
        {
            foreach (ContentHolderBase contentHolderBase in _contentHolders)
            {
                if (contentHolderBase != null)
                {
                    contentHolderBase.EnableToolBarByContentGrid(ContentHolderToolBarEnabled);
                }
            }
        }

        /// <summary>
        /// Selects the last selected content holder. Not all of them are selectable.
        /// </summary>
        private void SelectLastSelectedContentHolder(bool updateHotspot)
        {
            // Selection is forced locally and globally so the restored item is announced again
            // even if it was already selected.
            ViewItemBase selectedViewItem = Workroom.ViewSelector.SelectedViewItem;
            if (selectedViewItem != null)
            {
                ContentHolderBase newSelectedContentHolder = null;
                foreach (ContentHolderBase contentHolderBase in _contentHolders)
                {
                    if (contentHolderBase != null && contentHolderBase.Selectable && contentHolderBase.ViewItem == selectedViewItem)
                    {
                        newSelectedContentHolder = contentHolderBase;
                        break;
                    }
                }

                if (newSelectedContentHolder != null)
                {
                    SelectContentHolder(newSelectedContentHolder, false, true, true, true, updateHotspot);
                }
            }
        }
        #endregion Update grid
        #endregion contentGrid methods

        /// <summary>
        /// Signature of OnSizeChanged, which carries the grid's screen location and size.
        /// </summary>
        internal delegate void SizeChangedEventHandler(object sender, ViewAreaChangedEventArgs e);
    }
}
