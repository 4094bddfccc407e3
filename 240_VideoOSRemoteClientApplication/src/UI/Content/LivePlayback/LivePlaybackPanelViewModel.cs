/*
 * Keeps the toggle state for whether the workroom's workspace is live or playback, and gives the
 * view commands, label text and tab-availability flags. Setting IsLiveMode to a new value switches
 * the workspace item's mode. Mode-change events and the workroom becoming selected write back into
 * IsLiveMode. Tab availability combines an option setting with the server's smart-client security
 * flags. The two event subscriptions made in the constructor are removed only when Dispose
 * succeeds in moving to Disposed.
 */
using System;
using System.Globalization;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.SharedComponent.Utilities;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Content.LivePlayback.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Content.LivePlayback
{
    public class LivePlaybackPanelViewModel: ViewModelBase, ILifetimeControl
    {
        private bool _isLiveMode;
        private LifetimeStateHelper _lifetimeStateHelper;

        [NotNull] public ITabWorkroom Workroom { get; }
        public bool IsLiveMode
        {
            get => _isLiveMode;
            set
            {
                // The mode switch runs only when SetProperty reports a change, so an event that
                // repeats the current mode does not issue a second SwitchMode.
                if (SetProperty(ref _isLiveMode, value))
                {
                    if (_isLiveMode)
                    {
                        GoLive();
                    }
                    else
                    {
                        GoPlayback();
                    }
                }
            }
        }

        /// <summary>
        /// These three flags are mutually exclusive, and when neither tab is available all three
        /// are false.
        /// </summary>
        public bool IsOnlyLiveTabAvailable => IsLiveTabAvailable() && !IsPlaybackTabAvailable();

        public bool IsOnlyPlaybackTabAvailable =>  !IsLiveTabAvailable() && IsPlaybackTabAvailable();

        public bool IsLiveAndPlaybackTabAvailable => IsLiveTabAvailable() && IsPlaybackTabAvailable();
        /// <summary>
        /// Labels are upper-cased with the current UI culture, so casing follows the user's
        /// language.
        /// </summary>
        public string LiveText => Strings.LivePlaybackToggleButtonLive.ToUpper(CultureInfo.CurrentUICulture);
        public string PlaybackText => Strings.LivePlaybackToggleButtonPlayback.ToUpper(CultureInfo.CurrentUICulture);

        public DelegateCommand GoPlaybackCommand { get; }
        public DelegateCommand GoLiveCommand { get; }

        public LivePlaybackPanelViewModel([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));

            Workroom = workroom;

            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            Workroom.SelectionChanged += Workroom_SelectionChanged;

            _lifetimeStateHelper = new LifetimeStateHelper(this);

            // The commands switch the mode directly without touching IsLiveMode. The toggle state
            // catches up only when a WorkSpaceModeChanged event carrying a workspace item arrives.
            GoLiveCommand = new DelegateCommand(_ => GoLive());
            GoPlaybackCommand = new DelegateCommand(_ => GoPlayback());

            // _isLiveMode starts false, so when the controller is already live this assignment
            // counts as a change and calls GoLive during construction.
            IsLiveMode = Workroom.WorkSpaceController.IsLive ? true : false;
        }


        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Mode changes reported without a workspace item leave the toggle unchanged.
            if (e.WorkSpaceItem != null)
            {
                IsLiveMode = e.NewWorkSpaceMode == WorkSpaceMode.Live;
            }
        }

        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            // Only selection resyncs the toggle with the controller, and deselection is ignored.
            if (e.IsSelected)
            {
                IsLiveMode = Workroom.WorkSpaceController.IsLive ? true : false;
            }
        }

        private void GoPlayback()
        {
            Workroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
        }

        private void GoLive()
        {
            Workroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Live, true);
        }

        private bool IsLiveTabAvailable()
        {
            ISystemInformation systemInformation = Workroom.WindowManager.ControllerManager.ApplicationController.SystemInformation;

            VideoOS.Shared.ServerAPI.SmartClientSecurity smartClientSecurity = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            // Both the option and the server's live permission must allow the tab.
            return TabIsAllowedByOption(OptionId.ShowLiveTab) && smartClientSecurity.SmartClientLive;
        }

        private bool IsPlaybackTabAvailable()
        {
            ISystemInformation systemInformation = Workroom.WindowManager.ControllerManager.ApplicationController.SystemInformation;

            VideoOS.Shared.ServerAPI.SmartClientSecurity smartClientSecurity = systemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity;

            return TabIsAllowedByOption(OptionId.ShowPlaybackTab) && smartClientSecurity.SmartClientBrowse;
        }

        /// <summary>
        /// A missing option, a non-EnumOption or a value that is not OptionAvailable all count as
        /// allowed, so only an OptionAvailable value other than Available hides the tab.
        /// </summary>
        private bool TabIsAllowedByOption(OptionId optionId)
        {
            EnumOption showLiveTabs = Workroom.WindowManager.ControllerManager.ApplicationController.OptionManager.GetOption(optionId) as EnumOption;
            if (showLiveTabs?.Value is OptionAvailable b)
            {
                return b == OptionAvailable.Available;
            }
            return true;
        }

        public LifetimeState LifetimeState => _lifetimeStateHelper.LifetimeState;

        public bool IsDisposed => _lifetimeStateHelper.LifetimeState == LifetimeState.Disposed;

        /// <summary>
        /// Initialize and Close only record the state and do no other work.
        /// </summary>
        public bool Initialize()
        {
            return _lifetimeStateHelper.Goto(LifetimeState.Initialized);
        }

        public void Close()
        {
            _lifetimeStateHelper.Goto(LifetimeState.Closed);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A rejected transition skips unsubscribing, which keeps the two handlers from
                // being removed twice.
                if (!_lifetimeStateHelper.Goto(LifetimeState.Disposed))
                {
                    return;
                }
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                Workroom.SelectionChanged -= Workroom_SelectionChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
