/*
 * Supplies the shared get and set flow for device layer feature handlers that are chained
 * together. A derived class decides through the two CanHandle overloads whether it owns a request.
 * It also supplies how to read features from its layer and how to write them back. When it
 * declines, the request passes to the next handler. Get requests need only the kind, while set
 * requests also need features of the right type.
 */
using System;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal abstract class DeviceLayerFeaturesHandlerBase<TDeviceSubscriptionMapItemLayer> : ILayerFeaturesHandler where TDeviceSubscriptionMapItemLayer : DeviceSubscriptionMapItemLayer
    {
        [CanBeNull]
        protected TDeviceSubscriptionMapItemLayer DeviceMapItemLayer { get; }

        [NotNull]
        private ILayerFeaturesHandler NextLayerFeaturesHandler { get; }

        protected DeviceLayerFeaturesHandlerBase([CanBeNull] TDeviceSubscriptionMapItemLayer deviceMapItemLayer, [NotNull] ILayerFeaturesHandler nextLayerFeaturesHandler)
        {
            nextLayerFeaturesHandler.NullCheck(nameof(nextLayerFeaturesHandler));
            DeviceMapItemLayer = deviceMapItemLayer;
            NextLayerFeaturesHandler = nextLayerFeaturesHandler;
        }

        /// <summary>
        /// A missing layer declines every kind; derived classes add their kind test on top of this.
        /// </summary>
        protected virtual bool CanHandle(Guid kind)
        {
            return DeviceMapItemLayer != null;
        }

        public ILayerFeatures HandleGetLayerFeatures(Guid kind)
        {
            if (CanHandle(kind))
            {
                return GetLayerFeaturesFromMapItemLayer(DeviceMapItemLayer);
            }
            return NextLayerFeaturesHandler.HandleGetLayerFeatures(kind);
        }

        public void HandleSetLayerFeatures(Guid kind, ILayerFeatures layerFeatures)
        {
            if (CanHandle(kind, layerFeatures))
            {
                // UpdateLayerFeatures runs only after CanHandle(kind, features) passed, so derived
                // classes may cast the features and use DeviceMapItemLayer without checking again.
                UpdateLayerFeatures(layerFeatures);
                return;
            }
            NextLayerFeaturesHandler.HandleSetLayerFeatures(kind, layerFeatures);
        }

        protected abstract bool CanHandle(Guid kind, ILayerFeatures layerFeatures);

        protected abstract ILayerFeatures GetLayerFeaturesFromMapItemLayer(TDeviceSubscriptionMapItemLayer deviceSubscriptionMapItemLayer);

        protected abstract void UpdateLayerFeatures(ILayerFeatures layerFeatures);
    }
}
