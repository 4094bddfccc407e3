/*
 * Pairs the multicast parameters for a device with the privacy mask to apply to them;
 * CreateFailedResult gives Success false together with the shared PrivacyMaskInfo.None.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class MulticastResult
    {
        public MulticastResult(MulticastInfo multicastInfo, PrivacyMaskInfo privacyMask)
        {
            PrivacyMask = privacyMask;
            MulticastInfo = multicastInfo;
        }

        public MulticastInfo MulticastInfo { get; set; }
        public PrivacyMaskInfo PrivacyMask { get; set; }

        /// <summary>
        /// Only the device id is filled in on the failed MulticastInfo; addresses and ports stay
        /// unset.
        /// </summary>
        public static MulticastResult CreateFailedResult(Guid deviceId)
        {
            return new MulticastResult(new MulticastInfo(deviceId, false), PrivacyMaskInfo.None);
        }
    }
}
