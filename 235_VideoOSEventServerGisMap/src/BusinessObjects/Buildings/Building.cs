/*
 * Represents a map building on the server and converts it to and from the MapBuildingData
 * contract. The contract constructor copies matching properties and rebuilds the outline as an
 * SqlGeography polygon in SRID 4326. WcfObject copies the properties back and turns the geography
 * into a Polygon through SqlGeographyToPolygonConverter. AuditLogAsync writes entries through the
 * service container's AuditLogger, comparing against the previous building when the action is
 * Changed.
 */
using Microsoft.SqlServer.Types;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    [Datagram(typeof(MapBuildingData))]
    public class Building : IBuilding, IWcfObjectConvertible<MapBuildingData>
    {
        /// <summary>
        /// SRID given to SqlGeographyBuilder, so every outline built here is in EPSG:4326
        /// latitude/longitude.
        /// </summary>
        private const int OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326 = 4326;

        /// <summary>
        /// Registers the Building/MapBuildingData property map with CopyPropertyHelper; all
        /// properties keep their defaults, so Outline is null.
        /// </summary>
        public Building()
        {
            CopyPropertyHelper.AddPropertyMap<Building, MapBuildingData>();
        }

        public Building(MapBuildingData building)
        {
            if (building == null)
            {
                throw new System.ArgumentNullException(nameof(building));
            }

            // The map is registered before the copy that relies on it; Outline is then set from
            // the builder below whenever the contract has one.
            CopyPropertyHelper.AddPropertyMap<Building, MapBuildingData>();
            CopyPropertyHelper.CopyMatchingProperties(building, this, true);

            // With no contract outline, no geography is built here.
            if (building.Outline != null)
            {
                SqlGeographyBuilder geographyBuilder = new SqlGeographyBuilder();

                try
                {
                    geographyBuilder.SetSrid(OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326);
                    geographyBuilder.BeginGeography(OpenGisGeographyType.Polygon);

                    // A null or empty outer ring adds no figure, so the geography is ended without
                    // any points.
                    if (building.Outline.OuterRing != null && building.Outline.OuterRing.Length > 0)
                    {
                        // SqlGeographyBuilder takes latitude before longitude, so each point's Y
                        // goes first and X second: a point X=10, Y=55 becomes latitude 55,
                        // longitude 10. The first point opens the figure, and the remaining points
                        // add lines in array order.
                        geographyBuilder.BeginFigure(building.Outline.OuterRing[0].Y, building.Outline.OuterRing[0].X);
                        for (int i = 1; i < building.Outline.OuterRing.Length; i++)
                        {
                            geographyBuilder.AddLine(building.Outline.OuterRing[i].Y, building.Outline.OuterRing[i].X);
                        }

                        geographyBuilder.EndFigure();
                    }

                    //any inner rings will be ignored

                    geographyBuilder.EndGeography();
                }
                catch (System.FormatException argumentException)
                {
                    // Format errors raised by the builder become a sanity-check failure that
                    // carries the builder's message; other exception types pass through unchanged.
                    throw new MapCommandSanityCheckFailedException($"Invalid polygon; reason: \"{argumentException.Message}\".");
                }

                Outline = geographyBuilder.ConstructedGeography;
            }
        }

        private void WcfObjectCopyData(MapBuildingData building)
        {
            CopyPropertyHelper.CopyMatchingProperties(this, building, true);
            // The contract outline is a Polygon, so the SqlGeography is converted here instead of
            // being handled by the property copy.
            building.Outline = new SqlGeographyToPolygonConverter().Convert(Outline);
        }

        public System.Guid Id { get; set; }
        public System.Guid MapId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public SqlGeography Outline { get; set; }
        public System.Guid DefaultLevelId { get; set; }
        public int Order { get; set; }

        /// <summary>
        /// Builds a new MapBuildingData on every read. Virtual so that UnknownBuilding can refuse
        /// conversion.
        /// </summary>
        public virtual MapBuildingData WcfObject
        {
            get
            {
                MapBuildingData building = new MapBuildingData();

                WcfObjectCopyData(building);

                return building;
            }
        }

        /// <summary>
        /// serviceContainer and parameters must both be non-null for every action, even Added and
        /// Removed, which don't read parameters. Actions other than Added, Removed and Changed log
        /// nothing.
        /// </summary>
        public virtual async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, BuildingAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new System.ArgumentNullException(nameof(serviceContainer));
            }

            if (parameters == null)
            {
                throw new System.ArgumentNullException(nameof(parameters));
            }

            if (auditAction == AuditAction.Added)
            {
                await serviceContainer.AuditLogger.LogBuildingAddedAsync(userIds, Id, Name);
            }
            else if (auditAction == AuditAction.Removed)
            {
                await serviceContainer.AuditLogger.LogBuildingRemovedAsync(userIds, Id, Name);
            }
            else if (auditAction == AuditAction.Changed)
            {
                if (parameters.OldBuilding == null)
                {
                    throw new System.InvalidOperationException($"{nameof(parameters)}.{nameof(parameters.OldBuilding)} is null");
                }

                // The general change entry is always written first. Example: old name "Hall", new
                // name "Hall B", same default level gives a changed entry followed by a renamed
                // entry.
                await serviceContainer.AuditLogger.LogBuildingChangedAsync(userIds, Id, Name);

                if (parameters.OldBuilding.Name != Name)
                {
                    await serviceContainer.AuditLogger.LogBuildingRenamedAsync(userIds, Id, parameters.OldBuilding.Name, Name);
                }

                //The new default level can have changed but it can't have been updated
                //because of a level changed event or the new level does not exist anymore
                if (DefaultLevelId != parameters.OldBuilding.DefaultLevelId && parameters.DefaultLevel != null)
                {
                    await serviceContainer.AuditLogger.LogBuildingDefaultChangedAsync(userIds, Id, parameters.DefaultLevel.Name, Name);
                }
            }
        }
    }
}
