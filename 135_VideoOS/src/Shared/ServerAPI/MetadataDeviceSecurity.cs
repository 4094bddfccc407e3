using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Provides access to metadata device security settings
    /// </summary>
    public class MetadataDeviceSecurity
    {
        /// <summary>
        /// Unlike the other security wrappers, this class takes no server configuration and does
        /// not derive from ConfigurationItem.
        /// </summary>
        private IMetadataDeviceSecurityInfo _metadataDeviceSecurityInfo;

        /// <summary>
        /// Is permission to browse allowed
        /// </summary>
        public bool Browse => _metadataDeviceSecurityInfo.Browse;

        /// <summary>
        /// Is permission to export database allowed
        /// </summary>
        public bool ExportDatabase => _metadataDeviceSecurityInfo.ExportDatabase;

        /// <summary>
        /// Is permission to get sequences allowed
        /// </summary>
        public bool GetSequences => _metadataDeviceSecurityInfo.GetSequences;

        /// <summary>
        /// Is permission to view live allowed
        /// </summary>
        public bool Live => _metadataDeviceSecurityInfo.Live;

        /// <summary>
        /// Is permission to retrieve edge recordings allowed
        /// </summary>
        public bool RetrieveEdgeRecordings => _metadataDeviceSecurityInfo.RetrieveEdgeRecordings;

        /// <summary>
        /// Is permission to create retention allowed
        /// </summary>
        public bool RetentionCreate => _metadataDeviceSecurityInfo.RetentionCreate;

        /// <summary>
        /// Is permission to view retentions allowed
        /// </summary>
        public bool RetentionView => _metadataDeviceSecurityInfo.RetentionView;

        /// <summary>
        /// Is permission to update retention allowed
        /// </summary>
        public bool RetentionUpdate => _metadataDeviceSecurityInfo.RetentionRemove;

        /// <summary>
        /// Public, so callers can wrap any security descriptor directly; MetadataDevice builds a
        /// new one on each MetadataDeviceSecurity read.
        /// </summary>
        public MetadataDeviceSecurity(IMetadataDeviceSecurityInfo metadataDeviceSecurityInfo)
        {
            // Stored without a null check; every permission throws if the descriptor is null.
            _metadataDeviceSecurityInfo = metadataDeviceSecurityInfo;
        }
    }
}
