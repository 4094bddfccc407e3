/*
 * Forwards IIS binding, control, access and website queries to IisHelper. Instance operations use
 * one IisHelper built with the constructor's logger, while GrantAccessToIis and GetIisWebsites
 * call static IisHelper methods.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.Utilities
{
    public class IisHelperWrapper : IIisHelperWrapper
    {
        private IisHelper _iisHelper;
        private ILogger _logComponent;

        public IisHelperWrapper(ILogger logComponent)
        {
            _logComponent = logComponent;
            // This single IisHelper serves every instance-level call on the wrapper.
            _iisHelper = new IisHelper(logComponent);
        }

        public bool CheckSecureBindings(string websiteId)
        {
            return _iisHelper.CheckSecureBindings(websiteId);
        }

        public void Control(IisAction action)
        {
            _iisHelper.Control(action);
        }

        public void CreateCertificateAndHttpsBindingIfNeeded(string websiteId)
        {
            _iisHelper.CreateCertificateAndHttpsBindingIfNeeded(websiteId);
        }

        /// <summary>
        /// A static call that uses no per-instance state.
        /// </summary>
        public void GrantAccessToIis(string userName)
        {
            IisHelper.GrantAccessToIis(userName);
        }

        public void CreateCertificateAndHttpsBindingIfNeeded(string websiteId, string certificateHash, bool ignoreExistingCertificate)
        {
            _iisHelper.CreateCertificateAndHttpsBindingIfNeeded(websiteId, certificateHash, ignoreExistingCertificate);
        }

        /// <summary>
        /// Logs to the logger passed here, not the one given to the constructor.
        /// </summary>
        public IisWebsite[] GetIisWebsites(ILogger logger)
        {
            return IisHelper.GetIisWebsites(logger);
        }
        
    }
}
