using System;
using System.Collections.ObjectModel;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// MarkedData class with support for multiple servers (multi-site)
    /// </summary>
    public sealed class MarkedData 
    {
        /// <summary>
        /// All properties read through to this object on every access. DeviceIds wraps the server
        /// list as a read-only view without copying it, and ReadOnlyCollection throws
        /// ArgumentNullException if that list is null. RetentionOption returns a new wrapper on
        /// each read.
        /// </summary>
        private readonly IMarkedData _apiMarkedData;

        /// <summary>
        /// When the marked data was created
        /// </summary>
        public System.DateTime Created => _apiMarkedData.Created;

        /// <summary>
        /// Description for the marked data
        /// </summary>
        public string Description => _apiMarkedData.Description;

        /// <summary>
        /// Device ids for the marked data
        /// </summary>
        public ReadOnlyCollection<Guid> DeviceIds => new ReadOnlyCollection<Guid>(_apiMarkedData.DeviceIds);

        /// <summary>
        /// End time for the marked data
        /// </summary>
        public DateTime EndTime => _apiMarkedData.EndTime;

        /// <summary>
        /// Short name for the marked data
        /// </summary>
        public string Header => _apiMarkedData.Header;

        /// <summary>
        /// Unique id for the marked data
        /// </summary>
        public Guid Id => _apiMarkedData.Id;

        /// <summary>
        /// When the marked data was last modified
        /// </summary>
        public System.DateTime LastModified => _apiMarkedData.LastModified;

        /// <summary>
        /// Reference for the marked data
        /// </summary>
        public string Reference => _apiMarkedData.Reference;

        /// <summary>
        /// Time when retention need to be expired
        /// </summary>
        public DateTime RetentionExpire => _apiMarkedData.RetentionExpire;

        /// <summary>
        /// Retention option
        /// </summary>
        public RetentionOption RetentionOption => new RetentionOption(_apiMarkedData.RetentionOption);

        /// <summary>
        /// Start time for the marked data 
        /// </summary>
        public System.DateTime StartTime => _apiMarkedData.StartTime;

        /// <summary>
        /// Time when the marked data was triggered 
        /// </summary>
        public System.DateTime TagTime => _apiMarkedData.TagTime;

        /// <summary>
        /// Use retention
        /// </summary>
        public bool UseRetention => _apiMarkedData.UseRetention;

        /// <summary>
        /// User name
        /// </summary>
        public string User => _apiMarkedData.User;
        /// <summary>
        /// Retention size
        /// </summary>
        public long RetentionSize => _apiMarkedData.RetentionSize;

        /// <summary>
        /// The ServerId for the marked data. In multi-site setups this will contain the specific ServerId for the server the marked data is defined on.
        /// </summary>
        public Guid ServerId { get; private set; }

        /// <summary>
        /// ServerId is the caller's value, passed down from MarkedDataResult. It must name the
        /// server the data was read from, because the data itself does not supply it here.
        /// </summary>
        public MarkedData(Guid serverId, IMarkedData apiMarkedData)
        {
            ServerId = serverId;
            _apiMarkedData = apiMarkedData;
        }
    }
}
