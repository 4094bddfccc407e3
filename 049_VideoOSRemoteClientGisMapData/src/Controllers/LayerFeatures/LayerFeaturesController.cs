/*
 * Answers get and set requests for layer features by passing them to a chain of handlers, one per
 * layer type: camera, input, output, microphone and access unit. A final
 * NotSupportedLayerFeaturesHandler ends the chain. Each handler is built at construction with the
 * single layer of its type from the collection, or null when there is none. The controller itself
 * holds no other state.
 */
using System;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;
using System.Linq;

namespace VideoOS.RemoteClient.GisMapData.Controllers.LayerFeatures
{
    internal sealed class LayerFeaturesController : ILayerFeaturesController
    {
        public LayerFeaturesController([NotNull] LayersCollection layers)
        {
            // The collection is checked before the handler chain is built, because the chain reads
            // the collection several times with OfType.
            layers.NullCheck("layers");

            // For each layer type, SingleOrDefault gives null when the collection has no layer of
            // that type. It throws InvalidOperationException when the collection holds two layers
            // of the same type, so the collection must contain at most one layer of each handled
            // type.
            LayerFeaturesHandler = new CameraLayerFeaturesHandler(
                layers.OfType<CameraItemsMapLayer>().SingleOrDefault(),
                new InputLayerFeaturesHandler(
                    layers.OfType<InputItemsMapLayer>().SingleOrDefault(), 
                    new OutputLayerFeaturesHandler(
                        layers.OfType<OutputItemsMapLayer>().SingleOrDefault(), 
                        new MicrophoneLayerFeaturesHandler(
                            layers.OfType<MicrophoneItemsMapLayer>().SingleOrDefault(),
                            new AccessUnitLayerFeaturesHandler(
                                layers.OfType<AccessUnitMapLayer>().SingleOrDefault(),
                                new NotSupportedLayerFeaturesHandler(layers.Count > 0))))));
        }

        private ILayerFeaturesHandler LayerFeaturesHandler { get; }

        public ILayerFeatures GetLayerFeatures(Guid kind)
        {
            // Every request enters the chain at the camera handler. Which handler finally answers
            // is decided inside the handlers.
            return LayerFeaturesHandler.HandleGetLayerFeatures(kind);
        }

        public void SetLayerFeatures(Guid kind, ILayerFeatures features)
        {
            LayerFeaturesHandler.HandleSetLayerFeatures(kind, features);
        }
    }
}
