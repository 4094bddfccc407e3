/*
 * Defines the per-stream configuration that EventWasherUtil.Convert builds and CameraConfigState
 * serializes to JSON, with property names fixed by JsonProperty. Empty collections are preset for
 * class_info and both area lists, while Rois and SizeFilter start as null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UFilterExportService
{
    public class EventWasherConfig
    {
        [JsonProperty("rois")]
        public Rois Rois { get; set; }

        [JsonProperty("size_filter")]
        public SizeFilter SizeFilter { get; set; }

        /// <summary>
        /// Keyed by the lower-case class name. AppendConfig scans the Motion flag of every entry.
        /// </summary>
        [JsonProperty("class_info")]
        public Dictionary<string, ClassInfo> ClassInfo { get; set; } = new Dictionary<string, ClassInfo>();
    }

    public class ClassInfo
    {
        [JsonProperty("confidence")]
        public double Confidence { get; set; }

        [JsonProperty("motion")]
        public bool Motion { get; set; }
    }

    public class Rois
    {
        [JsonProperty("negative_areas")]
        public Area[] NegativeAreas { get; set; } = { };

        [JsonProperty("positive_areas")]
        public Area[] PositiveAreas { get; set; } = { };
    }

    public class Area
    {
        /// <summary>
        /// Convert fills only Poly, so target_classes serializes as null.
        /// </summary>
        [JsonProperty("poly")]
        public UFilterCommon.Point[] Poly { get; set; }

        [JsonProperty("target_classes")]
        public string[] TargetClasses { get; set; }
    }

    public class SizeFilter
    {
        [JsonProperty("max")]
        public long Max { get; set; }

        [JsonProperty("min")]
        public long Min { get; set; }
    }
}
