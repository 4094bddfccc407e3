/*
 * Layer collection that refuses direct insertion: Add, Insert and AddRange throw
 * NotSupportedException and point callers to GisMapModel.AddLayers. Add and Insert are hidden with
 * new, so they throw only when called through a LayersCollection reference, not through the base
 * type.
 */
using Annotations = VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

using VideoOS.RemoteClient.GisMapData.Common;
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    public class LayersCollection : BulkObservableCollection<MapLayer>
    {
        public void AddRange([Annotations.NotNull] IEnumerable<MapLayer> range)
        {
            throw new NotSupportedException("To add layers, use GisMapModel.AddLayers instead.");
        }

        public new void Add(MapLayer layer)
        {
            throw new NotSupportedException("To add layers, use GisMapModel.AddLayers instead.");
        }

        public new void Insert(int pos, MapLayer layer)
        {
            throw new NotSupportedException("To add layers, use GisMapModel.AddLayers instead.");
        }
    }
}
