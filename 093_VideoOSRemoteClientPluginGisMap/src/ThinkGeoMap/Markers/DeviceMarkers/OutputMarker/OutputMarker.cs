/*
 * Places an output map item on the map as a marker drawn by an OutputMarkerContent, and converts
 * the item's latitude/longitude position for the base marker. Edit mode start and end are passed
 * to that content, which opens or closes its edit popup. Outside setup mode, a double click on an
 * enabled output sets its state to Active.
 */
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using BingMapPoint = ThinkGeo.Core.PointShape;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Outputs;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using SmartClientMessageDataType = VideoOS.Platform.Messaging.SmartClientMessageDataType;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.OutputMarker
{
    /// <summary>
    /// A <see cref="MapItemMarkerBase{TMapItem}"/> specialized to use <see cref="OutputMarkerContent"/> markers, including
    /// logic to handle <see cref="OutputMapItem"/>.
    /// </summary>
    internal sealed class OutputMarker : MapItemMarkerBase<OutputMapItem>
    {
        /// <summary>
        /// Refers to the same item given to the base constructor; the double-click handler sets its
        /// State.
        /// </summary>
        private OutputMapItem _outputMapItem;

        /// <inheritdoc />
        protected override InteractionState[] ActiveInteractionStates { get; } =
        {
            InteractionState.Navigation,
            InteractionState.ItemSelection
        };

        /// <inheritdoc />
        public override bool SupportsDoubleClick =>
            Model.InteractionStateController.ActiveInteractionState is InteractionState.Navigation or InteractionState.ItemSelection;

        public override bool IsPermanentMarker => false;

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="host">Host of this marker.</param>
        /// <param name="outputMapItem">The <see cref="OutputMapItem"/> that represents the output.</param>
        /// <param name="mapExtentManager">The <see cref="IThinkGeoMapExtentManager"/> to use with the <see cref="IMarkerLifeCycle"/>.</param>
        public OutputMarker(
            [NotNull] IItemsMapLayerOverlay host,
            [NotNull] OutputMapItem outputMapItem,
            [NotNull] IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel) : base(
            host, 
            outputMapItem, 
            outputMapItem.Position.FromLatLongToBing(), 
            mapExtentManager, viewModel)
        {
            _outputMapItem = outputMapItem;
            
            // Clears the base image; the content control assigned below draws the marker.
            ImageSource = null;

            // The TilePadding initializer runs after the content's constructor. Setting it
            // computes the tile diameter and draws the outlines with a padding of 5.
            var iconPopupContent = new OutputMarkerContent(MapItem, mapExtentManager)
            {
                TilePadding = 5
            };
            
            SetupActiveInteractionStateBinding(iconPopupContent, Model);
            
            Content = iconPopupContent;
        }

        /// <summary>
        /// Content is type-checked, so nothing happens if it is not an OutputMarkerContent;
        /// OnEndEditMode does the same.
        /// </summary>
        protected override void OnStartEditMode()
        {
            if (Content is OutputMarkerContent outputMarkerContent)
            {
                outputMarkerContent.OpenEditControl();
            }
        }

        protected override void OnEndEditMode()
        {
            if (Content is OutputMarkerContent outputMarkerContent)
            {
                outputMarkerContent.CloseEditControl();
            }
        }

        protected override void Marker_OnMouseLeftButtonDoubleClicked(object sender, InputEventArgs e)
        {
            // The base handler runs before the setup-mode and disabled checks.
            base.Marker_OnMouseLeftButtonDoubleClicked(sender, e);

            if (IsApplicationInSetupMode || MapItem.IsDisabled)
            {
                return;
            }
            
            // Only ever sets Active. The content refreshes IsOutputActivated and Tooltip when the
            // item reports a State change.
            _outputMapItem.State = OutputState.Active;
        }

        /// <summary>
        /// Posts the text as a SmartClientMessageCommand through the platform's EnvironmentManager.
        /// A new object as MessageId makes each message distinct.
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
