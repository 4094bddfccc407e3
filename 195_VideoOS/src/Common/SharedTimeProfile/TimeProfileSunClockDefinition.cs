using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Stores and converts Timeprofile SunClock xml definition.
    /// </summary>
    public class TimeProfileSunClockDefinition
    {
        private int sunsetOffset;
        private int sunriseOffset;
        private GPSCoordinate gpsCoordinate;
        private TimeZoneInfo timezoneInfo;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfileSunClockDefinition"/> class.
        /// </summary>
        public TimeProfileSunClockDefinition()
        {
            // The default is zero offsets at 0,0 in the machine's local time zone. Because of
            // that, serialized output depends on the host.
            Init(0, 0, new GPSCoordinate(0, 0), TimeZoneInfo.Local.Id);          
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfileSunClockDefinition"/> class.
        /// </summary>
        /// <param name="sunRiseOffSet">The sun rise off set. -120 to 120.</param>
        /// <param name="sunSetOffSet">The sun set off set.</param>
        /// <param name="gpsCoordinate">The GPS coordinate.</param>
        /// <param name="timeZoneId">The time zone id - use <c>TimeZoneInfo.GetSystemTimeZones()[x].Id</c> to get predefined valued.</param>
        public TimeProfileSunClockDefinition(int sunRiseOffSet, int sunSetOffSet, GPSCoordinate gpsCoordinate, string timeZoneId)
        {
            Init(sunRiseOffSet, sunSetOffSet, gpsCoordinate, timeZoneId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfileSunClockDefinition"/> class.
        /// </summary>
        /// <param name="sunRiseOffSet">The sun rise off set. -120 to 120.</param>
        /// <param name="sunSetOffSet">The sun set off set.</param>
        /// <param name="gpsCoordinateDisplayName">The GPS coordinate display name.</param>
        /// <param name="timeZoneId">The time zone id - use <c>TimeZoneInfo.GetSystemTimeZones()[x].Id</c> to get predefined valued.</param>
        public TimeProfileSunClockDefinition(int sunRiseOffSet, int sunSetOffSet, string gpsCoordinateDisplayName, string timeZoneId)
        {
            // Parse gpsCoordinateDisplayName
            GPSCoordinate tempGpsCoordinate = null;
            try
            {
                tempGpsCoordinate = new GPSCoordinate(gpsCoordinateDisplayName);
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Invalid GPS parsing of gpsCoordinateDisplayName", fe);
            }
            catch (ArgumentOutOfRangeException oore)
            {
                throw new ArgumentException("GPS values in gpsCoordinateDisplayName is out of range", oore);
            }
            Init(sunRiseOffSet, sunSetOffSet, tempGpsCoordinate, timeZoneId);
        }

        /// <summary>
        /// Inits the class.
        /// </summary>
        /// <param name="sunRiseOffSet">The sun rise off set.</param>
        /// <param name="sunSetOffSet">The sun set off set.</param>
        /// <param name="gpsCoordinate">The GPS coordinate.</param>
        /// <param name="timeZoneId">The time zone id.</param>
        public void Init(int sunRiseOffSet, int sunSetOffSet, GPSCoordinate gpsCoordinate, string timeZoneId)
        {
            // Offsets are validated before the null checks, so a bad offset is reported first. If
            // a later check fails on an existing instance, the offsets have already changed.
            this.SunSetOffset = sunSetOffSet;
            this.SunRiseOffset = sunRiseOffSet;
            if (gpsCoordinate == null)
                throw new ArgumentNullException("gpsCoordinate");
            if (timeZoneId == null)
                throw new ArgumentNullException("timeZoneId");
            this.GPSCoordinate = gpsCoordinate;

            TimeZoneInfo temptz = null;
            // The id must match exactly, including case. FromXml matches case-insensitively, but
            // it then passes the system zone's own id here, so it still passes this check.
            foreach (TimeZoneInfo tempTimeZone in TimeZoneInfo.GetSystemTimeZones())
            {
                if (tempTimeZone.Id == timeZoneId)
                {
                    temptz = tempTimeZone;
                    break;
                }
            }

            if (temptz == null)
                throw new ArgumentException("timeZoneId contains unknown time zone id");

            TimeZone = temptz;

        }

        /// <summary>
        /// Gets or sets the SunSetOffset - between -120 and 120.
        /// </summary>
        /// <value>The offset in minuttes to *add* to sun set time. (This value is typically a negative number to shorten the period before "end of day").</value>
        public int SunSetOffset 
        {
            get
            {
                return this.sunsetOffset;
            }
            set
            {
                ValidateOffset(value);
                sunsetOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the SunRiseOffset - between -120 and 120.
        /// </summary>
        /// <value>The offset in minuttes to *add* to sun rise time. (This value is typically a positive number to shorten the period after "start of day").</value>
        public int SunRiseOffset 
        {
            get
            {
                return this.sunriseOffset;
            }
            set
            {
                ValidateOffset(value);
                sunriseOffset = value;
            }
        }

        private static void ValidateOffset(int offSet)
        {
            // The same message names SunRiseOffset for both offsets.
            if (offSet > 120 || offSet < -120)
                throw new ArgumentOutOfRangeException("offSet", "SunRiseOffset must be between -120 and 120");
        }

        /// <summary>
        /// Gets or sets the GPS coordinate.
        /// </summary>
        /// <value>The GPS coordinate.</value>
        public GPSCoordinate GPSCoordinate 
        {
            get
            {
                return this.gpsCoordinate;
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                this.gpsCoordinate = value;
            }
        }

        /// <summary>
        /// Time zone for current GPS position.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get
            {
                return this.timezoneInfo;
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                this.timezoneInfo = value;
            }
        }

        /// <summary>
        /// Creates time profile sun clock definition xml from the current state.
        /// </summary>
        /// <returns>Xml definition string representing time profile sun clock definition.</returns>
        /// <example>[0] = &lt;SunClockTimeProfile&gt;, [1] = &lt;GPSCoordinate&gt;, [2] = &lt;SunRiseOffset&gt;, [3] = &lt;SunrSetOffset&gt;, [4] = &lt;TimeZone&gt;</example>
        public string ToXml()
        {
            XmlDocument inDoc = new XmlDocument();
            inDoc.LoadXml("<SunClockTimeProfile></SunClockTimeProfile>");

            XmlNode GPS = inDoc.CreateNode(XmlNodeType.Element, "GPSCoordinate", null);
            // The coordinate is stored as its display text, so reading the XML back reparses it
            // through GpsParser.
            GPS.InnerText = this.GPSCoordinate.DisplayName;

            XmlNode RiseOffset = inDoc.CreateNode(XmlNodeType.Element, "SunRiseOffset", null);
            RiseOffset.InnerText = this.SunRiseOffset.ToString(CultureInfo.InvariantCulture);

            XmlNode SetOffset = inDoc.CreateNode(XmlNodeType.Element, "SunSetOffset", null);
            SetOffset.InnerText = this.SunSetOffset.ToString(CultureInfo.InvariantCulture);

            XmlNode TimeZone = inDoc.CreateNode(XmlNodeType.Element, "TimeZone", null);
            // Only the zone id is stored. Reading it back depends on the reading machine knowing
            // the same id.
            TimeZone.InnerText = this.TimeZone.Id.ToString();

            inDoc.DocumentElement.AppendChild(GPS);
            inDoc.DocumentElement.AppendChild(RiseOffset);
            inDoc.DocumentElement.AppendChild(SetOffset);
            inDoc.DocumentElement.AppendChild(TimeZone);
            
            return inDoc.OuterXml;
        }

        /// <summary>
        /// Creates instance from definition string:
        /// </summary>
        /// <param name="definitionXml">Xml definition string of a time profile sun clock definition.</param>
        /// <returns>Instance of TimeProfileSunClockDefinition</returns>
        public static TimeProfileSunClockDefinition FromXml(string definitionXml)
        {
            if (definitionXml == null) throw new ArgumentNullException("definitionXml");
            XmlDocument inDoc = new XmlDocument();
            try
            {
                inDoc.LoadXml(definitionXml);
            }
            catch (XmlException)
            {
                throw new ArgumentException("definitionXml can't be loaded as xml");
            }
            GPSCoordinate tempGpsCoordinate = null;
            // MinValue here means not yet parsed; TryParse overwrites it before it is used.
            int riseOffset = int.MinValue;
            int setOffset = int.MinValue;
            TimeZoneInfo tempTimezone = null;

            // Find GPSCoordinate
            XmlNode GPS = inDoc.SelectSingleNode("SunClockTimeProfile/GPSCoordinate");
            if (GPS == null)
            {
                throw new ArgumentException("definitionXml doesn't contain gps node");
            }
            // Validate already parses the text, so the catches below are reached only if the
            // repeated parse behaves differently.
            if (!GPSCoordinate.Validate(GPS.InnerText))
            {
                throw new ArgumentException("gps node doesn't contain a valid gps coordinate");
            }
            try
            {
                tempGpsCoordinate = new GPSCoordinate(GPS.InnerText);
            }
            catch (FormatException fe)
            {
                throw new ArgumentException("Invalid GPS parsing", fe);
            }
            catch (ArgumentOutOfRangeException oore)
            {
                throw new ArgumentException("GPS values is out of range", oore);
            }

            // SunRiseOffset
            XmlNode RiseOffset = inDoc.SelectSingleNode("SunClockTimeProfile/SunRiseOffset");
            if (RiseOffset == null)
            {
                throw new ArgumentException("definitionXml doesn't contain sunrise offset node");
            }
            // TryParse without a culture uses the current culture. ToXml writes with the invariant
            // culture, so the two agree only for the plain integers produced here.
            if (!Int32.TryParse(RiseOffset.InnerText, out riseOffset))
            {
                throw new ArgumentException("sunrise offset isn't specified as a integer");
            }
            try
            {
                ValidateOffset(riseOffset);
            }
            catch (ArgumentOutOfRangeException oore)
            {
                throw new ArgumentException("Sunrise offset is out of range", oore);
            }

            // SunSetOffset
            XmlNode SetOffset = inDoc.SelectSingleNode("SunClockTimeProfile/SunSetOffset");
            if (SetOffset == null)
            {
                throw new ArgumentException("definitionXml doesn't contain sunset offset node");
            }
            if (!Int32.TryParse(SetOffset.InnerText, out setOffset))
            {
                throw new ArgumentException("sunset offset isn't specified as a integer");
            }

            // Time zone
            XmlNode Timezone = inDoc.SelectSingleNode("SunClockTimeProfile/TimeZone");
            if (Timezone == null)
            {
                throw new ArgumentException("definitionXml doesn't contain timezone node");
            }
            try
            {
                ValidateOffset(setOffset);
            }
            catch (ArgumentOutOfRangeException oore)
            {
                throw new ArgumentException("Sunset offset is out of range", oore);
            }

            // An unknown zone id does not fail; it falls back to UTC if the system has it,
            // otherwise to the first system zone.
            TimeZoneInfo defaultTimezone = null;

            foreach (TimeZoneInfo tempTimeZone in TimeZoneInfo.GetSystemTimeZones())
            {
                if (defaultTimezone == null) defaultTimezone = tempTimeZone;

                // A later matching zone overwrites the fallback, but the loop stops at the
                // requested zone. If that zone comes before "UTC", the fallback is never used.
                if (CompareTimeZone(tempTimeZone, @"UTC"))
                     defaultTimezone = tempTimeZone;
                
                // Case-insensitive, so "utc" finds "UTC".
                if (CompareTimeZone(tempTimeZone, Timezone.InnerText))
                {
                    tempTimezone = tempTimeZone;
                    break;
                }
            }

            if (tempTimezone == null)
                tempTimezone = defaultTimezone;

            // Passing the matched zone's own Id makes the exact-match lookup in Init succeed.
            return new TimeProfileSunClockDefinition(riseOffset, setOffset, tempGpsCoordinate, tempTimezone.Id);
        }
        
        internal static bool CompareTimeZone(TimeZoneInfo timezoneInfo, string timezoneId)
        {
            return String.Equals(timezoneInfo.Id, timezoneId, StringComparison.OrdinalIgnoreCase);
        }
    }
}
