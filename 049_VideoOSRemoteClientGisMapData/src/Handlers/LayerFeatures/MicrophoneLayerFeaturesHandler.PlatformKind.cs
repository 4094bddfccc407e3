/*
 * Handles layer features for microphones, and only for the Microphone kind. It copies a microphone
 * layer's title and background-disk visibility into a MicrophoneLayerFeatures object. It also
 * applies such an object back to the layer. The optional layer and the next handler go straight to
 * the base class, alongside the input and output handlers of the same shape.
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
        { }

        protected override bool CanHandle(Guid kind)
        {
            return base.CanHandle(kind) && kind == Kind.Microphone;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            // Requiring MicrophoneLayerFeatures here is what keeps the cast in UpdateLayerFeatures
            // valid.
            return this.CanHandle(kind) && layerFeatures is MicrophoneLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(MicrophoneItemsMapLayer microphoneMapItemLayer)
        {
            // The result is a detached copy of the two flags. Changing it has no effect on the
            // layer until UpdateLayerFeatures applies it.
            return new MicrophoneLayerFeatures()
            {
                IsMicrophoneTitleVisible = microphoneMapItemLayer.IsMicrophoneTitleVisible,
                IsMicrophoneBackgroundDiskVisible = microphoneMapItemLayer.IsMicrophoneBackgroundDiskVisible,
            };
        }

        protected override void UpdateLayerFeatures(ILayerFeatures layerFeatures)
        {
            var microphoneLayerFeatures = (MicrophoneLayerFeatures)layerFeatures;
            DeviceMapItemLayer.IsMicrophoneTitleVisible = microphoneLayerFeatures.IsMicrophoneTitleVisible;
            DeviceMapItemLayer.IsMicrophoneBackgroundDiskVisible = microphoneLayerFeatures.IsMicrophoneBackgroundDiskVisible;
        }
    }
}
