/*
 * A point with X, Y and Z coordinates that converts to and from the contract Position and exposes
 * its coordinates as named properties through PropertyDataHelper. Rectangle and TransformInfo
 * build their corners from it.
 */
using System.Collections.ObjectModel;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public class Position : IProperties
    {
        public Position()
        {
            CopyPropertyHelper.AddPropertyMap<Position, GisMapSharedData.DataContracts.Position>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        /// <summary>
        /// The copy map is registered first, then the contract's values are copied, then the
        /// property definitions are added; the parameterless constructor registers the same two
        /// entries.
        /// </summary>
        public Position(GisMapSharedData.DataContracts.Position position)
        {
            CopyPropertyHelper.AddPropertyMap<Position, GisMapSharedData.DataContracts.Position>();
            CopyPropertyHelper.CopyMatchingProperties<GisMapSharedData.DataContracts.Position, Position>(position, this, true);
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }
        
        /// <summary>
        /// Rectangle.ToSqlGeography passes Y as latitude and X as longitude, so the WorldArea
        /// corner with X -179 and Y 89 means 179 degrees west and 89 degrees north.
        /// </summary>
        [Property]
        public double X { get; set; }

        [Property]
        public double Y { get; set; }

        [Property]
        public double Z { get; set; }

        public ReadOnlyCollection<PropertyName> PropertyNames =>
            PropertyDataHelper.PropertyNames(GetType());

        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData) =>
            PropertyDataHelper.UpdateProperties(this, propertyData);
        
        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);
        
        public GisMapSharedData.DataContracts.Position WcfObject
        {
            get
            {
                var wcfObject = new GisMapSharedData.DataContracts.Position();
                CopyPropertyHelper.CopyMatchingProperties<Position, GisMapSharedData.DataContracts.Position>(this, wcfObject, true);
                return wcfObject;
            }
        }
    }
}
