/*
 * Represents an output device on a GIS map layer, linked to the server's Output record. Creation
 * by device id and Load from a datagram resolve the Output from the server configuration. After a
 * successful load, the item is disabled in a floating window, under the audio device lock, or in
 * playback outside setup. Setting State to Activated switches to the activated icon, triggers the
 * output on the server and schedules a return to Deactivated after ACTIVATED_SECONDS. Deactivation
 * only switches the icon back. Save pushes position and then icon to the server and returns an
 * OutputDeviceMapItemData holding the Output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Outputs;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.Services;
using VideoOS.Shared.Gis;
using VideoOS.Shared.ServerAPI;
using Position = VideoOS.GisMapSharedData.DataContracts.Position;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Outputs
{
    [Datagram(typeof(OutputDeviceMapItemData))]
    [DebuggerDisplay("{Name} IsSelected:{IsSelected}")]
    public class OutputMapItem : DeviceMapItem, IDeviceState<OutputState>, IDeletableMapItem, IDisableMapItem
    {
        /// <summary>
        /// Length of the activation pulse: after this many seconds, the State setter's delayed
        /// continuation sets State back to Deactivated.
        /// </summary>
        private static readonly double ACTIVATED_SECONDS = 1.0;
        /// <summary>
        /// Set by the position constructor and by Load; the constructor treats a null lookup result
        /// as an unknown output.
        /// </summary>
        public Output Output { get; private set; }

        protected override IDictionary<Guid,ImageSource> DeviceIcons => OutputOemResourcesProvider.Instance.DeviceIcons.Value;

        protected override int DeviceIconIndex => Output.Icon;

        protected override Guid DeviceIconId => GetDeviceIcon(DeviceIconIndex);

        protected override MapPoint DeviceGisPoint => (MapPoint) Output.GisPoint;

        /// <summary>
        /// Load disables the item while the audio controller's device lock is set.
        /// </summary>
        private bool IsAudioDevicesInLeftPaneLocked => Model.ControllerManager.AudioController.DevicesLock;

        /// <summary>
        /// True whenever the window manager is not the main one, which Load treats as a floating
        /// window.
        /// </summary>
        private bool IsInFloatingWindow => Model.Workroom.WindowManager is not IMainWindowManager;

        private bool IsInBrowseMode => Model.Workroom.WorkSpaceController.IsPlayback;

        private bool IsInSetupMode => Model.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;

        public OutputMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
        }

        public OutputMapItem(IMapLayer hostLayer, MapPoint position, Guid iconId, Guid deviceId)
            : base(hostLayer, position, iconId, deviceId)
        {
            // A device id not found in the server configuration gives the localized
            // unspecified-output name and an empty note.
            Output = Layer.Model.ServerConfiguration.GetOutput(deviceId);
            _name = Output?.Name ?? Strings.OutputTitleUnspecifiedOutput;
            Note = Output?.Description ?? string.Empty;
        }

        public override bool BeginEdit(MapItemEditContext context)
        {
            // Basic and FloatingWindow enter edit mode and return true; MicrophoneCamera, Live and
            // Playback return false; any other value throws.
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
            await this.DeleteAsync<Output>(context).ConfigureAwait(false);
        }

        public override string Name
        {
            get => base.Name;
            // Ignores the value and only reports that the name cannot be edited, so the name stays
            // the device's own.
            set => this.ReportNameCouldNotBeEdited<Output>();
        }


        public override bool Load(object datagram, UIContext context)
        {
            // The datagram must be an OutputMapItemData or derived type, or the cast throws.
            Output = this.Layer.Model.ServerConfiguration.GetOutput(((OutputMapItemData) datagram).DeviceId);
            var data = this.GetDeviceMapItemData<OutputMapItemData>(Output);
            
            bool result = base.Load(data, context);
            if (result)
            {
                // Example: playback with the workspace in setup keeps the item enabled unless it
                // is in a floating window or the device lock is on. Playback outside setup
                // disables it.
                if (IsInFloatingWindow || IsAudioDevicesInLeftPaneLocked || (IsInBrowseMode && !IsInSetupMode))
                {
                    Disable();
                }
            }

            return result;
        }

        public override bool CanSelect => true;

        protected override Task<bool> UpdateDevicePositionAsync(MapPoint position)
        {
            // Sends the output's new position to the server, cancellable through the UI context
            // token.
            return Layer.Model.ControllerManager.ServerCommandController.UpdateOutputPositionAsync(Output.DeviceId, position, Layer.Model.UiContext.Token);
        }

        protected override void UpdateDeviceGisPoint(MapPoint position)
        {
            // Changes only the local Output object; the server call is UpdateDevicePositionAsync.
            Output.UpdateGisPoint(position);
        }

        protected override Task<bool> UpdateDeviceIconAsync(int iconIndex)
        {
            return Layer.Model.ControllerManager.ServerCommandController.UpdateOutputIconAsync(Output.DeviceId, iconIndex, Layer.Model.UiContext.Token);
        }

        protected override void UpdateIcon(int iconIndex)
        {
            Output.UpdateIcon(iconIndex);
        }

        public override object Save(UIContext context)
        {
            ExecuteAndHandleException(() =>
            {
                // Runs the position update and then the icon update on a thread-pool thread; Wait
                // blocks Save until both finish.
                Task.Run(async () =>
                {
                    await this.UpdateDevicePositionAsync<Output>().ConfigureAwait(false);
                    await this.UpdateDeviceIconAsync<Output>().ConfigureAwait(false);
                }).Wait();
            });

            IsDirty = false;
            // The returned data pairs the live Output object with the item's own id, icon, layer,
            // position, name and note.
            return new OutputDeviceMapItemData
            {
                Output = Output,
                IconId = IconId,
                Id = Id,
                DeviceId = DeviceId,
                LayerId = Layer.Id,
                Position = (Position) Position,
                Name = Name,
                Note = Note
            };
        }

        public virtual string OutputName => Name;

        public override Guid IconId
        {
            get => base.IconId;
            set
            {
                // The base id is stored before the image is looked up, so the image follows the
                // new id.
                base.IconId = value;
                IconImage = IconImage = GetDeviceIcon(base.IconId);
            }
        }

        public override async Task ForceActivateAsync()
        {
            await base.ForceActivateAsync();
            // The predicate limits the device activation step to output layers.
            await ForceActivateDeviceIfAsync(layer => layer is OutputItemsMapLayer);
        }

        protected override void EnsureDeviceLayerIsVisible()
        {
            // Throws InvalidCastException if the hosting layer is not an OutputItemsMapLayer.
            var outputLayer = (OutputItemsMapLayer) Layer;
            outputLayer.IsVisible = true;
            outputLayer.IsOutputBackgroundDiskVisible = true;
            outputLayer.IsOutputTitleVisible = true;
        }

        public OutputState State
        {
            get => _state;
            set
            {
                // Side effects run only when SetProperty returns true, so setting Activated while
                // already activated neither triggers again nor schedules another reset.
                if (SetProperty(ref _state, value))
                {
                    if (State == OutputState.Activated)
                    {
                        // The icon is switched before the server trigger is sent.
                        UpdateActivateState();
                        Layer.Model.ControllerManager.ServerCommandController.AsyncOutputTrigger(Output.DeviceId, null, true);
                        // The delay is not awaited, so the setter returns at once. About one
                        // second later the continuation runs on a thread-pool thread and sets
                        // Deactivated through this setter, restoring the icon. If State is already
                        // Deactivated by then, for example after Disable, the reset changes
                        // nothing.
                        Task.Delay(TimeSpan.FromSeconds(ACTIVATED_SECONDS))
                            .ContinueWith(t =>
                            {
                                State = OutputState.Deactivated;
                            });
                    }
                    else
                    {
                        // Deactivation only restores the icon; no server call is made on this
                        // path.
                        UpdateDeactivateState();
                    }
                }
            }
        }

        public bool IsDisabled
        {
            get => _isDisabled;
            private set => SetProperty(ref _isDisabled, value);
        }

        private void UpdateActivateState()
        {
            // Maps the current icon to its activated counterpart; the indexer throws
            // KeyNotFoundException if that id is missing. Assigning IconId afterwards runs the
            // override setter, which looks up the image again.
            var newIconId = OutputOemResourcesProvider.Instance.GetActivatedOutputIconId(IconId);
            IconImage = OutputOemResourcesProvider.Instance.DeviceIcons.Value[newIconId];
            IconId = newIconId;
        }
        private void UpdateDeactivateState()
        {
            // Mirror of UpdateActivateState that uses the deactivated counterpart of the current
            // icon.
            var newIconId = OutputOemResourcesProvider.Instance.GetDeactivatedOutputIconId(IconId);
            IconImage = OutputOemResourcesProvider.Instance.DeviceIcons.Value[newIconId];
            IconId = newIconId;
        }

        public void Enable()
        {
            // Clears only the flag and leaves State unchanged.
            IsDisabled = false;
        }

        public void Disable()
        {
            // Forces Deactivated before marking the item disabled, which changes only the icon
            // because deactivation makes no server call.
            State = OutputState.Deactivated;
            IsDisabled = true;
        }

        private bool _isDisabled;
        private OutputState _state;
        private bool _disposed;

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // Runs at most once and only for explicit disposal; a call with disposing false
            // returns before base.Dispose.
            if (_disposed || !disposing) { return; }

            _disposed = true;
            base.Dispose(disposing);
        }
        #endregion        
    }
}
