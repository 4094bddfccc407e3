/*
 * Answers any kind of layer feature request, with behaviour chosen by one flag. In its default
 * mode, set by the parameterless constructor, it throws ArgumentException naming the kind for both
 * get and set. With the flag false, get returns an EmptyLayerFeatures and set is ignored.
 */
using System;
using VideoOS.RemoteClient.Application.UI.SmartMap;

namespace VideoOS.RemoteClient.GisMapData.Handlers.LayerFeatures
{
    internal sealed class NotSupportedLayerFeaturesHandler : ILayerFeaturesHandler
    {
        private readonly bool _throwExceptionOnNonHandled;

        public NotSupportedLayerFeaturesHandler(bool throwExceptionOnNonHandled)
        {
            _throwExceptionOnNonHandled = throwExceptionOnNonHandled;
        }

        /// <summary>
        /// The parameterless constructor enables throwing.
        /// </summary>
        public NotSupportedLayerFeaturesHandler()
            : this(true)
        { }

        public ILayerFeatures HandleGetLayerFeatures(Guid kind)
        {
            if (_throwExceptionOnNonHandled)
            {
                throw new ArgumentException($"Kind ({kind}) not supported.", nameof(kind));
            }

            // EmptyLayerFeatures carries no values; it only satisfies the ILayerFeatures return
            // type.
            return new EmptyLayerFeatures();
        }

        public void HandleSetLayerFeatures(Guid kind, ILayerFeatures layerFeatures)
        {
            if (_throwExceptionOnNonHandled)
            {
                throw new ArgumentException($"Kind ({kind}) not supported.", nameof(kind));
            }
        }

        internal class EmptyLayerFeatures : ILayerFeatures
        { }
    }
}
