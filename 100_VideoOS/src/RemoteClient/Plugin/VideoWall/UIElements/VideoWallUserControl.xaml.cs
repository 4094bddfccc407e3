/*
 * Shows the layout of the selected smart wall and lets the user pick a wall and activate presets
 * through two combo boxes. The constructor fills the wall list and restores the wall stored in the
 * view item. If the view item has none, it writes the combo handler's current wall back into it.
 * Manager events arrive through handlers that queue their work on the control's dispatcher. Those
 * handlers refill the combos and rebuild the drawing canvas. ResetArrangementLayout swaps in a new
 * Canvas, and that canvas's Loaded event sets _hasStarted and draws the wall at the canvas's
 * measured size. _updatingSmartWallList hides programmatic combo refills from the user selection
 * handler. Shutdown removes every subscription made here.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Plugin.VideoWall.Util;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoWall = VideoOS.RemoteClient.Data.VideoWall.VideoWall;

namespace VideoOS.RemoteClient.Plugin.VideoWall.UIElements
{
    /// <summary>
    /// Interaction logic for VideoWallUserControl.xaml
    /// This will show the entire VideoWall layout grid.
    /// </summary>
    public partial class VideoWallUserControl
    {
        /// <summary>
        /// Called from the drop handler with the dropped view item; the default field value at the
        /// end of this section does nothing.
        /// </summary>
        internal delegate void DragDrop(
            DraggedViewItem viewItem);

        internal delegate void OnDoubleClickVideoWallHandler(object sender);

        internal delegate void OnLeftClickVideoWallHandler(object sender);

        /// <summary>
        /// Asked on every drag enter and drag over. The default returns false, so no drop effect is
        /// shown until an owner replaces it.
        /// </summary>
        internal delegate bool DragEnterAllowed();

        [NotNull]
        private readonly VideoWallViewItem _viewItem;

        [NotNull]
        private readonly VideoWallContentHolder _contentHolder;

        private ComboBoxHandling _comboHandler;

        /// <summary>
        /// Builds monitor elements on whichever canvas is assigned to its ArrangementLayout.
        /// </summary>
        private MonitorPositioning _positioning;

        /// <summary>
        /// Set to null by Shutdown, so handlers that run later must not rely on it.
        /// </summary>
        private VideoWallManager _vwManager;

        [NotNull]
        private IWorkroom _workroom;

        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Stays false until a canvas first loads while the view item is not shut down. It gates
        /// the combo handlers, preset activation and resize handling, so selections made during
        /// construction do not act.
        /// </summary>
        private bool _hasStarted;
        /// <summary>
        /// True only while code refills or reselects the wall combo, so the selection handler
        /// ignores those changes and does not reset the layout.
        /// </summary>
        private bool _updatingSmartWallList;

        internal event OnLeftClickVideoWallHandler OnLeftClickVideoWallEvent;

        private void FireOnLeftClickVideoWallEvent(object sender)
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot null it.
            var handler = OnLeftClickVideoWallEvent;
            if (handler != null) handler(sender);
        }

        internal event OnDoubleClickVideoWallHandler OnDoubleClickEvent;

        private void FireOnDoubleClickVideoWallEvent(object sender)
        {
            if (OnDoubleClickEvent != null) OnDoubleClickEvent(sender);
        }

        internal DragEnterAllowed DragEnterAllowedHandler = () => false;

        internal DragDrop DragDropHandler = delegate { };

        internal VideoWallUserControl([NotNull] IWorkroom workroom, [NotNull] VideoWallViewItem viewItem,
            [NotNull] VideoWallContentHolder contentHolder)
        {
            // The checks run before InitializeComponent, so a null argument fails before any UI is
            // built.
            workroom.NullCheck(nameof(workroom));
            viewItem.NullCheck(nameof(viewItem));
            contentHolder.NullCheck(nameof(contentHolder));

            InitializeComponent();

            _labelVideoWall.Content = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.SmartWallName;

            _workroom = workroom;
            _viewItem = viewItem;
            _contentHolder = contentHolder;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _vwManager = _controllerManager.ApplicationController.VideoWallManager;

            // FindResource throws if the key is missing; `as` yields null when the resource is not
            // a Style.
            var style = FindResource("MonitorStyle") as Style;

            _positioning = new MonitorPositioning(_workroom, style, viewItem);
            _comboHandler = new ComboBoxHandling(_workroom, _comboBoxVideoWalls, _comboBoxPresets);

            if (_vwManager.HasVideoWall)
            {
                _comboHandler.FillVideoWalls(false);

                // An empty Guid means the view item has no stored wall. The handler's current wall
                // is then written back, so later events compare against a real selection.
                if (_viewItem.SelectedVWGuid != Guid.Empty)
                {
                    _comboHandler.ChangeSelectedWall(_viewItem.SelectedVWGuid);
                }
                else
                {
                    _viewItem.SelectedVWGuid = _comboHandler.CurrentWall; // no item in Viewitem
                }

                if (_comboBoxVideoWalls != null)
                {
                    // The pattern also fails when nothing is selected, which disables presets.
                    if (_comboBoxVideoWalls.SelectedItem is VideoOS.RemoteClient.Data.VideoWall.VideoWall VW)
                    {
                        // if selected item is a Video Wall then fill in the presets
                        _comboHandler.FillPresets();
                    }
                    else
                    {
                        // else no items in the list so disable the preset list
                        _comboHandler.EnablePresets = false;
                    }
                }
            }
            // If no VideoWalls we disable the combo box for wall selection i.e. same as having no Smart Walls.
            else if (_comboBoxVideoWalls != null)
            {
                // With no walls, both combos are disabled, the same state as having no smart walls
                // at all.
                _comboHandler.EnablePresets = false;
                _comboBoxVideoWalls.IsEnabled = false;
            }
            // Each subscription here is undone in Shutdown; a missed removal would keep this
            // control alive through the manager.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _vwManager.OnMonitorChanged += VideoWallManager_OnMonitorChanged;
            _vwManager.OnVideoWallChanged += VideoWallManager_OnVideoWallChanged;
            _vwManager.OnVideoWallPresetChanged += _vwManager_OnVideoWallPresetChanged;
            _vwManager.OnVideoWallViewChanged += _vwManager_OnVideoWallViewChanged;

            _controllerManager.ThemeController.AddWpfControl(this, true);
        }

        /// <summary>
        /// Playback disables both combos. Leaving playback always re-enables presets, but the wall
        /// combo only when the manager still has walls.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            if (_comboBoxVideoWalls != null && _comboBoxPresets != null)
            {
                if (_workroom.WorkSpaceController.IsPlayback)
                {
                    _comboHandler.EnablePresets = false;
                    _comboBoxVideoWalls.IsEnabled = false;
                }
                else
                {
                    _comboHandler.EnablePresets = true;
                    if (_vwManager != null && _vwManager.HasVideoWall != false)
                    {
                        _comboBoxVideoWalls.IsEnabled = true;
                    }
                }
            }
        }

        private void _vwManager_OnVideoWallViewChanged(object sender, MonitorViewChangedEventArgs e)
        {
            // Views of other walls are ignored. The rebuild is queued on the control's dispatcher
            // so it runs on the UI thread.
            if (_viewItem.SelectedVWGuid == e.Data.ParentId)
            {
                Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                    // find the monitor
                    var monitor = _positioning.FindMonitor(e.Data.Id);
                    if (monitor != null)
                    {
                        // find the new view - get view id from the monitor
                        var configMonitor = _vwManager.GetMonitorByViewId(e.Data.Id);
                        if (configMonitor != null)
                        {
                            // find the view configuration item, should be a parent
                            if (configMonitor.View is VideoOS.RemoteClient.Application.Data.Configuration.View newView)
                            {
                                // construct a new layout
                                var array = newView.ViewLayout.ViewLayoutArray;
                                // The monitor is torn down with Shutdown(false) and rebuilt in
                                // place. It keeps its monitor and wall ids and takes the new
                                // view's layout array and id.
                                var layout = new MonitorLayout(array, newView.Id);

                                monitor.Shutdown(false);
                                monitor.SetupMonitor(layout, monitor.MonitorID, monitor.VideoWallID);
                            }
                        }
                    }
                }));
            }
        }

        private void VideoWallManager_OnMonitorChanged(object sender, VideoWallMonitorChangedEventArgs e)
        {
            if (e != null && e.Data != null && _viewItem != null)
            {
                // Any add, delete or update refreshes the wall list and then reselects the stored
                // wall under the suppression flag.
                if (e.Data.Action == VideoOS.RemoteClient.Data.ServiceChannelData.Action.Added ||
                    e.Data.Action == VideoOS.RemoteClient.Data.ServiceChannelData.Action.Deleted ||
                    e.Data.Action == VideoOS.RemoteClient.Data.ServiceChannelData.Action.Updated)
                {
                    Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                    {
                        // Prevents the selection change event from getting triggered
                        _updatingSmartWallList = true;

                        _comboHandler.FillVideoWalls(true); // updated smart wall list, any preset changes wont affect this
                        _comboHandler.ChangeSelectedWall(_viewItem.SelectedVWGuid);

                        _updatingSmartWallList = false;
                    }));
                }

                // This check is separate from the one above, so one event can both refresh the
                // list and rebuild the canvas when it concerns the selected wall.
                if (e.Data.ParentId == _viewItem.SelectedVWGuid)
                {
                    Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                    {
                        ResetArrangementLayout();
                    }));
                }
            }
        }

        private void VideoWallManager_OnVideoWallChanged(object sender, EventArgs e)
        {
            // Refills the wall list. When the stored wall still exists it is reselected with no
            // layout reset. Otherwise the first wall is selected, and the canvas is rebuilt.
            if (_comboHandler != null && _viewItem != null)
            {
                Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                    // Prevents the selection change event from getting triggered
                    _updatingSmartWallList = true;

                    // The flag is cleared before DoesWallExist, but the reselect below sets it
                    // again.
                    _comboHandler.FillVideoWalls(true); // updated smart wall list, any preset changes wont affect this
                    _updatingSmartWallList = false;
                    var found = _comboHandler.DoesWallExist(_viewItem.SelectedVWGuid);

                    // Nothing found using previously selected wall from viewItem
                    if (found == false)
                    {
                        // try to select first item in list
                        var selectedFirst = _comboHandler.SelectFirstWall();
                        // No wall could be selected, so the stored Guid is cleared. The combos are
                        // disabled only if the manager reports no walls at all.
                        if (selectedFirst == false)
                        {
                            // this means no wall found or no wall list, set Guid to empty
                            _viewItem.SelectedVWGuid = Guid.Empty;
                            // No video walls in list, then disable combo's
                            if (_vwManager != null && _vwManager.HasVideoWall == false)
                            {
                                _comboHandler.EnablePresets = false;
                                _comboBoxVideoWalls.IsEnabled = false;
                            }
                        }

                        ResetArrangementLayout();
                    }
                    else
                    {
                        // Only wall found will be the currently selected wall - so select it
                        _updatingSmartWallList = true;
                        _comboHandler.ChangeSelectedWall(_viewItem.SelectedVWGuid);
                        _updatingSmartWallList = false;
                    }
                }));
            }
        }

        private void _vwManager_OnVideoWallPresetChanged(object sender, VideoWallPresetChangedEventArgs e)
        {
            if (_comboHandler != null && _viewItem != null)
            {
                // Only the preset list is refreshed; the wall selection and the canvas are left as
                // they are.
                Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                    _comboHandler.FillPresets();
                }));
            }
        }

        /// <summary>
        /// Things have changed for the combo boxes, so we react.
        /// This is only used on user actions (not via code changes)
        /// </summary>
        /// <param name="sender">ComboBox for video walls</param>
        /// <param name="e"></param>
        private void _comboBoxVideoWalls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores programmatic changes and any change before the first canvas load.
            if (_hasStarted && _updatingSmartWallList == false)
            {
                if (_comboHandler != null && _comboBoxVideoWalls != null)
                {
                    if (_comboBoxVideoWalls.SelectedItem is VideoOS.RemoteClient.Data.VideoWall.VideoWall VW)
                    {
                        // Remember new current wall
                        _comboHandler.CurrentWall = VW.Id;
                        // Persists the pick into the view item, which the manager event handlers
                        // use to filter events and to reselect.
                        _viewItem.SelectedVWGuid = _comboHandler.CurrentWall;
                        _comboHandler.FillPresets();
                    }
                }
                // Under all circumstances the display area is reset.
                ResetArrangementLayout();
            }
        }

        /// <summary>
        /// Works as a command list: picking a preset activates it and then clears the selection.
        /// The clear raises this handler again with a null item, which matches no Preset and only
        /// clears again.
        /// </summary>
        private async void _comboBoxPresets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_hasStarted)
            {
                if (_comboBoxPresets.SelectedItem is Preset p)
                {
                    // ConfigureAwait(true) resumes on the UI thread, so the combo can be changed
                    // after the await.
                    await _vwManager.ActivatePresetAsync(p.Parent.Id, p.Id, System.Threading.CancellationToken.None).ConfigureAwait(true);
                }
                _comboBoxPresets.SelectedItem = null;
            }
        }

        private async void Activate_Clicked(object sender, RoutedEventArgs e)
        {
            if (_hasStarted)
            {
                if (sender is Button b)
                {
                    // The Preset comes from the button's DataContext, so the button is expected
                    // inside a preset item; any other context only clears and closes the list.
                    if (b.DataContext is Preset p)
                    {
                        await _vwManager.ActivatePresetAsync(p.Parent.Id, p.Id, System.Threading.CancellationToken.None).ConfigureAwait(true);
                    }
                }

                _comboBoxPresets.SelectedItem = null;
                // Closing the drop-down after activation keeps the preset list from staying open.
                _comboBoxPresets.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// Shuts down each monitor on the current canvas, detaches the old canvas and installs a
        /// new empty Canvas. Drawing is deferred to the new canvas's Loaded event, so ActualWidth
        /// and ActualHeight are measured before monitors are placed.
        /// </summary>
        private void ResetArrangementLayout()
        {
            VideoWallMonitor child = null;
            foreach (UIElement element in _arrangementLayout.Children)
            {
                child = element as VideoWallMonitor;
                if (child != null)
                {
                    child.Shutdown(true);
                }
            }

            // Remove the children from the old arrangementLayout
            if (_positioning.ArrangementLayout != null)
            {
                // The canvas held by _positioning is cleared; it is normally the same canvas as
                // the loop's.
                _positioning.ArrangementLayout.Children.Clear();
            }

            // The handler is removed so the discarded canvas cannot trigger another load.
            _arrangementLayout.Loaded -= _arrangementLayout_Loaded;

            _mainContentControl.Content = null;

            _arrangementLayout = new Canvas();
            _mainContentControl.Content = _arrangementLayout;

            _arrangementLayout.Loaded += _arrangementLayout_Loaded;
        }

        private void _arrangementLayout_Loaded(object sender, RoutedEventArgs e)
        {
            // Once the view item is shut down, a late Loaded neither marks the control as started
            // nor draws anything.
            if (_viewItem.IsShutdown == false)
            {
                _hasStarted = true;
                LoadVideoWall();
            }
        }

        /// <summary>
        /// Draws only when a VideoWall is selected. Its Id becomes the combo handler's current wall
        /// before the monitors are placed.
        /// </summary>
        private void LoadVideoWall()
        {
            if (_positioning != null)
            {
                _positioning.ArrangementLayout = _arrangementLayout;

                if (_comboBoxVideoWalls != null && _comboBoxVideoWalls.SelectedItem != null)
                {
                    if (_comboBoxVideoWalls.SelectedItem is VideoOS.RemoteClient.Data.VideoWall.VideoWall VW)
                    {
                        // Remember new current wall according to ordering
                        _comboHandler.CurrentWall = VW.Id;

                        // The measured canvas size is passed, so monitors are placed within the
                        // space the canvas was given.
                        _positioning.DisplayVideoWall(
                            VW,
                            _arrangementLayout.ActualWidth,
                            _arrangementLayout.ActualHeight);
                    }
                }
            }
        }

        internal void Shutdown()
        {
            if (_viewItem != null)
            {
                // The view item is marked first so that a canvas Loaded still pending cannot
                // redraw after teardown.
                _viewItem.IsShutdown = true;
            }

            VideoWallMonitor child = null;
            if (_arrangementLayout != null)
            {
                foreach (UIElement element in _arrangementLayout.Children)
                {
                    child = element as VideoWallMonitor;

                    if (child != null)
                    {
                        child.Shutdown(true);
                    }
                }
            }

            // Handlers are removed from the workroom, both combos, the canvas and the manager. The
            // workroom and manager references are then dropped.
            if (_workroom != null)
            {
                _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                _workroom = null;
            }
            if (_comboBoxPresets != null)
            {
                _comboBoxPresets.SelectionChanged -= _comboBoxPresets_SelectionChanged;
            }
            if (_comboBoxVideoWalls != null)
            {
                _comboBoxVideoWalls.SelectionChanged -= _comboBoxVideoWalls_SelectionChanged;
            }
            if (_arrangementLayout != null)
            {
                _arrangementLayout.Loaded -= _arrangementLayout_Loaded;
            }
            if (_vwManager != null)
            {
                _vwManager.OnMonitorChanged -= VideoWallManager_OnMonitorChanged;
                _vwManager.OnVideoWallChanged -= VideoWallManager_OnVideoWallChanged;
                _vwManager.OnVideoWallPresetChanged -= _vwManager_OnVideoWallPresetChanged;
                _vwManager.OnVideoWallViewChanged -= _vwManager_OnVideoWallViewChanged;
                _vwManager = null;
            }
        }

        internal void ResetFocus()
        {
            if (_mainContentControl != null)
            {
                _mainContentControl.Focus();
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any click count other than 2 is treated as a single left click. Handled stops the
            // event from reaching ancestors.
            if (e.ClickCount != 2)
            {
                FireOnLeftClickVideoWallEvent(sender);
            }
            else
            {
                // The double-click event passes this control rather than the clicked grid, unlike
                // the left-click event.
                FireOnDoubleClickVideoWallEvent(this);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Mirrors the grid handler for clicks on the canvas itself, and also marks the event
        /// handled.
        /// </summary>
        private void _arrangementLayout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // e.Source is Canvas (_arrangementLayout)
            
            if (e.ClickCount != 2)
            {
                FireOnLeftClickVideoWallEvent(sender);
            }
            else
            {
                FireOnDoubleClickVideoWallEvent(this);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Before the first load nothing is drawn, so a resize has nothing to rebuild.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_hasStarted)
            {
                ResetArrangementLayout();
            }
        }

        private void UserControl_OnDragEnter(object sender, DragEventArgs e)
        {
            HandleDraggingInsideUserControl(e);
        }

        private void UserControl_OnDragOver(object sender, DragEventArgs e)
        {
            HandleDraggingInsideUserControl(e);
        }

        private void HandleDraggingInsideUserControl(DragEventArgs e)
        {
            // The event is marked handled, and Copy is allowed only if the owner's predicate
            // agrees and the data holds a DraggedViewItem under its full type name.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            e.Effects = DragEnterAllowedHandler() && e.Data.GetDataPresent(typeof(DraggedViewItem).FullName) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// The drop checks only the data format, not DragEnterAllowedHandler. GetData(Type) looks
        /// the data up by the type's full name, the same format that was checked.
        /// </summary>
        private void UserControl_OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DraggedViewItem).FullName))
            {
                DragDropHandler(e.Data.GetData(typeof(DraggedViewItem)) as DraggedViewItem);
            }
        }
    }
}
