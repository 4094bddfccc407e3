using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains the relevant methods for the zone feature.
    /// </summary>
    internal interface IZoneComponent : IDisposable
    {
        /// <summary>
        /// Query a zone
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="zoneId">The id of the zone to find</param>
        /// <returns>a zone object containing information about the zone</returns>
        Zone QueryZone(IGeminiRequestContext requestContext, Guid zoneId);

        /// <summary>
        /// Queries all zones that an authorizing entity has permission to see.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>A list of zone objects</returns>
        Zone[] QueryZones(IGeminiRequestContext requestContext);

        /// <summary>
        /// Adds a new zone.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="zoneId">The id to use for adding (must meet all requirements)</param>
        /// <param name="name">The name of the zone (must meet all requirements)</param>
        /// <param name="location">The location (optional) of the zone.</param>
        /// <param name="customData">Any custom data that should be put with the zone.</param>
        void AddZone(IGeminiRequestContext requestContext, Guid zoneId, string name, string location, string customData);

        /// <summary>
        /// Removes the zone.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="zoneId">The id of the zone to delete.</param>
        void RemoveZone(IGeminiRequestContext requestContext, Guid zoneId);

        /// <summary>
        /// Updates the existing zone.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="zoneId">The zone id of the zone to update.</param>
        /// <param name="location">The new location.</param>
        /// <param name="customData">The new custom data.</param>
        void UpdateZone(IGeminiRequestContext requestContext, Guid zoneId, string location, string customData);
    }
}
