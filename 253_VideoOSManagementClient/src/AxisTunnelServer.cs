namespace VideoOS.Management.Client
{
    /// <summary>
    /// Axis Secure Tunnel Server
    /// </summary>
    public class AxisTunnelServer : HostingServer, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Constructor for an Axis Secure Tunnel Server. 
        /// This method must be called before the object is added to the hosting server collection.
        /// </summary>
        public AxisTunnelServer()
        {
        }

        /// <summary>
        /// Constructor for an Axis Secure Tunnel Server.
        /// This method must be called before the object is added to the hosting server collection.
        /// </summary>
        public AxisTunnelServer(ManagementServer managementServer, string name)
        {
            // The name is validated first. The parent is set before the key and name so the object
            // is attached before its identity is fixed.
            ValidateName(name);
            Parent = managementServer;
            Key = new HostingServerObjectKey("AxisTunnelServer", name);
            Name = name;
            // Sets the Type string to the tunnel server constant through the enum setter.
            EHostingServerType = EnumHostingServerType.AxisSecureTunnelServer;
        }

        internal AxisTunnelServer(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Create a VMO object with the underlying content (settings)
        /// </summary>
        public void Create()
        {
            CreateInternal2();
        }

        /// <summary>
        /// Update a VMO object with the underlying content (settings)
        /// </summary>
        public void Update()
        {
            UpdateInternal2();
        }

        /// <summary>
        /// Delete a VMO object from the collection
        /// </summary>
        public void Delete()
        {
            DeleteInternal2();
        }


        internal static new string ElementType
        {
            get { return "AxisTunnelServer"; }
        }
    }
}
