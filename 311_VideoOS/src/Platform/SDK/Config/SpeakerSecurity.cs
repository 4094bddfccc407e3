using VideoOS.Platform.SDK.Interface;
using VideoOS.Common.Proxy.Server.WCF.Net;

namespace VideoOS.Platform.SDK.Config
{

    /// <summary>
    /// User access rights for a given speaker.
    /// </summary>
    class SpeakerSecurity : DeviceSecurity<ISpeakerSecurityInfo, SpeakerSecurityInfo>
    {
        /// <summary>
		/// Subject may receive audio from connected Microphone(s).
		/// </summary>
		public bool Speak { get { return _deviceSecurityInfo.Speak; } }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="speakerSecurity">Underlying object.</param>
        internal SpeakerSecurity(ISpeakerSecurityInfo speakerSecurity)
            : base(speakerSecurity)
        {
        }
    }
}
