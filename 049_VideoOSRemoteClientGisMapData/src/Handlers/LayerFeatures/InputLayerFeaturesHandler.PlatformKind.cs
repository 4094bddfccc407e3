/*
 * Handles layer features for input devices, and only for the InputEvent kind. It reads an input
 * layer's title and background-disk visibility into an InputLayerFeatures object. It also writes
 * such an object back onto the layer. The optional layer and the next handler are passed straight
 * to the base class.
 */
using System;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal sealed class InputLayerFeaturesHandler : DeviceLayerFeaturesHandlerBase<InputItemsMapLayer>
    {
        public InputLayerFeaturesHandler([CanBeNull] InputItemsMapLayer inputItemsMapLayer, [NotNull] ILayerFeaturesHandler nextLayerFeaturesHandler) 
            : base(inputItemsMapLayer, nextLayerFeaturesHandler)
        { }

        protected override bool CanHandle(Guid kind)
        {
            return base.CanHandle(kind) && kind == Kind.InputEvent;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            // The type test here guarantees that the cast in UpdateLayerFeatures holds.
            return this.CanHandle(kind) && layerFeatures is InputLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(InputItemsMapLayer inputItemsMapLayer)
        {
            // The two flags are copied into a new object, so editing the returned features does
            // not change the layer until they are set back.
            return new InputLayerFeatures()
            {
                IsInputTitleVisible = inputItemsMapLayer.IsInputTitleVisible,
                IsInputBackgroundDiskVisible = inputItemsMapLayer.IsInputBackgroundDiskVisible
            };
        }

        protected override void UpdateLayerFeatures(ILayerFeatures layerFeatures)
        {
            var inputLayerFeatures = (InputLayerFeatures)layerFeatures;
            DeviceMapItemLayer.IsInputTitleVisible = inputLayerFeatures.IsInputTitleVisible;
            DeviceMapItemLayer.IsInputBackgroundDiskVisible = inputLayerFeatures.IsInputBackgroundDiskVisible;
        }
    }
}
