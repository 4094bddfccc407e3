using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Helper functions for enum for Hardware Acceleration mode
    /// </summary>
    public static class HardwareAccelerationMode
    {
        /// <summary>
        /// Convert from <see cref="HardwareAccelerationModeType"/> to int.<br/>
        /// If value does not exist - 0 <see cref="HardwareAccelerationModeType.Off"/> will be return<br/>
        /// </summary>
        /// <param name="value">HardwareAccelerationPriority to convert</param>
        /// <returns>integer corresponding to value param
        /// <br/>Default 0 if value does not exist.</returns>
        public static int ConvertToInt32(HardwareAccelerationModeType value)
        {
            // Undefined values map to 0, which is Off.
            if (Enum.IsDefined(typeof(HardwareAccelerationModeType), value))
            {
                return (int)value;
            }

            return 0;
        }

        /// <summary>
        /// Convert from int to <see cref="HardwareAccelerationModeType"/>.
        /// If value does not exist - 0 <see cref="HardwareAccelerationModeType.Off"/> will be returned<br/>
        /// </summary>
        /// <param name="value">value to convert</param>
        /// <returns>the HardwareAccelerationPriority corresponding to value param
        /// <br/>Default <see cref="HardwareAccelerationModeType.Off"/> if value does not exist.</returns>
        public static HardwareAccelerationModeType ConvertFromInt32(int value)
        {
            // Any integer other than 0 or 1 gives Off, so unknown modes leave acceleration
            // disabled.
            if (Enum.IsDefined(typeof(HardwareAccelerationModeType), value))
            {
                return (HardwareAccelerationModeType)value;
            }
            return HardwareAccelerationModeType.Off;
        }

        /// <summary>
        /// Mode configuration
        /// </summary>
        public enum HardwareAccelerationModeType
        {
            /// <summary>
            /// Hardware Acceleration is off
            /// </summary>
            Off = 0,

            /// <summary>
            /// Automatic is the only value besides Off. Adding members changes what
            /// ConvertFromInt32 accepts.
            /// </summary>
            Automatic = 1
        }
    }
}
