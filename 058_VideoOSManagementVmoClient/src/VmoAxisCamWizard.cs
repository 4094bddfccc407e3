using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Axis camera wizard object.
    /// </summary>
    /// <remarks>VMS object representing Axis camera wizard object.</remarks>
    [EntityName("AxisOneClickCamera")]
    public class AxisOneClickCamera : HostedHardware, ICreatable, IUpdatable, IDeletable
    {
        
        /// <summary>
        /// A new camera is bound to the given tunnel server's repositories and id, so that server
        /// must already be loaded or created.
        /// </summary>
        public AxisOneClickCamera(AxisTunnelServer axisTunnelServer) : this(axisTunnelServer.Repositories, axisTunnelServer.Id)
        {}

        internal AxisOneClickCamera(IVmoRepositories repositories, int hostingServerId)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            // Every string property starts out empty rather than unset, so getters on a camera
            // that has not been created yet return empty strings.
            Name = string.Empty;
            Description = string.Empty;
            HostingInfo = string.Empty;
            ManufacturerId = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            CustomData = string.Empty;
            // HostingServerId links the camera to its tunnel server; the AxisTunnelServer property
            // resolves it through this id.
            HostingServerId = hostingServerId;
        }

        internal AxisOneClickCamera(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        public string OwnerAuthenticationKey
        {
            get
            {
                // An empty string is returned when HostingInfo is not XML, has no Data root, or
                // carries no OAK attribute.
                string owakey = "";
                string info = this.HostingInfo;
                XmlDocument hostingInfoDoc = new XmlDocument();
                // With no resolver, Load never fetches external DTDs or entities named in the
                // stored HostingInfo text.
                hostingInfoDoc.XmlResolver = null;
                try
                {
                    using (StringReader sr = new StringReader(info))
                    {
                        // Malformed or empty HostingInfo throws XmlException here, which is
                        // swallowed so the getter falls back to an empty key.
                        hostingInfoDoc.Load(sr);
                    }
                }
                catch (XmlException)
                {}
                XmlNode dataNode = hostingInfoDoc.SelectSingleNode("/Data");
                if (dataNode != null)
                {
                    foreach (XmlNode attr in dataNode.Attributes)
                    {
                        // Attribute names are matched ignoring case, so "oak" or "Oak" written by
                        // other code is still read; if several match, the last one wins.
                        if (string.Equals(attr.Name, "OAK", StringComparison.OrdinalIgnoreCase))
                            owakey = attr.Value;
                    }
                }
                return owakey;
            }
            set
            {
                // Setting the key replaces the whole HostingInfo, so any other attributes or
                // elements stored there are dropped.
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Without the declaration the stored text is just the element, e.g. value "k1"
                // gives <Data OAK="k1" />.
                settings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("OAK", value);
                    writer.WriteEndElement();
                    writer.Flush();
                }
                this.HostingInfo = sb.ToString();
            }

        }

        /// <summary>
        /// Refresh the object
        /// </summary>
        public void Refresh()
        {
            // Refresh, Update and Delete require a persisted, not deleted object; Create carries
            // no such check.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId);
        }

        /// <summary>
        /// Create the object
        /// </summary>
        public void Create()
        {
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the object
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete the object
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        public AxisTunnelServer AxisTunnelServer
        {
            get
            {
                // The id is read as a string because GetObjectById takes the text form, even
                // though HostingServerId is stored as an int.
                string myHostedServerId = GetPropertyValue<string>("HostingServerId");
                return GetObjectById<AxisTunnelServer>(myHostedServerId);
            }
        }
    }

    /// <summary>
    /// The collection of <see cref="AxisTunnelServer"/>.
    /// </summary>
    /// <remarks>Can be created during parent initialization. The items are requested using AxisTunnelServers.Items.</remarks>
    public class AxisTunnelServerCollection : VmoObjectIntBasedCollection<AxisTunnelServer>
    {
        internal AxisTunnelServerCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
    {
    }
    }

    /// <summary>
    /// The collection of <see cref="AxisOneClickCamera"/>.
    /// </summary>
    /// <remarks>
    /// Can be created during parent initialization. The items are requested using AxisOneClickCameras.Items.
    /// </remarks>
    public class AxisOneClickCameraCollection : VmoObjectIntBasedCollection<HostedHardware>
    {
        /// <summary>
        /// Items are typed as HostedHardware, while the tunnel server's load method returns
        /// AxisOneClickCamera instances.
        /// </summary>
        internal AxisOneClickCameraCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }

    /// <summary>
    /// AxisTunnelServer object.
    /// </summary>
    /// <remarks>VMS object representing AxisTunnelServer.</remarks>
    [EntityName("AxisTunnelServer")]
    public class AxisTunnelServer : HostingServer, ICreatable, IUpdatable, IDeletable
    {
        public AxisTunnelServer(ManagementServer managementServer) : this(managementServer.Repositories)
        {
        }

        internal AxisTunnelServer(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            Name = string.Empty;
            Description = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            // Addresses start as null; the Uri getters on HostingServer throw for a null stored
            // value, so set both before reading them.
            InternalAddress = null;
            ExternalAddress = null;
        }

        internal AxisTunnelServer(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // This collection is built in the full constructor, so loaded servers and new ones get
            // it alike; it is filled lazily through LoadAxisOneClickCameras.
            AxisOneClickCameras = new AxisOneClickCameraCollection(LoadAxisOneClickCameras, this, isInitialized);
        }

        /// <summary>
        /// Refresh the object
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId);
        }

        /// <summary>
        /// Create the object
        /// </summary>
        public void Create()
        {
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the object
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete the object
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        public AxisOneClickCameraCollection AxisOneClickCameras { get; private set; }

        private AxisOneClickCamera[] LoadAxisOneClickCameras(bool refreshCachedObjects)
        {
            // Cameras are found by this server's Id as parent; refreshCachedObjects asks the
            // repository to reload instead of using cached copies.
            return Repositories.GetObjectsByParentId<AxisTunnelServer, AxisOneClickCamera>(Id, refreshCachedObjects);
        }
    }

    /// <summary>
    /// Base Hardware object.
    /// </summary>
    /// <remarks>VMS object representing a hardware object hosted on axis VMS</remarks>
    [EntityName("HostedHardware")]
    public abstract class HostedHardware : VmoObjectIntBased
    {
        internal HostedHardware(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {}

        /// <summary>
        /// Hardware device name
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Hardware device description
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>("Description"); }
            set { SetPropertyValue<string>("Description", value); }
        }

        /// <summary>
        /// Last modified time in the server time
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>("LastModified"); }
        }

        /// <summary>
        /// Creation date of the hardware
        /// </summary>
        public DateTime CreatedDate
        {
            get { return GetPropertyValue<DateTime>("CreatedDate"); }
        }

        /// <summary>
        /// Login user name for the device
        /// </summary>
        public string UserName
        {
            get { return GetPropertyValue<string>("UserName"); }
            set { SetPropertyValue<string>("UserName", value); }
        }

        /// <summary>
        /// Login password for the device
        /// </summary>
        public string Password
        {
            get { return GetPropertyValue<string>("Password"); }
            set { SetPropertyValue<string>("Password", value); }
        }

        /// <summary>
        /// Custom string used by the manufacturer to store vendor specific information
        /// </summary>
        protected string HostingInfo
        {
            // Protected so that subclasses can keep vendor data here in their own format, as
            // AxisOneClickCamera does with the Data/OAK XML.
            get { return GetPropertyValue<string>("HostingInfo"); }
            set { SetPropertyValue<string>("HostingInfo", value); }
        }

        /// <summary>
        /// The manufacturer identity that identifies the vendor driver of that hardware type
        /// </summary>
        /// <remarks>
        /// Can be used to fin the plugin that provides the extended VmoManufacturer object
        /// </remarks>
        public string ManufacturerId
        {
            get { return GetPropertyValue<string>("ManufacturerId"); }
            set { SetPropertyValue<string>("ManufacturerId", value); }
        }

        /// <summary>
        /// A multipurpose string that can be used by manufacturer plugins for arbitrary purposes
        /// </summary>
        public string CustomData
        {
            get { return GetPropertyValue<string>("CustomData"); }
            set { SetPropertyValue<string>("CustomData", value); }
        }

        /// <summary>
        /// Internal: callers set it only through the constructors, which take the hosting server.
        /// </summary>
        internal int HostingServerId
        {
            get { return GetPropertyValue<int>("HostingServerId"); }
            set { SetPropertyValue<int>("HostingServerId", value); }
        }
    }

    /// <summary>
    /// Base HostingServer object.
    /// </summary>
    /// <remarks>VMS object representing hosting server such as Axis tunnel or Axis Camera box</remarks>
    [EntityName("HostingServer")]
    public abstract class HostingServer : VmoObjectIntBased
    {
        internal HostingServer(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, 
            IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {}

        /// <summary>
        /// Hardware device name
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Hardware device description
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>("Description"); }
            set { SetPropertyValue<string>("Description", value); }
        }

        /// <summary>
        /// Last modified time in the server time
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>("LastModified"); }
        }

        /// <summary>
        /// Creation date of the hardware
        /// </summary>
        public DateTime CreatedDate
        {
            get { return GetPropertyValue<DateTime>("CreatedDate"); }
        }

        /// <summary>
        /// Login user name for the device
        /// </summary>
        public string UserName
        {
            get { return GetPropertyValue<string>("UserName"); }
            set { SetPropertyValue<string>("UserName", value); }
        }

        /// <summary>
        /// Login password for the device
        /// </summary>
        public string Password
        {
            get { return GetPropertyValue<string>("Password"); }
            set { SetPropertyValue<string>("Password", value); }
        }

        /// <summary>
        /// The URL to be used when server is on the same protected network
        /// </summary>
        public Uri InternalAddress
        {
            // new Uri throws ArgumentNullException when no address is stored and
            // UriFormatException when the stored text is not an absolute URI.
            get { return new Uri(GetPropertyValue<string>("InternalAddress")); }
            set
            {
                // A null Uri is stored as null so the address can be cleared.
                string internalAddress = null;
                if (value != null)
                {
                    internalAddress = value.ToString();
                }
                SetPropertyValue<string>("InternalAddress", internalAddress);
            }
        }

        /// <summary>
        /// The URL to be used when server is on the wider network than protected or local
        /// </summary>
        public Uri ExternalAddress
        {
            get { return new Uri(GetPropertyValue<string>("ExternalAddress")); }
            set
            {
                string externalAddress = null;
                if (value != null)
                {
                    externalAddress = value.ToString();
                }
                SetPropertyValue<string>("ExternalAddress", externalAddress);
            }
        }
    }
}
