using System;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Server implementation of a zone
    /// </summary>
    internal class Zone
    {
        /// <summary>
        /// Id of the zone (primary field)
        /// </summary>
        public Guid ZoneId { get; set; }
        /// <summary>
        /// Name of the zone
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Location of the zone
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// Custom metadata of the zone
        /// </summary>
        public string CustomData { get; set; }
        /// <summary>
        /// Last time this record was modified (UTC)
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Queries zone from database
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="zoneId">Primary Id field</param>
        public static Zone QueryZone(IGeminiRequestContext requestContext, Guid zoneId)
        {
            // Each call creates its own component and disposes it before returning, so no
            // component outlives a single query.
            using (IZoneComponent zoneComponent = requestContext.CreateZoneComponent())
            {
                return zoneComponent.QueryZone(requestContext, zoneId);
            }
        }

        /// <summary>
        /// Queries all zones from database
        /// </summary>
        /// <param name="requestContext">Request context</param>
        public static Zone[] QueryZones(IGeminiRequestContext requestContext)
        {
            using (IZoneComponent zoneComponent = requestContext.CreateZoneComponent())
            {
                return zoneComponent.QueryZones(requestContext);
            }
        }

        /// <summary>
        /// Deletes a zone from database
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="zoneId">Primary Id field</param>
        public static void DeleteZone(IGeminiRequestContext requestContext, Guid zoneId)
        {
            // The write permission is checked before any component is created, so a caller without
            // it never reaches the database.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (IZoneComponent zoneComponent = requestContext.CreateZoneComponent())
            {
                zoneComponent.RemoveZone(requestContext, zoneId);
            }
        }

        /// <summary>
        /// Creates a new zone and stores it in database
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="zoneId">Primary Id field</param>
        /// <param name="name">Name of the zone</param>
        /// <param name="location">Location of the zone</param>
        /// <param name="customData">Custom metadata of the zone</param>
        public static Zone CreateZone(IGeminiRequestContext requestContext, Guid zoneId, string name, string location, string customData)
        {
            // Permission is checked before the name is validated, so an unauthorized caller gets
            // the permission failure, not a validation error.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // Only the name is validated here; location and custom data are passed through as
            // given.
            Validation.CheckName(name, "Name", false);

            using (IZoneComponent zoneComponent = requestContext.CreateZoneComponent())
            {
                // The zone is read back through the same component after the add, so the returned
                // object reflects what was stored, including LastModified.
                zoneComponent.AddZone(requestContext, zoneId, name, location, customData);

                return zoneComponent.QueryZone(requestContext, zoneId);
            }
        }

        /// <summary>
        /// Updates a zone with new details
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="zoneId">Primary Id field</param>
        /// <param name="location">Location of the zone</param>
        /// <param name="customData">Custom metadata of the zone</param>
        public static Zone UpdateZone(IGeminiRequestContext requestContext, Guid zoneId, string location, string customData)
        {
            // Update takes no name, so a zone's name is set only at creation through this class.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (IZoneComponent zoneComponent = requestContext.CreateZoneComponent())
            {
                // Reading back after the update returns the stored state rather than echoing the
                // caller's arguments.
                zoneComponent.UpdateZone(requestContext, zoneId, location, customData);

                return zoneComponent.QueryZone(requestContext, zoneId);
            }
        }
    }
}
