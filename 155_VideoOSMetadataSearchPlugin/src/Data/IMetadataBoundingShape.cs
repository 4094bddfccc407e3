/*
 * Exposes the rectangle and polygon that locate an object in a frame.
 */
using VideoOS.Platform.Search.Results;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    interface IMetadataBoundingShape
    {
        RectangleBoundingShape BoundingRectangle { get; }
        PolygonBoundingShape BoundingPolygon { get; }
    }
}
