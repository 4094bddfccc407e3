using VideoOS.ServerConfigurator.CertificateRegistration;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Eases the use of the none release-able certificate cleanup interface. IRelease inherits from IDisposeable inherits this interface and can thereby be wrapped as the dll and the wrapper allready implements IDisposeable.
    /// </summary>
    public interface IUnwrap
    {
        /// <summary>
        /// Sets the common inner item between this class and the acctual cleanup / certificate registration.
        /// </summary>
        /// <param name="innerItem">The control center certificate registration.</param>
        void SetInnerItem(IWrapperCleanup innerItem);
        /// <summary>
        /// This run delivered Initialize from IServerCleanup
        /// </summary>
        /// <param name="logger">Takes in a logger.</param>
        /// <returns>Returns the status.</returns>
        Status Initialize(ILogger logger);
    }
}
