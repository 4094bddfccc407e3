/*
 * IIS operations used by gateway setup; IisHelperWrapper forwards each member to IisHelper.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    /// <summary>
    /// Wrapper interface for <see cref="VideoOS.Server.Admin.Utilities.IisHelper"/> to enable unit testing
    /// </summary>
    public interface IIisHelperWrapper
    {
        bool CheckSecureBindings(string websiteId);

        void CreateCertificateAndHttpsBindingIfNeeded(string websiteId);
        
        void Control(IisAction action);

        void GrantAccessToIis(string userName);

        IisWebsite[] GetIisWebsites(ILogger logger);

        /// <summary>
        /// This overload targets a specific certificate hash and passes ignoreExistingCertificate
        /// through as given.
        /// </summary>
        void CreateCertificateAndHttpsBindingIfNeeded(string websiteId, string certificateHash, bool ignoreExistingCertificate);
    }
}
