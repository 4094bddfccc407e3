/*
 * Forms one link in a chain of layer feature handlers. For the access control unit kind, it reads
 * or writes the title and background disk visibility of an access unit layer. Every other request
 * goes unchanged to the next handler. A read builds a fresh AccessUnitLayerFeatures snapshot from
 * the layer, and a write copies the two flags back onto the layer.
 */
using System;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.LayerFeatures;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal class AccessUnitLayerFeaturesHandler : ILayerFeaturesHandler
    {
        private readonly AccessUnitMapLayer _accessUnitMapLayer;
        private readonly ILayerFeaturesHandler _nextLayerFeaturesHandler;

        /// <summary>
        /// The layer may be null, in which case this link never handles a request and only forwards
        /// it. The next handler is required because it receives every request this one declines.
        /// </summary>
        public AccessUnitLayerFeaturesHandler(AccessUnitMapLayer accessUnitMapLayer, [NotNull] ILayerFeaturesHandler nextLayerFeaturesHandler)
        {
            nextLayerFeaturesHandler.NullCheck(nameof(nextLayerFeaturesHandler));
            _accessUnitMapLayer = accessUnitMapLayer;
            _nextLayerFeaturesHandler = nextLayerFeaturesHandler;
        }

        public ILayerFeatures HandleGetLayerFeatures(Guid kind)
        {
            if (CanHandle(kind))
            {
                return new AccessUnitLayerFeatures()
                {
                    IsAccessUnitTitleVisible = _accessUnitMapLayer.IsAcUnitTitleVisible,
                    IsAccessUnitBackgroundDiskVisible = _accessUnitMapLayer.IsAcUnitBackgroundDiskVisible
                };
            }
            return _nextLayerFeaturesHandler.HandleGetLayerFeatures(kind);
        }

        public void HandleSetLayerFeatures(Guid kind, ILayerFeatures features)
        {
            // A matching kind that carries features of another type is not handled here and goes
            // on down the chain.
            if (CanHandle(kind, features))
            {
                var accessUnitLayerFeatures = (AccessUnitLayerFeatures)features;
                _accessUnitMapLayer.IsAcUnitTitleVisible = accessUnitLayerFeatures.IsAccessUnitTitleVisible;
                _accessUnitMapLayer.IsAcUnitBackgroundDiskVisible = accessUnitLayerFeatures.IsAccessUnitBackgroundDiskVisible;
                return;
            }
            _nextLayerFeaturesHandler.HandleSetLayerFeatures(kind, features);
        }

        /// <summary>
        /// A null layer makes this check false, so even Kind.AccessControlUnit requests are passed
        /// on.
        /// </summary>
        private bool CanHandle(Guid kind)
        {
            return _accessUnitMapLayer != null && kind == Kind.AccessControlUnit;
        }

        private bool CanHandle(Guid kind, ILayerFeatures layerFeatures)
        {
            return CanHandle(kind) && layerFeatures is AccessUnitLayerFeatures;
        }
    }
}
