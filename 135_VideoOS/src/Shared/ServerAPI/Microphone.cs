using System.Collections.Generic;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// A microphone is a device in the a recording server. It can be used for simple sound monitoring or as a trigger to record other devices or manually triggered operations.
    /// </summary>
    public class Microphone : MediaDevice
    {
        /// <summary>
        /// Returns the internal descriptor for a microphone.
        /// </summary>
        protected IMicrophoneInfo _microphoneInfo;

        /// <summary>
        /// Returns the access details.
        /// </summary>
        public MicrophoneSecurity MicrophoneAccess => new MicrophoneSecurity(ServerConfig, _microphoneInfo.MicrophoneSecurity);

        /// <summary>
        /// Indicates the database retrieval permission
        /// </summary>
        public override bool IsRetrievalAllowed => EdgeStorageSupported && MicrophoneAccess.RetrieveEdgeRecordings;

        /// <summary>
        /// Indicates the permission to get sequences
        /// </summary>
        public override bool IsGetSequencesAllowed => MicrophoneAccess.GetSequences;

        /// <summary>
        /// Constructor
        /// </summary>
        protected Microphone(IServerConfiguration serverConfiguration, IMicrophoneInfo microphoneInfo)
            : base(serverConfiguration, microphoneInfo)
        {
            // Protected so OfflineMicrophone can reach the descriptor and cast it to
            // OfflineMicrophoneInfo for its SourceId.
            _microphoneInfo = microphoneInfo;
        }

        /// <summary>
        /// Factory method for creating any device instance.
        /// </summary>
        public static Microphone Create(IServerConfiguration serverConfiguration, IMicrophoneInfo microphoneInfo)
        {
            // The descriptor's runtime type decides the wrapper: an offline descriptor always
            // yields an OfflineMicrophone, so callers can test the result for IOfflineDevice.
            if (microphoneInfo is OfflineMicrophoneInfo)
                return new OfflineMicrophone(serverConfiguration, microphoneInfo as OfflineMicrophoneInfo);
            // Any other descriptor, including a null one, gives a plain Microphone.
            return new Microphone(serverConfiguration, microphoneInfo);
        }
    }

    /// <summary>
    /// Offline microphone - being recorded outside the system
    /// </summary>
    public class OfflineMicrophone : Microphone, IOfflineDevice
    {
        /// <inheritdoc/>
        public List<string> DatabasePaths
        {
            // The offline details live on the recorder, looked up by this device's SourceId.
            get
            {
                // Only an offline recorder holds source paths; any other recorder type yields
                // null.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetSourcePaths(SourceId);
                // Null, not an empty list, so callers must check before iterating.
                return null;
            }
        }

        /// <inheritdoc/>
        public string Password
        {
            // Looked up on the recorder by SourceId, not stored on the device.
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
        public System.Guid SourceId => (_microphoneInfo as OfflineMicrophoneInfo).SourceId;

        /// <inheritdoc/>
        public VideoOS.Common.Proxy.Server.OfflineDatabaseType DatabaseType
        {
            // Read from the recorder for this SourceId on each access.
            get
            {
                // Only an offline recorder knows the database type of the source.
                if (Recorder.RawRecorder is OfflineRecorderInfo offlineRecorderInfo)
                    return offlineRecorderInfo.GetDatabaseType(SourceId);
                // Unknown stands for "no offline recorder", so callers can tell it apart from a
                // real type.
                return VideoOS.Common.Proxy.Server.OfflineDatabaseType.Unknown;
            }
        }

        /// <summary>
        /// Only Create calls this, and only with an OfflineMicrophoneInfo, which SourceId relies on
        /// for its cast.
        /// </summary>
        internal OfflineMicrophone(IServerConfiguration serverConfiguration, IMicrophoneInfo microphoneInfo)
            : base(serverConfiguration, microphoneInfo)
        {
        }

    }
}
