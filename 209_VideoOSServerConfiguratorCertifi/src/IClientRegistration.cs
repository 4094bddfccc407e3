using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary
    ///
    /// This interface can register a mobile client at authorization server as a requisit for using push to client.
    /// Must be used as a context for <related cref="IClientCleanup"/> (Initialize and CleanUp)
    ///
    /// This interface is for compatibility with earlier versions and can be implemented in stead of <related cref="IPushNotificationsV2"/>.
    ///
    /// </summary>
    [Obsolete("This interface is for compatibility with ealier versions of components")]
    public interface IClientRegistration : IClientCleanup
    {
        /// <summary>
        /// Before registering a client at authorization server
        /// </summary>
        /// <returns>
        /// Returns a status with Status.Success set if success.
        /// Returns a status with Status.Error set if errors.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PreRegister", Justification = "PreRegister to be consisten with any other Pre<Something> and PostRegister")]
        Status PreRegisterClient();

        /// <summary>
        /// Register a client at authorization server
        /// </summary>
        /// <param name="identityServerCredentials">The credentials to use for Authorization server access</param>
        /// <param name="clientRegistrationService">The IdLess uri,the device should use for the mobile service</param>
        /// <returns>
        /// Returns a status with Status.Success set if success.
        /// Returns a status with Status.Error set if errors.
        /// </returns>
        Status RegisterClient(NetworkCredential identityServerCredentials, Uri clientRegistrationService);

        /// <summary>
        /// Register a client at authorization server
        /// </summary>
        /// <returns>
        /// Returns a status with Status.Success set if success.
        /// Returns a status with Status.Error set if errors.
        /// </returns>
        Status PostRegisterClient();
    }
}
