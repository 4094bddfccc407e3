/*
 * Represents a microphone on a GIS map layer, tying the map item to the server's Microphone record
 * and to the map's audio controller. Creation by device id and Load from a datagram both resolve
 * the Microphone from the server configuration. After a successful load, the item is disabled when
 * it is shown in a floating window, when the audio device lock is on, or during playback outside
 * setup. Setting State to Unmuted starts listening through GisMapAudioController and switches to
 * the unmuted icon; any other state mutes and switches to the muted icon. Save pushes position and
 * then icon to the server and returns a MicrophoneDeviceMapItemData holding the Microphone.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.ServerAccess;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Microphones;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.Services;
using VideoOS.Shared.Gis;
using VideoOS.Shared.ServerAPI;
using Position = VideoOS.GisMapSharedData.DataContracts.Position;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Microphones
{
    /// <summary>
    /// Datagram type that Save returns; besides the base microphone map data it holds the resolved
    /// Microphone.
    /// </summary>
    internal sealed class MicrophoneDeviceMapItemData : MicrophoneMapItemData, ILocalDatagram
    {
        public Microphone Microphone { get; set; }
    }

    [Datagram(typeof(MicrophoneDeviceMapItemData))]
    [System.Diagnostics.DebuggerDisplay("{Name} IsSelected:{IsSelected}")]
    public class MicrophoneMapItem : DeviceMapItem, IDeviceState<MicrophoneState>, IDeletableMapItem, IDisableMapItem
    {
        /// <summary>
        /// Set by the position constructor and by Load; the constructor treats a null lookup result
        /// as an unknown microphone.
        /// </summary>
        public Microphone Microphone { get; private set; }

        protected override IDictionary<Guid, ImageSource> DeviceIcons => MicrophoneOemResourcesProvider.Instance.DeviceIcons.Value;

        protected override int DeviceIconIndex => Microphone.Icon;

        protected override Guid DeviceIconId => GetDeviceIcon(DeviceIconIndex);

        protected override MapPoint DeviceGisPoint => (MapPoint) Microphone.GisPoint;

        /// <summary>
        /// Reads the audio controller's device lock; Load disables the item while it is set.
        /// </summary>
        private bool IsAudioDevicesInLeftPaneLocked => Model.ControllerManager.AudioController.DevicesLock;

        /// <summary>
        /// True whenever the workroom's window manager is not the main window manager, which Load
        /// treats as a floating window.
        /// </summary>
        private bool IsInFloatingWindow => Model.Workroom.WindowManager is not IMainWindowManager;

        /// <summary>
        /// Combined with IsInSetupMode in Load, so playback disables the item only when the
        /// workspace is not in setup.
        /// </summary>
        private bool IsInBrowseMode => Model.Workroom.WorkSpaceController.IsPlayback;

        private bool IsInSetupMode => Model.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;

        public MicrophoneMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
        }

        public MicrophoneMapItem(IMapLayer hostLayer, MapPoint position, Guid iconId, Guid deviceId)
            : base(hostLayer, position, iconId, deviceId)
        {
            // When the id is not in the server configuration, the name falls back to the localized
            // unspecified-microphone title and the note to an empty string.
            Microphone = Layer.Model.ServerConfiguration.GetMicrophone(deviceId);
            _name = Microphone?.Name ?? Strings.MicrophoneTitleUnspecifiedMicrophone;
            Note = Microphone?.Description ?? string.Empty;
        }

        public override bool BeginEdit(MapItemEditContext context)
        {
            // Same rules as the other device items: Basic and FloatingWindow enter edit mode,
            // MicrophoneCamera, Live and Playback refuse, and unknown values throw.
            switch (context)
            {
                case MapItemEditContext.Basic:
                case MapItemEditContext.FloatingWindow:
                    return IsEditMode = true;
                case MapItemEditContext.MicrophoneCamera:
                case MapItemEditContext.Live:
                case MapItemEditContext.Playback:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(context), context, null);
            }
        }

        public override void EndEdit()
        {
            IsEditMode = false;
        }

        public async Task DeleteAsync(UIContext context)
        {
            await this.DeleteAsync<Microphone>(context).ConfigureAwait(false);
        }

        public override string Name
        {
            get => base.Name;
            // The assigned value is ignored and only a cannot-edit report is made, so the name
            // always comes from the device.
            set => this.ReportNameCouldNotBeEdited<Microphone>();
        }

        public override bool Load(object datagram, UIContext context)
        {
            // The datagram must be a MicrophoneMapItemData or derived type, or the cast throws.
            Microphone = Layer.Model.ServerConfiguration.GetMicrophone(((MicrophoneMapItemData) datagram).DeviceId);
            var data = this.GetDeviceMapItemData<MicrophoneMapItemData>(Microphone);
            
            bool result = base.Load(data, context);
            // The disable check runs only when the base load succeeded.
            if (result)
            {
                // Example: in playback with the workspace in setup, the third term is false, so
                // the item stays enabled unless it is in a floating window or the device lock is
                // on. In playback outside setup it is disabled.
                if (IsInFloatingWindow || IsAudioDevicesInLeftPaneLocked || (IsInBrowseMode && !IsInSetupMode))
                {
                    // Disable mutes the microphone before marking the item disabled.
                    Disable();
                }
            }

            return result;
        }

        public override bool CanSelect => true;

        protected override Task<bool> UpdateDevicePositionAsync(MapPoint position)
        {
            // Sends the new position for this microphone to the server, cancellable through the UI
            // context token.
            return Layer.Model.ControllerManager.ServerCommandController.UpdateMicrophonePositionAsync(Microphone.DeviceId, position, Layer.Model.UiContext.Token);
        }

        protected override void UpdateDeviceGisPoint(MapPoint position)
        {
            // Changes only the local Microphone object; the server is updated by
            // UpdateDevicePositionAsync.
            Microphone.UpdateGisPoint(position);
        }

        protected override Task<bool> UpdateDeviceIconAsync(int iconIndex)
        {
            return Layer.Model.ControllerManager.ServerCommandController.UpdateMicrophoneIconAsync(Microphone.DeviceId, iconIndex, Layer.Model.UiContext.Token);
        }

        protected override void UpdateIcon(int iconIndex)
        {
            Microphone.UpdateIcon(iconIndex);
        }

        public override object Save(UIContext context)
        {
            ExecuteAndHandleException(() =>
            {
                // Position and icon updates run in that order on a thread-pool thread, and Save
                // blocks on Wait until both complete.
                Task.Run(async () =>
                {
                    await this.UpdateDevicePositionAsync<Microphone>().ConfigureAwait(false);
                    await this.UpdateDeviceIconAsync<Microphone>().ConfigureAwait(false);
                }).Wait();
            });

            IsDirty = false;
            // The returned data pairs the live Microphone object with the item's id, icon, layer,
            // position, name and note.
            return new MicrophoneDeviceMapItemData
            {
                Microphone = Microphone,
                IconId = IconId,
                Id = Id,
                DeviceId = DeviceId,
                LayerId = Layer.Id,
                Position = (Position) Position,
                Name = Name,
                Note = Note
            };
        }

        public virtual string MicrophoneName => Name;

        public override Guid IconId
        {
            get => base.IconId;
            set
            {
                // The base id is stored before the image is looked up from it, so the image
                // matches the new id.
                base.IconId = value;
                IconImage = IconImage = GetDeviceIcon(base.IconId);
            }
        }

        public override async Task ForceActivateAsync()
        {
            await base.ForceActivateAsync();
            // The predicate restricts the device activation step to microphone layers.
            await ForceActivateDeviceIfAsync(layer => layer is MicrophoneItemsMapLayer);
        }

        protected override void EnsureDeviceLayerIsVisible()
        {
            // Throws InvalidCastException if the hosting layer is not a MicrophoneItemsMapLayer.
            var microphoneLayer = (MicrophoneItemsMapLayer) Layer;
            microphoneLayer.IsVisible = true;
            microphoneLayer.IsMicrophoneBackgroundDiskVisible = true;
            microphoneLayer.IsMicrophoneTitleVisible = true;
        }

        public MicrophoneState State
        {
            get => _state;
            set
            {
                // Side effects run only when SetProperty returns true, so assigning the current
                // state again neither listens nor mutes a second time.
                if (SetProperty(ref _state, value))
                {
                    // Only Unmuted starts listening; every other MicrophoneState value mutes the
                    // microphone and shows the muted icon.
                    if (State == MicrophoneState.Unmuted)
                    {
                        Model.GisMapAudioController.ListenToMicrophone(Microphone);
                        UpdateUnmuteState();
                    }
                    else
                    {
                        Model.GisMapAudioController.MuteMicrophone(Microphone);
                        UpdateMuteState();
                    }
                }
            }
        }

        public bool IsDisabled
        {
            get => _isDisabled;
            private set => SetProperty(ref _isDisabled, value);
        }

        private void UpdateUnmuteState()
        {
            // Maps the current icon to its unmuted counterpart; the indexer throws
            // KeyNotFoundException if that id is missing from the icon table. Assigning IconId
            // afterwards runs the override setter, which sets IconImage again from the same id.
            var newIconId = MicrophoneOemResourcesProvider.Instance.GetUnmutedMicrophoneIconId(IconId);
            IconImage = MicrophoneOemResourcesProvider.Instance.DeviceIcons.Value[newIconId];
            IconId = newIconId;
        }

        private void UpdateMuteState()
        {
            // Mirror of UpdateUnmuteState that uses the muted counterpart of the current icon.
            var newIconId = MicrophoneOemResourcesProvider.Instance.GetMutedMicrophoneIconId(IconId);
            IconImage = MicrophoneOemResourcesProvider.Instance.DeviceIcons.Value[newIconId];
            IconId = newIconId;
        }

        public void Enable()
        {
            // Clears only the flag; State stays muted until something sets it again.
            IsDisabled = false;
        }

        public void Disable()
        {
            // Muting first means a disabled microphone is not left listening, and the mute reaches
            // the audio controller only if the state changes.
            State = MicrophoneState.Muted;
            IsDisabled = true;
        }

        private bool _isDisabled;
        private MicrophoneState _state;
        private bool _disposed;

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // Runs at most once, and only for explicit disposal; a call with disposing false
            // returns without reaching base.Dispose.
            if (_disposed || !disposing) { return; }

            _disposed = true;
            base.Dispose(disposing);
        }
        #endregion
    }
}
