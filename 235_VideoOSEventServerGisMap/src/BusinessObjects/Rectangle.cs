/*
 * An axis-aligned geographic box given by its upper-left and lower-right Positions. It converts to
 * and from the contract Rectangle and to a SQL Server SqlGeography polygon in SRID 4326. Both
 * constructors register the copy map and the property definitions, then build the corners as
 * Positions; WorldArea supplies a ready-made near-global box.
 */
using Microsoft.SqlServer.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public class Rectangle : IProperties
    {
        /// <summary>
        ///  https://epsg.io/4326
        /// </summary>
        private const int OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326 = 4326;

        /// <summary>
        /// Each read returns a new instance, so callers may change it freely. Each edge is pulled
        /// in by one degree, giving an upper-left of (-179, 89) and a lower-right of (179, -89).
        /// </summary>
        public static Rectangle WorldArea => new Rectangle
        {
            UpperLeft = new Position()
            {
                X = -180 + 1,
                Y = 90 - 1
            },
            LowerRight = new Position()
            {
                X = 180 - 1,
                Y = -90 + 1
            }
        };

        /// <summary>
        /// Both corners start at 0,0,0 so that ToSqlGeography and WcfObject always have corners to
        /// read on a fresh object.
        /// </summary>
        public Rectangle()
        {
            UpperLeft = new Position();
            LowerRight = new Position();

            CopyPropertyHelper.AddPropertyMap<Rectangle, GisMapSharedData.DataContracts.Rectangle>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        public Rectangle(GisMapSharedData.DataContracts.Rectangle rectangle)
        {
            if (rectangle == null)
                throw new ArgumentNullException(nameof(rectangle));

            CopyPropertyHelper.AddPropertyMap<Rectangle, GisMapSharedData.DataContracts.Rectangle>();
            CopyPropertyHelper.CopyMatchingProperties<GisMapSharedData.DataContracts.Rectangle, Rectangle>(rectangle, this, true);
            PropertyDataHelper.AddPropertyDefinitions(GetType());

            // Corners missing from the contract are left as the copy step set them; ToSqlGeography
            // needs both corners to be non-null.
            if (rectangle.UpperLeft != null)
                UpperLeft = new Position(rectangle.UpperLeft);

            if (rectangle.LowerRight != null)
                LowerRight = new Position(rectangle.LowerRight);
        }
        
        [Property]
        public Position UpperLeft { get; set; }

        [Property]
        public Position LowerRight { get; set; }

        public ReadOnlyCollection<PropertyName> PropertyNames =>
            PropertyDataHelper.PropertyNames(GetType());

        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData) =>
            PropertyDataHelper.UpdateProperties(this, propertyData);

        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);

        /// <summary>
        /// Builds a closed ring from the corners in this order: upper-left, lower-left,
        /// lower-right, upper-right and back to upper-left, passing latitude (Y) before longitude
        /// (X). For WorldArea the points are (89,-179), (-89,-179), (-89,179), (89,179) and
        /// (89,-179). Walked this way the interior lies to the left, which SqlGeography reads as
        /// the box itself; this holds only while UpperLeft is north-west of LowerRight.
        /// </summary>
        public SqlGeography ToSqlGeography()
        {
            var sqlGeographyBuilder = new SqlGeographyBuilder();
            // The builder needs the SRID set before BeginGeography is called.
            sqlGeographyBuilder.SetSrid(OPEN_STREET_MAP_GEOGRAPHIC_COORDINATE_SYSTEM_EPSG_4326);
            sqlGeographyBuilder.BeginGeography(Microsoft.SqlServer.Types.OpenGisGeographyType.Polygon);
            sqlGeographyBuilder.BeginFigure(UpperLeft.Y, UpperLeft.X);
            sqlGeographyBuilder.AddLine(LowerRight.Y, UpperLeft.X);
            sqlGeographyBuilder.AddLine(LowerRight.Y, LowerRight.X);
            sqlGeographyBuilder.AddLine(UpperLeft.Y, LowerRight.X);
            sqlGeographyBuilder.AddLine(UpperLeft.Y, UpperLeft.X);
            sqlGeographyBuilder.EndFigure();
            sqlGeographyBuilder.EndGeography();
            return sqlGeographyBuilder.ConstructedGeography;
        }

        public GisMapSharedData.DataContracts.Rectangle WcfObject
        {
            get
            {
                var wcfObject = new GisMapSharedData.DataContracts.Rectangle();
                CopyPropertyHelper.CopyMatchingProperties<Rectangle, GisMapSharedData.DataContracts.Rectangle>(this, wcfObject, true);
                // A null corner is sent as a zero Position, so the contract never carries null
                // corners.
                wcfObject.UpperLeft = UpperLeft != null ? UpperLeft.WcfObject : new Position().WcfObject;
                wcfObject.LowerRight = LowerRight != null ? LowerRight.WcfObject : new Position().WcfObject;
                return wcfObject;
            }
        }
    }
}
