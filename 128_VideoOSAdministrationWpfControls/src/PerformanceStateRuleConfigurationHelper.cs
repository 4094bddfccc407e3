/*
 * Maps a performance rule's integer rule-type code to the details an editor needs to present it:
 * the unit for its values, the source category and that category's tab name, localized rule and
 * threshold names, the unit and bounds of the calculation buffer, the threshold direction, and
 * whether advanced settings are offered. Each lookup is a stateless switch over the same set of
 * rule-type constants. The only state is two fixed limits, which the buffer-maximum lookup
 * returns. LookupSourceTypeName is built on LookupSourceType, and the configuration overload of
 * LookupRuleTypeName forwards to the integer overload. Most lookups give unknown codes a fallback
 * (Undefined, empty text, seconds, the one-hour maximum, a minimum of 1, or false), but
 * LookupThresholdName throws instead.
 */
namespace VideoOS.Administration.WpfControls
{
    using System;
    using System.Globalization;
    using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;
    using VideoOS.Management.Common;
    using VideoOS.Management.VmoClient;

    /// <summary>
    /// Default <see cref="IPerformanceStateRuleConfigurationHelper"/> implementation.
    /// </summary>
    public class PerformanceStateRuleConfigurationHelper : IPerformanceStateRuleConfigurationHelper
    {
        /// <summary>
        /// Only the StorageRetentionTime case of LookupCalculationBufferMax returns this value. It
        /// is read in days because LookupCalculationBufferUnitType reports Day for that rule.
        /// </summary>
        private readonly int _retentionTimeMaxCalculationTime = 30;
        /// <summary>
        /// TimeSpan.FromHours(1).TotalSeconds is the double 3600.0, which converts exactly to the
        /// int 3600. LookupCalculationBufferMax returns this for every non-retention rule and for
        /// unknown codes.
        /// </summary>
        private readonly int _defaultMaxCalculationTime = Convert.ToInt32(TimeSpan.FromHours(1).TotalSeconds, CultureInfo.InvariantCulture);

        /// <summary>
        /// Returns max calculation time for the retention time (in days)
        /// </summary>
        public int RetentionTimeMaxCalculationTime => _retentionTimeMaxCalculationTime;

        /// <summary>
        /// Returns max calculation time for the default rules (in second)
        /// </summary>
        public int DefaultMaxCalculationTime => _defaultMaxCalculationTime;

        /// <summary>
        /// Determines how measurements are presented to the user based on the rule type.
        /// </summary>
        public UnitType LookupUnitType(PerformanceStateRuleConfiguration vmoRuleConfiguration)
        {
            // Fails early with the parameter name, instead of with a NullReferenceException when
            // RuleType is read below.
            if (vmoRuleConfiguration == null)
            {
                throw new ArgumentNullException(nameof(vmoRuleConfiguration));
            }

            // The FPS group and the CPU/GPU group both return Percent, so the unit alone does not
            // tell camera rules from server rules; LookupSourceType makes that split.
            switch (vmoRuleConfiguration.RuleType)
            {
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                    return UnitType.Percent;
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                    // Used space and free space are both byte counts, even though they come from
                    // different sources (Camera and Disk).
                    return UnitType.Bytes;
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return UnitType.Percent;
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                    // Memory usage is given in MB, unlike CPU usage, which is a percentage.
                    return UnitType.MB;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return UnitType.Day;
                // An explicit Undefined code and any unlisted code give the same result. A newly
                // added rule type therefore shows no unit until it gets its own case here.
                case PerformanceStateRuleConfigType.Undefined:
                    return UnitType.Undefined;
                default:
                    return UnitType.Undefined;
            }
        }

        /// <summary>
        /// Determines source type name to add to name. 
        /// </summary>
        /// <param name="vmoRuleConfiguration">Configuration</param>
        public string LookupRuleTypeName(PerformanceStateRuleConfiguration vmoRuleConfiguration)
        {
            if (vmoRuleConfiguration == null)
            {
                throw new ArgumentNullException(nameof(vmoRuleConfiguration));
            }

            // Forwards to the integer overload, so both overloads share a single mapping.
            return LookupRuleTypeName(vmoRuleConfiguration.RuleType);
        }

