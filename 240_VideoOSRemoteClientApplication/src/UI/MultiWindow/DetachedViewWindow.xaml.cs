using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Session;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Utilities.Validation;
using Point = System.Windows.Point;
using resources=VideoOS.RemoteClient.Application.Controllers.resources;
using Size = System.Windows.Size;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using ScreenInfo = VideoOS.RemoteClient.Application.Controllers.MultiWindowController.MultiWindowController.ScreenInfo;
using VideoOS.RemoteClient.Application.Data.Configuration.Metadata;

namespace VideoOS.RemoteClient.Application.UI.MultiWindow
{
public partial class DetachedViewWindow : ApplicationWindowBase, IDisposable
{
private DetachedView _detachedView;
private VideoOS.RemoteClient.Application.Controllers.MultiWindowController.MultiWindowController.ScreenInfo _fullScreenScreenInfo;
private bool _mouseIsInsideWindow;
private bool _doneInitializing;
private bool _previewModeEventsRegistered;
private bool _disposed;

/// <summary>Gets whether the mouse has been inside the window since the window was shown.</summary>
public bool HasMouseBeenInsideWindow { get; private set; }

/// <summary>Gets the view state.</summary>
public IMonitorViewState MonitorViewState { get; private set; }

/// <summary>The minimum window height when the workspace header is hidden.</summary>
private readonly int _hideWorkspaceHeaderHeight = 350;

/// <summary>The minimum window width when the workspace header is hidden.</summary>
private readonly int _hideWorkspaceHeaderWidth = 400;

/// <summary>
/// Constructor to be used by wpf designer but not by app
/// </summary>
protected DetachedViewWindow()
{
InitializeComponent();
}

public bool IsDetachedWindow
{
get
{
return true;
}
}

/// <summary>
/// Determines if the detached view is in preview mode.
/// This is here for test usage, it could eventually be exposed on IDetachedWindowManager and replace IsInPreviewMode there.
/// </summary>
internal bool IsInPreviewMode
{
get
{
return _detachedView.OpenInPreviewMode;
}
}

/// <summary>
/// Returns this Window (as WPF window).
/// </summary>
public Window ApplicationWindow
{
get { return this; }
}

/// <summary>Gets the window manager.</summary>
[NotNull]
public IDetachedWindowManager WindowManager { get; }

/// <summary>
/// Constructor for the Detached View window.
/// </summary>
/// <param name="windowManager">The detached window manager.</param>
public DetachedViewWindow([NotNull] IDetachedWindowManager windowManager)
{
windowManager.NullCheck();
WindowManager = windowManager;
Initialize(WindowManager);
}

/// <summary>
/// Initializes the window.
/// </summary>
/// <param name="workSpaceId">Optional workspaceId</param>
/// <param name="workroomId">Optional id of workroom to switch into.</param>
/// <param name="workSpaceMode">Optional initial mode for views.</param>
/// <param name="isTabNavigationDisabled">Whether tab navigation should be disabled.</param>
/// <param name="isLivePlaybackNavigationDisabled">Whether live/playback-navigation is disabled.</param>
/// <param name="openInPreviewMode">Whether window should initially be opened in preview mode.</param>
/// <param name="setViewFromWorkspace">Set the view based on the workspace data </param>
/// <param name="viewItemStates">States for the viewitems</param>
public void Initialize(Guid workSpaceId, Guid workroomId, WorkSpaceMode workSpaceMode, bool isTabNavigationDisabled,
bool isLivePlaybackNavigationDisabled,
bool openInPreviewMode,
bool setViewFromWorkspace,
[CanBeNull] IList<string> viewItemStates)
{
// An empty id means the workspace view.
if(workSpaceId == Guid.Empty)
workSpaceId = WorkSpaceController.WsViewId;

// The workspace view has no default mode, so Live is used to start with.
if(workSpaceId == WorkSpaceController.WsViewId && workSpaceMode == WorkSpaceMode.Unspecificed)
{
// For workspaces we do not have a (default) mode, it is used for view groups, so we need an initial value
workSpaceMode = WorkSpaceMode.Live;
}

InitializeComponent();

FlowDirection = LanguageControl.SelectedFlowDirection;

// the sidepane for workrooms in detached windows is not supported.
WindowManager.IsTabNavigationDisabled = isTabNavigationDisabled;
WindowManager.IsLivePlaybackNavigationDisabled = isLivePlaybackNavigationDisabled;

WindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
WindowManager.WorkroomController.WorkroomAdded += WorkroomController_OnWorkroomAdded;
WindowManager.WorkroomController.WorkroomRemoved += WorkroomController_OnWorkroomRemoved;
WindowManager.ControllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;

_detachedView = new DetachedView(WindowManager, workSpaceId, workroomId, setViewFromWorkspace, viewItemStates);
_detachedView.FullScreenScreenInfoUpdatedEvent += DetachedView_FullScreenScreenInfoUpdatedEvent;
_detachedView.ClickEvent += DetachedView_ClickEvent;

_detachedView.OpenInPreviewMode = openInPreviewMode;

// Need to disable the sidepane, detached window can have just one tabbworkspace (workroom), this is by design.
WindowManager.WorkroomController.Workrooms.ForEach(x => x.CanShowSidePane = false);
var workroom = WindowManager.WorkroomController.SwitchWorkroom(WindowManager.WorkroomController.Workrooms.First());
// This can only clear the selector flag, never turn it on.
workroom.WorkSpaceItem.IsLivePlaybackSelectorSupported &= !isLivePlaybackNavigationDisabled;
workroom.WorkSpaceItem.SwitchMode(workSpaceMode, true);

SizeChanged += DetachedViewWindow_SizeChanged;
Activated += DetachedViewWindow_Activated;
Closing += DetachedViewWindow_Closing;
Closed += DetachedViewWindow_Closed;
MouseLeftButtonUp += DetachedViewWindow_MouseLeftButtonUp;

Icon = OemResourceController.Instance.ApplicationIcon;

if(_detachedView.WpfControl != null)
{
_mainGrid.Children.Add(_detachedView.WpfControl);
}

// Owned by the main window, so it stays above the main window and is minimized with it.
Owner = System.Windows.Application.Current.MainWindow;

// The mouse hooks are only needed while the window can still leave preview mode; Dispose removes
// them.
if(_detachedView.OpenInPreviewMode)
{
AddPreviewModeEventHandlers();
}

UpdateTitleText();

// Hold the connection to the controller
MonitorViewState = WindowManager.ControllerManager.MonitorViewState;

WindowManager.ControllerManager.ThemeController.AddWpfControl(this, false);
}

/// <summary>
/// Public implementation of Dispose pattern callable by consumers.
/// </summary>
public void Dispose()
{
Dispose(true);
GC.SuppressFinalize(this);
}

protected virtual void Dispose(bool disposing)
{
// Runs once; a second Close or Dispose call does nothing.
if (!disposing || _disposed)
return;

_disposed = true;

SizeChanged -= DetachedViewWindow_SizeChanged;
Activated -= DetachedViewWindow_Activated;
Closing -= DetachedViewWindow_Closing;
Closed -= DetachedViewWindow_Closed;
MouseLeftButtonUp -= DetachedViewWindow_MouseLeftButtonUp;

RemovePreviewModeEventHandlers();

WindowManager.ControllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
WindowManager.WorkroomController.WorkroomAdded -= WorkroomController_OnWorkroomAdded;
WindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_OnWorkroomRemoved;
WindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
// SelectedWorkroom is only read when workrooms exist, so an empty list does not fault during
// teardown.
if (WindowManager.WorkroomController.Workrooms.Any())
{
WindowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedViewChanged -= ViewSelection_SelectedViewChanged;
var viewSelector = WindowManager.WorkroomController.SelectedWorkroom.ViewSelector;
if (viewSelector.SelectedView != null)
viewSelector.SelectedView.PropertyChangedEvent -= DisplayedView_PropertyChangedEvent;
}

// Clears the shown view before the DetachedView is released. This must come before _disposed is
// checked, but _disposed is already true here, so the call returns at once.
SetDisplayedView(null, null);

if (_detachedView != null)
{
_detachedView.FullScreenScreenInfoUpdatedEvent -= DetachedView_FullScreenScreenInfoUpdatedEvent;
_detachedView.ClickEvent -= DetachedView_ClickEvent;
_detachedView.Dispose();
_detachedView = null;
}

// CloseEvent is raised last, after every handler has been removed.
FireCloseEvent();
}

/// <summary>
/// Simulates it's the WPF MouseMove event
/// You cannot subscribe direcly on MouseMove
/// WPF MouseMove stops working if the mouse goes over some other window (like it stops working when parts of a window are outside the screen).
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
private void GlobalMouseHook_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
{
// The global hook reports screen coordinates in physical pixels while Location and Size are in WPF
// units, so the point is scaled before it is compared with the window bounds.
var windowRect = WindowExtensions.DetermineScaledWindowLocationAndSize(new Point(e.X, e.Y), Size);
int mouseX = (int)(windowRect.Left - this.Location.X);
int mouseY = (int)(windowRect.Top - this.Location.Y);

// The check is inclusive, so a point exactly on the right or bottom edge still counts as inside.
if (mouseX < 0 || mouseX > this.Size.Width || mouseY < 0 || mouseY > this.Size.Height)
{
// OnOpenWindowChanged fires only on a transition, not on every move, because _mouseIsInsideWindow
// remembers the last state.
if (_mouseIsInsideWindow)
{
FireCloseWindowEvent();
_mouseIsInsideWindow = false;
}
}
else
{
// Set on every inside move and never reset here, so it stays true after the mouse leaves again.
HasMouseBeenInsideWindow = true;

if (!_mouseIsInsideWindow)
{
FireOpenWindowEvent();
_mouseIsInsideWindow = true;
}
}
}
///<summary>
///Since a user can close a detached view window by killing the process it sometimes is necessary to know the exit reason for the window.
///This event tells the caller that the window actually was closed.
///</summary>
public event EventHandler CloseEvent;

///<summary>
///Fire the "Close event".
///</summary>
protected virtual void FireCloseEvent()
{
if(CloseEvent != null)
{
CloseEvent(this, new EventArgs());
}
}

///<summary>
///Event that is fired when the mouse interacts with the window.
///</summary>
public event EventHandler<OpenWindowChangedEventArgs> OnOpenWindowChanged;

///<summary>
/// Fired when a tool button is clicked and we need to persist the detached window.
/// Also fired when first click occurs within a preview mode window.
/// In case for detached preview window clicks it means that the detached window is no longer in preview mode.
///</summary>
public event EventHandler<PersistWindowChangedEventArgs> OnPersistWindowChanged;

///<summary>
///Fire the "Open window event".
///</summary>
private void FireOpenWindowEvent()
{
if(OnOpenWindowChanged != null)
{
OnOpenWindowChanged(this, new OpenWindowChangedEventArgs(true));
}
}

///<summary>
///Fire the "Close window event".
///</summary>
private void FireCloseWindowEvent()
{
if(OnOpenWindowChanged != null)
{
OnOpenWindowChanged(this, new OpenWindowChangedEventArgs(false));
}
}

/// <summary>Gets the full screen screen info.</summary>
public ScreenInfo FullScreenScreenInfo => _fullScreenScreenInfo;

/// <summary>Gets the displayed view.</summary>
public View DisplayedView
{
get
{
return WindowManager.WindowViewSelection.SelectedView;
}
}

/// <summary>Gets or sets the position of the window.</summary>
public Point Location
{
get
{
return new Point(Left, Top);
}
set
{
// Ignored while full screen, so moving the window cannot pull it off the chosen monitor.
if(_fullScreenScreenInfo == null)
{
Left = value.X;
Top = value.Y;
}
}
}

/// <summary>Gets or sets the size of the window.</summary>
public Size Size
{
get
{
return new Size(Width, Height);
}
set
{
if(_fullScreenScreenInfo == null)
{
// Requested sizes are raised to at least MinWidth and MinHeight; a smaller value is never applied.
if(MinWidth > value.Width)
{
value.Width = MinWidth;
}

if(MinHeight > value.Height)
{
value.Height = MinHeight;
}

Width = value.Width;
Height = value.Height;
}
}
}

/// <summary>
/// Gets whether window is fullscreen
/// </summary>
internal bool IsFullScreenWindow
{
get { return (_fullScreenScreenInfo != null); }
}

private void DisplayedView_PropertyChangedEvent(object sender, EventArgs e)
{
UpdateTitleText();
}

private void DetachedViewWindow_Closed(object sender, EventArgs e)
{
// Force the main window in focus (in case it has behind some other app).
Window win = System.Windows.Application.Current.MainWindow; // Seems to always exist.
if(win != null)
{
win.Activate();
}

if (OnPersistWindowChanged != null)
OnPersistWindowChanged(this, new PersistWindowChangedEventArgs(false));

// Closing the window always disposes it, so it cannot be shown again.
Dispose();
}

private void DetachedViewWindow_SizeChanged(object sender, SizeChangedEventArgs e)
{
// Below 400 wide or 350 high, the toolbar and settings are hidden. These are the same limits that
// become the minimum size once there is more than one workroom.
if (e.NewSize.Height < _hideWorkspaceHeaderHeight || e.NewSize.Width < _hideWorkspaceHeaderWidth)
{
// When a window is too small don't allow user to access settings.
_detachedView.IsViewTooSmall = true;
_detachedView.IsToolBarHidden = true;
}
else
{
_detachedView.IsViewTooSmall = false;
_detachedView.IsToolBarHidden = false;
}

// Resizes during setup must not count as user interaction; _doneInitializing is only set after the
// first SetDisplayedView call, so only later resizes end preview mode.
if (_doneInitializing && _detachedView.OpenInPreviewMode)
{
EndPreviewMode();
}
}

private void DetachedViewWindow_Activated(object sender, EventArgs e)
{
WindowManager.ControllerManager.MultiWindowController.SelectWindow(WindowManager);
}

private void DetachedView_FullScreenScreenInfoUpdatedEvent(object sender, EventArgs e)
{
// Leaving either full-screen mode clears the screen info, which unlocks Location, Size, Minimize
// and Restore again.
if(MaximizeMode != VideoOSWindow.MaximizeModes.FullScreen && MaximizeMode != VideoOSWindow.MaximizeModes.FullScreenOnScreen)
{
_fullScreenScreenInfo = null;
UpdateTitleText();
return;
}

// The screen that holds the window centre decides the full-screen target. For example, Left 1920,
// Width 800, Top 0, Height 600 gives the point (2320, 300).
System.Drawing.Point windowMiddle = new System.Drawing.Point((int)(Left + Width / 2), (int)(Top + Height / 2));
var screenOnWhichWindowResides = System.Windows.Forms.Screen.FromPoint(windowMiddle);
string displayName = string.Empty;
int screenIndex = 0;
// Screens are matched by DeviceName. If no primary or secondary screen matches, the name stays
// empty and the index stays 0.
if (WindowManager.ControllerManager.MultiWindowController.PrimaryScreen.Screen.DeviceName == screenOnWhichWindowResides.DeviceName)
{
displayName = WindowManager.ControllerManager.MultiWindowController.PrimaryScreen.DisplayName;
screenIndex = WindowManager.ControllerManager.MultiWindowController.PrimaryScreen.ScreenIndex;
}
else
{
foreach (ScreenInfo screen in WindowManager.ControllerManager.MultiWindowController.SecondaryScreens)
{
if (screen.Screen.DeviceName == screenOnWhichWindowResides.DeviceName)
{
displayName = screen.DisplayName;
screenIndex = screen.ScreenIndex;
break;
}
}
}

_fullScreenScreenInfo = new ScreenInfo(screenOnWhichWindowResides, displayName, screenIndex);

UpdateTitleText();
}

private void DetachedView_ClickEvent(object sender, EventArgs e)
{
EndPreviewMode();
}

private void DetachedViewWindow_MouseEnter(object sender, MouseEventArgs e)
{
FireOpenWindowEvent();
}

private void DetachedViewWindow_TitleBarMouseDown(object sender, RoutedEventArgs e)
{
EndPreviewMode();
}

private void DetachedViewWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
{
// A close that another handler already cancelled does not report the window as un-persisted.
if (e.Cancel)
return;

OnPersistWindowChanged?.Invoke(this, new PersistWindowChangedEventArgs(false));
}

private void DetachedViewWindow_NonClientAreaMouseMove(object sender, RoutedEventArgs e)
{
HasMouseBeenInsideWindow = true;
FireOpenWindowEvent();
}

private void DetachedViewWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
{
EndPreviewMode();
}

private void ViewSelection_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
{
UpdateTitleText();
}

private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
{
if(e.OldWorkroom != null)
{
e.OldWorkroom.ViewSelector.SelectedViewChanged -= ViewSelection_SelectedViewChanged;
View displayedView = e.OldWorkroom.ViewSelector.SelectedView;
if(displayedView != null)
{
displayedView.PropertyChangedEvent -= DisplayedView_PropertyChangedEvent;
}
}

if(e.NewWorkroom != null)
{
e.NewWorkroom.ViewSelector.SelectedViewChanged += ViewSelection_SelectedViewChanged;
View displayedView = e.NewWorkroom.ViewSelector.SelectedView;
if(displayedView != null)
{
displayedView.PropertyChangedEvent += DisplayedView_PropertyChangedEvent;
}
}

UpdateTitleText();
}

private void WorkroomController_OnWorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
{
// With one workroom or none, the window may shrink to 100 by 90.
if(WindowManager.WorkroomController.Workrooms.Count() <= 1)
{
MinHeight = 90;
MinWidth = 100;
}
}

private void WorkroomController_OnWorkroomAdded(object sender, WorkroomAddedEventArgs e)
{
// With more than one workroom, the window may not shrink below the size at which the header would
// be hidden.
if(WindowManager.WorkroomController.Workrooms.Count() > 1)
{
MinHeight = _hideWorkspaceHeaderHeight;
MinWidth = _hideWorkspaceHeaderWidth;
}
}

private void ApplicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
{
View displayedView = WindowManager.WorkroomController.Workrooms.Any()
? WindowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedView
: null;

if(displayedView != null)
{
//Check if the modified Group is of the view shown in this window
//Call update titlebar if view is modified (renamed)
ViewGroup group = displayedView.GetViewGroup();
// A non-empty Views list that does not hold the shown view means the change is about another view,
// so the title is left alone. SingleOrDefault throws if the same id appears twice.
if(e.Views.Any() && e.Views.SingleOrDefault(x => x.Id == displayedView.Id) == null)
return;

// The title is also skipped when both groups are known and differ.
if(group != null && e.ViewGroup != null && group != e.ViewGroup)
return;

UpdateTitleText();
}
}

/// <summary>
/// Show window as floating window.
/// </summary>
public void ShowAsFloatingWindow()
{
Show();
UpdateTitleBarButtonsVisibility();
UpdateTitleText();
}

/// <summary>
/// Show window in fullscreen (on specified screen).
/// </summary>
/// <param name="screenInfo">Specifies on which screen the window should be shown.</param>
public void ShowAsFullScreen(ScreenInfo screenInfo)
{
// Set before the bounds are applied, so the Location and Size setters ignore outside calls while
// the window is full screen.
_fullScreenScreenInfo = screenInfo;
// The bounds are scaled to WPF units so the window covers the whole monitor on scaled displays.
Rect screenDimension = WindowExtensions.ScaledScreenBounds(this, screenInfo.Screen);

// The native handle only exists after Show, and UpdateTitleBarButtonsVisibility reads the window
// style through that handle.
Show();
UpdateTitleBarButtonsVisibility();

Top = screenDimension.Top;
Left = screenDimension.Left;
Height = screenDimension.Height;
Width = screenDimension.Width;

WindowManager.EnterFullScreen();
}

/// <summary>
/// Sets the view to show in the Detached View window. States have been saved/exported from a watched/monitored window, which don't permit PTZ/Speaker controls.
/// </summary>
/// <param name="view">View to show</param>
/// <param name="viewItemStates">A text string containing viewitem states.</param>
/// <param name="selectionSetterLevel">Specifies level at which SetSelectedView was initiated.</param>
public void SetDisplayedView(View view, IList<string> viewItemStates, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
{
SetDisplayedView(view, false, viewItemStates, selectionSetterLevel);
// Marks setup as finished only after the first view is applied, which lets later size changes end
// preview mode.
_doneInitializing = true;
}

/// <summary>
/// Sets the view to show in the Detached View window. States have been restored in function above, so save in new window too.
/// </summary>
/// <param name="view">View to show</param>
/// <param name="revertToDefaultCameras">Flag to indicate if it is acceptable to revert to default cameras for views (false if we shouldn't adjust favorite cameras).</param>
/// <param name="viewItemStates">A text string containing viewitem states.</param>
/// <param name="selectionSetterLevel">Specifies level at which SetSelectedView was initiated.</param>
public void SetDisplayedView(View view, bool revertToDefaultCameras, IList<string> viewItemStates, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
{
if(_disposed)
return;

// Assumes a workroom is selected. The handler is moved off the old view and onto the new one so
// that only the shown view updates the title.
IViewSelector viewSelector = WindowManager.WorkroomController.SelectedWorkroom.ViewSelector;
if(viewSelector.SelectedView != null)
{
viewSelector.SelectedView.PropertyChangedEvent -= DisplayedView_PropertyChangedEvent;
}

((IViewSelector)WindowManager.WorkroomController.SelectedWorkroom.ViewSelector).SetSelectedView(
view, true, revertToDefaultCameras, viewItemStates, selectionSetterLevel);

if(viewSelector.SelectedView != null)
{
viewSelector.SelectedView.PropertyChangedEvent += DisplayedView_PropertyChangedEvent;
}

UpdateTitleText();
}

/// <summary>
/// Maximizes the window, but not full screen which need to be performed from WindowManager.
/// </summary>
/// <returns>Can the window be full screen</returns>
public bool Maximize()
{
return WindowManager.Maximize();
}

/// <summary>
/// Minimizes the window, not full screen.
/// </summary>
/// <returns>Is the window minimized</returns>
public bool Minimize()
{
// Minimize and Restore are refused while full screen; the return value tells the caller whether
// anything was done.
if(_fullScreenScreenInfo == null)
{
WindowManager.Minimize();
return true;
}

return false;
}

/// <summary>
/// Restores the window, not full screen.
/// </summary>
/// <returns>Is the window restored</returns>
public bool Restore()
{
if(_fullScreenScreenInfo == null)
{
WindowManager.Restore();
return true;
}

return false;
}

/// <summary>
/// Temporarily shows a camera in the view item at the given position.
/// </summary>
/// <param name="gridIndex">Position of the view item.</param>
/// <param name="cameraId">Id of the camera to show.</param>
internal void ShowCameraTemporarily(int gridIndex, Guid cameraId)
{
ShowCameraTemporarily(gridIndex, cameraId, Guid.Empty);
}

/// <summary>
/// Temporarily shows a camera stream in the view item at the given position.
/// </summary>
/// <param name="gridIndex">Position of the view item.</param>
/// <param name="cameraId">Id of the camera to show.</param>
/// <param name="streamId">Id of the stream to show.</param>
internal void ShowCameraTemporarily(int gridIndex, Guid cameraId, Guid streamId)
{
if(_detachedView != null)
{
_detachedView.ShowCameraTemporarily(gridIndex, cameraId, streamId);
}
}

/// <summary>
/// Updates the title with name of the displayed view + any fullscreen info.
/// </summary>
private void UpdateTitleText()
{
string title = string.Empty;

// With no workrooms the title is empty, or only the screen name when full screen.
if(WindowManager.WorkroomController.Workrooms.Any())
{
View displayedView = WindowManager.WorkroomController.SelectedWorkroom.ViewSelector.SelectedView;

if(displayedView != null)
{
title = displayedView.DisplayName;
}
else
{
title = Controllers.resources.Strings.TabNameNewViews;
}
}

if(_fullScreenScreenInfo != null)
{
// The separator is added only when there is a view name, so a full-screen window with no name
// shows just the display name.
if(title.Length > 0)
{
title += " - ";
}

title += _fullScreenScreenInfo.DisplayName;
}

Title = title;
}

/// <summary>
/// Update the visibility of title bar's buttons (minimize, maximize, close) based on options and preview overlay.
/// </summary>
private void UpdateTitleBarButtonsVisibility()
{
// The style bits are read, changed and written back in one pass, so any bits the options do not
// affect keep their current state.
IntPtr hwnd = new WindowInteropHelper(this).Handle;
int windowStyle = NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE);

EnumOption minimizeEnabledOption = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.MinimizeButton);
// A button is removed only for NoAccess; any other option value leaves the current style bit as it
// is.
if((OptionAvailable)minimizeEnabledOption.Value == OptionAvailable.Unavailable)
{
windowStyle &= ~NativeMethods.WS_MINIMIZEBOX; // Disable the minimize button
}

EnumOption maximizeEnabledOption = (EnumOption)ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.MaximizeButton);
if((OptionAvailable)maximizeEnabledOption.Value == OptionAvailable.Unavailable)
{
windowStyle &= ~NativeMethods.WS_MAXIMIZEBOX; // Disable the maximize button
}

// The close button rides on WS_SYSMENU, so a preview window has none; EndPreviewMode calls this
// again so it reappears once the window is kept.
windowStyle = _detachedView.OpenInPreviewMode
? windowStyle & ~NativeMethods.WS_SYSMENU // No close button in preview mode
: windowStyle | NativeMethods.WS_SYSMENU; // Always show close button when not in preview mode

NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, windowStyle);
}

