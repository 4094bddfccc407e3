/*
 * Adapts the configurator's logger to the registration logger interface by forwarding each level
 * unchanged, as a MarshalByRefObject so it can be called from another application domain.
 */
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    using System;

    public class LoggerWrapper : MarshalByRefObject, VideoOS.ServerConfigurator.CertificateRegistration.ILogger
    {
        private readonly ILogger _log;
        /// <summary>
        /// Returning null gives the remoting object an infinite lease, so the proxy does not expire
        /// between calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public LoggerWrapper(ILogger log)
        {
            _log = log;
        }

        public void LogDebug(string entry)
        {
            _log.LogDebug(entry);
        }

        public void LogError(string entry)
        {
            _log.LogError(entry);
        }

        public void LogInfo(string entry)
        {
            _log.LogInfo(entry);
        }

        public void LogWarning(string entry)
        {
            _log.LogWarning(entry);
        }
    }
}
