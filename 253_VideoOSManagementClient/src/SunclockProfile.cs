using System.Globalization;
using System.Xml;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Defines a set of common Sunrise and Sunset times for timestamps to use.
    /// </summary>
    public class SunclockProfile : TimeProfileBase, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Offset in hours between 12 hours before sunrise and 12 hours afterwards according to that day calculated from
        /// midday
        /// </summary>
        public int SunriseOffset { get { return Properties.GetValue<int>("SunriseOffset"); } set { Properties.SetValue<int>("SunriseOffset", value); } }

        /// <summary>
        /// Offset in hours between 12 hours before sunset and 12 hours afterwards according to that day calculated from
        /// midday
        /// </summary>
        public int SunsetOffset { get { return Properties.GetValue<int>("SunsetOffset"); } set { Properties.SetValue<int>("SunsetOffset", value); } }

        /// <summary>
        /// The longitude of the place where the sunclock times are valid. It is recommended to use
        /// <see cref="SetCoordinate(double,double)"/> method to set this as it updates both coordinates at the same time.
        /// </summary>
        public double Longitude => Properties.GetValue<double>("Longitude");

        /// <summary>
        /// The Latitude of the place where the sunclock times are valid. It is recommended to use
        /// <see cref="SetCoordinate(double, double)"/> method to set this as it updates both coordinates at the same time.
        /// </summary>
        public double Latitude => Properties.GetValue<double>("Latitude");

        /// <summary>
        /// The whole thing in a string with digits and a blank. The sunclock will use this exact string for representation
        /// to the user. If you set it then the sunclock will return that value until you set it to something else again.
        /// </summary>
        public string CoordinateString => Properties.GetValue<string>("DisplayGPSCoordinate");

        /// <summary>
        /// The time zone info structure to determine the display of the sunclock in different timezones.
        /// </summary>
        public System.TimeZoneInfo DisplayTimeZone { get { return System.TimeZoneInfo.FindSystemTimeZoneById(Properties.GetValue<string>("DisplayTimeZone")); }
            // Only the time zone Id is stored. The getter resolves it again with
            // FindSystemTimeZoneById, which throws if that id is unknown on the reading machine.
            set { Properties.SetValue<string>("DisplayTimeZone", value.Id); } }

        /// <summary>
        /// Constructs a new instance of the <see cref="SunclockProfile"/> class
        /// </summary>
        public SunclockProfile()
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="SunclockProfile"/> class with the specified
        /// <paramref name="managementServer"/> and <paramref name="name"/>.
        /// </summary>
        /// <param name="managementServer">The management server to create the object within</param>
        /// <param name="name">The name of the SunclockProfile</param>
        public SunclockProfile(ManagementServer managementServer, string name)
        {
            ValidateName(name);

            Parent = managementServer;
            Key = new TimeProfileObjectKey("SunclockProfile", name);
            Name = name;
        }

        internal SunclockProfile(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        /// <summary>
        /// Support for having the combination of Longitude/Latitude in a single display string that is reused in
        /// the timeline as well
        /// </summary>
        /// <param name="longitude">The longitude, to get the East/West string</param>
        /// <param name="latitude">the latitude, to get to the North/South string</param>
        public void SetCoordinate(double longitude, double latitude)
        {
            Properties.SetValue<double>("Longitude", longitude);
            Properties.SetValue<double>("Latitude", latitude);
            // Invariant culture keeps the dot as decimal separator, and latitude is written first.
            // For example, SetCoordinate(12.5, 55.25) stores "55.25 12.5".
            Properties.SetValue<string>("DisplayGPSCoordinate", string.Format(CultureInfo.InvariantCulture, "{0} {1}", latitude, longitude));
        }

        /// <summary>
        /// Sets the coordinate display string
        /// </summary>
        /// <param name="coordinate">A string in the format of (+|-)90*00,000 (+|-)180*22,555</param>
        public void SetCoordinate(string coordinate)
        {
            // Only the display string changes here; Longitude and Latitude keep their earlier
            // values.
            Properties.SetValue<string>("DisplayGPSCoordinate", coordinate);
        }

        /// <summary>
        /// The Time Profile Type.
        /// </summary>
        public override int TimeProfileType => (int)EnumTimeProfileType.SunclockProfile;

        /// <summary>
        /// The definition xml of the time profile
        /// </summary>
        public override string DefinitionXml
        {
            get
            {
                // Children are appended in a fixed order: GPSCoordinate, SunRiseOffset,
                // SunSetOffset, TimeZone. Offsets -1 and 2 give SunRiseOffset -1 and SunSetOffset
                // 2.
                var template = "<SunClockTimeProfile></SunClockTimeProfile>";

                var document = new XmlDocument();
                document.LoadXml(template);
                var gpsNode = document.CreateNode(XmlNodeType.Element, "GPSCoordinate", null);
                gpsNode.InnerText = CoordinateString;
                var sunriseNode = document.CreateNode(XmlNodeType.Element, "SunRiseOffset", null);
                sunriseNode.InnerText = SunriseOffset.ToString();
                var sunsetNode = document.CreateNode(XmlNodeType.Element, "SunSetOffset", null);
                sunsetNode.InnerText = SunsetOffset.ToString();
                var tzNode = document.CreateNode(XmlNodeType.Element, "TimeZone", null);
                // Reading DisplayTimeZone resolves the stored id here, so an unknown id makes
                // building the XML throw.
                tzNode.InnerText = DisplayTimeZone.Id;

                document.DocumentElement.AppendChild(gpsNode);
                document.DocumentElement.AppendChild(sunriseNode);
                document.DocumentElement.AppendChild(sunsetNode);
                document.DocumentElement.AppendChild(tzNode);

                return document.OuterXml;
            }
        }

        /// <summary>
        /// Creates the SunclockProfile in the management server.
        /// </summary>
        public void Create()
        {
            CreateInternal2();
        }

        /// <summary>
        /// Updates the SunclockProfile in the management server.
        /// </summary>
        public void Update()
        {
            UpdateInternal2();
        }

        /// <summary>
        /// Deletes the SunclockProfile in the management server.
        /// </summary>
        public void Delete()
        {
            DeleteInternal2();
        }

        /// <summary>
        /// The EVS Element name
        /// </summary>
        internal static string ElementType => "SunclockProfile";

        internal override VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
        {
            return new PropertyDefinitionProvider();
        }

        internal class PropertyDefinitionProvider : DynamicPropertyDefinitionProvider
        {
            internal PropertyDefinitionProvider()
            {
                AddDefinition("Id", true, typeof(string));
                AddDefinition("Name", false, typeof(string));
                AddDefinition("Description", false, typeof(string));
                AddDefinition("SunriseOffset", false, typeof(int));
                AddDefinition("SunsetOffset", false, typeof(int));
                AddDefinition("Longitude", false, typeof(double));
                AddDefinition("Latitude", false, typeof(double));
                // The display string is kept apart from Longitude and Latitude, which is why the
                // string overload of SetCoordinate can change it alone.
                AddDefinition("DisplayGPSCoordinate", false, typeof(string));
                AddDefinition("DisplayTimeZone", false, typeof(string));
                AddDefinition("CreatedDate", true, typeof(System.DateTime));
                AddDefinition("LastModified", true, typeof(System.DateTime));
            }
        }
    }
}