        /// <summary>
        /// Determines source type name to add to name. 
        /// </summary>
        /// <param name="ruleType">Rule type</param>
        public string LookupRuleTypeName(int ruleType)
        {
            // Each known code maps to its own localized resource string. There is no case for
            // Undefined.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.CameraLiveFps:
                    return SystemMonitorEventThresholdsResources.LiveFPS;
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                    return SystemMonitorEventThresholdsResources.RecordingFPS;
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                    return SystemMonitorEventThresholdsResources.UsedSpace;
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                    return SystemMonitorEventThresholdsResources.FreeSpace;
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                    return SystemMonitorEventThresholdsResources.CpuUsage;
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                    return SystemMonitorEventThresholdsResources.MemoryUsage;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return SystemMonitorEventThresholdsResources.RetentionTime;
                case PerformanceStateRuleConfigType.GPUDecoding:
                    return SystemMonitorEventThresholdsResources.GPUDecoding;
                case PerformanceStateRuleConfigType.GPURendering:
                    return SystemMonitorEventThresholdsResources.GPURendering;
                case PerformanceStateRuleConfigType.GPUMemory:
                    return SystemMonitorEventThresholdsResources.GPUMemory;
                // Undefined and unknown codes yield an empty string instead of an exception, so
                // concatenating the result onto a name adds nothing.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Determines <see cref="SourceType"/> for given rule using active rule type.
        /// </summary>
        public SourceType LookupSourceType(PerformanceStateRuleConfiguration vmoRuleConfiguration)
        {
            if (vmoRuleConfiguration == null)
            {
                throw new ArgumentNullException(nameof(vmoRuleConfiguration));
            }

            // The GPU rules are grouped with CPU and memory under Server. Free space maps to Disk
            // and retention time to Storage, so there are two separate storage-related categories.
            switch (vmoRuleConfiguration.RuleType)
            {
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                    return SourceType.Camera;
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                    return SourceType.Disk;
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return SourceType.Server;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return SourceType.Storage;
                case PerformanceStateRuleConfigType.Undefined:
                    return SourceType.Undefined;
                // Unlisted codes map to Undefined, the same result as an explicit Undefined code.
                default:
                    return SourceType.Undefined;
            }
        }

        /// <summary>
        /// Determines <see cref="SourceType"/> name for given rule using active rule type.
        /// </summary>
        public string LookupSourceTypeName(PerformanceStateRuleConfiguration vmoRuleConfiguration)
        {
            if (vmoRuleConfiguration == null)
            {
                throw new ArgumentNullException(nameof(vmoRuleConfiguration));
            }

            // The source is derived first, so the tab name always agrees with LookupSourceType.
            // That method repeats the null check made above.
            switch (LookupSourceType(vmoRuleConfiguration))
            {
                case SourceType.Server:
                    return SystemMonitorEventThresholdsResources.TabServerName;
                case SourceType.Camera:
                    return SystemMonitorEventThresholdsResources.TabCameraName;
                case SourceType.Storage:
                    return SystemMonitorEventThresholdsResources.TabStorage;
                case SourceType.Disk:
                    return SystemMonitorEventThresholdsResources.TabDiskName;
                case SourceType.Undefined:
                    // An undefined source has no tab, so an empty name is returned rather than a
                    // resource.
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Determines threshold name to show on GUI.
        /// </summary>
        public string LookupThresholdName(int ruleType)
        {
            // Unlike LookupRuleTypeName, this lookup has no empty fallback. Callers must pass one
            // of the ten known rule types.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.CameraLiveFps:
                    return SystemMonitorEventThresholdsResources.ThresholdLiveFps;
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                    return SystemMonitorEventThresholdsResources.ThresholdRecordingFps;
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                    return SystemMonitorEventThresholdsResources.ThresholdUsedSpace;
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                    return SystemMonitorEventThresholdsResources.ThresholdFreeSpace;
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                    return SystemMonitorEventThresholdsResources.ThresholdCpu;
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                    return SystemMonitorEventThresholdsResources.ThresholdMemory;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return SystemMonitorEventThresholdsResources.ThresholdRetentionTime;
                case PerformanceStateRuleConfigType.GPUDecoding:
                    return SystemMonitorEventThresholdsResources.ThresholdGPUDecoding;
                case PerformanceStateRuleConfigType.GPUMemory:
                    return SystemMonitorEventThresholdsResources.ThresholdGPUMemory;
                case PerformanceStateRuleConfigType.GPURendering:
                    return SystemMonitorEventThresholdsResources.ThresholdGPURendering;
                default:
                    // Undefined and any unlisted code reach this branch and throw.
                    throw new ArgumentException("Unknown rule type");
            }
        }

        /// <summary>
        /// Determines the unit type of <see cref="PerformanceStateRuleConfiguration.CalculationBufferTime"/> for rule type.
        /// </summary>
        public UnitType LookupCalculationBufferUnitType(int ruleType)
        {
            // Must stay in step with LookupCalculationBufferMax and LookupCalculationBufferMin,
            // because their bounds are read in the unit chosen here. For example, CameraLiveFps
            // gives Second with a range of 1 to 3600, while StorageRetentionTime gives Day with a
            // range of 1 to 30.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return UnitType.Second;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return UnitType.Day;
                default:
                    // Unknown codes fall back to seconds, matching the default one-hour maximum
                    // returned by LookupCalculationBufferMax.
                    return UnitType.Second;
            }
        }

        /// <summary>
        /// Determines the maximum value of <see cref="PerformanceStateRuleConfiguration.CalculationBufferTime"/> for rule type.
        /// </summary>
        public int LookupCalculationBufferMax(int ruleType)
        {
            // The returned bound has no unit of its own; it takes the unit from
            // LookupCalculationBufferUnitType, so 3600 means seconds and 30 means days.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return _defaultMaxCalculationTime;
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return _retentionTimeMaxCalculationTime;
                default:
                    return _defaultMaxCalculationTime; 
            }
        }

