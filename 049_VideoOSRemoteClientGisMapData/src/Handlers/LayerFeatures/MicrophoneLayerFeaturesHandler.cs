/*
 * Handles microphone layer features in the handler chain. When a microphone layer was supplied and
 * the kind equals MicrophoneKind.MicrophoneGuid, it copies the microphone title and background
 * disk flags from the layer into a new MicrophoneLayerFeatures, or back onto the layer. Other
 * requests go on to the next handler through the base class.
 */
using System;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal sealed class MicrophoneLayerFeaturesHandler : DeviceLayerFeaturesHandlerBase<MicrophoneItemsMapLayer>
    {
        public MicrophoneLayerFeaturesHandler([CanBeNull] MicrophoneItemsMapLayer microphoneItemsMapLayer, [NotNull] ILayerFeaturesHandler nextLayerFeaturesHandler)
            : base(microphoneItemsMapLayer, nextLayerFeaturesHandler)
        {
        }

        protected override bool CanHandle(Guid kind)
        {
            // The kind is compared with MicrophoneKind.MicrophoneGuid rather than with a member of
            // Kind.
            return base.CanHandle(kind) && kind == MicrophoneKind.MicrophoneGuid;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            return CanHandle(kind) && layerFeatures is MicrophoneLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(MicrophoneItemsMapLayer microphoneItemsMapLayer)
        {
            return new MicrophoneLayerFeatures()
            {
                IsMicrophoneTitleVisible = microphoneItemsMapLayer.IsMicrophoneTitleVisible,
                IsMicrophoneBackgroundDiskVisible = microphoneItemsMapLayer.IsMicrophoneBackgroundDiskVisible
            };
        }

        protected override void UpdateLayerFeatures(ILayerFeatures layerFeatures)
        {
            // This cast cannot fail here, because CanHandle(kind, features) already checked the
            // type before UpdateLayerFeatures is called.
            var microphoneLayerFeatures = (MicrophoneLayerFeatures)layerFeatures;
            DeviceMapItemLayer.IsMicrophoneTitleVisible = microphoneLayerFeatures.IsMicrophoneTitleVisible;
            DeviceMapItemLayer.IsMicrophoneBackgroundDiskVisible = microphoneLayerFeatures.IsMicrophoneBackgroundDiskVisible;
        }
    }
}
