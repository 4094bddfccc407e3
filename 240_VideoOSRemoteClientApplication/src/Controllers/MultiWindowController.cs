using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using VideoOS.Common.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.resources;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils;
using MultiWindow = VideoOS.UI.Common.WPF.Utils.MvvmHelpers.MultiWindow;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;

namespace VideoOS.RemoteClient.Application.Controllers
{
	/// <summary>
	/// Controller for handling multiple windows
	/// </summary>
	public class MultiWindowController
    {
        /// <summary>
        /// The controller manager of this application
        /// </summary>
        private WeakReference _controllerManagerWeakReference;

        /// <summary>
        /// List of open detached view windows
        /// </summary>
        private List<DetachedWindowInfo> _detachedWindowsList = new List<DetachedWindowInfo>();

        /// <summary>
        /// Dictionary with the embedded IControllerManager as the key while the windowID is used as value.
        /// The value stays the same for the lifetime of the embedded IControllerManager.
        /// </summary>
        private Dictionary<IControllerManager, Guid> _embeddedViewWindowIdDictionary = new Dictionary<IControllerManager, Guid>();

        /// <summary>
        /// Contains information about primary screen
        /// </summary>
        private ScreenInfo _primaryScreenInfo;

        /// <summary>
        /// Stores the global selected windowId.
        /// </summary>
        private Guid _globalSelectedWindowId = Guid.Empty;

        /// <summary>
        /// Contains information about secondary screen
        /// </summary>
        private ScreenInfo[] _secondaryScreenInfoArray;

        /// <summary>
        /// Used as a workaround to enable the change of selection without generating events.
        /// This is needed to avoid a stackoverflow exception when running the global selection logic.
        /// </summary>
        private DetachedViewWindow _privateUseOnlyGlobalSelectedWindow;

        /// <summary>
        /// Tracks if this is setting the GlobalId for the first time - nesseccary feature to ensure that events are properly fired at startup.
        /// </summary>
        private bool _firstGlobalIdSet = true;
        private bool _globalSelectionChange;

        ///<summary>
        ///An internal variant of MonitorViewState that is MVVM friendly. Should eventually be the ONLY collector of ViewAnalytics events and ApplicationController events.
        ///</summary>
        public IMonitorViewState MonitorViewState { get; private set; }

        /// <summary>
        /// Create a new controller
        /// </summary>
        public MultiWindowController(IControllerManager controllerManager)
        {
            _controllerManagerWeakReference = new WeakReference(controllerManager);
            MonitorViewState = new MonitorViewState(controllerManager);
            DragOverInfo = new VideoOS.RemoteClient.Application.Data.Configuration.DragOverInfo();
            // The event subscription keeps this controller reachable from the
            // ApplicationController, while the controller manager itself is only held weakly.
            controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;

            // Global view item selection mode is off unless the app setting turns it on. It
            // decides both the MonitorViewChange branch and whether the saved selection is
            // reapplied after a view group change.
            _globalSelectionChange = ConfigurationManager.AppSettings.GetBoolValueOrDefault("GlobalViewItemSelectionMode", false);
        }

	    public void Start()
	    {
		    MonitorViewState.Subscribe();
	    }

	    public void Stop()
	    {
		    MonitorViewState.Unsubscribe();
	    }

		#region Floating window changed logic

		/// <summary>
		/// DetachedViewWindowChanged event. Raised when a detached view window is opened and closed
		/// </summary>
		internal event EventHandler<DetachedViewWindowChangedEventArgs> DetachedViewWindowChangedEvent;

        /// <summary>
        /// Fire the DetachedViewWindowChanged event
        /// </summary>
        internal virtual void FireDetachedViewWindowChangedEvent(DetachedWindowInfo detachedWindowInfo, bool closing)
        {
            if (DetachedViewWindowChangedEvent != null)
            {
                DetachedViewWindowChangedEvent(this, new DetachedViewWindowChangedEventArgs(detachedWindowInfo, closing));
            }
        }
        #endregion

        #region SelectedWindowChanged Logic
        /// <summary>
        /// SelectedWindowChanged. Raised when a detached view window is selected
        /// </summary>
        public event EventHandler SelectedWindowChangedEvent;

        /// <summary>
        /// Called when a new window is selected
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Justified due to SC coding style.")]
        protected virtual void FireSelectedWindowChangedEvent()
        {
            if (SelectedWindowChangedEvent != null)
            {
                SelectedWindowChangedEvent(this, new EventArgs());
            }
        }
        #endregion

        #region Screen support

        /// <summary>
        /// Provides information about the primary screen for the computer
        /// Under certain circumstances (i.e. when detecting monitors) this may return incorrect information
        /// </summary>
        public ScreenInfo PrimaryScreen
        {
            get
            {
                // The result is cached once a primary screen is found. If none is reported, the
                // field stays null and every call scans again.
                if (_primaryScreenInfo == null)
                    foreach (Screen s in Screen.AllScreens)
                        if (s.Primary)
                            _primaryScreenInfo = new ScreenInfo(s, Strings.PrimaryDisplayText, 0);

                return _primaryScreenInfo;
            }
        }

        /// <summary>
        /// Provides array of information about all the secondary screens for the computer
        /// </summary>
        public ScreenInfo[] SecondaryScreens
        {
            get
            {
                if (_secondaryScreenInfoArray == null)
                {

                    // The array gets one slot per screen minus the primary, so exactly one primary
                    // screen is assumed. It is filled once and cached, so monitors attached later
                    // are not seen. Secondary indexes start at 1, and 0 is kept for the primary.
                    // For example, with three screens the secondaries get indexes 1 and 2 at array
                    // positions 0 and 1.
                    _secondaryScreenInfoArray = new ScreenInfo[Screen.AllScreens.Length - 1];
                    int j = 0;
                    foreach (Screen s in Screen.AllScreens)
                    {
                        if (!s.Primary)
                        {
                            ScreenInfo screenInfo = new ScreenInfo(s, string.Format(CultureInfo.CurrentCulture, Strings.SecondaryDisplayText, j + 1), j + 1);
                            _secondaryScreenInfoArray[j] = screenInfo;
                            j++;
                        }
                    }
                }
                return _secondaryScreenInfoArray;
            }
        }
        #endregion

        /// <summary>
        /// Enables view updates on all open windows.
        /// </summary>
        internal bool EnableViewUpdate
        {
            set
            {
                foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
                {
                    ((ApplicationController)detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.ApplicationController).EnableViewUpdate = value;
                }
            }
        }

        /// <summary>
        /// Hack used in the global selection logic to allow for changes in window selection without generating events.
        /// </summary>
        internal DetachedViewWindow GlobalSelectedWindow
        {
            set
            {
                _privateUseOnlyGlobalSelectedWindow = value;
            }
        }

        /// <summary>
        /// Used for both getting and setting the GlobalSelectedWindowId. Setting this will also trigger the global window selection logic.
        /// </summary>
        public Guid GlobalSelectedWindowId
        {
            get
            {
                return _globalSelectedWindowId;
            }
            set
            {
                // Embedded view ids are never stored as the global selection. Setting one leaves
                // the selection and events unchanged.
                if (IsEmbeddedViewWindow(value))
                {
                    return;
                }
                // The non-short-circuit | evaluates both sides. While _firstGlobalIdSet is true
                // the block runs even when value equals the stored id. That matters because the
                // field starts as Guid.Empty, so a first request to select the main window would
                // otherwise fire no selection event and never mark the main window as selected.
                if ((_globalSelectedWindowId != value) | _firstGlobalIdSet)
                {
                    //ensure events get fired even on the first global id.
                    this._firstGlobalIdSet = false;

                    //Deselect old window
                    if (_globalSelectedWindowId == Guid.Empty)
                    {
                        // Guid.Empty stands for the main window, so the main window is the one
                        // deselected.
                        MultiWindow.SetIsWindowSelected(System.Windows.Application.Current.MainWindow, false);
                    }
                    else
                    {
                        // The old window may already be closed, and then there is nothing to
                        // deselect.
                        DetachedViewWindow oldDetachedViewWindow = GetWindow(_globalSelectedWindowId);
                        if (oldDetachedViewWindow != null)
                        {
                            MultiWindow.SetIsWindowSelected(oldDetachedViewWindow, false);
                        }
                    }

                    _globalSelectedWindowId = value;

                    IControllerManager controllerManager = ControllerManagerWeakReferenceTarget;
                    if (controllerManager != null)
                    {
                        //select the global selected viewitem.
                        ViewItemBase selectedViewItem = controllerManager.ApplicationController.GlobalSelectedViewItem;
                        IControllerManager windowControllerManager = null;

                        // Selecting Guid.Empty activates and marks the main window.
                        if (_globalSelectedWindowId == Guid.Empty)
                        {
                            //set the main window as selected
                            windowControllerManager = Application.ControllerManager;
                            selectedViewItem = Application.ControllerManager.ApplicationController.SelectedViewItem;
                            Window mainWindow = System.Windows.Application.Current.MainWindow;
                            mainWindow.Activate();
                            MultiWindow.SetIsWindowSelected(mainWindow, true);
                        }
                        else
                        {
                            DetachedViewWindow detachedViewWindow = GetWindow(_globalSelectedWindowId);
                            // This applies when the window is not found in the list but was handed
                            // in through GlobalSelectedWindow with the same id. The stored
                            // reference is used once and then cleared, so a later lookup cannot
                            // reach a stale window.
                            if (detachedViewWindow == null && _privateUseOnlyGlobalSelectedWindow != null && _privateUseOnlyGlobalSelectedWindow.Id == _globalSelectedWindowId)
                            {
                                //This is a way to make sure the previous viewitem selection works for the transition to a new layout.
                                detachedViewWindow = _privateUseOnlyGlobalSelectedWindow;
                                _privateUseOnlyGlobalSelectedWindow = null;
                            }
                            // If neither lookup finds the window, only the controller's global
                            // view item is updated, with a null window controller manager.
                            if (detachedViewWindow != null)
                            {
                                //select the other detached window
                                windowControllerManager = detachedViewWindow.DetachedViewControllerManager;
                                selectedViewItem = detachedViewWindow.DetachedViewControllerManager.ApplicationController.SelectedViewItem;
                                detachedViewWindow.Activate();
                                MultiWindow.SetIsWindowSelected(detachedViewWindow, true);
                            }
                        }
                        ((ApplicationController)controllerManager.ApplicationController).GlobalSelectedViewItemInternalOnly(selectedViewItem, windowControllerManager);
                    }
                    // This event fires after the selection change is applied, including when the
                    // controller manager has been collected.
                    FireSelectedWindowChangedEvent();
                }
            }
        }

