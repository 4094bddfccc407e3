using System;
using System.Xml;
using System.Globalization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class contains the definition of a sun clock time profile. 
    /// It stores gps coordinats, offsets from sun rise and sun set and the time zone used to calculate the exact start and end time  
    /// </summary>
    public class SunClockTimeProfileDefinition
    {
        private int sunsetOffset;

        private int sunriseOffset;

        private GpsCoordinate gpsCoordinate;

        private string timezoneInfo;

        /// <summary>
        /// Default constructor (invalid but used internally for deserialization)
        /// </summary>
        public SunClockTimeProfileDefinition()
        {
            // Zero offsets, a 0,0 coordinate and the local machine time zone serve only as
            // placeholders so the instance passes the setter checks.
            Init(0,0,new GpsCoordinate (0, 0),TimeZoneInfo.Local.Id);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sunriseOffset">The offset in minutes from the actual sun rise this time profile should start at. The valid range is between -120 and 120</param>
        /// <param name="sunsetOffset">The offset in minutes from the actual sun set this time profile should stop at. The valid range is between -120 and 120</param>
        /// <param name="gpsCoordinate">The gps coordinates of the location the time profile should be calculated for</param>
        /// <param name="timeZoneId">The time zone id the gps coordinates are located in.</param>
        public SunClockTimeProfileDefinition(int sunriseOffset, int sunsetOffset, GpsCoordinate gpsCoordinate, string timeZoneId) 
        {
            Init(sunriseOffset, sunsetOffset, gpsCoordinate, timeZoneId);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sunriseOffset">The offset in minutes from the actual sun rise this time profile should start at. The valid range is between -120 and 120</param>
        /// <param name="sunsetOffset">The offset in minutes from the actual sun set this time profile should stop at. The valid range is between -120 and 120</param>
        /// <param name="gpsCoordinateDisplayName">The gps coordinates of the location the time profile should be calculated for</param>
        /// <param name="timeZoneId">The time zone id the gps coordinates are located in.</param>
        public SunClockTimeProfileDefinition(int sunriseOffset, int sunsetOffset, string gpsCoordinateDisplayName, string timeZoneId) 
        {
            GpsCoordinate coordinate = null;
            try
            {
                coordinate = new GpsCoordinate(gpsCoordinateDisplayName);
            }
            catch (FormatException fex)
            {
                // Parse failures are rethrown as ArgumentException so callers handle one exception
                // type for bad input, with the cause kept as the inner exception.
                throw new ArgumentException("Invalid GPS parsing of gpsCoordinateDisplayName", fex);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                throw new ArgumentException("GPS values in gpsCoordinateDisplayName is out of range", argEx);
            }
            Init(sunriseOffset, sunsetOffset, coordinate, timeZoneId);
        }

        /// <summary>
        /// Initializes the variables in the object.
        /// </summary>
        /// <param name="sunriseOffset">The offset in minutes from the actual sun rise this time profile should start at. The valid range is between -120 and 120</param>
        /// <param name="sunsetOffset">The offset in minutes from the actual sun set this time profile should stop at. The valid range is between -120 and 120</param>
        /// <param name="gpsCoordinate">The gps coordinates of the location the time profile should be calculated for</param>
        /// <param name="timeZoneId">The time zone id the gps coordinates are located in.</param>
        public void Init(int sunriseOffset, int sunsetOffset, GpsCoordinate gpsCoordinate, string timeZoneId)
        {
            // The offsets are assigned first, so an out-of-range offset throws
            // ArgumentOutOfRangeException before the null checks, and a failed Init can leave the
            // offsets changed but the other fields as they were.
            SunsetOffset = sunsetOffset;
            SunriseOffset = sunriseOffset;
            if (gpsCoordinate == null)
            {
                throw new ArgumentNullException("gpsCoordinate", "gpsCoordinate can't be null");
            }
            if (timeZoneId == null)
            {
                throw new ArgumentNullException("timeZoneId", "timeZoneId can't be null");
            }
            GpsCoordinate = gpsCoordinate;
            TimeZoneId = timeZoneId;
        }

        /// <summary>
        /// The offset in minutes from the actual sun set this time profile should stop at. The valid range is between -120 and 120 
        /// </summary>
        public int SunsetOffset
        {
            get { return sunsetOffset; }
            set
            {
                ValidateOffset(value);
                sunsetOffset = value;
            }
        }

        /// <summary>
        /// The offset in minutes from the actual sun rise this time profile should start at. The valid range is between -120 and 120 
        /// </summary>
        public int SunriseOffset
        {
            get { return sunriseOffset; }
            set
            {
                ValidateOffset(value);
                sunriseOffset = value;
            }
        }

        private static void ValidateOffset(int offset)
        {
            // The bounds are inclusive: -120 and 120 are accepted, and 121 is rejected. The
            // message names sunrise even when it is called for the sunset offset.
            if (offset > 120 || offset < -120)
            {
                throw new ArgumentOutOfRangeException("offset", "Sunrise offset must be between -120 and 120");
            }
        }        

        /// <summary>
        /// Get or set the gps coordinate the time profile should be calculated for   
        /// </summary>
        public GpsCoordinate GpsCoordinate
        {
            get { return gpsCoordinate; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Gps coordinate can't be null");
                }
                gpsCoordinate = value;
            }
        }


        /// <summary>
        /// Get or set the time zone coordinate the time profile should be calculated acording to.     
        /// </summary>
        public string TimeZoneId
        {
            get { return timezoneInfo; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "TimeZone can't be null"); 
                }
                timezoneInfo = value;
            }
        }


        /// <summary>
        /// Tranlate the sunclock profile to xml
        /// </summary>
        /// <returns>The xml version of the sunclock profile</returns>
        public string ToXml()
        {
            XmlDocument doc = new System.Xml.XmlDocument();

            // The child nodes are created without a namespace, so FromXml can find them by plain
            // paths without a namespace manager.
            doc.LoadXml("<SunClockTimeProfile></SunClockTimeProfile>");

            XmlNode gps = doc.CreateNode(XmlNodeType.Element, "GPSCoordinate", null);
            // DisplayName must be a form that GpsCoordinate can parse back, or FromXml rejects the
            // output of ToXml.
            gps.InnerText = GpsCoordinate.DisplayName;

            XmlNode sunriseOffset = doc.CreateNode(XmlNodeType.Element, "SunRiseOffset", null);
            // The invariant culture writes a plain "-30", which matches the parse in FromXml.
            sunriseOffset.InnerText = SunriseOffset.ToString(CultureInfo.InvariantCulture);

            XmlNode sunsetOffset = doc.CreateNode(XmlNodeType.Element, "SunSetOffset", null);
            sunsetOffset.InnerText = SunsetOffset.ToString(CultureInfo.InvariantCulture);

            XmlNode timeZone = doc.CreateNode(XmlNodeType.Element, "TimeZone", null);
            timeZone.InnerText = TimeZoneId;

            doc.DocumentElement.AppendChild(gps);
            doc.DocumentElement.AppendChild(sunriseOffset);
            doc.DocumentElement.AppendChild(sunsetOffset);
            doc.DocumentElement.AppendChild(timeZone);
            return doc.OuterXml;

        }

        /// <summary>
        /// Translate the an xml string into a SunClockTimeProfileDefinition
        /// </summary>
        /// <param name="definitionXml">An xml representation of a SunClockTimeProfileDefinition</param>
        /// <returns>An initialized SunClockTimeProfileDefinition</returns>
        public static SunClockTimeProfileDefinition FromXml(string definitionXml)
        {
            if (definitionXml == null)
            {
                throw new ArgumentNullException("definitionXml", "definitionXml can't be null");
            }

            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(definitionXml);
            }
            catch (XmlException)
            {
                throw new ArgumentException("definitionXml can't be loaded as xml");
            }

            GpsCoordinate gpsCoordinate = null;
            // MinValue is only a placeholder. It is always overwritten by TryParse or rejected
            // before use.
            int sunriseOffset = int.MinValue;
            int sunsetOffset = int.MinValue;
            TimeZoneInfo timeZone = null;

            XmlNode gpsNode = doc.SelectSingleNode("SunClockTimeProfile/GPSCoordinate");
            if (gpsNode == null)
            {
                throw new ArgumentException("definitionXml doesn't contain gps node");
            }

            // Validate is checked before construction. The catches below still map any parse
            // exceptions the constructor raises to ArgumentException.
            if (!GpsCoordinate.Validate(gpsNode.InnerText))
            {
                throw new ArgumentException("gps node doesn't contain a valid gps coordinate");
            }

            try
            {
                gpsCoordinate = new GpsCoordinate(gpsNode.InnerText);
            }
            catch (FormatException fex)
            {
                throw new ArgumentException("Invalid GPS parsing", fex);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                throw new ArgumentException("GPS values is out of range", argEx);
            }

            XmlNode sunriseOffsetNode = doc.SelectSingleNode("SunClockTimeProfile/SunRiseOffset");
            if (sunriseOffsetNode == null)
            {
                throw new ArgumentException("definitionXml doesn't contain sunrise offset node");
            }

            // int.TryParse uses the current culture, while ToXml writes with the invariant
            // culture.
            if (!int.TryParse(sunriseOffsetNode.InnerText, out sunriseOffset))
            {
                throw new ArgumentException("sunrise offset isn't specified as a integer");
            }

            try
            {
                ValidateOffset(sunriseOffset);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                throw new ArgumentException("Sunrise offset is out of range", argEx);
            }



            XmlNode sunSetOffsetNode = doc.SelectSingleNode("SunClockTimeProfile/SunSetOffset");
            if (sunSetOffsetNode == null)
            {
                throw new ArgumentException("definitionXml doesn't contain sunset offset node");
            }

            if (!int.TryParse(sunSetOffsetNode.InnerText, out sunsetOffset))
            {
                throw new ArgumentException("sunset offset isn't specified as a integer");
            }

           
            
            XmlNode timeZoneNode = doc.SelectSingleNode("SunClockTimeProfile/TimeZone");
            if (timeZoneNode == null)
            {
                throw new ArgumentException("definitionXml doesn't contain timezone node"); 
            }

            try
            {
                ValidateOffset(sunsetOffset);
            }
            catch (ArgumentOutOfRangeException argEx)
            {
                throw new ArgumentException("Sunset offset is out of range", argEx);
            }

            // The id must exactly match, including case, one of the time zones installed on this
            // machine. An id stored on another machine may be missing here and throw. The
            // constructors do not check the id this way.
            foreach (TimeZoneInfo singelTimeZone in TimeZoneInfo.GetSystemTimeZones())
            {
                if (singelTimeZone.Id == timeZoneNode.InnerText)
                {
                    timeZone = singelTimeZone;
                    break;
                }
            }
            if (timeZone == null)
            {
                throw new ArgumentException("No valid timezone have been specified");
            }
            // This passes through the constructor, so the offset and null checks run again on
            // values already validated.
            return new SunClockTimeProfileDefinition(sunriseOffset,sunsetOffset,gpsCoordinate,timeZone.Id);        
        }

    }
}
