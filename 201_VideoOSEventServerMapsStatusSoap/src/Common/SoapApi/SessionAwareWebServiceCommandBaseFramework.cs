using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.EventServer.Common.SoapApi
{
    /// <summary>
    /// Base class of the session-aware SOAP command classes that a WCF service host serves (no
    /// HTTP context): the session id header and the caller's address come from the operation context.
    /// </summary>
    public abstract class SessionAwareWebServiceCommandBaseFramework : SessionAwareWebServiceCommandBaseSoapCore
    {
        protected SessionAwareWebServiceCommandBaseFramework(ISessionCacheManager sessionCacheManager, ILogger logger)
            : base(sessionCacheManager, logger, null)
        {
            Logger = logger;
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        protected ILogger Logger { get; private set; }
    }
}
