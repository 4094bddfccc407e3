/*
 * A saved map view (viewport rectangle, zoom, hidden layer ids and two camera display flags) that
 * converts to and from MapViewPointData. Each constructor registers the copy map and the type's
 * property definitions with the helper classes before the object is used. The [Property] members
 * can then be read and set by name through PropertyNames, Properties and UpdateProperties, while
 * Id, MapId, Name and Note travel only through the copy helper.
 */
using Microsoft.SqlServer.Types;
using System;
using System.Collections.ObjectModel;

using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    [Datagram(typeof(MapViewPointData))]
    public class MapViewPoint : IProperties
    {
        public MapViewPoint()
        {
            // These defaults keep Viewport and HiddenLayersIds non-null for a fresh view point;
            // the contract constructor sets neither default.
            Viewport = new Rectangle();
            HiddenLayersIds = Array.Empty<Guid>();

            CopyPropertyHelper.AddPropertyMap<MapViewPoint, MapViewPointData>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        public MapViewPoint(MapViewPointData mapViewPoint)
        {
            if (mapViewPoint == null)
                throw new ArgumentNullException(nameof(mapViewPoint));

            CopyPropertyHelper.AddPropertyMap<MapViewPoint, MapViewPointData>();
            CopyPropertyHelper.CopyMatchingProperties<MapViewPointData, MapViewPoint>(mapViewPoint, this, true);
            PropertyDataHelper.AddPropertyDefinitions(GetType());

            // The nested contract rectangle is converted into a business Rectangle here; if the
            // contract has none, Viewport keeps whatever the copy step left.
            if (mapViewPoint.Viewport != null) 
                Viewport = new Rectangle(mapViewPoint.Viewport);
        }

        public Guid Id { get; set; }
        public Guid MapId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }

        [Property]
        public Rectangle Viewport { get; set; }
        
        [Property]
        public double Zoom { get; set; }
        
        [Property]
        public Guid[] HiddenLayersIds { get; set; }

        [Property]
        public Boolean IsCameraBackgroundDiskVisible { get; set; }
        
        [Property]
        public Boolean IsCameraTitleVisible { get; set; }

        public ReadOnlyCollection<PropertyName> PropertyNames => PropertyDataHelper.PropertyNames(GetType());
        
        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData) =>
            PropertyDataHelper.UpdateProperties(this, propertyData);
        
        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);
        
        public MapViewPointData WcfObject
        {
            get
            {
                var wcfObject = new MapViewPointData();
                CopyPropertyHelper.CopyMatchingProperties<MapViewPoint, MapViewPointData>(this, wcfObject, true);
                // A missing viewport is sent as an empty rectangle with both corners at 0,0, so
                // the contract never carries a null Viewport.
                wcfObject.Viewport = Viewport != null ? Viewport.WcfObject : new Rectangle().WcfObject;
                return wcfObject;
            }
        }
    }
}
