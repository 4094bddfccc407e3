/*
 * Creates layer objects by runtime type and fills their common fields.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    public class LayerFactory : ILayerFactory
    {
        #region ILayerFactory Members

        public ILayer CreateLayer(Type layerType)
        {
            // Needs a public parameterless constructor: an abstract type such as Layer makes
            // Activator throw, and a type that is not an ILayer yields null.
            return Activator.CreateInstance(layerType) as ILayer;
        }

        public ILayer CreateLayer(Guid id, Guid mapId, string name, string note, bool isVisible, int order, Guid levelId, Type layerType, IReadOnlyCollection<PropertyData> properties)
        { 
            ILayer si = CreateLayer(layerType);
            si.Id = id;
            si.MapId = mapId;
            si.Name = name;
            si.Note = note;
            si.IsVisible = isVisible;
            si.Order = order;
            si.LevelId = levelId;

            // Properties are applied last, after the plain fields, and the bool that
            // UpdateProperties returns is not passed on.
            si.UpdateProperties(properties);
            return si;
        }

        #endregion
    }
}
