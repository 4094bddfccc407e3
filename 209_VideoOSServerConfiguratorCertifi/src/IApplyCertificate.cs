using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Interface handling the possible needed changes surrounding the application of a certificate for the mobile server.
    ///
    /// The initialize, preapply.. and serverclean is idempotent, having more than one instance of each means no problem.
    /// </summary>
    public interface IApplyCertificate : IServerCleanup
    {
        /// <summary>
        /// Implement if there is anything needed to be done before applying the certificate. The apply will not be called
        /// if the preapply fails.
        /// </summary>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status PreApplyCertificate();

        /// <summary>
        /// Implement if there is anything needed to be done before applying the certificate for the current service.
        /// </summary>
        /// <param name="thumbprint">The thumbprint of the certificate.</param>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status ApplyCertificate(string thumbprint);

        /// <summary>
        /// Implement if there is anything needed to be done after applying the certificate. postApplyCertificate and serverCleanup
        /// will be called even if preapply or ApplyCertificate fails.
        /// </summary>
        /// <returns>
        /// Returns a status with Status.Success set if success. 
        /// Returns a status with Status.Error set if errors. 
        /// </returns>
        Status PostApplyCertificate();
    }
}
