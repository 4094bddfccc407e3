/*
 * Handles input layer features in the handler chain. When an input layer was supplied and the kind
 * is Kind.Input, it copies the input title and background disk flags from the layer into a new
 * InputLayerFeatures, or back onto the layer. Any other request goes on to the next handler,
 * including an input request that carries another feature type.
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
        {
        }

        protected override bool CanHandle(Guid kind)
        {
            // The base check fails when no layer was given, so a null layer sends even Kind.Input
            // requests on down the chain.
            return base.CanHandle(kind) && kind == Kind.Input;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            return CanHandle(kind) && layerFeatures is InputLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(InputItemsMapLayer inputItemsMapLayer)
        {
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
