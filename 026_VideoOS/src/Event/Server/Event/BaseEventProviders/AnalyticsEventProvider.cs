/*
 * Builds a platform AnalyticsEvent from an incoming base event and its AnalyticsData payload. The
 * header comes from the base event, and each nested payload array becomes the matching platform
 * list type. GetAnalyticsEvent is the entry point: Create...List helpers wrap arrays, and private
 * FromDto extension overloads, picked by argument type, convert single items down to points and
 * colours. References and snapshots are resolved through the supplied IRestResourceConverter, and
 * FreeFormEventProvider also uses CreateReferenceList. A null input array gives a null list rather
 * than an empty one, so callers can tell "absent" from "present but empty".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.Analytics;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;

namespace VideoOS.Event.Server.Event.BaseEventProviders
{
    internal static class AnalyticsEventProvider
    {
        /// <summary>
        /// Assembles the event in one object initializer, so each nested list is built before the
        /// event exists. The base event's header object is assigned, not rebuilt.
        /// </summary>
        public static AnalyticsEvent GetAnalyticsEvent(BaseEvent baseEvent, AnalyticsData analyticsData, IRestResourceConverter converter)
        {
            return
                new AnalyticsEvent()
                {
                    EventHeader = baseEvent.EventHeader,
                    Description = analyticsData.Description,
                    StartTime = analyticsData.StartTime == default(DateTime) ? baseEvent.EventHeader.Timestamp : analyticsData.StartTime,
                    EndTime = analyticsData.EndTime == default(DateTime) ? baseEvent.EventHeader.Timestamp : analyticsData.EndTime,
                    Location = analyticsData.Location,
                    Count = analyticsData.Count,
                    RuleList = CreateRuleList(analyticsData.Rules),
                    ObjectList = CreateAnalyticsObjectList(analyticsData.Objects),
                    ReferenceList = CreateReferenceList(analyticsData.References, converter),
                    SnapshotList = CreateSnapshotList(analyticsData.Snapshots, converter),
                    Vendor = analyticsData.Vendor == null ? null : FromDto(analyticsData.Vendor),
                };
        }

        private static RuleList CreateRuleList(AnalyticsRule[] rules)
        {
            // Null returns null while an empty array returns an empty RuleList. Each rule's
            // polygons are converted in turn through FromDto(AnalyticsRule).
            if (rules == null)
            {
                return null;
            }

            var ruleList = new RuleList();
            ruleList.AddRange(rules.Select(rule => rule.FromDto()));

            return ruleList;
        }

        private static AnalyticsObjectList CreateAnalyticsObjectList(Platform.EventsData.AnalyticsObject[] detections)
        {
            if (detections == null)
            {
                return null;
            }

            var detectionList = new AnalyticsObjectList();
            detectionList.AddRange(detections.Select(detection => detection.FromDto()));

            return detectionList;
        }

        /// <summary>
        /// Internal rather than private because FreeFormEventProvider reuses it for user-defined
        /// event devices. Unlike the other list builders, it can return fewer items than it was
        /// given.
        /// </summary>
        internal static ReferenceList CreateReferenceList(string[] analyticsReferences, IRestResourceConverter converter)
        {
            if (analyticsReferences == null)
            {
                return null;
            }

            var referenceList = new ReferenceList();
            // Blank or whitespace strings are skipped before any lookup, and strings the converter
            // cannot turn into an FQID become null and are dropped. For example, a three-element
            // array holding one blank entry, one resolvable path and one unresolvable path yields
            // a one-item list.
            referenceList.AddRange(
                analyticsReferences
                    .Where(analyticsReference => !string.IsNullOrWhiteSpace(analyticsReference))
                    .Select(analyticsReference => analyticsReference.FromDto(converter))
                    .Where(convertedReference => convertedReference != null));

            return referenceList;
        }

        private static SnapshotList CreateSnapshotList(AnalyticsSnapshot[] snapshots, IRestResourceConverter converter)
        {
            if (snapshots == null)
            {
                return null;
            }

            var snapshotList = new SnapshotList();
            // Snapshot conversion is handed to AnalyticsFromDtoConverter together with the
            // converter, so snapshot handling lives outside this class.
            snapshotList.AddRange(snapshots.Select(snapshot => AnalyticsFromDtoConverter.FromDto(snapshot, converter)));

            return snapshotList;
        }

        /// <summary>
        /// Copies X and Y straight across, with no scaling or range check.
        /// </summary>
        private static TPoint FromDto(this AnalyticsPoint point)
        {
            return new TPoint { X = point.X, Y = point.Y };
        }

        /// <summary>
        /// Reached only through FromDto(AnalyticsRule), which converts the polygons attached to
        /// each rule.
        /// </summary>
        private static PolygonList CreatePolygonList(AnalyticsPolygon[] polygons)
        {
            if (polygons == null)
            {
                return null;
            }

            var polygonList = new PolygonList();
            polygonList.AddRange(polygons.Select(polygon => polygon.FromDto()));

            return polygonList;
        }

        private static Rule FromDto(this AnalyticsRule rule)
        {
            return
                new Rule()
                {
                    ID = rule.ID,
                    Name = rule.Name,
                    Type = rule.Type,
                    PolygonList = CreatePolygonList(rule.Polygons)
                };
        }

        private static PointList CreatePointList(AnalyticsPoint[] points)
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
        /// Color and FillColor are each converted only when present, so a polygon can carry one
        /// without the other. A null Points array leaves PointList null.
        /// </summary>
        private static TPolygon FromDto(this AnalyticsPolygon polygon)
        {
            return
                new TPolygon
                {
                    Closed = polygon.Closed,
                    Color = polygon.Color == null ? null : polygon.Color.FromDto(),
                    FillColor = polygon.FillColor == null ? null : polygon.FillColor.FromDto(),
                    PointList = CreatePointList(polygon.Points)
                };
        }

        /// <summary>
        /// Copies scalar fields unchanged. BoundingBox, Polygon and Motion are converted through
        /// the FromDto overloads only when non-null, so a missing shape stays null instead of
        /// throwing.
        /// </summary>
        private static Platform.Data.AnalyticsObject FromDto(this Platform.EventsData.AnalyticsObject analyticsObject)
        {
            return
                new Platform.Data.AnalyticsObject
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
                    BoundingBox = analyticsObject.BoundingBox == null ? null : analyticsObject.BoundingBox.FromDto(),
                    Polygon = analyticsObject.Polygon == null ? null : analyticsObject.Polygon.FromDto(),
                    Motion = analyticsObject.Motion == null ? null : analyticsObject.Motion.FromDto(),
                    Mask = analyticsObject.Mask,
                    Data = analyticsObject.Data,
                };
        }

        private static BoundingBox FromDto(this AnalyticsBoundingBox boundingBox)
        {
            return
                new BoundingBox
                {
                    Top = boundingBox.Top,
                    Left = boundingBox.Left,
                    Right = boundingBox.Right,
                    Bottom = boundingBox.Bottom,
                    Color = boundingBox.Color == null ? null : boundingBox.Color.FromDto(),
                };
        }

        /// <summary>
        /// Path is converted only when present. Speed and SpeedUnit pass through as they are.
        /// </summary>
        private static ObjectMotion FromDto(this AnalyticsMotion motion)
        {
            return
                new ObjectMotion
                {
                    Speed = motion.Speed,
                    SpeedUnit = motion.SpeedUnit,
                    Path = motion.Path == null ? null : motion.Path.FromDto(),
                };
        }

        private static TColor FromDto(this AnalyticsColor color)
        {
            return new TColor { A = color.A, R = color.R, G = color.G, B = color.B };
        }

        private static VideoOS.Platform.Data.Reference FromDto(this string reference, IRestResourceConverter converter)
        {
            // An unresolvable reference string gives a null FQID, so null is returned here, and
            // CreateReferenceList then filters it out.
            var fqid = converter.GetFQID(reference);
            return
                fqid == null
                ? null
                : new VideoOS.Platform.Data.Reference()
                {
                    FQID = fqid
                };
        }

        private static Vendor FromDto(this AnalyticsVendor vendor)
        {
            return new Vendor { Name = vendor.Name, CustomData = vendor.CustomData };
        }
    }
}
