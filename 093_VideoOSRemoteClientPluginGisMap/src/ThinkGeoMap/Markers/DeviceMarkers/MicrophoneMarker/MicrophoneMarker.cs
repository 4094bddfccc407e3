/*
 * Places a microphone map item on the map as a marker drawn by a MicrophoneMarkerContent, and
 * converts the item's latitude/longitude position for the base marker. Edit mode start and end are
 * passed to that content, which opens or closes its edit popup. Outside setup mode, a double click
 * on an enabled microphone does one of two things. If the user lacks live access, it posts a
 * high-priority error message. Otherwise it asks the audio controller to toggle the microphone's
 * state.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using BingMapPoint = ThinkGeo.Core.PointShape;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using SmartClientMessageDataType = VideoOS.Platform.Messaging.SmartClientMessageDataType;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.MicrophoneMarker
{
    /// <summary>
    /// A <see cref="MapItemMarkerBase{TMapItem}"/> specialized to use <see cref="MicrophoneMarkerContent"/> markers,
    /// including logic to handle <see cref="MicrophoneMapItem"/>.
    /// </summary>
    internal sealed class MicrophoneMarker : MapItemMarkerBase<MicrophoneMapItem>
    {
        /// <summary>
        /// Both controllers are read from Model on every access rather than stored in fields.
        /// </summary>
        [NotNull]
        private IGisMapAudioController GisMapAudioController => Model.GisMapAudioController;
        [NotNull]
        private IInteractionStateController InteractionStateController => Model.InteractionStateController;

        /// <inheritdoc />
        protected override InteractionState[] ActiveInteractionStates { get; } =
        {
            InteractionState.Navigation,
            InteractionState.ItemSelection
        };

        /// <inheritdoc />
        public override bool SupportsDoubleClick => 
            InteractionStateController.ActiveInteractionState is InteractionState.Navigation or InteractionState.ItemSelection;

        public override bool IsPermanentMarker => false;

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="host">Host of this marker.</param>
        /// <param name="microphoneMapItem">The <see cref="MicrophoneMapItem"/> that represents the microphone.</param>
        /// <param name="mapExtentManager">The <see cref="IThinkGeoMapExtentManager"/> to use with the <see cref="IMarkerLifeCycle"/>.</param>
        /// <param name="viewModel">View Model</param>
        public MicrophoneMarker(
            [NotNull] IItemsMapLayerOverlay host,
            [NotNull] MicrophoneMapItem microphoneMapItem,
            [NotNull] IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel) : base(
            host, 
            microphoneMapItem, 
            microphoneMapItem.Position.FromLatLongToBing(), 
            mapExtentManager, viewModel)
        {
            // Clears the base image; the content control assigned below draws the marker.
            ImageSource = null;
            
            // The TilePadding initializer runs after the content's constructor. Setting it
            // computes the tile diameter and draws the outlines with a padding of 5.
            var iconPopupContent = new MicrophoneMarkerContent(MapItem, mapExtentManager)
            {
                TilePadding = 5
            };
            
            SetupActiveInteractionStateBinding(iconPopupContent, Model);

            Content = iconPopupContent;
        }

        /// <summary>
        /// Content is type-checked, so nothing happens if it is not a MicrophoneMarkerContent;
        /// OnEndEditMode does the same.
        /// </summary>
        protected override void OnStartEditMode()
        {
            if (Content is MicrophoneMarkerContent microphoneMarkerContent)
            {
                microphoneMarkerContent.OpenEditControl();
            }
        }

        protected override void OnEndEditMode()
        {
            if (Content is MicrophoneMarkerContent microphoneMarkerContent)
            {
                microphoneMarkerContent.CloseEditControl();
            }
        }

        protected override void Marker_OnMouseLeftButtonDoubleClicked(object sender, InputEventArgs e)
        {
            // The base handler always runs first, even when the checks below stop the toggle.
            base.Marker_OnMouseLeftButtonDoubleClicked(sender, e);

            if (IsApplicationInSetupMode || MapItem.IsDisabled)
            {
                return;
            }

            // Without live access the user gets a closable error message and the microphone state
            // is left unchanged.
            if (MapItem.Microphone.MicrophoneAccess.Live == false)
            {
                ShowMessage(Strings.InsufficientUserRights, 
                    SmartClientMessageDataType.Error,
                    SmartClientMessageDataPriority.High, true);
                return;
            }
            
            // The toggle runs asynchronously and the handler does not wait for it. The item's
            // current State is passed along with the microphone.
            GisMapAudioController.ToggleMicrophoneStateAsync(MapItem.Microphone, MapItem.State);
        }

        /// <summary>
        /// Wraps the text in a SmartClientMessageData and posts it as a SmartClientMessageCommand
        /// through the platform's EnvironmentManager. A new object as MessageId gives every posted
        /// message its own identity.
        /// </summary>
        private void ShowMessage(string text, SmartClientMessageDataType type, SmartClientMessageDataPriority priority, bool isClosable)
        {
            var message = new Message(MessageId.SmartClient.SmartClientMessageCommand)
            {
                Data = new SmartClientMessageData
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
    }
}
