/*
 * Exception that MobileServerTaskInstall throws when applying certificates or registering the
 * client does not succeed. It adds no members beyond the standard exception constructors,
 * including the serialization constructor that goes with the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Mobile.InstallerWizard
{
    [Serializable]
    public class MobileServerCertificateRegistrationException : Exception
    {
        public MobileServerCertificateRegistrationException()
        {
        }

        public MobileServerCertificateRegistrationException(string message) : base(message)
        {
        }

        public MobileServerCertificateRegistrationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected MobileServerCertificateRegistrationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
