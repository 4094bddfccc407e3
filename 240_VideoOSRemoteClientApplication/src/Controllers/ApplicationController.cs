/*
 * Holds the shared state of one client window's controller manager and announces most changes to
 * it through events. That state covers the selected view, group and view item, the application
 * mode, window and tooltip state, the timeline selection, the player mode and many manager
 * objects. Most members follow one pattern: a public or internal method or property setter calls a
 * Fire method, which raises the matching event only when someone subscribes. Selection flows from
 * SetSelectedView into InternalOnlySetSelectedViewItem and on to static fields, so the globally
 * selected view item spans every instance. A linked or embedded window mirrors another controller
 * manager by subscribing to its workspace, timeline and browse events, and unsubscribes when it is
 * unlinked or closed. Closed disposes the long-lived managers only for the main controller
 * manager; other instances just drop their configuration subscriptions.
 */
#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Common.Interfaces;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using static VideoOS.RemoteClient.Application.Common.SystemInformation;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.Application.Controllers.HotspotController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.LPR;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AutomaticRestart;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Platform.Search;
using ISearchManager = VideoOS.RemoteClient.Application.Managers.SearchManagers.ISearchManager;
using SearchManager = VideoOS.RemoteClient.Application.Managers.SearchManagers.SearchManager;
using View = VideoOS.RemoteClient.Application.Data.Configuration.View;
namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    using BrowseController = VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseController;

    /// <summary>
    /// This is a holding class for remote client api related
    /// data that needs to be shared across dll boundaries.
    /// </summary>
    public class ApplicationController : IApplicationController, IKeyboardEvents
    {
        #region Reload Configuration
        /// <summary>
        /// Occurs on ReloadConfiguration.
        /// </summary>
        public event EventHandler<ReloadConfigurationEventArgs> ReloadConfigurationEvent;

        /// <summary>
        /// Handle the event that is sent when the ReloadConfiguration is called.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected virtual bool FireReloadConfigurationEvent(FetchType fetchType)
        {
            // Returns true only when at least one handler is subscribed and every handler finished
            // without throwing a ReloadException. It returns false with no subscribers or after a
            // ReloadException. Any other exception type passes straight through to the caller of
            // ReloadConfiguration.
            if (ReloadConfigurationEvent != null)
            {
                try
                {
                    ReloadConfigurationEvent(this, new ReloadConfigurationEventArgs( fetchType ));
                    return true;
                }
                catch (ReloadException e)
                {
                    // A message box is shown only when the ReloadException wraps an
                    // IdenticalItemException. Any other inner exception is swallowed here and
                    // shows up to the caller only as the false return value.
                    VideoOS.Shared.ServerAPI.IdenticalItemException iie = e.InnerException as VideoOS.Shared.ServerAPI.IdenticalItemException;
                    if(iie != null)
                    {
                        string msg = LoginManager.GetIdenticalDeviceErrorMessage( iie );
                        // Passing a null window gives the message box no owner window, so it is
                        // not tied to any particular client window.
                        WpfMessageBox.Show((System.Windows.Window)null, msg, Strings.IdenticalTitleExceptionMessage, WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Occurs on ReloadConfiguration.
        /// </summary>
        public event ReloadConfigurationAsyncEventHandler ReloadConfigurationAsyncEvent;

        /// <summary>
        /// Follows the same contract as the synchronous variant: true when handlers ran without a
        /// ReloadException, false otherwise. The difference is that a ReloadException is swallowed
        /// with no message at all, and the change set is handed to handlers unchanged.
        /// </summary>
        internal virtual bool FireReloadConfigurationAsyncEvent(VideoOS.Shared.ServerAPI.Change[] changes)
        {
            if (ReloadConfigurationAsyncEvent != null)
            {
                try
                {
                    ReloadConfigurationAsyncEvent(this, new ReLoadConfigurationAsyncEventArgs( changes ));
                    return true;
                }
                catch (ReloadException)
                {
                }
            }

            return false;

        }
        #endregion Reload Configuration
        internal event EventHandler CanShowSidePaneChanged;

        /// <summary>
        /// The setter is internal, so only code in this assembly can change it.
        /// CanShowSidePaneChanged is raised only when the stored value actually flips. Assigning
        /// the current value again does nothing.
        /// </summary>
        public bool CanShowSidePane
        {
            get
            {
                return _canShowSidePane;
            }
            internal set
            {
                if (_canShowSidePane != value)
                {
                    _canShowSidePane = value;
                    OnCanShowSidePaneChanged();
                }
            }
        }

        protected virtual void OnCanShowSidePaneChanged()
        {
            var handler = CanShowSidePaneChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #region Fullscreen
        /// <summary>
        /// Occurs on ShowFullscreenView.
        /// </summary>
        public event EventHandler ShowFullscreenViewEvent;

        /// <summary>
        /// Shows the fullscreen view if fullscreen is available.
        /// </summary>
        protected virtual void FireShowFullscreenViewEvent()
        {
            if (ShowFullscreenViewEvent != null)
                ShowFullscreenViewEvent(this, new EventArgs());
        }

        /// <summary>
        /// Occurs on HideFullscreenView.
        /// </summary>
        public event EventHandler HideFullscreenViewEvent;

        /// <summary>
        /// Hides the fullscreen view.
        /// </summary>
        protected virtual void FireHideFullscreenViewEvent()
        {
            if (HideFullscreenViewEvent != null)
                HideFullscreenViewEvent(this, new EventArgs());
        }

        /// <summary>
        /// Occurs on ToggleShowFullscreenView.
        /// </summary>
        public event EventHandler ToggleShowFullscreenViewEvent;

        /// <summary>
        /// Toggles the fullscreen view.
        /// </summary>
        protected virtual void FireToggleShowFullscreenViewEvent()
        {
            if (ToggleShowFullscreenViewEvent != null)
                ToggleShowFullscreenViewEvent(this, new EventArgs());
        }
        #endregion Fullscreen

        #region Print

        /// <summary>
        /// Occurs on PrintSelectedViewItem.
        /// </summary>
        public event EventHandler PrintSelectedViewItemEvent;

        /// <summary>
        /// Print the content of the selected view item.
        /// </summary>
        protected virtual void FirePrintSelectedViewItemEvent()
        {
            if (PrintSelectedViewItemEvent != null)
                PrintSelectedViewItemEvent(this, new EventArgs());
        }
        #endregion Print
        #region SystemInformation
        /// <summary>
        /// Occurs on SystemInformationChanged.
        /// </summary>
        public event EventHandler<SystemInformationChangeEventArgs> SystemInformationChangedEvent;
        internal virtual void FireSystemInformationChangedEvent()
        {
            if (SystemInformationChangedEvent != null)
                SystemInformationChangedEvent(this, new SystemInformationChangeEventArgs());
        }
        internal virtual void FireSystemInformationChangedEvent(Guid[] changedIds)
        {
            if (SystemInformationChangedEvent != null)
                SystemInformationChangedEvent(this, new SystemInformationChangeEventArgs( changedIds ));
        }
        #endregion SystemInformation
        #region ChangeSelectedEvent
        /// <summary>
        /// Occurs on ChangeSelectedEvent.
        /// </summary>
        public event ChangeSelectedEventEventHandler ChangeSelectedEventEvent;


        /// <summary>
        /// Notifies that a selected event should be changed.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        public virtual void FireChangeSelectedEventEvent(Guid eventId)
        {
            if (ChangeSelectedEventEvent != null)
                ChangeSelectedEventEvent(this, new ChangeSelectedEventEventArgs(eventId));
        }
        #endregion ChangeSelectedEvent
        #region ChangeSelectedOutput
        /// <summary>
        /// Occurs on ChangeSelectedOutput.
        /// </summary>
        public event ChangeSelectedOutputEventHandler ChangeSelectedOutputEvent;


        /// <summary>
        /// Notifies that a selected Output should be changed.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        public virtual void FireChangeSelectedOutputEvent(Guid outputId)
        {
            if (ChangeSelectedOutputEvent != null)
                ChangeSelectedOutputEvent(this, new ChangeSelectedOutputEventArgs( outputId ));
        }
        #endregion ChangeSelectedOutput
        #region ApplicationMode

        /// <summary>
        /// Occurs when an application mode is being set.
        /// </summary>
        public event ApplicationModeChangingEventHandler ApplicationModeChangingEvent;

        protected virtual void FireApplicationModeChangingEvent(ApplicationModeType applicationMode)
        {
            if (ApplicationModeChangingEvent != null)
                ApplicationModeChangingEvent(this, new ApplicationModeChangedEventArgs(applicationMode));
        }

        /// <summary>
        /// Occurs when an application mode has changed.
        /// </summary>
        public event ApplicationModeChangedEventHandler ApplicationModeChangedEvent;

        protected virtual void FireApplicationModeChangedEvent()
        {
            if (ApplicationModeChangedEvent != null)
                ApplicationModeChangedEvent(this, new ApplicationModeChangedEventArgs(_applicationMode));
        }

        /// <summary>
        /// Application mode in remote client.
        /// </summary>
        public virtual ApplicationModeType ApplicationMode
        {
            get { return _applicationMode; }
            set
            {
                // A detached window that holds only a single workspace cannot change mode at all.
                // The request is dropped silently, with no event and no permission check.
                if (_controllerManager.IsDetachedControllerManager && _controllerManager.IsSingleWorkspaceController)
                {
                    return; // cannot switch mode on this window
                }

                var controller = _controllerManager.WorkSpaceController;
                var workspace = controller.WorkSpaceItem;

                // The request goes ahead when the mode differs, and also when the mode is
                // unchanged but the current workspace does not match it. For example, if the mode
                // is already LiveMode but a playback workspace is showing, setting LiveMode again
                // still passes, so the workspace can be brought back in line. SetupMode is tested
                // against a live workspace in the same way.
                if (_applicationMode != value ||
                        (value == ApplicationModeType.LiveMode && workspace != null && !workspace.IsLiveWorkspace) ||
                        (value == ApplicationModeType.BrowseMode && workspace != null && !workspace.IsPlaybackWorkspace) ||
                        (value == ApplicationModeType.SetupMode && workspace != null && !workspace.IsLiveWorkspace))
                {
                    // Without SystemInformation the permission flags below cannot be read, so the
                    // request is ignored rather than granted.
                    if (SystemInformation == null)
                        return;
                    // Each target mode is gated by its own permission flag from the master server
                    // configuration. A mode the user lacks rights for leaves both the mode and the
                    // workspace unchanged.
                    if (value == ApplicationModeType.LiveMode && !SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientLive)
                        return;
                    if (value == ApplicationModeType.BrowseMode && !SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse)
                        return;
                    if (value == ApplicationModeType.SetupMode && !SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientSetup)
                        return;

                    // The setter never writes _applicationMode itself. It hands the target mode to
                    // a fresh mapper built over this controller and the current workspace
                    // controller.
                    new WorkSpaceToApplicationModeMapper(this, controller).RequestNewApplicationMode(value);
                }
            }
        }

        /// <summary>
        /// Stores the mode chosen by the mapper in a fixed order. First, temporary view items are
        /// removed from the selected view when entering SetupMode. Next, Changing handlers run
        /// while ApplicationMode still returns the old value and the event arguments carry the new
        /// one. Finally the mode is stored and Changed reports it.
        /// </summary>
        internal void SetNewApplicationModeFromMapper(ApplicationModeType newMode)
        {
            if (newMode == ApplicationModeType.SetupMode && SelectedView != null)
            {
                // Forces that all views has default viewitems when switching to SetupMode.
                ForceDefaultViewItemsInView(SelectedView);
            }

            FireApplicationModeChangingEvent(newMode);

            _applicationMode = newMode;

            FireApplicationModeChangedEvent();
        }
        #endregion ApplicationMode
        #region LoginState
        /// <summary>
        /// Occurs on LoginStateChanged.
        /// </summary>
        public event LoginStateChangedEventHandler LoginStateChangedEvent;
        /// <summary>
        /// Indicates weather or not client is currently logged in to a server.
        /// </summary>
        public bool LoggedIn { get; internal set; }

        /// <summary>
        /// Notifies that the logged in loginState has changed.
        /// </summary>
        /// <param name="loggedIn">Indicates weather or not logged in to a server.</param>
        internal virtual void FireLoginStateChangedEvent(bool loggedIn)
        {
            if (LoginStateChangedEvent != null)
                LoginStateChangedEvent(this, new LoginStateChangedEventArgs(loggedIn));
        }
        #region DrarivelSmartClientLoggedOnOff
        /// <summary>
        /// Occurs on DrarivelSmartClientLoggedOnOffEvent.
        /// </summary>
        public event EventHandler DrarivelSmartClientLoggedOnOffEvent;


        /// <summary>
        /// Notifies that SmartClient has been logged in or out.
        /// </summary>
        internal virtual void FireDrarivelSmartClientLoggedOnOffEvent()
        {
            if (DrarivelSmartClientLoggedOnOffEvent != null)
                DrarivelSmartClientLoggedOnOffEvent(this, new EventArgs());
        }
        #endregion DrarivelSmartClientLoggedOnOff
        #endregion LoginState

        #region SelectedView
        /// <summary>
        /// Occurs on SelectedViewChanged.
        /// </summary>
        public event SelectedViewChangedEventHandler SelectedViewChangedEvent;


        /// <summary>
        /// Notifies that the selected view has changed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected virtual void FireSelectedViewChangedEvent(View oldView, IList<String> viewItemStates)
        {
            if (SelectedViewChangedEvent != null)
                SelectedViewChangedEvent(this, new SelectedViewChangedEventArgs(_selectedView, viewItemStates, oldView));
        }


        /// <summary>
        /// Sets the new selected view.
        /// </summary>
        /// <param name="view">The new selected view</param>
        /// <value>The new selected view</value>
        /// <returns>True if successful</returns>
        internal bool SetSelectedView(View view, bool force)
        {
            return SetSelectedView(view, force, true);
        }

        /// <summary>
        /// Sets the new selected view.
        /// </summary>
        /// <param name="view">The new selected view</param>
        /// <param name="force">Forcing a change.</param>
        /// <param name="revertToDefaultViewItems">Revert to default view items</param>
        /// <value>The new selected view</value>
        /// <returns>True if successful</returns>
        internal bool SetSelectedView(View view, bool force, bool revertToDefaultViewItems)
        {
            return SetSelectedView(view, force, revertToDefaultViewItems, null);
        }

        /// <summary>
        /// Sets the new selected view.
        /// </summary>
        /// <param name="view">The new selected view</param>
        /// <param name="force">Forcing a change.</param>
        /// <param name="revertToDefaultViewItems">Revert to default view items</param>
        /// <param name="viewItemStates">List of states</param>
        /// <value>The new selected view</value>
        /// <returns>True if successful</returns>
        internal bool SetSelectedView(View view, bool force, bool revertToDefaultViewItems, IList<string> viewItemStates)
        {
            // Assigning the view that is already selected, including null over null, returns true
            // with no events unless force is set. Only reference equality counts, so an equal but
            // distinct View object is treated as a change.
            if (!force && ReferenceEquals(_selectedView, view))
                return true;

            // The view-change timer started here is finished just before the final return. The
            // early return above skips both calls, so trivial assignments are not measured.
            PerformanceProbesManager.Counters["ViewChangeTime"].Start();

            // The id of the current view item is captured before the selection is cleared, so the
            // item can be found again in the new view.
            Guid selectedViewItemId = Guid.Empty;
            if (SelectedViewItem != null)
                selectedViewItemId = SelectedViewItem.Id;
            // Clearing the selection before the view is swapped raises SelectedViewItemChanged
            // with null if an item was selected. It also resets the global selection, so no
            // listener sees an item that belongs to the old view after the new view is published.
            InternalOnlySetSelectedViewItem(null);
            // Temporary view items are stripped from the incoming view before any listener sees
            // it. The two-argument overload and the SelectedView setter both ask for this.
            if (view != null && revertToDefaultViewItems)
            {
                ForceDefaultViewItemsInView(view);
            }

            View oldView = _selectedView;
            _selectedView = view;

            // A null view leaves SelectedGroup as it was. A view whose parent is not a Group sets
            // SelectedGroup to null, because the as-cast yields null.
            if (_selectedView != null)
                SelectedGroup = _selectedView.Parent as Group;

            // This puts back the item with the remembered id if the new view contains one. For
            // example, a forced reselect of the same view keeps its item selected, while switching
            // to a view without that id leaves nothing selected.
            if (selectedViewItemId != Guid.Empty && view != null && view.ViewItems != null)
            {
                foreach (VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase vib in view.ViewItems)
                {
                    if (vib.Id == selectedViewItemId)
                    {
                        InternalOnlySetSelectedViewItem(vib);
                        break;
                    }
                }
            }

            // Listeners receive the stored new view, the view it replaced and the optional item
            // states. The states are null on the shorter overloads.
            FireSelectedViewChangedEvent(oldView, viewItemStates);

            PerformanceProbesManager.Counters["ViewChangeTime"].Finish();

            // Once past the first check the method always reports success. Callers cannot learn
            // from the result whether an item was reselected.
            return true;
        }

        /// <summary>
        /// The event fires on every assignment, even when the value is unchanged. Because the event
        /// starts with an empty delegate, it can be invoked without a null check.
        /// </summary>
        public bool IsWindowTooltipVisible
        {
            get { return _isWindowTooltipVisible; }
            set {
                _isWindowTooltipVisible = value;
                IsWindowTooltipVisibleChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Listen for tooltip visibility in the window to update the header.
        /// </summary>
        public event EventHandler IsWindowTooltipVisibleChangedEvent = delegate { };

        /// <summary>
        /// Like the window tooltip flag, this raises its event on every assignment. There is no
        /// comparison with the previous value.
        /// </summary>
        public bool IsContentHolderTooltipVisible
        {
            get { return _isContentHolderTooltipVisible; }
            set
            {
                _isContentHolderTooltipVisible = value;
                IsContentHolderTooltipVisibleChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Listen for tooltip visibility in the window to update the header.
        /// </summary>
        public event EventHandler IsContentHolderTooltipVisibleChangedEvent = delegate { };

        /// <summary>
        /// Starts as an empty string, not null, so readers can append to or test it straight away.
        /// Its setter notifies on every assignment.
        /// </summary>
        private string _contentHolderTooltipKeyboardInput = string.Empty;


        /// <summary>
        /// Keyboard input when selecting content holders.
        /// </summary>
        public string ContentHolderTooltipKeyboardInput
        {
            get { return _contentHolderTooltipKeyboardInput; }
            set
            {
                _contentHolderTooltipKeyboardInput = value;
                ContentHolderTooltipKeyboardInputChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Keyboard input changed.
        /// </summary>
        public event EventHandler ContentHolderTooltipKeyboardInputChangedEvent = delegate { };


        /// <summary>
        /// Passing through null forces a real change, because the SelectedView setter skips
        /// reassigning the same reference. Listeners see two SelectedViewChanged events, the first
        /// with a null view. The second assignment strips temporary items again. No view item is
        /// selected afterwards, since the first assignment cleared it and the second has no id to
        /// restore. If no view was selected, both assignments do nothing.
        /// </summary>
        internal void ReloadView()
        {
            View reloadView = this.SelectedView;
            this.SelectedView = null;
            this.SelectedView = reloadView;
        }

        #endregion SelectedView

        #region SelectedGroup
        /// <summary>
        /// Occurs on SelectedGroupChanged.
        /// </summary>
        public event SelectedGroupChangedEventHandler SelectedGroupChangedEvent;


        /// <summary>
        /// Notifies that the selected group has changed.
        /// </summary>
        protected void FireSelectedGroupChangedEvent()
        {
            if (SelectedGroupChangedEvent != null)
                SelectedGroupChangedEvent(this, new SelectedGroupChangedEventArgs(_selectedGroup));
        }

        /// <summary>
        /// Only a different reference raises SelectedGroupChanged. SetSelectedView assigns this
        /// property, so a view change can raise both events, with the group event first.
        /// </summary>
        public Group SelectedGroup
        {
            get { return _selectedGroup; }
            set
            {
                if (!ReferenceEquals(_selectedGroup, value))
                {
                    _selectedGroup = value;
                    FireSelectedGroupChangedEvent();
                }
            }
        }
        #endregion SelectedGroup
        #region SelectedViewItem
        /// <summary>
        /// Occurs on SelectedViewItemChanged.
        /// </summary>
        public event SelectedViewItemChangedEventHandler SelectedViewItemChangedEvent;

        /// <summary>
        /// Notifies that the selected view item has changed.
        /// </summary>
        protected virtual void FireSelectedViewItemChangedEvent()
        {
            if (SelectedViewItemChangedEvent != null)
                SelectedViewItemChangedEvent(this, new SelectedViewItemChangedEventArgs(_selectedViewItem));
        }

        /// <summary>
        /// Occurs on SelectedViewItemChangeRequest.
        /// </summary>
        internal event SelectedViewItemChangeRequestEventHandler SelectedViewItemChangeRequestEvent;

        /// <summary>
        /// Requests that the selected view item is changed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This is the default scheme in the SC.")]
        protected virtual void FireSelectedViewItemChangeRequestEvent(ViewItemBase viewItem, bool forceGlobalSelected)
        {
            if (SelectedViewItemChangeRequestEvent != null)
                SelectedViewItemChangeRequestEvent(this, new ViewItemEventArgs(viewItem, forceGlobalSelected));
        }

        /// <summary>
        /// The property is read-only. Its value changes only through
        /// InternalOnlySetSelectedViewItem; SelectedViewItemChangeRequest asks listeners to make
        /// that call.
        /// </summary>
        public virtual ViewItemBase SelectedViewItem
        {
            get
            {
                return _selectedViewItem;
            }
        }

        #endregion SelectedViewItem
        #region GlobalSelectedViewItem
        /// <summary>
        /// Occurs on GlobalSelectedViewItemChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The same approach is used for SelectedViewItemChangedEventHandler.")]
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "The same approach is used for SelectedViewItemChangedEventHandler.")]
        public delegate void GlobalSelectedViewItemChangedEventHandler(object sender, GlobalSelectedViewItemChangedEventArgs e);

        /// <summary>
        /// Occurs on GlobalSelectedViewItemChanged.
        /// </summary>
        public static event GlobalSelectedViewItemChangedEventHandler GlobalSelectedViewItemChangedEvent;


        /// <summary>
        /// Notifies that the selected global view item has changed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Using Fire is default in SC.")]
        protected virtual void FireGlobalSelectedViewItemChangedEvent(IApplicationController selectedApplicationController)
        {
            // The event is static, so its subscribers hear from every ApplicationController
            // instance. The sender tells them which instance reported the change.
            if (GlobalSelectedViewItemChangedEvent != null)
                GlobalSelectedViewItemChangedEvent(this, new GlobalSelectedViewItemChangedEventArgs(_globalSelectedViewItem, selectedApplicationController));
        }
        #endregion GlobalSelectedViewItem
        #region Configuration
        /// <summary>
        /// Occurs on ConfigurationChangedEvent.
        /// </summary>
        public event EventHandler ConfigurationChangedEvent;


        /// <summary>
        /// Fires the event for a configuration has changed
        /// to be sent to all listeners.
        /// </summary>
        protected virtual void FireConfigurationChangedEvent()
        {
            if (ConfigurationChangedEvent != null)
                ConfigurationChangedEvent(this, new EventArgs());
        }
        #endregion Configuration
        #region ViewGroup

        /// <summary>
        /// Occurs on ViewGroupModified.
        /// </summary>
        public event ViewGroupEventHandler ViewGroupModifiedEvent;


        /// <summary>
        /// Fires the events for when a view group has been modified.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireViewGroupModifiedEvent(ViewGroupEventArgs e)
        {
            if (ViewGroupModifiedEvent != null)
                ViewGroupModifiedEvent(this, e);
        }

        /// <summary>
        /// Occurs on when ViewGroup is loaded from ReloadConfiguration.
        /// </summary>
        public event ViewGroupsLoadedEventHandler ViewGroupsLoadedEvent;

        /// <summary>
        /// Sends event for view group from ReloadConfiguration.
        /// </summary>
        protected virtual void FireViewGroupsLoadedEvent()
        {
            if (ViewGroupsLoadedEvent != null)
                ViewGroupsLoadedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Occurs on ViewGroupAdded.
        /// </summary>
        public event ViewGroupEventHandler ViewGroupAddedEvent;


        /// <summary>
        /// Fires the events for when a view group has been added.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireViewGroupAddedEvent(ViewGroupEventArgs e)
        {
            if (ViewGroupAddedEvent != null)
                ViewGroupAddedEvent(this, e);
        }

        /// <summary>
        /// Occurs on ViewGroupRemoved.
        /// </summary>
        public event ViewGroupEventHandler ViewGroupRemovedEvent;


        /// <summary>
        /// Fires the events for when a view group has been removed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireViewGroupRemovedEvent(ViewGroupEventArgs e)
        {
            if (ViewGroupRemovedEvent != null)
                ViewGroupRemovedEvent(this, e);
        }
        /// <summary>
        /// Occurs on MaximizedRequest.
        /// </summary>
        internal delegate void MaximizeViewItemRequestEventHandler(object sender, ViewItemEventArgs e);

        /// <summary>
        /// Occurs on MaximizeViewItemRequest.
        /// </summary>
        internal event MaximizeViewItemRequestEventHandler MaximizeViewItemRequestEvent;


        /// <summary>
        /// Fires the Maximize View Item Request Event.
        /// </summary>
        protected virtual void FireMaximizeViewItemRequestEvent(ViewItemBase viewItem)
        {
            if (MaximizeViewItemRequestEvent != null)
                MaximizeViewItemRequestEvent(this, new ViewItemEventArgs(viewItem));
        }
        /// <summary>
        /// Occurs on RestoreRequest.
        /// </summary>
        internal delegate void RestoreViewItemRequestEventHandler(object sender, ViewItemEventArgs e);

        /// <summary>
        /// Occurs on RestoreViewItemRequest.
        /// </summary>
        internal event RestoreViewItemRequestEventHandler RestoreViewItemRequestEvent;


        /// <summary>
        /// Fires the Restore View Item Request Event.
        /// </summary>
        protected virtual void FireRestoreViewItemRequestEvent(ViewItemBase viewItem)
        {
            if (RestoreViewItemRequestEvent != null)
                RestoreViewItemRequestEvent(this, new ViewItemEventArgs(viewItem));
        }

        /// <summary>
        /// Occurs on ToggleMaximizedStateRequest.
        /// </summary>
        internal delegate void ToggleViewItemMaximizedStateRequestEventHandler(object sender, ViewItemEventArgs e);

        /// <summary>
        /// Occurs on ToggleViewItemMaximizedStateRequestEvent.
        /// </summary>
        internal event ToggleViewItemMaximizedStateRequestEventHandler ToggleViewItemMaximizedStateRequestEvent;


        /// <summary>
        /// Fires the Toggle Maximized State Request Event.
        /// </summary>
        protected virtual void FireToggleViewItemMaximizedStateRequestEvent(ViewItemBase viewItem)
        {
            if (ToggleViewItemMaximizedStateRequestEvent != null)
                ToggleViewItemMaximizedStateRequestEvent(this, new ViewItemEventArgs(viewItem));
        }

        /// <summary>
        /// Immutable record of one view-group change. The two-argument constructor leaves both ids
        /// at Guid.Empty.
        /// </summary>
        internal class ViewGroupChangedInfo
        {
            private bool _justLoaded;
            private ViewChangeType _changeType;
            private Guid _idOfChangedView;
            private Guid _idOfChangedViewItem;
            public bool JustLoaded { get { return _justLoaded; } }
            public ViewChangeType ChangeType { get { return _changeType; } }
            public Guid IdOfChangedView { get { return _idOfChangedView; } }
            public Guid IdOfChangedViewItem { get { return _idOfChangedViewItem; } }

            public ViewGroupChangedInfo(bool justLoaded, ViewChangeType changeType)
            {
                _justLoaded = justLoaded;
                _changeType = changeType;
            }
            public ViewGroupChangedInfo(bool justLoaded, ViewChangeType changeType, Guid idOfChangedView, Guid idOfChangedViewItem)
                : this(justLoaded, changeType)
            {
                _idOfChangedView = idOfChangedView;
                _idOfChangedViewItem = idOfChangedViewItem;
            }
        }
        /// <summary>
        /// Unknown is listed first, so it is the value of an unset ViewChangeType.
        /// </summary>
        internal enum ViewChangeType
        {
            Unknown,
            MonitorViewChange,
            ViewGroupChange,
            ViewChange,
            ViewItemChange
        }
        #endregion ViewGroup
        #region HotspotCamera
        /// <summary>
        /// Occurs on HotspotCameraChanged.
        /// </summary>
        public event EventHandler HotspotCameraChangedEvent;
        /// <summary>
        /// Fires the event when the hotspot camera changes.
        /// </summary>
        protected virtual void FireHotspotCameraChangedEvent()
        {
            if (HotspotCameraChangedEvent != null)
                HotspotCameraChangedEvent(this, new EventArgs());
        }
        #endregion HotspotCamera
        #region ViewLayouts
        /// <summary>
        /// Occurs on ViewLayoutsChanged.
        /// </summary>
        public event EventHandler ViewLayoutsChanged;


        /// <summary>
        /// Fires that the view layouts has been changed
        /// </summary>
        protected virtual void FireViewLayoutsChanged()
        {
            if (ViewLayoutsChanged != null)
                ViewLayoutsChanged(this, new EventArgs());
        }
        /// <summary>
        /// Occurs on ViewLayoutGroupsChanged.
        /// </summary>
        public event EventHandler ViewLayoutGroupsChanged;


        /// <summary>
        /// Fires that the view layout groups has been changed
        /// </summary>
        protected virtual void FireViewLayoutGroupsChanged()
        {
            if (ViewLayoutGroupsChanged != null)
                ViewLayoutGroupsChanged(this, new EventArgs());
        }
        #endregion ViewLayouts
        #region Bookmark
        /// <summary>
        /// Occurs on BookmarkChange.
        /// </summary>
        public event BookmarkChangeEventHandler BookmarkChangeEvent;


        /// <summary>
        /// Fires the bookmark change event.
        /// </summary>
        /// <param name="type">Add/Edit/Delete</param>
        private void FireBookmarkChangeEvent(VideoOS.Shared.ServerAPI.Bookmark bookmark, BookmarkChangeEventArgs.ChangeType type)
        {
            BookmarkChangeEvent?.Invoke(this, new BookmarkChangeEventArgs(bookmark, type));
        }

        /// <summary>
        /// Occurs on ProjectFileNameChange.
        /// </summary>
        public event ProjectFileNameChangeEventHandler ProjectFileNameChangeEvent;


        /// <summary>
        /// Fires the project file name changed event.
        /// </summary>
        private void FireProjectFileNameChangeEvent(string projectFileName)
        {
            ProjectFileNameChangeEvent?.Invoke(this, new ProjectFileNameChangeEventArgs() { ProjectFileName = projectFileName });
        }
        #endregion Bookmark

        #region SearchRequest
        /// <summary>
        /// Initialised with an empty delegate, so SearchRequest can raise it without a null check
        /// even when nobody listens.
        /// </summary>
        internal event EventHandler<EventArgs<ViewSearchRequestType>> SearchRequested = delegate { };

        /// <summary>
        /// Request a bookmark search based on the selected type.
        /// </summary>
        /// <param name="searchRequestType"></param>
        public virtual void SearchRequest(ViewSearchRequestType searchRequestType)
        {
            SearchRequested(this, new EventArgs<ViewSearchRequestType>(searchRequestType));
        }
        #endregion SearchRequest

        /// <summary>
        /// One search manager is created with each controller and kept for its lifetime. The
        /// property has no setter.
        /// </summary>
        public ISearchManager SearchManager { get; } = new SearchManager();

        public event EventHandler<TimelineSelectionModeChangeEventArgs> TimelineSelectionModeChangeEvent;
        private void FireTimelineSelectionModeChanged()
        {
            // The arguments carry TimelineSelectionMode as read at raise time, which is the value
            // just stored by the setter.
            TimelineSelectionModeChangeEvent?.Invoke(this, new TimelineSelectionModeChangeEventArgs(TimelineSelectionMode));
        }

        /// <summary>
        /// Fires when TimelineSelectionInterval changes. 
        /// </summary>
        public event EventHandler<EventArgs> TimelineSelectionIntervalChangedEvent;

        private void FireTimelineSelectionInternalChanged()
        {
            TimelineSelectionIntervalChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler IncludeViewItemToggledEvent;

        private void FireIncludeViewItemToggledEvent()
        {
            if (IncludeViewItemToggledEvent != null)
                IncludeViewItemToggledEvent(this, new EventArgs());
        }

        public event EventHandler<PtzOccurredEventArgs> PtzCommandOccurredEvent;
        /// <summary>
        /// Fires event that a PTZ command has been executed
        /// </summary>
        /// <param name="eventargs">bool flag for digital PTZ</param>
        public void FirePtzCommandOccurredEvent(PtzOccurredEventArgs eventargs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            var handler = PtzCommandOccurredEvent;
            if (handler != null)
                handler(this, eventargs);
        }

        /// <summary>
        /// Carries a visibility flag fixed at construction. Subclasses can override Visible but
        /// cannot change the stored value.
        /// </summary>
        internal class SidePaneVisibilityChangedEventArgs : EventArgs
        {
            protected bool _visible;
            public SidePaneVisibilityChangedEventArgs(bool visible)
            {
                _visible = visible;
            }

            public virtual bool Visible
            {
                get
                {
                    return _visible;
                }
            }

        }


        public event EventHandler<EventArgs> PlayerModeChangedEvent;
        internal void FirePlayerModeChanged()
        {
            if (PlayerModeChangedEvent != null)
                PlayerModeChangedEvent(this, new EventArgs());
        }


        protected ISystemInformation _systemInformation;
        public virtual ISystemInformation SystemInformation
        {
            get { return _systemInformation; }
            set
            {
                // A replacement happens in a fixed order. The old instance is closed and
                // unsubscribed. The new one is subscribed before Init, so hardware-moved
                // notifications raised during Init are not missed. Listeners are told in every
                // case, including when the value is cleared to null.
                if (!ReferenceEquals(_systemInformation, value))
                {
                    if (_systemInformation != null)
                    {
                        _systemInformation.Close();
                        _systemInformation.HardwareMovedEvent -= SystemInformation_HardwareMovedEvent;
                    }

                    _systemInformation = value;
                    if (_systemInformation != null)
                    {
                        _systemInformation.HardwareMovedEvent += SystemInformation_HardwareMovedEvent;
                        _systemInformation.Init();
                    }
                    FireSystemInformationChangedEvent();
                }
            }
        }

        /// <summary>
        /// Forwards the ids of moved hardware, so listeners can refresh only the affected devices
        /// instead of everything.
        /// </summary>
        private void SystemInformation_HardwareMovedEvent(object sender, HardwareMovedEventArgs e)
        {
            FireSystemInformationChangedEvent(e.ChangedIds);
        }

        public event EventHandler<ExportPanelVisibilityChangedEventArgs> ExportPanelVisibilityChangedEvent;


        private void FireExportPanelVisibilityChangedEvent()
        {
            if (ExportPanelVisibilityChangedEvent != null)
                ExportPanelVisibilityChangedEvent(this, new ExportPanelVisibilityChangedEventArgs(_isExportPanelVisible));
        }

        /// <summary>
        /// The setter notifies on every assignment without comparing values. The initial list is
        /// the one held by ViewLayoutsManager.
        /// </summary>
        public virtual IList ViewLayouts
        {
            get { return _viewLayouts; }
            set
            {
                _viewLayouts = value;
                FireViewLayoutsChanged();
            }
        }

        /// <summary>
        /// Like ViewLayouts, this starts from ViewLayoutsManager's dictionary and raises
        /// ViewLayoutGroupsChanged on every assignment.
        /// </summary>
        public virtual Dictionary<Guid, ViewLayoutGroup> ViewLayoutGroups
        {
            get { return _viewLayoutGroups; }
            set
            {
                _viewLayoutGroups = value;
                FireViewLayoutGroupsChanged();
            }
        }

        public VideoWallManager VideoWallManager
        {
            get { return _videoWallManager; }
            internal set { _videoWallManager = value; }
        }

        public LogServiceManager LogServiceManager
        {
            get { return _logServiceManager; }
            internal set { _logServiceManager = value; }
        }

        public TimeZoneManager TimeZoneManager
        {
            get { return _timeZoneManager; }
            internal set { _timeZoneManager = value; }
        }

        /// <summary>
        /// Not thread-safe. 
        /// Use only on the UI thread.
        /// </summary>
        private Lazy<RecorderManager> _opticalMediaRecorderManager = new Lazy<RecorderManager>(CreateOpticalMediaRecorderManager);
        /// <summary>
        /// The first read runs CreateOpticalMediaRecorderManager. Every later read returns that
        /// same instance.
        /// </summary>
        public RecorderManager OpticalMediaRecorderManager
        {
            get
            {
                return _opticalMediaRecorderManager.Value;
            }
        }

        /// <summary>
        /// The factory is static because the Lazy field initializer cannot refer to the instance.
        /// Each recorder manager gets a logger from the process-wide telemetry logger factory,
        /// created under the category name "ClientLogger".
        /// </summary>
        private static RecorderManager CreateOpticalMediaRecorderManager()
        {
            Microsoft.Extensions.Logging.ILogger logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("ClientLogger");
            RecorderManager opticalMediaRecorderManager = new RecorderManager(logger);
            return opticalMediaRecorderManager;
        }

        public virtual IOptionManager OptionManager
        {
            get { return _optionManager; }
            internal set { _optionManager = value; }
        }

        public PrivacyMaskManager PrivacyMaskManager
        {
            get { return _privacyMaskManager; }
            set { _privacyMaskManager = value; }
        }

        public StateManager StateManager
        {
            get { return _stateManager; }
            internal set { _stateManager = value; }
        }

        public PtzManager PtzManager
        {
            get { return _ptzManager; }
            internal set { _ptzManager = value; }
        }

        public PersistWindowState PersistWindowState
        {
            get { return _persistWindowState; }
            internal set { _persistWindowState = value; }
        }

        /// <summary>
        /// Marked volatile so a flag set on one thread is seen by reads on other threads without
        /// locking.
        /// </summary>
        private volatile bool _processIsBeingKilled;
        /// <summary>
        /// Is the client application about to close?
        /// </summary>
        public bool ProcessIsBeingKilled
        {
            get { return _processIsBeingKilled; }
            internal set { _processIsBeingKilled = value; }
        }

        internal RestartManager RestartManager
        {
            get { return _restartManager; }
            set { _restartManager = value; }
        }

        /// <summary>
        /// Replacing the configuration first detaches the add and remove handlers from the old
        /// view-group manager, then attaches them to the new one. ConfigurationChanged fires for
        /// any new reference, null included.
        /// </summary>
        public virtual RemoteClientConfiguration Configuration
        {
            get { return _configuration; }
            set
            {
                if (!ReferenceEquals(_configuration, value))
                {
                    RemoveConfigurationEvents();
                    _configuration = value;
                    if (_configuration != null)
                    {
                        _configuration.ViewGroupManager.AddItem += _configuration_ViewGroupManager_AddItem;
                        _configuration.ViewGroupManager.RemoveItem += _configuration_ViewGroupManager_RemoveItem;
                    }
                        FireConfigurationChangedEvent();
                }
            }
        }

        /// <summary>
        /// True only when the ClientMode option exists as an EnumOption whose value is Simplified;
        /// a missing or differently typed option reads as false. OptionManager must be non-null.
        /// The constructor sets it, and Closed clears it on the main controller manager.
        /// </summary>
        public bool IsSimpleMode
        {
            get
            {
                bool vwModeValue = false;
                EnumOption enumOption = OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.ClientMode) as EnumOption;
                if (enumOption != null)
                {
                    vwModeValue = (VideoOS.Common.SharedComponent.Options.OptionSmartClientMode)enumOption.Value == VideoOS.Common.SharedComponent.Options.OptionSmartClientMode.Simplified;
                }
                return vwModeValue;
            }
        }

        /// <summary>
        /// ExportPanelVisibilityChanged is raised only on a real change, carrying the new value.
        /// </summary>
        public bool IsExportPanelVisible
        {
            get { return _isExportPanelVisible; }
            set
            {
                if (_isExportPanelVisible != value)
                {
                    _isExportPanelVisible = value;
                    FireExportPanelVisibilityChangedEvent();
                }
            }
        }

        /// <summary>
        /// The setter never forces and always strips temporary items from the new view. Use
        /// SetSelectedView directly for the other combinations.
        /// </summary>
        public View SelectedView
        {
            get { return _selectedView; }
            set { SetSelectedView(value, false); }
        }

        /// <summary>
        /// Runs lazily: SelectedView is read only when enumeration starts, not when the property is
        /// read. Entries that are not ViewItemBase are skipped, and a null view yields an empty
        /// sequence.
        /// </summary>
        public IEnumerable<ViewItemBase> ViewItemsInSelectedView
        {
            get
            {
                if (SelectedView != null)
                {
                    foreach (object obj in SelectedView.ViewItems)
                    {
                        ViewItemBase vib = obj as ViewItemBase;
                        if (vib != null)
                        {
                            yield return vib;
                        }
                    }
                }
            }
        }

        public bool IsOffline
        {
            get { return _isOffline; }
            internal set { _isOffline = value; }
        }

        /// <summary>
        /// Null means the command line said nothing about simple mode. true or false records an
        /// explicit choice.
        /// </summary>
        public Nullable<bool> IsSimpleModeCommandLineArgument { get; internal set; }

        /// <summary>
        /// The setter returns early on an unchanged value, so TimelineSelectionModeChange fires
        /// only on a real switch.
        /// </summary>
        public TimelineSelectionModeType TimelineSelectionMode
        {
            get
            {
                return _timelineSelectionMode;
            }

            set
            {
                if (value == _timelineSelectionMode)
                    return; // no change

                _timelineSelectionMode = value;

                FireTimelineSelectionModeChanged();
            }
        }

        /// <summary>
        /// The getter hides the stored interval unless selection mode is enabled. The setter stores
        /// and notifies regardless of the mode. For example, an interval set while the mode is
        /// disabled reads as null, then appears once the mode is enabled.
        /// </summary>
        public TimeInterval TimelineSelectionInterval
        {
            get
            {
                return TimelineSelectionMode == TimelineSelectionModeType.TimelineSelectionModeEnabled
                    ? _timelineSelectionInterval
                    : null;
            }

            set
            {
                _timelineSelectionInterval = value;
                FireTimelineSelectionInternalChanged();
            }
        }


        public JobManager JobManager
        {
            get { return _jobManager; }
            set { _jobManager = value; }
        }

        internal EdgeRetrievalTaskManager EdgeRetrievalTaskManager
        {
            get { return _edgeRetrievalManager; }
            set { _edgeRetrievalManager = value; }
        }

        public ManualRecordingManager ManualRecordingManager
        {
            get { return _manualRecordingManager; }
            set { _manualRecordingManager = value; }
        }

        internal LPRManager LPRManager
        {
            get { return _lprManager; }
            set { _lprManager = value; }
        }

        /// <summary>
        /// True when the access-control manager returns at least one system manager. A null or
        /// empty result both give false.
        /// </summary>
        public static bool IsAccessControlSystemsAvailable
        {
            get
            {
                var systemManagers = VideoOS.RemoteClient.AccessControl.AccessControlManager.Instance.GetAccessControlSystemManagers(false);
                if (systemManagers != null && systemManagers.Count > 0)
                    return true;
                return false;
            }
        }
        private bool _enableViewUpdate = true;
        public bool EnableViewUpdate { get { return _enableViewUpdate; } internal set { _enableViewUpdate = value; } }

        /// <summary>
        /// Forwards additions from the configuration's view-group list. Every item is cast to
        /// ViewGroup, so an item of another type throws here.
        /// </summary>
        private void _configuration_ViewGroupManager_AddItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            FireViewGroupAddedEvent(new ViewGroupEventArgs((ViewGroup)args.Item));
        }
        private void _configuration_ViewGroupManager_RemoveItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            FireViewGroupRemovedEvent(new ViewGroupEventArgs((ViewGroup)args.Item));
        }

        private delegate void ViewGroupsLoadedCrossThreadDelegate();

        /// <summary>
        /// BeginInvoke queues the call and returns at once. On the UI thread the queued call
        /// re-enters this method, where InvokeRequired is false, and raises the event.
        /// ControlOnUiThread must be set before the first call.
        /// </summary>
        internal virtual void ViewGroupsLoadedCrossThread()
        {
            if (ControlOnUiThread.InvokeRequired)
                ControlOnUiThread.BeginInvoke(new ViewGroupsLoadedCrossThreadDelegate(ViewGroupsLoadedCrossThread), new object[] { });
            else
                FireViewGroupsLoadedEvent();
        }

        private delegate void ViewGroupModifiedCrossThreadDelegate(ViewGroupEventArgs viewGroupEventArgs);
        /// <summary>
        /// Arguments without a view group are dropped, so listeners can rely on ViewGroup being
        /// non-null.
        /// </summary>
        public virtual void ViewGroupModified(ViewGroupEventArgs viewGroupEventArgs)
        {
            if (viewGroupEventArgs.ViewGroup == null)
                return;

            FireViewGroupModifiedEvent(viewGroupEventArgs);

        }
        /// <summary>
        /// Like the loaded notification, this is marshalled to the UI thread with BeginInvoke, so
        /// the caller does not wait for listeners.
        /// </summary>
        internal virtual void ViewGroupModifiedCrossThread(ViewGroupEventArgs viewGroupEventArgs)
        {
            if (ControlOnUiThread.InvokeRequired)
                ControlOnUiThread.BeginInvoke(new ViewGroupModifiedCrossThreadDelegate(ViewGroupModifiedCrossThread), new object[] { viewGroupEventArgs });
            else
                ViewGroupModified(viewGroupEventArgs);
        }

        private delegate void SetSelectedViewCrossThreadDelegate(View view, bool force);
        /// <summary>
        /// Unlike the other cross-thread helpers, this uses Invoke, which blocks the calling thread
        /// until the view has been set on the UI thread. The two-argument path always strips
        /// temporary view items.
        /// </summary>
        internal virtual void SetSelectedViewCrossThread(View view, bool force)
        {
            if (ControlOnUiThread.InvokeRequired)
                ControlOnUiThread.Invoke(new SetSelectedViewCrossThreadDelegate(SetSelectedViewCrossThread), new object[] { view, force });
            else
                SetSelectedView(view, force);
        }
        protected RemoteClientConfiguration _configuration;
        protected Group _selectedGroup;
        protected View _selectedView;
        protected ViewItemBase _selectedViewItem;
        protected Control _controlOnUiThread;
        protected VideoOS.Shared.ServerAPI.Camera _hotspotCamera;
        private VideoOS.Shared.ServerAPI.Camera _localHotspotCamera;
        /// <summary>
        /// The view-area position and size are written only through the set-only properties
        /// SetViewAreaLocation and SetViewAreaSize. They are read through ViewAreaLocation and
        /// ViewAreaSize.
        /// </summary>
        private Point _mainApplicationViewAreaTopLeft;
        private Size _mainApplicationViewAreaSize;
        /// <summary>
        /// Kept current by SignalMaximized, SignalRestored and the Minimized setter. Fullscreen
        /// reads it to fill WasMaximizedBeforeFullscreen.
        /// </summary>
        protected bool _maximized;
        protected bool _fullscreen;
        protected bool _minimized;
        protected VideoWallManager _videoWallManager;
        protected LogServiceManager _logServiceManager;
        private TimeZoneManager _timeZoneManager;
        protected IOptionManager _optionManager;
        protected PrivacyMaskManager _privacyMaskManager;
        protected StateManager _stateManager;
        private PtzManager _ptzManager;
        private bool _isLinkedWindow = false;
        /// <summary>
        /// Non-null while this controller drives a window embedded in another. The forwarding
        /// handlers check it to decide whether to mirror the parent.
        /// </summary>
        private IControllerManager _parentControllerManagerOfEmbeddedView = null;
        protected PersistWindowState _persistWindowState;
        protected IList _viewLayouts = ViewLayoutsManager.ViewLayouts;
        protected Dictionary<Guid, ViewLayoutGroup> _viewLayoutGroups = ViewLayoutsManager.ViewLayoutGroups;

        private RestartManager _restartManager;
        private IFileManager _fileManager;
        private OfflineManager _offlineManager;
        private bool _isOffline;
        private string _instanceId = DebugHelper.InstanceId(typeof(ApplicationController));
        /// <summary>
        /// The controller for all controllers
        /// </summary>
        private IControllerManager _controllerManager;
        private TimelineSelectionModeType _timelineSelectionMode = TimelineSelectionModeType.TimelineSelectionModeDisabled;
        private TimeInterval _timelineSelectionInterval;
        private JobManager _jobManager;
        private EdgeRetrievalTaskManager _edgeRetrievalManager;
        private ManualRecordingManager _manualRecordingManager;
        private LPRManager _lprManager;
        /// <summary>
        /// The global selection fields are static, so all instances share one selected item and its
        /// controller manager. Writes go through _globalViewItemLock.
        /// </summary>
        private static ViewItemBase _globalSelectedViewItem;
        private static IControllerManager _globalSelectedViewItemControllerManager;
        private static object _globalViewItemLock = new object();
        protected ApplicationModeType _applicationMode = ApplicationModeType.LiveMode;

        private PlayerModeType _playerMode = PlayerModeType.AdvancedMode;

        private bool _isExportPanelVisible;
        private bool _canShowSidePane = true;
        private bool _isWindowTooltipVisible;
        private bool _isContentHolderTooltipVisible;
        /// <summary>
        /// Records whether the mirror handlers have been attached, so they are not attached twice
        /// and are detached only when attached.
        /// </summary>
        private bool _HasConnectedEventsFromToMainWindowToThisWindow = false;
        private IPerformanceProbesManager __performanceProbesManager;

        /// <summary>
        /// Each controller gets its own option manager and global view-selection observer, both
        /// built over the given controller manager.
        /// </summary>
        public ApplicationController(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            OptionManager = new Managers.OptionManagers.OptionManager(controllerManager);
            GlobalViewSelection = new ViewSelection.ApplicationViewSelectionObserver(_controllerManager);
        }

        /// <summary>
        /// Gets the group for tracking any global changes to the current selected viewitem, window, workroom, etc.
        /// </summary>
        public ViewSelection.IApplicationViewSelection GlobalViewSelection { get; }

        /// <summary>
        /// The cast always succeeds because the constructor assigns an
        /// ApplicationViewSelectionObserver and GlobalViewSelection has no setter.
        /// </summary>
        internal IGlobalViewSelectionSetter ViewSelectionSetter
        {
            get { return ((ViewSelection.ApplicationViewSelectionObserver)GlobalViewSelection).SelectionSetter; }
        }

        public IGlobalHotspotController GlobalHotspotController { get; } = new GlobalHotspotController();

        public IKeyboardEvents KeyboardEvents { get { return this; } }

        public Managers.Export.IExportManager ExportManager { get; internal set; }

        public VideoOS.UI.Common.WPF.Toast.Data.IToastManager ToastManager { get; internal set; }

        public VideoOS.Telemetry.ITelemetryManager TelemetryManager { get; internal set; }

        public Managers.AuditLog.IAuditLogServiceManager AuditLogServiceManager { get; internal set; }

        IPrivacyMaskManager IApplicationController.PrivacyMaskManager
        {
            get { return PrivacyMaskManager; }
            // The interface setter casts to the concrete PrivacyMaskManager, so assigning any
            // other IPrivacyMaskManager implementation throws InvalidCastException.
            set { PrivacyMaskManager = (PrivacyMaskManager)value; }
        }

        IStateManager IApplicationController.StateManager { get { return StateManager; } }

        IManualRecordingManager IApplicationController.ManualRecordingManager { get { return ManualRecordingManager; } }

        /// <summary>
        /// Converts the stored System.Drawing point and size into their WPF counterparts for
        /// interface callers, copying the numbers unchanged.
        /// </summary>
        System.Windows.Point IApplicationController.ViewAreaLocation { get { return new System.Windows.Point(ViewAreaLocation.X, ViewAreaLocation.Y); } }

        System.Windows.Size IApplicationController.ViewAreaSize { get { return new System.Windows.Size(ViewAreaSize.Width, ViewAreaSize.Height); } }

        void IApplicationController.ShowHelp()
        {
            ShowHelp();
        }

        internal void OnLogin()
        {
            // Each login builds a new ManualRecordingManager and replaces whatever instance this
            // controller held before.
            _manualRecordingManager = new ManualRecordingManager(_controllerManager);
        }

        internal void OnLogout()
        {
        }

        public void Dispose()
        {
            Closed();
        }

        #region KeyDown
        /// <summary>
        /// Occurs on KeyDown.
        /// </summary>
        public event KeyEventHandler KeyDownEvent;


        /// <summary>
        /// Notifies that a keyboard key was pushed down.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        protected virtual void FireKeyDownEvent(KeyEventArgs e)
        {
            if (KeyDownEvent != null)
                KeyDownEvent(this, e);
        }
        #endregion KeyDown
        #region KeyUp
        /// <summary>
        /// Occurs on KeyUp.
        /// </summary>
        public event KeyEventHandler KeyUpEvent;


        /// <summary>
        /// Notifies that a keyboard key was made up.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        protected virtual void FireKeyUpEvent(KeyEventArgs e)
        {
            if (KeyUpEvent != null)
                KeyUpEvent(this, e);
        }
        #endregion KeyUp

        /// <summary>
        /// The handler ignores what the sender carries and copies the interval from the main
        /// controller for a linked window, or from the parent for an embedded one. The linked case
        /// takes precedence when both apply.
        /// </summary>
        private void ApplicationControllerTimelineSelectionIntervalChangedEvent(object sender, EventArgs e)
        {
            if (IsLinkedWindow)
            {
                if (Application.ControllerManager != null && Application.ControllerManager.ApplicationController != null)
                    TimelineSelectionInterval = Application.ControllerManager.ApplicationController.TimelineSelectionInterval;

            }
            else if (_parentControllerManagerOfEmbeddedView != null)
            {
                TimelineSelectionInterval = _parentControllerManagerOfEmbeddedView.ApplicationController.TimelineSelectionInterval;
            }
        }

        /// <summary>
        /// Only live and playback workspaces are mirrored. A switch in the main or parent window to
        /// any other workspace leaves this window's mode unchanged.
        /// </summary>
        void WorkSpaceController_WorkSpaceChangedEvent(object sender, Controllers.WorkSpace.WorkSpaceModeChangeEventArgs e)
        {
            if (IsLinkedWindow && e.WorkSpaceItem != null)
            {
                if (e.WorkSpaceItem.IsLiveWorkspace || e.WorkSpaceItem.IsPlaybackWorkspace)
                {
                    _controllerManager.WorkSpaceController.SetViewWorkSpaceMode(e.WorkSpaceItem.WorkSpaceMode);
                }
            }
            else if (_parentControllerManagerOfEmbeddedView != null && e.WorkSpaceItem != null)
            {
                if (e.WorkSpaceItem.IsLiveWorkspace || e.WorkSpaceItem.IsPlaybackWorkspace)
                {
                    _controllerManager.WorkSpaceController.SetViewWorkSpaceMode(e.WorkSpaceItem.WorkSpaceMode);
                }
            }
        }

        /// <summary>
        /// The mode is copied from the event. The interval is pulled from the main or parent
        /// controller only when selection is being enabled, so disabling leaves the stored interval
        /// in place.
        /// </summary>
        private void ApplicationController_TimelineSelectionModeChangeEvent(object sender, TimelineSelectionModeChangeEventArgs e)
        {
            if (IsLinkedWindow)
            {
                TimelineSelectionMode = e.TimelineSelectionMode;

                if (e.TimelineSelectionMode == TimelineSelectionModeType.TimelineSelectionModeEnabled)
                {
                    TimelineSelectionInterval = Application.ControllerManager.ApplicationController.TimelineSelectionInterval;
                }
            }
            else if (_parentControllerManagerOfEmbeddedView != null)
            {
                TimelineSelectionMode = e.TimelineSelectionMode;

                if (e.TimelineSelectionMode == TimelineSelectionModeType.TimelineSelectionModeEnabled)
                {
                    TimelineSelectionInterval = _parentControllerManagerOfEmbeddedView.ApplicationController.TimelineSelectionInterval;
                }
            }
        }

        /// <summary>
        /// Playback mode and speed changes in the main or parent browse controller are applied
        /// locally only while this window is linked or embedded. Otherwise the handlers stay
        /// subscribed but do nothing.
        /// </summary>
        private void MainBrowseController_PlaybackModeChangedEvent(object sender, Controllers.BrowseController.PlaybackModeEventArgs e)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.SetPlaybackMode(e.PlaybackMode, true);
            }
        }

        private void MainBrowseController_PlaybackSpeedChangedEvent(object sender, Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.SetPlaybackSpeed(e.Speed, true);
            }
        }

        private void MainBrowseController_browseTimeChangedEvent(object sender, Controllers.BrowseController.TimeEventArgs e)
        {
            // Time changes are forwarded only while the main application's browse controller is
            // stopped; this check reads the main controller even when the event comes from a
            // parent window.
            if (Application.ControllerManager.BrowseController.PlaybackMode == Controllers.BrowseController.PlaybackModeType.Stop)
            {
                if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
                {
                    _controllerManager.BrowseController.SetBrowseTime(e.Time, true);
                }
            }
        }
        private void MainBrowseControllerOnBrowseNextSequenceEvent(object sender, EventArgs eventArgs)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.BrowseNextSequence();
            }
        }


        private void MainBrowseControllerOnBrowsePreviousSequenceEvent(object sender, EventArgs eventArgs)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.BrowsePreviousSequence();
            }
        }

        private void MainBrowseController_BrowsePreviousEvent(object sender, EventArgs e)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.BrowsePrevious();
            }
        }

        private void MainBrowseController_BrowseNextEvent(object sender, EventArgs e)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.BrowseNext();
            }
        }

        private void MainBrowseControllerOnBrowseBeginEvent(object sender, EventArgs eventArgs)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.BrowseBegin();
            }
        }

        private void MainBrowseControllerOnBrowseEndEvent(object sender, EventArgs eventArgs)
        {
            if (IsLinkedWindow || _parentControllerManagerOfEmbeddedView != null)
            {
                _controllerManager.BrowseController.BrowseEnd();
            }
        }

        /// <summary>
        /// Pushes a time chosen in this window back to the main or parent window. It does so only
        /// when the time differs from theirs, so a time just received from that window is not sent
        /// straight back and cannot start an endless exchange.
        /// </summary>
        private void LocalBrowseControllerOnBrowseTimeChangedEvent(object sender, Controllers.BrowseController.TimeEventArgs timeEventArgs)
        {
            if (_controllerManager.BrowseController.PlaybackMode == Controllers.BrowseController.PlaybackModeType.Stop)
            {
                if (IsLinkedWindow)
                {
                    if (Application.ControllerManager.BrowseController.BrowseTime.CompareTo(timeEventArgs.Time) != 0)
                    {
                        Application.ControllerManager.BrowseController.SetBrowseTime(timeEventArgs.Time, true);
                        // A linked window updates only the main controller. The return skips the
                        // parent update in that case.
                        return;
                    }
                }

                if (_parentControllerManagerOfEmbeddedView != null)
                {
                    if (_parentControllerManagerOfEmbeddedView.BrowseController.BrowseTime.CompareTo(timeEventArgs.Time) != 0)
                    {
                        _parentControllerManagerOfEmbeddedView.BrowseController.SetBrowseTime(timeEventArgs.Time, true);
                    }
                }
            }
        }

        #region KeyPress
        /// <summary>
        /// Occurs on KeyPress.
        /// </summary>
        public event KeyPressEventHandler KeyPressEvent;


        /// <summary>
        /// Notifies that a keyboard key was pressed.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        protected virtual void FireKeyPressEvent(KeyPressEventArgs e)
        {
            if (KeyPressEvent != null)
                KeyPressEvent(this, e);
        }
        #endregion KeyPress

        #region LoggedInAndReady
        /// <summary>
        /// Occurs on LoggedInAndReady.
        /// </summary>
        public event EventHandler LoggedInAndReadyEvent;


        /// <summary>
        /// Notify when the application is loaded and logged in and ready.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected virtual void FireLoggedInAndReady()
        {
            if (LoggedInAndReadyEvent != null)
                LoggedInAndReadyEvent(this, EventArgs.Empty);
        }
        #endregion LoggedInAndReady

        #region CloseRequest
        /// <summary>
        /// Occurs on CloseRequested.
        /// </summary>
        internal event EventHandler CloseRequestedEvent;


        /// <summary>
        /// Fires the close request event.
        /// </summary>
        protected virtual void FireCloseRequestedEvent()
        {
            if (CloseRequestedEvent != null)
                CloseRequestedEvent(this, new EventArgs());
        }
        #endregion CloseRequest

        #region Closing
        /// <summary>
        /// Occurs on Closing.
        /// </summary>
        public event CancelEventHandler ClosingEvent;


        /// <summary>
        /// Fires the closing event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireClosingEvent(CancelEventArgs e)
        {
            if (ClosingEvent != null)
                ClosingEvent(this, e);
        }
        #endregion Closing

        #region Closed
        /// <summary>
        /// Occurs on Closed.
        /// </summary>
        public event EventHandler ClosedEvent;


        /// <summary>
        /// Fires the closed event.
        /// </summary>
        protected virtual void FireClosedEvent()
        {
            if (ClosedEvent != null)
                ClosedEvent(this, new EventArgs());
        }
        #endregion Closed

        #region Minimize
        /// <summary>
        /// Occurs on Minimize.
        /// </summary>
        public event EventHandler MinimizeEvent;


        /// <summary>
        /// Fires the Minimize event.
        /// </summary>
        protected virtual void FireMinimizeEvent()
        {
            if (MinimizeEvent != null)
                MinimizeEvent(this, new EventArgs());
        }
        #endregion Minimize

        #region Restore
        /// <summary>
        /// Occurs on Restore.
        /// </summary>
        public event EventHandler RestoreEvent;


        /// <summary>
        /// Fires the Restore event.
        /// </summary>
        protected virtual void FireRestoreEvent()
        {
            if (RestoreEvent != null)
                RestoreEvent(this, new EventArgs());
        }
        #endregion Restore

        #region Maximize
        /// <summary>
        /// Occurs on Maximize.
        /// </summary>
        public event EventHandler<MaximizeEventArgs> MaximizeEvent;

        /// <summary>
        /// The parameterless Fire methods leave OverrideOptionSettings false and Fullscreen at its
        /// default. The overloads set OverrideOptionSettings to true and pass the caller's
        /// Fullscreen choice.
        /// </summary>
        public class MaximizeEventArgs : EventArgs
        {
            public bool OverrideOptionSettings { get; internal set; }
            public bool Fullscreen { get; internal set; }
        }

        /// <summary>
        /// Fires the Maximize event.
        /// </summary>
        protected virtual void FireMaximizeEvent()
        {
            if (MaximizeEvent != null)
                MaximizeEvent(this, new MaximizeEventArgs() { OverrideOptionSettings = false });
        }
        /// <summary>
        /// Fires the Maximize event.
        /// </summary>
        protected virtual void FireMaximizeEvent(bool fullScreen)
        {
            if (MaximizeEvent != null)
                MaximizeEvent(this, new MaximizeEventArgs() { OverrideOptionSettings = true, Fullscreen = fullScreen });
        }

        #endregion Maximize

        #region FullScreenChanged
        /// <summary>
        /// Occurs on FullScreenChanged.
        /// </summary>
        public event EventHandler FullScreenChangedEvent;

        /// <summary>
        /// Occurs on IsLinkedWindowChanged.
        /// </summary>
        public event EventHandler IsLinkedWindowChangedEvent;


        /// <summary>
        /// Fires the FullScreenChanged event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "The naming of this method follows the SC convension")]
        protected virtual void FireFullScreenChangedEvent()
        {
            if (FullScreenChangedEvent != null)
                FullScreenChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Fires the IsLinkedWindowChanged event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "The naming of this method follows the SC convension")]
        protected virtual void FireIsLinkedWindowChangedEvent()
        {
            if (IsLinkedWindowChangedEvent != null)
                IsLinkedWindowChangedEvent(this, EventArgs.Empty);
        }
        #endregion FullScreenChanged

        #region MinimizedChanged
        /// <summary>
        /// Occurs on MinimizedChanged.
        /// </summary>
        public event EventHandler MinimizedChangedEvent;


        /// <summary>
        /// Fires the MinimizedChanged event.
        /// </summary>
        protected virtual void FireMinimizedChangedEvent()
        {
            if (MinimizedChangedEvent != null)
                MinimizedChangedEvent(this, new EventArgs());
        }
        #endregion MinimizedChanged

        #region ToggleMaximize
        /// <summary>
        /// Occurs on ToggleMaximize.
        /// </summary>
        public event EventHandler<MaximizeEventArgs> ToggleMaximizeEvent;


        /// <summary>
        /// Fires the ToggleMaximize event.
        /// </summary>
        protected virtual void FireToggleMaximizeEvent()
        {
            if (ToggleMaximizeEvent != null)
                ToggleMaximizeEvent(this, new MaximizeEventArgs() { OverrideOptionSettings = false });
        }
        /// <summary>
        /// Fires the ToggleMaximize event.
        /// </summary>
        protected virtual void FireToggleMaximizeEvent(bool fullscreen)
        {
            if (ToggleMaximizeEvent != null)
                ToggleMaximizeEvent(this, new MaximizeEventArgs() { OverrideOptionSettings = true, Fullscreen = fullscreen });
        }
        #endregion ToggleMaximize

        #region Maximized
        /// <summary>
        /// Occurs on Maximized.
        /// </summary>
        public event EventHandler MaximizedEvent;


        /// <summary>
        /// Fires the Maximized event.
        /// </summary>
        protected virtual void FireMaximizedEvent()
        {
            if (MaximizedEvent != null)
                MaximizedEvent(this, new EventArgs());
        }
        #endregion Maximized

        #region Restored
        /// <summary>
        /// Occurs on Restored.
        /// </summary>
        public event EventHandler RestoredEvent;


        /// <summary>
        /// Fires the Restored event.
        /// </summary>
        protected virtual void FireRestoredEvent()
        {
            if (RestoredEvent != null)
                RestoredEvent(this, new EventArgs());
        }
        #endregion Restored
        /// <summary>
        /// Captured only at the moment fullscreen is entered, so leaving fullscreen keeps the last
        /// captured value.
        /// </summary>
        public bool WasMaximizedBeforeFullscreen { get; private set; }

        public virtual IdleController IdleController
        {
            // Every instance returns the one shared IdleController. Closing disposes that instance
            // for all windows.
            get { return IdleController.Instance; }
        }

        public Point ViewAreaLocation
        {
            get { return _mainApplicationViewAreaTopLeft; }
        }

        /// <summary>
        /// Set-only property used to store the view-area corner. ViewAreaLocation is the read side.
        /// </summary>
        internal Point SetViewAreaLocation
        {
            set { _mainApplicationViewAreaTopLeft = value; }
        }

        public Size ViewAreaSize
        {
            get { return _mainApplicationViewAreaSize; }
        }

        internal Size SetViewAreaSize
        {
            set { _mainApplicationViewAreaSize = value; }
        }

        /// <summary>
        /// Only a real change is processed. Entering fullscreen records whether the window was
        /// maximized just before, then FullScreenChanged is raised.
        /// </summary>
        public bool Fullscreen
        {
            get { return _fullscreen; }
            set
            {
                if (_fullscreen != value)
                {
                    _fullscreen = value;
                    if (_fullscreen)
                        WasMaximizedBeforeFullscreen = _maximized;
                    FireFullScreenChangedEvent();
                }
            }
        }

        /// <summary>
        /// Indicates if this window follows the main window.
        /// </summary>
        public bool IsLinkedWindow
        {
            get { return _isLinkedWindow; }
            // Linking registers the local browse controller with the main one, attaches the mirror
            // handlers and copies the main window's state, in that order. Unlinking only
            // unregisters: the handlers stay attached but do nothing, because each one checks
            // IsLinkedWindow. The attached flag stops a later relink from subscribing twice.
            set
            {
                if (_isLinkedWindow != value)
                {
                    _isLinkedWindow = value;
                    if (_isLinkedWindow)
                    {
                        RegisterLocalBrowseControllerOnMainBrowseController();
                        ConnectEventsFromToMainWindowToThisWindow();
                        SynchronizeDetachedWindow();
                    }
                    else
                    {
                        UnregisterLocalBrowseControllerOnMainBrowseController();
                    }
                    FireIsLinkedWindowChangedEvent();
                    // After either direction, the main application's controller raises
                    // IncludeViewItemToggled, so views there can refresh which items are included.
                    Application.ControllerManager.ApplicationController.SignalIncludeViewItemToggled();
                }
            }
        }

        /// <summary>
        /// Indicates if this ApplicationController is controlling a window that is embedded or linked to another window.
        /// </summary>
        public IControllerManager ParentControllerManagerOfEmbeddedView
        {
            get { return _parentControllerManagerOfEmbeddedView; }
        }

        /// <summary>
        /// The parent must be non-null, since its BrowseController is read at once. The field is
        /// stored first because the mirror handlers test it. Synchronising comes last, so state
        /// copied from the parent lands after the subscriptions exist.
        /// </summary>
        public void SetParentOfEmbeddedView(IControllerManager parentControllerManager)
        {
            _parentControllerManagerOfEmbeddedView = parentControllerManager;
            RegisterLocalBrowseControllerOnOtherBrowseController(parentControllerManager.BrowseController);
            ConnectEventsFromToOtherWindowToThisWindow(parentControllerManager);
            SynchronizeEmbeddedWindowToParentWindow(parentControllerManager);
        }

        /// <summary>
        /// The handlers are detached before the field is cleared, because
        /// DisconnectEventsFromToParentWindowToThisWindow reads the field to find the parent.
        /// Calling this when no parent is set does nothing.
        /// </summary>
        public void ClearParentOfEmbeddedView()
        {
            if (_parentControllerManagerOfEmbeddedView != null)
            {
                UnregisterLocalBrowseControllerOnOtherBrowseController(_parentControllerManagerOfEmbeddedView.BrowseController);
                DisconnectEventsFromToParentWindowToThisWindow();
                _parentControllerManagerOfEmbeddedView = null;
            }

        }

        public PlayerModeType PlayerMode
        {
            get { return _playerMode; }
            // A changed mode is written to the current user's registry as its numeric value, so
            // AdvancedMode stores 0 and BasicMode stores 1. InitPlayerMode reads that value on the
            // next start. PlayerModeChanged is raised only on a real change.
            set
            {
                if (_playerMode != value)
                {
                    _playerMode = value;
                    Microsoft.Win32.Registry.SetValue(PLAYER_MODE_REGISTRY_KEY_NAME, PLAYER_MODE_REGISTRY_VALUE_NAME, (int)_playerMode);
                    FirePlayerModeChanged();
                }
            }

        }


        /// <summary>
        /// The flag makes repeated calls harmless, and the real subscription work is done by
        /// ConnectEventsFromToOtherWindowToThisWindow.
        /// </summary>
        private void ConnectEventsFromToMainWindowToThisWindow()
        {
            if (_HasConnectedEventsFromToMainWindowToThisWindow)
                return;

            ConnectEventsFromToOtherWindowToThisWindow(Application.ControllerManager);
            _HasConnectedEventsFromToMainWindowToThisWindow = true;
        }

        /// <summary>
        /// Each sub-controller of the other window is subscribed only if present. A null controller
        /// manager means nothing is attached.
        /// </summary>
        private void ConnectEventsFromToOtherWindowToThisWindow(IControllerManager otherControllerManager)
        {
            if (otherControllerManager == null)
                return;

            // The same flag is set for a parent window, so once any window has been attached,
            // ConnectEventsFromToMainWindowToThisWindow returns early.
            _HasConnectedEventsFromToMainWindowToThisWindow = true;

            if (otherControllerManager.WorkSpaceController != null)
            {
                otherControllerManager.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceChangedEvent;
            }
            if (otherControllerManager.ApplicationController != null)
            {
                otherControllerManager.ApplicationController.TimelineSelectionModeChangeEvent += ApplicationController_TimelineSelectionModeChangeEvent;
                otherControllerManager.ApplicationController.TimelineSelectionIntervalChangedEvent += ApplicationControllerTimelineSelectionIntervalChangedEvent;
            }
            if (otherControllerManager.BrowseController != null)
            {
                otherControllerManager.BrowseController.BrowseTimeChangedEvent += MainBrowseController_browseTimeChangedEvent;
                otherControllerManager.BrowseController.BrowseNextSequenceEvent += MainBrowseControllerOnBrowseNextSequenceEvent;
                otherControllerManager.BrowseController.BrowsePreviousSequenceEvent += MainBrowseControllerOnBrowsePreviousSequenceEvent;
                otherControllerManager.BrowseController.BrowseNextEvent += MainBrowseController_BrowseNextEvent;
                otherControllerManager.BrowseController.BrowsePreviousEvent += MainBrowseController_BrowsePreviousEvent;
                otherControllerManager.BrowseController.BrowseBeginEvent += MainBrowseControllerOnBrowseBeginEvent;
                otherControllerManager.BrowseController.BrowseEndEvent += MainBrowseControllerOnBrowseEndEvent;
                otherControllerManager.BrowseController.PlaybackModeChangedEvent += MainBrowseController_PlaybackModeChangedEvent;
                otherControllerManager.BrowseController.PlaybackSpeedChangedEvent += MainBrowseController_PlaybackSpeedChangedEvent;

            }

            // The local time subscription is what lets
            // LocalBrowseControllerOnBrowseTimeChangedEvent push this window's time upstream.
            if (_controllerManager.BrowseController != null)
            {
                _controllerManager.BrowseController.BrowseTimeChangedEvent += LocalBrowseControllerOnBrowseTimeChangedEvent;
            }
        }

        /// <summary>
        /// Registration with the main browse controller is skipped when the application has no main
        /// controller manager yet.
        /// </summary>
        private void RegisterLocalBrowseControllerOnMainBrowseController()
        {
            IControllerManager main = Application.ControllerManager;
            if (main == null)
                return;

            main.BrowseController.RegisterBrowseController(_controllerManager.BrowseController);
        }

        private void UnregisterLocalBrowseControllerOnMainBrowseController()
        {
            IControllerManager main = Application.ControllerManager;
            if (main == null)
                return;

            main.BrowseController.UnregisterBrowseController(_controllerManager.BrowseController);
        }

        private void RegisterLocalBrowseControllerOnOtherBrowseController(Controllers.BrowseController.IBrowseController otherBrowseController)
        {
            if (otherBrowseController == null)
                return;

            otherBrowseController.RegisterBrowseController(_controllerManager.BrowseController);
        }

        private void UnregisterLocalBrowseControllerOnOtherBrowseController(Controllers.BrowseController.IBrowseController otherBrowseController)
        {
            if (otherBrowseController == null)
                return;

            otherBrowseController.UnregisterBrowseController(_controllerManager.BrowseController);
        }

        /// <summary>
        /// Runs only when the flag says handlers were attached, and clears the flag at the end, so
        /// it can be called more than once. It always detaches from the main application's
        /// controllers, whichever window they were attached to.
        /// </summary>
        private void DisconnectEventsFromToMainWindowToThisWindow()
        {
            if (!_HasConnectedEventsFromToMainWindowToThisWindow)
                return;

            IControllerManager main = Application.ControllerManager;
            if (main == null)
                return;

            if (main.WorkSpaceController != null)
            {
                main.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceChangedEvent;
            }
            if (main.ApplicationController != null)
            {
                main.ApplicationController.TimelineSelectionModeChangeEvent -= ApplicationController_TimelineSelectionModeChangeEvent;
                main.ApplicationController.TimelineSelectionIntervalChangedEvent -= ApplicationControllerTimelineSelectionIntervalChangedEvent;
            }
            if (main.BrowseController != null)
            {
                main.BrowseController.BrowseTimeChangedEvent -= MainBrowseController_browseTimeChangedEvent;
                main.BrowseController.BrowseNextSequenceEvent -= MainBrowseControllerOnBrowseNextSequenceEvent;
                main.BrowseController.BrowsePreviousSequenceEvent -= MainBrowseControllerOnBrowsePreviousSequenceEvent;
                main.BrowseController.BrowseNextEvent -= MainBrowseController_BrowseNextEvent;
                main.BrowseController.BrowsePreviousEvent -= MainBrowseController_BrowsePreviousEvent;
                main.BrowseController.BrowseBeginEvent -= MainBrowseControllerOnBrowseBeginEvent;
                main.BrowseController.BrowseEndEvent -= MainBrowseControllerOnBrowseEndEvent;
                main.BrowseController.PlaybackModeChangedEvent -= MainBrowseController_PlaybackModeChangedEvent;
                main.BrowseController.PlaybackSpeedChangedEvent -= MainBrowseController_PlaybackSpeedChangedEvent;
            }

            if (_controllerManager.BrowseController != null)
            {
                _controllerManager.BrowseController.BrowseTimeChangedEvent -= LocalBrowseControllerOnBrowseTimeChangedEvent;
            }

            _HasConnectedEventsFromToMainWindowToThisWindow = false;
        }
        /// <summary>
        /// Unlike the main-window disconnect, this does not consult the attached flag. It must run
        /// while _parentControllerManagerOfEmbeddedView still holds the parent.
        /// </summary>
        private void DisconnectEventsFromToParentWindowToThisWindow()
        {
            if (_parentControllerManagerOfEmbeddedView == null)
                return;

            if (_parentControllerManagerOfEmbeddedView.WorkSpaceController != null)
            {
                _parentControllerManagerOfEmbeddedView.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceChangedEvent;
            }
            if (_parentControllerManagerOfEmbeddedView.ApplicationController != null)
            {
                _parentControllerManagerOfEmbeddedView.ApplicationController.TimelineSelectionModeChangeEvent -= ApplicationController_TimelineSelectionModeChangeEvent;
                _parentControllerManagerOfEmbeddedView.ApplicationController.TimelineSelectionIntervalChangedEvent -= ApplicationControllerTimelineSelectionIntervalChangedEvent;
            }
            if (_parentControllerManagerOfEmbeddedView.BrowseController != null)
            {
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowseTimeChangedEvent -= MainBrowseController_browseTimeChangedEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowseNextSequenceEvent -= MainBrowseControllerOnBrowseNextSequenceEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowsePreviousSequenceEvent -= MainBrowseControllerOnBrowsePreviousSequenceEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowseNextEvent -= MainBrowseController_BrowseNextEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowsePreviousEvent -= MainBrowseController_BrowsePreviousEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowseBeginEvent -= MainBrowseControllerOnBrowseBeginEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.BrowseEndEvent -= MainBrowseControllerOnBrowseEndEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.PlaybackModeChangedEvent -= MainBrowseController_PlaybackModeChangedEvent;
                _parentControllerManagerOfEmbeddedView.BrowseController.PlaybackSpeedChangedEvent -= MainBrowseController_PlaybackSpeedChangedEvent;
            }

            if (_controllerManager.BrowseController != null)
            {
                _controllerManager.BrowseController.BrowseTimeChangedEvent -= LocalBrowseControllerOnBrowseTimeChangedEvent;
            }
        }

        /// <summary>
        /// Copies the main window's state. Any workspace that is not playback, setup or other
        /// workspaces included, maps to Live here. Speed is set before time, and time before
        /// playback mode, so playback resumes at the copied position and speed.
        /// </summary>
        private void SynchronizeDetachedWindow()
        {
            IControllerManager main = Application.ControllerManager;

            if (main == null) return;

            if (main.WorkSpaceController != null)
            {
                IWorkSpaceItem workSpaceItem = main.WorkSpaceController.WorkSpaceItem;
                if (workSpaceItem.IsPlaybackWorkspace)
                {
                    _controllerManager.WorkSpaceController.SetViewWorkSpaceMode(WorkSpaceMode.Playback);
                }
                else
                {
                    _controllerManager.WorkSpaceController.SetViewWorkSpaceMode(WorkSpaceMode.Live);
                }
            }
            if (main.ApplicationController != null)
            {
                TimelineSelectionMode = main.ApplicationController.TimelineSelectionMode;
                TimelineSelectionInterval = main.ApplicationController.TimelineSelectionInterval;
            }
            if (main.BrowseController != null)
            {
                _controllerManager.BrowseController.PlaybackSpeed = main.BrowseController.PlaybackSpeed;
                _controllerManager.BrowseController.SetBrowseTime(main.BrowseController.BrowseTime, true);
                _controllerManager.BrowseController.SetPlaybackMode(main.BrowseController.PlaybackMode, true);
            }
        }

        /// <summary>
        /// Mirrors SynchronizeDetachedWindow but reads from the given parent. The parent's
        /// BrowseController is read without a null check, so it must exist.
        /// </summary>
        private void SynchronizeEmbeddedWindowToParentWindow(IControllerManager parentControllerManager)
        {
            if (parentControllerManager == null) return;

            if (parentControllerManager.WorkSpaceController != null)
            {
                IWorkSpaceItem workSpaceItem = parentControllerManager.WorkSpaceController.WorkSpaceItem;
                if (workSpaceItem.IsPlaybackWorkspace)
                {
                    _controllerManager.WorkSpaceController.SetViewWorkSpaceMode(WorkSpaceMode.Playback);
                }
                else
                {
                    _controllerManager.WorkSpaceController.SetViewWorkSpaceMode(WorkSpaceMode.Live);
                }
            }
            if (parentControllerManager.ApplicationController != null)
            {
                TimelineSelectionMode = parentControllerManager.ApplicationController.TimelineSelectionMode;
                TimelineSelectionInterval = parentControllerManager.ApplicationController.TimelineSelectionInterval;
            }

            _controllerManager.BrowseController.PlaybackSpeed = parentControllerManager.BrowseController.PlaybackSpeed;
            _controllerManager.BrowseController.SetBrowseTime(parentControllerManager.BrowseController.BrowseTime, true);
            _controllerManager.BrowseController.SetPlaybackMode(parentControllerManager.BrowseController.PlaybackMode, true);
        }

        /// <summary>
        /// A real change raises MinimizedChanged before _maximized is cleared, so handlers still
        /// see the previous maximized state. Restoring from minimized does not reset _maximized.
        /// </summary>
        public bool Minimized
        {
            get
            {
                return _minimized;
            }
            set
            {
                if (value != _minimized)
                {
                    _minimized = value;
                    FireMinimizedChangedEvent();
                    if (_minimized)
                        _maximized = false;
                }
            }
        }


        public IFileManager FileManager
        {
            get { return _fileManager; }
            internal set { _fileManager = value; }
        }


        public OfflineManager OfflineManager
        {
            get { return _offlineManager; }
            set { _offlineManager = value; }
        }

        // ------------------------------------------------------------------

        #region Close

        /// <summary>
        /// This method will request a close and exit the application.
        /// </summary>
        public virtual void CloseRequest()
        {
            FireCloseRequestedEvent();
        }

        /// <summary>
        /// Process the closing event request.
        /// </summary>
        /// <returns>false if the closing should be cancelled</returns>
        internal virtual bool Closing()
        {
            // The shared idle controller is disposed before any veto is asked for, so it is
            // disposed even when a handler cancels the close.
            IdleController.Instance.Dispose();
            // Check if anyone wants to veto the method close request

            CancelEventArgs veto = new CancelEventArgs();
            // Any ClosingEvent handler can set Cancel, and a single true stops the close.
            FireClosingEvent(veto);

            if (veto.Cancel)
                return false;

            // Fine - close now
            return true;
        }

        /// <summary>
        /// This method is called LAST when closing the SmartClient.
        /// This is the perfect location to put all kind of shutting down or cleaning up in.
        /// </summary>
        internal virtual void Closed()
        {
            // Fire off a Closed event to all that wants to know it
            FireClosedEvent();

            //Dispose stateManager because we need to unregister event listeners. 
            if (_controllerManager.IsMainControllerManager)
            {
                // Only the main controller manager owns these managers, so only it disposes and
                // clears them. Afterwards OptionManager and StateManager read null, and anything
                // that reads them, IsSimpleMode included, must not run.
                StateManager.Dispose();
                StateManager = null;
                OptionManager.Dispose();
                OptionManager = null;
                PrivacyMaskManager.Dispose();
                PrivacyMaskManager = null;
                _restartManager.Dispose();
                _restartManager = null;
                _jobManager.Dispose();
                _jobManager = null;
                if (_edgeRetrievalManager != null)
                {
                    _edgeRetrievalManager.Dispose();
                    _edgeRetrievalManager = null;
                }
                if (_manualRecordingManager != null)
                {
                    _manualRecordingManager.Dispose();
                    _manualRecordingManager = null;
                }
                HideMouseCursor.Instance.Dispose();
            }
            else
            {
                // A secondary controller shares its managers with the main one, so it only drops
                // its own subscriptions to the configuration's view-group list.
                this.RemoveConfigurationEvents();
            }

            // Both kinds of controller close their SystemInformation and stop listening for
            // hardware moves.
            if (this._systemInformation != null)
            {
                this._systemInformation.Close();
                this._systemInformation.HardwareMovedEvent -= SystemInformation_HardwareMovedEvent;
            }

            // Both calls tolerate being made when no linking ever happened. The first returns when
            // its flag is false, and the second when there is no main controller manager.
            this.DisconnectEventsFromToMainWindowToThisWindow();
            this.UnregisterLocalBrowseControllerOnMainBrowseController();
        }

        /// <summary>
        /// Does nothing when there is no configuration or no view-group manager. The Configuration
        /// setter and Closed both rely on this.
        /// </summary>
        private void RemoveConfigurationEvents()
        {
            if (_configuration != null)
                if (_configuration.ViewGroupManager != null)
                {
                    _configuration.ViewGroupManager.AddItem -= _configuration_ViewGroupManager_AddItem;
                    _configuration.ViewGroupManager.RemoveItem -= _configuration_ViewGroupManager_RemoveItem;
                }
        }
        #endregion Close

        #region Minimize

        /// <summary>
        /// This method will request the application to MINIMIZE.
        /// </summary>
        public virtual void Minimize()
        {
            FireMinimizeEvent();
        }
        #endregion Minimize

        #region Toggle Maximize

        /// <summary>
        /// This method will request the application to TOGGLE MAXIMIZE.
        /// </summary>
        public virtual void ToggleMaximize()
        {
            FireToggleMaximizeEvent();
        }
        #endregion Toggle Maximize

        #region Maximize

        /// <summary>
        /// This method will request the application to MAXIMIZE.
        /// </summary>
        public virtual void Maximize()
        {
            FireMaximizeEvent();
        }
        /// <summary>
        /// This method will request the application to MAXIMIZE.
        /// </summary>
        public virtual void MaximizeToFullscreen()
        {
            FireMaximizeEvent(true);
        }
        /// <summary>
        /// This method will request the application to MAXIMIZE.
        /// </summary>
        public virtual void MaximizeAsWindow()
        {
            FireMaximizeEvent(false);
        }
        #endregion Maximize

        #region Reload Configuration
        /// <summary>
        /// This method will have the application reload configuration.
        /// </summary>
        public virtual bool ReloadConfiguration(FetchType fetchType)
        {
            return FireReloadConfigurationEvent(fetchType);
        }


        /// <summary>
        /// This method will have the application reload configuration.
        /// </summary>
        /// <param name="changes"></param>
        public virtual bool ReloadConfigurationAsync(VideoOS.Shared.ServerAPI.Change[] changes)
        {
            return FireReloadConfigurationAsyncEvent(changes);
        }
        #endregion Reload Configuration

        #region Restore

        /// <summary>
        /// This method will request the application to RESTORE.
        /// </summary>
        public virtual void Restore()
        {
            FireRestoreEvent();
        }
        #endregion Restore

        #region SidePane

        /// <summary>
        /// This method will request to show the side pane.
        /// </summary>
        public virtual void ShowSidePane()
        {
            // Side-pane visibility lives on the workspace controller, so these methods only write
            // that property.
            _controllerManager.WorkSpaceController.IsSidePaneVisible = true;
        }

        /// <summary>
        /// This method will request to hide the side pane.
        /// </summary>
        public virtual void HideSidePane()
        {
            _controllerManager.WorkSpaceController.IsSidePaneVisible = false;
        }

        /// <summary>
        /// This method will request to toggle the side pane.
        /// </summary>
        public virtual void ToggleSidePane()
        {
            _controllerManager.WorkSpaceController.IsSidePaneVisible = !_controllerManager.WorkSpaceController.IsSidePaneVisible;
        }
        #endregion SidePane
        #region Fullscreen
        /// <summary>
        /// Shows the fullscreen view if fullscreen is available.
        /// </summary>
        public virtual void ShowFullscreenView()
        {
            FireShowFullscreenViewEvent();
        }

        /// <summary>
        /// Hides the fullscreen view.
        /// </summary>
        public virtual void HideFullscreenView()
        {
            FireHideFullscreenViewEvent();
        }

        /// <summary>
        /// Toggles the fullscreen view.
        /// </summary>
        public virtual void ToggleShowFullscreenView()
        {
            FireToggleShowFullscreenViewEvent();
        }
        #endregion Fullscreen
        #region Print
        /// <summary>
        /// Print the content of the selected view item.
        /// </summary>
        public virtual void PrintSelectedViewItem()
        {
            FirePrintSelectedViewItemEvent();
        }
        #endregion Print
        #region KeyDown
        /// <summary>
        /// Notifies that a keyboard key was pushed down.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        public virtual void SignalKeyDown(KeyEventArgs e)
        {
            // Key-down and key-up signals pass through SuppressKeySignal. Key-press uses its own,
            // stricter check.
            if (!SuppressKeySignal(e))
                this.FireKeyDownEvent(e);
        }
        #endregion KeyDown
        #region KeyUp
        /// <summary>
        /// Notifies that a keyboard key was made up.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        public virtual void SignalKeyUp(KeyEventArgs e)
        {
            if (!SuppressKeySignal(e))
                this.FireKeyUpEvent(e);
        }
        #endregion KeyUp
        #region KeyPress
        /// <summary>
        /// Notifies that a keyboard key was pressed.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        public void SignalKeyPress(KeyPressEventArgs e)
        {
            // Key presses are dropped whenever an input control has focus, with no exception for
            // modifiers or function keys.
            if (Common.Utilities.IsInputControlFocused())
                return;
            this.FireKeyPressEvent(e);
        }

        /// <summary>
        /// Returns false (deliver) for any key held with Alt or Control and for F1 to F12, whatever
        /// has focus. Other keys are suppressed only while an input control has focus. For example,
        /// typing "A" into a text box is suppressed, while Ctrl+A or F5 in the same box is still
        /// delivered.
        /// </summary>
        private bool SuppressKeySignal(KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Alt || keyEventArgs.Control || keyEventArgs.KeyCode == Keys.F1 || keyEventArgs.KeyCode == Keys.F2 || keyEventArgs.KeyCode == Keys.F3 || keyEventArgs.KeyCode == Keys.F4 || keyEventArgs.KeyCode == Keys.F5 || keyEventArgs.KeyCode == Keys.F6 || keyEventArgs.KeyCode == Keys.F7 || keyEventArgs.KeyCode == Keys.F8 || keyEventArgs.KeyCode == Keys.F9 || keyEventArgs.KeyCode == Keys.F10 || keyEventArgs.KeyCode == Keys.F11 || keyEventArgs.KeyCode == Keys.F12)
                return false;
            return Common.Utilities.IsInputControlFocused();
        }

        #endregion KeyPress

        #region LoggedInAndReady
        /// <summary>
        /// This method is for the application to use when it is loaded, logged in and ready.
        /// </summary>
        public void SignalLoggedInAndReady()
        {
            FireLoggedInAndReady();
        }
        #endregion LoggedInAndReady
        #region SelectedViewItem

        /// <summary>
        /// This method should only be used internally and never called for client code! Use SelectedViewItemChangeRequest instead.
        /// Updates the selectedViewItem variable in ApplicationController - no checks, warnings or other consequences!
        /// </summary>
        /// <param name="viewItem"></param>
        internal void InternalOnlySetSelectedViewItem(ViewItemBase viewItem)
        {
            // The local event is raised only when the reference changes. The global selection
            // below is updated on every call, even with the same item.
            if (!ReferenceEquals(_selectedViewItem, viewItem))
            {
                _selectedViewItem = viewItem;

                FireSelectedViewItemChangedEvent();
            }

            GlobalSelectedViewItemInternalOnly(viewItem, _controllerManager);
            // Only a real item moves the window selection. A null item clears the global item but
            // leaves the selected window as it is.
            if (viewItem != null)
                GlobalSelectedWindowInternalOnly(_controllerManager);
        }
        #endregion SelectedViewItem
        #region SelectedGlobalViewItem

        /// <summary>
        /// This method should only be used internally and never called for client code! Use SelectedViewItemChangeRequest instead.
        /// Updates the selectedViewItem variable in ApplicationController - no checks, warnings or other consequences!
        /// </summary>
        /// <param name="viewItem"></param>
        internal void GlobalSelectedViewItemInternalOnly(ViewItemBase viewItem, IControllerManager selectedControllerManager)
        {
            // The static fields are written and the static event raised while the shared lock is
            // held, so handlers run inside the lock and two controllers cannot interleave their
            // updates.
            lock (_globalViewItemLock)
            {
                _globalSelectedViewItem = viewItem;
                _globalSelectedViewItemControllerManager = selectedControllerManager;
                FireGlobalSelectedViewItemChangedEvent(selectedControllerManager != null ? selectedControllerManager.ApplicationController : null);
            }
        }

        /// <summary>
        /// Marks a controller manager as globally selected while clearing the global view item to
        /// null.
        /// </summary>
        public void SetGlobalSelectedControllerManager(IControllerManager controllerManager)
        {
            GlobalSelectedViewItemInternalOnly(null, controllerManager);
        }

        /// <summary>
        /// This method should only be used internally and never called for client code! Use SelectedViewItemChangeRequest instead.
        /// Updates the selectedViewItem variable in ApplicationController - no checks, warnings or other consequences!
        /// </summary>
        internal void GlobalSelectedWindowInternalOnly(IControllerManager controllerManager)
        {
            // One controller manager serves all windows: the window selected is the one of the globally
            // selected workroom.
            if (controllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom?.WindowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IRegularWindowManager windowManager)
                _controllerManager.MultiWindowController.SelectWindow(windowManager);
        }

        public virtual ViewItemBase GlobalSelectedViewItem
        {
            get
            {
                return _globalSelectedViewItem;
            }
        }

        public virtual IControllerManager GlobalSelectedViewItemControllerManager
        {
            get
            {
                return _globalSelectedViewItemControllerManager;
            }
        }

        public VideoOS.Shared.ServerAPI.Camera GlobalSelectedCamera
        {
            get
            {
                VideoOS.Shared.ServerAPI.Camera globalSelectedCamera = null;
                CameraViewItem cameraViewItem = GlobalSelectedViewItem as CameraViewItem;
                // Resolves the camera through the main application's SystemInformation, whichever
                // controller this is. It gives null when the global item is not a camera view item
                // or no system information is loaded.
                if (cameraViewItem != null && Application.ControllerManager.ApplicationController.SystemInformation != null)
                    globalSelectedCamera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                return globalSelectedCamera;
            }
        }

        /// <summary>
        /// A Control on which to perform BeginInvoke
        /// </summary>
        public virtual Control ControlOnUiThread
        {
            get
            {
                return _controlOnUiThread;
            }
            set
            {
                _controlOnUiThread = value;
            }
        }
        #endregion SelectedGlobalViewItem
        #region SelectedCamera

        internal event SelectedCameraChangeRequestEventHandler SelectedCameraChangeRequestEvent;

        /// <summary>
        /// Fires the selected camera change request event.
        /// </summary>
        protected virtual void FireSelectedCameraChangeRequestEvent(VideoOS.Shared.ServerAPI.Camera camera)
        {
            if (SelectedCameraChangeRequestEvent != null)
                SelectedCameraChangeRequestEvent(this, new CameraEventArgs(camera));
        }

        /// <summary>
        /// Used to update the application about a new camera being selected.
        /// </summary>
        public void CameraChangedNotification(VideoOS.Shared.ServerAPI.Camera camera)
        {
            FireSelectedCameraChangeRequestEvent(camera);
        }
        #endregion SelectedCamera

        #region ConnectedCamera / HotSpotCamera

        /// <summary>
        /// HotspotCamera follows every UpdateHotspotCamera call, while LocalHotspotCamera follows
        /// only calls made for this controller's own manager.
        /// </summary>
        public virtual VideoOS.Shared.ServerAPI.Camera HotspotCamera
        {
            get
            {
                return _hotspotCamera;
            }
        }

        public virtual VideoOS.Shared.ServerAPI.Camera LocalHotspotCamera
        {
            get
            {
                return _localHotspotCamera;
            }
        }
        #endregion ConnectedCamera/HotSpotCamera
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Using default parameter to avoid breaking change.")]
        public bool SelectedViewItemChangeRequest(ViewItemBase viewItem, bool forceGlobalSelected = false)
        {
            // Handlers run synchronously, so the result says whether one of them selected the
            // requested item during the event. With no handlers it is true only if that item was
            // already selected. A null request returns true when nothing is selected.
            FireSelectedViewItemChangeRequestEvent(viewItem, forceGlobalSelected);
            return ReferenceEquals(_selectedViewItem, viewItem);
        }
        public void MaximizeViewItemRequest(ViewItemBase viewItem)
        {
            FireMaximizeViewItemRequestEvent(viewItem);
        }

        public void RestoreViewItemRequest(ViewItemBase viewItem)
        {
            FireRestoreViewItemRequestEvent(viewItem);
        }

        public void ToggleViewItemMaximizedStateRequest(ViewItemBase viewItem)
        {
            FireToggleViewItemMaximizedStateRequestEvent(viewItem);
        }

        public static bool IsHelpAvailable
        {
            get
            {
                // Both availability checks read the option from the main application's controller,
                // so they are static and give the same answer in every window.
                return IsOptionAvailable(VideoOS.Common.SharedComponent.Options.OptionId.HelpOption);
            }
        }

        public static bool IsVideoTutorialAvailable
        {
            get
            {
                return IsOptionAvailable(VideoOS.Common.SharedComponent.Options.OptionId.VideoTutorial);
            }
        }

        /// <summary>
        /// True only when the option exists as an EnumOption whose value is Available. A missing or
        /// differently typed option counts as unavailable.
        /// </summary>
        private static bool IsOptionAvailable(VideoOS.Common.SharedComponent.Options.OptionId optionId)
        {
            var option = Application.ControllerManager.ApplicationController.OptionManager.GetOption(optionId) as EnumOption;
            return (option != null && (VideoOS.Common.SharedComponent.Options.OptionAvailable)option.Value == VideoOS.Common.SharedComponent.Options.OptionAvailable.Available);
        }

        public static void ShowHelp()
        {
            int helpTagID;
            bool isOffline = Application.ControllerManager.ApplicationController.IsOffline;
            bool isSimpleMode = Application.ControllerManager.ApplicationController.IsSimpleMode;

            // The setup workspace state is tested first, then live and playback workspaces, then
            // known workspace ids. Anything else gets tag 0. For example, an offline client in
            // setup, live or playback gets 30, while a simple-mode client in a live workspace gets
            // 48.
            if (Application.ControllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                if (isOffline)
                    helpTagID = 30;
                else
                    helpTagID = 29;
            }
            else if(Application.ControllerManager.WorkSpaceController.WorkSpaceItem.IsLiveWorkspace)
            {
                if (isOffline)
                    helpTagID = 30;
                else if (isSimpleMode)
                    helpTagID = 48;
                else
                    helpTagID = 37;
            }
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.IsPlaybackWorkspace)
            {
                if (isOffline)
                    helpTagID = 30;
                else if (isSimpleMode)
                    helpTagID = 48;
                else
                    helpTagID =45;
            }
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.WsSequenceExplorerId)
            {
                if (isOffline)
                    helpTagID = 30;
                else
                    helpTagID = 40;
            }
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.AlarmManagementWorkSpaceId)
               helpTagID = 41;
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.WsReportingId) 
                helpTagID = 43;
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.AccessControlWorkSpaceId)
                helpTagID = 44;
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.LPRWorkSpaceId)
                helpTagID = 46;
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.TransactWorkSpaceId)
                helpTagID = 42;
            else if (Application.ControllerManager.WorkSpaceController.WorkSpaceItem.Id == WorkSpaceController.WsCentralizedSearchId)
                helpTagID = 53;
            else
                helpTagID = 0;
            
            // Always uses the main application's workspace and settings, whichever window asked
            // for help.
            ShowHelp(helpTagID);
        }
        
        public static void ShowHelp(int helpTagID, string selectedLanguageName = null)
        {
            // Nothing happens when help is unavailable. Without an explicit language, the
            // currently selected UI language name is passed.
            if (IsHelpAvailable)
                VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(helpTagID, selectedLanguageName ?? VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name);
        }
        /// <summary>
        /// This method should never be called for client code. 
        /// </summary>
        public void SignalMaximized()
        {
            // These two signals keep _maximized in step with the real window state, then notify.
            // The Fullscreen setter reads that field.
            _maximized = true;
            FireMaximizedEvent();
        }

        /// <summary>
        /// This method should never be called for client code. 
        /// </summary>
        public void SignalRestored()
        {
            _maximized = false;
            FireRestoredEvent();
        }

        #region Bookmark
        /// <summary>
        /// Called when a bookmark has been changed.
        /// </summary>
        /// <param name="type">Add/Edit/Delete</param>
        internal void SignalBookmarkChange(VideoOS.Shared.ServerAPI.Bookmark bookmark, BookmarkChangeEventArgs.ChangeType type)
        {
            FireBookmarkChangeEvent(bookmark, type);
        }

        /// <summary>
        /// Called when the bookmarks of a device within a time range have changed (no bookmark object at hand).
        /// </summary>
        internal void SignalBookmarkChange(Guid deviceId, DateTime timeBegin, DateTime timeEnd, BookmarkChangeEventArgs.ChangeType type)
        {
            // Used when no bookmark object is at hand: it passes null for the bookmark details,
            // and only the device and time range identify what changed.
            BookmarkChangeEvent?.Invoke(this, new BookmarkChangeEventArgs(deviceId, timeBegin, timeEnd, type, null, null));
        }

        /// <summary>
        /// Called when a bookmark has been changed; the previous times are those it had before an edit.
        /// </summary>
        internal void SignalBookmarkChange(VideoOS.Shared.ServerAPI.Bookmark bookmark, BookmarkChangeEventArgs.ChangeType type, DateTime? previousTimeBegin, DateTime? previousTimeEnd)
        {
            // Listeners get the bookmark together with the times it had before the change, so they
            // can refresh both the old and new ranges.
            BookmarkChangeEvent?.Invoke(this, new BookmarkChangeEventArgs(bookmark, type, previousTimeBegin, previousTimeEnd));
        }

        /// <summary>
        /// Called when a project has been opened.
        /// </summary>
        internal void SignalProjectFileNameChange(string projectFileName)
        {
            FireProjectFileNameChangeEvent(projectFileName);
        }
        #endregion Bookmark

        #region Include view item
        /// <summary>
        /// Called when a view item has been included or excluded
        /// </summary>
        public virtual void SignalIncludeViewItemToggled()
        {
            FireIncludeViewItemToggledEvent();
        }
        #endregion

        internal void InitPlayerMode()
        {
            // An offline file manager with no project file opened forces AdvancedMode, and the
            // registry is not read.
            bool haSetPlayerMode = false;
            if(FileManager is FileManagerOffline manager && 
                string.IsNullOrWhiteSpace(manager.ProjectFileName))
            {
                _playerMode = PlayerModeType.AdvancedMode;
                haSetPlayerMode = true;
            }

            if (!haSetPlayerMode)
            {
                // Registry.GetValue returns the default 1 when the key exists but the value does
                // not, and null when the key itself is missing. Traced: a stored 0 gives
                // AdvancedMode; 1 or a missing value gives BasicMode; any other integer gives
                // AdvancedMode. A missing key or a non-integer value falls back to the simple-mode
                // option.
                var playerModeRegValue = Microsoft.Win32.Registry.GetValue(PLAYER_MODE_REGISTRY_KEY_NAME, PLAYER_MODE_REGISTRY_VALUE_NAME, 1); //default = 1
                if (playerModeRegValue is int)
                {
                    _playerMode = (int)playerModeRegValue == 1 ? PlayerModeType.BasicMode : PlayerModeType.AdvancedMode;
                }
                else
                {
                    _playerMode = IsSimpleMode ? PlayerModeType.BasicMode : PlayerModeType.AdvancedMode;
                }
            }

            // Unlike the PlayerMode setter, this notifies every time, even if the resulting mode
            // equals the previous one.
            FirePlayerModeChanged();
        }

        public class ReloadException : Exception
        {
            /// <summary>
            /// Carries an empty message. The inner exception holds the real cause, and
            /// FireReloadConfigurationEvent inspects it.
            /// </summary>
            public ReloadException(Exception innerException)
                : base(string.Empty, innerException)
            {
            }
        }


        /// <summary>
        /// Asks every extension plugin found by the plugin manager to close.
        /// </summary>
        internal void CloseExtensionPlugins()
        {
            foreach (IExtensionPlugin extension in VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IExtensionPlugin), false))
            {
                extension.Close();
            }
        }

        internal void CloseAllLoggers()
        {
            LogSettingsManager.CloseLoggers();
        }

        /// <summary>
        /// Closes the same extension plugins, then closes loggers through LogManager.
        /// </summary>
        internal void ClosePlugins()
        {
            var extensionPlugins = VideoOS.CommonUtility.Plugin.PluginManager.GetPluginsOfType(typeof(IExtensionPlugin), false);
            foreach (IExtensionPlugin extension in extensionPlugins)
            {
                extension.Close();
            }

            LogManager.CloseAllLoggers();
        }

        /// <summary>
        /// The general hotspot camera follows every call. The local one changes only when the
        /// caller passes this controller's own manager. At most one event is raised even when both
        /// change. For example, a call from another window changes HotspotCamera here but not
        /// LocalHotspotCamera.
        /// </summary>
        public virtual void UpdateHotspotCamera(IControllerManager localControllerManager, VideoOS.Shared.ServerAPI.Camera camera)
        {
            bool anyChanges = false;
            if (_hotspotCamera != camera)
            {
                _hotspotCamera = camera;
                anyChanges = true;
            }
            if (_controllerManager == localControllerManager && _localHotspotCamera != camera)
            {
                _localHotspotCamera = camera;
                anyChanges = true;
            }

            if (anyChanges)
                FireHotspotCameraChangedEvent();
        }

        /// <summary>
        /// Removes every temporary view item, so the view shows only its configured items. A null
        /// view is ignored.
        /// </summary>
        private void ForceDefaultViewItemsInView(View view)
        {
            if (view != null)
                view.ViewItems.RemoveTemporaryViewItems();
        }

        internal bool ApplySmartWallMonitorStateFrom(Monitor monitorInfo, IControllerManager controllerManager)
        {
            // Each monitor mode takes its own path. Stop reports false with no change. Live
            // switches to a live workspace, and Playback switches to a playback workspace and
            // restores the saved playback state. Both switches run inside the monitor view state's
            // frozen-update wrapper, and what the wrapper returns is the result.
            MonitorState runtimeState = monitorInfo.RuntimeState;
            switch (runtimeState.Mode)
            {
                case MonitorMode.Stop:
                    return false;
                case MonitorMode.Live:
                    // Success means the workspace controller returned a non-null result for the
                    // mode switch.
                    return controllerManager.MonitorViewState.FrozenUpdateExecute(() => controllerManager.WorkSpaceController.SetViewWorkSpaceMode(WorkSpaceMode.Live) != null);
                case MonitorMode.Playback:
                    {
                        // For a Playback mode the runtime state must be a MonitorPlaybackState;
                        // any other type makes this cast throw InvalidCastException.
                        MonitorPlaybackState rtPlaybackState = (MonitorPlaybackState)runtimeState;
                        return controllerManager.MonitorViewState.FrozenUpdateExecute(() =>
                        {
                            bool workSpaceSet = controllerManager.WorkSpaceController.SetViewWorkSpaceMode(WorkSpaceMode.Playback) != null;
                            if (workSpaceSet)
                            {
                                // Time, then speed, then playback mode are restored only if the
                                // workspace switch succeeded. The monitor's playback mode value is
                                // cast straight to the browse controller's PlaybackModeType.
                                controllerManager.BrowseController.SetBrowseTime(rtPlaybackState.SeekTime, false);
                                controllerManager.BrowseController.SetPlaybackSpeed(rtPlaybackState.PlaySpeed, true);
                                controllerManager.BrowseController.SetPlaybackMode((global::VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType)rtPlaybackState.PlaybackMode, true);
                            }
                            return workSpaceSet;
                        });
                    }
                default:
                    // Any mode beyond Stop, Live and Playback is rejected with an exception rather
                    // than ignored.
                    throw new ArgumentOutOfRangeException("monitorInfo.RuntimeState.Mode");
            }
        }

        internal void ReportWorkspaceNotSet()
        {
        }

        private IPerformanceProbesManager PerformanceProbesManager
        {
            get
            {
                // Resolved on first use and cached. After that, the same probes manager serves
                // every view change.
                if (__performanceProbesManager == null)
                    __performanceProbesManager = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true);
                return __performanceProbesManager;
            }
        }

        /// <summary>
        /// Both the view just shown and the one it replaced are processed, so a monitor's timer
        /// assignment is corrected on either side of the switch.
        /// </summary>
        internal void OrchestrateBrowseControllers(View newView, View oldView)
        {
            EnableFirstBrowseControllerTimerFor(newView);
            EnableFirstBrowseControllerTimerFor(oldView);
        }

        private void EnableFirstBrowseControllerTimerFor(View view)
        {
            // Only SmartWall views that map to a known monitor take part. Other views and unknown
            // monitors are skipped.
            if (view == null || view.ViewType != View.ViewTypes.SmartWall)
                return;

            Monitor monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(view.Id);
            if (monitor == null)
                return;

            // Each window's workrooms have their own browse controller.
            VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom[] workrooms = _controllerManager.MultiWindowController.GetAllWindowManagers()
                .SelectMany(windowManager => windowManager.WorkroomController.Workrooms)
                .Where(workroom =>
                {
                    // Workrooms with no selected view are compared through a placeholder view, so
                    // they never match the monitor.
                    View selectedView = workroom.ViewSelector.SelectedView ?? View.NotAnObject;
                    return (monitor.View as View).Id == selectedView.Id;
                })
                .ToArray();

            // Exactly one matching workroom keeps its browse timer running: the first in
            // window-manager order, then workroom order. For example, if three workrooms show the
            // monitor's view, the first is enabled and the other two are disabled.
            if (workrooms.Any())
                workrooms.First().BrowseController.EnableBrowseTimer();

            if (workrooms.Length > 1)
            {
                foreach (VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom otherWorkroom in workrooms.Skip(1))
                {
                    otherWorkroom.BrowseController.DisableBrowseTimer();
                }
            }
        }

        /// <summary>
        /// Carries no message and no inner exception.
        /// </summary>
        public class AsyncReloadException : Exception
        {
            public AsyncReloadException()
                : base()
            {
            }
        }

        #region EventArgs
        #region ApplicationModeChanged
        public delegate void ApplicationModeChangedEventHandler(object sender, ApplicationModeChangedEventArgs e);

        public delegate void ApplicationModeChangingEventHandler(object sender, ApplicationModeChangedEventArgs e);


        /// <summary>
        /// Different application modes.
        /// </summary>
        public enum ApplicationModeType
        {
            /// <summary>
            /// Show live content view items.
            /// </summary>
            LiveMode = 1,

            /// <summary>
            /// Show recorded content view items.
            /// </summary>
            BrowseMode = 2,

            /// <summary>
            /// Show layout designer view items and tools.
            /// </summary>
            SetupMode = 3
        }

        /// <summary>
        /// The application mode has changed.
        /// </summary>
        public class ApplicationModeChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Handlers may change ApplicationMode through the setter, but
            /// SetNewApplicationModeFromMapper stores the mode it was given, so such a change does
            /// not alter the stored mode.
            /// </summary>
            protected ApplicationModeType _applicationMode;

            /// <summary>
            /// The application mode has changed to applicationMode.
            /// </summary>
            /// <param name="applicationMode">Application mode</param>
            public ApplicationModeChangedEventArgs(ApplicationModeType applicationMode)
            {
                _applicationMode = applicationMode;
            }

            /// <summary>
            /// Returns the application mode.
            /// </summary>
            /// <value>Application mode</value>
            public virtual ApplicationModeType ApplicationMode
            {
                get
                {
                    return _applicationMode;
                }
                set
                {
                    _applicationMode = value;
                }
            }
        }
        #endregion ApplicationModeChanged

        #region SelectedViewChanged
        public delegate void SelectedViewChangedEventHandler(object sender, SelectedViewChangedEventArgs e);


        /// <summary>
        /// The view, the old view and the item states are fixed at construction. The private
        /// setters can only be used inside the class.
        /// </summary>
        public class SelectedViewChangedEventArgs : EventArgs
        {
            private View _view;
            public SelectedViewChangedEventArgs(View view, IList<String> viewItemStates, View oldView)
            {
                _view = view;
                _viewItemStates = viewItemStates;
                _oldView = oldView;
            }

            public virtual View View
            {
                get
                {
                    return _view;
                }
                private set
                {
                    _view = value;
                }
            }

            private IList<String> _viewItemStates;
            public virtual IList<String> ViewItemStates
            {
                get { return _viewItemStates; }
            }

            private View _oldView;
            public View OldView
            {
                get { return _oldView; }
                private set { _oldView = value; }
            }
        }
        #endregion SelectedViewChanged
        #region SelectedGroupChanged

        public delegate void SelectedGroupChangedEventHandler(object sender, SelectedGroupChangedEventArgs e);


        public class SelectedGroupChangedEventArgs : EventArgs
        {
            protected Group _group;

            public SelectedGroupChangedEventArgs(Group group)
            {
                _group = group;
            }

            public virtual Group Group
            {
                get
                {
                    return _group;
                }
                set
                {
                    _group = value;
                }
            }
        }
        #endregion SelectedGroupChanged
        #region ViewItem

        internal delegate void SelectedViewItemChangeRequestEventHandler(object sender, ViewItemEventArgs e);

        public delegate void SelectedViewItemChangedEventHandler(object sender, SelectedViewItemChangedEventArgs e);


        /// <summary>
        /// Both the item and the global-selection flag can be changed by handlers after
        /// construction.
        /// </summary>
        public class ViewItemEventArgs : EventArgs
        {
            protected ViewItemBase _viewItem;
            private bool _forceGlobalSelected;
            [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Using default parameter to avoid breaking change.")]
            public ViewItemEventArgs(ViewItemBase viewItem, bool forceGlobalSelected = false)
            {
                _viewItem = viewItem;
                _forceGlobalSelected = forceGlobalSelected;
            }

            public virtual ViewItemBase ViewItem
            {
                get
                {
                    return _viewItem;
                }
                set
                {
                    _viewItem = value;
                }
            }

            public bool ForceGlobalSelected
            {
                get { return _forceGlobalSelected; }
                set { _forceGlobalSelected = value; }
            }
        }

        internal delegate void SelectedCameraChangeRequestEventHandler(object sender, CameraEventArgs e);

        public class CameraEventArgs : EventArgs
        {
            protected VideoOS.Shared.ServerAPI.Camera _camera;

            public CameraEventArgs(VideoOS.Shared.ServerAPI.Camera camera)
            {
                _camera = camera;
            }
            public virtual VideoOS.Shared.ServerAPI.Camera Camera
            {
                get
                {
                    return _camera;
                }
                set
                {
                    _camera = value;
                }
            }
        }

        /// <summary>
        /// CameraViewItem is the same item cast to ICameraViewItem. It is null for non-camera items
        /// and for an empty selection.
        /// </summary>
        public class SelectedViewItemChangedEventArgs : ViewItemEventArgs
        {
            public SelectedViewItemChangedEventArgs()
                : this(null)
            { }

            public SelectedViewItemChangedEventArgs(ViewItemBase viewItem)
                : base(viewItem)
            { }

            public virtual ICameraViewItem CameraViewItem
            {
                get
                {
                    return _viewItem as ICameraViewItem;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The same approach is used for SelectedViewItemChangedEventArgs.")]
        public class GlobalSelectedViewItemChangedEventArgs : ViewItemEventArgs
        {
            /// <summary>
            /// Adds the controller that made the selection. It is null when the selection was
            /// cleared without a controller manager.
            /// </summary>
            public GlobalSelectedViewItemChangedEventArgs(ViewItemBase viewItem, IApplicationController applicationController)
                : base(viewItem)
            {
                ApplicationController = applicationController;
            }

            public IApplicationController ApplicationController { get; set; }
        }

        #endregion ViewItem

        #region ChangeSelectedEvent
        public delegate void ChangeSelectedEventEventHandler(object sender, ChangeSelectedEventEventArgs e);


        public class ChangeSelectedEventEventArgs : EventArgs
        {
            protected Guid _eventId;


            /// <summary>
            /// The Selected Event has changed to eventId.
            /// </summary>
            /// <param name="eventId">Event id</param>
            public ChangeSelectedEventEventArgs(Guid eventId)
            {
                _eventId = eventId;
            }

            /// <summary>
            /// Returns the event id.
            /// </summary>
            /// <value>Event id</value>
            public virtual Guid EventId
            {
                get
                {
                    return _eventId;
                }
                set
                {
                    _eventId = value;
                }
            }
        }
        #endregion ChangeSelectedEvent
        #region ChangeSelectedOutput
        public delegate void ChangeSelectedOutputEventHandler(object sender, ChangeSelectedOutputEventArgs e);


        public class ChangeSelectedOutputEventArgs : EventArgs
        {
            protected Guid _outputId;


            /// <summary>
            /// The Selected Output has changed to outputId.
            /// </summary>
            /// <param name="outputId">Output id</param>
            public ChangeSelectedOutputEventArgs(Guid outputId)
            {
                _outputId = outputId;
            }

            /// <summary>
            /// Returns the output id.
            /// </summary>
            /// <value>Output id</value>
            public virtual Guid OutputId
            {
                get
                {
                    return _outputId;
                }
                set
                {
                    _outputId = value;
                }
            }
        }
        #endregion ChangeSelectedOutput


        #region TimelineSelectionMode

        /// <summary>
        /// TimelineSelectionModeEnabled is the first member, so an unset value reads as enabled.
        /// That is why the field holding the mode is initialised to disabled.
        /// </summary>
        public enum TimelineSelectionModeType
        {
            TimelineSelectionModeEnabled,
            TimelineSelectionModeDisabled
        }

        public class TimelineSelectionModeChangeEventArgs : EventArgs
        {
            public TimelineSelectionModeType TimelineSelectionMode { get; private set; }

            public TimelineSelectionModeChangeEventArgs(TimelineSelectionModeType newMode)
            {
                TimelineSelectionMode = newMode;
            }
        }

        #endregion TimelineSelectionMode

        #region SystemInformationChanged

        public class ExportPanelVisibilityChangedEventArgs : EventArgs
        {
            public ExportPanelVisibilityChangedEventArgs(bool isVisible)
            {
                IsVisible = isVisible;
            }

            public bool IsVisible { get; private set; }
        }
        #endregion SystemInformationChanged
        #endregion EventArgs

        #region PlayerMode
        /// <summary>
        /// The numeric values are exactly what is stored in and read from the registry, so changing
        /// them would misread saved settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Keep current coding style")]
        public enum PlayerModeType
        {
            AdvancedMode = 0,
            BasicMode = 1
        }
        /// <summary>
        /// A key under the current user's hive, so each user keeps their own player mode.
        /// </summary>
        private const string PLAYER_MODE_REGISTRY_KEY_NAME = "HKEY_CURRENT_USER\\Software\\ExampleVendor\\Surveillance\\SmartClient";
        private const string PLAYER_MODE_REGISTRY_VALUE_NAME = "PlayerMode";
        #endregion PlayerMode
    }
}
