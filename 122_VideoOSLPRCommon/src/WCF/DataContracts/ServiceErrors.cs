/*
 * Flags enum of service error conditions whose values are powers of two, so several can be
 * combined, e.g. SurveillanceSystemConnectionError | LicensePlatesPollError = 2 | 8 = 10.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://videoos.net/2/LPRCommand")]
    [Flags]
    public enum ServiceErrors
    {
        /// <summary>
        /// Zero means no bits set.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        UnspecifiedError = 1,
        [EnumMember]
        SurveillanceSystemConnectionError = 2,
        [EnumMember]
        WebServiceError = 4,
        [EnumMember]
        LicensePlatesPollError = 8,
        [EnumMember]
        RunningOnOtherSystem = 16
    }
}
