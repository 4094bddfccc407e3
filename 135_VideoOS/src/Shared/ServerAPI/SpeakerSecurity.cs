/*
 * Exposes a speaker's permission flags, including Speak, each read from the wrapped security info
 * on every call. Speaker.SpeakerAccess creates a new instance with the device's ServerConfig per
 * access. Speaker combines RetrieveEdgeRecordings with EdgeStorageSupported for
 * IsRetrievalAllowed, and uses GetSequences for IsGetSequencesAllowed.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// SpeakerSecurity class
    /// </summary>
    public sealed class SpeakerSecurity : ConfigurationItem
    {
        /// <summary>
        /// Assigned once in the constructor; no flag caches its value, so two reads can differ if
        /// the info changes between them.
        /// </summary>
        ISpeakerSecurityInfo _speakerSecurityInfo;

        /// <summary>
        /// Speak
        /// </summary>
        public bool Speak => _speakerSecurityInfo.Speak;

        /// <summary>
        /// Live
        /// </summary>
        public bool Live => _speakerSecurityInfo.Live;

        /// <summary>
        /// Browse
        /// </summary>
        public bool Browse => _speakerSecurityInfo.Browse;

        /// <summary>
        /// ExportDatabase
        /// </summary>
        public bool ExportDatabase => _speakerSecurityInfo.ExportDatabase;

        /// <summary>
        /// GetSequences
        /// </summary>
        public bool GetSequences => _speakerSecurityInfo.GetSequences;

        /// <summary>
        /// RetrieveEdgeRecordings
        /// </summary>
        public bool RetrieveEdgeRecordings => _speakerSecurityInfo.RetrieveEdgeRecordings;

        /// <summary>
        /// RetentionCreate
        /// </summary>
        public bool RetentionCreate => _speakerSecurityInfo.RetentionCreate;

        /// <summary>
        /// RetentionView
        /// </summary>
        public bool RetentionView => _speakerSecurityInfo.RetentionView;

        /// <summary>
        /// RetentionUpdate
        /// </summary>
        public bool RetentionUpdate => _speakerSecurityInfo.RetentionRemove;

        /// <summary>
        /// Only code in this assembly can construct it; a null info is not rejected here and throws
        /// only on the first flag read.
        /// </summary>
        internal SpeakerSecurity(IServerConfiguration serverConfiguration, ISpeakerSecurityInfo speakerSecurityInfo) : base(serverConfiguration)
        {
            _speakerSecurityInfo = speakerSecurityInfo;
        }
    }
}
