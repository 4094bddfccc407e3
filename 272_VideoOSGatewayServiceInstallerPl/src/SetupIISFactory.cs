/*
 * Returns a new SetupIIS with default helpers on each call.
 */
namespace VideoOS.GatewayService.InstallerPlugin
{
    public class SetupIISFactory : ISetupIISFactory
    {
        public ISetupIIS CreateSetupIIS()
        {
            return new SetupIIS();
        }
    }
}
