using System;
using System.Collections;
using System.Linq;

using VideoOS.RemoteClient.Application.Common.Plugin;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Audio;

using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.DRARIVEL;

using VideoOS.UI.Common.Controllers;

using VideoOS.RemoteClient.Plugin.OutgoingAudio.Properties;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
    /// <summary>
    /// This is a plugin that handles the outgoing audio, that is communication with speaker devices.
    /// </summary>
    public class OutgoingAudioExtensionPlugin : ExtensionPluginBase
    {
        #region Private Fields

        /// <summary> A controller that is responsible for handling and up-to-date state of the audio devices when used by the plugin. </summary>
        [NotNull] private IAudioController _audioController;

        /// <summary> A object that is responsible for handling the audio relay. </summary>
        /// <remarks> May be null, if the plugin is not initialized. </remarks>
        private OutgoingAudioRelay _audioRelay;

        /// <summary> Selected camera view item. </summary>
        /// <remarks> May be null, if the currently selected workroom don't have camera view item selected. </remarks>
        [CanBeNull] private CameraViewItem _selectedCameraViewItem;

        /// <summary> Embedded selected camera view item. </summary>
        /// <remarks> May be null, if the currently selected workroom don't have embedded camera view item selected. </remarks>
        [CanBeNull] private IEmbeddedCameraViewItem _selectedEmbeddedCameraViewItem;

        /// <summary> The selected workroom. </summary>
        /// <remarks> May be null, if no workroom is currently selected. </remarks>
        [CanBeNull] private IWorkroom _selectedWorkroom;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of the OutgoingAudioExtensionPlugin class.
        /// </summary>
        public OutgoingAudioExtensionPlugin() : base() {}

        #endregion

        #region Properties

        /// <summary>
        /// Gets the extension plugin Id.
        /// </summary>
        /// <value>The plugin <see cref="Guid" /> Id.</value>
        public override Guid Id => new Guid("0A4C7328-19A3-11DC-9CB1-A0DB55D89593");

        /// <summary>
        /// Gets a value indicating whether the plugin's license is Ok or not. It is Ok when the application is not offline.
        /// </summary>
        /// <value><c>true</c> if the license is Ok. otherwise <c>false</c>.</value>
        public override bool PluginLicenseOk
        {
            get
            {
                // The license is tied to online state, so going offline disables all guarded
                // handlers until this becomes true again.
                return !ControllerManager.ApplicationController.IsOffline;
            }
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Called when MainUIWindowManager is created.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.MultiWindowController.MainUIWindowManagerCreatedEventArgs"/> instance containing the event data.</param>
        private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            SetupMainWindowManager(e.MainWindowManager);
        }

        /// <summary>
        /// Called when MainUIWindowManager is destroyed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.MultiWindowController.MainUIWindowManagerDestroyedEventArgs"/> instance containing the event data.</param>
        private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            ReleaseMainWindowManager(e.MainWindowManager);
        }

        /// <summary>
        /// Set a new selected view item
        /// </summary>
        /// <param name="workroom">The workroom referring to the selected view item</param>
        /// <param name="viewItem">The view item to set as selected view item.</param>
        private void SetNewViewItem(IWorkroom workroom, ViewItemBase viewItem)
        {
            // Do nothing if we don´t have a license!
            if (!_audioController.OutgoingAudioSupported || !PluginLicenseOk)
                return;

            // The old camera item is unhooked before the reference is replaced. Otherwise an item
            // that is no longer selected would keep retargeting speakers when its camera id
            // changes.
            if (_selectedCameraViewItem != null)
                _selectedCameraViewItem.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;

            // Both selections are reset, so at most one of the camera item and the embedded item
            // is non-null afterwards; ChangedActiveOutgoingSpeakersToRelatedIfPossible prefers the
            // camera item.
            _selectedCameraViewItem = null;
            _selectedEmbeddedCameraViewItem = null;
            if (viewItem is CameraViewItem item)
            {
                _selectedCameraViewItem = item;
                _selectedCameraViewItem.CameraIdChangedEvent += CameraViewItem_CameraIdChangedEvent;
            }
            else if (viewItem is IEmbeddedCameraViewItem embedded)
                _selectedEmbeddedCameraViewItem = embedded;

            ChangedActiveOutgoingSpeakersToRelatedIfPossible(workroom);
        }

        /// <summary>
        /// Handles the SystemInformationChangedEvent event of the ApplicationController object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // The controller keeps its own copy of the license flag, which is refreshed here
            // whenever system information changes, for example when going offline or back online.
            _audioController.OutgoingAudioPluginLicenseOK = PluginLicenseOk;
        }

        /// <summary>
        /// Handles the ActiveSpeakersChangedEvent event of the AudioController object.
        /// </summary>
        private void AudioController_ActiveOutgoingSpeakersChangedEvent(object sender, ActiveOutgoingSpeakersChangedEventArgs e)
        {
            // Do nothing if we don´t have a license!
            if (!_audioController.OutgoingAudioSupported || !PluginLicenseOk)
                return;

            // Here the controller's speaker choice is pushed to the relay. The relay then raises
            // ActiveSpeakersChanged, whose handler compares the lists before writing back.
            _audioRelay.ActiveSpeakers = e.ActiveOutgoingSpeakers;
        }

        /// <summary>
        /// Handles the OutgoingAudioTransmissionStartEvent event of the AudioController object.
        /// </summary>
        private void AudioController_OutgoingAudioTransmissionStartEvent(object sender, EventArgs e)
        {
            _audioRelay.StartTransmission();
        }

        /// <summary>
        /// Handles the OutgoingAudioTransmissionStopEvent event of the AudioController object.
        /// </summary>
        private void AudioController_OutgoingAudioTransmissionStopEvent(object sender, EventArgs e)
        {
            _audioRelay.StopTransmission();
        }

        /// <summary>
        /// Handles the DevicesLockEvent event of the AudioController object.
        /// </summary>
        private void AudioController_DevicesLockEvent(object sender, DevicesLockEventArgs e)
        {
            // On unlock the speakers are recomputed from the current selection, but a newly set
            // lock leaves the manual choice in place.
            if (!e.Locked) //DevicesLock must have been turned off, so we want to return to default behavior
                ChangedActiveOutgoingSpeakersToRelatedIfPossible(_selectedWorkroom);
        }

        /// <summary>
        /// Handles CurrentViewDeviceFilterEvent event of the AudioController object.
        /// </summary>
        private void AudioController_CurrentViewDeviceFilterEvent(object sender, CurrentViewDeviceFilterEventArgs e)
        {
            ChangedActiveOutgoingSpeakersToRelatedIfPossible(_selectedWorkroom);
        }

        /// <summary>
        /// Handles UIAvailableDevicesUpdatedEvent event of the AudioController object.
        /// </summary>
        private void AudioController_UIAvailableDevicesUpdatedEvent(object sender, UIAvailableDevicesUpdatedArgs e)
        {
            ChangedActiveOutgoingSpeakersToRelatedIfPossible(e.Workroom);
        }

        /// <summary>
        /// Handles the CameraIdChangedEvent event of the selected CameraViewItem object.
        /// </summary>
        private void CameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            // Do nothing if we don´t have a license!
            if (!_audioController.OutgoingAudioSupported || !PluginLicenseOk)
                return;

            ChangedActiveOutgoingSpeakersToRelatedIfPossible(_selectedWorkroom);
        }

        /// <summary>
        /// Changed outgoing audio devices to the speakers that are related to selected camera if possible.
        /// 
        /// Dependent upon the system configuration, this will be a speaker or a microphone. (But we are only interested in a speaker)
        /// </summary>
        private void ChangedActiveOutgoingSpeakersToRelatedIfPossible([CanBeNull] IWorkroom workroom)
        {
            // While DevicesLock is set the operator's manual speaker choice wins, and view item
            // changes must not replace it. AudioController_DevicesLockEvent calls back in here
            // when the lock is released.
            if (_audioController.DevicesLock) //If DevicesLock is true override the behavior of changing speaker based on selected view item
                return;

            // Speakers follow the selection only in a live workspace that is not in setup; in
            // every other state the current speaker list is left unchanged.
            if (workroom == null || workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup || !workroom.WorkSpaceController.IsLive)
                return;

            if (_selectedCameraViewItem != null || _selectedEmbeddedCameraViewItem != null)
            {
                Guid cameraId = _selectedCameraViewItem != null ?
                    _selectedCameraViewItem.CameraId :
                    _selectedEmbeddedCameraViewItem.EmbeddedCameraId;

                // An embedded item with no camera id of its own falls back to the first related
                // camera of a platform view item. With no related cameras, the id stays
                // Guid.Empty.
                if (cameraId == Guid.Empty && _selectedEmbeddedCameraViewItem != null)
                {
                    if (_selectedEmbeddedCameraViewItem is PlatformViewItem platformViewItem)
                    {
                        cameraId = platformViewItem.PlatformPluginViewItemManager.RelatedCameraIds.FirstOrDefault()?.ObjectId ?? Guid.Empty;
                    }
                }
                VideoOS.Shared.ServerAPI.Camera selectedCamera =
                    ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

                bool speakerFound = false;
                // Only the first related speaker that the user may speak to is chosen, so at most
                // one speaker is active. A missing camera, no related devices, or no speakable
                // speaker all clear the active list.
                if (selectedCamera != null && selectedCamera.RelatedDevices.Count > 0)
                {
                    foreach (VideoOS.Shared.ServerAPI.Device device in selectedCamera.RelatedDevices)
                        if (device is VideoOS.Shared.ServerAPI.Speaker speaker &&
                            ((VideoOS.Shared.ServerAPI.Speaker)device).SpeakerAccess.Speak)
                        {
                            // The relay takes an ArrayList, so the single speaker is wrapped in a
                            // new one-element list.
                            ArrayList speakers = new ArrayList();
                            speakers.Add((VideoOS.Shared.ServerAPI.Speaker)device);
                            _audioRelay.ActiveSpeakers = speakers;
                            speakerFound = true;
                            break;
                        }
                }

                if (!speakerFound)
                    _audioRelay.ActiveSpeakers = null;
            }
            else
            {
                _audioRelay.ActiveSpeakers = null;
            }
        }

        /// <summary>
        /// Handles the WorkSpaceModeChanged event of the WorkSpaceController object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="WorkSpaceModeChangeEventArgs"/> instance containing the event data.</param>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            IWorkSpaceController workSpaceController = (IWorkSpaceController)sender;

            //// REMARKS: The structure of this part of the code could be changed, so the plugin only accepts when changes are made to the currently selected workroom and does not
            ////          automatically attach logic to all workrooms. This is because it could be an issue to have to many plugins subscribing to events from the workroom level and calling
            ////          methods. Especially the setter on IAudioController.ActiveOutgoingSpeakers and not neccessary beacuse all other workrooms are not visible.
            if (e.NewWorkSpaceMode == WorkSpaceMode.Live)
            {
                // The state handler is attached only while in live mode, and ReleaseWorkroom
                // detaches it under the same IsLive test. Subscribe and unsubscribe stay paired
                // only as long as both sides use the same condition.
                workSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEventForLiveTab;
            }
            else if (e.OldWorkSpaceMode == WorkSpaceMode.Live)
            {
                workSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEventForLiveTab;
            }
            // During setup the mode change is not reported as live or not live; the later state
            // change to Normal, handled by the live tab handler, reports it instead.
            if (workSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                LiveModeChanged(workSpaceController.Workroom, e.NewWorkSpaceMode == WorkSpaceMode.Live);
        }

        /// <summary>
        /// Called when SelectedWorkroom changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.WorkroomController.SelectedWorkroomChangedEventArgs"/> instance containing the event data.</param>
        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            // Old workroom got deselected
            if (e.OldWorkroom != null)
                ReleaseWorkroom(e.OldWorkroom);

            // _selectedWorkroom is set after the old workroom is released and before the new one
            // is set up, because SetupWorkroom leads into handlers that read it.
            _selectedWorkroom = e.NewWorkroom;

            // New workroom got selected
            if (e.NewWorkroom != null)
            {
                SetupWorkroom(e.NewWorkroom);

                // A workroom counts as live only when it is in Live mode and its state is Normal,
                // which matches the check in ChangedActiveOutgoingSpeakersToRelatedIfPossible.
                bool isLive = e.NewWorkroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && e.NewWorkroom.WorkSpaceController.IsLive;
                LiveModeChanged(e.NewWorkroom, isLive);
            }
        }

        /// <summary>
        /// Handles the WorkSpaceStateChangedEvent event of the WorkSpaceController object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs"/> instance containing the event data.</param>
        private void WorkSpaceController_WorkSpaceStateChangedEventForLiveTab(object sender, WorkSpaceStateEventArgs e)
        {
            IWorkSpaceController workSpaceController = (IWorkSpaceController)sender;
            bool isLive = e.WorkSpaceState == WorkSpaceState.Normal;
            LiveModeChanged(workSpaceController.Workroom, isLive);
        }

        /// <summary>
        /// Handles the ViewSelector_SelectedViewItemChanged event of a workroom that is relevant.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.Application.Controllers.ViewSelection.SelectedViewItemChangedEventArgs"/> instance containing the event data.</param>
        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            IWorkroom workroom = ((WorkroomViewSelector)sender).Host;

            // Ignore events in not active linked workrooms
            ITabWorkroom selectedTabWorkroom =
                ControllerManager.MultiWindowController.MainUIWindowManager.
                WorkroomController.SelectedWorkroom;

            // Clearing the selection in a linked workroom must not clear speakers while another
            // workroom in the same linked tree still has a selected item. A cleared selection in
            // the selected tab itself always passes through.
            if (e.ViewItem == null && workroom != selectedTabWorkroom) //If the selected view item has changed (and is not a workroom we want to look at) we have to check if any linked workroom still has a selected view item
                if (LinkedWorkroomHasViewItemSelection(selectedTabWorkroom, workroom)) //If a linked workroom still has a selected view item we do not have to continue
                    return;

            SetNewViewItem(workroom, e.ViewItem);
        }

        // Called when any workroom has its child workrooms changed
        private void Workroom_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
        {
            // Is linked?
            if (e.ChildWorkroom.WindowManager.GetRootWindowManager is IMainWindowManager)
            {
                // Only children rooted in the main window manager are tracked, which is the same
                // filter that SetupLinkedWorkroom and ReleaseLinkedWorkroom use, so every added
                // handler is later removed.
                if (e.IsAdded)
                    e.ChildWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
                else
                    e.ChildWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            }
        }

        /// <summary>
        /// Setup events relevant for the main window manager
        /// </summary>
        /// <param name="mainWindowManager">The main window manager.</param>
        private void SetupMainWindowManager(IMainWindowManager mainWindowManager)
        {
            // Subscribe to future SelectedWorkroomChanged
            mainWindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;

            // Initialize UI based on current selection
            if (mainWindowManager.WorkroomController.Workrooms.Any())
            {
                _selectedWorkroom = mainWindowManager.WorkroomController.SelectedWorkroom;
                SetupWorkroom(_selectedWorkroom);
            }
        }

        /// <summary>
        /// Releases events relevant for the main window manager
        /// </summary>
        /// <param name="mainWindowManager">The main window manager.</param>
        private void ReleaseMainWindowManager(IMainWindowManager mainWindowManager)
        {
            // Unsubscribe from future SelectedWorkroomChanged
            mainWindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;

            // Release UI based on current selection
            if (mainWindowManager.WorkroomController.Workrooms.Any())
                ReleaseWorkroom(mainWindowManager.WorkroomController.SelectedWorkroom);
        }

        /// <summary>
        /// Setup plugin events relevant for the current workroom
        /// </summary>
        /// <param name="workroom">The currently selected workroom.</param>
        private void SetupWorkroom(IWorkroom workroom)
        {
            // Subscribe to future WorkSpaceModeChanged
            workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

            // Subscribe to future WorkSpaceStateChanged when in Live
            if (workroom.WorkSpaceController.IsLive)
                workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEventForLiveTab;

            // Subscribe to future SelectedViewItemChanged
            workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            // Subscribe to linked workroom changes
            workroom.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;
            // Linked workrooms are subscribed before the initial SetNewViewItem, so a selection
            // change in a linked child right after setup is not missed.
            SetupLinkedWorkroom(workroom);

            // Initialize UI based on current selection
            SetNewViewItem(workroom, workroom.ViewSelector.SelectedViewItem);
        }

        /// <summary>
        /// Release plugin events relevant for the current workroom
        /// </summary>
        /// <param name="workroom">The currently selected workroom.</param>
        private void ReleaseWorkroom(IWorkroom workroom)
        {
            // Unsubscribe from future WorkSpaceModeChanged
            workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;

            // Unsubscribe from future WorkSpaceStateChanged when in Live
            if (workroom.WorkSpaceController.IsLive)
                workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEventForLiveTab;

            // Unsubscribe from future SelectedViewItemChanged
            workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;

            // Unsubscribe from linked workroom changes
            workroom.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
            // The selection is cleared last, after all unsubscriptions, so clearing it cannot be
            // overwritten by a late event from the released workroom.
            ReleaseLinkedWorkroom(workroom);

            // Clear the current selection
            SetNewViewItem(workroom, null);
        }

        /// <summary>
        /// This walks the linked tree recursively, so grandchildren are subscribed too. The event
        /// is handled through the top workroom's LinkedWorkroomChildrenChanged subscription.
        /// </summary>
        private void SetupLinkedWorkroom([NotNull] IWorkroom workroom)
        {
            foreach (IWorkroom linkedWorkroom in workroom.LinkedWorkroomChildren.Where(x => x.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                linkedWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
                SetupLinkedWorkroom(linkedWorkroom);
            }
        }

        private void ReleaseLinkedWorkroom([NotNull] IWorkroom workroom)
        {
            foreach (IWorkroom linkedWorkroom in workroom.LinkedWorkroomChildren.Where(x => x.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                linkedWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
                ReleaseLinkedWorkroom(linkedWorkroom);
            }
        }

        /// <summary>
        /// Handles the LiveModeChanged event.
        /// </summary>
        private void LiveModeChanged(IWorkroom workroom, bool isLive)
        {
            // Do nothing if we don´t have a license!
            if (!_audioController.OutgoingAudioSupported || !PluginLicenseOk)
                return;

            // Leaving live mode wipes the error text, so an error from the live session is not
            // shown in another mode.
            if (!isLive)
                _audioController.OutgoingAudioErrorText = "";

            // Clearing the relay's speakers on every live or non-live switch drops any speaker
            // kept from the previous mode. The Count check avoids a redundant clear, and with it a
            // redundant change event, when nothing is active.
            if (_audioController.ActiveOutgoingSpeakers.Count != 0)
                _audioRelay.ActiveSpeakers = null;

            if (isLive)
                ChangedActiveOutgoingSpeakersToRelatedIfPossible(workroom);
        }

        /// <summary>
        /// Evaluates if the workroom or linked workrooms has a selected view item, ignoring the workroom that got deselected.
        /// </summary>
        /// <param name="workroom">Workroom to examine.</param>
        /// <param name="excludedWorkroom">Workroom that got deselected.</param>
        /// <returns>Boolean value indicating if other workrooms still has a view item selection.</returns>
        private bool LinkedWorkroomHasViewItemSelection([NotNull] IWorkroom workroom, [NotNull] IWorkroom excludedWorkroom)
        {
            // The deselected workroom is skipped, because its own selection has just become null.
            // The search then recurses only into linked children whose root window manager is the
            // main one, which matches the children that SetupLinkedWorkroom subscribed to.
            if (workroom != excludedWorkroom && workroom.ViewSelector.SelectedViewItem != null)
                return true;

            foreach (IWorkroom linkedWorkroom in workroom.LinkedWorkroomChildren.Where(x => x.WindowManager.GetRootWindowManager is IMainWindowManager))
                if (LinkedWorkroomHasViewItemSelection(linkedWorkroom, excludedWorkroom))
                    return true;

            return false;
        }

        #region OutgoingAudioRelay event handling

        private void _audioRelay_ErrorMessageChanged(object sender, AudioErrorEventArgs e)
        {
            _audioController.OutgoingAudioErrorText = e.ErrorMessage;
        }

        private void _audioRelay_IsEnabledChanged(object sender, EventArgs e)
        {
            _audioController.OutgoingAudioTransmitEnableState = _audioRelay.IsEnabled;
        }

        private void _audioRelay_AudioMeterLevelChanged(object sender, AudioMeterEventArgs e)
        {
            _audioController.AudioRecorder_OutgoingAudioMeter(e.AudioMeterLevel);
        }

        /// <summary>
        /// audio plugin informs us (this way) that the outgoing device list has changed
        /// </summary>
        private void _audioRelay_ActiveOutgoingSpeakersChanged(object sender, EventArgs e)
        {
            // always reset this error from previous device changes
            _audioController.OutgoingAudioErrorText = string.Empty;
            // The speaker lists are compared before assigning back to the controller. The
            // controller raises ActiveOutgoingSpeakersChangedEvent, whose handler sets
            // _audioRelay.ActiveSpeakers, which raises this event again; assigning only on a real
            // change breaks that cycle.
            bool speakerListChange = !VideoOS.RemoteClient.Application.Common.Utilities.CompareArrayLists(_audioController.ActiveOutgoingSpeakers, _audioRelay.ActiveSpeakers);

            if (speakerListChange)  // otherwise an infinite loop is created!
                _audioController.ActiveOutgoingSpeakers = _audioRelay.ActiveSpeakers;

            // Transmission is switched off whenever the speaker set changed or became empty, so
            // the operator never keeps talking to a speaker other than the one that was enabled.
            // An unchanged, non-empty list leaves the enable state alone.
            if ((_audioRelay.ActiveSpeakers == null || _audioRelay.ActiveSpeakers.Count == 0) || speakerListChange)
            {
                _audioController.OutgoingAudioTransmitEnableState = false;
            }
        }

        /// <summary>
        /// audio plugin reports connection state changes (mostly for UI info, but also to end recording)
        /// </summary>
        private void _audioRelay_ConnectionStateChanged(object sender, OutgoingAudioConnectionStateEventArgs e)
        {
            _audioController.OutgoingAudioConnectionStateChange(e.State);
        }

        #endregion
        #endregion

        #region Initialize/Close

        /// <summary>
        /// Do the initialization of the plugin.
        /// </summary>
        protected override void DoInit()
        {
            // The audio controller is fetched first because every handler below, including those
            // fired during Init and SetupMainWindowManager, reads it; moving this line later would
            // make those handlers dereference a null controller.
            _audioController = ControllerManager.AudioController;

            // The proxy gets a factory rather than this instance, so each caller of the proxy
            // receives its own new relay built on the same ControllerManager; this plugin's
            // _audioRelay is a separate object.
            OutgoingAudioRelayProxy.Factory = () => new OutgoingAudioRelay(ControllerManager);

            _audioRelay = new OutgoingAudioRelay(ControllerManager);

            // Relay events are wired before Init so that any error, speaker or state change raised
            // while the relay initializes is already forwarded to the audio controller.
            _audioRelay.ErrorMessageChanged += _audioRelay_ErrorMessageChanged;
            _audioRelay.AudioMeterLevelChanged += _audioRelay_AudioMeterLevelChanged;
            _audioRelay.ActiveSpeakersChanged += _audioRelay_ActiveOutgoingSpeakersChanged;
            _audioRelay.IsEnabledChanged += _audioRelay_IsEnabledChanged;
            _audioRelay.ConnectionStateChanged += _audioRelay_ConnectionStateChanged;

            _audioRelay.Init();

            // OutgoingAudioSupported is copied only after Init, since the relay can only report
            // support once it is initialized. The license guards in the handlers read this value,
            // so every guarded path stays inert while it is false.
            _audioController.OutgoingAudioSupported = _audioRelay.OutgoingAudioSupported;

            // Setup UI based on current selection
            SetupMainWindowManager(ControllerManager.MultiWindowController.MainUIWindowManager);
            // Application and window manager events are subscribed after the current main window
            // manager is set up, so the existing window is handled once directly and later windows
            // through the created event.
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            ControllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
            ControllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;

            _audioController.ActiveOutgoingSpeakersChangedEvent += AudioController_ActiveOutgoingSpeakersChangedEvent;
            _audioController.OutgoingAudioTransmissionStartEvent += AudioController_OutgoingAudioTransmissionStartEvent;
            _audioController.OutgoingAudioTransmissionStopEvent += AudioController_OutgoingAudioTransmissionStopEvent;
            _audioController.DevicesLockEvent += AudioController_DevicesLockEvent;
            _audioController.CurrentViewDeviceFilterEvent += AudioController_CurrentViewDeviceFilterEvent;
            _audioController.UIAvailableDevicesUpdatedEvent += AudioController_UIAvailableDevicesUpdatedEvent;
        }

        /// <summary>
        /// Do the tear down of the plugin.
        /// </summary>
        protected override void DoClose()
        {
            ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            ControllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent -= MultiWindowController_MainUIWindowManagerCreatedEvent;
            ControllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent -= MultiWindowController_MainUIWindowManagerDestroyedEvent;

            _audioController.ActiveOutgoingSpeakersChangedEvent -= AudioController_ActiveOutgoingSpeakersChangedEvent;
            _audioController.OutgoingAudioTransmissionStartEvent -= AudioController_OutgoingAudioTransmissionStartEvent;
            _audioController.OutgoingAudioTransmissionStopEvent -= AudioController_OutgoingAudioTransmissionStopEvent;
            _audioController.DevicesLockEvent -= AudioController_DevicesLockEvent;
            _audioController.CurrentViewDeviceFilterEvent -= AudioController_CurrentViewDeviceFilterEvent;
            _audioController.UIAvailableDevicesUpdatedEvent -= AudioController_UIAvailableDevicesUpdatedEvent;

            // The main window manager is released before the relay is disposed, because
            // ReleaseWorkroom calls SetNewViewItem, which can still set speakers on the relay.
            ReleaseMainWindowManager(ControllerManager.MultiWindowController.MainUIWindowManager);

            // The relay is disposed last, once no handler can reach it any more.
            _audioRelay.Dispose();
        }

        #endregion
    }
}
