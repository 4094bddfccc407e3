#region Using Directives

using System;
using System.Collections.Generic;

using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Media;

#endregion
namespace VideoOS.Recorder
{
    /// <summary>
    /// Contains a device's restrictions with respect to the Database update.
    /// </summary>
    internal sealed class DeviceUpdateInfo
    {
        #region Private fields
        /// <summary>
        /// The lists are created in the constructor and only ever appended to; nothing here removes
        /// or deduplicates entries.
        /// </summary>
        private List<ConfigurationDataSet.DeviceLinksRow> _linkedDevices;
        private List<PrivacyMaskConfiguration> _privacyMasks;
        private List<RestrictedMediaConfiguration> _restrictedMedia;
        #endregion Private fields

        #region Public properties
        /// <summary>
        /// Device Id.
        /// </summary>
        public System.Guid DeviceId { get; private set; }
        /// <summary>
        /// Throws NullReferenceException until DeviceStorageConfigInfo is assigned.
        /// </summary>
        public IEnumerable<Track> Tracks
        {
            get
            {
                return DeviceStorageConfigInfo.Tracks;
            }
        }


        /// <summary>
        /// Copy of the master dataset at time of synchronization. This is essentially 
        /// a copy of the database at time of synchronization and for that reason the
        /// copy and the database values are synchornized unless restrictions are put
        /// on the copy before the attemt to update the database.
        /// </summary>
        public VideoOS.Common.Integration.Configuration.ConfigurationDataSet ConfigurationDataSetCopy { get; set; }

       /// <summary>
        /// Device to be updated in the database. Attached to the
       /// ConfigurationDataSetCopy field dataset.
       /// </summary>
        public VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DevicesRow DeviceRow { get; set; }

        /// <summary>
        /// The enumerables expose the live lists, so later Add calls show up in sequences a caller
        /// is still holding.
        /// </summary>
        public IEnumerable<PrivacyMaskConfiguration> DevicePrivacyMasks { get { return _privacyMasks; } }
        public IEnumerable<RestrictedMediaConfiguration> DeviceRestrictedMedia { get { return _restrictedMedia; } }
        public IEnumerable<ConfigurationDataSet.DeviceLinksRow> DeviceLinkRows
        {
            get
            {
                return this._linkedDevices;
            }
        }
        

        /// <summary>
        /// The storage device that this device should be stored on.
        /// </summary>
        public VideoOS.Common.Integration.Configuration.ConfigurationDataSet.RecordingStorageDeviceRow RecordingStorageDeviceRow { get; set; }

        /// <summary>
        /// Plugins collected in a sub container.
        /// </summary>
        public PluginUpdateInfoCollection PluginInfo { get; private set; }

        /// <summary>
        /// Used for storage update
        /// </summary>
        public DeviceStorageConfigurationInfo DeviceStorageConfigInfo { get; set; }

        #endregion Public properties

        /// <summary>
        /// Initialization.
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        public DeviceUpdateInfo(System.Guid deviceId)
        {
            DeviceId = deviceId;
            PluginInfo = new PluginUpdateInfoCollection();
            _privacyMasks = new List<PrivacyMaskConfiguration>();
            _restrictedMedia = new List<RestrictedMediaConfiguration>();
            _linkedDevices = new List<ConfigurationDataSet.DeviceLinksRow>();
        }

        public void AddPrivacyMasks(IEnumerable<PrivacyMaskConfiguration> masks)
        {
            // AddRange throws ArgumentNullException on a null sequence; an empty one adds nothing.
            _privacyMasks.AddRange(masks);
        }

        public void AddRestrictedMedia(IEnumerable<RestrictedMediaConfiguration> restrictions)
        {
            _restrictedMedia.AddRange(restrictions);
        }

        /// <summary>
        /// The row is stored as given and is not checked against ConfigurationDataSetCopy; a null
        /// row is added as a null entry.
        /// </summary>
        public void AddLink(VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceLinksRow row)
        {
            _linkedDevices.Add(row);
        }

        public void AddLinks(VideoOS.Common.Integration.Configuration.ConfigurationDataSet.DeviceLinksRow[] rows)
        {
            _linkedDevices.AddRange(rows);
        }

        /// <summary>
        /// Creates a plugin info restriction container for a plugin.
        /// </summary>
        /// <param name="pluginId">The Id plugin.</param>
        /// <returns>A plugin restriction container.</returns>
        public PluginUpdateInfo AddPlugin(System.Guid pluginId)
        {
            // The new container takes this device's id and is added before it is returned, so the
            // caller fills in its dataset copy and row afterward.
            PluginUpdateInfo p = new PluginUpdateInfo(DeviceId, pluginId);
            PluginInfo.Add(p);
            return p;
        }

    }
}
