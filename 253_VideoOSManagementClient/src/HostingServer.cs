using System;
using System.Net.Security;

namespace VideoOS.Management.Client {
    /// <summary>
    /// A hosting server is part of a managment server.
    /// </summary>
    public abstract class HostingServer : NamedVmoObject
    {
        /// <summary>
        /// Type of hosting server (Axis one-click camera)
        /// </summary>
        public const string AxisSecureTunnelServerStr = "AVHS";

        private CustomPropertyCollection _customProperties;
        private HostedHardwareCollection<HostedHardware> _hostedHardware;

        /// <summary>
        /// Gets or sets the management server that this hosting server belongs to
        /// </summary>
        public ManagementServer Parent
        {
            get
            {
                CheckObjectState();
                // Returns null when the owning collection's parent is not a ManagementServer,
                // because of the "as" cast.
                return ParentCollection.ParentInstance as ManagementServer;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets the id of the hosting server
        /// </summary>
        public int Id
        {
            get { return Properties.GetValue<int>("Id"); }
        }

        /// <summary>
        /// Gets the time when the hosting server was created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return Properties.GetValue<DateTime>("CreatedDate"); }
        }

        /// <summary>
        /// Gets the last time when this hosting server was modified
        /// </summary>
        public DateTime LastModified
        {
            get { return Properties.GetValue<DateTime>("LastModified"); }
        }


        /// <summary>
        /// Gets or sets the type of the hosting server (Axis one-click camera)
        /// </summary>
        public string HostingServerType
        {
            get { return Properties.GetValue<string>("Type"); }
            set { Properties.SetValue<string>("Type", value); }
        }

        /// <summary>
        /// Gets or sets the description of the hosting server
        /// </summary>
        public string Description
        {
            get { return Properties.GetValue<string>("Description"); }
            set { Properties.SetValue<string>("Description", value); }
        }

        /// <summary>
        /// Gets or sets the user name of the hosting server
        /// </summary>
        public string UserName
        {
            get { return Properties.GetValue<string>("UserName"); }
            set { Properties.SetValue<string>("UserName", value); }
        }

        /// <summary>
        /// Gets or sets the password of the hosting server
        /// </summary>
        public string Password
        {
            get { return Properties.GetValue<string>("Password"); }
            set { Properties.SetValue<string>("Password", value); }
        }

        /// <summary>
        /// Gets or sets the address of the hosting server
        /// </summary>
        public Uri InternalAddress
        {
            // Throws if the stored value is null or not an absolute URI, since new Uri is applied
            // to the raw property.
            get { return new Uri(Properties.GetValue<string>("InternalAddress")); }
            // Setting null throws a NullReferenceException. The value is stored in its AbsoluteUri
            // form, so a URI with no path gains a trailing slash.
            set { Properties.SetValue<string>("InternalAddress", value.AbsoluteUri); }
        }

        /// <summary>
        /// Gets or sets the address of the hosting server
        /// </summary>
        public Uri ExternalAddress
        {
            get { return new Uri(Properties.GetValue<string>("ExternalAddress")); }
            set { Properties.SetValue<string>("ExternalAddress", value.AbsoluteUri); }
        }


        /// <summary>
        /// Enum of the hosting server types
        /// </summary>
        public enum EnumHostingServerType
        {
            /// <summary>
            /// Axis Secure Tunnel Server
            /// </summary>
            AxisSecureTunnelServer = 1

        }

        /// <summary>
        /// Gets or sets the type of the hosting server.
        /// Can be performed with enum instead of string, see <see cref="HostingServer.HostingServerType"/>
        /// </summary>
        public EnumHostingServerType EHostingServerType
        {
            get
            {
                // The comparison is exact and case-sensitive, so only the constant's exact text
                // maps to the enum.
                if (String.Equals(HostingServerType, AxisSecureTunnelServerStr, StringComparison.InvariantCulture))
                {
                    return EnumHostingServerType.AxisSecureTunnelServer;
                }
                throw new ArgumentException("Invalid hosting server string type: " + HostingServerType);
            }
            set
            {
                EnumHostingServerType type = value;
                // AxisSecureTunnelServer is the only accepted value; any other enum value throws
                // ArgumentException.
                if (type == EnumHostingServerType.AxisSecureTunnelServer)
                {
                    HostingServerType = AxisSecureTunnelServerStr;
                }
                else
                {
                    throw new ArgumentException("Invalid hosting server enum type: " + value.ToString());
                }
            }
        }

        /// <summary>
        /// Gets the custom property collection of the hosting server
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();

                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);

                return _customProperties;
            }
        }

        /// <summary>
        /// Creates a new instance of HostingServer.
        /// This constructor is required by UI tools in order to create new instance.
        /// </summary>
        public HostingServer()
        {
        }

        internal HostingServer(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Gets the collection of hosted hardwares for a hosting server,
        /// for example axis on-click cameras on a axis secure tunnel server.
        /// </summary>
        public HostedHardwareCollection<HostedHardware> HostedHardware
        {
            get
            {
                // The hosted hardware collection is built lazily and kept until Refresh clears it.
                if (_hostedHardware == null)
                {
                    _hostedHardware = new HostedHardwareCollection<HostedHardware>(this);
                }
                return _hostedHardware;
            }
        }


        /// <summary>
        /// Reloads the information for this object from the Management Server. This will replace any modifications made since the last refresh.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh2();
            // The cached collection is dropped so the next access reloads hosted hardware for the
            // refreshed server.
            _hostedHardware = null;
        }

        internal static string ElementType
        {
            get { return "HostingServer"; }
        }

        internal override VmoPropertyDefinitionProvider GetPropertyDefinitionProvider()
        {
            return new PropertyDefinitionProvider();
        }

        /// <summary>
        /// Id and the two date fields are read-only. The addresses are kept as strings and turned
        /// into Uri objects by the properties above.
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
                AddDefinition("InternalAddress", false, typeof(string));
                AddDefinition("ExternalAddress", false, typeof(string));
            }
        }


        #region Not used methods

        /// <summary>
        /// These overrides throw on purpose. Derived types persist through the *Internal2 methods
        /// instead.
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
