/*
 * Formats a byte count as a number followed by a localized unit name, picking the largest
 * 1024-based unit that the count reaches and rounding to two decimals in the current culture.
 */
using System;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Converts a number of bytes to a readable text with a unit.
    /// </summary>
    internal static class BytesToTextConverter
    {
        private const int ByteConversion = 1024;
        private const double MegaBytes = (double)ByteConversion * ByteConversion;
        private const double GigaBytes = MegaBytes * ByteConversion;

        internal static string ConvertBytesToText(ulong bytes)
        {
            double value = Convert.ToDouble(bytes);
            // Units are tested from largest down, so the first match wins: 1,572,864 bytes is
            // below 1024^3 but reaches 1024^2, giving 1.5 with the megabyte label. There is no
            // larger unit, so huge counts stay in gigabytes.
            if (bytes >= GigaBytes)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", Math.Round(value / GigaBytes, 2), resources.Strings.GigaBytes);
            }
            if (bytes >= MegaBytes)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", Math.Round(value / MegaBytes, 2), resources.Strings.MegaBytes);
            }
            if (bytes >= ByteConversion)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0} {1}", Math.Round(value / ByteConversion, 2), resources.Strings.KiloBytes);
            }
            // Counts under 1024, zero included, are printed unscaled with the bytes label.
            return string.Format(CultureInfo.CurrentCulture, "{0} {1}", value, resources.Strings.Bytes);
        }
    }
}
