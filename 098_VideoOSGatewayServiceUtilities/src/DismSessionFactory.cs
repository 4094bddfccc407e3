/*
 * Creates a DismSession with the caller's logger and calls Initialize(null) on it, so each
 * returned session is already initialized.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Installer.Common.Dism;

namespace VideoOS.GatewayService.Utilities
{
    public class DismSessionFactory : IDismSessionFactory
    {
        public IDismSession CreateSession(ILogger logger)
        {
            var session = new DismSession(logger);
            session.Initialize(null);
            return session;
        }
    }
}
