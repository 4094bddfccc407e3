/*
 * Exposes a microphone's permission flags, each read from the wrapped security info on every call.
 * Microphone.MicrophoneAccess creates a new instance per access. Microphone combines
 * RetrieveEdgeRecordings with EdgeStorageSupported for IsRetrievalAllowed, and uses GetSequences
 * for IsGetSequencesAllowed.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// MicrophoneSecurity class
    /// </summary>
    public sealed class MicrophoneSecurity : ConfigurationItem
    {
        /// <summary>
        /// Assigned once in the constructor; no flag caches its value, so each read asks this
        /// object.
        /// </summary>
        IMicrophoneSecurityInfo _microphoneSecurityInfo;

        /// <summary>
        /// Live
        /// </summary>
        public bool Live => _microphoneSecurityInfo.Live;

        /// <summary>
        /// Browse
        /// </summary>
        public bool Browse => _microphoneSecurityInfo.Browse;

        /// <summary>
        /// ExportDatabase
        /// </summary>
        public bool ExportDatabase => _microphoneSecurityInfo.ExportDatabase;

        /// <summary>
        /// GetSequences
        /// </summary>
        public bool GetSequences => _microphoneSecurityInfo.GetSequences;

        /// <summary>
        /// RetrieveEdgeRecordings
        /// </summary>
        public bool RetrieveEdgeRecordings => _microphoneSecurityInfo.RetrieveEdgeRecordings;

        /// <summary>
        /// RetentionCreate
        /// </summary>
        public bool RetentionCreate => _microphoneSecurityInfo.RetentionCreate;

        /// <summary>
        /// RetentionView
        /// </summary>
        public bool RetentionView => _microphoneSecurityInfo.RetentionView;

        /// <summary>
        /// RetentionUpdate
        /// </summary>
        public bool RetentionUpdate => _microphoneSecurityInfo.RetentionRemove;

        /// <summary>
        /// Only code in this assembly can construct it; a null info is not rejected here and throws
        /// only when a flag is first read.
        /// </summary>
        internal MicrophoneSecurity(IServerConfiguration serverConfiguration, IMicrophoneSecurityInfo microphoneSecurityInfo) : base(serverConfiguration)
        {
            _microphoneSecurityInfo = microphoneSecurityInfo;
        }
    }
}
