/*
 * Adapts the Windows service configurator base to the certificate apply and cleanup interfaces,
 * turning each step into a logged Status. Subclasses supply ModifyConfiguration and may override
 * Execute or ExcecuteCleanup.
 */
using System;
using System.Runtime.CompilerServices;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateRegistration;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Base implementation of the certificate apply and cleanup interfaces.
    /// </summary>
    public abstract class ServerEndpointRegistrarBase : WindowsServiceConfiguratorBase,
        IApplyCertificate, IServerCleanup
    {
        /// <summary>
        /// Both constructors use a three-minute timeout; the parameterless one passes no service
        /// name.
        /// </summary>
        public ServerEndpointRegistrarBase(string serviceName)
            : base(serviceName, new TimeSpan(0, 3, 0), new ServiceControllerFactory())
        {
        }

        public ServerEndpointRegistrarBase()
            : base(null, new TimeSpan(0, 3, 0), new ServiceControllerFactory())
        {
        }

        #region IServerEndPointRegistrar

        public Status PreApplyCertificate()
        {
            // Only ServiceConfigurationException becomes an error status here, and any other
            // exception propagates to the caller. ApplyCertificate and CleanUp, by contrast,
            // convert every exception.
            try
            {
                return LoggedIfSuccessOrWarning(PreExecute());
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.ServerPluginError);
            }
        }

        public Status ApplyCertificate(string thumbprint)
        {
            try
            {
                if (!string.IsNullOrEmpty(thumbprint))
                {
                    Logger?.LogInfo(FormattableString.Invariant($"Applying Certificate {thumbprint}"));
                }
                else
                {
                    Logger?.LogInfo("Applying No Certificate = Unencrypted");
                }
                return LoggedIfSuccessOrWarning(Execute(thumbprint));
            }
            catch (Exception ex)
            {
                return LoggedErrorStatus(ex, StatusCode.ServerPluginError);
            }
        }

        protected virtual Status Execute(string thumbprint)
        {
            // A null or empty thumbprint means switching encryption off: ApplyCertificate("")
            // calls ModifyConfiguration(false, "").
            var encryptionEnabled = !string.IsNullOrEmpty(thumbprint);
            return ModifyConfiguration(encryptionEnabled, thumbprint);
        }

        protected abstract Status ModifyConfiguration(bool encryptionEnabled, string thumbprint);

        public Status PostApplyCertificate()
        {
            try
            {
                return LoggedIfSuccessOrWarning(PostExecute());
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.ServerPluginError);
            }
        }

        public Status CleanUp()
        {
            try
            {
                return LoggedIfSuccessOrWarning(ExcecuteCleanup());
            }
            catch (Exception ex)
            {
                return LoggedErrorStatus(ex, StatusCode.ServerPluginError);
            }
        }

        protected virtual Status ExcecuteCleanup()
        {
            // The default cleanup does nothing and reports success.
            return Status.SuccessStatus();
        }

        #endregion
    }
}
