/*
 * Handler side of the layer features controller: it gets and sets the features for a layer kind
 * id.
 */
using System;

using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures;

internal interface ILayerFeaturesHandler
{
    /// <summary>
    /// Marked as never returning null, so callers may use the features without a null check.
    /// </summary>
    [NotNull, System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Design",
        "CA1024:Use 'properties' where appropriate",
        Justification = "The method's behavior is not that suited for a property.")]
    ILayerFeatures HandleGetLayerFeatures(Guid kind);
    void HandleSetLayerFeatures(Guid kind, ILayerFeatures features);
}
