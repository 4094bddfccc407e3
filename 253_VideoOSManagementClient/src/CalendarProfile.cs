namespace VideoOS.Management.Client
{
    /// <summary>
    /// Class that encapsulates the calendar profile objects
    /// </summary>
    public class CalendarProfile : TimeProfileBase, ICreatable, IUpdatable, IDeletable
    {

        /// <summary>
        /// Definition xml of profile
        /// </summary>
        public string Data
        {
            get { return Properties.GetValue<string>("Definition"); }
            set { Properties.SetValue<string>("Definition", value); }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="CalendarProfile"/> class
        /// </summary>
        public CalendarProfile()
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="CalendarProfile"/> class with the specified <paramref name="managementServer"/> and <paramref name="name"/>.
        /// </summary>
        /// <param name="managementServer">The management server to create the object within</param>
        /// <param name="name">The name of the CalendarProfile</param>
        public CalendarProfile(ManagementServer managementServer, string name)
        {
            // The name is validated before anything is assigned, so a rejected name leaves the
            // object unchanged.
            ValidateName(name);

            Parent = managementServer;
            // The key joins the element type with the name, so a calendar and a sunclock profile
            // with the same name get different keys.
            Key = new TimeProfileObjectKey("CalendarProfile", name);
            Name = name;
        }

        internal CalendarProfile(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        /// <summary>
        /// The Time Profile Type.
        /// </summary>
        public override int TimeProfileType => (int)EnumTimeProfileType.CalendarProfile;

        /// <summary>
        /// The definition xml of the time profile
        /// </summary>
        public override string DefinitionXml => Data;

        /// <summary>
        /// Creates the CalendarProfile in the management server.
        /// </summary>
        public void Create()
        {
            CreateInternal2();
        }

        /// <summary>
        /// Updates the CalendarProfile in the management server.
        /// </summary>
        public void Update()
        {
            UpdateInternal2();
        }

        /// <summary>
        /// Deletes the CalendarProfile in the management server.
        /// </summary>
        public void Delete()
        {
            DeleteInternal2();
        }

        /// <summary>
        /// The EVS Element name
        /// </summary>
        internal static string ElementType => "CalendarProfile";

        internal override VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
        {
            return new PropertyDefinitionProvider();
        }

        internal class PropertyDefinitionProvider : DynamicPropertyDefinitionProvider
        {
            internal PropertyDefinitionProvider()
            {
                // The second argument is true for Id, CreatedDate and LastModified, the values
                // this class only exposes for reading. Names must match the accessor strings; for
                // example, Data reads and writes "Definition".
                AddDefinition("Id", true, typeof(string));
                AddDefinition("Name", false, typeof(string));
                AddDefinition("Description", false, typeof(string));
                AddDefinition("Definition", false, typeof(string));
                AddDefinition("CreatedDate", true, typeof(System.DateTime));
                AddDefinition("LastModified", true, typeof(System.DateTime));
            }
        }
    }
}
