/*
 * Base class for layers that hold map items; the Id comes from MakeLayerIdFromSeed, using the
 * model and a seed. CanSuppress returns true only for a layer-already-exists exception that names
 * this layer's Id. Delete captions and texts are delegated to the subclass's
 * GetDeleteMapItemCaptionAndText.
 */
using Annotations = VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

using System;

using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    public abstract class MapItemLayer : MapLayer, IFixedZOrderMapItemLayer
    {
        protected MapItemLayer([Annotations.NotNull] IGisMapModel model, Guid idSeed) : base(model, MakeLayerIdFromSeed(model, idSeed))
        {
        }

        public override bool CanSuppress(Exception ex)
        {
            return ex is GisMapSharedData.CommandExceptions.MapCommandLayerAlreadyExistsException &&
                   (ex as GisMapSharedData.CommandExceptions.MapCommandLayerAlreadyExistsException).LayerId == Id;
        }

        public override (string, string) GetDeleteItemCaptionAndText(bool multipleItems)
        {
            return GetDeleteMapItemCaptionAndText(multipleItems);
        }
        protected abstract (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems);
    }
}
