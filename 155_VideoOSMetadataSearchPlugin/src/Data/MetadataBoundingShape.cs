/*
 * Value holder for an object's rectangle and polygon, either of which may be null, with equality
 * and hash code defined over both parts.
 */
using System.Collections.Generic;
using VideoOS.Platform.Search.Results;

namespace VideoOS.MetadataSearch.Plugin.Data
{
    class MetadataBoundingShape : IMetadataBoundingShape
    {
        #region Constructor

        public MetadataBoundingShape(RectangleBoundingShape rectangleBoundingShape, PolygonBoundingShape polygonBoundingShape)
        {
            BoundingRectangle = rectangleBoundingShape;
            BoundingPolygon = polygonBoundingShape;
        }

        #endregion

        public RectangleBoundingShape BoundingRectangle { get; }

        public PolygonBoundingShape BoundingPolygon { get; }

        #region Operator overrides

        /// <summary>
        /// Two shapes are equal when both parts are equal under their types' default equality;
        /// EqualityComparer handles nulls, so two shapes with both parts null are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var shape = obj as MetadataBoundingShape;
            return shape != null &&
                   EqualityComparer<RectangleBoundingShape>.Default.Equals(BoundingRectangle, shape.BoundingRectangle) &&
                   EqualityComparer<PolygonBoundingShape>.Default.Equals(BoundingPolygon, shape.BoundingPolygon);
        }

        /// <summary>
        /// Multiply-add hash over both parts; a null part contributes 0 through
        /// EqualityComparer.Default.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -1664492153;
            hashCode = hashCode * -1521134295 + EqualityComparer<RectangleBoundingShape>.Default.GetHashCode(BoundingRectangle);
            hashCode = hashCode * -1521134295 + EqualityComparer<PolygonBoundingShape>.Default.GetHashCode(BoundingPolygon);
            return hashCode;
        }

        #endregion
    }
}
