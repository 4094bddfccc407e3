using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.WorkSpace
{
    /// <summary>
    /// One working area of the client. Bindable state raises PropertyChanged, a mode switch raises
    /// a changing and a changed event, and attaching or releasing a view raises
    /// AttachedViewChangedEvent. Most setters notify only when the value actually differs.
    /// </summary>
    [DebuggerDisplay(
        "WorkSpaceItem: Title={Title}, AttachedView={AttachedView?.DisplayName}, Mode={WorkSpaceMode}")]
    public class WorkSpaceItem : IWorkSpaceItem, INotifyPropertyChanged
    {
        public event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChangingEvent;
        public event EventHandler<WorkSpaceModeChangeEventArgs> WorkSpaceModeChangedEvent;
        public event EventHandler<AttachedViewChangedEventArgs> AttachedViewChangedEvent;

        /// <summary>
        /// Null means the item has no view of its own and uses the shared one; see UseSharedView.
        /// </summary>
        private View _attachedView;
        private bool _keepInMemory;
        private bool _enabled;
        private bool _visible;
        private int _notificationCount;
        private int _notificationSeverity;
        private string _notificationText = string.Empty;
        private string _title;

        private SidePaneVisibilityState _sidePaneState;

        /// <summary>
        /// Holds the side pane flag and raises its event only on a real change, so the owning item
        /// can forward it as PropertyChanged.
        /// </summary>
        private class SidePaneVisibilityState
        {
            public event EventHandler SidePaneVisibilityChanged;

            public bool IsSidePaneVisible
            {
                get
                {
                    return _isSidePaneVisible;
                }
                set
                {
                    if (_isSidePaneVisible != value)
                    {
                        _isSidePaneVisible = value;
                        OnSidePaneVisibilityChanged();
                    }
                }
            }
            /// <summary>
            /// The side pane starts visible for every new item.
            /// </summary>
            bool _isSidePaneVisible = true;

            protected virtual void OnSidePaneVisibilityChanged()
            {
                var handler = SidePaneVisibilityChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        private bool _closable;

        public WorkSpaceItem(WorkSpaceMode workSpaceMode, 
                             System.Collections.Generic.IList<IPanelDescriptor> panelsInLive, 
                             System.Collections.Generic.IList<IPanelDescriptor> panelsInPlayback, 
                             System.Collections.Generic.IList<IPanelDescriptor> panelsInSetup)
        {
            this.WorkSpaceMode = workSpaceMode;

            // ReadOnlyCollection wraps the caller's list rather than copying it, so later changes
            // to that list show through. A null list throws ArgumentNullException.
            this.PanelsSupportedInLive = new ReadOnlyCollection<IPanelDescriptor>(panelsInLive);
            this.PanelsSupportedInPlayback = new ReadOnlyCollection<IPanelDescriptor>(panelsInPlayback);
            this.PanelsSupportedInSetup = new ReadOnlyCollection<IPanelDescriptor>(panelsInSetup);

            // Goes through the private setter, so the side pane event is subscribed from the
            // start.
            this.SidePaneState = new SidePaneVisibilityState();
            this.IsDrarivelWorkspace = false;
        }

        /// <summary>
        /// Gets or sets the title of this <see cref="IWorkSpaceItem" />.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Raises PropertyChanged on every set, even when the title is unchanged.
                _title = value;
                FirePropertyChanged(nameof(Title));
            }
        }


        /// <summary>
        /// Gets or sets the Id of this <see cref="IWorkSpaceItem" />.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the attached <see cref="View"/>.
        /// </summary>
        /// <value>
        /// The attached <see cref="View"/>.
        /// </value>
        [CanBeNull]
        public View AttachedView 
        { 
            get
            {
                return _attachedView;
            }
            set
            {
                // The old view is kept for the event. The new view takes this item's KeepInMemory
                // flag, so the flag ends the same whichever of the two is set first.
                var oldView = _attachedView;
                _attachedView = value;

                if (_attachedView != null)
                {
                    _attachedView.KeepViewInMemory = KeepInMemory;
                }

                // Raised on every set, including null to null or setting the same view again.
                FireAttachedViewChangedEvent(oldView, _attachedView);
            }
        }

        /// <summary>
        /// Gets whether this is the Live mode "Working Area".
        /// </summary>
        public bool IsLiveWorkspace
        {
            get
            {
                // Both the shared working area Id and the mode must match. The same item in Setup
                // mode is neither Live nor Playback.
                return Id == WorkSpaceController.WsViewId && WorkSpaceMode == WorkSpaceMode.Live;
            }
        }

        /// <summary>
        /// Gets whether this is the Playback mode "Working Area".
        /// </summary>
        public bool IsPlaybackWorkspace
        {
            get
            {
                return Id == WorkSpaceController.WsViewId && WorkSpaceMode == WorkSpaceMode.Playback;
            }
        }

        /// <summary>
        /// Gets or sets whether this is the DRARIVEL workspace
        /// </summary>
        public bool IsDrarivelWorkspace { get; set; }

        /// <summary>
        /// Gets whether Setup should be enabled in this working area
        /// </summary>
        public bool IsSetupSupported { get; set; }

        /// <summary>
        /// Gets whether View Selector should be enabled in this working area
        /// </summary>
        public bool IsViewSelectorSupported { get; set; }

        /// <summary>
        /// Gets were Drag Out should be supported in this working area
        /// </summary>
        public bool IsDragOutSupported { get; set; }

        /// <summary>
        /// Gets were Drag To SmartWall should be supported in this working area
        /// </summary>
        public bool IsDragToSmartWallSupported { get; set; }

        /// <summary>
        /// Gets were Open In Floating Window should be supported in this working area
        /// </summary>
        public bool IsOpenInFloatingWindowSupported { get; set; }

        /// <summary>
        /// Gets were Timeline should be supported in this working area
        /// </summary>
        public bool IsTimelineSupported { get; set; }

        /// <summary>
        /// Gets were LivePlaybackSelector should be supported in this working area
        /// </summary>
        public bool IsLivePlaybackSelectorSupported { get; set; }

        public ICommand OpenInFloatingWindow { get; set; }

        /// <summary>
        /// Gets the mode used that supports this working area.
        /// </summary>
        public ReadOnlyCollection<IPanelDescriptor> PanelsSupportedInLive { get; private set; }
        public ReadOnlyCollection<IPanelDescriptor> PanelsSupportedInPlayback { get; private set; }
        public ReadOnlyCollection<IPanelDescriptor> PanelsSupportedInSetup { get; private set; }

        /// <summary>
        /// Gets the current mode of the multiple panels attached to the container.
        /// </summary>
        public WorkSpaceMode WorkSpaceMode { get; private set; }

        /// <summary>
        /// Pushed down to any attached view. Raises no PropertyChanged.
        /// </summary>
        public bool KeepInMemory
        {
            get { return _keepInMemory; }
            set
            {
                _keepInMemory = value;
                if (AttachedView != null)
                {
                    AttachedView.KeepViewInMemory = _keepInMemory;
                }
            }
        }

        public object Tag { get; set; }

        /// <summary>
        /// Gets or sets counter of notifications shown to the user
        /// </summary>
        public int NotificationCount
        {
            get { return _notificationCount; }
            set
            {
                if (_notificationCount != value)
                {
                    _notificationCount = value;
                    FirePropertyChanged(nameof(NotificationCount));
                }
            }
        }

        /// <summary>
        /// Gets or sets severity of notifications shown to the user
        /// </summary>
        public int NotificationSeverity
        {
            get { return _notificationSeverity; }
            set
            {
                if (_notificationSeverity != value)
                {
                    _notificationSeverity = value;
                    FirePropertyChanged(nameof(NotificationSeverity));
                }
            }
        }

        /// <summary>
        /// Gets or sets severity of notifications text shown to the user
        /// </summary>
        public string NotificationText
        {
            get { return _notificationText; }
            set
            {
                if (_notificationText != value)
                {
                    _notificationText = value;
                    FirePropertyChanged(nameof(NotificationText));
                }
            }
        }

        public bool UseSharedView
        {
            // Has no notification of its own; listen to AttachedViewChangedEvent to learn when it
            // changes.
            get { return AttachedView == null; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    FirePropertyChanged(nameof(Enabled));
                }
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    FirePropertyChanged(nameof(Visible));
                }
            }
        }

        public bool IsSidePaneVisible
        {
            get
            {
                return _sidePaneState.IsSidePaneVisible;
            }
            set
            {
                // The change notification comes from the state object and is forwarded by
                // _sidePaneState_SidePaneVisibilityChanged.
                if (_sidePaneState.IsSidePaneVisible != value)
                {
                    _sidePaneState.IsSidePaneVisible = value;
                }
            }
        }

        /// <summary>
        /// Typed as object so the private state type stays hidden. The setter ignores null and any
        /// other type. It unsubscribes the old state before subscribing the new one, so one item
        /// never listens to two states.
        /// </summary>
        public object SidePaneState
        {
            get
            {
                return _sidePaneState;
            }
            private set
            {
                if (_sidePaneState != value)
                {
                    SidePaneVisibilityState state = value as SidePaneVisibilityState;
                    if (state != null)
                    {
                        if (_sidePaneState != null)
                        {
                            _sidePaneState.SidePaneVisibilityChanged -= _sidePaneState_SidePaneVisibilityChanged;
                        }
                        _sidePaneState = state;
                        _sidePaneState.SidePaneVisibilityChanged += _sidePaneState_SidePaneVisibilityChanged;
                    }
                }
            }
        }

        public bool Closable
        {
            get { return _closable; }
            set
            {
                if (_closable != value)
                {
                    _closable = value;
                    FirePropertyChanged(nameof(Closable));
                }
            }
        }

        /// <summary>
        /// Changes the working area to show the specified content.
        /// </summary>
        /// <param name="workSpaceMode">New content to show, see <see cref="WorkSpaceMode"/>.</param>
        /// <param name="isFromLocalSource">If the mode switch comes from local source, or it is initiated by other component.</param>
        /// <returns>True if switch was actually performed.</returns>
        public bool SwitchMode(WorkSpaceMode workSpaceMode, bool isFromLocalSource = true)
        {
            // Same mode: returns false and raises no event.
            if (this.WorkSpaceMode != workSpaceMode)
            {
                var oldMode = this.WorkSpaceMode;
                var newMode = workSpaceMode;

                // Raised while WorkSpaceMode still holds the old mode. If a handler throws, the
                // mode stays unchanged and no changed event follows.
                FireWorkSpaceModeChanging(this, oldMode, newMode, isFromLocalSource);

                this.WorkSpaceMode = workSpaceMode;

                // Raised after the new mode is stored, so handlers reading WorkSpaceMode see the
                // new value.
                FireWorkSpaceModeChanged(this, oldMode, newMode, isFromLocalSource);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a value indicating whether Live mode is enabled in this specific workarea.
        /// </summary>
        public static bool IsLiveModeAvailable()
        {
            // Static, so it depends on SystemInformation having its server configuration loaded.
            // Live needs both the client option and the server security setting to allow it.
            ISystemInformation systemInformation = Application.ControllerManager.ApplicationController.SystemInformation;

            var securitySettings = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            return IsAllowedByOption(OptionId.AllowLive) && securitySettings.SmartClientLive;
        }

        /// <summary>
        /// Gets a value indicating whether Playback mode is enabled in this specific workarea.
        /// </summary>
        public static bool IsPlaybackModeAvailable()
        {
            ISystemInformation systemInformation = Application.ControllerManager.ApplicationController.SystemInformation;

            var securitySettings = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            return IsAllowedByOption(OptionId.AllowPlayback) && securitySettings.SmartClientBrowse;
        }

        private static bool IsAllowedByOption(OptionId optionId)
        {
            // A missing option, a non-EnumOption, or a value that is not OptionAvailable counts as
            // allowed. Only an OptionAvailable value other than Yes denies.
            var enumOption = Application.ControllerManager.ApplicationController.OptionManager.GetOption(optionId) as EnumOption;

            if (enumOption?.Value is OptionAvailable optionAvailable)
            {
                return optionAvailable == OptionAvailable.Available;
            }

            return true;
        }

        private void _sidePaneState_SidePaneVisibilityChanged(object sender, EventArgs e)
        {
            FirePropertyChanged("IsSidePaneVisible");
        }

        internal void FirePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FireWorkSpaceModeChanging(WorkSpaceItem workSpaceItem, WorkSpaceMode oldWorkSpaceMode, 
            WorkSpaceMode newWorkSpaceMode, bool isFromLocalSource)
        {
            var handler = WorkSpaceModeChangingEvent;
            handler?.Invoke(this, new WorkSpaceModeChangeEventArgs(workSpaceItem, oldWorkSpaceMode, newWorkSpaceMode, isFromLocalSource));
        }

        private void FireWorkSpaceModeChanged(WorkSpaceItem workSpaceItem, WorkSpaceMode oldWorkSpaceMode, 
            WorkSpaceMode newWorkSpaceMode, bool isFromLocalSource)
        {
            var handler = WorkSpaceModeChangedEvent;
            handler?.Invoke(this, new WorkSpaceModeChangeEventArgs(workSpaceItem, oldWorkSpaceMode, newWorkSpaceMode, isFromLocalSource));
        }

        private void FireAttachedViewChangedEvent(View oldAttachedView, View newAttachedView)
        {
            AttachedViewChangedEvent?.Invoke(this, new AttachedViewChangedEventArgs(this, oldAttachedView, newAttachedView));
        }

        /// <summary>
        /// Requests the closure of the working area. Memory resources will be released when calling this method.
        /// </summary>
        public void Close()
        {
            // Runs once, because _sidePaneState is null afterwards and a second call does nothing.
            // After Close, the panel collections are null and IsSidePaneVisible must not be read.
            if (_sidePaneState is SidePaneVisibilityState state)
            {
                state.SidePaneVisibilityChanged -= _sidePaneState_SidePaneVisibilityChanged;
                _sidePaneState = null;
                PanelsSupportedInLive = null;
                PanelsSupportedInPlayback = null;
                PanelsSupportedInSetup = null;
                // Goes through the setter, so AttachedViewChangedEvent reports the released view
                // as old and null as new.
                AttachedView = null;
            }
        }
    }
}
