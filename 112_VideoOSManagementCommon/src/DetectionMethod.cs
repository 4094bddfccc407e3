using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Encapsulates motion detection methods.
    /// </summary>
    public static class DetectionMethod
    {
        /// <summary>
        /// Motion Detection Method Type
        /// </summary>
        public enum DetectionMethodType : int
        {
            /// <summary>
            /// Default normal type.
            /// </summary>
            Normal = 1,
             
            /// <summary>
            /// Optimized motion detection method.
            /// </summary>
            Optimized = 2,

            /// <summary>
            /// Fast motion detection method.
            /// </summary>
            Fast = 3
        };

        /// <summary>
        /// Converts a <see cref="DetectionMethodType"/> to an <see cref="Int32"/> value ensuring that it is within a supported range.
        /// </summary>
        /// <param name="detectionMethod">The motion detection method to convert.</param>
        public static Int32 ConvertDetectionMethodToIn32(DetectionMethodType detectionMethod)
        {
            // Falls back to Normal, which is 1, for undefined values.
            return ConvertDetectionMethodToIn32(detectionMethod, (int) DetectionMethodType.Normal);
        }

        /// <summary>
        /// Converts a <see cref="DetectionMethodType"/> to an <see cref="Int32"/> value ensuring that it is within a supported range.
        /// </summary>
        /// <param name="detectionMethod">The motion detection method to convert.</param>
        /// <param name="defaultValue">The values which will be returned if the method is invalid value (Not <see cref="DetectionMethodType"/>).</param>
        public static Int32 ConvertDetectionMethodToIn32(DetectionMethodType detectionMethod, Int32 defaultValue)
        {
            // Enum.IsDefined guards against casted values such as (DetectionMethodType)7, which
            // would otherwise pass through unchanged.
            if (Enum.IsDefined(typeof(DetectionMethodType), detectionMethod))
            {
                return (int) detectionMethod;
            }
            // The default is returned as it is, without checking whether it is itself a defined
            // method.
            return defaultValue;
        }

        /// <summary>
        /// Converts the detection method <see cref="Int32"/> value to a <see cref="DetectionMethodType"/>.
        /// </summary>
        /// <param name="detectionMethod">The motion detection method to convert.</param>
        /// <returns>The motion detection method type.</returns>
        public static DetectionMethodType ConvertInt32ToDetectionMethod(Int32 detectionMethod)
        {
            // This overload shares a name with the enum-to-int methods but converts int to enum.
            // Overload resolution is by argument types.
            return ConvertDetectionMethodToIn32(detectionMethod, DetectionMethodType.Normal);
        }

        /// <summary>
        /// Converts the detection method <see cref="Int32"/> value to a <see cref="DetectionMethodType"/>.
        /// </summary>
        /// <param name="detectionMethod">The motion detection method to convert.</param>
        /// <param name="defaultValue">The values which will be returned if the method value not is a valid motion detection method type value (Not <see cref="DetectionMethodType"/>).</param>
        /// <returns>The motion detection method type.</returns>
        public static DetectionMethodType ConvertDetectionMethodToIn32(int detectionMethod, DetectionMethodType defaultValue)
        {
            // Only 1, 2 and 3 map to a method. For example, 0 or 4 returns defaultValue.
            if (Enum.IsDefined(typeof(DetectionMethodType), detectionMethod))
            {
                return (DetectionMethodType)detectionMethod;
            }
            return defaultValue;
        }
    }
}
