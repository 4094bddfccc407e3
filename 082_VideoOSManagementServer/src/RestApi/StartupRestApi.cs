/*
 * Configuration registers nothing on the OWIN application builder it receives.
 */
using Owin;

namespace VideoOS.Management.Server.RestApi
{
    public class StartupRestApi
    {
        public void Configuration(IAppBuilder appBuilder)
        {
        }
    }
}
