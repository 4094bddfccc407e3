using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an EvidenceLockProfile configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EvidenceLockProfile : IConfigurationItem
    {
        /// <summary>
        /// Filled on first read of RetentionTimeOptions and reused after, so later reads return the
        /// same collection instance and not a fresh copy from the wrapper.
        /// </summary>
        private ObservableCollection<string> _RetentionTimeOptions = null;

        /// <summary>
        /// Creates proxy object EvidenceLockProfile.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="evidenceLockProfile">The contents of the item.</param>
        public EvidenceLockProfile(ServerId serverId, ConfigurationItem evidenceLockProfile): base(serverId, evidenceLockProfile)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public EvidenceLockProfile(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public EvidenceLockProfile(FQID fqid) : base(fqid)
        { }

        #region Properties
        /// <summary>
        /// Id of Evidence lock profile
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
        /// This is a collection property that you can use to retrieve or edit the retention time options for evidence locks that apply this evidence lock profile. 
        /// The contents of the collection is sent to the server when calling the <see cref="ConfigurationItem.Save"/> method
        /// </summary>
        public ObservableCollection<string> RetentionTimeOptions
        {
            get
            {
                // The change handler is attached only once, when the cache is first filled, so
                // repeated reads never subscribe it twice.
                if (_RetentionTimeOptions == null)
                {
                    _RetentionTimeOptions = Wrapper.GetPropertyArrayString("RetentionTimeOptions");
                    _RetentionTimeOptions.CollectionChanged += _RetentionTimeOptions_CollectionChanged;
                }
                return _RetentionTimeOptions;
            }
        }
		
        /// <summary>
        /// Any add, remove, replace or clear writes the whole current list back to the wrapper, not
        /// just the changed entry; the Save call then sends it to the server.
        /// </summary>
        void _RetentionTimeOptions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Wrapper.SetPropertyArrayString("RetentionTimeOptions", _RetentionTimeOptions);
        }
		#endregion
    }
}
