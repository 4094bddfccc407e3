/*
 * Handles output layer features in the handler chain. When an output layer was supplied and the
 * kind is Kind.Output, it reads the output title and background disk flags into a new
 * OutputLayerFeatures, or writes them from one back onto the layer. Every other request goes on to
 * the next handler.
 */
using System;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal sealed class OutputLayerFeaturesHandler : DeviceLayerFeaturesHandlerBase<OutputItemsMapLayer>
    {
        public OutputLayerFeaturesHandler([CanBeNull] OutputItemsMapLayer outputItemsMapLayer, [NotNull] ILayerFeaturesHandler nextLayerFeaturesHandler)
            : base(outputItemsMapLayer, nextLayerFeaturesHandler)
        {
        }

        protected override bool CanHandle(Guid kind)
        {
            return base.CanHandle(kind) && kind == Kind.Output;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            // Both conditions must hold. Output features sent with another kind are forwarded, and
            // so are other features sent with Kind.Output.
            return CanHandle(kind) && layerFeatures is OutputLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(OutputItemsMapLayer outputItemsMapLayer)
        {
            // Each call returns a new snapshot, so changing it does not affect the layer until it
            // is passed back through HandleSetLayerFeatures.
            return new OutputLayerFeatures()
            {
                IsOutputTitleVisible = outputItemsMapLayer.IsOutputTitleVisible,
                IsOutputBackgroundDiskVisible = outputItemsMapLayer.IsOutputBackgroundDiskVisible
            };
        }

        protected override void UpdateLayerFeatures(ILayerFeatures layerFeatures)
        {
            var outputLayerFeatures = (OutputLayerFeatures)layerFeatures;
            DeviceMapItemLayer.IsOutputTitleVisible = outputLayerFeatures.IsOutputTitleVisible;
            DeviceMapItemLayer.IsOutputBackgroundDiskVisible = outputLayerFeatures.IsOutputBackgroundDiskVisible;
        }
    }
}
