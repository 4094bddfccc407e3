/*
 * Holds a latitude and longitude in decimal degrees together with a display string, built either
 * from two numbers or by parsing text. Parsing is done by the nested GpsParsingUtilities.GpsParser
 * in stages: it checks the characters, splits the text into numeric tokens with a regex, works out
 * which coordinate comes first and its hemisphere, converts degree, minute and second parts
 * through ConvertGpsValue, applies the signs and finally range-checks the result. The Latitude and
 * Longitude setters enforce -90..90 and -180..180, so neither constructor can produce an
 * out-of-range instance. Validate runs the same parser and reports whether it threw.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Stores and convert GPS coordinate
    /// </summary>
    public class GPSCoordinate
    {
        /// <summary>
        /// Decimal degrees; the fields are written only through the range-checking property
        /// setters.
        /// </summary>
        private double latitude;
        private double longitude;
        private string displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="GPSCoordinate"/> class.
        /// </summary>
        /// <param name="latitude">Decimal latitude.</param>
        /// <param name="longitude">Decimal longitude.</param>
        public GPSCoordinate(double latitude, double longitude)
        {
            // The setters throw ArgumentOutOfRangeException before DisplayName is set, so an
            // invalid pair leaves no partial object.
            this.Latitude = latitude;
            this.Longitude = longitude;
            // Invariant formatting gives text the string constructor can parse again, e.g.
            // (55.675, 12.5) gives "55.675 12.5".
            DisplayName = String.Format(CultureInfo.InvariantCulture, "{0} {1}", latitude, longitude);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GPSCoordinate"/> class.
        /// </summary>
        /// <param name="gpsCoordinate">Display GPS Coordinate.</param>
        public GPSCoordinate(string gpsCoordinate)
        {
            // The input text is kept as given rather than rebuilt from the parsed values; a null
            // input throws ArgumentNullException here, before any parsing.
            this.DisplayName = gpsCoordinate;
            double resolvedLatitude; // Resolved latitude will go here.
            double resolvedLongitude; // Resolved longitude will go here.

            // Throws FormatException for bad syntax and ArgumentOutOfRangeException for values
            // beyond the latitude or longitude range.
            GpsParsingUtilities.GpsParser(gpsCoordinate, out resolvedLatitude, out resolvedLongitude);

            this.Latitude = resolvedLatitude;
            this.Longitude = resolvedLongitude;
        }

        /// <summary>
        /// Validates that the string argument can be converted to a GPSCoordinate.
        /// </summary>
        /// <param name="gpsCoordinate">GPS coordinate string.</param>
        /// <returns>Is coordinate conversion possible.</returns>
        public static bool Validate(string gpsCoordinate)
        {
            try
            {
                double resolvedLatitude; // Resolved latitude will go here.
                double resolvedLongitude; // Resolved longitude will go here.

                // Same parse as the string constructor, so true here means that constructor will
                // not throw for this input.
                GPSCoordinate.GpsParsingUtilities.GpsParser(gpsCoordinate, out resolvedLatitude, out resolvedLongitude);

                return true;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on, because it says nothing about the input.
                throw;
            }
            catch
            {
                // Any other failure, including null or empty input and out-of-range values, means
                // the string is not a valid coordinate.
                return false;
            }
        }

        /// <summary>
        /// Shared by the Latitude setter and the end of GpsParser; the bounds are inclusive, so 90
        /// and -90 pass.
        /// </summary>
        private static void CheckLatitudeValue(double gpsValue)
        {
            if (gpsValue > 90 || gpsValue < -90)
                throw new ArgumentOutOfRangeException("gpsValue", "Latitude must be between -90 and 90");
        }

        /// <summary>
        /// Gets the latitude. Values between -90 and 90.
        /// </summary>
        public double Latitude
        {
            get
            {
                return this.latitude;
            }

            // Private, so only construction can set the value and the range rule cannot be
            // bypassed from outside.
            private set
            {
                CheckLatitudeValue(value);
                this.latitude = value;
            }
        }

        /// <summary>
        /// Bounds are inclusive, so 180 and -180 are accepted.
        /// </summary>
        private static void CheckLongitudeValue(double gpsValue)
        {
            if (gpsValue > 180 || gpsValue < -180)
                throw new ArgumentOutOfRangeException("gpsValue", "Longitude must be between -180 and 180");
        }

        /// <summary>
        /// Gets the longitude. Values between -180 and 180.
        /// </summary>
        public double Longitude
        {
            get
            {
                return this.longitude;
            }
            private set
            {
                CheckLongitudeValue(value);
                this.longitude = value;
            }
        }

        /// <summary>
        /// Gets the string representation of this GPS coordinate.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
            private set
            {
                // Null is rejected, but an empty string is accepted here.
                if (value == null) throw new ArgumentNullException("value");
                this.displayName = value;
            }
        }

        /// <summary>
        /// Parsing helpers used by both the string constructor and Validate.
        /// </summary>
        internal static class GpsParsingUtilities
        {
            /// <summary>
            /// Converts one stripped token of a block. Length is the number of parts in the block
            /// and index is the position within it: with 3 parts, degrees and minutes must be
            /// integers and seconds may have a fraction; with 2 parts, degrees must be an integer
            /// and minutes may have a fraction; a single part is decimal degrees. For example,
            /// "55.5" at index 0 of a 2-part block throws. More than 3 parts throws.
            /// </summary>
            public static double ConvertGpsValue(string gpsValue, int index, int length)
            {
                int gpsValueInt;
                double gpsValueDouble;
                switch (length)
                {
                    case 3:
                        if (index == 0 || index == 1)
                        {
                            if (!Int32.TryParse(gpsValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out gpsValueInt))
                                throw new ArgumentException("Invalid integer value: " + gpsValue);
                            return gpsValueInt;
                        }
                        if (index == 2)
                        {
                            if (!Double.TryParse(gpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out gpsValueDouble))
                                throw new ArgumentException("Invalid double value: " + gpsValue);
                            return gpsValueDouble;
                        }
                        throw new ArgumentException("Index " + index.ToString(CultureInfo.InvariantCulture) + " out of range, Length=" + length.ToString(CultureInfo.InvariantCulture));
                    case 2:
                        if (index == 0)
                        {
                            if (!Int32.TryParse(gpsValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out gpsValueInt))
                                throw new ArgumentException("Invalid integer value: " + gpsValue);
                            return gpsValueInt;
                        }
                        if (index == 1)
                        {
                            if (!Double.TryParse(gpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out gpsValueDouble))
                                throw new ArgumentException("Invalid double value: " + gpsValue);
                            return gpsValueDouble;
                        }
                        throw new ArgumentException("Index " + index.ToString(CultureInfo.InvariantCulture) + " out of range, Length=" + length.ToString(CultureInfo.InvariantCulture));
                    case 1:
                        if (index == 0)
                        {
                            if (!Double.TryParse(gpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out gpsValueDouble))
                                throw new ArgumentException("Invalid double value: " + gpsValue);
                            return gpsValueDouble;
                        }
                        throw new ArgumentException("Index " + index.ToString(CultureInfo.InvariantCulture) + " out of range, Length=" + length.ToString(CultureInfo.InvariantCulture));
                    default:
                        throw new ArgumentException("Invalid number of elements in latitude or longitude: " + length.ToString(CultureInfo.InvariantCulture));
                }
            }

            /// <summary>
            /// Parses forms such as "55.6, 12.5", "-33.9 18.4", "N55 40.5 E12 30" or "E12 30 N55 40
            /// 30". Each coordinate is a block of one to three parts (degrees, minutes, seconds).
            /// Hemisphere is given either by leading +/- or unsigned numbers in the two-value form,
            /// or by N/S/E/W letters, and the two styles may not be mixed.
            /// </summary>
            public static void GpsParser(string GpsCoordinate, out double latitude, out double longitude)
            {
                latitude = 0;
                longitude = 0;
                // Empty string as input
                if (String.IsNullOrEmpty(GpsCoordinate))
                {
                    // Both null and empty input end up as a FormatException.
                    throw new FormatException("Empty GPS coordinate string");
                }

                // Preparations
                GpsCoordinate += " ";
                // Appending a space lets the last value satisfy the regex, which needs at least
                // one delimiter after every value. Upper-casing makes lowercase n, s, e and w
                // acceptable.
                GpsCoordinate = GpsCoordinate.ToUpperInvariant();
                int plusMinusNsewCount = 0;
                MatchCollection matches;
                List<string> gpsValues;
                bool latitudeLongitudeOrder;
                int latitudeLongitudeSeparatorIndex;
                bool latitudeSpecified;
                bool longitudeSpecified;
                bool plusMinusNsew;
                bool plusMinusOnly;
                bool nsewOccoured;
                double latitudeTmp;
                double longitudeTmp;

                // Verify valid characters, throws exception if invalid
                for (int i = 0; i < GpsCoordinate.Length; i++)
                {
                    // Only digits, + - N S E W . , apostrophe and space are allowed; a tab or a
                    // degree sign, for example, throws.
                    if ((GpsCoordinate[i] < '0' || GpsCoordinate[i] > '9') && GpsCoordinate[i] != '+' && GpsCoordinate[i] != '-' && GpsCoordinate[i] != 'N' && GpsCoordinate[i] != 'S' && GpsCoordinate[i] != 'E' && GpsCoordinate[i] != 'W' && GpsCoordinate[i] != '.' && GpsCoordinate[i] != ',' && GpsCoordinate[i] != '\'' && GpsCoordinate[i] != ' ')
                        throw new FormatException("Invalid character in GPS coordinate string: " + GpsCoordinate[i]);
                    // A sign or direction letter must follow a space or comma (or start the
                    // string). This rejects "55N" and "N-5", so each token carries at most one
                    // direction character, at its start.
                    if (i > 0)
                        if (((GpsCoordinate[i] == '+' || GpsCoordinate[i] == '-' || GpsCoordinate[i] == 'N' || GpsCoordinate[i] == 'S' || GpsCoordinate[i] == 'E' || GpsCoordinate[i] == 'W')) && (GpsCoordinate[i - 1] != ' ' && GpsCoordinate[i - 1] != ','))
                            throw new FormatException("Invalid character in front of +-NSEW: " + GpsCoordinate[i - 1]);
                    if (GpsCoordinate[i] == '+' || GpsCoordinate[i] == '-' || GpsCoordinate[i] == 'N' || GpsCoordinate[i] == 'S' || GpsCoordinate[i] == 'E' || GpsCoordinate[i] == 'W')
                    {
                        // Total count of direction characters, checked against the allowed maximum
                        // once the tokens are classified.
                        plusMinusNsewCount++;
                    }
                }

                // Find valid GPS values
                string exp = "";
                // Whitespace
                exp += @"\s*";
                // Plus
                exp += @"[+]?";
                // Minus
                exp += @"[-]?";
                // N
                exp += @"[N]?";
                // S
                exp += @"[S]?";
                // E
                exp += @"[E]?";
                // W
                exp += @"[W]?";
                // Whitespace
                exp += @"\s?";
                // Digits
                exp += @"\d+";
                // Decimal sign
                exp += @"[.]?";
                // More digits
                exp += @"\d*";
                // Delimiters
                exp += @"[',\s]+";
                // Each match is one numeric part: an optional prefix, digits with an optional
                // fraction, then at least one apostrophe, comma or whitespace. Text that fits no
                // match is rejected below.
                Regex r = new Regex(exp);
                matches = r.Matches(GpsCoordinate);
                // One token per coordinate is the minimum.
                if (matches.Count < 2)
                {
                    throw new FormatException("Invalid GPS syntax or invalid number of GPS coordinate values");
                }
                // The values must cover the whole string, so no text is skipped between them.
                int matchedLength = 0;
                foreach (Match match in matches)
                    matchedLength += match.Length;
                // Matches never overlap, so equal total length means every character belongs to
                // some token. For example, "55 . 12" leaves the lone '.' unmatched and is
                // rejected.
                if (matchedLength != GpsCoordinate.Length)
                    throw new FormatException("Invalid GPS syntax");
                gpsValues = new List<string>();
                for (int i = 0; i < matches.Count; i++)
                {
                    gpsValues.Add(matches[i].Value);
                    // Strips internal spaces, so "N 55 " becomes "N55" and the first character of
                    // each token is its direction mark, if there is one.
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"\s+", "");
                }

                // Precalculations
                latitudeLongitudeOrder = true; // if true, latitude specified first, else longitude specified first
                // A first token starting with a digit or sign keeps the default latitude-first
                // order.
                if (gpsValues[0][0] == 'N' || gpsValues[0][0] == 'S')
                {
                    latitudeLongitudeOrder = true;
                }
                else if (gpsValues[0][0] == 'E' || gpsValues[0][0] == 'W')
                {
                    latitudeLongitudeOrder = false;
                }
                latitudeLongitudeSeparatorIndex = -1;
                plusMinusOnly = false;
                nsewOccoured = false;
                latitudeSpecified = false;
                longitudeSpecified = false;
                plusMinusNsew = false;

                // Sorts tokens into the two blocks. A token starting with a sign, a letter, or a
                // digit in the two-token form starts a coordinate. Digit tokens in longer input
                // are minute or second parts and are skipped. The separator index is where the
                // second block starts.
                for (int i = 0; i < matches.Count; i++)
                {
                    if (gpsValues[i][0] == '+' || gpsValues[i][0] == '-')
                    {
                        // Signs are accepted only in the two-value decimal form, so "-33 30 18 20"
                        // is rejected.
                        if (matches.Count > 2) throw new FormatException("+ and - are not allowed in front of the present entered GPS coordinate values");
                        if (nsewOccoured) throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");
                        if (!latitudeSpecified)
                            latitudeSpecified = true;
                        else if (!longitudeSpecified)
                        {
                            longitudeSpecified = true;
                            latitudeLongitudeSeparatorIndex = i;
                        }
                        plusMinusNsew = true;
                    }
                    else if (gpsValues[i][0] >= '0' && gpsValues[i][0] <= '9')
                    {
                        // In the two-token form an unsigned number is treated like a '+' value.
                        // For example, in "55.6 12.5" token 1 starts the second block, so the
                        // separator is 1.
                        if (matches.Count <= 2)
                        {
                            if (nsewOccoured) throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");
                            if (!latitudeSpecified)
                                latitudeSpecified = true;
                            else if (!longitudeSpecified)
                            {
                                longitudeSpecified = true;
                                latitudeLongitudeSeparatorIndex = i;
                            }
                            plusMinusOnly = true;
                            plusMinusNsew = true;
                        }
                    }
                    else if ((gpsValues[i][0] == 'N' || gpsValues[i][0] == 'S'))
                    {
                        // Letters after a sign or unsigned two-value token are a mixed style; the
                        // reverse case is caught in the sign branch.
                        if (plusMinusNsew) throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");
                        if (latitudeSpecified) throw new FormatException("Latitude specified twice");
                        latitudeSpecified = true;
                        // The separator is the first letter of whichever coordinate comes second.
                        // In "E12 30 N55 40" the N token at index 2 sets it.
                        if (!latitudeLongitudeOrder)
                            latitudeLongitudeSeparatorIndex = i;
                        nsewOccoured = true;
                    }
                    else if ((gpsValues[i][0] == 'E' || gpsValues[i][0] == 'W'))
                    {
                        if (plusMinusNsew) throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");
                        if (longitudeSpecified) throw new FormatException("Longitude specified twice");
                        longitudeSpecified = true;
                        if (latitudeLongitudeOrder)
                            latitudeLongitudeSeparatorIndex = i;
                        nsewOccoured = true;
                    }
                }

                if (!latitudeSpecified) throw new FormatException("Latitude not specified");
                if (!longitudeSpecified) throw new FormatException("Longitude not specified");
                if (latitudeLongitudeSeparatorIndex < 0)
                    throw new FormatException("Invalid separation of latitude and longitude");

                // Throw exception if invalid number of direction signs
                if ((plusMinusNsewCount >= 2 && plusMinusOnly) || plusMinusNsewCount >= 3)
                {
                    throw new FormatException("Invalid number of GPS directions: +,-,N,S,E and W");
                }

                bool northSouth = true;
                bool eastWest = true;
                // Find northSouth and eastWest
                if (latitudeLongitudeOrder)
                {
                    // A token starting with a digit matches neither test, so the default positive
                    // (north or east) is kept.
                    if (gpsValues[0][0] == 'N' || gpsValues[0][0] == '+')
                    {
                        northSouth = true;
                    }
                    else if (gpsValues[0][0] == 'S' || gpsValues[0][0] == '-')
                    {
                        northSouth = false;
                    }

                    if (gpsValues[latitudeLongitudeSeparatorIndex][0] == 'E' || gpsValues[latitudeLongitudeSeparatorIndex][0] == '+')
                    {
                        eastWest = true;
                    }
                    else if (gpsValues[latitudeLongitudeSeparatorIndex][0] == 'W' || gpsValues[latitudeLongitudeSeparatorIndex][0] == '-')
                    {
                        eastWest = false;
                    }
                }
                else
                {
                    if (gpsValues[0][0] == 'E' || gpsValues[0][0] == '+')
                    {
                        eastWest = true;
                    }
                    else if (gpsValues[0][0] == 'W' || gpsValues[0][0] == '-')
                    {
                        eastWest = false;
                    }

                    if (gpsValues[latitudeLongitudeSeparatorIndex][0] == 'N' || gpsValues[latitudeLongitudeSeparatorIndex][0] == '+')
                    {
                        northSouth = true;
                    }
                    else if (gpsValues[latitudeLongitudeSeparatorIndex][0] == 'S' || gpsValues[latitudeLongitudeSeparatorIndex][0] == '-')
                    {
                        northSouth = false;
                    }
                }

                // Throw exception if comma used as decimal sign
                for (int i = 0; i < matches.Count; i++)
                {
                    // A trailing comma is accepted only on the last token of the first block, as
                    // the separator between blocks. This rejects "N55, 40 E12 30" and comma
                    // decimals inside a block.
                    if (gpsValues[i][gpsValues[i].Length - 1] == ',' && i != latitudeLongitudeSeparatorIndex - 1) throw new FormatException(", is only allowed as separator between the two blocks of GPS coordinates");
                }

                // Remove all characters except digits and decimal sign.
                for (int i = 0; i < matches.Count; i++)
                {
                    // Each pattern matches zero or one character at every position, so every
                    // occurrence is removed. Only digits and the decimal point remain.
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[+]?", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[-]?", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[N]?", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[S]?", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[E]?", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[W]?", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[\,]*", "");
                    gpsValues[i] = Regex.Replace(gpsValues[i], @"[\']*", "");
                }

                // Convert to parsed GPS values depending of count of values
                latitudeTmp = 0;
                // First block: tokens 0 up to the separator, in whichever coordinate order was
                // given.
                for (int i = 0; i < latitudeLongitudeSeparatorIndex; i++)
                {
                    double parsedGpsValue = ConvertGpsValue(gpsValues[i], i, latitudeLongitudeSeparatorIndex);

                    switch (i)
                    {
                        case 0:
                            break;
                        case 1:
                            // Minutes to degrees. For "N55 40.5 E12 30": 55 + 40.5/60 = 55.675.
                            parsedGpsValue = parsedGpsValue / 60;
                            break;
                        case 2:
                            // Seconds to degrees; for example, 30 seconds adds 30/3600 ≈ 0.00833.
                            parsedGpsValue = parsedGpsValue / 3600;
                            break;
                    }
                    latitudeTmp += parsedGpsValue;
                }

                longitudeTmp = 0;
                // Second block: tokens from the separator to the end. Its parts are indexed from 0
                // and its length is the remaining token count. In the example this gives 12 +
                // 30/60 = 12.5.
                for (int i = latitudeLongitudeSeparatorIndex; i < matches.Count; i++)
                {
                    double parsedGpsValue = ConvertGpsValue(gpsValues[i], i - latitudeLongitudeSeparatorIndex, matches.Count - latitudeLongitudeSeparatorIndex);

                    switch (i - latitudeLongitudeSeparatorIndex)
                    {
                        case 0:
                            break;
                        case 1:
                            parsedGpsValue = parsedGpsValue / 60;
                            break;
                        case 2:
                            parsedGpsValue = parsedGpsValue / 3600;
                            break;
                    }

                    longitudeTmp += parsedGpsValue;
                }



                // Apply north/south and east/west
                if (latitudeLongitudeOrder)
                {
                    if (northSouth)
                    {
                        latitude = latitudeTmp;
                    }
                    else
                    {
                        latitude = -latitudeTmp;
                    }

                    if (eastWest)
                    {
                        longitude = longitudeTmp;
                    }
                    else
                    {
                        longitude = -longitudeTmp;
                    }
                }
                else
                {
                    // In longitude-first order the first block (latitudeTmp) is the longitude and
                    // the second block is the latitude, so the two are swapped here.
                    if (eastWest)
                    {
                        longitude = latitudeTmp;
                    }
                    else
                    {
                        longitude = -latitudeTmp;
                    }

                    if (northSouth)
                    {
                        latitude = longitudeTmp;
                    }
                    else
                    {
                        latitude = -longitudeTmp;
                    }
                }
                // Block totals are not bounded by the conversion, so "N95 0 E10 0" parses to 95
                // and fails here with ArgumentOutOfRangeException.
                GPSCoordinate.CheckLatitudeValue(latitude);
                GPSCoordinate.CheckLongitudeValue(longitude);
            }
        }
    }
}
