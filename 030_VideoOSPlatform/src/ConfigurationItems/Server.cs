using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an Server configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Server : IConfigurationItem
    {
        private ObservableCollection<string> _Addresses = null;

        /// <summary>
        /// Creates proxy object Server.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="server">The contents of the item.</param>
        public Server(ServerId serverId, ConfigurationItem server): base(serverId, server)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public Server(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public Server(FQID fqid) : base(fqid)
        { }



        #region Properties
        /// <summary>
        /// Id of Server
        /// [RO]
        /// </summary>
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// The addresses of this Server
        /// [RW]
        /// </summary>
        public ObservableCollection<string> Addresses
        {
            get
            {
                // Addresses are read once and cached, with a single change handler attached on
                // that first read.
                if (_Addresses == null)
                {
                    _Addresses = Wrapper.GetPropertyArrayString("Addresses");
                    _Addresses.CollectionChanged += _Addresses_CollectionChanged;
                }
                return _Addresses;
            }
        }
		
        /// <summary>
        /// Any change to the address list writes the whole list back to the wrapper.
        /// </summary>
        void _Addresses_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Wrapper.SetPropertyArrayString("Addresses", _Addresses);
        }

        /// <summary>
        /// The type of this Server
        /// [RO]
        /// </summary>
        public string Type
        {
            get
            {
                return Wrapper.GetPropertyValue("Type");
            }
        }
		#endregion
    }
}
