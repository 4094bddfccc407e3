/*
 * Represents a map item whose title and background disk visibility are held in two
 * change-notifying flags, both false after either constructor. The visual it returns is bound to
 * the item itself so those flags can drive what is drawn. CanDrop reports false for this item.
 */
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.Microphones
{
    public class MicrophoneMapSetItem : DrarivelMapSetItem
    {
        private bool _isMicrophoneTitleVisible;
        private bool _isMicrophoneBackgroundDiskVisible;

        public MicrophoneMapSetItem([NotNull] Item microphoneItem, [NotNull] GeoCoordinate geoCoordinate, double cameraScale, [NotNull] MapLevel level)
            : base(microphoneItem, geoCoordinate, cameraScale, level)
        {
            IsMicrophoneTitleVisible = false;
            IsMicrophoneBackgroundDiskVisible = false;
        }

        /// <summary>
        /// This constructor has no level but sets the same defaults as the level-bound constructor
        /// above.
        /// </summary>
        public MicrophoneMapSetItem([NotNull] Item microphoneItem, [NotNull] GeoCoordinate geoCoordinate, double cameraScale)
            : base(microphoneItem, geoCoordinate, cameraScale)
        {
            IsMicrophoneTitleVisible = false;
            IsMicrophoneBackgroundDiskVisible = false;
        }

        /// <summary>
        /// Shows or hides the microphone title on the map.
        /// </summary>
        public bool IsMicrophoneTitleVisible
        {
            get => _isMicrophoneTitleVisible;
            // SetProperty stores the value and handles change notification for anything bound to
            // this flag.
            set => SetProperty(ref _isMicrophoneTitleVisible, value);
        }

        /// <summary>
        /// Shows or hides the microphone background disk on the map.
        /// </summary>
        public bool IsMicrophoneBackgroundDiskVisible
        {
            get => _isMicrophoneBackgroundDiskVisible;
            set => SetProperty(ref _isMicrophoneBackgroundDiskVisible, value);
        }
        public override IDrawingVisual GetVisual(UIContext context)
        {
            var drawingVisual = base.GetVisual(context);
            // The base class builds the visual, and pointing its DataContext at this item lets
            // bindings read the microphone flags.
            drawingVisual.DataContext = this;
            return drawingVisual;
        }

        public override bool CanDrop => false;
    }
}
