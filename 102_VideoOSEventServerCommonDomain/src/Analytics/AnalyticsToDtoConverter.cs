using System;
using System.Linq;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;
using AnalyticsPoint = VideoOS.Platform.EventsData.AnalyticsPoint;
using AnalyticsRule = VideoOS.Platform.EventsData.AnalyticsRule;
using AnalyticsObject = VideoOS.Platform.EventsData.AnalyticsObject;
using AnalyticsBoundingBox = VideoOS.Platform.EventsData.AnalyticsBoundingBox;
using AnalyticsMotion = VideoOS.Platform.EventsData.AnalyticsMotion;
using AnalyticsPolygon = VideoOS.Platform.EventsData.AnalyticsPolygon;
using AnalyticsColor = VideoOS.Platform.EventsData.AnalyticsColor;
using AnalyticsVendor = VideoOS.Platform.EventsData.AnalyticsVendor;
using AnalyticsSnapshot = VideoOS.Platform.EventsData.AnalyticsSnapshot;


namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// Various methods to convert EventServer's <see cref="Platform.Data"/> classes to REST events compatible types.
    /// </summary>
    public static class AnalyticsToDtoConverter
    {
        /// <summary>
        /// Method to convert <see cref="Platform.Data.Rule"/> into the event rest <see cref="AnalyticsRule"/>.
        /// </summary>
        /// <param name="rule"><see cref="Platform.Data.Rule"/> to convert.</param>
        /// <returns>Event Rest <see cref="AnalyticsRule"/>.</returns>
        public static AnalyticsRule ToDto(this VideoOS.Platform.Data.Rule rule) => new AnalyticsRule { ID = rule.ID, Name = rule.Name, Type = rule.Type, Polygons = rule.PolygonList?.Select(polygon => polygon?.ToDto()).ToArray() };

        /// <summary>
        /// Method to convert <see cref="Platform.Data.TPoint"/> into the event rest <see cref="AnalyticsPoint"/>.
        /// </summary>
        /// <param name="point"><see cref="Platform.Data.Rule"/> <see cref="Platform.Data.PointList"/> item or <see cref="Platform.Data.BoundingBox"/> <see cref="Platform.Data.TPolygon"/> <see cref="Platform.Data.TPointList"/> item property.</param>
        /// <returns>Event Rest <see cref="AnalyticsPoint"/>.</returns>
        public static AnalyticsPoint ToDto(this VideoOS.Platform.Data.TPoint point) => new AnalyticsPoint { X = point.X, Y = point.Y };

        /// <summary>
        /// Method to convert <see cref="Platform.Data.TPolygon"/> into the event rest <see cref="AnalyticsPolygon"/>.
        /// </summary>
        /// <param name="polygon">Analytic Event <see cref="Platform.Data.AnalyticsEvent.Polygon"/> property, <see cref="Platform.Data.Rule.PolygonList"/> item, <see cref="Platform.Data.AnalyticsObject.Polygon"/> property, <see cref="Platform.Data.BoundingBox"/> <see cref="Platform.Data.BoundingBox.Path"/> property, <see cref="Platform.Data.ObjectMotion"/> <see cref="Platform.Data.ObjectMotion.Path"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsPolygon"/>.</returns>
        public static AnalyticsPolygon ToDto(this VideoOS.Platform.Data.TPolygon polygon) => new AnalyticsPolygon
        {
            Closed = polygon.Closed,
            Color = polygon.Color?.ToDto(),
            FillColor = polygon.FillColor?.ToDto(),
            Points = polygon.PointList?.Select(point => point?.ToDto()).ToArray()
        };

        /// <summary>
        /// Converts <see cref="AnalyticsObject"/> to <see cref="AnalyticsObject"/>.
        /// </summary>
        /// <param name="analyticsObject"><see cref="AnalyticsObject"/> to convert.</param>
        /// <returns>Converted <see cref="AnalyticsObject"/>.</returns>
        public static AnalyticsObject ToDto(this VideoOS.Platform.Data.AnalyticsObject analyticsObject) => new AnalyticsObject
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
            BoundingBox = analyticsObject.BoundingBox?.ToDto(),
            Polygon = analyticsObject.Polygon?.ToDto(),
            Motion = analyticsObject.Motion?.ToDto(),
            Mask = analyticsObject.Mask,
            Data = analyticsObject.Data
        };

        /// <summary>
        /// Method to convert <see cref="BoundingBox"/> into the event rest <see cref="AnalyticsBoundingBox"/>.
        /// </summary>
        /// <param name="boundingBox"><see cref="AnalyticsObject"/> <see cref="AnalyticsObject.BoundingBox"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsBoundingBox"/> or null if Analytic Event <see cref="BoundingBox"/> property is null.</returns>
        public static AnalyticsBoundingBox ToDto(this VideoOS.Platform.Data.BoundingBox boundingBox) => new AnalyticsBoundingBox
        {
            Top = boundingBox.Top,
            Left = boundingBox.Left,
            Right = boundingBox.Right,
            Bottom = boundingBox.Bottom,
            Color = boundingBox.Color?.ToDto()
        };

        /// <summary>
        /// Method to convert <see cref="ObjectMotion"/> into the event rest <see cref="AnalyticsMotion"/>.
        /// </summary>
        /// <param name="motion"><see cref="AnalyticsObject"/> <see cref="AnalyticsObject.Motion"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsMotion"/> or null if Analytic Event <see cref="ObjectMotion"/> property is null.</returns>
        public static AnalyticsMotion ToDto(this VideoOS.Platform.Data.ObjectMotion motion) => new AnalyticsMotion
        {
            Speed = motion.Speed,
            SpeedUnit = motion.SpeedUnit,
            Path = motion.Path?.ToDto()
        };

        /// <summary>
        /// Method to convert <see cref="TColor"/> into the event rest <see cref="AnalyticsColor"/>.
        /// </summary>
        /// <param name="color"><see cref="AnalyticsPolygon"/> or <see cref="Platform.EventsData.AnalyticsBoundingBox"/> <see cref="AnalyticsPolygon.Color"/> and <see cref="AnalyticsPolygon.FillColor"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsColor"/>.</returns>
        public static AnalyticsColor ToDto(this VideoOS.Platform.Data.TColor color) => new AnalyticsColor { A = color.A, R = color.R, G = color.G, B = color.B };

        /// <summary>
        /// Method to convert <see cref="Reference"/> to rest resource path, e. g. "Server/B00C90C9-4A15-42C4-BA89-DC02F226C80A"
        /// </summary>
        /// <param name="reference"><see cref="AnalyticsObject.Source"/>.</param>
        /// <returns>Path to the resource as string.</returns>
        public static string ToDto(this VideoOS.Platform.Data.Reference reference, IRestResourceConverter converter)
        {
            // Neither reference nor converter is checked for null here, and neither is the
            // receiver in any other single-object ToDto in this class. Null is handled only by the
            // ?. at each call site. That is why the list converters return null for a null list
            // rather than an empty array, and map a null item to a null entry, so the output array
            // always has the same length as the source. The "or null if" wording on the other
            // converters holds only while callers keep using ?. when they call them. Every list
            // converter ends in ToArray, so the converter runs once for each item during the
            // conversion itself, not when the result is later read. The converter must return a
            // resource for every FQID passed in, because its Name and Id are read without a check.
            var restResource = converter.GetRestResource(reference.FQID);
            // Invariant formatting keeps the path the same whatever the server's current culture
            // is. The result is Name, one slash and Id, with no leading or trailing slash. For a
            // resource with Name "Server", the path starts "Server/" and the Id follows directly.
            // Snapshot paths are built by the converter's GetRestResourcePath instead, so a change
            // to this format does not reach them.
            return FormattableString.Invariant($"{restResource.Name}/{restResource.Id}");
        }

        /// <summary>
        /// Method to convert <see cref="Vendor"/> <see cref="Analytic Event"/> into <see cref="AnalyticsVendor"/>.
        /// </summary>
        /// <param name="vendor"><see cref="Analytic Event"/> <see cref="AnalyticsEvent.Vendor"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsVendor"/> or null if Analytic Event <see cref="AnalyticsEvent.Vendor"/> is null.</returns>
        public static AnalyticsVendor ToDto(this VideoOS.Platform.Data.Vendor vendor) => new AnalyticsVendor { Name = vendor.Name, CustomData = vendor.CustomData };

        /// <summary>
        /// Method to convert <see cref="Snapshot"/> into the event rest <see cref="Platform.EventsData.AnalyticsSnapshot"/>.
        /// </summary>
        /// <param name="snapshot"><see cref="AnalyticsEvent.Snapshot"/> or <see cref="AnalyticsObject.Snapshot"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsSnapshot"/> or null if Analytic Event <see cref="AnalyticsEvent.Snapshot"/> or <see cref="AnalyticsObject.Snapshot"/> property is null.</returns>
        public static AnalyticsSnapshot ToDto(this VideoOS.Platform.Data.Snapshot snapshot, IRestResourceConverter converter) => new AnalyticsSnapshot
        {
            TimeOffset = snapshot.TimeOffset,
            Width = snapshot.Width,
            Height = snapshot.Height,
            HasOverlay = snapshot.HasOverlay,
            SizeInBytes = snapshot.SizeInBytes,
            Image = snapshot.Image,
            Path = snapshot.Path,
            Source = converter.GetRestResourcePath(snapshot.FQID)
        };

        /// <summary>
        /// Method to convert <see cref="AnalyticsObjectList"/> into an array of event rest <see cref="AnalyticsObject"/>.
        /// </summary>
        /// <param name="analyticsObjects"><see cref="AnalyticsObject"/> <see cref="AnalyticsObject.Objects"/> property.</param>
        /// <returns>Event Rest <see cref="AnalyticsObject"/> or null if Analytic Event <see cref="AnalyticsObject.Objects"/> property is null.</returns>
        public static AnalyticsObject[] ToDto(this AnalyticsObjectList analyticsObjects) => analyticsObjects?.Select(@object => @object?.ToDto()).ToArray();

        /// <summary>
        /// Converts <see cref="RuleList"/> into array of <see cref="AnalyticsRule"/>.
        /// </summary>
        /// <param name="ruleList">Rules to convert.</param>
        /// <returns><see cref="AnalyticsRule"/> array of converted rules.</returns>
        public static AnalyticsRule[] ToDto(this RuleList ruleList) => ruleList?.Select(rule => rule?.ToDto()).ToArray();

        /// <summary>
        /// Converts <see cref="ReferenceList"/> into array of <see cref="string"/>.
        /// </summary>
        /// <param name="referenceList">Reference to convert.</param>
        /// <param name="restResourceConverter"><see cref="IRestResourceConverter"/> to use in <see cref="ToDto(Reference, IRestResourceConverter)"/>.</param>
        /// <returns><see cref="string"/> array of converted references as rest resource path strings, e. g. "Server/B00C90C9-4A15-42C4-BA89-DC02F226C80A".</returns>
        public static string[] ToDto(this ReferenceList referenceList, IRestResourceConverter restResourceConverter) => referenceList?.Select(reference => reference?.ToDto(restResourceConverter)).ToArray();

        /// <summary>
        /// Converts <see cref="SnapshotList"/> into array of <see cref="AnalyticsSnapshot"/>.
        /// </summary>
        /// <param name="snapshotList">Snapshot to convert.</param>
        /// <param name="restResourceConverter"><see cref="IRestResourceConverter"/> to use in <see cref="ToDto(Snapshot, IRestResourceConverter)"/>.</param>
        /// <returns><see cref="AnalyticsSnapshot"/> array of converted snapshots.</returns>
        public static AnalyticsSnapshot[] ToDto(this SnapshotList snapshotList, IRestResourceConverter restResourceConverter) => snapshotList?.Select(snapshot => snapshot?.ToDto(restResourceConverter)).ToArray();
    }
}
