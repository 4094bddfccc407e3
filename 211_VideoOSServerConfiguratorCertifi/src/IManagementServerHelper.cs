using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Provides methods for initiating a management server sercive communcition.
    /// </summary>
    public interface IManagementServerHelper : IDisposable
    {
        /// <summary>
        /// Gets the state of SSL-handshake. If the managementserveradress has SSL-support then u and https aswell as http will be returned, the alternate address will be ignored in this situation. Alternate address is used incase itt the managementserver is not reached at address.
        /// </summary>
        /// <param name="managementServerAddress">Primary url</param>
        /// <param name="alternativeAddress">Sencondary url, it protocal will invert the primary.</param>
        /// <param name="up">Answers if the managementServerAddress could be reached</param>
        /// <param name="uun">Answers if the unsecure version of managementServerAddress could be reached.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nicely wrapped in the language")]
        (bool? up, bool uun) IsSecure(Uri managementServerAddress, Uri alternativeAddress);
    }
}
