using System;
using System.Linq;

using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Management.Common;
using VideoOS.Common.Integration.Plugins;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// Provides a method to add privacy mask information per cell to the plugin settings in case of motion detection plugin.
    /// </summary>
    static class PluginSettingsEnhancer
    {
        public static string EnhanceSettings(Guid pluginId, string pluginSettingsXml, bool pluginEnabled, PrivacyMaskConfiguration privacyMaskConfiguration, bool allowNvidiaDecoding)
        {
            // Settings for other plugins, or for a disabled motion plugin, are returned unchanged,
            // without parsing.
            if (!pluginId.Equals(WellKnownPluginIds.MotionPluginId) || !pluginEnabled) 
                return pluginSettingsXml;

            var settings = new MotionDetectionSettings();
            settings.Xml2Config(pluginSettingsXml);
            settings.AllowNvidiaDecoding = allowNvidiaDecoding;

            // Without a defined mask, or when every mask method is included in motion detection,
            // the settings are re-serialized only to carry the decoding flag.
            if (privacyMaskConfiguration == null ||
                !privacyMaskConfiguration.IsMaskDefined ||
                !privacyMaskConfiguration.Mask.Methods.Any(m => !m.IncludedInMotionDetection))
            {
                return settings.Config2Xml();
            }

            FillableGridArea exclusionRegion = null;
            foreach (var cell in privacyMaskConfiguration.Mask.Methods
                .Where(m => !m.IncludedInMotionDetection)
                .SelectMany(m => m.Cells))
            {
                // The grid is created lazily on the first masked cell, sized from the mask's cell
                // counts, so cell coordinates must fall within those counts.
                exclusionRegion = exclusionRegion ?? new FillableGridArea(
                    privacyMaskConfiguration.Mask.NumberOfXCells,
                    privacyMaskConfiguration.Mask.NumberOfYCells);
                exclusionRegion.SetRegion(cell.X, cell.Y, true);
            }

            // When region use is off, any existing excluded regions are ignored rather than
            // merged, so only the privacy-mask cells are excluded.
            var mergedExclusionRegion = settings.UseRegions
                ? FillableGridArea.MergeGridAreas(exclusionRegion, settings.MotionExcludedRegions)
                : exclusionRegion;

            // Region use is switched on only if at least one excluded cell remains after the
            // merge, so an empty grid leaves motion detection over the whole image.
            if (mergedExclusionRegion == null)
                return settings.Config2Xml();
            settings.UseRegions = mergedExclusionRegion.HasFilledCell;
            settings.MotionExcludedRegions = mergedExclusionRegion;

            return settings.Config2Xml();
        }
    }

    /// <summary>
    /// Used to propagate Media stream information from Device to ObjectModel.MediaPipeline.
    /// </summary>
    class MediaStreamInfo
    {
        /// <summary>
        /// Unique ID of the stream.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The Hw unique id.
        /// </summary>
        public Common.Integration.Definition.StreamHwid StreamHwid { get; set; }

        /// <summary>
        /// Name of the device
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Media statistics from the sensor data pipeline
        /// </summary>
        public PipelineStatisticsData PipelineStatisticsData { get; set; }

        public VideoFrameInfo VideoFrameInfo { get; set; }

        public MediaStreamInfo() { }

        public bool RecordingStream { get; set; }

        public bool LiveStream { get; set; }

        public bool LiveStreamDefault { get; set; }

        public bool LiveStreamRunAlways { get; set; }

        public double FPSRequested { get; set; }
    }

    /// <summary>
    /// Provides functionality to create frame collectors for media streams.
    /// </summary>
    static class FrameCollectorFactory
    {
        /// <summary>
        /// Creates a FrameCollector based on the stream type
        /// </summary>
        /// <param name="deviceType">Stream device type</param>
        /// <returns>An instance of a FrameCollector</returns>
        internal static IFrameCollector CreateFrameCollector(string deviceType)
        {
            // Audio and metadata streams share the first flag. Metadata uses its own time span,
            // and every other type, including video, gets the audio time span.
            return MediaProcessingFactory.Instance.CreateFrameCollector(
                deviceType == "AudioInput" ||
                deviceType == "AudioOutput" ||
                deviceType == "Metadata",
                RecorderConfig.Instance.Pipeline.GopByteCountLimit,
                RecorderConfig.Instance.Pipeline.GopFrameCountLimit,
                (int)RecorderConfig.Instance.Pipeline.GopTimeSpanLimit.TotalMilliseconds,
                deviceType == "Metadata"
                    ? RecorderConfig.Instance.Pipeline.MetadataGopTimeSpan
                    : RecorderConfig.Instance.Pipeline.AudioGopTimeSpan);
        }
    }
}
