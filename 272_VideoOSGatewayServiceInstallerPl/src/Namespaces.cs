// Namespaces that GatewayServiceInstallerUtils/GatewayServerHelper.cs, GatewayServiceInstallUtils.cs and
// GatewayServiceServerConfigurator.cs import but from which they use no type; none of them stands in the tree.
// Declared here so that those using directives resolve.
namespace VideoOS.Installer.Common.Security { }
namespace VideoOS.ServerConfigurator.Interfaces.GeneralCmds { }
namespace VideoOS.ServerConfigurator.Interfaces.PackageParameters { }
namespace VideoOS.ServerConfigurator.Interfaces.PackageParameters.CmdParameters { }
namespace VideoOS.ServerConfigurator.Interfaces.PackageParameters.GeneralParameters { }
