/*
 * Turns analytics data from the event-message types (VideoOS.Platform.EventsData) into the
 * matching VideoOS.Platform.Data types, as static extension methods with no shared state. The
 * Create...List helpers return null for a null array and otherwise fill a new list by calling the
 * per-item FromDto on each element. The per-item converters nest: a rule builds its polygon list,
 * each polygon builds its point list, and polygons, bounding boxes and motions convert their
 * optional parts only when present. References and snapshots take an IRestResourceConverter, which
 * turns a source string into an FQID.
 */
using System;
using System.Linq;

using VideoOS.EventServer.Common.Domain.RestResources;

using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;

using DataAnalyticsObject = VideoOS.Platform.Data.AnalyticsObject;
using DtoAnalyticsObject = VideoOS.Platform.EventsData.AnalyticsObject;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Inverted facade (an adapter) used to convert from message format to data format.
    /// </summary>
    public static class AnalyticsFromDtoConverter
    {
        /// <summary>
        /// A null array gives null rather than an empty RuleList, while an empty array gives an
        /// empty list; every element goes through FromDto(AnalyticsRule), which reads rule.ID, so a
        /// null element throws NullReferenceException.
        /// </summary>
        public static RuleList CreateRuleList(this AnalyticsRule[] rules)
        {
            if (rules == null)
            {
                return null;
            }

            var ruleList = new RuleList();
            ruleList.AddRange(rules.Select(rule => rule.FromDto()));
            return ruleList;
        }

        /// <summary>
        /// Same null handling as CreateRuleList; each detection becomes a Data-side AnalyticsObject
        /// through the DtoAnalyticsObject overload of FromDto.
        /// </summary>
        public static AnalyticsObjectList CreateAnalyticsObjectList(this DtoAnalyticsObject[] detections)
        {
            if (detections == null)
            {
                return null;
            }

            var analyticsObjectList = new AnalyticsObjectList();
            analyticsObjectList.AddRange(detections.Select(detection => detection.FromDto()));
            return analyticsObjectList;
        }

        /// <summary>
        /// The same converter instance is passed to every element, and each string becomes one
        /// Reference through FromDto(string, converter).
        /// </summary>
        public static ReferenceList CreateReferenceList(this string[] references, IRestResourceConverter converter)
        {
            if (references == null)
            {
                return null;
            }

            var referenceList = new ReferenceList();
            referenceList.AddRange(references.Select(analyticsReference => analyticsReference.FromDto(converter)));
            return referenceList;
        }

        /// <summary>
        /// A null array gives null; each snapshot's Source is resolved through the given converter.
        /// </summary>
        public static SnapshotList CreateSnapshotList(this AnalyticsSnapshot[] snapshots, IRestResourceConverter converter)
        {
            if (snapshots == null)
            {
                return null;
            }

            var snapshotList = new SnapshotList();
            snapshotList.AddRange(snapshots.Select(snapshot => snapshot.FromDto(converter)));
            return snapshotList;
        }

        /// <summary>
        /// Copies the X and Y values one to one; this is the leaf of the rule to polygon to point
        /// chain.
        /// </summary>
        public static TPoint FromDto(this AnalyticsPoint point)
        {
            return new TPoint()
            {
                X = point.X,
                Y = point.Y
            };
        }

        /// <summary>
        /// Not an extension method; it is called from FromDto(AnalyticsRule), so a rule with null
        /// Polygons gets a null PolygonList.
        /// </summary>
        public static PolygonList CreatePolygonList(AnalyticsPolygon[] polygons)
        {
            if (polygons == null)
            {
                return null;
            }

            var polygonList = new PolygonList();
            polygonList.AddRange(polygons.Select(polygon => polygon.FromDto()));
            return polygonList;
        }

        /// <summary>
        /// Only ID, Name, Type and the polygons are carried over, with the polygons converted in
        /// depth through CreatePolygonList.
        /// </summary>
        public static Rule FromDto(this AnalyticsRule rule)
        {
            return new Rule()
            {
                ID = rule.ID,
                Name = rule.Name,
                Type = rule.Type,
                PolygonList = CreatePolygonList(rule.Polygons)
            };
        }

        /// <summary>
        /// Called from FromDto(AnalyticsPolygon); it returns null for null Points and an empty list
        /// for an empty array.
        /// </summary>
        public static PointList CreatePointList(AnalyticsPoint[] points)
        {
            if (points == null)
            {
                return null;
            }

            var pointList = new PointList();
            pointList.AddRange(points.Select(point => point.FromDto()));
            return pointList;
        }

        /// <summary>
        /// Color and FillColor use ?. so a missing colour stays null instead of becoming a default
        /// TColor.
        /// </summary>
        public static TPolygon FromDto(this AnalyticsPolygon polygon)
        {
            return new TPolygon()
            {
                Closed = polygon.Closed,
                Color = polygon.Color?.FromDto(),
                FillColor = polygon.FillColor?.FromDto(),
                PointList = CreatePointList(polygon.Points)
            };
        }

        /// <summary>
        /// Only BoundingBox, Polygon and Motion are converted, and only when they are non-null;
        /// Color, Mask, Data and the scalar fields are assigned directly with no FromDto call.
        /// </summary>
        public static DataAnalyticsObject FromDto(this DtoAnalyticsObject analyticsObject)
        {
            return new DataAnalyticsObject()
            {
                ID = analyticsObject.ID,
                Name = analyticsObject.Name,
                Type = analyticsObject.Type,
                Description = analyticsObject.Description,
                Confidence = analyticsObject.Confidence,
                Value = analyticsObject.Value,
                AlarmTrigger = analyticsObject.AlarmTrigger,
                Removed = analyticsObject.Removed,
                Color = analyticsObject.Color,
                Size = analyticsObject.Size,
                SizeUnit = analyticsObject.SizeUnit,
                BoundingBox = analyticsObject.BoundingBox?.FromDto(),
                Polygon = analyticsObject.Polygon?.FromDto(),
                Motion = analyticsObject.Motion?.FromDto(),
                Mask = analyticsObject.Mask,
                Data = analyticsObject.Data
            };
        }

        /// <summary>
        /// The edges are copied unchanged, and the optional Color is converted only when present.
        /// </summary>
        public static BoundingBox FromDto(this AnalyticsBoundingBox boundingBox)
        {
            return new BoundingBox()
            {
                Top = boundingBox.Top,
                Left = boundingBox.Left,
                Right = boundingBox.Right,
                Bottom = boundingBox.Bottom,
                Color = boundingBox.Color?.FromDto()
            };
        }

        /// <summary>
        /// Path is converted with ?. so a motion without a path keeps a null Path.
        /// </summary>
        public static ObjectMotion FromDto(this AnalyticsMotion motion)
        {
            return new ObjectMotion
            {
                Speed = motion.Speed,
                SpeedUnit = motion.SpeedUnit,
                Path = motion.Path?.FromDto()
            };
        }

        /// <summary>
        /// The A, R, G and B channels are copied one by one, with no range checks or rescaling.
        /// </summary>
        public static TColor FromDto(this AnalyticsColor color)
        {
            return new TColor()
            {
                A = color.A,
                R = color.R,
                G = color.G,
                B = color.B
            };
        }

        /// <summary>
        /// The string is passed as it stands to converter.GetFQID; the resulting FQID is the only
        /// field set on the Reference.
        /// </summary>
        public static Reference FromDto(this string reference, IRestResourceConverter converter)
        {
            return new Reference()
            {
                FQID = converter.GetFQID(reference)
            };
        }

        /// <summary>
        /// Name and CustomData are assigned directly; no other method in this class calls this one.
        /// </summary>
        public static Vendor FromDto(this AnalyticsVendor vendor)
        {
            return new Vendor()
            {
                Name = vendor.Name,
                CustomData = vendor.CustomData
            };
        }

        /// <summary>
        /// Every field is copied unchanged except Source, which converter.GetFQID resolves into the
        /// snapshot's FQID.
        /// </summary>
        public static Snapshot FromDto(this AnalyticsSnapshot snapshot, IRestResourceConverter converter)
        {
            return new Snapshot()
            {
                TimeOffset = snapshot.TimeOffset,
                Width = snapshot.Width,
                Height = snapshot.Height,
                HasOverlay = snapshot.HasOverlay,
                SizeInBytes = snapshot.SizeInBytes,
                Image = snapshot.Image,
                Path = snapshot.Path,
                FQID = converter.GetFQID(snapshot.Source)
            };
        }
    }
}
