using System.Diagnostics.CodeAnalysis;
using VideoOS.WebService.Common.ServerCommandService;

// Ignore Spelling: Microphone

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents the microphone security
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All dependencies are required.")]
    public sealed class MicrophoneSecurity : ConfigurationItem
    {
        /// <summary>
        /// Every permission property reads this field on each call, so the values always reflect
        /// the info object passed to the constructor. Nothing here checks it for null, and a null
        /// info makes each property throw when it is read.
        /// </summary>
        private MicrophoneSecurityInfo _microphoneSecurityInfo;

        /// <summary>
        /// Gets a value indicating whether live is set.
        /// </summary>
        /// <value><c>true</c> if live is set; otherwise, <c>false</c>.</value>
        public bool Live => _microphoneSecurityInfo.Live;

        /// <summary>
        /// Gets a value indicating whether browse is set.
        /// </summary>
        /// <value><c>true</c> if browse is set; otherwise, <c>false</c>.</value>
        public bool Browse => _microphoneSecurityInfo.Browse;

        /// <summary>
        /// Gets a value indicating whether export database is set.
        /// </summary>
        /// <value><c>true</c> if Export Database is set; otherwise, <c>false</c>.</value>
        public bool ExportDatabase => _microphoneSecurityInfo.ExportDatabase;

        internal MicrophoneSecurity(ServerConfiguration serverConfiguration, MicrophoneSecurityInfo microphoneSecurityInfo) :
            base(serverConfiguration)
        {
            // The info object is stored as given rather than copied, so the wrapper shows whatever
            // that object holds when a property is read.
            _microphoneSecurityInfo = microphoneSecurityInfo;
        }
    }
}
