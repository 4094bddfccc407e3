/*
 * Builds ILayer instances either from a Type alone or from field values, a Type and properties.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    public interface ILayerFactory
    {
        ILayer CreateLayer(Type layerType);
        /// <summary>
        /// No Extent or Modifiers argument is taken here, so those keep whatever the created layer
        /// holds.
        /// </summary>
        ILayer CreateLayer(Guid id, Guid mapId, string name, string note, bool isVisible, int order, Guid levelId, Type layerType, IReadOnlyCollection<PropertyData> properties);
    }
}
