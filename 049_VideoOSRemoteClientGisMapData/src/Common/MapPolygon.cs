using System;
using System.Diagnostics;
using System.Linq;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;
using MapRectangle = VideoOS.RemoteClient.GisMapData.Common.MapRectangle;

namespace VideoOS.RemoteClient.GisMapData.Common;

/// <summary>
/// Polygon-structure that should be used when communication to GIS Map Server.
/// </summary>
[Datagram(typeof(Polygon))]
[DebuggerDisplay("MapPolygon outer[{OuterRing.Length}]")]
public struct MapPolygon
{
    private static readonly DataProperty[] _emptyDataProperty = new DataProperty[0];

    /// <summary>
    /// Outer ring locations in degrees. OuterRing is never null (but may be en empty array).
    /// </summary>
    [NotNull]
    private MapPoint2D[] _outerRing;
    public DataProperty[] UnknownData;

    /// <summary>
    /// Construct an instance based on region geographical coordinates. Only the outer ring is supported.
    /// </summary>
    /// <param name="outerRing">
    /// The list of locations for the outer ring. If null, then an empty <see cref="OuterRing"/> is created.
    /// </param>
    public MapPolygon(MapPoint2D[] outerRing)
    {
        // The array is kept by reference, so later changes to the caller's array show up in this
        // polygon.
        _outerRing = outerRing ?? new MapPoint2D[0];
        UnknownData = _emptyDataProperty;
    }

    /// <summary>
    /// Construct an instance based on supplied datagram.
    /// </summary>
    public static implicit operator MapPolygon(Polygon src)
    {
        src.NullCheck();
        // A null OuterRing in the datagram becomes an empty ring through the constructor.
        return new MapPolygon(src.OuterRing?.Select(x => (MapPoint2D) x).ToArray()) {UnknownData = src.UnknownData,};
    }

    /// <summary>
    /// Convert thie structe to a datagram object that can be passed back and forth to Gis Map Server.
    /// </summary>
    public Polygon ToPolygon()
    {
        // Each Position2D is built fresh, so per-point UnknownData is dropped. The polygon's own
        // UnknownData array is shared with the datagram.
        return new()
            {
                OuterRing = OuterRing?.Select(i => new Position2D {X = i.Longitude, Y = i.Latitude}).ToArray(),
                UnknownData = UnknownData
            };
    }

    /// <summary>
    /// Outer ring locations in degrees. OuterRing is never null: it is initialized to an empty ring, when the
    /// constructor is called.
    /// </summary>
    public MapPoint2D[] OuterRing
    {
        get => _outerRing;
        set
        {
            // Null is rejected, so only default(MapPolygon) can hold a null ring. IsEmpty covers
            // that case.
            if (value == null)
                throw new ArgumentNullException();
            _outerRing = value;
        }
    }


    /// <summary>
    /// Return a rectangle that contains all the points on the outer ring.
    /// Altitude is not included, since it is not available on <see cref="MapPoint2D"/>.
    /// </summary>
    /// <returns>An empty rectangle is returned for empty regions.</returns>
    public MapRectangle GetBounds()
    {
        if (IsEmpty)
            return MapRectangle.Empty;

        var ring = OuterRing;

        // it cannot be empty, since we have already checked that
        double xMin = ring[0].Longitude;
        double xMax = ring[0].Longitude;
        double yMin = ring[0].Latitude;
        double yMax = ring[0].Latitude;
        for (int i = 1; i < ring.Length; ++i)
        {
            var p = ring[i];
            xMin = Math.Min(p.Longitude, xMin);
            xMax = Math.Max(p.Longitude, xMax);
            yMin = Math.Min(p.Latitude, yMin);
            yMax = Math.Max(p.Latitude, yMax);
        }

        // The upper-left corner takes the minimum longitude and the maximum latitude. For example,
        // the ring (1,2), (3,5), (2,0) gives UL (1,5) and LR (3,0). A one-point ring yields a
        // rectangle whose IsEmpty is true.
        return new MapRectangle(new MapPoint(xMin, yMax, 0), new MapPoint(xMax, yMin, 0));
    }

    /// <summary>
    /// Check if the ring is empty.
    /// </summary>
    public bool IsEmpty => OuterRing == null || OuterRing.Length == 0;
}
