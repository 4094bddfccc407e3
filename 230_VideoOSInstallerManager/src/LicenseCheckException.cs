using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// A licence that the licence check did not accept: LicenseType is the caption to show and
    /// LicenseMessage the reason.
    /// </summary>
    [Serializable]
    public class LicenseCheckException : Exception
    {
        public string LicenseType { get; }

        public string LicenseMessage { get; }

        public LicenseCheckException(string licenseType, string licenseMessage)
            : base(licenseMessage)
        {
            LicenseType = licenseType;
            LicenseMessage = licenseMessage;
        }

        protected LicenseCheckException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