        /// <summary>
        /// Returns the IControllerManager for the currently selected window.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Made as method to emphasize that it should not be used as an inline property call. E.g. MultiWindowController.GlobalSelectedWindowControllerManager.DoSomeWork(). This could be bad because the window might change between lines.")]
        public IControllerManager GetGlobalSelectedWindowControllerManager()
        {
            DetachedViewWindow selectedWindow = GetWindow(_globalSelectedWindowId);
            if (selectedWindow != null)
                return selectedWindow.DetachedViewControllerManager;
            // The main window's controller manager is the fallback when the selected id is empty
            // or its window has already closed.
            return Application.ControllerManager;
        }

        /// <summary>
        /// Register an embedded view.
        /// </summary>
        /// <param name="controllerManager"></param>
        public void RegisterEmbeddedView(IControllerManager controllerManager)
        {
            // Dictionary.Add throws if the same controller manager is registered twice. The id
            // stays fixed until it is unregistered.
            _embeddedViewWindowIdDictionary.Add(controllerManager, Guid.NewGuid());
        }

        /// <summary>
        /// Unregister an embedded view. Do this when it is unloaded.
        /// </summary>
        /// <param name="controllerManager"></param>
        public void UnregisterEmbeddedView(IControllerManager controllerManager)
        {
            _embeddedViewWindowIdDictionary.Remove(controllerManager);
        }

        /// <summary>
        /// Returns a collection of linked views.
        /// </summary>
        public ReadOnlyCollection<DetachedViewWindow> LinkedWindows
        {
            get
            {
                List<DetachedViewWindow> linkedWindows = new List<DetachedViewWindow>();

                foreach (DetachedWindowInfo del in _detachedWindowsList)
                {
                    if (del.DetachedViewWindow.DetachedViewControllerManager.ApplicationController.IsLinkedWindow)
                        linkedWindows.Add(del.DetachedViewWindow);
                }

                return new ReadOnlyCollection<DetachedViewWindow>(linkedWindows);
            }

        }

        /// <summary>
        /// Information about an in-progress drag operation
        /// </summary>
        public VideoOS.RemoteClient.Application.Data.Configuration.DragOverInfo DragOverInfo
        {
            get;
            set;
        }

        private IControllerManager ControllerManagerWeakReferenceTarget
        {
            get
            {
                // This returns null once the controller manager has been garbage collected. The
                // cast throws if the target is an IControllerManager other than ControllerManager.
                return (ControllerManager)_controllerManagerWeakReference.Target;
            }
        }

