/*
 * Wraps a speaker's info record as a Device. Each read of SpeakerAccess builds a new
 * SpeakerSecurity from the record's security part and the same ServerConfig, so no security object
 * is kept between reads.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents a speaker
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All dependencies are required.")]
    public sealed class Speaker : Device
    {
        private SpeakerInfo _speakerInfo;

        ///<summary>
        /// The security access for a speaker.
        /// </summary>
        public SpeakerSecurity SpeakerAccess => new SpeakerSecurity(ServerConfig, _speakerInfo.SpeakerSecurity);

        /// <summary>
        /// The one record goes both to the base constructor and into the field, so both read the
        /// same data.
        /// </summary>
        internal Speaker(ServerConfiguration serverConfiguration,SpeakerInfo speakerInfo) : 
            base(serverConfiguration,speakerInfo) => _speakerInfo = speakerInfo;
    }
}