private void EndPreviewMode()
{
// Runs only once, so repeated clicks or resizes raise OnPersistWindowChanged(true) a single time.
if(_detachedView.OpenInPreviewMode)
{
_detachedView.OpenInPreviewMode = false;
if (OnPersistWindowChanged != null)
OnPersistWindowChanged(this, new PersistWindowChangedEventArgs(true));
UpdateTitleBarButtonsVisibility();
}
}

private void AddPreviewModeEventHandlers()
{
// The flag stops the same handlers from being added twice and lets Dispose remove them without
// error.
if(!_previewModeEventsRegistered)
{
MouseEnter += DetachedViewWindow_MouseEnter;
// Uses the global hook because WPF MouseMove stops firing when the mouse passes over other
// windows.
GlobalMouseHook.MouseMove += GlobalMouseHook_MouseMove;
TitleBarMouseDown += DetachedViewWindow_TitleBarMouseDown;
NonClientAreaMouseMove += DetachedViewWindow_NonClientAreaMouseMove;
_previewModeEventsRegistered = true;
}
}

private void RemovePreviewModeEventHandlers()
{
if(_previewModeEventsRegistered)
{
MouseEnter -= DetachedViewWindow_MouseEnter;
GlobalMouseHook.MouseMove -= GlobalMouseHook_MouseMove;
TitleBarMouseDown -= DetachedViewWindow_TitleBarMouseDown;
NonClientAreaMouseMove -= DetachedViewWindow_NonClientAreaMouseMove;
_previewModeEventsRegistered = false;
}
}

/// <summary>
/// Handles the data used in the event when the window opens/closes,
/// either when the mouse is maximized/minimized or moved within/without the window.
/// </summary>
public class OpenWindowChangedEventArgs : EventArgs
{
/// <summary>
/// Constructor for class
/// </summary>
/// <param name="openWindow">true = "Open the window"; false = "Close the window"</param>
public OpenWindowChangedEventArgs(bool openWindow)
{
OpenWindow = openWindow;
}

/// <summary>
/// True = "Open the window"; false = "Close the window"
/// </summary>
public bool OpenWindow { get; }
}

/// <summary>
/// Handles the data used in the event when the window gets persited / detached preview window leaves preview mode.
/// </summary>
public class PersistWindowChangedEventArgs : EventArgs
{
private bool _persistWindow;

/// <summary>
/// Constructor for class
/// </summary>
/// <param name="persistMode">Whether the window should be persisted.</param>
public PersistWindowChangedEventArgs(bool persistMode)
{
_persistWindow = persistMode;
}

/// <summary>
/// True = "Swap window to normal mode"
/// </summary>
public bool PersistWindow => _persistWindow;
}
}
}
