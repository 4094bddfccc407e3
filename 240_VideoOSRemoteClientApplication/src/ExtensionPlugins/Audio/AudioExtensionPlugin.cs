using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Common.CommandApi;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    /// <summary>
    /// A plugin that the audio controller registers through SetAudioExtensionPlugin. It reacts to
    /// events from the window, workroom, browse and audio controllers and drives the pooled audio
    /// players.
    /// </summary>
    public class AudioExtensionPlugin : ExtensionPluginBase, IPluginExporter
    {
        /// <summary>
        /// Assigned in DoInit. Almost every handler uses it without a null check, so they depend on
        /// DoInit having run before any subscribed event fires.
        /// </summary>
        [NotNull]
        private AudioController _audioController;
        /// <summary>
        /// Written only by SetNewViewItem. It keeps the item when its content holder relates to
        /// audio devices or when it is an embedded camera view item, and is null otherwise. While
        /// it holds a CameraViewItem, this plugin is subscribed to that item's
        /// CameraIdChangedEvent.
        /// </summary>
        [CanBeNull]
        private ViewItemBase _selectedViewItem;
        /// <summary>
        /// The workroom the selected item was chosen in. TryGetContentHolder uses it to find the
        /// item's content holder, and UpdatePlaybackState only acts when its root window manager is
        /// the main one.
        /// </summary>
        [CanBeNull]
        private IWorkroom _selectedViewItemWorkroom;
        /// <summary>
        /// A fixed pool filled in DoInit. Connect looks for a player whose Id is Guid.Empty, and
        /// ReConnect, resync and mute look up a player by device Id.
        /// </summary>
        [NotNull]
        private readonly List<IAudioPlayer> _audioPlayers = new List<IAudioPlayer>();
        /// <summary>
        /// The browse controller of the selected tab workroom, or null between workrooms. Access
        /// filtering and StartAudio, StopAudio and UpdatePlaybackState all read its live or
        /// playback state.
        /// </summary>
        [CanBeNull]
        private IBrowseController _browseController;

        public override Guid Id
        {
            get
            {
                return new Guid(@"88800E1E-A2AB-4243-A2D6-F8CE24FEF6AC");
            }
        }

        /// <summary>
        /// Always true, so the license checks in ConnectMicrophones and ConnectSpeakers never block
        /// a connection.
        /// </summary>
        public override bool PluginLicenseOk => true;

        [CanBeNull]
        internal IBrowseController BrowseController
        {
            get
            {
                return _browseController;
            }
            set
            {
                // Only null, or a controller whose workroom sits under the main window manager, is
                // accepted. Any other value is ignored and the current controller keeps its
                // subscriptions.
                if (value == null || value.Workroom.WindowManager.GetRootWindowManager is IMainWindowManager)
                {
                    // The old controller is unsubscribed before it is replaced, so its handlers
                    // don't stay attached. The new one is subscribed, and the related devices are
                    // then evaluated again against its mode.
                    CloseBrowseControllerEvents(_browseController);
                    _browseController = value;
                    SetupBrowseControllerEvents(_browseController);
                    TryToActivateRelatedAudioDevices();
                }
            }
        }

        protected override void DoInit()
        {
            // The interface value is cast to the concrete AudioController because this class uses
            // members such as SetAudioExtensionPlugin and ResetState on it.
            _audioController = ControllerManager.AudioController as AudioController;

            var audioPlayerController = NotRecommendedIoCUtils.ResolveDependency<AudioPlayerController>(readOnly: true);

            // Two players at normal priority make up the whole pool. Connect only takes a player
            // whose Id is Guid.Empty, so when every player already holds a device, a further
            // active device is not connected.
            _audioPlayers.Add(audioPlayerController.Create(AudioPlayerPriority.Normal));
            _audioPlayers.Add(audioPlayerController.Create(AudioPlayerPriority.Normal));
            
            // Handles a main window manager that already exists at init time. Later ones arrive
            // through MainUIWindowManagerCreatedEvent.
            SetupMainWindowManager(ControllerManager.MultiWindowController.MainUIWindowManager);
            ControllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
            ControllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            ControllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
            ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedEvent;
            _audioController.ActiveIncomingMicrophonesChangedEvent += AudioController_ActiveIncomingMicrophonesChangedEvent;
            _audioController.IncomingMicrophonesMuteStatusChangedEvent += AudioController_IncomingMicrophonesMuteStatusChangedEvent;
            _audioController.ActiveIncomingSpeakersChangedEvent += AudioController_ActiveIncomingSpeakersChangedEvent;
            _audioController.IncomingSpeakersMuteStatusChangedEvent += AudioController_IncomingSpeakersMuteStatusChangedEvent;
            _audioController.DevicesLockEvent += AudioController_DevicesLockEvent;
            _audioController.CurrentViewDeviceFilterEvent += AudioController_CurrentViewDeviceFilterEvent;
            _audioController.UIAvailableDevicesUpdatedEvent += AudioController_UIAvailableDevicesUpdatedEvent;

            // The foreach casts each IAudioPlayer to AudioPlayer, which throws
            // InvalidCastException if an entry is some other implementation. The same holds for
            // every AudioPlayer loop in this class.
            foreach (AudioPlayer audioPlayerControl in _audioPlayers)
            {
                audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent += audioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent;
                audioPlayerControl.AudioPlayerComponentOnConnectionLost += AudioPlayerComponentOnConnectionLost;
            }

            // The plugin registers with the controller only after all subscriptions are in place.
            _audioController.SetAudioExtensionPlugin(this);
        }

        /// <summary>
        /// Passes a player's lost connection on to the audio controller and keeps the original
        /// sender.
        /// </summary>
        private void AudioPlayerComponentOnConnectionLost(object sender, OnDeviceConnectionLostEventArgs e)
        {
            _audioController.FireAudioPlayerComponentOnConnectionLost(sender,e);
        }

        /// <summary>
        /// Only a logout resets the controller's audio state. A login is handled through the token
        /// and system-information events instead.
        /// </summary>
        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            if (!e.LoggedIn)
            {
                _audioController.ResetState();
            }
        }

        private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            SetupMainWindowManager(e.MainWindowManager);
        }

        private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            ReleaseMainWindowManager(e.MainWindowManager);
        }

        /// <summary>
        /// The old tab is released first. That removes its browse, workspace and selection handlers
        /// and asks SetNewViewItem to clear the selection before the new tab is adopted.
        /// </summary>
        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            if (e.OldWorkroom != null)
            {
                CloseBrowseControllerEvents(e.OldWorkroom.BrowseController);
                ReleaseWorkroom(e.OldWorkroom);
                _browseController = null; // Changes made to _browseController will only be reflected here, when the browseController is from a tab-based workroom 
            }
            if (e.NewWorkroom != null)
            {
                // _browseController is set before SetupWorkroom because SetupWorkroom calls
                // SetNewViewItem, and its access filtering reads the new controller's live or
                // playback state. The cast throws if the new workroom is not an ITabWorkroom.
                _browseController = e.NewWorkroom.BrowseController;
                SetupWorkroom((ITabWorkroom)e.NewWorkroom);
                SetupBrowseControllerEvents(e.NewWorkroom.BrowseController);
                // Stops every player's live and playback streams and then activates the new tab's
                // devices again.
                BrowseControllerModeChanged();
            }
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            BrowseControllerModeChanged();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            BrowseControllerModeChanged();
        }

        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            // It is the only happening case, when the selected view item in the current workroom is null but the workroom is not tab workroom.
            var workroom = ((WorkroomViewSelector)sender).Host;
            // A null selection from a linked workroom other than the selected tab is ignored while
            // any other workroom in the tab's linked tree still has a selection. Example: tab A
            // has linked children B (camera selected) and C; C clears its selection, so C differs
            // from A, the search reaches B and returns true, and the audio for B's camera keeps
            // playing.
            var selectedTabWorkroom = ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom;
            if (e.ViewItem == null && workroom != ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom && LinkedWorkroomHasViewItemSelection(selectedTabWorkroom, workroom))
            {
                return;
            }

            // Any other change, including a null selection in the tab itself, replaces the tracked
            // item. The sender cast above assumes every subscribed selector is a
            // WorkroomViewSelector.
            SetNewViewItem(e.ViewItem, workroom);
        }

        /// <summary>
        /// Keeps selection subscriptions in step as linked children come and go. Only children
        /// under the main window manager are tracked, and only the child itself is subscribed here;
        /// its own linked children are not walked.
        /// </summary>
        private void Workroom_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
        {
            // add/remove view item changed event for the linked workrooms on tabs
            if (e.ChildWorkroom.WindowManager.GetRootWindowManager is IMainWindowManager)
            {
                if (e.IsAdded)
                {
                    e.ChildWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
                }
                else
                {
                    e.ChildWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
                }
            }
        }

        private void BrowseControllerForAsyncPlayback_BrowseControllerModeChanged(object sender, EventArgs e)
        {
            BrowseControllerModeChanged();
        }

        /// <summary>
        /// SelectedWorkroom is only read when at least one workroom exists. Otherwise only the
        /// SelectedWorkroomChanged subscription is made, and the first selection arrives through
        /// that event.
        /// </summary>
        private void SetupMainWindowManager([NotNull] IMainWindowManager mainWindowManager)
        {
            mainWindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
            if (mainWindowManager.WorkroomController.Workrooms.Any())
            {
                var workroom = mainWindowManager.WorkroomController.SelectedWorkroom;
                _browseController = workroom.BrowseController;
                SetupWorkroom(workroom);
                SetupBrowseControllerEvents(_browseController);
                BrowseControllerModeChanged();
            }
        }

        /// <summary>
        /// The selected workroom's controller is unsubscribed, and so is _browseController if it is
        /// a different object, for example one set through the BrowseController property. This
        /// ensures neither keeps calling into this plugin.
        /// </summary>
        private void ReleaseMainWindowManager([NotNull] IMainWindowManager mainWindowManager)
        {
            mainWindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
            if (mainWindowManager.WorkroomController.Workrooms.Any())
            {
                var workroom = mainWindowManager.WorkroomController.SelectedWorkroom;
                CloseBrowseControllerEvents(workroom.BrowseController);
                if (_browseController != workroom.BrowseController)
                {
                    CloseBrowseControllerEvents(_browseController);
                }
                ReleaseWorkroom(workroom);
                _browseController = null; // Changes made to _browseController will only be reflected here, when the browseController is from a tab-based workroom 
                // With _browseController now null, this stops every player directly. It then
                // re-evaluates the selection, which ReleaseWorkroom has asked SetNewViewItem to
                // clear.
                BrowseControllerModeChanged();
            }
        }

        /// <summary>
        /// Subscribes to the tab's workspace, selection and linked-children events and to every
        /// linked descendant in the main window. It then adopts the tab's current selection at
        /// once, because no change event fires for an item that is already selected.
        /// </summary>
        private void SetupWorkroom([NotNull] ITabWorkroom workroom)
        {
            workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
            workroom.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;
            SetupLinkedWorkroom(workroom);
            SetNewViewItem(workroom.ViewSelector.SelectedViewItem, workroom);
        }

        /// <summary>
        /// Mirrors SetupWorkroom handler for handler. If the two drift apart, handlers fire twice
        /// or keep firing for a workroom that is no longer selected.
        /// </summary>
        private void ReleaseWorkroom([NotNull] IWorkroom workroom)
        {
            workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            workroom.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
            ReleaseLinkedWorkroom(workroom);
            SetNewViewItem(null, null);
        }

        /// <summary>
        /// Recurses depth first over linked children whose root is the main window manager. A child
        /// that fails the filter is skipped together with all of its descendants.
        /// </summary>
        private void SetupLinkedWorkroom([NotNull] IWorkroom workroom)
        {
            foreach (var childWorkroom in workroom.LinkedWorkroomChildren.Where(x=>x.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                childWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
                SetupLinkedWorkroom(childWorkroom);
            }
        }

        /// <summary>
        /// Walks the same filtered tree as SetupLinkedWorkroom so each subscription it made is
        /// removed.
        /// </summary>
        private void ReleaseLinkedWorkroom([NotNull] IWorkroom workroom)
        {
            foreach (var childWorkroom in workroom.LinkedWorkroomChildren.Where(x => x.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                childWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
                ReleaseLinkedWorkroom(childWorkroom);
            }
        }

        /// <summary>
        /// Accepts null. Only the BrowseControllerForAsyncPlayback subtype also raises a
        /// mode-change event, so only it gets that extra handler.
        /// </summary>
        private void SetupBrowseControllerEvents(IBrowseController browseController)
        {
            if (browseController != null)
            {
                browseController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
                browseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
                browseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;

                var browseControllerForAsyncPlayback = browseController as BrowseControllerForAsyncPlayback;
                if (browseControllerForAsyncPlayback != null)
                {
                    browseControllerForAsyncPlayback.BrowseControllerModeChanged += BrowseControllerForAsyncPlayback_BrowseControllerModeChanged;
                }
            }
        }

        /// <summary>
        /// Removing a handler that was never attached has no effect on a C# event, so calling this
        /// for a controller that was never subscribed is harmless.
        /// </summary>
        private void CloseBrowseControllerEvents(IBrowseController browseController)
        {
            if (browseController != null)
            {
                browseController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
                browseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
                browseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;

                var browseControllerForAsyncPlayback = browseController as BrowseControllerForAsyncPlayback;
                if (browseControllerForAsyncPlayback != null)
                {
                    browseControllerForAsyncPlayback.BrowseControllerModeChanged -= BrowseControllerForAsyncPlayback_BrowseControllerModeChanged;
                }
            }
        }

        /// <summary>
        /// Depth-first search over the linked tree. A workroom counts when it is not the excluded
        /// one and has a selection, and the excluded workroom's own children are still searched. It
        /// returns true at the first hit.
        /// </summary>
        private bool LinkedWorkroomHasViewItemSelection([NotNull] IWorkroom workroom, [NotNull] IWorkroom excludedWorkroom)
        {
            if (workroom != excludedWorkroom && workroom.ViewSelector.SelectedViewItem != null)
            {
                return true;
            }

            foreach (var childWorkroom in workroom.LinkedWorkroomChildren.Where(x=>x.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                if (LinkedWorkroomHasViewItemSelection(childWorkroom, excludedWorkroom))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void DoClose()
        {
            ControllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent -= MultiWindowController_MainUIWindowManagerCreatedEvent;
            ControllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent -= MultiWindowController_MainUIWindowManagerDestroyedEvent;
            ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            ControllerManager.ApplicationController.LoginStateChangedEvent -= ApplicationController_LoginStateChangedEvent;
            // The current browse controller is unsubscribed before the main window manager is
            // released, which also unsubscribes the selected tab's controller if that is a
            // different object.
            CloseBrowseControllerEvents(_browseController);
            ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedEvent;
            _audioController.ActiveIncomingMicrophonesChangedEvent -= AudioController_ActiveIncomingMicrophonesChangedEvent;
            _audioController.IncomingMicrophonesMuteStatusChangedEvent -= AudioController_IncomingMicrophonesMuteStatusChangedEvent;
            _audioController.ActiveIncomingSpeakersChangedEvent -= AudioController_ActiveIncomingSpeakersChangedEvent;
            _audioController.IncomingSpeakersMuteStatusChangedEvent -= AudioController_IncomingSpeakersMuteStatusChangedEvent;
            _audioController.DevicesLockEvent -= AudioController_DevicesLockEvent;
            _audioController.CurrentViewDeviceFilterEvent -= AudioController_CurrentViewDeviceFilterEvent;
            _audioController.UIAvailableDevicesUpdatedEvent -= AudioController_UIAvailableDevicesUpdatedEvent;
            // Releasing the main window manager also releases the selected tab and asks for the
            // selection to be cleared.
            ReleaseMainWindowManager(ControllerManager.MultiWindowController.MainUIWindowManager);

            // Each player is unsubscribed before it is disposed, so a late connection event can't
            // reach this plugin through a disposed player.
            foreach (AudioPlayer audioPlayerControl in _audioPlayers)
            {
                if (audioPlayerControl != null)
                {
                    audioPlayerControl.AudioPlayerComponentOnConnectionLost -= AudioPlayerComponentOnConnectionLost;
                    audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent -= audioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent;
                    audioPlayerControl.Dispose();
                }
            }
            // Once the pool is empty, AudioPlaybackSupported returns false, so every handler that
            // checks it returns at once.
            _audioPlayers.Clear();
            // SetNewViewItem returns early when playback is unsupported, which can leave this
            // camera subscription in place. It is removed here directly.
            if (_selectedViewItem != null && _selectedViewItem is CameraViewItem)
            {
                ((CameraViewItem)_selectedViewItem).CameraIdChangedEvent -= _selectedViewItem_CameraIdChangedEvent;
            }

            // Unregisters the plugin from the controller last, after all teardown.
            _audioController.SetAudioExtensionPlugin(null);
        }

        /// <summary>
        /// Stops both the live and the playback streams on every player whatever the current mode.
        /// StopAudio stops only the current mode's kind, which after a mode switch would miss the
        /// streams of the previous mode.
        /// </summary>
        private void BrowseControllerModeChanged()
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            foreach (AudioPlayer player in _audioPlayers)
            {
                if (player != null)
                {
                    player.StopLive();
                    player.StopPlayback();
                }
            }
            TryToActivateRelatedAudioDevices();
        }

        private void SetNewViewItem([CanBeNull] ViewItemBase viewItem, [CanBeNull] IWorkroom viewItemWorkroom)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            // The previous camera item is unsubscribed first, so only the current item's camera-Id
            // changes trigger a re-evaluation.
            var cameraViewItem = _selectedViewItem as CameraViewItem;
            if (cameraViewItem != null)
            {
                cameraViewItem.CameraIdChangedEvent -= _selectedViewItem_CameraIdChangedEvent;
            }
            // Null unless both the item and its workroom are given and the workroom is under the
            // main window. An embedded workroom only counts when the selected tab is its ancestor.
            var contentHolder = TryGetContentHolder(viewItem, viewItemWorkroom);
            // An item whose content holder relates to audio devices is kept, and so is an embedded
            // camera item even without such a holder. Anything else clears the selection, which
            // later stops audio and empties the device lists.
            if (contentHolder is IRelatedToAudioDevices)
            {
                _selectedViewItem = viewItem;
                var cameraViewItemNew = _selectedViewItem as CameraViewItem;
                if (cameraViewItemNew != null)
                {
                    cameraViewItemNew.CameraIdChangedEvent += _selectedViewItem_CameraIdChangedEvent;
                }
            }
            else if (viewItem is IEmbeddedCameraViewItem)
            {
                _selectedViewItem = viewItem;
            }
            else
            {
                _selectedViewItem = null;
            }
            // The workroom is stored even when the item is cleared, and UpdatePlaybackState checks
            // it on its own.
            _selectedViewItemWorkroom = viewItemWorkroom;
            TryToActivateRelatedAudioDevices();
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            _audioController.TwoWayAudioSupported = true; // Hack to make sure we are initialized when plugin is loaded
        }

        /// <summary>
        /// A camera-Id change can change which devices relate to the item, so the devices are
        /// activated again.
        /// </summary>
        private void _selectedViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            TryToActivateRelatedAudioDevices();
        }

        /// <summary>
        /// For each active microphone and speaker on the server whose token changed, a disconnected
        /// player reconnects and a connected one only receives the updated configuration. A device
        /// without a player is skipped.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedEvent(object sender, ServerIdEventArgs e)
        {
            foreach (Microphone microphone in _audioController.ActiveIncomingMicrophones)
            {
                if (microphone.ServerId == e.ServerId)
                {
                    var audioPlayerControl = GetAudioPlayerControl(microphone.DeviceId);
                    if (audioPlayerControl != null)
                    {
                        if (!audioPlayerControl.IsConnected)
                        {
                            ReConnect(microphone);
                        }
                        else
                        {
                            audioPlayerControl.UpdateConfiguration(microphone);
                        }
                    }
                }
            }
            foreach (Speaker speaker in _audioController.ActiveIncomingSpeakers)
            {
                if (speaker.ServerId == e.ServerId)
                {
                    var audioPlayerControl = GetAudioPlayerControl(speaker.DeviceId);
                    if (audioPlayerControl != null)
                    {
                        if (!audioPlayerControl.IsConnected)
                        {
                            ReConnect(speaker);
                        }
                        else
                        {
                            audioPlayerControl.UpdateConfiguration(speaker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resyncs only during forward playback. Each active device's player jumps to the
        /// controller's current browse time, and a device that has no player is skipped by the
        /// null-conditional call.
        /// </summary>
        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            if (!_browseController.IsPlayback || _browseController.PlaybackMode != PlaybackModeType.Forward)
            {
                return;
            }

            foreach (Microphone microphone in _audioController.ActiveIncomingMicrophones)
            {
                var control = GetAudioPlayerControl(microphone.DeviceId);
                control?.ReSyncPlayback(_browseController.BrowseTime);
            }

            foreach (Speaker speaker in _audioController.ActiveIncomingSpeakers)
            {
                var control = GetAudioPlayerControl(speaker.DeviceId);
                control?.ReSyncPlayback(_browseController.BrowseTime);
            }
        }

        /// <summary>
        /// A speed change during playback goes through UpdatePlaybackState. Example: a speed of 2.0
        /// stops every player, and a return to 1.0 restarts those bound to active devices.
        /// </summary>
        private void BrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackSpeedEventArgs e)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            if (_browseController.IsPlayback)
            {
                UpdatePlaybackState();
            }
        }

        /// <summary>
        /// A mode change during playback goes through UpdatePlaybackState, and it stops the players
        /// whenever the mode is not Forward.
        /// </summary>
        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            if (_browseController.IsPlayback)
            {
                UpdatePlaybackState();
            }
        }

        /// <summary>
        /// Disconnects each player with a non-empty Id that is not among the active speakers, and
        /// players holding microphones are among them. ConnectMicrophones then connects each active
        /// microphone through a player whose Id is Guid.Empty, if one is found.
        /// </summary>
        private void AudioController_ActiveIncomingMicrophonesChangedEvent(object sender, EventArgs e)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            foreach (AudioPlayer audioPlayerControl in _audioPlayers)
            {
                if (audioPlayerControl != null && !SpeakerExists(audioPlayerControl.Id) && audioPlayerControl.Id != Guid.Empty)
                {
                    audioPlayerControl.Disconnect();
                }
            }

            ConnectMicrophones();
        }

        /// <summary>
        /// Applies the controller's single microphone mute flag to the player of every active
        /// microphone. Unlike the connection handlers, this one does not check
        /// AudioPlaybackSupported.
        /// </summary>
        private void AudioController_IncomingMicrophonesMuteStatusChangedEvent(object sender, EventArgs e)
        {
            foreach (Microphone microphone in _audioController.ActiveIncomingMicrophones)
            {
                var audioPlayerControl = GetAudioPlayerControl(microphone.DeviceId);
                if (audioPlayerControl != null)
                {
                    audioPlayerControl.IsMuted = _audioController.IncomingMicrophonesMute;
                }
            }
        }

        /// <summary>
        /// Mirrors the microphone handler: players whose non-empty Id is not an active microphone
        /// are disconnected, and then every active speaker is connected.
        /// </summary>
        private void AudioController_ActiveIncomingSpeakersChangedEvent(object sender, EventArgs e)
        {
            if (!AudioPlaybackSupported)
            {
                return;
            }

            foreach (AudioPlayer audioPlayerControl in _audioPlayers)
            {
                if (audioPlayerControl != null && !MicrophoneExists(audioPlayerControl.Id) && audioPlayerControl.Id != Guid.Empty)
                {
                    audioPlayerControl.Disconnect();
                }
            }

            ConnectSpeakers();
        }

        /// <summary>
        /// Applies the controller's single speaker mute flag to the player of every active speaker.
        /// </summary>
        private void AudioController_IncomingSpeakersMuteStatusChangedEvent(object sender, EventArgs e)
        {
            foreach (Speaker speaker in _audioController.ActiveIncomingSpeakers)
            {
                var audioPlayerControl = GetAudioPlayerControl(speaker.DeviceId);
                if (audioPlayerControl != null)
                {
                    audioPlayerControl.IsMuted = _audioController.IncomingSpeakersMute;
                }
            }
        }

        /// <summary>
        /// Only unlocking re-evaluates the devices. While the lock is held,
        /// TryToActivateRelatedAudioDevices returns without changes anyway.
        /// </summary>
        private void AudioController_DevicesLockEvent(object sender, DevicesLockEventArgs e)
        {
            if (!e.Locked)
            {
                TryToActivateRelatedAudioDevices();
            }
        }

        private void AudioController_CurrentViewDeviceFilterEvent(object sender, CurrentViewDeviceFilterEventArgs e)
        {
            TryToActivateRelatedAudioDevices();
        }

        private void AudioController_UIAvailableDevicesUpdatedEvent(object sender, EventArgs e)
        {
            TryToActivateRelatedAudioDevices();
        }

        /// <summary>
        /// The completion event can arrive on a thread other than the UI thread. The handling is
        /// queued asynchronously on the WPF dispatcher with the device Id and result captured.
        /// </summary>
        private void audioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent(object sender, AudioPlayer.ConnectionAttemptCompletedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { HandleOnConnectionAttemptCompletedEvent(e.DeviceId, e.ConnectionSuccessful); }));
        }

        /// <summary>
        /// A failed attempt is ignored. After a success, the device's mode may have changed during
        /// connecting, so the current mode is applied again, but only in the normal workspace
        /// state.
        /// </summary>
        private void HandleOnConnectionAttemptCompletedEvent(Guid deviceId, bool connectionSuccessful)
        {
            if (connectionSuccessful)
            {  // When connection is established, some times the state of microphone has changed.
                if (_browseController != null && _browseController.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                {
                    if (_browseController.IsLive)
                    {
                        var audioPlayerControl = GetAudioPlayerControl(deviceId);
                        if (audioPlayerControl != null && audioPlayerControl.IsConnected)
                        {
                            // In live mode only a microphone player is started here. A speaker
                            // player is left as it is.
                            if (audioPlayerControl.IsMicrophone)
                            {
                                audioPlayerControl.StartLive();
                            }
                        }
                    }
                    else if (_browseController.IsPlayback)
                    {
                        // In playback mode the start-or-stop decision applies to the whole pool.
                        UpdatePlaybackState();
                    }
                }
            }
        }

        /// <summary>
        /// True when any player in the pool supports playback. It is false for an empty pool, which
        /// is the case after DoClose.
        /// </summary>
        public bool AudioPlaybackSupported
        {
            get
            {
                foreach (AudioPlayer audioPlayer in _audioPlayers)
                {
                    if (audioPlayer != null && audioPlayer.AudioPlaybackSupported)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private void TryToActivateRelatedAudioDevices()
        {
            // While the controller's devices are locked, the current device lists and streams are
            // left untouched.
            if (_audioController.DevicesLock)
            {
                return;
            }

            if (_selectedViewItem != null)
            {
                var contentHolder = TryGetContentHolder(_selectedViewItem, _selectedViewItemWorkroom);
                // When the selection's content holder relates to audio devices, its active related
                // microphones and speakers become the new candidates.
                if (contentHolder is IRelatedToAudioDevices relatedToAudioDevices)
                {
                    var activeRelatedMicrophones = relatedToAudioDevices.ActiveRelatedMicrophones;
                    var activeRelatedSpeakers = relatedToAudioDevices.ActiveRelatedSpeakers;

                    TryToActivateRelatedAudioDevices(activeRelatedMicrophones, activeRelatedSpeakers);
                    return;
                }
            }

            // No usable selection: audio is stopped and both controller lists are replaced with
            // empty ones, so no device stays active.
            StopAudio();
            _audioController.ActiveIncomingMicrophones = new List<Microphone>();
            _audioController.ActiveIncomingSpeakers = new List<Speaker>();
        }

        [CanBeNull]
        private ContentHolderBase TryGetContentHolder(ViewItemBase viewItem, IWorkroom viewItemWorkroom)
        {
            // Returns null when the item or its workroom is missing, or when the workroom is not
            // under the main window manager.
            if (viewItem == null || viewItemWorkroom == null)
            {
                return null;
            }

            var rootWindowManager = viewItemWorkroom.WindowManager.GetRootWindowManager;
            if (!(rootWindowManager is IMainWindowManager))
            {
                return null;
            }

            ContentHolderBase contentHolder = null;
            // An embedded workroom only yields a holder while the selected tab is its ancestor.
            // Any other workroom uses the item's main-window content holder.
            if (viewItemWorkroom is IEmbeddedWorkroom)
            {
                if (Application.MainWindowManager.WorkroomController.SelectedWorkroom.IsAncestorTo(viewItemWorkroom))
                {
                    contentHolder = viewItem.GetContentHolder(viewItemWorkroom);
                }
            }
            else
            {
                contentHolder = viewItem.GetMainWindowContentHolder();
            }

            return contentHolder;
        }

        /// <summary>
        /// Audio is stopped when the device set changed or when no devices relate, and it is
        /// started when any device relates. Example: the same microphones stay related, changed is
        /// false and nothing stops, and StartAudio runs again. A new set stops the old streams
        /// before starting, and an empty set only stops.
        /// </summary>
        private void TryToActivateRelatedAudioDevices(IReadOnlyCollection<Microphone> relatedMicrophones, IReadOnlyCollection<Speaker> relatedSpeakers)
        {
            if (_audioController.DevicesLock)
            {
                return;
            }

            var changed = AddActiveRelatedMicrophonesToActiveIncomingMicrophones(relatedMicrophones);
            changed |= AddActiveRelatedSpeakersToActiveIncomingSpeakers(relatedSpeakers);
            if (changed || (!relatedMicrophones.Any() && !relatedSpeakers.Any()))
            {
                StopAudio();
            }
            if (relatedMicrophones.Any() || relatedSpeakers.Any())
            {
                StartAudio();
            }
        }

        /// <summary>
        /// Keeps the related microphones the current mode permits, that is live access in live mode
        /// or browse access in playback mode. With no browse controller the list is empty.
        /// </summary>
        private bool AddActiveRelatedMicrophonesToActiveIncomingMicrophones(IReadOnlyCollection<Microphone> relatedMicrophones)
        {
            var filteredList = new List<Microphone>();
            if (_browseController != null)
            {
                foreach(var microphone in relatedMicrophones)
                {
                    bool hasAccess = false;
                    if (_browseController.IsLive && microphone.MicrophoneAccess.Live)
                    {
                        hasAccess = true;
                    }
                    else if (_browseController.IsPlayback && microphone.MicrophoneAccess.Browse)
                    {
                        hasAccess = true;
                    }
                    if (hasAccess)
                    {
                        filteredList.Add(microphone);
                    }
                }
            }
            
            // Uses a set difference in both directions under Except's default equality. Example:
            // the active list is [A] and the related list is [A, B]; B is missing from the active
            // list, so changed is true.
            var changed = _audioController.ActiveIncomingMicrophones.Except(relatedMicrophones).Any() || relatedMicrophones.Except(_audioController.ActiveIncomingMicrophones).Any();

            _audioController.ActiveIncomingMicrophones = filteredList;  // Force update even if it may have changed internally

            return changed;
        }

        /// <summary>
        /// Does the same filtering for speakers, using live access in live mode and browse access
        /// in playback mode. The result is empty when there is no browse controller.
        /// </summary>
        private bool AddActiveRelatedSpeakersToActiveIncomingSpeakers(IReadOnlyCollection<Speaker> relatedSpeakers)
        {
            var filteredList = new List<Speaker>();
            if (_browseController != null)
            {
                foreach (var speaker in relatedSpeakers)
                {
                    bool hasAccess = false;
                    if (_browseController.IsLive && speaker.SpeakerAccess.Live)
                    {
                        hasAccess = true;
                    }
                    else if (_browseController.IsPlayback && speaker.SpeakerAccess.Browse)
                    {
                        hasAccess = true;
                    }
                    if (hasAccess)
                    {
                        filteredList.Add(speaker);
                    }
                }
            }

            var changed = _audioController.ActiveIncomingSpeakers.Except(relatedSpeakers).Any() || relatedSpeakers.Except(_audioController.ActiveIncomingSpeakers).Any();
                
            _audioController.ActiveIncomingSpeakers = filteredList;  // Force update even if it may have changed internally

            return changed;
        }

        /// <summary>
        /// Starts only in the normal workspace state. Live mode starts only microphone players, and
        /// playback starts every player at the browse time, but only for forward playback at
        /// exactly 1.0 speed.
        /// </summary>
        private void StartAudio()
        {
            if (_browseController != null && _browseController.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                if (_browseController.IsLive)
                {
                    foreach (AudioPlayer player in _audioPlayers)
                    {
                        if (player != null && player.IsMicrophone)
                        {
                            player.StartLive();
                        }
                    }
                }
                else if (_browseController.IsPlayback)
                {
                    if (_browseController.PlaybackMode == PlaybackModeType.Forward && _browseController.PlaybackSpeed == 1.0d)
                    {
                        foreach (AudioPlayer player in _audioPlayers)
                        {
                            if (player != null)
                            {
                                player.StartPlayback(_browseController.BrowseTime);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops only the stream kind that matches the current mode, and does nothing without a
        /// browse controller. BrowseControllerModeChanged stops both kinds itself.
        /// </summary>
        private void StopAudio()
        {
            if (_browseController != null)
            {
                if (_browseController.IsLive)
                {
                    foreach (AudioPlayer player in _audioPlayers)
                    {
                        if (player != null)
                        {
                            player.StopLive();
                        }
                    }
                }
                else if (_browseController.IsPlayback)
                {
                    foreach (AudioPlayer player in _audioPlayers)
                    {
                        if (player != null)
                        {
                            player.StopPlayback();
                        }
                    }
                }
            }
        }

        private void UpdatePlaybackState()
        {
            // When no workroom is selected, the null-conditional gives null, the type test fails
            // and the method returns.
            if (!(_selectedViewItemWorkroom?.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                return;
            }

            // Playback starts only when all of the following hold: playback is supported, a browse
            // controller exists, it is in forward playback, at least one device is active, and the
            // speed is within 0.001 of 1.0. Example: 0.9995 starts and 1.5 stops.
            var startPlayback = false;
            if (AudioPlaybackSupported)
            {
                if (_browseController != null)
                {
                    if (_browseController.IsPlayback && _browseController.PlaybackMode == PlaybackModeType.Forward)
                    {
                        if (_audioController.ActiveIncomingMicrophones.Count > 0 || _audioController.ActiveIncomingSpeakers.Count > 0)
                        {
                            if (Math.Abs(_browseController.PlaybackSpeed - 1.0d) < 0.001)
                            {
                                startPlayback = true;
                            }
                        }
                    }
                }
            }

            if (startPlayback)
            {
                StartPlayback(_audioPlayers);
            }
            else
            {
                StopPlayback(_audioPlayers);
            }
        }

        /// <summary>
        /// OfType skips null entries as well as non-AudioPlayer entries, so no separate null check
        /// is needed.
        /// </summary>
        private void StopPlayback(List<IAudioPlayer> audioPlayers)
        {
            audioPlayers.OfType<AudioPlayer>().ForEach(i => { i.StopPlayback(); });
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a player starts when it is a microphone bound to an
        /// active microphone or a speaker bound to an active speaker. Callers reach this only with
        /// a non-null browse controller.
        /// </summary>
        private void StartPlayback(List<IAudioPlayer> audioPlayers)
        {
            foreach (var player in audioPlayers.OfType<AudioPlayer>())
            {
                if (player.IsMicrophone && MicrophoneExists(player.Id) || player.IsSpeaker && SpeakerExists(player.Id))
                {
                    player.StartPlayback(_browseController.BrowseTime);
                }
            }
        }

        /// <summary>
        /// Connects every non-null active microphone. The license check always passes.
        /// </summary>
        private void ConnectMicrophones()
        {
            if (PluginLicenseOk)
            {
                foreach (Microphone microphone in _audioController.ActiveIncomingMicrophones)
                {
                    if (microphone != null)
                    {
                        Connect(microphone);
                    }
                }
            }
        }

        private void ConnectSpeakers()
        {
            if (PluginLicenseOk)
            {
                foreach (Speaker speaker in _audioController.ActiveIncomingSpeakers)
                {
                    if (speaker != null)
                    {
                        Connect(speaker);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a free player, one whose Id is Guid.Empty, and copies the current microphone mute
        /// flag onto it. When no player is free, nothing happens.
        /// </summary>
        private void Connect(Microphone microphone)
        {
            var audioPlayerControl = GetAudioPlayerControl(Guid.Empty);
            if (audioPlayerControl != null)
            {
                audioPlayerControl.Connect(microphone);
                audioPlayerControl.IsMuted = _audioController.IncomingMicrophonesMute;
            }
        }

        /// <summary>
        /// Reuses the player that already holds this device's Id instead of taking a free one, so
        /// the device keeps its slot.
        /// </summary>
        private void ReConnect(Microphone microphone)
        {
            if (microphone != null)
            {
                var audioPlayerControl = GetAudioPlayerControl(microphone.DeviceId);
                if (audioPlayerControl != null)
                {
                    audioPlayerControl.Connect(microphone);
                    audioPlayerControl.IsMuted = _audioController.IncomingMicrophonesMute;
                }
            }
        }

        /// <summary>
        /// Takes a free player for the speaker and applies the speaker mute flag. When no player is
        /// free, nothing happens.
        /// </summary>
        private void Connect(Speaker speaker)
        {
            if (speaker != null)
            {
                var audioPlayerControl = GetAudioPlayerControl(Guid.Empty);
                if (audioPlayerControl != null)
                {
                    audioPlayerControl.Connect(speaker);
                    audioPlayerControl.IsMuted = _audioController.IncomingSpeakersMute;
                }
            }
        }

        /// <summary>
        /// Reconnects through the player that already holds this speaker's Id.
        /// </summary>
        private void ReConnect(Speaker speaker)
        {
            if (speaker != null)
            {
                var audioPlayerControl = GetAudioPlayerControl(speaker.DeviceId);
                if (audioPlayerControl != null)
                {
                    audioPlayerControl.Connect(speaker);
                    audioPlayerControl.IsMuted = _audioController.IncomingSpeakersMute;
                }
            }
        }

        /// <summary>
        /// Returns the first non-null player with a matching Id, or null. Passing Guid.Empty finds
        /// a free player.
        /// </summary>
        private AudioPlayer GetAudioPlayerControl(Guid id)
        {
            foreach (AudioPlayer audioPlayerControl in _audioPlayers)
            {
                if (audioPlayerControl != null && audioPlayerControl.Id == id)
                {
                    return audioPlayerControl;
                }
            }
            return null;
        }

        /// <summary>
        /// A linear search of the controller's active microphones by device Id that skips null
        /// entries.
        /// </summary>
        private bool MicrophoneExists(Guid id)
        {
            foreach (Microphone microphone in _audioController.ActiveIncomingMicrophones)
            {
                if (microphone != null && microphone.DeviceId == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A linear search of the controller's active speakers by device Id that skips null
        /// entries.
        /// </summary>
        private bool SpeakerExists(Guid id)
        {
            foreach (Speaker speaker in _audioController.ActiveIncomingSpeakers)
            {
                if (speaker != null && speaker.DeviceId == id)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
