using System;
using System.Configuration;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Helper functions for enum for Hardware Acceleration priority
    /// </summary>
    public static class HardwareAccelerationPriorityHelper
    {
        /// <summary>
        /// Convert from <see cref="HardwareAccelerationPriority"/> to int.<br/>
        /// If value does not exist - 0 <see cref="HardwareAccelerationPriority.AutoNvidia"/> will be retur<br/>
        /// </summary>
        /// <param name="value">HardwareAccelerationPriority to convert</param>
        /// <returns>integer corresponding to value param
        /// <br/>Default 0 if value does not exist.</returns>
        public static int ConvertToInt32(HardwareAccelerationPriority value)
        {
            // Undefined values, such as those from an unchecked cast, fall back to 0 instead of
            // being passed through.
            if (Enum.IsDefined(typeof(HardwareAccelerationPriority), value))
            {
                return (int)value;
            }

            return 0;
        }

        /// <summary>
        /// Convert from int to <see cref="HardwareAccelerationPriority"/>.
        /// If value does not exist - 0 <see cref="HardwareAccelerationPriority.AutoNvidia"/> will be returned<br/>
        /// </summary>
        /// <param name="value">valu to convert</param>
        /// <returns>the HardwareAccelerationPriority corresponding to value param
        /// <br/>Default <see cref="HardwareAccelerationPriority.AutoNvidia"/> if value does not exist.</returns>
        public static HardwareAccelerationPriority ConvertFromInt32(int value)
        {
            // Out-of-range integers from storage map to AutoNvidia rather than throwing.
            if (Enum.IsDefined(typeof(HardwareAccelerationPriority), value))
            {
                return (HardwareAccelerationPriority)value;
            }
            return HardwareAccelerationPriority.AutoNvidia;
        }

        /// <summary>
        /// Get Hardware Acceleration priority configuration from App Setting "VideoOS.Management.Common.PriorityConfiguration"
        /// </summary>
        public static HardwareAccelerationPriority PriorityConfiguration
        {
            get
            {
                // A missing or unparsable setting gives AutoNvidia. Enum.TryParse is
                // case-sensitive and also accepts numeric strings, even ones that are not defined
                // in the enum.
                if (Enum.TryParse(System.Configuration.ConfigurationManager.AppSettings["VideoOS.Management.Common.PriorityConfiguration"], out HardwareAccelerationPriority configurationPriority))
                    return configurationPriority;
                 else
                    return HardwareAccelerationPriority.AutoNvidia;
            }
        }
    }
}
