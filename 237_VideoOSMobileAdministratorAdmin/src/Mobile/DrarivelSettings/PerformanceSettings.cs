/*
 * Describes the performance settings in two parts. The first is three single streaming options.
 * The second is one array mapping over a repeated list of limitation levels, whose entries are
 * labelled from the PerformanceConfiguration designer resources. The streaming mode value is shown
 * as the matching combo box item text. The resolution value is parsed into a VideoType and
 * resolved to a display name through PerformanceConfiguration._videoTypeNames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VideoOS.Mobile.Administrator.Admin.Mobile.Performance;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings
{
    internal class PerformanceSettings : IPropertiesSchema
    {
        public IEnumerable<IdGroupMapping> IdGroupProperties => Enumerable.Empty<IdGroupMapping>();

        public IEnumerable<ArrayMapping> ArrayProperties { get; }

        public IEnumerable<Mapping> SingleProperties { get; }

        public PerformanceSettings()
        {
            // Resource keys for the single options are control names on PerformanceControl.
            var rm = new ComponentResourceManager(typeof(PerformanceControl));
            SingleProperties = new List<Mapping>()
            {
                new Mapping(
                    label: rm.GetTrimmedText("checkBoxDirectStreaming"),
                    optionName: "DirectStreamingEnabled",
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("checkBoxAdaptiveStreaming"),
                    optionName: "AdaptiveStreamingEnabled",
                    valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                    label: rm.GetTrimmedText("labelStreamingModes"),
                    optionName: "AdaptiveStreamingMode",
                    valueTransform: (_, __, value) => 
                    {
                        // Designer resources name combo items "comboBoxStreamingMode.Items",
                        // "comboBoxStreamingMode.Items1" and so on. Mode "0" therefore maps to the
                        // unsuffixed key, and mode "2" maps to "comboBoxStreamingMode.Items2".
                        var suffix = value == "0" ? string.Empty : value;
                        // This item text is returned as stored, without AuditLogTrim.
                        return rm.GetString("comboBoxStreamingMode.Items" + suffix);
                    }),
            };

            // The per-level entry labels come from a separate designer, PerformanceConfiguration.
            var performanceConfigurationResourceManager = new ComponentResourceManager(typeof(PerformanceConfiguration));

            // Each limitation level exposes these fields. The active flag uses the generic Enabled
            // text as its label and has no transform.
            var entryMappings = new List<Mapping>()
            {
                new Mapping(
                    label: Properties.Resources.CommonString_Enabled,
                    optionName: "LimitationsLevelActive"), 

                new Mapping(
                    label: performanceConfigurationResourceManager.GetTrimmedText("lcCpuThreshold"),
                    optionName: "LimitationsLevelCPU"), 

                new Mapping(
                    label: performanceConfigurationResourceManager.GetTrimmedText("lbBandwidthThreshold"),
                    optionName: "LimitationsLevelBandwidth"), 

                new Mapping(
                    label: performanceConfigurationResourceManager.GetTrimmedText("lcMaxFPS"),
                    optionName: "LimitationsLevelFPS"), 

                new Mapping(
                    label: performanceConfigurationResourceManager.GetTrimmedText("lcMaxImageResolution"),
                    optionName: "LimitationsLevelSize",
                    valueTransform: (_, __, value) =>
                    {
                        // Enum.Parse accepts either the member name or its numeric value as text,
                        // and throws on text that matches neither.
                        var videoType = (VideoType)Enum.Parse(typeof(VideoType), value);
                        return PerformanceConfiguration._videoTypeNames.Find(el => el.Type == videoType).Name;
                    })
            };

            // Level count and level name are read through the count and name labels. Each level's
            // name is displayed unchanged, and its fields are described by entryMappings.
            ArrayProperties = new List<ArrayMapping>
            {
                new ArrayMapping(countLabel: "LimitationsLevelCount",
                    nameLabel: "LimitationsLevelName",
                    nameValueTransform: (levelName) => levelName,
                    entryMappings: entryMappings)
                {
                    Indexed = false
                }
            };
        }
    }
}