        #region Detached window CloseEvent logic
        /// <summary>
        /// Event reciver for CloseEvent. Called when a detached view window is closed.
        /// </summary>
        /// <param name="sender">The detached view window that is closing</param>
        /// <param name="e">Argument</param>
        private void detachedViewWindow_CloseEvent(object sender, EventArgs e)
        {
            DetachedViewWindow window = sender as DetachedViewWindow;

            if (window != null)
            {
                foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
                {
                    if (detachedWindowInfo.DetachedViewWindow == window)
                    {
                        // Removing an item from the list being enumerated is allowed here only
                        // because the method returns right after. Continuing the loop would make
                        // the enumerator throw.
                        _detachedWindowsList.Remove(detachedWindowInfo);
                        //Always set it to null when a window closes.
                        //Avoids using a null pointer if the first position is the private use global selected window.
                        _privateUseOnlyGlobalSelectedWindow = null;
                        FireDetachedViewWindowChangedEvent(detachedWindowInfo, true);
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// ViewGroupEventHandler delegate that gets called when a the view group is changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments to the event.</param>
        private void ApplicationController_ViewGroupModifiedEvent(object sender, ApplicationController.ViewGroupEventArgs e)
        {
            // This will typically be ReloadViewGroup or UpdateComplete

            // Save the ID of the window before we adjust anything. Fix in Eclipse bug 21286
            Guid savedWindowId = GetWindowIdForControllerManager(Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager());

            // Windows to close are collected here and closed only after the foreach. Closing
            // raises CloseEvent, and its handler removes the entry from _detachedWindowsList.
            // Doing that inside the loop would change the list while it is being enumerated. The
            // id of the selected window is read before anything changes so it can be reapplied at
            // the end.
            var deleteWindowList = new List<DetachedWindowInfoBase>();

            foreach (var del in _detachedWindowsList)
            {
                // Windows with no displayed view are skipped and never closed by this handler.
                if (del.DetachedViewWindow.DisplayedView != null)
                {
                    ApplicationController.ViewGroupChangedInfo customData = e.CustomData as ApplicationController.ViewGroupChangedInfo;

                    // Get the view from the configuration
                    var view = ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.ViewGroupManager.GetView(del.DetachedViewWindow.DisplayedView.Id.ToString());

                    //look in the workspace when the view is not found in the viewgroup
                    if (view == null)
                    {
                        view = ControllerManagerWeakReferenceTarget.WorkSpaceController.GetWorkSpaceAttactedView(del.DetachedViewWindow.DisplayedView.Id);
                    }

                    if (view == null)
                    {
                        // You will get here if you try to display alarms (Alarms manager) that don't
                        // currently exist because they were deleted. The question is what to do -
                        // nothing seems the wrong answer, so instead we'll close the window.

                        // But only on ws live and playback. The other worspaces may open windows that are not found
                        // in the configuration. These workspaces are: status, alert and setup. In such a case the window
                        // should stay open.
                        Guid workspaceId = del.DetachedViewWindow.DetachedViewControllerManager.WorkSpaceController.WorkSpace.Id;
                        // Only live and playback windows are closed when their view has
                        // disappeared. Windows in other workspaces stay open with their current
                        // view.
                        if (workspaceId == WorkSpaceController.WsLiveId || workspaceId == WorkSpaceController.WsPlaybackId)
                        {
                            deleteWindowList.Add(del);
                        }
                    }
                    else if (_globalSelectionChange && customData != null
                        && customData.ChangeType == ApplicationController.ViewChangeType.MonitorViewChange)
                    {
                        // There's been a selection change, so just update this one view to show the selected index value.
                        // but only when it's the changed view that need to be updated
                        if (customData.IdOfChangedView == view.Id)
                        {
                            del.DetachedViewWindow.DisplayedView = view;
                            foreach (ViewItemBase viewItemBase in view.ViewItems)
                            {
                                if (viewItemBase.Id == customData.IdOfChangedViewItem)
                                {
                                    del.DetachedViewWindow.DetachedViewControllerManager.ApplicationController.SelectedViewItemChangeRequest(viewItemBase, false);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        ViewGroup viewGroup = del.DetachedViewWindow.DisplayedView.GetViewGroup();

                        bool isViewFoundInModifiedViewGroup = true;

                        // An empty e.Views means the change applies to every view. Otherwise the
                        // window is refreshed only if its view is in e.Views. SingleOrDefault
                        // throws if e.Views holds the same id twice.
                        if (e.Views.Any() && e.Views.SingleOrDefault(x => x.Id == view.Id) == null)
                        {
                            isViewFoundInModifiedViewGroup = false;
                        }
                        else if (viewGroup != null && e.ViewGroup != null && viewGroup != e.ViewGroup)
                        {
                            isViewFoundInModifiedViewGroup = false;
                        }
                        if (isViewFoundInModifiedViewGroup)
                        {
                            del.DetachedViewWindow.DisplayedView = view;
                        }
                    } // if view == null ...
                }
            } // foreach

            // Now really delete the windows we don't have
            foreach (var detachedWindowInfoBase in deleteWindowList)
                detachedWindowInfoBase.DetachedViewWindow.Close();

            // Make sure the mainWindow displays the same view as the main configurationwindow (selected view)
            EnsureMainWindowViewIsUpToDate(e);

            // Fix in Eclipse bug 21286
            if (!_globalSelectionChange)
                GlobalSelectedWindowId = savedWindowId;
        }

        /// <summary>
        /// Make sure the mainWindow displays the same view as the main configurationwindow (selected view)
        /// </summary>
        /// <param name="e">Arguments to the event.</param>
        private void EnsureMainWindowViewIsUpToDate(ApplicationController.ViewGroupEventArgs e)
        {
            var mainWindowSelectedView = ControllerManagerWeakReferenceTarget.ApplicationController.SelectedView;

            if (mainWindowSelectedView != null)
            {
                View mainWindowSelecetedView = e.Views.FirstOrDefault(i => i.Id == mainWindowSelectedView.Id);
                if (mainWindowSelecetedView != null)
                {
                    ((ApplicationController)ControllerManagerWeakReferenceTarget.ApplicationController).SetSelectedView(mainWindowSelecetedView, true);
                }
            }
        }


        #region API methods - Get
        /// <summary>
        /// Get the view being displayed in the mainWindow.
        /// </summary>
        /// <returns>View in mainWindow <see cref="View"/>View</returns>
        public View GetMainWindowDisplayedView()
        {
            return ControllerManagerWeakReferenceTarget.ApplicationController.SelectedView;
        }

        /// <summary>
        /// Closes all windows
        /// </summary>
        public void CloseAllWindows()
        {
            //Always set it to null when windows close.
            //Avoids using a null pointer if the first position is the private use global selected window.
            _privateUseOnlyGlobalSelectedWindow = null;

            // This loop relies on every Close raising CloseEvent, whose handler removes the window
            // from _detachedWindowsList. Index 0 then holds the next window. The loop ends only
            // when that list is empty.
            while (_detachedWindowsList.Count > 0)
                _detachedWindowsList[0].DetachedViewWindow.Close();
        }

        /// <summary>
        /// Close the specified window
        /// </summary>
        /// <param name="windowId">The unique id for the window to close</param>
        public void CloseWindow(Guid windowId)
        {
            DetachedWindowInfoBase detachedWindowInfoBase = GetDetachedWindowInfo(windowId);

            if (detachedWindowInfoBase != null)
            {
                detachedWindowInfoBase.DetachedViewWindow.Close();
            }
        }

        /// <summary>
        /// Returns a view window given the Guid.
        /// <param name="windowId">The unique id for the window to retrieve</param>
        /// </summary>
        public DetachedViewWindow GetWindow(Guid windowId)
        {
            DetachedWindowInfoBase detachedWindowInfoBase = GetDetachedWindowInfo(windowId);

            if (detachedWindowInfoBase != null && detachedWindowInfoBase.DetachedViewWindow != null)
                return detachedWindowInfoBase.DetachedViewWindow;
            else
                return null;
        }

        /// <summary>
        /// Get the unique identifier for the window with the indicated window number
        /// </summary>
        /// <param name="windowNumber"></param>
        /// <returns></returns>
        public Guid GetWindowId(int windowNumber)
        {
            Guid windowId = Guid.Empty;
            foreach (DetachedWindowInfo del in _detachedWindowsList)
            {
                if (del.DetachedViewWindow.DetachedViewControllerManager.WindowNumber == windowNumber)
                {
                    windowId = del.Id;
                    break;
                }
            }

            return windowId;

        }

        /// <summary>
        /// Get the View associated with a window given the windowNumber
        /// </summary>
        /// <param name="windowNumber"></param>
        /// <returns></returns>
        public View GetWindowView(int windowNumber)
        {
            // Window number 1 always means the main window. Detached windows are found by their
            // own WindowNumber.
            if (windowNumber == 1)
                return Application.ControllerManager.ApplicationController.SelectedView;

            foreach (DetachedWindowInfo del in _detachedWindowsList)
            {
                if (del.DetachedViewWindow.DetachedViewControllerManager.WindowNumber == windowNumber)
                {
                    return del.DetachedViewWindow.DisplayedView;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the <see cref="IControllerManager"/> associated with a window given the windowNumber
        /// </summary>
        public IControllerManager GetWindowControllerManager(int windowNumber)
        {
            if (windowNumber == 1)
                return Application.ControllerManager;

            foreach (DetachedWindowInfo del in _detachedWindowsList)
            {
                if (del.DetachedViewWindow.DetachedViewControllerManager.WindowNumber == windowNumber)
                {
                    return del.DetachedViewWindow.DetachedViewControllerManager;
                }
            }

            return null;
        }

        /// <summary>
        /// Get list of controller managers for all windows
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IControllerManager> GetAllControllerManagers()
        {
            // The main window's controller manager is always yielded first, then detached windows
            // in list order.
            yield return Application.ControllerManager;
            foreach (DetachedWindowInfo del in _detachedWindowsList)
            {
                yield return del.DetachedViewWindow.DetachedViewControllerManager;
            }
        }

        /// <summary>
        /// Select the indiciated window
        /// </summary>
        /// <param name="windowNumber"></param>
        /// <returns></returns>
        public bool SelectWindow(int windowNumber)
        {
            if (windowNumber == 1)
            {
                System.Windows.Application.Current.MainWindow.Activate();
                return true;
            }

            foreach (DetachedWindowInfo del in _detachedWindowsList)
            {
                if (del.DetachedViewWindow.DetachedViewControllerManager.WindowNumber == windowNumber)
                {
                    del.DetachedViewWindow.Activate();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Select the next window in either the floating or fullscreen list, or the main windows
        /// </summary>
        public void SelectNextWindow()
        {
            // just a table of the floating + fullscreen + main window
            SortedList<int, DetachedWindowInfo> o = new SortedList<int, DetachedWindowInfo>();
            foreach (DetachedWindowInfo del in _detachedWindowsList)
            {
                o.Add(del.DetachedViewWindow.DetachedViewControllerManager.WindowNumber, del);
            }
            // Key 1 is reserved for the main window, shown by the null value. SortedList.Add
            // throws on a duplicate key, so every detached window must have a distinct
            // WindowNumber other than 1.
            o.Add(1, null);

            int current = GetGlobalSelectedWindowControllerManager().WindowNumber;

            // With windows 1, 2 and 3 and current 2, the scan stops on entry 2 and the MoveNext
            // below lands on 3. With current 3 the scan stops on 3, MoveNext fails, and the
            // enumerator wraps to the first entry, 1, which is the main window. A current number
            // with no entry runs the scan off the end and also wraps to the main window.
            System.Collections.IEnumerator it = o.Values.GetEnumerator();
            while (it.MoveNext())
            {
                DetachedWindowInfo info = it.Current as DetachedWindowInfo;
                if ((info == null && current == 1) ||
                    (info != null && info.DetachedViewWindow.DetachedViewControllerManager.WindowNumber >= current))
                    break;
            }

            if (!it.MoveNext())
            {
                it.Reset();
                it.MoveNext();
            }
            // A null value is the key-1 entry, meaning the main window.
            if (it.Current == null)
            {
                System.Windows.Application.Current.MainWindow.Activate();
                return;
            }

            (it.Current as DetachedWindowInfo).DetachedViewWindow.Activate();

        }
        #endregion

        #region API methods - Show

        /// <summary>
        /// Open a new fullscreen window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="screenInfo">Info about the screen to open the window</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <returns>The unique identity of the new window</returns>
        public Guid OpenFullScreenWindow(View view, ScreenInfo screenInfo, bool persistWindowState)
        {
            return OpenFullScreenWindow(view, screenInfo, null, persistWindowState);
        }

        /// <summary>
        /// Open a new fullscreen window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="screenInfo">Info about the screen to open the window</param>
        /// <param name="viewItemStates">state to apply to view items when opening the window, can be null</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <returns>The unique identity of the new window</returns>
        public Guid OpenFullScreenWindow(View view, ScreenInfo screenInfo, IList<string> viewItemStates, bool persistWindowState)
        {
            DetachedWindowInfo detachedWindowInfo = null;

            string requestedDeviceName = GetDeviceName(screenInfo);

            // check for windows already open on the same display and workspace - fullscreen only (floating can be multiple on each display)
            foreach (DetachedWindowInfo info in _detachedWindowsList)
            {
                ScreenInfo windowInfo = info.DetachedViewWindow.FullScreenScreenInfo;
                string windowDevice = GetDeviceName(windowInfo);
                bool isLiveOrPlayback = info.DetachedViewWindow.DetachedViewControllerManager.WorkSpaceController.IsLiveOrPlayback;

                // Only one full-screen window is kept per display for windows in live or playback.
                // A matching window is reused and gets the new view instead of a second window. A
                // null screen gives an empty device name, which matches any window whose screen
                // info also gives an empty name.
                if (requestedDeviceName == windowDevice && isLiveOrPlayback)
                {
                    //The fullscreen window is already open on the same display and workspace, so go ahead and reuse it
                    detachedWindowInfo = info;
                    break;
                }
            }

            if (detachedWindowInfo == null)
            {
                DetachedViewWindow detachedViewWindow = new DetachedViewWindow();
                detachedViewWindow.CloseEvent += detachedViewWindow_CloseEvent;
                detachedWindowInfo = new DetachedWindowInfo(detachedViewWindow);
                _detachedWindowsList.Add(detachedWindowInfo);

                detachedViewWindow.Initialize(ControllerManagerWeakReferenceTarget, Guid.Empty, false, false, true, null);
                detachedViewWindow.ShowAsFullScreen(screenInfo);
            }

            // ok to just always set - either it is a new window, or an existing that has persist option already turned on
            detachedWindowInfo.DetachedViewWindow.PersistWindowState = persistWindowState;

            detachedWindowInfo.DetachedViewWindow.SetDisplayedView(view, viewItemStates);

            FireDetachedViewWindowChangedEvent(detachedWindowInfo, false);

            return detachedWindowInfo.Id;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic", Justification = "Do not like static methods")]
        private string GetDeviceName(ScreenInfo screenInfo)
        {
            if (screenInfo != null && screenInfo.Screen != null && !string.IsNullOrEmpty(screenInfo.Screen.DeviceName))
                return screenInfo.Screen.DeviceName.Split('\0')[0]; //remove extended information and return device name only
            else
                return string.Empty;
        }

        /// <summary>
        /// Open a new floating window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="workSpaceId">If workspace specific window, this should be workspace id (can be empty for default main window iteem)</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <returns>The unique identity of the new window</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, bool persistWindowState)
        {
            Size size = GetDefaultFloatingWindowSize();
            Point location = GetDefaultFloatingWindowLocation(size);
            return OpenFloatingWindow(view, workSpaceId, location, size, persistWindowState, false);
        }

        private Size GetDefaultFloatingWindowSize()
        {
            return new Size(1280, 768);
        }

        private Point GetDefaultFloatingWindowLocation(Size size)
        {
            // This centres the window using the primary screen's Right and Bottom. For bounds 1920
            // x 1080 and size 1280 x 768, the location is ((1920 - 1280) / 2, (1080 - 768) / 2) =
            // (320, 156).
            return new Point((PrimaryScreen.Screen.Bounds.Right - size.Width) / 2, (PrimaryScreen.Screen.Bounds.Bottom - size.Height) / 2);
        }

        /// <summary>
        /// Open a new floating window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="workSpaceId">If workspace specific window, this should be workspace id (can be empty for default main window iteem)</param>
        /// <param name="location">The upper left corner of window</param>
        /// <param name="size">The size of window</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <returns>The unique identity of the new window</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, Point location, Size size, bool persistWindowState, bool openInPreviewMode)
        {
            return OpenFloatingWindow(view, workSpaceId, location, size, null, persistWindowState, false, openInPreviewMode);
        }

        /// <summary>
        /// Open a new floating window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="workSpaceId">If workspace specific window, this should be workspace id (can be empty for default main window iteem)</param>
        /// <param name="location">The upper left corner of window</param>
        /// <param name="size">The size of window</param>
        /// <param name="viewItemStates">The state to apply when showning viewitems, can be null</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <returns>The unique identity of the new window</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, Point location, Size size, IList<string> viewItemStates, bool persistWindowState, bool openInPreviewMode)
        {
            return OpenFloatingWindow(view, workSpaceId, location, size, viewItemStates, persistWindowState, false, openInPreviewMode);
        }

        /// <summary>
        /// Open a new floating window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="workSpaceId">If workspace specific window, this should be workspace id (can be empty for default main window iteem)</param>
        /// <param name="location">The upper left corner of window</param>
        /// <param name="size">The size of window</param>
        /// <param name="viewItemStates">The state to apply when showing viewitems, can be null</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <param name="isSingleWorkspaceWindow">set workspace for this window to (not) single workspace</param>
        /// <returns>The unique identity of the new window</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, Point location, Size size, IList<string> viewItemStates, bool persistWindowState, bool isSingleWorkspaceWindow, bool openInPreviewMode)
        {
            return OpenFloatingWindow(view, workSpaceId, location, size, viewItemStates, persistWindowState, isSingleWorkspaceWindow, openInPreviewMode, null, false);
        }

        /// <summary>
        /// Open a new floating window
        /// </summary>
        /// <param name="view">The view configuration to use, must not be null</param>
        /// <param name="workSpaceId">If workspace specific window, this should be workspace id (can be empty for default main window iteem)</param>
        /// <param name="location">The upper left corner of window</param>
        /// <param name="size">The size of window</param>
        /// <param name="viewItemStates">The state to apply when showing viewitems, can be null</param>
        /// <param name="persistWindowState">persist the position and size of the window to smart client settings whne the window is closed.</param>
        /// <param name="isSingleWorkspaceWindow">set workspace for this window to (not) single workspace</param>
        /// <param name="screenInfo">provide screen info if the window exceptes to be open at a specific screen, the position is relative to that screen</param>
        /// <param name="maximize">provide information if the window will be maximized at startup </param>
        /// <returns>The unique identity of the new window</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public Guid OpenFloatingWindow(View view, Guid workSpaceId, Point location, Size size, IList<string> viewItemStates, bool persistWindowState, bool isSingleWorkspaceWindow, bool openInPreviewMode, ScreenInfo screenInfo, bool maximize)
        {
            DetachedViewWindow detachedViewWindow = new DetachedViewWindow();
            DetachedWindowInfo detachedWindowInfo = null;
            try
            {
                detachedViewWindow.CloseEvent += detachedViewWindow_CloseEvent;

                // With a screenInfo, location is taken relative to that screen's bounds. For a
                // screen at X = 1920 and location.X = 100, Left becomes 2020. Without one,
                // location is in absolute desktop coordinates.
                detachedViewWindow.Top = screenInfo == null ? location.Y
                    : screenInfo.Screen.Bounds.Y + location.Y;
                detachedViewWindow.Left = screenInfo == null ? location.X
                    : screenInfo.Screen.Bounds.X + location.X;
                detachedViewWindow.PersistWindowState = persistWindowState;
                detachedViewWindow.Height = size.Height;
                detachedViewWindow.Width = size.Width;

                if (maximize)
                {
                    detachedViewWindow.WindowState = WindowState.Maximized;
                }

                detachedWindowInfo = new DetachedWindowInfo(detachedViewWindow);
                // The window is registered before Initialize and Show. If either throws, the catch
                // below removes the entry and disposes the window before rethrowing, so the list
                // never keeps a window that failed to open.
                _detachedWindowsList.Add(detachedWindowInfo);

                // A null view opens an empty window. SetDisplayedView is then skipped.
                bool isEmptyView = view == null;

                detachedViewWindow.Initialize(ControllerManagerWeakReferenceTarget, workSpaceId, isSingleWorkspaceWindow, openInPreviewMode, isEmptyView, viewItemStates);
                detachedViewWindow.ShowAsFloatingWindow();
                if (view != null)
                {
                    detachedViewWindow.SetDisplayedView(view, viewItemStates);
                }

                FireDetachedViewWindowChangedEvent(detachedWindowInfo, false);
                return detachedWindowInfo.Id;
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("ClientLogger").LogDebug("Exception caught in OpenFloatingWindow. This was the exception message: "
                    + ex.Message + " The exception stacktrace: " + ex.StackTrace);

                // This is null when the exception came before the info object was created, and
                // then there is nothing to remove from the list.
                if (detachedWindowInfo != null)
                {
                    _detachedWindowsList.Remove(detachedWindowInfo);
                }
                detachedViewWindow.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Create a dynamic single camerainput view in a floating window
        /// </summary>
        /// <param name="cameraId">Id of the camera to display</param>
        /// <param name="cameraViewItem">View item whose state is copied to the new view, can be null</param>
        /// <returns>The Window Id</returns>
        internal Guid ShowCameraInFloatingWindow(Guid cameraId, ViewItemBase cameraViewItem)
        {
            // create the camera display view
            string name = Strings.DynamicViewSingleCamera;
            Camera camera = ControllerManagerWeakReferenceTarget.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

            if (camera != null)
                name = camera.Name;

            ViewLayoutBase viewLayout = new DynamicViewLayout(1);
            View view = new View(name, viewLayout);

            if (cameraViewItem != null)
            {
                // The source item is serialized to XML and its /viewitem node becomes the state of
                // the new CameraViewItem. This copies its settings into the single slot of the
                // dynamic layout.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                    cameraViewItem.Serialize(xmlTextWriter, null);
                    xmlTextWriter.Flush();
                    memoryStream.Position = 0;
                    XmlDocument xmlState = new XmlDocument();
                    xmlState.Load(memoryStream);

                    XmlNode state = xmlState.SelectSingleNode("/viewitem");

                    xmlTextWriter.Close();
                    if (view != null && view.ViewItems.Count > 0)
                    {
                        view.ViewItems[0] = new CameraViewItem(state);
                    }
                }
            }

            // create group for dynamic views
            Group group = new Group(Strings.DynamicViewGroup);
            group.Views.Add(view);

            // The hidden dynamic view group is added to the configuration so
            // ViewGroupManager.GetView can find this view when
            // ApplicationController_ViewGroupModifiedEvent runs. A view found in neither the
            // configuration nor the workspace gets its window closed on the live and playback
            // workspaces.
            ViewGroup dynamicViews = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            dynamicViews.Visible = false;
            dynamicViews.Groups.Add(group);
            ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(dynamicViews);

            Guid windowId = OpenFloatingWindow(view, Guid.Empty, false);

            var firstViewItem = view.ViewItems[0] as ViewItemBase;
            if (firstViewItem == null)
                return windowId;

            var contentHolder = firstViewItem.GetContentHolder(windowId);
            if (contentHolder == null)
                return windowId;

            var grid = contentHolder.ContainingGrid;
            if (grid == null)
                return windowId;
            // The camera is shown through the grid as a temporary override of slot 0. If the item,
            // holder or grid is missing, the window stays open without it.
            grid.ShowCameraTemporarily(0, cameraId);

            return windowId;
        }

        /// <summary>
        /// Show multiple cameras in a floating view
        /// </summary>
        /// <param name="cameraIds">Id:s of the requested cameras</param>
        /// <param name="startupOptions">Options to use at setup</param>
        /// <returns>The Window Id</returns>
        public Guid ShowCamerasInFloatingWindow(IEnumerable<Guid> cameraIds, DetachedWindowStartupOptions startupOptions = null)
        {
            var view = ViewHelper.CreateView(ControllerManagerWeakReferenceTarget, cameraIds);

            Size size = GetDefaultFloatingWindowSize();
            Point location = GetDefaultFloatingWindowLocation(size);
            var windowId = OpenFloatingWindow(view, Guid.Empty, location, size, null, false, false, false, null, startupOptions != null ? startupOptions.Maximize : false);

            var playbackOptions = startupOptions as IPlaybackDetachedWindowStartupOptions;
            if (playbackOptions != null)
            {
                var window = GetWindow(windowId);
                var controllerManager = window.DetachedViewControllerManager;
                // Browse mode is set before the time and interval, so those apply to playback.
                controllerManager.ApplicationController.ApplicationMode = ApplicationController.ApplicationModeType.BrowseMode;
                controllerManager.ApplicationController.TimelineSelectionMode = playbackOptions.TimelineSelectionMode;
                if (playbackOptions.BrowseTime.HasValue)
                    controllerManager.BrowseController.SetBrowseTime(playbackOptions.BrowseTime.Value, true);
                if (playbackOptions.TimeInterval != null)
                    controllerManager.ApplicationController.TimelineSelectionInterval = playbackOptions.TimeInterval;
            }

            return windowId;
        }

        /// <summary>
        /// Show the position of a given device on the smart map.
        /// </summary>
        public Guid ShowDevicePositionOnSmartMap(Device device)
        {
            ViewLayoutBase viewLayout = new DynamicViewLayout(1);
            View view = new View(viewLayout.DisplayName, viewLayout);

            // This map item is positioned by the device's GisPoint text. With an empty map item
            // id, no ActivatedMapItemId property is written.
            var newViewItem = ViewItemBase.GenerateViewItem(BuildGisMapViewItem(Guid.Empty, VideoOS.Common.SmartClientId.SmartClientApplicationId, device.DeviceId, device.GisPoint.ToString()));
            view.ViewItems.ReplaceAt(0, newViewItem);

            ViewGroup dynamicViews = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
            dynamicViews.Visible = false;

            // create group for dynamic views
            Group group = new Group(Strings.DynamicViewGroup);
            group.Views.Add(view);

            dynamicViews.Groups.Add(group);
            Application.ControllerManager.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(dynamicViews);

            return Application.ControllerManager.MultiWindowController.OpenFloatingWindow(view, Guid.Empty, false);
        }

        internal View CreateView(List<Guid> cameraIDs, bool addToViewConfiguration = true)
        {
            // The layout has one slot per camera id, filled in the same order.
            ViewLayoutBase viewLayout = new DynamicViewLayout(cameraIDs.Count);
            View view = new View(viewLayout.DisplayName, viewLayout);

            // create a new viewitem for each camera ID and add it to the view
            for (int i = 0; i < cameraIDs.Count; ++i)
            {
                CameraViewItem newViewItem = (CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                newViewItem.DefaultCameraId = cameraIDs[i];
                newViewItem.CameraId = cameraIDs[i];
                view.ViewItems.ReplaceAt(i, newViewItem);
            }

            // create group for dynamic views
            if (addToViewConfiguration)
            {
                ViewGroup dynamicViews = new ViewGroup(Guid.NewGuid(), Strings.DynamicViews, ViewGroup.ViewGroupTypes.Normal, true, 0);
                dynamicViews.Visible = false;

                Group group = new Group(Strings.DynamicViewGroup);
                group.Views.Add(view);

                dynamicViews.Groups.Add(group);

                ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.ViewGroupManager.ViewGroups.Add(dynamicViews);
            }

            return view;
        }

        internal View CreateCustomView(List<VideoOS.Platform.Client.ViewControlItem> viewItems, System.Drawing.Rectangle[] layout)
        {
            ViewLayoutBase viewLayout = new PlatformLayout("Custom View", System.Guid.NewGuid(), layout);
            View view = new View(viewLayout.DisplayName, viewLayout);
            ViewConfiguration.InsertViewControlItemsIntoView(viewItems, view);
            return view;
        }

        /// <summary>
        /// Get the <see cref="View"/> associated with a window
        /// </summary>
        /// <param name="windowId">The unique id for the window to retrieve</param>
        public View GetDisplayedView(Guid windowId)
        {
            DetachedWindowInfoBase detachedWindowInfoBase = GetDetachedWindowInfo(windowId);

            if (detachedWindowInfoBase != null)
                return detachedWindowInfoBase.DetachedViewWindow.DisplayedView;
            else
                return null;
        }

        /// <summary>
        /// Set the <see cref="View"/> associated with a window
        /// </summary>
        public bool SetDisplayedView(Guid windowId, View view)
        {
            return SetDisplayedView(windowId, view, false);
        }

        /// <summary>
        /// Set the <see cref="View"/> associated with a window
        /// </summary>
        public bool SetDisplayedView(Guid windowId, View view, bool revertToDefaultCameras)
        {
            bool result = false;
            DetachedWindowInfoBase detachedWindowInfoBase = GetDetachedWindowInfo(windowId);

            if (detachedWindowInfoBase != null)
            {
                // The window applies the view with the revert option, and then DisplayedView is
                // set to the same view.
                detachedWindowInfoBase.DetachedViewWindow.SetDisplayedView(view, revertToDefaultCameras, null);
                detachedWindowInfoBase.DetachedViewWindow.DisplayedView = view;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Get a list of the unique id's for all the windows currently open
        /// </summary>
        public Guid[] GetAllWindowIds()
        {
            List<Guid> result = new List<Guid>();
            foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
            {
                result.Add(detachedWindowInfo.Id);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Get a list of the unique id's for all floating windows currently open (i.e. those NOT in full screen mode)
        /// </summary>
        public Guid[] GetFloatingWindowIds()
        {
            List<Guid> result = new List<Guid>();
            foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
            {
                if (!detachedWindowInfo.DetachedViewWindow.IsFullScreenWindow)
                    result.Add(detachedWindowInfo.Id);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Get a list of the unique id's for all full screen windows currently open (i.e. those NOT in floating)
        /// </summary>
        public Guid[] GetFullScreenWindowIds()
        {
            List<Guid> result = new List<Guid>();
            foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
            {
                if (detachedWindowInfo.DetachedViewWindow.IsFullScreenWindow)
                    result.Add(detachedWindowInfo.Id);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Set the position for a floating window
        /// </summary>
        /// <param name="windowId">The unique id for the window to set the location for</param>
        /// <param name="location">The upper left hand corner of the window</param>
        public bool SetFloatingWindowLocation(Guid windowId, Point location)
        {
            var detachedWindowInfoBase = GetDetachedWindowInfo(windowId);
            // windowId must belong to an open window, because the lookup result is used without a
            // null check.
            if (!detachedWindowInfoBase.DetachedViewWindow.IsFullScreenWindow)
            {
                ((DetachedWindowInfo)detachedWindowInfoBase).DetachedViewWindow.Location = location;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set the size for a floating window
        /// </summary>
        /// <param name="windowId">The unique id for the window to set the size for</param>
        /// <param name="size">The requested size</param>
        public bool SetFloatingWindowSize(Guid windowId, Size size)
        {
            var detachedWindowInfoBase = GetDetachedWindowInfo(windowId);
            if (!detachedWindowInfoBase.DetachedViewWindow.IsFullScreenWindow)
            {
                ((DetachedWindowInfo)detachedWindowInfoBase).DetachedViewWindow.Size = size;
                return true;
            }
            return false;
        }

        public bool MaximizeFloatingWindow(Guid windowId)
        {
            var detachedWindowInfoBase = GetDetachedWindowInfo(windowId);
            if (!detachedWindowInfoBase.DetachedViewWindow.IsFullScreenWindow)
            {
                return ((DetachedWindowInfo)detachedWindowInfoBase).DetachedViewWindow.Maximize();
            }
            return false;
        }

        public bool RestoreFloatingWindow(Guid windowId)
        {
            var detachedWindowInfoBase = GetDetachedWindowInfo(windowId);
            if (!detachedWindowInfoBase.DetachedViewWindow.IsFullScreenWindow)
            {
                return ((DetachedWindowInfo)detachedWindowInfoBase).DetachedViewWindow.Restore();
            }
            return false;
        }

        public bool MinimizeFloatingWindow(Guid windowId)
        {
            var detachedWindowInfoBase = GetDetachedWindowInfo(windowId);
            if (!detachedWindowInfoBase.DetachedViewWindow.IsFullScreenWindow)
            {
                return ((DetachedWindowInfo)detachedWindowInfoBase).DetachedViewWindow.Minimize();
            }
            return false;
        }

        /// <summary>
        /// Check if a camera is visible in any of the opened windows
        /// </summary>
        /// <param name="cameraId">The camera to check</param>
        /// <returns>TRUE if the camera is currently visible</returns>
        public bool VisibleCamera(Guid cameraId)
        {
            Guid[] ids = GetAllWindowIds();
            foreach (Guid id in ids)
            {
                View view = GetDisplayedView(id);
                if (view != null)
                {
                    foreach (var item in view.ViewItems)
                    {
                        CameraViewItem cameraItem = item as CameraViewItem;
                        if ((cameraItem != null) && (cameraItem.CameraId == cameraId))
                        {
                            return true;
                        }
                    }
                }
            }

            {
                View view = GetMainWindowDisplayedView();
                if (view != null)
                {
                    foreach (var item in view.ViewItems)
                    {
                        var cameraItem = item as CameraViewItem;
                        if ((cameraItem != null) && (cameraItem.CameraId == cameraId))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region State persistence in/out of system

        internal static XmlDocument CreateOfflineDefaults()
        {
            XmlDocument doc = new XmlDocument();

            // These are the same document shape as GetMultiWindowStateInfo, with no windows, so
            // restoring it opens nothing.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("MultiWindowStateInfo");
                xmlTextWriter.WriteAttributeString("Version", "1.0");

                xmlTextWriter.WriteStartElement("FullScreenWindows");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("FloatingWindows");
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                memoryStream.Position = 0;
                doc.Load(memoryStream);
            }

            return doc;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals")]
        internal XmlDocument GetMultiWindowStateInfo()
        {
            XmlDocument doc = new XmlDocument();

            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("MultiWindowStateInfo");
                xmlTextWriter.WriteAttributeString("Version", "1.0");

                xmlTextWriter.WriteStartElement("FullScreenWindows");
                foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
                {
                    if (detachedWindowInfo.DetachedViewWindow.IsFullScreenWindow)
                    {
                        Guid workspaceId = Guid.Empty;
                        Guid viewId = Guid.Empty;

                        if (detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.WorkSpaceController.WorkSpace != null)
                        {
                            workspaceId = detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.WorkSpaceController.WorkSpace.Id;
                        }
                        viewId = detachedWindowInfo.DetachedViewWindow.DisplayedView.Id;

                        xmlTextWriter.WriteStartElement("FullScreenWindow");
                        xmlTextWriter.WriteAttributeString("ViewId", viewId.ToString());
                        xmlTextWriter.WriteAttributeString("WorkSpaceId", workspaceId.ToString());
                        xmlTextWriter.WriteAttributeString("IsSingleWorkspace", detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.IsSingleWorkspaceController.ToString());
                        // ScreenIndex 0 means the primary screen, and n means SecondaryScreens[n -
                        // 1]. RestoreFromMultiWindowStateInfo maps it back the same way.
                        xmlTextWriter.WriteAttributeString("ScreenIndex", Convert.ToString(detachedWindowInfo.DetachedViewWindow.FullScreenScreenInfo.ScreenIndex, CultureInfo.InvariantCulture));

                        xmlTextWriter.WriteAttributeString("IsLinked", detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.ApplicationController.IsLinkedWindow.ToString());


                        WriteViewItemsStates(xmlTextWriter, detachedWindowInfo);

                        xmlTextWriter.WriteEndElement();
                    }
                }
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteStartElement("FloatingWindows");
                foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
                {
                    // Full-screen windows are always saved. Floating windows are saved only when
                    // PersistWindowState is set.
                    if (!detachedWindowInfo.DetachedViewWindow.IsFullScreenWindow && detachedWindowInfo.DetachedViewWindow.PersistWindowState)
                    {
                        Guid workspaceId = Guid.Empty;
                        Guid viewId = Guid.Empty;

                        if (detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.WorkSpaceController.WorkSpace != null)
                        {
                            workspaceId = detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.WorkSpaceController.WorkSpace.Id;
                        }
                        viewId = detachedWindowInfo.DetachedViewWindow.DisplayedView.Id;

                        xmlTextWriter.WriteStartElement("FloatingWindow");
                        xmlTextWriter.WriteAttributeString("ViewId", viewId.ToString());
                        xmlTextWriter.WriteAttributeString("WorkSpaceId", workspaceId.ToString());
                        xmlTextWriter.WriteAttributeString("IsSingleWorkspace", detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.IsSingleWorkspaceController.ToString());
                        xmlTextWriter.WriteAttributeString("X", Convert.ToString(detachedWindowInfo.DetachedViewWindow.Location.X, CultureInfo.InvariantCulture));
                        xmlTextWriter.WriteAttributeString("Y", Convert.ToString(detachedWindowInfo.DetachedViewWindow.Location.Y, CultureInfo.InvariantCulture));
                        // The actual size is truncated to whole pixels, so 1279.6 is saved as
                        // 1279.
                        xmlTextWriter.WriteAttributeString("Width", Convert.ToString((int)detachedWindowInfo.DetachedViewWindow.ActualWidth, CultureInfo.InvariantCulture));
                        xmlTextWriter.WriteAttributeString("Height", Convert.ToString((int)detachedWindowInfo.DetachedViewWindow.ActualHeight, CultureInfo.InvariantCulture));
                        xmlTextWriter.WriteAttributeString("IsLinked", detachedWindowInfo.DetachedViewWindow.DetachedViewControllerManager.ApplicationController.IsLinkedWindow.ToString());
                        // Saved as "True" or "False", which Convert.ToBoolean reads back on
                        // restore.
                        xmlTextWriter.WriteAttributeString("IsMaximized", (detachedWindowInfo.DetachedViewWindow.WindowState == WindowState.Maximized).ToString());

                        WriteViewItemsStates(xmlTextWriter, detachedWindowInfo);

                        xmlTextWriter.WriteEndElement();
                    }
                }
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                memoryStream.Position = 0;
                doc.Load(memoryStream);
                memoryStream.Close();
            }

            return doc;
        }

        internal int RestoreFromMultiWindowStateInfo(XmlDocument stateInfoDocument, bool simulate)
        {
            int nAvailable = 0;
            try
            {
                XmlNode nodeVersion = stateInfoDocument.SelectSingleNode("MultiWindowStateInfo");
                // A missing root element or Version attribute throws. The catch below logs it and
                // returns the count gathered so far.
                string version = nodeVersion.Attributes["Version"].InnerText;

                // we can read only version 1.0
                if (version == "1.0")
                {
                    XmlNodeList fullScreenWindowList = stateInfoDocument.SelectNodes("MultiWindowStateInfo/FullScreenWindows/FullScreenWindow");
                    foreach (XmlNode node in fullScreenWindowList)
                    {
                        // get parameters of window and workspace wanted
                        int screenIndex = Convert.ToInt32(node.Attributes["ScreenIndex"].InnerText, CultureInfo.InvariantCulture);
                        ScreenInfo screenInfo = null;

                        // convert to ScreenInfo
                        if (screenIndex == 0)
                            screenInfo = PrimaryScreen;
                        else if (SecondaryScreens.Length >= screenIndex)
                            screenInfo = SecondaryScreens[screenIndex - 1];

                        // if we found a matching screen, restore window on it
                        if (screenInfo != null)
                        {
                            Guid workspaceId = Guid.Empty;

                            bool wasOnWorkSpace = false;
                            View view = null;

                            // If WorkSpaceId is defined, try to use it and it's attached view.
                            if (node.Attributes["WorkSpaceId"] != null)
                            {
                                workspaceId = new Guid(node.Attributes["WorkSpaceId"].InnerText);

                                WorkSpaceItem workSpaceItem = ControllerManagerWeakReferenceTarget.WorkSpaceController.GetWorkSpace(workspaceId);
                                // A disabled or unknown workspace is treated as absent, and the
                                // view is looked up by ViewId instead.
                                if (workSpaceItem != null && workSpaceItem.Enabled)
                                {
                                    if (workSpaceItem.AttachedView != null)
                                        view = workSpaceItem.AttachedView;
                                    wasOnWorkSpace = true;
                                }
                            }

                            if (view == null)
                            {
                                // get view
                                string viewId = node.Attributes["ViewId"].InnerText;
                                view = ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.ViewGroupManager.GetView(viewId);
                            }


                            // A window with a workspace id defaults to single-workspace. An
                            // explicit IsSingleWorkspace attribute overrides that default.
                            bool isSingleWorkspaceWindow = workspaceId != Guid.Empty;
                            if (node.Attributes["IsSingleWorkspace"] != null)
                            {
                                isSingleWorkspaceWindow = Convert.ToBoolean(node.Attributes["IsSingleWorkspace"].InnerText, CultureInfo.InvariantCulture);
                            }

                            bool isLinked = false;
                            if (node.Attributes["IsLinked"] != null)
                            {
                                isLinked = Convert.ToBoolean(node.Attributes["IsLinked"].InnerText, CultureInfo.InvariantCulture);
                            }

                            // if we have a view - it exists
                            if (view != null)
                            {
                                nAvailable++;
                                // With simulate set, windows whose view can be resolved are only
                                // counted, not opened. This lets a caller learn how many windows
                                // would come back.
                                if (simulate == false)
                                {
                                    // read state of any viewitems
                                    IList<string> viewItemStates = ReadViewItemStates(node, view, !wasOnWorkSpace);

                                    // restore
                                    Guid windowId = OpenFullScreenWindow(view, screenInfo, viewItemStates, true);
                                    DetachedViewWindow window = GetWindow(windowId);
                                    if (window != null)
                                    {
                                        window.DetachedViewControllerManager.ApplicationController.IsLinkedWindow = isLinked;
                                        window.DetachedViewControllerManager.IsSingleWorkspaceController = isSingleWorkspaceWindow;
                                    }
                                }
                            }
                        }
                    }
                }

                // FLOATING WINDOWS
                XmlNodeList floatingWindowList = stateInfoDocument.SelectNodes("MultiWindowStateInfo/FloatingWindows/FloatingWindow");
                foreach (XmlNode node in floatingWindowList)
                {
                    bool wasOnWorkSpace = false;

                    // get parameters of window and workspace wanted
                    Point location = new Point(Convert.ToInt32(node.Attributes["X"].InnerText, CultureInfo.InvariantCulture), Convert.ToInt32(node.Attributes["Y"].InnerText, CultureInfo.InvariantCulture));
                    Size size = new Size(Convert.ToInt32(node.Attributes["Width"].InnerText, CultureInfo.InvariantCulture), Convert.ToInt32(node.Attributes["Height"].InnerText, CultureInfo.InvariantCulture));

                    View view = null;
                    // If WorkSpaceId is defined, try to use it and it's attached view.
                    WorkSpaceItem workSpaceItem = null;
                    Guid workspaceId = Guid.Empty;
                    if (node.Attributes["WorkSpaceId"] != null)
                    {
                        workspaceId = new Guid(node.Attributes["WorkSpaceId"].InnerText);

                        workSpaceItem = ControllerManagerWeakReferenceTarget.WorkSpaceController.GetWorkSpace(workspaceId);
                        if (workSpaceItem != null && workSpaceItem.Enabled)
                        {
                            if (workSpaceItem.AttachedView != null)
                                view = workSpaceItem.AttachedView;

                            // we were found on a (non-fullscreen) workspace
                            wasOnWorkSpace = true;
                        }
                    }

                    if (view == null)
                    {
                        // get view
                        string viewId = node.Attributes["ViewId"].InnerText;
                        view = ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.ViewGroupManager.GetView(viewId);
                    }

                    bool isSingleWorkspaceWindow = workspaceId != Guid.Empty;
                    if (node.Attributes["IsSingleWorkspace"] != null)
                    {
                        isSingleWorkspaceWindow = Convert.ToBoolean(node.Attributes["IsSingleWorkspace"].InnerText, CultureInfo.InvariantCulture);
                    }

                    bool isLinked = false;
                    if (node.Attributes["IsLinked"] != null)
                    {
                        isLinked = Convert.ToBoolean(node.Attributes["IsLinked"].InnerText, CultureInfo.InvariantCulture);
                    }

                    bool isMaximized = false;
                    if (node.Attributes["IsMaximized"] != null)
                    {
                        isMaximized = Convert.ToBoolean(node.Attributes["IsMaximized"].InnerText, CultureInfo.InvariantCulture);
                    }

                    // if we found a view - it exist
                    if (view != null)
                    {
                        nAvailable++;
                        if (simulate == false)
                        {
                            // read state of any viewitems
                            workspaceId = Guid.Empty;
                            if (workSpaceItem != null)
                            {
                                workspaceId = workSpaceItem.Id;
                            }

                            IList<string> viewItemStates = ReadViewItemStates(node, view, !wasOnWorkSpace);

                            // restore
                            Guid windowId = OpenFloatingWindow(view, workspaceId, location, size, viewItemStates, true, isSingleWorkspaceWindow, false);
                            DetachedViewWindow window = GetWindow(windowId);
                            if (window != null)
                            {
                                window.DetachedViewControllerManager.ApplicationController.IsLinkedWindow = isLinked;
                                if (isMaximized)
                                {
                                    // The maximized state is applied after opening, so the window
                                    // first takes the saved location and size, which then serve as
                                    // its restore bounds.
                                    window.WindowState = WindowState.Maximized;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("ClientLogger").LogDebug("Exception caught in RestoreFromMultiWindowStateInfo. This is the exception info: " + ex.ToString());
            }

            return nAvailable;
        }

        internal void ReloadView()
        {
            // set a new view in all detached windows
            foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
            {
                var view = detachedWindowInfo.DetachedViewWindow.DisplayedView;
                // This removes the old view and then inserts it again - to make sure we get a new one
                detachedWindowInfo.DetachedViewWindow.DisplayedView = null;
                detachedWindowInfo.DetachedViewWindow.DisplayedView = view;
            }
        }
        /// <summary>
        /// Get the id associated with the given Controller manager.
        /// </summary>
        /// <param name="controllerManager">The controller manager to look for</param>
        /// <returns>The id if found in the floating windows, or if embedded GUID.Empty.</returns>
        public Guid GetWindowIdForControllerManager(IControllerManager controllerManager)
        {
            foreach (Guid windowId in GetAllWindowIds())
            {
                DetachedViewWindow dw = GetWindow(windowId);
                // Every id comes from the list, so GetWindow returns a window here.
                if (dw.DetachedViewControllerManager == controllerManager)
                {
                    return windowId;
                }
            }

            if (_embeddedViewWindowIdDictionary.ContainsKey(controllerManager))
            {
                return _embeddedViewWindowIdDictionary[controllerManager];
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns true if the windowId represents an embedded view.
        /// </summary>
        /// <param name="windowId">The id to check</param>
        /// <returns>True if the id is the id of an embedded view; false if floating window or not known.</returns>
        public bool IsEmbeddedViewWindow(Guid windowId)
        {
            // This is a linear search over all embedded ids.
            return _embeddedViewWindowIdDictionary.Values.ToList().Contains(windowId);
        }

        #region MultiWindow persist logic
        /// <summary>
        /// close all detached windows.
        /// </summary>
        public void CloseAllFloatingWindows()
        {
            // Before closing all the windows, remember them as those to be restored at next startup
            ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.LocalSettingManager.SetUserServerSetting(Application.MultiWindowStateSettingsId, ControllerManagerWeakReferenceTarget.MultiWindowController.GetMultiWindowStateInfo());

            // Now close all windows since we are going to disable restore at next startup (temporarily)
            CloseAllWindows();
        }

        /// <summary>
        /// put floating windows back.
        /// </summary>
        public void OpenAllFloatingWindows()
        {
            // Recreate any windows from the list of persist-able windows in settings
            // since we have decided not to restore automatically at startup.
            XmlDocument doc = ControllerManagerWeakReferenceTarget.ApplicationController.Configuration.LocalSettingManager.GetUserServerSetting(Application.MultiWindowStateSettingsId);
            // Make it so when we restore, those windows becomes persistable again, not restored at startup, but remembered for the next time we close.
            ControllerManagerWeakReferenceTarget.MultiWindowController.RestoreFromMultiWindowStateInfo(doc, false);


        }

        #endregion
        #endregion

        #region Helper methods
        private DetachedWindowInfoBase GetDetachedWindowInfo(Guid windowId)
        {
            foreach (DetachedWindowInfo detachedWindowInfo in _detachedWindowsList)
            {
                if (detachedWindowInfo.Id == windowId)
                {
                    return detachedWindowInfo;
                }
            }
            return null;
        }

        private static IList<string> ReadViewItemStates(XmlNode floatingWindowNode, View view, bool ensureSameId)
        {
            List<String> stateList = new List<string>();
            for (int i = 0; i < view.ViewItems.Count; ++i)
            {
                XmlNode itemStateNode = null;
                if (ensureSameId)
                {
                    ViewItemBase viewItemBase = (ViewItemBase)view.ViewItems[i];
                    // The item id is matched as its Guid string, in the same format
                    // WriteViewItemsStates writes.
                    itemStateNode = floatingWindowNode.SelectSingleNode("ViewItemStates/ViewItemState[@ViewItemId=\"" + viewItemBase.Id + "\"]");
                }
                else
                    itemStateNode = floatingWindowNode.SelectSingleNode("ViewItemStates/ViewItemState[@ViewItemIndex=\"" + i + "\"]");
                if (itemStateNode != null)
                {
                    stateList.Add(itemStateNode.InnerText);
                }
                else
                {
                    // An empty string keeps the list aligned with view.ViewItems. Position i
                    // always belongs to item i, even when no state was saved for it.
                    stateList.Add(string.Empty);
                }
            }
            return stateList;
        }

        private static void WriteViewItemsStates(XmlTextWriter xmlTextWriter, DetachedWindowInfoBase detachedWindowInfoBase)
        {
            // Only Normal views write item states. For other view types no ViewItemStates element
            // is written, and restore gets an empty string for every item.
            if (detachedWindowInfoBase.DetachedViewWindow.DisplayedView.ViewType == View.ViewTypes.Normal)
            {
                xmlTextWriter.WriteStartElement("ViewItemStates");
                for (int i = 0; i < detachedWindowInfoBase.DetachedViewWindow.DisplayedView.ViewItems.Count; ++i)
                {
                    ViewItemBase viewItemBase = (ViewItemBase)detachedWindowInfoBase.DetachedViewWindow.DisplayedView.ViewItems[i];
                    VideoOS.RemoteClient.Application.Data.ContentTypes.ContentHolderBase contentHolder = viewItemBase.GetContentHolder(detachedWindowInfoBase.Id);

                    xmlTextWriter.WriteStartElement("ViewItemState");
                    xmlTextWriter.WriteAttributeString("ViewItemIndex", i.ToString(CultureInfo.InvariantCulture));
                    xmlTextWriter.WriteAttributeString("ViewItemId", viewItemBase.Id.ToString());
                    // The state comes from the content holder belonging to this window's id,
                    // because the same view item has a separate holder in each window.
                    xmlTextWriter.WriteString(contentHolder.BuildState(false));
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "There doesn't seem to be multiple dispose here.")]
        internal static XmlNode BuildGisMapViewItem(Guid id, Guid smartClientId, string gisPoint)
        {
            return BuildGisMapViewItem(id, smartClientId, Guid.Empty, gisPoint);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "There doesn't seem to be multiple dispose here.")]
        internal static XmlNode BuildGisMapViewItem(Guid id, Guid smartClientId, Guid activatedMapItemId, string gisPoint)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("viewitem");
                xmlTextWriter.WriteAttributeString("id", id.ToString());
                xmlTextWriter.WriteAttributeString("type", "VideoOS.RemoteClient.Plugin.GisMap.GisMapViewItem, VideoOS.RemoteClient.Plugin.GisMap");
                xmlTextWriter.WriteAttributeString("smartClientId", smartClientId.ToString());

                // write viewItem info
                xmlTextWriter.WriteStartElement("iteminfo");
                xmlTextWriter.WriteEndElement();

                // write properties
                xmlTextWriter.WriteStartElement("properties");

                // A blank point leaves out the StartupPosition property altogether.
                if (!string.IsNullOrWhiteSpace(gisPoint))
                {
                    xmlTextWriter.WriteStartElement("property");
                    xmlTextWriter.WriteAttributeString("name", "StartupPosition");
                    xmlTextWriter.WriteAttributeString("value", gisPoint);
                    xmlTextWriter.WriteEndElement();
                }
                if (activatedMapItemId != Guid.Empty)
                {
                    xmlTextWriter.WriteStartElement("property");
                    xmlTextWriter.WriteAttributeString("name", "ActivatedMapItemId");
                    xmlTextWriter.WriteAttributeString("value", activatedMapItemId.ToString());
                    xmlTextWriter.WriteEndElement();
                }

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();

                memoryStream.Position = 0;
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(memoryStream);
                xmlTextWriter.Close();
                return xmlDocument.DocumentElement;
            }
        }
        #endregion

        #region Address book

        /// <summary>
        /// Get the id's and views for this controller and any multiwindows that should be included.
        /// </summary>
        /// <param name="controllerManager">The controller manager this controller for</param>
        /// <returns>Dictionary of Guid containing the Window Guid as the key and its associated view as the value.</returns>
        internal static Dictionary<Guid, View> GetWinIdsAndViews(IControllerManager controllerManager)
        {
            Dictionary<Guid, View> winIdsAndViews = new Dictionary<Guid, View>();
            // For the main controller manager this gives Guid.Empty. Dictionary.Add throws if an
            // id is already present, so every window id must be unique.
            Guid windowId = controllerManager.MultiWindowController.GetWindowIdForControllerManager(controllerManager);
            if (controllerManager.ApplicationController.SelectedView != null)
            {
                winIdsAndViews.Add(windowId, controllerManager.ApplicationController.SelectedView);
            }

            // A detached controller manager reports only its own window. The main one also adds
            // every linked detached window.
            if (!controllerManager.IsDetachedControllerManager)
            {
                foreach (Guid id in controllerManager.MultiWindowController.GetAllWindowIds())
                {
                    DetachedViewWindow window = controllerManager.MultiWindowController.GetWindow(id);
                    if (window.DetachedViewControllerManager.ApplicationController.IsLinkedWindow)
                    {
                        winIdsAndViews.Add(id, window.DetachedViewControllerManager.ApplicationController.SelectedView);
                    }
                }
            }
            return winIdsAndViews;
        }
        #endregion

        #region Inner classes
        /// <summary>
        /// Abstract base class to represent information about detached view windows
        /// </summary>
        internal abstract class DetachedWindowInfoBase
        {
            /// <summary>
            /// Id of the window
            /// </summary>
            private Guid _id;

            /// <summary>
            /// object representing the window
            /// </summary>
            private DetachedViewWindow _detachedViewWindow;

            /// <summary>
            /// DetachedViewWindowInfo constructor.
            /// </summary>
            /// <param name="detachedViewWindow">The detached view window object</param>
            public DetachedWindowInfoBase(DetachedViewWindow detachedViewWindow)
            {
                _detachedViewWindow = detachedViewWindow;
                // The id is copied once, so it stays the same for the life of this info object.
                _id = _detachedViewWindow.Id;
            }

            /// <summary>
            /// Read only access to the DetachedViewWindow for this object
            /// </summary>
            public DetachedViewWindow DetachedViewWindow
            {
                get
                {
                    return _detachedViewWindow;
                }
            }

            /// <summary>
            /// Read only access to the id of the window
            /// </summary>
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }
        }

        /// <summary>
        /// Class to represent information about detached view windows
        /// </summary>
        internal class DetachedWindowInfo : DetachedWindowInfoBase
        {
            /// <summary>
            /// DetachedViewWindowInfo constructor
            /// </summary>
            /// <param name="detachedViewWindow">The detached view window object</param>
            public DetachedWindowInfo(DetachedViewWindow detachedViewWindow)
                : base(detachedViewWindow)
            {
            }
        }

        /// <summary>
        /// Class containing info about little more then monitor
        /// </summary>
        public class ScreenInfo
        {
            /// <summary>
            /// Actual monitor
            /// </summary>
            private Screen _screen;
            /// <summary>
            /// Index of secondary monitor
            /// </summary>
            private int _screenIndex;
            /// <summary>
            /// Name of display
            /// </summary>
            private string _displayName = "";

            /// <summary>
            /// Create instance of ScreenInfo
            /// </summary>
            /// <param name="screen">Actual screen</param>
            /// <param name="displayName">Display name - used both for primary and secondary</param>
            /// <param name="screenIndex">Index in array for secondary</param>
            public ScreenInfo(Screen screen, string displayName, int screenIndex)
            {
                _screen = screen;
                _displayName = displayName;
                _screenIndex = screenIndex;
            }

            /// <summary>
            /// Gets actual screen
            /// </summary>
            public Screen Screen
            {
                get { return _screen; }
            }

            /// <summary>
            /// Gets display name
            /// </summary>
            public string DisplayName
            {
                get { return _displayName; }
            }

            /// <summary>
            /// Gets index in array
            /// </summary>
            public int ScreenIndex
            {
                get { return _screenIndex; }
            }
        }

        /// <summary>
        /// Event arg for Show Camera Temporarily Request.
        /// </summary>
        internal class ShowCameraTemprorarilyRequestEventArgs : EventArgs
        {
            /// <summary>
            /// The window requesting the temporary change
            /// </summary>
            public Guid WindowId { get; private set; }

            /// <summary>
            /// The grid positiion to change
            /// </summary>
            public int GridIndex { get; private set; }

            /// <summary>
            /// The camera to show in the grid
            /// </summary>
            public Guid CameraId { get; private set; }

            /// <summary>
            /// Constructor: Setup arguments
            /// </summary>
            /// <param name="windowId">The window requesting the temporary change</param>
            /// <param name="gridIndex">The grid positiion to change</param>
            /// <param name="cameraId">The camera to show in the grid</param>
            internal ShowCameraTemprorarilyRequestEventArgs(Guid windowId, int gridIndex, Guid cameraId)
            {
                WindowId = windowId;
                GridIndex = gridIndex;
                CameraId = cameraId;
            }
        }

        /// <summary>
        /// Class to hold event information about DetachedViewWindowChanged
        /// </summary>
        internal class DetachedViewWindowChangedEventArgs : EventArgs
        {
            internal DetachedWindowInfo DetachedWindowInfo { get; private set; }
            internal bool Closing { get; private set; }
            /// <summary>
            /// Constructor - set up with input
            /// </summary>
            /// <param name="detachedWindowInfo">Info about the window that changed</param>
            /// <param name="closing">TRUE if the window is closing</param>
            internal DetachedViewWindowChangedEventArgs(DetachedWindowInfo detachedWindowInfo, bool closing)
            {
                DetachedWindowInfo = detachedWindowInfo;
                Closing = closing;
            }
        }
        #endregion
    }
}
