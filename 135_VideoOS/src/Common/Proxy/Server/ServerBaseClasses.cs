using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using VideoOS.Common.Configuration;
using VideoOS.Shared.ServerAPI.Interface;
using System.Xml.Serialization;
using VideoOS.Common.Proxy.Server.WS;
using VideoOS.Common;
using VideoOS.Shared.EnterpriseServerAPI;

namespace VideoOS.Common.Proxy.Server
{
    #region OfflineCameraInfo

    /// <summary>
    /// CameraInfo from an offline source
    /// </summary>
    public class OfflineCameraInfo : CameraInfo
    {
        /// <summary>
        /// SourceId in an offline source
        /// </summary>
        private Guid _sourceId;
        /// <summary>
        /// SourceId in an offline source
        /// </summary>
        public Guid SourceId { get { return _sourceId; } set { _sourceId = value; } }

    }
    #endregion

    #region OfflineMetadataDeviceInfo

    /// <summary>
    /// MetadataDeviceInfo from an offline source
    /// </summary>
    public class OfflineMetadataDeviceInfo : MetadataDeviceInfo
    {
        /// <summary>
        /// Guid.Empty until set.
        /// </summary>
        private Guid _sourceId;

        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }
    }
    #endregion

    #region OfflineMicrophoneInfo

    /// <summary>
    /// MicrophoneInfo from an offline source
    /// </summary>
    public class OfflineMicrophoneInfo : MicrophoneInfo
    {
        private Guid _sourceId;
        public Guid SourceId { get { return _sourceId; } set { _sourceId = value; } }

    }
    #endregion

    #region OfflineSpeakerInfo

    /// <summary>
    /// SpeakerInfo from an offline source
    /// </summary>
    public class OfflineSpeakerInfo : SpeakerInfo
    {
        private Guid _sourceId;
        public Guid SourceId { get { return _sourceId; } set { _sourceId = value; } }

    }
    #endregion

    #region MetadataDeviceInfo

    /// <summary>
    /// Implements the needed methods of the IMetadataDeviceInfo interface so it can be used by
    /// configuration application to deal with a recording server and metadata devices.  Contains
    /// properties to get and set settings, and to enumerate its child streams.  Implements
    /// the serialization interface so it can be passed among servers and plugins.
    /// </summary>
    public class MetadataDeviceInfo : IMetadataDeviceInfo, IDeviceInfo
    {
        /// <summary>
        /// Field for the <see cref="IMetadataDeviceInfo.EdgeStorageSupported"/> property
        /// </summary>
        public bool EdgeStorageSupported { get; set; }
        /// <summary>
        /// Field for the <see cref="IMetadataDeviceInfo.EdgeStoragePlayback"/> property
        /// </summary>
        public bool EdgeStoragePlayback { get; set; }

        /// <summary>
        /// Representation of an IMetadataDeviceInfo.MetadataDeviceSecurity Object
        /// </summary>
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity { get; set; }

        /// <summary>
        /// The setter casts, so assigning any other IMetadataDeviceSecurityInfo implementation
        /// throws InvalidCastException. Null passes through.
        /// </summary>
        IMetadataDeviceSecurityInfo IMetadataDeviceInfo.MetadataDeviceSecurity { get => MetadataDeviceSecurity; set => MetadataDeviceSecurity = (MetadataDeviceSecurityInfo)value; }


        /// <summary>
        /// Representation of an IMetadataDeviceInfo.MetadataTypes object collection
        /// </summary>
        public MetadataTypeInfo[] MetadataTypes { get; set; }

        /// <summary>
        /// The cast checks the array's own type. An IMetadataTypeInfo[] holding only
        /// MetadataTypeInfo elements still throws; the array must be created as MetadataTypeInfo[].
        /// </summary>
        IMetadataTypeInfo[] IMetadataDeviceInfo.MetadataTypes { get => MetadataTypes; set => MetadataTypes = (MetadataTypeInfo[])value; }

        /// <summary>
        /// Field for the <see cref="IDeviceInfo.MulticastEnabled"/> property
        /// </summary>
        public bool MulticastEnabled { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.RecorderId"/> property
        /// </summary>
        public Guid RecorderId { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.DeviceId"/> property
        /// </summary>
        public Guid DeviceId { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.HardwareId"/> property
        /// </summary>
        public Guid HardwareId { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.Name"/> property
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.Description"/> property
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.Shortcut"/> property
        /// </summary>
        public string Shortcut { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.DeviceIndex"/> property
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// Field for the <see cref="IDeviceInfo.StopManualRecordingSeconds"/> property
        /// </summary>
        public int StopManualRecordingSeconds { get; set; }
    }
    #endregion

    #region OfflineRecorderInfo

    /// <summary>
    /// RecorderInfo for an offline source
    /// </summary>
    public class OfflineRecorderInfo : RecorderInfo
    {
        /// <summary>
        /// Must be set before calling the lookups below; a null array throws
        /// NullReferenceException. When ids repeat, the first matching entry wins.
        /// </summary>
        public OfflineSourceInfo[] OfflineSources { get; set; }
        /// <summary>
        /// Get all paths to data storage from an offline source 
        /// </summary>
        /// <param name="sourceId">Source id</param>
        /// <returns>List of paths to local storage in offline sources</returns>
        internal List<string> GetSourcePaths(Guid sourceId)
        {
            // A source with the right id that is not ready is skipped, and the search goes on to
            // later entries with the same id.
            for (int i = 0; i < OfflineSources.Length; i++)
            {
                if (OfflineSources[i].SourceId.Equals(sourceId) && OfflineSources[i].SourceIsReady)
                    return OfflineSources[i].UsefullPaths.ToList<string>();
            }

            // An unknown or unready source gives an empty list, never null.
            return new List<string>();
        }
        /// <summary>
        /// Get Encryption password for specific source
        /// </summary>
        /// <param name="sourceId">Source id</param>
        /// <returns>Password for encryption</returns>
        internal string GetPassword(Guid sourceId)
        {
            for (int i = 0; i < OfflineSources.Length; i++)
            {
                // Unlike GetSourcePaths, readiness is not checked here.
                if (OfflineSources[i].SourceId.Equals(sourceId))
                    return OfflineSources[i].ClearPassword;
            }

            // Null means no source with this id.
            return null;
        }

        /// <summary>
        /// Get Database type for specific source
        /// </summary>
        /// <param name="sourceId">Source id</param>
        /// <returns>Database type</returns>
        internal OfflineDatabaseType GetDatabaseType(Guid sourceId)
        {
            for (int i = 0; i < OfflineSources.Length; i++)
            {
                if (OfflineSources[i].SourceId.Equals(sourceId))
                    return OfflineSources[i].DatabaseType;
            }

            // Unknown means no source with this id.
            return OfflineDatabaseType.Unknown;
        }
    }
    #endregion

    #region OfflineSourceInfo

    /// <summary>
    /// Information about an offline source
    /// </summary>
    public class OfflineSourceInfo
    {
        private bool _sourceIsReady;
        /// <summary>
        /// Id of source
        /// </summary>
        public Guid SourceId { get; set; }

        /// <summary>
        /// Database type
        /// </summary>
        public OfflineDatabaseType DatabaseType { get; set; }

        /// <summary>
        /// Unencrypted password
        /// </summary>
        public string ClearPassword { get; set; }

        /// <summary>
        /// Encrypted password
        /// </summary>
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// Serialized panoramic lens information
        /// </summary>
        public string SerializedPanoramicLensInfo { get; set; }

        /// <summary>
        /// Serialized IPix information
        /// </summary>
        public string SerializedIpixInfo { get; set; }

        /// <summary>
        /// Device comment
        /// </summary>
        public string DeviceComment { get; set; }

        /// <summary>
        /// Hashing state
        /// </summary>
        public OfflineSourceSigningStatus SigningStatus { get; set; }

        /// <summary>
        /// Is source ready to use
        /// </summary>
        public bool SourceIsReady 
        {
            get
            {
                // For MM025 readiness is derived from UsefullPaths and the stored flag is ignored.
                // For example, with UsefullPaths null or empty it stays false even after
                // SourceIsReady is set to true.
                if (DatabaseType == OfflineDatabaseType.MM025)
                {
                    return UsefullPaths != null && UsefullPaths.Length > 0;
                }
                return _sourceIsReady;
            }
            set
            {
                // Stored for all types but read only for database types other than MM025.
                this._sourceIsReady = value;
            }
        }

        /// <summary>
        /// Path to storage folder
        /// </summary>
        public string BankPath { get; set; }

        /// <summary>
        /// Table name
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Is source encrypted
        /// </summary>
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// Does source include all archived files
        /// </summary>
        public bool IncludeArchives { get; set; }

        /// <summary>
        /// Can reexport be performed from this source
        /// </summary>
        public bool ReExportPossible { get; set; }

        /// <summary>
        /// Full path including bank path and table name
        /// </summary>
        public string FullTablePath { get { return Path.Combine(BankPath, TableName); } }

        /// <summary>
        /// Path to all files associated to source
        /// </summary>
        public string[] SourcePaths { get; set; }


        /// <summary>
        /// All accessible paths
        /// </summary>
        public string[] UsefullPaths { get; set; }

        /// <summary>
        /// Temporary path when fetching files from remote
        /// </summary>
        public string TempPath { get; set; }

        /// <summary>
        /// Constructor for OfflineSourceInfo
        /// </summary>
        public OfflineSourceInfo()
        {
            // A new source starts as not signed.
            SigningStatus = OfflineSourceSigningStatus.NotSigned;
            // DeviceComment starts as an empty string rather than null.
            DeviceComment = "";
        }
    }

    #endregion
}
