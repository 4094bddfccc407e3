using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData
{
    public static class Extensions
    {
        /// <summary>
        /// Calculates the bounding rectangle for a collection of map items.
        /// </summary>
        /// <param name="items">The collection of map positioned items.</param>
        /// <returns>A MapRectangle that encompasses all the items, or an empty rectangle if the collection is null or empty.</returns>
        public static MapRectangle GetMapRectangle(this IEnumerable<IMapPosition> items)
        {
            var mapItems = items?.ToList();
            if (mapItems == null || !mapItems.Any())
            {
                return MapRectangle.Empty;
            }

            // The south-west point takes the minimum longitude and the maximum latitude, and
            // north-east takes the opposite, so the latitude corners are the reverse of what the
            // names suggest.
            var southWest = new MapPoint
            {
                Longitude = mapItems.Min(mapItem => mapItem.Position.Longitude),
                Latitude = mapItems.Max(mapItem => mapItem.Position.Latitude),
                Altitude = 0,
            };

            var northEast = new MapPoint
            {
                Longitude = mapItems.Max(mapItem => mapItem.Position.Longitude),
                Latitude = mapItems.Min(mapItem => mapItem.Position.Latitude),
                Altitude = 0,
            };

            return new MapRectangle(southWest, northEast);
        }
    }
}
