/*
 * Gets and sets the layer features for a layer kind id; the getter is marked as never returning
 * null.
 */
using System;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Controllers.LayerFeatures;

internal interface ILayerFeaturesController
{
    [NotNull]
    ILayerFeatures GetLayerFeatures(Guid kind);
    void SetLayerFeatures(Guid kind, ILayerFeatures layerFeatures);
}
