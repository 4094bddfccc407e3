using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.WCF.Client.MeltaLioCSServerCommand;

namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <summary>
    /// This adds the offline SourceId to the base camera info so recordings can be matched to an
    /// OfflineSourceInfo entry.
    /// </summary>
    public class OfflineCameraInfo : CameraInfo
    {
        #region Private fields

        private Guid _sourceId;

        #endregion Private fields

        /// <summary>
        /// Camera Device ID for offline source
        /// </summary>
        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }
    }

    public class OfflineMicrophoneInfo : MicrophoneInfo
    {
        #region Private fields

        private Guid _sourceId;

        #endregion Private fields

        /// <summary>
        /// Microphone Device ID for offline source
        /// </summary>
        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }
    }

    public class OfflineSpeakerInfo : SpeakerInfo
    {
        #region Private fields

        private Guid _sourceId;

        #endregion Private fields

        /// <summary>
        /// Speaker Device ID for offline source
        /// </summary>
        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }
    }

    public class OfflineMetadataDeviceInfo : MetadataDeviceInfo
    {
        #region Private fields

        private Guid _sourceId;

        #endregion Private fields

        /// <summary>
        /// Metadata Device ID for offline source
        /// </summary>
        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }
    }

    /// <summary>
    /// The lookups below scan OfflineSources in a straight line, and each one needs the array to be
    /// non-null.
    /// </summary>
    public class OfflineRecorderInfo : RecorderInfo
    {
        /// <summary>
        /// Offline source information, only used when ReadAccessRecorderInfo(guid) is called
        /// and deviceId is for a offline archive.
        /// When using online recordings (normal), this array is null.
        /// </summary>
        public OfflineSourceInfo[] OfflineSources { get; set; }

        /// <summary>
        /// Return the list of source paths for the given source id -- these need to be in the RecoveryRecordPath folder order
        ///     to do the recovery
        /// </summary>
        /// <param name="sourceId"></param>
        /// <returns></returns>
        internal List<string> GetSourcePaths(Guid sourceId)
        {
            // If a SourceId appears more than once, the first ready entry with that id wins.
            for (int i = 0; i < OfflineSources.Length; i++)
            {
                // A matching source that is not ready is skipped, so the search carries on to
                // later entries.
                if (OfflineSources[i].SourceId.Equals(sourceId) && OfflineSources[i].SourceIsReady)
                    return OfflineSources[i].UsefullPaths.ToList();
            }
            // An unknown or not-ready source gives an empty list, not null.
            return new List<string>();
        }
        /// <summary>
        /// Unlike GetSourcePaths, this ignores SourceIsReady. It returns the first matching entry's
        /// ClearPassword, which may be null or empty when the source is not encrypted.
        /// </summary>
        internal string GetPassword(Guid sourceId)
        {
            for (int i = 0; i < OfflineSources.Length; i++)
            {
                if (OfflineSources[i].SourceId.Equals(sourceId))
                    return OfflineSources[i].ClearPassword;
            }

            // Null means no source has this id.
            return null;
        }
        /// <summary>
        /// SourceIsReady is ignored here as well, so the first entry with a matching id decides the
        /// type.
        /// </summary>
        internal OfflineDatabaseType GetDatabaseType(Guid sourceId)
        {
            for (int i = 0; i < OfflineSources.Length; i++)
            {
                if (OfflineSources[i].SourceId.Equals(sourceId))
                    return OfflineSources[i].DatabaseType;
            }
            // Unknown is returned when no source has this id.
            return OfflineDatabaseType.Unknown;
        }
    }

    /// <summary>
    /// Describes one offline archive source, with its password, database type and recovery paths.
    /// </summary>
    public class OfflineSourceInfo
    {
        #region Private Fields

        private bool _sourceIsReady;

        #endregion

        #region Public Properties

        public Guid SourceId { get; set; }
        public OfflineDatabaseType DatabaseType { get; set; }
        /// <summary>
        /// None, empty or null means not encrypted
        /// </summary>
        public string ClearPassword { get; set; }
        public string EncryptedPassword { get; set; }
        
        public string SerializedPanoramicLensInfo { get; set; }
        public string SerializedIpixInfo { get; set; }
        public string DeviceComment { get; set; }
        public OfflineSourceSigningStatus SigningStatus { get; set; }
        public bool SourceIsReady
        {
            get { return _sourceIsReady; }
            set { _sourceIsReady = value; }
        }

        /// <summary>
        /// The defaults give a new source NotSigned status and a non-null, empty DeviceComment.
        /// </summary>
        public OfflineSourceInfo()
        {
            SigningStatus = OfflineSourceSigningStatus.NotSigned;
            DeviceComment = "";
        }

        /// <summary>
        /// The path of the bank for this database
        /// When restore & decrypt, this is the extracted folder
        /// </summary>
        public string BankPath { get; set; }
        public string[] TableNames { get; set; }
        public bool IsEncrypted { get; set; }

        public bool IncludeArchives { get; set; }
        public bool ReExportPossible { get; set; }
        /// <summary>
        /// For full MELTALIO database protection -- zip files found in the root path, sorted by timestamps
        /// </summary>
        public string[] SourcePaths { get; set; }
        /// <summary>
        /// For full MELTALIO database protection -- this is the list of source paths that should be used to recover the database
        ///     this include the root path and any subsequent files to complete the database
        /// </summary>
        public string[] UsefullPaths { get; set; }
        /// <summary>
        /// For full MELTALIO database protection -- there can be lots of temp material, this is the path for it
        /// </summary>
        public string TempPath { get; set; }
        #endregion
    }
}
