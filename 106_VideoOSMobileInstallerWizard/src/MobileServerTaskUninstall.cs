/*
 * Uninstaller task that unregisters the mobile server from the management server and removes its
 * server and client certificate endpoints from the server configurator model, all before the MSI
 * removal runs. Uninstall must run first, because it builds the parameter dictionary that
 * UnregisterService reads. Each cleanup step is wrapped on its own, so a failure is only logged
 * and never stops the later steps or the MSI uninstall.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.ServerConfigurator;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Logging;
using System;
using VideoOS.Mobile.Configuration;
using System.Globalization;
using VideoOS.Mobile.LoginThread;
using System.Web;

namespace VideoOS.Mobile.InstallerWizard
{
    public class MobileServerTaskUninstall : MSIUninstallerTask, IInstallationAdapter
    {
        public MobileServerTaskUninstall() : base(null)
        {
        }

        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            return false;
        }

        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        public void Initialize(List<IPackageParameter> installParameters)
        {
        }

        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
        }

        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
            // The argument is not used. The dictionary is built from the parameters the base task
            // already holds, and it stays null when there are none.
            _installParameters = _parameters?.ToDictionary(x => x.Target, x => x.Value);
        }

        string IInstallationAdapter.DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        private Dictionary<string, string> _installParameters;

        protected override void DoRun()
        {
            try
            {
                // A null dictionary, a missing key or a failed unregistration throws here and is
                // only logged.
                UnregisterService();
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format(
                    CultureInfo.InvariantCulture,
                    "UnregisterService(). Error occurred. {0}{1}", Environment.NewLine, ex));
            }

            try
            {
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveServerEndpointInstalled(ServerConfiguratorData.MobileServerEndpointId);
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format(CultureInfo.InvariantCulture, "RemoveServerEndpointInstalled(). Error occurred. {0}{1}", Environment.NewLine, ex));
            }
            try
            {
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveClientEndpointInstalled(ServerConfiguratorData.MobileServerClientEndpointId);
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format(CultureInfo.InvariantCulture, "RemoveClientEndpointInstalled(). Error occurred. {0}{1}", Environment.NewLine, ex));
            }

            // The MSI uninstall runs last, after every cleanup attempt, whatever their outcomes.
            base.DoRun();
        }

        private void UnregisterService()
        {
            Uri mgmtServer = new Uri(_installParameters["MANAGEMENTSERVERURI"]);
            // A fresh random Id is the fallback used when the configuration holds no usable server
            // Id.
            Guid serverId = Guid.NewGuid();
            // The configuration XML is stored HTML-encoded in the parameters, so it must be
            // decoded before it is parsed.
            InstallerConfiguration config = InstallerConfiguration.FromXml(HttpUtility.HtmlDecode(_installParameters[ParametersKeys.InstallerConfiguration]));

            // An all-zero GUID string is treated like a missing Id, and any other text that is not
            // a GUID makes Guid.Parse throw.
            if (config.ServerId != null && config.ServerId != Guid.Empty.ToString())
            {
                serverId = Guid.Parse(config.ServerId);
            }

            PribeZoStandaloneActions.UnregisterGracefully(mgmtServer, serverId, string.Empty, string.Empty, true);
        }
    }
}
