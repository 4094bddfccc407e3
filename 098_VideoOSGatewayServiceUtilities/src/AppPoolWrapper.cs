/*
 * Holds an IIS ApplicationPool so it can cross the IAppPoolHelperWrapper interface. The
 * parameterless constructor leaves AppPool null.
 */
using Microsoft.Web.Administration;

namespace VideoOS.GatewayService.Utilities
{
    public class AppPoolWrapper
    {
        public ApplicationPool AppPool { get; }

        public AppPoolWrapper()
        {
            this.AppPool = null;
        }

        public AppPoolWrapper(ApplicationPool appPool)
        {
            this.AppPool = appPool;
        }
    }
}
