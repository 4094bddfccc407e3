using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// RecordingServerServiceRecorder configuration item
    /// </summary>
    public sealed class RecordingServerServiceRecorder : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RecordingServerServiceRecorderRow _datarow;

        /// <summary>
        /// The constructor for the RecordingServerServiceRecorder
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="row"></param>
        public RecordingServerServiceRecorder(ConfigurationManager configurationManager, ConfigurationDataSet.RecordingServerServiceRecorderRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// The data row for the RecordingServerServiceRecorder item
        /// </summary>
        public DataRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Parsed from the row on every read, so a recorder_id that is not a valid GUID string
        /// throws FormatException here.
        /// </summary>
        public Guid RecorderId
        {
            get { return new Guid(_datarow.recorder_id); }
        }

        public Guid ServiceId
        {
            get { return new Guid(_datarow.recording_server_service_id); }
        }

        /// <summary>
        /// Plain cast of the stored integer with no range check, so a value with no matching
        /// RecordingServerServiceType member passes through unchanged.
        /// </summary>
        public RecordingServerServiceType ServiceType
        {
            get { return (RecordingServerServiceType)_datarow.type; }
        }

        /// <summary>
        /// The Last Modified information of the item
        /// </summary>
        public DateTime LastModified
        {
            get { return _datarow.last_modified; }
            set { _datarow.last_modified = value; }
        }

        /// <summary>
        /// Whether the configuration item is active
        /// </summary>
        public Boolean Active
        {
            get { return _datarow.active; }
        }

        /// <summary>
        /// The item ID is the service id, not RecorderId, so the RecordingServerServiceRecorders
        /// indexer looks items up by recording_server_service_id.
        /// </summary>
        Guid IConfigurationItem.ID
        {
            get { return new Guid(_datarow.recording_server_service_id); }
        }

        /// <summary>
        /// Named by the host of its service, as its item ID is the service id.
        /// </summary>
        string IConfigurationItem.Name
        {
            get { return _configurationManager.RecordingServerServices[ServiceId].HostName; }
        }
    }

    /// <summary>
    /// Definition of a collection of RecordingServerServiceRecorder objects defined in ConfigurationManager.
    /// 
    /// The collection is indexable with the item's id.
    /// </summary>
    public class RecordingServerServiceRecorders : CollectionBase
    {
        /// <summary>
        /// Create a collection of RecordingServerServiceRecorder objects
        /// </summary>
        /// <param name="manager"></param>
        public RecordingServerServiceRecorders(ConfigurationManager manager)
            : base(manager, manager.Dataset.RecordingServerServiceRecorder)
        {
        }

        /// <summary>
        /// Index the RecordingServerServiceRecorders collection with the RecordingServerServiceRecorder's id.
        /// 
        /// The item is a RecordingServerServiceRecorder.
        /// </summary>
        public RecordingServerServiceRecorder this[Guid id]
        {
            // Returns null when the stored item is not a RecordingServerServiceRecorder, because
            // of the as-cast.
            get { return base[id] as RecordingServerServiceRecorder; }
        }

        /// <summary>
        /// Dynamic load of specific configuration item
        /// </summary>
        protected override IConfigurationItem GetInstance(DataRow row)
        {
            // Called by the base collection for each row of the RecordingServerServiceRecorder
            // table; the row must be of that typed row class or the item wraps null.
            return new RecordingServerServiceRecorder(_configurationManager, row as ConfigurationDataSet.RecordingServerServiceRecorderRow);
        }
    }
}
