using System;
using System.Net.Security;

namespace VideoOS.Management.Client {
    /// <summary>
    /// A hosted horware object belongs to a hosting server
    /// </summary>
    public abstract class HostedHardware : NamedVmoObject
    {
        /// <summary>
        /// Type of hosted hardware (Axis One-Click Camera)
        /// </summary>
        public const string AxisOneClickCameraStr = "AVHS";

        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Gets or sets the hosting server that this hosted hardware belongs to
        /// </summary>
        public HostingServer Parent
        {
            get
            {
                CheckObjectState();
                // Returns null when the owning collection's parent is not a HostingServer, because
                // of the "as" cast.
                return ParentCollection.ParentInstance as HostingServer;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets the id of the hosted hardware
        /// </summary>
        public int Id
        {
            get { return Properties.GetValue<int>("Id"); }
        }

        /// <summary>
        /// Gets the time when the hosted hardware was created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return Properties.GetValue<DateTime>("CreatedDate"); }
        }

        /// <summary>
        /// Gets the last time when this hosted hardware was modified
        /// </summary>
        public DateTime LastModified
        {
            get { return Properties.GetValue<DateTime>("LastModified"); }
        }


        /// <summary>
        /// Gets or sets the type of the hosted hardware (Axis One-Click Camera)
        /// </summary>
        public string HostedHardwareType
        {
            get { return Properties.GetValue<string>("Type"); }
            set { Properties.SetValue<string>("Type", value); }
        }

        /// <summary>
        /// Gets or sets the description of the hosted hardware
        /// </summary>
        public string Description
        {
            get { return Properties.GetValue<string>("Description"); }
            set { Properties.SetValue<string>("Description", value); }
        }

        /// <summary>
        /// Gets or sets the user name of the hosted hardware
        /// </summary>
        public string UserName
        {
            get { return Properties.GetValue<string>("UserName"); }
            set { Properties.SetValue<string>("UserName", value); }
        }

        /// <summary>
        /// Gets or sets the password of the hosted hardware
        /// </summary>
        public string Password
        {
            get { return Properties.GetValue<string>("Password"); }
            set { Properties.SetValue<string>("Password", value); }
        }


        /// <summary>
        /// Gets or sets the hosting info of the hosted hardware
        /// </summary>
        public string HostingInfo
        {
            get { return Properties.GetValue<string>("HostingInfo"); }
            set { Properties.SetValue<string>("HostingInfo", value); }
        }

        /// <summary>
        /// Gets or sets the manufacturer id of the hosted hardware
        /// </summary>
        public string ManufacturerId
        {
            get { return Properties.GetValue<string>("ManufacturerId"); }
            set { Properties.SetValue<string>("ManufacturerId", value); }
        }


        /// <summary>
        /// Gets or sets the custom data of the hosted hardware
        /// </summary>
        public string CustomData
        {
            get { return Properties.GetValue<string>("CustomData"); }
            set { Properties.SetValue<string>("CustomData", value); }
        }


        /// <summary>
        /// Gets or sets the hosting server id of the hosted hardware
        /// </summary>
        public int HostingServerId
        {
            get { return Properties.GetValue<int>("HostingServerId"); }
            set { Properties.SetValue<int>("HostingServerId", value); }
        }


        /// <summary>
        /// Enum of the hosted hardware types
        /// </summary>
        public enum EnumHostedHardwareType
        {
            /// <summary>
            /// Axis one-click camera
            /// </summary>
            AxisOneClickCamera = 1

        }

        /// <summary>
        /// Gets or sets the type of the hosted hardware.
        /// Can be performed with enum instead of string, see <see cref="HostedHardware.HostedHardwareType"/>
        /// </summary>
        public EnumHostedHardwareType EHostedHardwareType
        {
            get
            {
                // The comparison is exact and case-sensitive, so "avhs" is rejected with an
                // ArgumentException rather than mapped to the enum.
                if (String.Equals(HostedHardwareType, AxisOneClickCameraStr, StringComparison.InvariantCulture))
                {
                    return EnumHostedHardwareType.AxisOneClickCamera;
                }
                throw new ArgumentException("Invalid hosted hardware string type: " + HostedHardwareType);
            }
            set
            {
                EnumHostedHardwareType type = value;
                // AxisOneClickCamera is the only accepted value; any other enum value, including
                // an undefined cast, throws.
                if (type == EnumHostedHardwareType.AxisOneClickCamera)
                {
                    HostedHardwareType = AxisOneClickCameraStr;
                }
                else
                {
                    throw new ArgumentException("Invalid hosted hardware enum type: " + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets the custom property collection of the hosted hardware
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();

                // The collection is created lazily on first access and then reused for the
                // object's lifetime.
                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);

                return _customProperties;
            }
        }
        /// <summary>
        /// Creates a new instance of HostedHardware.
        /// This constructor is required by UI tools in order to create new instance.
        /// </summary>
        public HostedHardware()
        {
        }

        internal HostedHardware(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Reloads the information for this object from the Management Server. This will replace any modifications made since the last refresh.
        /// </summary>
        public override void Refresh()
        {
            // Refresh goes through Refresh2, the same path the Create, Update and Delete calls in
            // derived types use.
            base.Refresh2();
        }

        internal static string ElementType
        {
            get { return "HostedHardware"; }
        }

        internal override VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
        {
            return new PropertyDefinitionProvider();
        }

        /// <summary>
        /// The flag passed with each name marks read-only fields. Id, CreatedDate and LastModified
        /// are set by the server and exposed without setters.
        /// </summary>
        internal class PropertyDefinitionProvider : DynamicPropertyDefinitionProvider
        {
            internal PropertyDefinitionProvider()
            {
                AddDefinition("Id", true, typeof(int));
                AddDefinition("CreatedDate", true, typeof(DateTime));
                AddDefinition("LastModified", true, typeof(DateTime));
                AddDefinition("Type", false, typeof(string));
                AddDefinition("Name", false, typeof(string));
                AddDefinition("Description", false, typeof(string));
                AddDefinition("UserName", false, typeof(string));
                AddDefinition("Password", false, typeof(string));
                AddDefinition("HostingInfo", false, typeof(string));
                AddDefinition("ManufacturerId", false, typeof(string));
                AddDefinition("CustomData", false, typeof(string));
                AddDefinition("HostingServerId", false, typeof(int));
            }
        }


        #region Not used methods

        /// <summary>
        /// These overrides throw on purpose. Persistence for hosted hardware runs through
        /// CreateInternal2, UpdateInternal2 and DeleteInternal2 in derived types, which do not call
        /// them.
        /// </summary>
        protected override VideoOS.Management.Client.Proxy.INamedDataContract GetDataContractInstance()
        {
            return null;
        }

        protected override bool LoadVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
