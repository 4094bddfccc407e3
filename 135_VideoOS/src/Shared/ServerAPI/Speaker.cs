using System.Collections.Generic;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Speakers are devices connected to encoders and communicate the audio directly from the encoder out of a loudspeaker.
    /// </summary>
    public class Speaker : MediaDevice
    {
        /// <summary>
        /// Returns the internal descriptor for a speaker.
        /// </summary>
        protected ISpeakerInfo _speakerInfo;

        /// <summary>
        /// Returns the access details.
        /// </summary>
        public SpeakerSecurity SpeakerAccess => new SpeakerSecurity(ServerConfig, _speakerInfo.SpeakerSecurity);

        /// <summary>
        /// Indicates the database retrieval permission
        /// </summary>
        public override bool IsRetrievalAllowed => EdgeStorageSupported && SpeakerAccess.RetrieveEdgeRecordings;

        /// <summary>
        /// Indicates the permission to get sequences
        /// </summary>
        public override bool IsGetSequencesAllowed => SpeakerAccess.GetSequences;

        /// <summary>
        /// Constructor
        /// </summary>
        protected Speaker(IServerConfiguration serverConfiguration, ISpeakerInfo speakerInfo)
            : base(serverConfiguration, speakerInfo)
        {
            // Protected so OfflineSpeaker can reach the descriptor and cast it to
            // OfflineSpeakerInfo for its SourceId.
            _speakerInfo = speakerInfo;
        }

        /// <summary>
        /// Factory method for creating any device instance.
        /// </summary>
        public static Speaker Create(IServerConfiguration serverConfiguration, ISpeakerInfo speakerInfo)
        {
            // An offline descriptor always yields an OfflineSpeaker, so callers can test the
            // result for IOfflineDevice.
            if (speakerInfo is OfflineSpeakerInfo)
                return new OfflineSpeaker(serverConfiguration, speakerInfo as OfflineSpeakerInfo);
            // Any other descriptor, including a null one, gives a plain Speaker.
            return new Speaker(serverConfiguration, speakerInfo);
        }
    }

    /// <summary>
    /// Offline Speaker - being recorded by a device outside the system
    /// </summary>
    public class OfflineSpeaker : Speaker, IOfflineDevice
    {
        /// <inheritdoc/>
        public List<string> DatabasePaths
        {
            // Source paths come from the recorder, keyed by this device's SourceId.
            get
            {
                // Only an offline recorder holds source paths.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetSourcePaths(SourceId);
                // Null, not an empty list, when the recorder is not offline.
                return null;
            }
        }

        /// <inheritdoc/>
        public string Password
        {
            // Looked up on the recorder by SourceId on every access.
            get
            {
                // Only an offline recorder can hold a password for the source.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetPassword(SourceId);
                // Null also when the recorder is not an offline recorder.
                return null;
            }
        }

        /// <inheritdoc/>
        public System.Guid SourceId => (_speakerInfo as OfflineSpeakerInfo).SourceId;

        /// <inheritdoc/>
        public VideoOS.Common.Proxy.Server.OfflineDatabaseType DatabaseType
        {
            // Read from the recorder for this SourceId on each access.
            get
            {
                // Only an offline recorder knows the database type of the source.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetDatabaseType(SourceId);
                // Unknown marks "no offline recorder" for callers.
                return VideoOS.Common.Proxy.Server.OfflineDatabaseType.Unknown;
            }
        }

        /// <summary>
        /// Only Create calls this, and only with an OfflineSpeakerInfo, which SourceId relies on
        /// for its cast.
        /// </summary>
        internal OfflineSpeaker(IServerConfiguration serverConfiguration, ISpeakerInfo speakerInfo)
            : base(serverConfiguration, speakerInfo)
        {
        }

    }

}
