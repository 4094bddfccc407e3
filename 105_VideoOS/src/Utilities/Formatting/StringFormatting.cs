/*
 * Turns byte counts, minute counts and inline XML into display strings, using templates from
 * FormattingResources. Every byte-size entry point funnels into the ulong FormatByteSizeString. It
 * picks the largest unit whose threshold the count reaches, divides by that unit's power of 1024,
 * and hands the quotient to a delegate that chooses how many decimals to show. The Exact variants
 * switch units at the true powers of 1024 and show whole results without decimals. The plain
 * variants switch eleven smaller units early, vary decimals by magnitude, and format with the
 * current UI culture when it is specific.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Utilities.Xml;

namespace VideoOS.Utilities.Formatting
{
    /// <summary>
    /// Static functions for nice string formatting.
    /// </summary>
    public static class StringFormatting
    {
        /// <summary>
        /// Receives the quotient already expressed in the chosen unit, plus that unit's name;
        /// implemented by GetByteSizeResultStringExact and GetByteSizeResultString.
        /// </summary>
        private delegate string FormatByteStringDelegate(decimal result, string unit, IFormatProvider formatProvider);
        public static string FormatByteSizeStringExact(long bytes, IFormatProvider formatProvider)
        {
            return FormatByteSizeString(bytes, false, formatProvider, GetByteSizeResultStringExact);
        }

        public static string FormatByteSizeStringExact(ulong bytes, IFormatProvider formatProvider)
        {
            return FormatByteSizeString(bytes, false, formatProvider, GetByteSizeResultStringExact);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "False positive")]
        private static string GetByteSizeResultStringExact(decimal result, string unit, IFormatProvider formatProvider)
        {
            // Rounding to two places only decides whether the value counts as whole. 2047 bytes
            // gives 1.999 KB, which rounds to 2.00, so the zero-digit template shows the rounded
            // 2. 1536 bytes gives 1.5, which is not whole, so the two-digit template receives the
            // unrounded value.
            decimal rounded = Math.Round(result, 2);
            if (rounded%(decimal) 1.0 == (decimal) 0.0)
            {
                return string.Format(formatProvider, FormattingResources.BytesFormatZeroDigits, rounded, unit);
            }
            return string.Format(formatProvider, FormattingResources.BytesFormatTwoDigits, result, unit);
        }

        public static string FormatByteSizeString(long bytes)
        {
            // A neutral UI culture falls back to the current culture for number formatting.
            var formatProvider = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentCulture : CultureInfo.CurrentUICulture;
            return FormatByteSizeString(bytes, true, formatProvider, GetByteSizeResultString);
        }

        public static string FormatByteSizeString(ulong bytes)
        {
            var formatProvider = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentCulture : CultureInfo.CurrentUICulture;
            return FormatByteSizeString(bytes, true, formatProvider, GetByteSizeResultString);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "False positive")]
        private static string GetByteSizeResultString(decimal result, string unit, IFormatProvider formatProvider)
        {
            // Decimals shrink as the value grows: 512 gets none, 15.3 gets one, and 0.99 gets two.
            if (result > 99)
            {
                return string.Format(formatProvider, FormattingResources.BytesFormatZeroDigits, result, unit);
            }
            if (result > 9)
            {
                return string.Format(formatProvider, FormattingResources.BytesFormatOneDigit, result, unit);
            }
            return string.Format(formatProvider, FormattingResources.BytesFormatTwoDigits, result, unit);
        }

        private static string FormatByteSizeString(ulong bytes, bool changeUnitBeforeLimit, IFormatProvider formatProvider,
            FormatByteStringDelegate formatByteString)
        {
            // With early switching, each threshold is 1013 of the smaller unit instead of 1024. So
            // 1013 bytes already shows as about 0.99 KB, and 1,037,312 bytes (1013 KB) as about
            // 0.99 MB. Exact mode keeps the offset at 0.
            decimal limitOffset = changeUnitBeforeLimit ? 1.0m + 10.0m : 0;
            //Exa
            if (bytes >= (decimal)Math.Pow(1024, 5) * (1024.0m - limitOffset))
            {
                // 1024^6 is 2^60, which a double holds exactly, so the decimal divisor is exact.
                decimal result = (decimal) bytes/(decimal) Math.Pow(1024, 6);
                return formatByteString(result, FormattingResources.UnitExabyte, formatProvider);
            }
            //Peta
            if (bytes >= (decimal)Math.Pow(1024, 4) * (1024.0m - limitOffset))
            {
                decimal result = (decimal)bytes / (decimal)Math.Pow(1024, 5);
                return formatByteString(result, FormattingResources.UnitPetabyte, formatProvider);
            }
            //Tera
            if (bytes >= (decimal)Math.Pow(1024, 3) * (1024.0m - limitOffset))
            {
                decimal result = (decimal) bytes/(decimal) Math.Pow(1024, 4);
                return formatByteString(result, FormattingResources.UnitTerabyte, formatProvider);
            }
            //Giga
            if (bytes >= (decimal)Math.Pow(1024, 2) * (1024.0m - limitOffset))
            {
                decimal result = (decimal) bytes/(decimal) Math.Pow(1024, 3);
                return formatByteString(result, FormattingResources.UnitGigabyte, formatProvider);
            }
            //Mega
            if (bytes >= 1024 * (1024.0m - limitOffset))
            {
                decimal result = (decimal) bytes/(decimal) Math.Pow(1024, 2);
                return formatByteString(result, FormattingResources.UnitMegabyte, formatProvider);
            }
            //Kilo
            if (bytes >= 1024 - limitOffset)
            {
                decimal result = (decimal) bytes/1024;
                return formatByteString(result, FormattingResources.UnitKilobyte, formatProvider);
            }
            //1 byte
            if (1 == bytes)
            {
                // One byte uses its own singular template with no number inserted; zero bytes
                // falls through to the plural template below.
                return FormattingResources.BytesFormatOneByte;
            }
            return string.Format(formatProvider, FormattingResources.BytesFormatBytes, bytes);
        }

        private static string FormatByteSizeString(long bytes, bool changeUnitBeforeLimit, IFormatProvider formatProvider,
            FormatByteStringDelegate formatByteString)
        {
            return FormatByteSizeString((ulong)bytes, changeUnitBeforeLimit, formatProvider, formatByteString);
        }

        /// <summary>
        /// Formats a time value, as in a timespan, into a readable string
        /// </summary>
        /// <param name="units">The length of the timespan</param>
        /// <param name="inputTimeUnit">The unit to translate into</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "False positive")]
        public static string FormatTimeSpanString(long units, TimeUnit inputTimeUnit)
        {
            switch (inputTimeUnit)
            {
                // Whole days are tested before whole hours, so 1440 reads as one day, 2880 as 2
                // days, 120 as 2 hours and 90 as 90 minutes.
                case TimeUnit.Minutes:
                    //Special case when units are whole number of days
                    if (units > 0 && (units % (24 * 60)) == 0)
                    {
                        long days = units / (24 * 60);
                        // The singular templates for one day, one hour and one minute are returned
                        // as they are, without a count.
                        if (days == 1)
                            return FormattingResources.TimeFormatOneDay;
                        return string.Format(CultureInfo.CurrentCulture,
                                             FormattingResources.TimeFormatDays, days);
                    }
                    //Special case when units are whole number of hours
                    if (units > 0 && (units % 60) == 0)
                    {
                        long hours = units / 60;
                        if (hours == 1)
                            return FormattingResources.TimeFormatOneHour;
                        return string.Format(CultureInfo.CurrentCulture,
                                             FormattingResources.TimeFormatHours, hours);
                    }
                    // Zero and negative counts skip the day and hour cases and reach the minutes
                    // template.
                    if (units == 1)
                        return FormattingResources.TimeFormatOneMinute;
                    return string.Format(CultureInfo.CurrentCulture,
                                         FormattingResources.TimeFormatMinutes, units);
                // Every TimeUnit value other than Minutes throws.
                default:
                    throw new NotSupportedException("Unsupported TimeUnit value received");
            }
        }

        /// <summary>
        /// Converts a block of inline Xml into a pretty indented format. 
        /// </summary>
        /// <param name="inlineXml">The Xml to prettify.</param>
        /// <returns>A string containing readable, indented Xml</returns>
        /// <exception cref="ArgumentNullException">Thrown if the inlineXml argument is null</exception>
        /// <exception cref="ArgumentException">Thrown if the inlineXml argument is not properly formatted Xml</exception>
        public static string PrettifyInlineXmlString(string inlineXml)
        {
            if (inlineXml == null)
                throw new ArgumentNullException("inlineXml");

            try
            {
                // Loading goes through SafeXmlDocument; an XmlException raised here lands in the
                // handler below.
                XmlDocument xmlDoc = SafeXmlDocument.LoadXml(inlineXml);
                using (StringWriter stringWriter = new StringWriter(CultureInfo.InvariantCulture))
                {
                    XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter) { Formatting = System.Xml.Formatting.Indented };
                    xmlDoc.WriteTo(xmlTextWriter);
                    // Flushing pushes the writer's buffered output into stringWriter before its
                    // text is read.
                    xmlTextWriter.Flush();

                    StringBuilder str = new StringBuilder();
                    // the first new line allows logs to be more readable in the log viewer
                    str.Append(Environment.NewLine);
                    str.Append(stringWriter.ToString());
                    return str.ToString();
                }
            }
            catch (XmlException ex)
            {
                // Only XmlException is caught. Non-empty input comes back as the parser message
                // followed by the raw text rather than as an exception, while an empty string ends
                // as ArgumentException.
                if (!string.IsNullOrEmpty(inlineXml))
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}: {1}",ex.Message, inlineXml);
                }
                throw new ArgumentException("Configuration xml is empty");
            }
        }
    }
}
