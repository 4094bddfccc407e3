/*
 * Supplies the certificate page with the mobile server's certificate setup and with the parameters
 * it passes on to installation. GetContent builds the page content: a server-to-server group, a
 * client endpoint and a server endpoint tied to fixed identifiers, and a communication group whose
 * legacy encryption comes from the previous installation's certificate. CollectParameters takes
 * whatever the base class collects and adds the HTTPS certificate password read from a previous
 * installation's config.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.InstallerWizard.Utilities;
using VideoOS.Utilities.EnvironmentServices;

using VideoOS.Common.EnvironmentServices;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.InstallerWizard
{
    public class MobileServerCertificateSubscriber : CertificateSubscriberBase
    {
        /// <summary>
        /// The base class is given the shared installer log.
        /// </summary>
        public MobileServerCertificateSubscriber() : base(LogManager.InnerLog) { }

        public override Guid Id => new Guid("1279E6B4-0078-4D0A-A017-8310E3250DC1");

        public override Dictionary<string, string> CollectParameters(CertificatePageContent content)
        {
            Dictionary<string, string> keyValuePairs = base.CollectParameters(content);
            // The key is the same text as ParametersKeys.HttpSecureCertificatePassword. Any value
            // the base class set under it is overwritten, and it becomes an empty string when
            // there is no previous installation.
            keyValuePairs["HTTPSCERTIFICATEPASSWORD"] = ReadCertificatePasswordFromPreviousInstallationConfig();
            return keyValuePairs;
        }

        public override CertificatePageContent GetContent()
        {
            var result = new CertificatePageContent();
            var serverToServerCommunicationCertificateGroup = new ServerToServerCommunicationCertificateGroup();
            result.ServerCertificateGroups.Add(serverToServerCommunicationCertificateGroup);

            // The client endpoint names the server-to-server group by its Id, which binds it to
            // that group's certificate.
            result.ClientEndpoints.Add(new ClientEndpoint(
                ServerConfiguratorData.MobileServerClientEndpointId,
                "MobileServerClientEndPointDisplayName",
                "VideoOS.Mobile.CertificateRegistration.MobileServerRegisterClientRegistrar, VideoOS.Mobile.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
                ServerConfiguratorData.MobileServerSetManagementServerImplementationType,
                serverToServerCommunicationCertificateGroup.Id));

            // The server endpoint refers to the group by MobileServerCertificateGroupId, the same
            // Id that MobileServerCommunicationGroup is built with, and its last argument is null.
            result.ServerEndpoints.Add(new ServerEndpoint(
                ServerConfiguratorData.MobileServerEndpointId,
                "MobileServerEndpointDisplayName",
                ServerConfiguratorData.MobileServerCertificateGroupId,
                "VideoOS.Mobile.CertificateRegistration.MobileServerEndpointRegistrar, VideoOS.Mobile.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
                ServerConfiguratorData.MobileServerServiceRegistrarImplementationType,
                null));

            // Building the provider reads the registry and the certificate store at once, while
            // the group keeps only the method reference and calls it when it needs the legacy
            // value.
            var legacyCertificateThumbprintProvider = new LegacyCertificateThumbprintProvider(new FileService(), new RegistryHelper(), new LogManagerWrapper());
            result.ServerCertificateGroups.Add(new VideoOS.Installer.RecorderPlugins.MobileServerCommunicationGroup(legacyCertificateThumbprintProvider.GetMobileServerLegacyEncryption));

            return result;
        }

        private static string ReadCertificatePasswordFromPreviousInstallationConfig()
        {
            LogManager.Write("Starting ReadCertificatePasswordFromPrevousInstallationConfig()...", TraceEventType.Information);
			
            string installationPath = null;
            InternalConfigBase config = null;

            var registryHelper = new RegistryHelper();
            IRegistryHelper registryInstance = registryHelper.GetRegistryInstance();
            string installationPathKeyName = "InstallationFolder";

            // Only a registry value that passes the File.Exists check counts as an old
            // installation.
            if (registryInstance.HasValue<string>(installationPathKeyName, System.IO.File.Exists))
            {
                LogManager.Write("Old installation exists...", TraceEventType.Information);
                installationPath = registryInstance.Read(installationPathKeyName);
                if (!string.IsNullOrWhiteSpace(installationPath))
                {
                    LogManager.Write($"Found installationPath = {installationPath}", TraceEventType.Information);
                    config = new InternalConfigBase(installationPath);
                    config.InitFromConfigurationFile();
                }
            }
            // Any missing link, whether no installation, a blank path or missing settings, gives
            // an empty string and never null.
            return config?.ServerSettings?.Identification?.CertificatePassword ?? "";
        }
    }
}
