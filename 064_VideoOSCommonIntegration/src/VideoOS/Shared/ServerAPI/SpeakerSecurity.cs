using System.Diagnostics.CodeAnalysis;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents the speaker security
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All dependencies are required.")]
    public sealed class SpeakerSecurity : ConfigurationItem
    {
        /// <summary>
        /// Live, Browse and ExportDatabase each read this field when called; nothing here checks it
        /// for null, and a null info makes each property throw on access.
        /// </summary>
        private SpeakerSecurityInfo _speakerSecurityInfo;

        /// <summary>
        /// Gets a value indicating whether live is set.
        /// </summary>
        /// <value><c>true</c> if live is set; otherwise, <c>false</c>.</value>
        public bool Live => _speakerSecurityInfo.Live;

        /// <summary>
        /// Gets a value indicating whether browse is set.
        /// </summary>
        /// <value><c>true</c> if browse is set; otherwise, <c>false</c>.</value>
        public bool Browse => _speakerSecurityInfo.Browse;

        /// <summary>
        /// Gets a value indicating whether export database is set.
        /// </summary>
        /// <value><c>true</c> if Export Database is set; otherwise, <c>false</c>.</value>
        public bool ExportDatabase => _speakerSecurityInfo.ExportDatabase;

        internal SpeakerSecurity(ServerConfiguration serverConfiguration, SpeakerSecurityInfo speakerSecurityInfo) :
            base(serverConfiguration)
        {
            // The info object is kept as given, so the permissions shown follow that object rather
            // than a copy taken here.
            _speakerSecurityInfo = speakerSecurityInfo;
        }
    }
}
