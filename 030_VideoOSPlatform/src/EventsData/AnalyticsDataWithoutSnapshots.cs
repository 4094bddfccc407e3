using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.EventsData
{
    /// <summary>
    /// AI Bridge metadata without the image snapshots, e.g. for feeds that must stay small.
    /// </summary>
    [SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
    public class AnalyticsDataWithoutSnapshots
    {
        /// <summary>
        /// Gets or sets the description, e.g. "Access granted".
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets or sets the start time (UTC).
        /// </summary>
        public virtual DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time (UTC).
        /// </summary>
        public virtual DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets where the data is kept: "local" (camera or recording server) or "cloud".
        /// </summary>
        public virtual string Location { get; set; }

        /// <summary>
        /// Gets or sets how many times the data has been updated.
        /// </summary>
        public virtual uint Count { get; set; }

        /// <summary>
        /// Gets or sets the rules that the event triggered.
        /// </summary>
        public virtual AnalyticsRule[] Rules { get; set; }

        /// <summary>
        /// Gets or sets the objects that were detected.
        /// </summary>
        public virtual AnalyticsObject[] Objects { get; set; }

        /// <summary>
        /// Gets or sets references to other events of the same evidence.
        /// </summary>
        public virtual string[] References { get; set; }

        /// <summary>
        /// Gets or sets the vendor that produced the data.
        /// </summary>
        public virtual AnalyticsVendor Vendor { get; set; }
    }

    /// <summary>
    /// A rule that an analytics event triggered, e.g. a privacy mask or an activity detection.
    /// </summary>
    [SuppressMessage("ReSharper", "VirtualMemberNeverOverridden.Global")]
    public class AnalyticsRule
    {
        /// <summary>
        /// Gets or sets the id of the rule.
        /// </summary>
        public virtual Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name of the rule.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the rule.
        /// </summary>
        public virtual string Type { get; set; }

        /// <summary>
        /// Gets or sets the polygons of the rule.
        /// </summary>
        public virtual AnalyticsPolygon[] Polygons { get; set; }
    }
}
