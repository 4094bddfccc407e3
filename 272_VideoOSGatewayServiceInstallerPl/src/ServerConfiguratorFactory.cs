/*
 * Hands the installer a ServerConfigurator built with its default collaborators, passing on the
 * package parameters and the install-or-uninstall flag.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;

namespace VideoOS.GatewayService.InstallerPlugin
{
    internal class ServerConfiguratorFactory : IServerConfiguratorFactory
    {
        public IServerConfigurator CreateServerConfigurator(IEnumerable<IPackageParameter> installParameters, bool installation)
        {
            return new ServerConfigurator(installParameters, installation);
        }
    }
}
