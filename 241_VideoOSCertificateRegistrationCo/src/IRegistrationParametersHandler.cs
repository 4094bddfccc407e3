/*
 * Reads registration parameters for a given authorization server address and writes them back; the
 * write returns a bool result.
 */
using System;

namespace VideoOS.CertificateRegistration.Common
{
    public interface IRegistrationParametersHandler
    {
        /// <summary>
        /// like a static factory function
        /// </summary>
        RegistrationParameters ReadRegistrationParameters(Uri authorizationServerAddress);

        bool WriteRegistrationParameters(RegistrationParameters parameters);
    }
}
