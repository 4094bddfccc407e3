/*
 * Places an input device on a GIS map layer and keeps the map item in step with the server's Input
 * record. The position constructor looks the Input up in the server configuration by device id,
 * and Load does the same lookup from a datagram's DeviceId before passing data built from that
 * Input to the base class. Position and icon changes go to the server through the
 * ServerCommandController. Save pushes both and returns an InputDeviceMapItemData that carries the
 * Input object. The name mirrors the device and cannot be edited, and editing is allowed only in
 * the basic and floating-window contexts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.ServerAccess;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.Services;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.Gis;
using VideoOS.Shared.ServerAPI;
using Position = VideoOS.GisMapSharedData.DataContracts.Position;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Inputs
{
    /// <summary>
    /// Datagram type that Save returns; besides the base input map data it holds the resolved
    /// Input.
    /// </summary>
    internal sealed class InputDeviceMapItemData : InputMapItemData, ILocalDatagram
    {
        public Input Input { get; set; }
    }

    [Datagram(typeof(InputDeviceMapItemData))]
    [System.Diagnostics.DebuggerDisplay("{Name} IsSelected:{IsSelected}")]
    public class InputMapItem : DeviceMapItem, IDeletableMapItem
    {
        /// <summary>
        /// Set by the position constructor and by Load from ServerConfiguration.GetInput; the
        /// constructor treats a null result as an unknown device.
        /// </summary>
        public Input Input { get; private set; }

        protected override MapPoint DeviceGisPoint => (MapPoint) Input.GisPoint;

        protected override IDictionary<Guid, ImageSource> DeviceIcons => InputOemResourcesProvider.Instance.DeviceIcons.Value;

        /// <summary>
        /// Icon index stored on the Input; DeviceIconId maps it to an icon id through
        /// GetDeviceIcon, and DeviceIcons supplies the image table from the input resources
        /// provider.
        /// </summary>
        protected override int DeviceIconIndex => Input.Icon;

        protected override Guid DeviceIconId => GetDeviceIcon(DeviceIconIndex);


        public InputMapItem([NotNull] IMapLayer hostLayer, MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
        }
        public InputMapItem([NotNull] IMapLayer hostLayer, MapPoint position, Guid iconId, Guid deviceId)
            : base(hostLayer, position, iconId, deviceId)
        {
            // A device id missing from the server configuration leaves Input null, so the name
            // falls back to the localized unspecified-input title and the note to an empty string.
            Input = Layer.Model.ServerConfiguration.GetInput(deviceId);
            _name = Input?.Name ?? Strings.InputTitleUnspecifiedInput;
            Note = Input?.Description ?? string.Empty;
        }

        public async Task DeleteAsync(UIContext context)
        {
            await this.DeleteAsync<Input>(context).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends this input's new position to the server, cancellable through the UI context token.
        /// </summary>
        protected override Task<bool> UpdateDevicePositionAsync(MapPoint position)
        {
            return Layer.Model.ControllerManager.ServerCommandController.UpdateInputPositionAsync(Input.DeviceId, position, Layer.Model.UiContext.Token);
        }

        /// <summary>
        /// Updates only the local Input object; the server call is made by
        /// UpdateDevicePositionAsync.
        /// </summary>
        protected override void UpdateDeviceGisPoint(MapPoint position)
        {
            Input.UpdateGisPoint(position);
        }

        protected override Task<bool> UpdateDeviceIconAsync(int iconIndex)
        {
            return Layer.Model.ControllerManager.ServerCommandController.UpdateInputIconAsync(Input.DeviceId, iconIndex, Layer.Model.UiContext.Token);
        }

        protected override void UpdateIcon(int iconIndex)
        {
            Input.UpdateIcon(iconIndex);
        }

        public override object Save(UIContext context)
        {
            ExecuteAndHandleException(() =>
            {
                // The position update and then the icon update run one after the other on a
                // thread-pool thread, and Wait blocks Save until both have finished.
                Task.Run(async () =>
                {
                    await this.UpdateDevicePositionAsync<Input>().ConfigureAwait(false);
                    await this.UpdateDeviceIconAsync<Input>().ConfigureAwait(false);
                }).Wait();
            });

            IsDirty = false;
            // The returned data pairs the live Input object with the item's own id, icon, layer,
            // position, name and note.
            return new InputDeviceMapItemData
            {
                Input = Input,
                IconId = IconId,
                Id = Id,
                DeviceId = DeviceId,
                LayerId = Layer.Id,
                Position = (Position) Position,
                Name = Name,
                Note = Note
            };
        }

        public override string Name
        {
            get => base.Name;
            // The value is discarded: the setter only reports that the name cannot be edited, so
            // the name stays the device's own.
            set => this.ReportNameCouldNotBeEdited<Input>();
        }

        public virtual string InputName => Name;

        public override bool CanSelect => true;

        public override bool Load(object datagram, UIContext context)
        {
            // The datagram must be an InputMapItemData or a derived type such as
            // InputDeviceMapItemData, or the cast throws.
            Input = Layer.Model.ServerConfiguration.GetInput(((InputMapItemData) datagram).DeviceId);
            var data = this.GetDeviceMapItemData<InputMapItemData>(Input);
            
            bool result = base.Load(data, context);
            return result;
        }

        public override Guid IconId
        {
            get => base.IconId;
            set
            {
                // The base id is stored first so that the image is looked up from the new id.
                base.IconId = value;
                IconImage = GetDeviceIcon(base.IconId);
            }
        }

        public override bool BeginEdit(MapItemEditContext context)
        {
            // Basic and FloatingWindow turn edit mode on and return true; MicrophoneCamera, Live
            // and Playback refuse without changing state; any other value throws.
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

        public override async Task ForceActivateAsync()
        {
            await base.ForceActivateAsync();
            // The base activation runs first; the device step then gets a predicate that matches
            // only input layers.
            await ForceActivateDeviceIfAsync(layer => layer is InputItemsMapLayer);
        }

        protected override void EnsureDeviceLayerIsVisible()
        {
            // Throws InvalidCastException if the item is hosted by any layer that is not an
            // InputItemsMapLayer.
            var inputLayer = (InputItemsMapLayer) Layer;
            inputLayer.IsVisible = true;
            inputLayer.IsInputTitleVisible = true;
            inputLayer.IsInputBackgroundDiskVisible = true;
        }
    }
}
