/*
 * Handles layer features for outputs, and only for the Output kind. It reads an output layer's
 * title and background-disk visibility into an OutputLayerFeatures object. It also writes such an
 * object back onto the layer. Both the optional layer and the next handler are handed to the base
 * class.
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
        { }

        protected override bool CanHandle(Guid kind)
        {
            // The base check must pass too, and only outputs are accepted here.
            return base.CanHandle(kind) && kind == Kind.Output;
        }

        protected override bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            // Besides the kind, the features must be OutputLayerFeatures. This is the condition
            // the cast in UpdateLayerFeatures depends on.
            return this.CanHandle(kind) && layerFeatures is OutputLayerFeatures;
        }

        protected override ILayerFeatures GetLayerFeaturesFromMapItemLayer(OutputItemsMapLayer outputItemsMapLayer)
        {
            // A new object receives copies of both flags, so the caller can edit it without
            // touching the layer.
            return new OutputLayerFeatures()
            {
                IsOutputTitleVisible = outputItemsMapLayer.IsOutputTitleVisible,
                IsOutputBackgroundDiskVisible = outputItemsMapLayer.IsOutputBackgroundDiskVisible
            };
        }

        protected override void UpdateLayerFeatures(ILayerFeatures layerFeatures)
        {
            // Both flags are written back to the layer the handler was built with.
            var iLayerFeatures = (OutputLayerFeatures)layerFeatures;
            DeviceMapItemLayer.IsOutputTitleVisible = iLayerFeatures.IsOutputTitleVisible;
            DeviceMapItemLayer.IsOutputBackgroundDiskVisible = iLayerFeatures.IsOutputBackgroundDiskVisible;
        }
    }
}
