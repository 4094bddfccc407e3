using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.ServiceHostModel.ExceptionHandling;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.Utilities;
using System.Linq;
using System.Collections.ObjectModel;
using VideoOS.EventServer.GisMap.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    /// <summary>
    /// Lightweight map entry with only the id, name and note, used for map lists. The full Map
    /// extends it.
    /// </summary>
    [DatagramAttribute(typeof(GisMapBrowseData))]
    public class BrowseMap : IBrowseMap, IAuditable<MapAuditParameters>, IWcfObjectConvertible<GisMapBrowseData>
    {
        #region Constructors

        public BrowseMap()
        {
            CopyPropertyHelper.AddPropertyMap<BrowseMap, GisMapBrowseData>();

        }

        public BrowseMap(GisMapBrowseData map)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }

            CopyPropertyHelper.AddPropertyMap<BrowseMap, GisMapBrowseData>();
            // Copies only the browse members. Map's constructor copies the rest.
            CopyPropertyHelper.CopyMatchingProperties<GisMapBrowseData, BrowseMap>(map, this);
        }

        #endregion Constructors

        #region WcfClient

        /// <summary>
        /// Map overrides this and casts the argument to GisMapData; given a browse-only contract,
        /// the Map override copies only the browse members.
        /// </summary>
        protected virtual void WcfObjectCopyData(GisMapBrowseData map)
        {
            CopyPropertyHelper.CopyMatchingProperties<BrowseMap, GisMapBrowseData>(this, map);
        }

        #endregion WcfClient

        #region  Public Properties

        /// <summary>
        /// Id of the object.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the object.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the object.
        /// </summary>
        public string Note { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Get this object as a data contract
        /// </summary>
        public virtual GisMapBrowseData WcfObject
        {
            get
            {
                var data = new GisMapBrowseData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        /// <summary>
        /// Log audit
        /// </summary>
        /// <param name="serviceContainer"></param>
        /// <param name="userIds"></param>
        /// <param name="auditAction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public virtual async Task AuditLogAsync(IServiceContainer serviceContainer, Interface.Data.UserId[] userIds, AuditAction auditAction, MapAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException(nameof(serviceContainer));
            }

            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // Any action other than these four writes no audit entry.
            switch (auditAction)
            {
                case AuditAction.Added:
                    {
                        await serviceContainer.AuditLogger.LogMapCreatedAsync(userIds, Id, Name);
                        break;
                    }
                case AuditAction.Removed:
                    {
                        await serviceContainer.AuditLogger.LogMapDeletedAsync(userIds, Id, Name);
                        break;
                    }
                case AuditAction.Changed:
                    {
                        await serviceContainer.AuditLogger.LogMapChangedAsync(userIds, Id, Name);
                        break;
                    }
                case AuditAction.Loaded:
                    {
                        await serviceContainer.AuditLogger.LogMapDisplayedAsync(userIds, Id, Name);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// A full map with its layers, position, settings and viewpoints. These are nested business
    /// objects converted separately from the flat property copy.
    /// </summary>
    [DatagramAttribute(typeof(GisMapData))]
    public class Map : BrowseMap, IMap, IProperties, IWcfObjectConvertible<GisMapData>
    {
        #region Constructors

        public Map()
        {
            // Starts with empty arrays and default objects, so a new map converts without nulls.
            Layers = Array.Empty<Layers.ILayer>();
            Position = new Position();
            MapSettings = new MapSettings();
            MapViewPoints = Array.Empty<MapViewPoint>();
            CopyPropertyHelper.AddPropertyMap<Map, GisMapData>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        /// <summary>
        /// Unlike the base constructor, this uses map before any check. A null argument therefore
        /// throws inside the base, not here.
        /// </summary>
        public Map(GisMapData map) : base(map)
        {
            CopyPropertyHelper.AddPropertyMap<Map, GisMapData>();
            CopyPropertyHelper.CopyMatchingProperties<GisMapData, Map>(map, this);
            PropertyDataHelper.AddPropertyDefinitions(GetType());

            // Collections that are null in the contract are left unset here, rather than replaced
            // with empty arrays as in the parameterless constructor.
            if (map.Layers != null)
            {
                // The factory picks the business layer type that matches each contract's runtime
                // type.
                Layers = map.Layers.ToList().ConvertAll(x => DatagramClassFactory<Layers.ILayer>.CreateBusinessObject(x)).ToArray();
            }

            if (!(map.Position is null))
            {
                Position = new Position(map.Position);
            }

            if (!(map.MapSettings is null))
            {
                MapSettings = new MapSettings(map.MapSettings);
            }
            
            if (!(map.MapViewPoints is null))
            {
                MapViewPoints = map.MapViewPoints.ToList().ConvertAll(x => DatagramClassFactory<MapViewPoint>.CreateBusinessObject(x)).ToArray();
            }
        }

        #endregion Constructors

        #region WcfClient

        protected override void WcfObjectCopyData(GisMapBrowseData map)
        {
            base.WcfObjectCopyData(map);
            var m = map as GisMapData;
            if (m is null)
            {
                return;
            }
            CopyPropertyHelper.CopyMatchingProperties<Map, GisMapData>(this, m);
            // Null members on the object are sent as empty arrays or default objects, so clients
            // never receive nulls. A layer whose contract is not MapLayerData becomes a null
            // entry.
            m.Layers = Layers?.ToList().ConvertAll(x => x.WcfObject as MapLayerData).ToArray() ?? Array.Empty<MapLayerData>();
            m.Position = Position?.WcfObject ?? new Position().WcfObject;
            m.MapSettings = MapSettings?.WcfObject ?? new MapSettings().WcfObject;
            m.MapViewPoints = MapViewPoints?.ToList().ConvertAll(x => x.WcfObject).ToArray() ?? Array.Empty<MapViewPointData>();
        }

        /// <summary>
        /// Layers that is part of the Map
        /// </summary>
        public Layers.ILayer[] Layers { get; set; }

        /// <summary>
        /// The postion of the map
        /// </summary>
        public Position Position { get; set; }

        /// <summary>
        /// Unique settings for each map
        /// </summary>
        [Property]
        public MapSettings MapSettings { get; set; }

        /// <summary>
        /// Viewpoint that can be reached when pressing on the map pin
        /// </summary>
        public MapViewPoint[] MapViewPoints { get; set; }

        /// <summary>
        /// Get all avaibalbe property names
        /// <para>Some are read only and may not be used by the client</para>
        /// </summary>
        public ReadOnlyCollection<PropertyName> PropertyNames => PropertyDataHelper.PropertyNames(typeof(Map));

        /// <summary>
        /// Update write properties for this object
        /// <para>Clients should call this before sending back the map object</para>
        /// </summary>
        /// <param name="propertyData">Properties to update</param>
        /// <returns>True if possible, fals on none or bad data</returns>
        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData)
        {
            return PropertyDataHelper.UpdateProperties(this, propertyData);
        }

        /// <summary>
        /// Get all properties of this map
        /// </summary>
        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);

         /// <summary>
        /// Get this object as a data contract
        /// </summary>
        public new virtual GisMapData WcfObject
        {
            // Hides the base property with the wider contract type. Code holding a BrowseMap
            // reference still goes through BrowseMap.WcfObject, which builds GisMapBrowseData, and
            // Map's copy override then fills only the browse members.
            get
            {
                var data = new GisMapData();
                WcfObjectCopyData(data);
                return data;
            }
        }

        #endregion WcfClient
    }

    /// <summary>
    /// Used for additional parameters when calling AuditLogAsync(...)
    /// </summary>
    public class MapAuditParameters
    {
        /// <summary>
        /// Carries no values yet. It exists so AuditLogAsync has a parameter type, and null is
        /// still rejected there.
        /// </summary>
        public MapAuditParameters()
        {
            
        }
    }

    public class MapFactory : IMapFactory
    {
        /// <summary>
        /// Only browse entries are created here; full maps come from their data contracts.
        /// </summary>
        public IBrowseMap CreateBrowseMap()
        {
            return new BrowseMap();
        }

        public IBrowseMap CreateBrowseMap(Guid id, string name, string note)
        {
            return new BrowseMap()
            {
                Id = id,
                Name = name,
                Note = note
            };
        }

    }
}
