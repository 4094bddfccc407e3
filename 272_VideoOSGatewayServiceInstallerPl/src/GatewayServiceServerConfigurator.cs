/*
 * Defines a component that runs install or uninstall steps, reports progress up to a maximum and
 * says whether a reboot is needed. It also defines a factory that builds one from package
 * parameters, with a flag choosing installation.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.Interfaces.PackageParameters;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);

    public interface IServerConfigurator
    {
        int MaxProgress { get; }

        event ProgressChangedEventHandler OnProgressChanged;

        void RunInstall();

        void RunUninstall();

        void RemoveCertificateRegistration();

        bool RebootRequiered { get; }
    }

    public interface IServerConfiguratorFactory
    {
        IServerConfigurator CreateServerConfigurator(IEnumerable<IPackageParameter> installParameters, bool installation);
    }
}
