using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Object for containing and validating a GPS coordinate.
    /// </summary>
    public class GpsCoordinate
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GpsCoordinate"/> class. 
        /// The <see cref="GpsCoordinate.Latitude"/> and the <see cref="GpsCoordinate.Longitude"/> properties
        /// are set from decimal numbers in the arguments.
        /// </summary>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public GpsCoordinate(double latitude, double longitude)
        {
            // The property setters check the ranges, so an out-of-range latitude or longitude
            // throws before DisplayName is set.
            Latitude = latitude;
            Longitude = longitude;
            // The invariant culture keeps a period as the decimal mark, so a name built from
            // numbers such as 55.5 and 12.25 reads "55.5 12.25" on any machine.
            DisplayName = String.Format(CultureInfo.InvariantCulture, "{0} {1}", latitude, longitude);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpsCoordinate"/> class. 
        /// The <see cref="GpsCoordinate.Latitude"/> and the <see cref="GpsCoordinate.Longitude"/> properties
        /// are set from values parsed from a GPS coordinate string.
        /// </summary>
        /// <param name="gpsCoordinate">The GPS coordinate string.</param>
        public GpsCoordinate(string gpsCoordinate)
        {
            // DisplayName keeps the input text exactly as given, even when parsing then throws.
            DisplayName = gpsCoordinate;
            double latitude, longitude;

            GpsParser(gpsCoordinate, out latitude, out longitude);

            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Validates the GPS coordinate string.
        /// </summary>
        /// <param name="gpsCoordinate">A string containing the GPS coordinates.</param>
        /// <returns><c>true</c> if the string contains valid GPS coordinates; otherwise <c>false</c>.</returns>
        public static bool Validate(string gpsCoordinate)
        {
            // Only argument and format errors turn into false. Any other exception, such as out of
            // memory, passes to the caller.
            try
            {
                double latitude, longitude;

                GpsParser(gpsCoordinate, out latitude, out longitude);

                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                // Do nothing, we just want the bool to return false.
                return false;
            }
            catch (FormatException)
            {
                // Do nothing, we just want the bool to return false.
                return false;
            }
        }

        /// <summary>
        /// Parses a string containing GPS coordinate values.
        /// </summary>
        /// <param name="GpsCoordinate">The Gps Coordinate.</param>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        /// <exception cref="ArgumentException">Thrown if a value of the latitude or longitude cannot be converted.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the latitude is not between -90 and 90 or the longitude is not between -180 and +180.</exception>
        /// <exception cref="FormatException">The string is null or empty, or contains GPS syntax which doesn't follow the allowed GPS syntax.</exception>
        private static void GpsParser(string GpsCoordinate, out double latitude, out double longitude)
        {
            // The out parameters have to be assigned before the first throw below.
            latitude = 0.0D;
            longitude = 0.0D;

            if (String.IsNullOrEmpty(GpsCoordinate))
            {
                throw new FormatException("Empty GPS coordinate string");
            }

            // Append a blank to the coordinate string, so 2 digits numbers like "12" are also parsed
            GpsCoordinate += " ";

            // Make + - N E S W case insensitive
            GpsCoordinate = GpsCoordinate.ToUpperInvariant();

            // This counts every sign and direction letter in the whole string. The count is
            // checked once all values are classified, to reject forms with too many directions.
            int num_of_directions = 0;

            for (int i = 0; i < GpsCoordinate.Length; i++)
            {
                // Only digits, signs, N, S, E, W, period, comma, apostrophe and space are
                // accepted. Any other character, including a tab, throws here, before the regex
                // runs.
                if ((GpsCoordinate[i] < '0' || GpsCoordinate[i] > '9') &&
                    GpsCoordinate[i] != '+' && GpsCoordinate[i] != '-' && GpsCoordinate[i] != 'N' && GpsCoordinate[i] != 'S'
                    && GpsCoordinate[i] != 'E' && GpsCoordinate[i] != 'W' && GpsCoordinate[i] != '.' && GpsCoordinate[i] != ','
                    && GpsCoordinate[i] != '\'' && GpsCoordinate[i] != ' ')
                    throw new FormatException("Invalid character in GPS coordinate string: " + GpsCoordinate[i].ToString(CultureInfo.InvariantCulture));

                if (i > 0)
                {
                    // A sign or direction letter must follow a space or a comma, so "1N" and "1-2"
                    // are rejected.
                    if (GpsCoordinate[i] == '+' || GpsCoordinate[i] == '-' || GpsCoordinate[i] == 'N' || GpsCoordinate[i] == 'S'
                        || GpsCoordinate[i] == 'E' || GpsCoordinate[i] == 'W')
                    {
                        if (GpsCoordinate[i - 1] != ' ' && GpsCoordinate[i - 1] != ',')
                            throw new FormatException("Invalid character in front of +-NSEW: " + GpsCoordinate[i - 1].ToString(CultureInfo.InvariantCulture));
                    }
                }

                if (GpsCoordinate[i] == '+' || GpsCoordinate[i] == '-' || GpsCoordinate[i] == 'N' || GpsCoordinate[i] == 'S'
                    || GpsCoordinate[i] == 'E' || GpsCoordinate[i] == 'W')
                {
                    num_of_directions++;
                }
            }

            String GpsParseSyntax;

            // Optional space
            // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or -
            // Optional space
            // Optional sign in front, so + or -
            // Must have at least 1 digit, so decimal or integer
            // Optional one period
            // Optional digits following the period
            // 1, 1.0, 1., 1.0,
            // Comma or ' as separator
            GpsParseSyntax = @"";
            // Each match is one value with an optional prefix and a required separator. Without
            // the blank added to the end, the final value would have no separator and would not
            // match.
            GpsParseSyntax += @"\s*";           // Optional space
            GpsParseSyntax += @"[+]?";          // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or - 
            GpsParseSyntax += @"[-]?";          // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or -
            GpsParseSyntax += @"[N]?";          // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or -
            GpsParseSyntax += @"[S]?";          // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or -
            GpsParseSyntax += @"[E]?";          // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or -
            GpsParseSyntax += @"[W]?";          // Allowed paramaters as +, -, N, S, E or W. Capital letters later changed to + or -
            GpsParseSyntax += @"\s?";           // Optional space,
            GpsParseSyntax += @"\d+";           // Must have at least 1 digit, so decimal or integer
            GpsParseSyntax += @"[.]?";          // Integers can be following by max 1 decimal point
            GpsParseSyntax += @"\d*";           // Optional digits following the decimal point
            GpsParseSyntax += @"[',\s]+";       // Comma or ' as separator, 1 or more spaces also as separator

            var r = new Regex(GpsParseSyntax, RegexOptions.None);

            // Get number of GPS values based on the regtex syntax above
            MatchCollection m = r.Matches(GpsCoordinate);

            // Fewer than two values cannot hold both a latitude and a longitude.
            if (m.Count < 2)
                throw new FormatException("Invalid GPS syntax or invalid number of GPS coordinate values");

            // The values must cover the whole string, so no text is skipped between them.
            int matchedLength = 0;
            foreach (Match match in m)
                matchedLength += match.Length;
            if (matchedLength != GpsCoordinate.Length)
                throw new FormatException("Invalid GPS syntax");

            // Parse into separate GPS coordinate values also containing + - NSEW, no spaces in the value strings
            var GpsName = new List<String>();

            for (int i = 0; i < m.Count; i++)
            {
                GpsName.Add(m[i].Value);
                GpsName[i] = Regex.Replace(GpsName[i], @"\s+", ""); // No space anymore needed.
            }

            bool firstlatitude = true;

            // The first character of the first value decides the order: N or S means latitude
            // first, E or W means longitude first. Signs and plain digits keep the default of
            // latitude first.
            if (GpsName[0][0] == 'N' || GpsName[0][0] == 'S')
            {
                firstlatitude = true;
            }
            else if (GpsName[0][0] == 'E' || GpsName[0][0] == 'W')
            {
                firstlatitude = false;
            }

            int separator_index = -1;
            bool sign_based = false;
            bool letter_based = false;
            bool latitudeFound = false;
            bool longitudeFound = false;
            bool integer_only = false;

            for (int i = 0; i < m.Count; i++)
            {
                // Signs are only allowed in the two-value form, such as "+12.5 -8.25". In
                // degree-minute forms a sign would be ambiguous.
                if (GpsName[i][0] == '+' || GpsName[i][0] == '-')
                {
                    if (m.Count > 2)
                        throw new FormatException("+ and - are not allowed in front of the present entered GPS coordinate values");

                    if (letter_based)
                        throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");

                    if (!latitudeFound)
                    {
                        latitudeFound = true;
                    }
                    else if (!longitudeFound)
                    {
                        longitudeFound = true;
                        separator_index = i;
                    }

                    sign_based = true;
                }
                else if (GpsName[i][0] >= '0' && GpsName[i][0] <= '9')
                {
                    // A bare number counts as a block only in the two-value form. In longer forms
                    // it is a minute or second value that belongs to the block before it.
                    if (m.Count <= 2)
                    {
                        if (letter_based)
                            throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");

                        // Latitude or longitude only values: nothing else allowed so no letters and signs!
                        if (!latitudeFound)
                        {
                            latitudeFound = true;
                        }
                        else if (!longitudeFound)
                        {
                            longitudeFound = true;
                            separator_index = i;
                        }
                        integer_only = true;
                        sign_based = true;
                    }
                }
                else if (GpsName[i][0] == 'N' || GpsName[i][0] == 'S')
                {
                    if (sign_based)
                        throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");

                    if (latitudeFound)
                        throw new FormatException("Latitude specified twice");

                    latitudeFound = true;

                    // If the string starts with a longitude, the latitude letter marks where the
                    // second block begins.
                    if (!firstlatitude)
                    {
                        separator_index = i;
                    }
                    letter_based = true;
                }
                else if (GpsName[i][0] == 'E' || GpsName[i][0] == 'W')
                {
                    if (sign_based)
                        throw new FormatException("GPS coordinates may use only use a set of (+,-) or (N,S,E,W)");

                    if (longitudeFound)
                        throw new FormatException("Longitude specified twice");
                    longitudeFound = true;
                    // If the string starts with a latitude, the longitude letter marks where the
                    // second block begins.
                    if (firstlatitude)
                    {
                        separator_index = i;
                    }
                    letter_based = true;
                }
            }

            if (!latitudeFound)
                throw new FormatException("Latitude not specified");

            if (!longitudeFound)
                throw new FormatException("Longitude not specified");

            // A separator index of 0 or more means a second block was found. That block starts at
            // separator_index, and the first block is indices 0 to separator_index - 1.
            if (separator_index < 0)
                throw new FormatException("Invalid separation of latitude and longitude");

            // Checking correctness number of GPS directions
            // Allowed cases only:
            // +1 -1 +1 -1
            // -1 +1 -1 +1
            // +1 +1
            // -1 -1
            // 1 + - a123,a345
            // 1 1 + - a123,a345
            // 1 1 + - a123 a345
            // N1 S1 E1 W1  anywhere replacing any sign
            // N1 S1 W1 E1  anywhere replacing any sign

            if (num_of_directions >= 2 && integer_only || num_of_directions >= 3)
                throw new FormatException("Invalid number of GPS directions: +,-,N,S,E and W");

            // These flags stay true (positive) when the blocks carry no sign or letter, as in "12
            // 34".
            bool latitudesigno = true;
            bool longitudesigno = true;

            if (firstlatitude)
            {
                if (GpsName[0][0] == 'N' || GpsName[0][0] == '+')
                {
                    latitudesigno = true;
                }
                else if (GpsName[0][0] == 'S' || GpsName[0][0] == '-')
                {
                    latitudesigno = false;
                }

                if (GpsName[separator_index][0] == 'E' || GpsName[separator_index][0] == '+')
                {
                    longitudesigno = true;
                }
                else if (GpsName[separator_index][0] == 'W' || GpsName[separator_index][0] == '-')
                {
                    longitudesigno = false;
                }
            }
            else
            {
                if (GpsName[0][0] == 'E' || GpsName[0][0] == '+')
                {
                    longitudesigno = true;
                }
                else if (GpsName[0][0] == 'W' || GpsName[0][0] == '-')
                {
                    longitudesigno = false;
                }

                if (GpsName[separator_index][0] == 'N' || GpsName[separator_index][0] == '+')
                {
                    latitudesigno = true;
                }
                else if (GpsName[separator_index][0] == 'S' || GpsName[separator_index][0] == '-')
                {
                    latitudesigno = false;
                }
            }

            // Checking , as separator of the latitude and longitude. Only allowed at the end of the last value of the first block.
            for (int i = 0; i < m.Count; i++)
            {
                // Each value still ends in its separator, and the final value ends in the added
                // blank. A comma is therefore accepted only on the last value of the first block.
                // For example, "N12 30, E8 15" passes.
                if ((GpsName[i][GpsName[i].Length - 1] == ',') && (i != separator_index - 1)) // Since there is one , at the end of the gps string!
                    throw new FormatException(", is only allowed as separator between the two blocks of GPS coordinates");
            }

            // Remove all signs, ', and , in the values.
            for (int i = 0; i < m.Count; i++)
            {
                // With ? each pattern also matches the empty string, but the replacement is empty
                // too, so only the given character is removed.
                GpsName[i] = Regex.Replace(GpsName[i], @"[+]?", ""); // No + signs anymore
                GpsName[i] = Regex.Replace(GpsName[i], @"[-]?", ""); // No - signs anymore
                GpsName[i] = Regex.Replace(GpsName[i], @"[N]?", ""); // No letter N anymore
                GpsName[i] = Regex.Replace(GpsName[i], @"[S]?", ""); // No letter S anymore
                GpsName[i] = Regex.Replace(GpsName[i], @"[E]?", ""); // No letter E anymore
                GpsName[i] = Regex.Replace(GpsName[i], @"[W]?", ""); // No letter W anymore
                GpsName[i] = Regex.Replace(GpsName[i], @"[\,]*", ""); // Remove all possible , else decimals are collapsed incorrectly later on
                GpsName[i] = Regex.Replace(GpsName[i], @"[\']*", ""); // Remove all possible ' else decimals are collapsed incorrectly later on
            }

            double temp2 = 0;

            // The first block adds up degrees, minutes divided by 60 and seconds divided by 3600.
            // For example, 12, 30 and 36 give 12 + 0.5 + 0.01 = 12.51.
            for (int i = 0; i < separator_index; i++)
            {
                double temp;

                temp = ConvertGpsValue(GpsName[i], i, separator_index);

                switch (i)
                {
                    case 1:
                        temp /= 60;
                        break;

                    case 2:
                        temp /= 3600;
                        break;
                }

                temp2 += temp;
            }


            double temp3 = 0;

            for (int i = separator_index; i < m.Count; i++)
            {
                double temp;

                // The index and length are taken relative to the start of the second block, so
                // ConvertGpsValue sees the same positions as for the first block.
                temp = ConvertGpsValue(GpsName[i], i - separator_index, m.Count - separator_index);

                switch (i - separator_index)
                {
                    case 1:
                        temp /= 60;
                        break;

                    case 2:
                        temp /= 3600;
                        break;
                }

                temp3 += temp;
            }

            // temp2 always holds the first block and temp3 the second, so firstlatitude decides
            // which of them is the latitude.
            if (firstlatitude)
            {
                if (latitudesigno)
                {
                    latitude = temp2;
                }
                else
                {
                    latitude = -temp2;
                }

                if (longitudesigno)
                {
                    longitude = temp3;
                }
                else
                {
                    longitude = -temp3;
                }
            }
            else
            {
                if (longitudesigno)
                {
                    longitude = temp2;
                }
                else
                {
                    longitude = -temp2;
                }

                if (latitudesigno)
                {
                    latitude = temp3;
                }
                else
                {
                    latitude = -temp3;
                }
            }

            // The range is checked here as well, so that Validate reports out-of-range values
            // through ArgumentOutOfRangeException, an ArgumentException, and returns false for
            // them.
            CheckLatitudeValue(latitude);
            CheckLongitudeValue(longitude);
        }

        /// <summary>
        /// Only the last value of a block may have decimals. The degree value, and a minute value
        /// that is followed by seconds, must parse as integers. A block with more than 3 values
        /// throws.
        /// </summary>
        private static double ConvertGpsValue(String gpsValue, int index, int length)
        {
            int val;
            double dblval;

            switch (length)
            {
                case 3:
                    // Cases:
                    // grad, minute, seconde, if first and second index
                    // grad, minute.decimal, no decimal sign
                    if (index == 0 || index == 1)
                    {
                        if (!int.TryParse(gpsValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
                        {
                            throw new ArgumentException("Invalid integer value: " + gpsValue);
                        }

                        return val;
                    }

                    if (index == 2)
                    {
                        if (!double.TryParse(gpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblval))
                        {
                            throw new ArgumentException("Invalid double value: " + gpsValue);
                        }

                        return dblval;
                    }

                    throw new ArgumentException("Index " + index.ToString(CultureInfo.InvariantCulture) + " out of range, Length=" + length.ToString(CultureInfo.InvariantCulture));

                case 2:
                    // Cases:
                    // grad, minute, second.
                    // grad, minute.decimal
                    if (index == 0)
                    {
                        if (!int.TryParse(gpsValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out val))
                        {
                            throw new ArgumentException("Invalid integer value: " + gpsValue);
                        }

                        return val;
                    }

                    if (index == 1)
                    {
                        if (!double.TryParse(gpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblval))
                        {
                            throw new ArgumentException("Invalid double value: " + gpsValue);
                        }

                        return dblval;
                    }

                    throw new ArgumentException("Index " + index.ToString(CultureInfo.InvariantCulture) + " out of range, Length=" + length.ToString(CultureInfo.InvariantCulture));

                case 1:
                    // Case: just: grad.
                    if (index == 0)
                    {
                        if (!double.TryParse(gpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblval))
                        {
                            throw new ArgumentException("Invalid double value: " + gpsValue);
                        }

                        return dblval;
                    }

                    throw new ArgumentException("Index " + index.ToString(CultureInfo.InvariantCulture) + " out of range, Length=" + length.ToString(CultureInfo.InvariantCulture));

                default:
                    throw new ArgumentException("Invalid number of elements in latitude or longitude: " + length.ToString(CultureInfo.InvariantCulture));
            }
        }

        private static void CheckLatitudeValue(double latituteValue)
        {
            // The bounds are inclusive, so exactly 90 and -90 are accepted.
            if (latituteValue > 90.0D || latituteValue < -90.0D)
            {
                throw new ArgumentOutOfRangeException("latituteValue", "Latitute must be between -90 and 90");
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>The latitude.</value>
        public double Latitude
        {
            get => _latitude;
            private set
            {
                CheckLatitudeValue(value);
                _latitude = value;
            }
        }

        private static void CheckLongitudeValue(double longitudeValue)
        {
            // The bounds are inclusive, so exactly 180 and -180 are accepted.
            if (longitudeValue > 180.0D || longitudeValue < -180.0D)
            {
                throw new ArgumentOutOfRangeException("longitudeValue", "Longitude must be between -180 and 180");
            }
        }

        public override string ToString()
        {
            // This uses a comma and a space, unlike the space-separated DisplayName built by the
            // numeric constructor.
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", Latitude, Longitude);
        }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>The longitude.</value>
        public double Longitude
        {
            get => _longitude;
            private set
            {
                CheckLongitudeValue(value);
                _longitude = value;
            }
        }

        private double _latitude;
        private double _longitude;
        private string displayName;

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        /// <exception cref="ArgumentNullException">Thrown if the value is null.</exception>
        public string DisplayName
        {
            get => displayName;
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                displayName = value;
            }
        }
        #endregion

    }
}
