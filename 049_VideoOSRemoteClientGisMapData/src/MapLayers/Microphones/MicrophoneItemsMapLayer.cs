/*
 * Shows microphones as items on the smart map and keeps each item's mute and enabled state in step
 * with the audio controller and the workspace mode. The constructors subscribe to the layer's own
 * property changes, workspace state and mode events, mute and unmute notifications, device lock
 * events and audio connection loss. Dispose removes exactly those handlers. LoadAsync, Save and
 * RollbackUnsavedData carry the two display flags on the layer datagram alongside the base layer
 * data. Hiding or showing the layer mutes or listens to the unmuted microphones, and the context
 * menu command toggles the one selected microphone through the audio controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.AudioController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.OemResources;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Microphones;
using VideoOS.RemoteClient.GisMapData.Common.EventsArgs;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.VisibilityManagement;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.Microphones
{
    /// <summary>
    /// LoadAsync and RollbackUnsavedData cast their datagram to the type named here, so any
    /// datagram handed to them must be of this type.
    /// </summary>
    [Datagram(typeof(MicrophoneItemsLayerData))]
    public class MicrophoneItemsMapLayer : DeviceSubscriptionMapItemLayer, IBackgroundDiskToggleable, ITitleToggleable
    {
        /// <summary>
        /// Set on the first disposing call so a second Dispose does not unsubscribe again or
        /// dispose the base twice.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Identifier returned by ClusterIconId for the icon of clustered microphone items.
        /// </summary>
        public static Guid ClusterImageId = Guid.Parse("C397D6C1-F69E-4710-8570-3BC257D28622");

        /// <summary>
        /// Uses the model's own indexer; the other overload lets a caller pass a different one.
        /// </summary>
        public MicrophoneItemsMapLayer(
            [NotNull] IGisMapModel model,
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
            : this(model, alarmsNotificationSubscriber, model.Indexer)
        { }

        public MicrophoneItemsMapLayer(
            [NotNull] IGisMapModel model,
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber,
            IBuildingsAwareIndexer indexer)
            : base(model, PredefinedLayerSeedIds.MicrophoneLayerSeedId, alarmsNotificationSubscriber, indexer)
        {
            // Name is read with the fixed en-US culture so it does not depend on the UI language;
            // the localized text goes into OverwrittenName.
            Name = Strings.ResourceManager.GetString("MicrophoneItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("MicrophoneItemsMapLayerName", model.UiContext.CurrentUICulture);
            RepositoryLoadState = LoadStates.DataReady;

            // Each subscription below has a matching removal in Dispose; adding one here without
            // removing it there keeps this layer reachable from the controllers after disposal.
            PropertyChanged += OnPropertyChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            GisMapAudioController.OnUpdateMutedMicrophonesRaised += GisMapAudioController_OnUpdateMutedMicrophonesRaised;
            GisMapAudioController.OnUpdateUnmutedMicrophonesRaised += GisMapAudioController_OnUpdateUnmutedMicrophonesRaised;
            ControllerManager.AudioController.DevicesLockEvent += AudioController_OnDevicesLockEvent;
            ControllerManager.AudioController.AudioPlayerComponentOnConnectionLost += AudioController_OnAudioPlayerComponentOnConnectionLost;

            // Creates ToggleListenMuteMicrophoneCommand; the command stays null until this runs.
            PrepareContextMenu();
        }

        /// <summary>
        /// These accessors read through Model on every use rather than caching the controllers.
        /// </summary>
        [NotNull]
        private IGisMapAudioController GisMapAudioController => Model.GisMapAudioController;

        [NotNull]
        private IControllerManager ControllerManager => Model.ControllerManager;

        [NotNull]
        private IWorkroom Workroom => Model.Workroom;

        /// <summary>
        /// Cast throws if Items holds anything that is not a MicrophoneMapItem, so every item of
        /// this layer is expected to be one.
        /// </summary>
        [NotNull]
        private IEnumerable<MicrophoneMapItem> MicrophoneMapItems => Items.Cast<MicrophoneMapItem>();

        /// <summary>
        /// Filtered lazily, so each enumeration reflects the items' current State.
        /// </summary>
        [NotNull]
        private IEnumerable<MicrophoneMapItem> UnmutedMicrophoneMapItems =>
            MicrophoneMapItems.Where(microphoneMapItem => microphoneMapItem.State == MicrophoneState.Unmuted);

        /// <summary>
        /// Any window manager other than the main window's counts as floating; workspace changes
        /// are then ignored.
        /// </summary>
        private bool IsInFloatingWindow => !(Workroom.WindowManager is IMainWindowManager);

        private bool IsInBrowseMode => Workroom.WorkSpaceController.IsPlayback;

        private bool IsInSetupMode => Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;

        private bool IsInLiveMode => Workroom.WorkSpaceController.IsLive;

        #region fields and properties
        private bool _isMicrophoneBackgroundDiskVisible = true;

        /// <summary>
        /// SetProperty returns true only when the value changes, and the OR keeps IsDirty set once
        /// raised; writing the current value leaves IsDirty as it was.
        /// </summary>
        [Datafield]
        public bool IsMicrophoneBackgroundDiskVisible
        {
            get => _isMicrophoneBackgroundDiskVisible;
            set => IsDirty |= SetProperty(ref _isMicrophoneBackgroundDiskVisible, value);
        }

        private bool _isMicrophoneTitleVisible = true;

        [Datafield]
        public bool IsMicrophoneTitleVisible
        {
            get => _isMicrophoneTitleVisible;
            set => IsDirty |= SetProperty(ref _isMicrophoneTitleVisible, value);
        }
        #endregion

        public override Guid ClusterIconId => ClusterImageId;

        /// <summary>
        /// Icons shared through the singleton provider; the lazy Value is built on first access.
        /// </summary>
        public override IDictionary<Guid, System.Windows.Media.ImageSource> DeviceIcons =>
            MicrophoneOemResourcesProvider.Instance.DeviceIcons.Value;

        public IDictionary<Guid, System.Windows.Media.ImageSource> MutedMicrophoneIcons =>
            MicrophoneOemResourcesProvider.Instance.MutedMicrophoneIcons.Value;

        /// <summary>
        /// First throws if the provider has no device icons, so at least one must exist.
        /// </summary>
        public override Guid DefaultDeviceIconId => MicrophoneOemResourcesProvider.Instance.DeviceIcons.Value.First().Key;

        /// <summary>
        /// The flags are set through their properties, so a loaded value differing from the current
        /// one raises change notifications and sets IsDirty before the base loads items.
        /// </summary>
        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            var dg = (MicrophoneItemsLayerData)datagram;

            IsMicrophoneBackgroundDiskVisible = dg.IsMicrophoneBackgroundDiskVisible;
            IsMicrophoneTitleVisible = dg.IsMicrophoneTitleVisible;

            return await base.LoadAsync(datagram, context);
        }

        public override object Save(UIContext context)
        {
            // The base builds the datagram; this layer only adds its two flags to it.
            var dg = (MicrophoneItemsLayerData)base.Save(context);
            dg.IsMicrophoneBackgroundDiskVisible = IsMicrophoneBackgroundDiskVisible;
            dg.IsMicrophoneTitleVisible = IsMicrophoneTitleVisible;
            return dg;
        }

        /// <summary>
        /// Removal goes through the shared device helper typed for microphone items.
        /// </summary>
        public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context) =>
            DeleteDeviceMapItems<MicrophoneMapItem, Microphone>(items, context);

        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            // Only microphones that have a map position are loaded, taken from the recorders in
            // the server configuration.
            var microphones = Model.ModelController.GetMicrophonesWithPosition(Model.ServerConfiguration.Recorders);
            return LoadDeviceMapItemsAsync<MicrophoneMapItem, MicrophoneMapItemData>(context, microphones);
        }

        internal override void RollbackUnsavedData(MapLayerData datagram)
        {
            // Base rollback first, then the flags restored from the same saved datagram.
            base.RollbackUnsavedData(datagram);
            var dg = (MicrophoneItemsLayerData)datagram;
            IsMicrophoneBackgroundDiskVisible = dg.IsMicrophoneBackgroundDiskVisible;
            IsMicrophoneTitleVisible = dg.IsMicrophoneTitleVisible;
        }

        /// <summary>
        /// Goes through the property, so a change notifies bindings and marks the layer dirty.
        /// </summary>
        public void SetMicrophoneBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
        {
            IsMicrophoneBackgroundDiskVisible = value;
        }

        public void SetMicrophoneTitleVisibility(bool value, bool updateViewPoint = true)
        {
            IsMicrophoneTitleVisible = value;
        }

        /// <summary>
        /// The interface members below forward to the microphone-specific members so generic
        /// toggling code and this layer share one state.
        /// </summary>
        public bool IsBackgroundDiskVisible => IsMicrophoneBackgroundDiskVisible;

        public void SetBackgroundDiskVisibility(bool value, bool updateViewPoint = true) =>
            SetMicrophoneBackgroundDiskVisibility(value, updateViewPoint);

        public bool IsTitleVisible => IsMicrophoneTitleVisible;

        public void SetTitleVisibility(bool value, bool updateViewPoint = true) =>
            SetMicrophoneTitleVisibility(value, updateViewPoint);

        /// <summary>
        /// Setting null on every microphone item removes all outlines at once.
        /// </summary>
        public void ClearAllItemOutlines()
        {
            foreach (var item in Items.OfType<MicrophoneMapItem>())
            {
                item.ItemOutlines = null;
            }
        }

        /// <summary>
        /// Only the first item with the given device id is updated; the loop stops there, and an
        /// unknown id changes nothing.
        /// </summary>
        public void SetMicrophoneItemOutlines(Guid deviceId, List<ItemOutline> itemOutlines)
        {
            foreach (var item in Items.OfType<MicrophoneMapItem>())
            {
                if (item.DeviceId == deviceId)
                {
                    item.ItemOutlines = itemOutlines;
                    return;
                }
            }
        }

        /// <summary>
        /// Select is deferred, so no item is created and postCreationAction is not called until the
        /// result is enumerated, and enumerating it twice creates a second set of items and runs
        /// the action again.
        /// </summary>
        public virtual IEnumerable<MicrophoneMapItem> ItemsFactory(
            [NotNull] IEnumerable<Guid> microphoneDeviceIds,
            Common.MapPoint gisPoint,
            [NotNull] Action<MicrophoneMapItem> postCreationAction)
        {
            microphoneDeviceIds.NullCheck();
            postCreationAction.NullCheck();

            return microphoneDeviceIds.Select(deviceId =>
            {
                var microphoneMapItem = new MicrophoneMapItem(this, gisPoint, DefaultDeviceIconId, deviceId);
                postCreationAction(microphoneMapItem);
                return microphoneMapItem;
            });
        }

        /// <summary>
        /// The product name is formatted into both the single and multiple text variants with the
        /// current culture.
        /// </summary>
        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
        {
            var productName = OemResourceController.Instance.ManagementClientProductName;
            var caption = multipleItems
                              ? Strings.ItemDeleteCaption_RemoveMicrophoneMultiSelection
                              : Strings.ItemDeleteCaption_RemoveMicrophone;
            var text = multipleItems
                           ? string.Format(CultureInfo.CurrentCulture, Strings.ItemDeleteText_MultipleMicrophones, productName)
                           : string.Format(CultureInfo.CurrentCulture, Strings.ItemDeleteText_SingleMicrophone, productName);
            return (caption, text);
        }

        #region private functions

        #region layer visibility management
        /// <summary>
        /// The visibility change is queued on the dispatcher, so the sound update runs later and
        /// reads IsVisible at that time rather than when the event fired.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsVisible))
            {
                Model.Dispatcher.BeginInvoke(new Action(OnIsVisiblePropertyChanged));
            }
        }

        private void OnIsVisiblePropertyChanged()
        {
            if (IsVisible)
            {
                ActivateSound();
            }
            else
            {
                DeactivateSound();
            }
        }
        #endregion

        #region handle sound
        /// <summary>
        /// Only items shown as unmuted start listening; muted items stay silent when the layer
        /// becomes visible.
        /// </summary>
        private void ActivateSound()
        {
            UnmutedMicrophoneMapItems.ToList().ForEach(microphoneMapItem =>
            {
                GisMapAudioController.ListenToMicrophone(microphoneMapItem.Microphone);
            });
        }

        /// <summary>
        /// Mutes the audio of unmuted items through the controller; the items' own State is not
        /// changed here.
        /// </summary>
        private void DeactivateSound()
        {
            UnmutedMicrophoneMapItems.ToList().ForEach(microphoneMapItem =>
            {
                GisMapAudioController.MuteMicrophone(microphoneMapItem.Microphone);
            });
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            SetMicrophoneMapItemsStateFromWorkspaceState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            SetMicrophoneMapItemsStateFromWorkspaceState();
        }

        /// <summary>
        /// The checks run in order setup, browse, live, so setup wins if more than one holds; if
        /// none holds, nothing changes.
        /// </summary>
        private void SetMicrophoneMapItemsStateFromWorkspaceState()
        {
            if (IsInFloatingWindow)
            {
                return;
            }

            if (IsInSetupMode)
            {
                // In setup the items are enabled and then every unmuted item is set to Muted, so
                // no item is left shown as listening.
                EnableDisabledMicrophoneMapItems();
                MuteUnmutedMicrophoneMapItems();
            }
            else if (IsInBrowseMode)
            {
                DisableEnabledMicrophoneMapItems();
            }
            else if (IsInLiveMode)
            {
                EnableDisabledMicrophoneMapItems();
            }
        }

        private void MuteUnmutedMicrophoneMapItems()
        {
            UnmutedMicrophoneMapItems.ToList().ForEach(micMapItem => { micMapItem.State = MicrophoneState.Muted; });
        }

        /// <summary>
        /// Both audio notifications share UpdateMicrophonesState and differ only in the target
        /// state.
        /// </summary>
        private void GisMapAudioController_OnUpdateUnmutedMicrophonesRaised(object sender, UpdateMicrophonesEventArgs e)
        {
            UpdateMicrophonesState(e.DeviceIds, MicrophoneState.Unmuted);
        }

        private void GisMapAudioController_OnUpdateMutedMicrophonesRaised(object sender, UpdateMicrophonesEventArgs e)
        {
            UpdateMicrophonesState(e.DeviceIds, MicrophoneState.Muted);
        }

        /// <summary>
        /// Each id is matched against the first item whose microphone has that device id; ids with
        /// no item on this layer are skipped, e.g. ids A and B with only A on the map set only A.
        /// </summary>
        private void UpdateMicrophonesState(
            [NotNull] IReadOnlyCollection<Guid> deviceIds,
            MicrophoneState microphoneState)
        {
            deviceIds.NullCheck();

            // An empty id list returns before any item list is built.
            if (!deviceIds.Any()) return;

            foreach (var id in deviceIds)
            {
                var micMapItem = MicrophoneMapItems.ToList()
                    .FirstOrDefault(mmi => mmi.Microphone.DeviceId == id);

                if (micMapItem != null)
                {
                    micMapItem.State = microphoneState;
                }
            }
        }

        /// <summary>
        /// Lock events are ignored in browse mode, leaving the items as the workspace handling set
        /// them.
        /// </summary>
        private void AudioController_OnDevicesLockEvent(object sender, DevicesLockEventArgs e)
        {
            if (IsInBrowseMode)
            {
                return;
            }

            if (e.Locked)
            {
                DisableEnabledMicrophoneMapItems();
            }
            else
            {
                EnableDisabledMicrophoneMapItems();
            }
        }

        private void DisableEnabledMicrophoneMapItems()
        {
            // ActiveIncomingMicrophones is read before the items are disabled and written back
            // afterwards, so it holds the same value once the Disable calls finish.
            var activeIncomingMic = ControllerManager.AudioController.ActiveIncomingMicrophones;
            MicrophoneMapItems.ToList().Where(m => !m.IsDisabled).ForEach(mic => mic.Disable());
            ControllerManager.AudioController.ActiveIncomingMicrophones = activeIncomingMic;
        }

        private void EnableDisabledMicrophoneMapItems()
        {
            MicrophoneMapItems.ToList().Where(m => m.IsDisabled).ForEach(mic => mic.Enable());
        }

        /// <summary>
        /// SingleOrDefault throws if two unmuted items share the device id; with no unmuted match
        /// nothing is muted and no notification is posted.
        /// </summary>
        private void AudioController_OnAudioPlayerComponentOnConnectionLost(
            object sender, OnDeviceConnectionLostEventArgs e)
        {
            var microphone = MicrophoneMapItems.ToList().SingleOrDefault(
                m => m.DeviceId == e.DeviceId && m.State == MicrophoneState.Unmuted);

            if (microphone != null)
            {
                microphone.State = MicrophoneState.Muted;
                // A closable error message tells the user the microphone's connection was lost.
                ShowNotification(Strings.MicrophoneConnectionLost, SmartClientMessageDataType.Error,
                                 SmartClientMessageDataPriority.Normal, true);
            }
        }

        private static void ShowNotification(string text, SmartClientMessageDataType type,
                                             SmartClientMessageDataPriority priority, bool isClosable)
        {
            // A fresh object as MessageId makes each posted message distinct from every other.
            var message = new Message("SmartClient.SmartClientMessageCommand")
            {
                Data = new SmartClientMessageData()
                {
                    MessageId = new object(),
                    MessageType = type,
                    Priority = priority,
                    Message = text,
                    IsClosable = isClosable
                }
            };

            EnvironmentManager.Instance.PostMessage(message);
        }
        #endregion

        /// <summary>
        /// Only a disposing call with no earlier disposal unsubscribes; a finalizer-path call
        /// returns without reaching the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Mirrors the constructor's subscriptions one by one.
            PropertyChanged -= OnPropertyChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            GisMapAudioController.OnUpdateMutedMicrophonesRaised -= GisMapAudioController_OnUpdateMutedMicrophonesRaised;
            GisMapAudioController.OnUpdateUnmutedMicrophonesRaised -= GisMapAudioController_OnUpdateUnmutedMicrophonesRaised;
            ControllerManager.AudioController.DevicesLockEvent -= AudioController_OnDevicesLockEvent;
            ControllerManager.AudioController.AudioPlayerComponentOnConnectionLost -= AudioController_OnAudioPlayerComponentOnConnectionLost;

            base.Dispose(disposing);
        }

        #endregion

        #region Context menu commands

        /// <summary>
        /// Set once by PrepareContextMenu; private setter keeps it fixed for bindings.
        /// </summary>
        public ICommand ToggleListenMuteMicrophoneCommand { get; private set; }

        private void PrepareContextMenu()
        {
            // Loads the context menu items that bind to this command and the IsMicrophone
            // properties below.
            AddResourceDictionary("resources/ContextMenu/MicrophoneMapItemContextMenuItems.xaml");

            // The command passes the selected microphone together with its current state, letting
            // the controller choose between listening and muting.
            ToggleListenMuteMicrophoneCommand = new DelegateCommand(
                _ =>
                {
                    Model.GisMapAudioController.ToggleMicrophoneStateAsync(
                        GetMicrophone(GetSelectedSingleMicrophone()), GetMicrophoneState(GetSelectedSingleMicrophone()));
                }
            );
        }
        /// <summary>
        /// Single throws unless exactly one item is selected, so the command relies on a single
        /// selection.
        /// </summary>
        private MicrophoneMapItem GetSelectedSingleMicrophone()
        {
            return (MicrophoneMapItem)SelectedItems.Single();
        }

        private Microphone GetMicrophone(MicrophoneMapItem mic)
        {
            return mic.Microphone;
        }
        private MicrophoneState GetMicrophoneState(MicrophoneMapItem mic)
        {
            return mic.State;
        }

        /// <summary>
        /// With no single selection this returns false, which makes IsMicrophoneUnmuted true in
        /// that case.
        /// </summary>
        public bool IsMicrophoneMuted
        {
            get
            {
                if (!SingleSelection) return false;

                var mic = (MicrophoneMapItem)SelectedItems.Single();
                return mic.State == MicrophoneState.Muted;
            }
        }

        public bool IsMicrophoneUnmuted => !IsMicrophoneMuted;

        /// <summary>
        /// Also false without a single selection, so IsMicrophoneEnabled then reads true.
        /// </summary>
        public bool IsMicrophoneDisabled
        {
            get
            {
                if (!SingleSelection) return false;

                var mic = (MicrophoneMapItem)SelectedItems.Single();
                return mic.IsDisabled;
            }
        }

        public bool IsMicrophoneEnabled => !IsMicrophoneDisabled;

        /// <summary>
        /// Base menu data first, then the building level items with the microphone-specific
        /// caption.
        /// </summary>
        public override ContextMenuData GetContextMenuData(ISelectableMapItem clickedItem, List<ISelectableMapItem> selectedItems, Func<string, object> resourceLookup)
        {
            var contextMenuData = base.GetContextMenuData(clickedItem, selectedItems, resourceLookup);

            return AddBuildingLevelContextMenuItems(Strings.ContextMenu_BuildingMicrophoneVisibleOnLevels, clickedItem, contextMenuData);
        }

        #endregion
    }
}
