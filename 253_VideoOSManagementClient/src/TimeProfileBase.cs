namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for "Time Profiles" (e.g. Calendar or Sunclock profiles).
    /// </summary>
    public abstract class TimeProfileBase : NamedVmoObject
    {
        /// <summary>
        /// Created on first access and then reused for the life of the object.
        /// </summary>
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Type of Time Profile
        /// </summary>
        internal enum EnumTimeProfileType
        {
            /// <summary>
            /// Calendar profile
            /// </summary>
            CalendarProfile = 1,
            /// <summary>
            /// Sunclock profile
            /// </summary>
            SunclockProfile
        }

        /// <summary>
        /// Parent object in client API tree view. Setting Parent will move the object.
        /// </summary>
        public ManagementServer Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance as ManagementServer;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// ID of time profile
        /// </summary>
        public System.Guid Id => new System.Guid(Properties.GetValue<string>("Id"));

        /// <summary>
        /// An optional description of the time profile
        /// </summary>
        public string Description { get { return Properties.GetValue<string>("Description"); } set { Properties.SetValue<string>("Description", value); } }

        /// <summary>
        /// The Date/Time the element was created
        /// </summary>
        public System.DateTime CreatedDate => Properties.GetValue<System.DateTime>("CreatedDate");
        
        /// <summary>
        /// The Date/Time the element was last modified
        /// </summary>
        public System.DateTime LastModified => Properties.GetValue<System.DateTime>("LastModified");

        /// <summary>
        /// Custom properties of the time profile
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }

        /// <summary>
        /// The Time Profile Type.
        /// </summary>
        public abstract int TimeProfileType { get; }

        /// <summary>
        /// The definition xml of the time profile
        /// </summary>
        public abstract string DefinitionXml { get; }

        /// <summary>
        /// Construct a TimeProfileBase instance
        /// </summary>
        public TimeProfileBase()
        { }

        /// <summary>
        /// Construct a TimeProfileBase instance
        /// </summary>
        internal TimeProfileBase(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        { }

        /// <summary>
        /// Reads the object data from the Management Server. Any changes made to the object's properties since the last
        /// store operation are lost when Refresh is called.
        /// </summary>
        public override void Refresh()
        {
            // Time profiles load through Refresh2, because LoadVmoObject always throws for them.
            Refresh2();
        }

        /// <summary>
        /// The Type of element
        /// </summary>
        internal static string ElementType => "TimeProfileBase";

        /// <summary>
        /// This API is not supported by this object: will always return null
        /// </summary>
        protected override VideoOS.Management.Client.Proxy.INamedDataContract GetDataContractInstance()
        {
            // No typed contract is used. Profile data lives in the dynamic Properties bag declared
            // by each subclass's PropertyDefinitionProvider.
            return null;
        }

        /// <summary>
        /// This API is not supported by this object: will always throw NotSupportedException
        /// </summary>
        protected override bool LoadVmoObject()
        {
            // Subclasses persist through CreateInternal2, UpdateInternal2 and DeleteInternal2, so
            // these overrides are never meant to be reached.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This API is not supported by this object: will always throw NotSupportedException
        /// </summary>
        protected override void CreateVmoObject()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This API is not supported by this object: will always throw NotSupportedException
        /// </summary>
        protected override void UpdateVmoObject()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This API is not supported by this object: will always throw NotSupportedException
        /// </summary>
        protected override void DeleteVmoObject()
        {
            throw new System.NotSupportedException();
        }
    }
}
