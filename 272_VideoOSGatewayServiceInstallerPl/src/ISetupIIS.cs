/*
 * Defines how the Gateway Service is added to an IIS website, removed from it, and given a secure
 * binding. It also defines a factory for these objects.
 */
using System;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public interface ISetupIIS
    {
        void Install(string virtualDirectoryPhysicalPath, string websiteId, string websiteAddress, AccountInfo serviceAccount, Action registerGatewayServiceAction);

        void Uninstall(string websiteId);

        void SetupSecureBinding(string websiteId, string managementUri);
    }

    public interface ISetupIISFactory
    {
        ISetupIIS CreateSetupIIS();
    }
}