        /// <summary>
        /// Determines the minimum value of <see cref="PerformanceStateRuleConfiguration.CalculationBufferTime"/> for rule type.
        /// </summary>
        public int LookupCalculationBufferMin(int ruleType)
        {
            // Every branch returns 1, so the minimum differs between rules only in the unit
            // LookupCalculationBufferUnitType assigns to it.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return 1; // min time for those rules is one second
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return 1; // min time for those rules is one day
                default:
                    return 1; // min time for those rules is one second
            }
        }

        /// <summary>
        /// Determines the direction the threshold goes based on the rule type.
        /// </summary>
        public bool LookupThresholdDirection(int ruleType)
        {
            // Splits the rules into two groups. FPS, used space, CPU and GPU rules return true.
            // Memory usage, free space and retention time return false, as do Undefined and
            // unknown codes.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return true;
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines if the advanced settings button should be enabled for a rule 
        /// </summary>
        public bool LookupAdvancedConfigurationEnabled(int ruleType)
        {
            // Every defined rule type enables advanced settings; only Undefined and unlisted codes
            // return false.
            switch (ruleType)
            {
                case PerformanceStateRuleConfigType.ServerCpuUsage:
                case PerformanceStateRuleConfigType.ServerMemoryUsage:
                case PerformanceStateRuleConfigType.CameraLiveFps:
                case PerformanceStateRuleConfigType.CameraRecordingFps:
                case PerformanceStateRuleConfigType.CameraUsedSpace:
                case PerformanceStateRuleConfigType.DiskFreeSpace:
                case PerformanceStateRuleConfigType.StorageRetentionTime:
                case PerformanceStateRuleConfigType.GPUDecoding:
                case PerformanceStateRuleConfigType.GPURendering:
                case PerformanceStateRuleConfigType.GPUMemory:
                    return true;
                case PerformanceStateRuleConfigType.Undefined:
                    return false;
                default:
                    return false;
            }
        }
    }
}
