/*
 * Converts between integer process times and ProcessTimeType, using Enum.IsDefined and falling
 * back to a default for values outside the five members.
 */
using System;

namespace VideoOS.Management.Common
{
    public static class ProcessTime
    {
        public static Int32 ConvertProcessTimeToInt32(ProcessTime.ProcessTimeType processTime)
        {
            // 250 equals Ms250, so both directions fall back to the same value.
            return ConvertProcessTimeToInt32(processTime, 250);
        }

        public static Int32 ConvertProcessTimeToInt32(ProcessTime.ProcessTimeType processTime, int defaultValue)
        {
            if (System.Enum.IsDefined(typeof(ProcessTime.ProcessTimeType), processTime))
            {
                return (Int32)processTime;
            }

            return defaultValue;
        }

        public static ProcessTime.ProcessTimeType ConvertInt32ToProcessTime(Int32 processTime)
        {
            return ConvertInt32ToProcessTime(processTime, ProcessTime.ProcessTimeType.Ms250);
        }

        /// <summary>
        /// Example: 300 is undefined, so defaultValue is returned; 500 casts to Ms500.
        /// </summary>
        public static ProcessTime.ProcessTimeType ConvertInt32ToProcessTime(Int32 processTime, ProcessTime.ProcessTimeType defaultValue)
        {
            if (System.Enum.IsDefined(typeof(ProcessTime.ProcessTimeType), processTime))
            {
                return (ProcessTime.ProcessTimeType)processTime;
            }

            return defaultValue;
        }

        /// <summary>
        /// Each member's value equals the number in its name, which lets plain casts convert.
        /// </summary>
        public enum ProcessTimeType
        {
            Ms100 = 100,
            Ms250 = 250,
            Ms500 = 500,
            Ms750 = 750,
            Ms1000 = 1000,
        }
    }
}
