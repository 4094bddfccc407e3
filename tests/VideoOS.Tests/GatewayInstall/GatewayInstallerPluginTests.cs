/*
 * Builds an installer configuration in a temporary folder that names the gateway plugin assembly
 * both as a subscription plugin and as the installation task of package P. It then checks that
 * PluginLoader creates the task and the subscription objects from that configuration. Plugin types
 * are resolved from the test's base directory, while the configuration itself is read from the
 * temporary folder. The unsecure-warning page must return true from BeforeActivate for an http
 * management server URI and false for an https one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.GatewayService.InstallerPlugin;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Manager;
using Xunit;

namespace VideoOS.Tests.GatewayInstall
{
    /// <summary>
    /// Tests in the "Installer wizard" collection run one after another rather than in parallel.
    /// </summary>
    [Collection("Installer wizard")]
    public class GatewayInstallerPluginTests
    {
        [Fact]
        public void InstallerLoadsTheGatewayPluginsTaskAndSubscriptionsFromItsConfiguration()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // An empty product manifest, named by the package's ProductManifest element.
                File.WriteAllText(Path.Combine(dir, "P.xml"), "<Package xmlns='urn:calbevia-systems' />");
                File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                    "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerSubscriptions><SubscriptionPlugin><PluginAssembly Filename='VideoOS.GatewayService.InstallerPlugin.dll' />" +
                    "</SubscriptionPlugin></InstallerSubscriptions><InstallerPackages><InstallerPackage ID='P'>" +
                    "<ProductManifest Filename='P.xml' Format='Ms_Build' />" +
                    "<InstallationTaskPlugin InstallationTask='VideoOS.GatewayService.InstallerPlugin.GatewayServiceInstallTask'>" +
                    "<PluginAssembly Filename='VideoOS.GatewayService.InstallerPlugin.dll' /></InstallationTaskPlugin></InstallerPackage>" +
                    "</InstallerPackages></InstallerConfig>");
                var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);
                // Plugin assemblies are looked up in the test's base directory, not in the
                // configuration folder.
                var loader = new PluginLoader(config, new PluginTypeLoader(AppDomain.CurrentDomain.BaseDirectory));

                // Loading fills in the package's InstallationTask on config itself, which is why
                // the assertion below reads it from config.
                loader.LoadInstallationTaskPlugins();
                var subscriptions = loader.LoadSubscriptionPlugins();

                Assert.IsType<GatewayServiceInstallTask>(config.InstallerPackages.Single().InstallationTaskPlugin.InstallationTask);
                Assert.Contains(subscriptions.CertificateSubscriptions, s => s is GatewayServiceCertificateSubscriber);
                // Exactly one warning subscription must be of the unsecure-warning type.
                var warning = Assert.Single(subscriptions.WarningSubscriptions.OfType<MgmtSrvUnsecureWarningPage>());
                Assert.True(warning.BeforeActivate(new Dictionary<string, string> { ["MANAGEMENTSERVERURI"] = "http://localhost:1/" }));
                Assert.False(warning.BeforeActivate(new Dictionary<string, string> { ["MANAGEMENTSERVERURI"] = "https://localhost:1/" }));
            }
            finally
            {
                // The folder is removed even when loading or an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
