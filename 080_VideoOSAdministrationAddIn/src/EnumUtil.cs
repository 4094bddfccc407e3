using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Class with various enum helper methods.
    /// </summary>
    internal static class EnumUtil
    {
        /// <summary>
        /// Only checks if string can be converted into the enum, not whether the return values are *really* defined in the enum.
        /// </summary>
        /// <param name="value">The value to check if it can be parsed into the enum.</param>
        /// <param name="enumType">The enum type to check if value is convertible to.</param>
        /// <returns>True if value is convertible to specified enum type.</returns>
        public static bool IsDefined(Type enumType, string value)
        {
            // Guards against callers passing a non-enum type, which Enum.GetNames would reject
            // anyway with a less specific error.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Input parameter 'enumType' does not represent an enum.", "enumType");
            }

            // Compares against member names only, ignoring case; numeric strings and flag
            // combinations like "Read, Write" return false even though Enum.Parse would accept
            // them.
            if (new List<string>(Enum.GetNames(enumType)).Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }
    }
}
