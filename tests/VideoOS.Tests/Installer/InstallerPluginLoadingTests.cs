/*
 * Loads the shipped installer configuration from the test output folder through InstallerManager.
 * It checks that each plug-in's wizard page, page setup actions, subscriptions and installation
 * task come out as the expected types. It then builds the wizard flow and follows its default
 * steps from SamplePage to check the page order. A second test writes a config whose task type is
 * absent from its plug-in assembly and checks that PluginLoader reports it and leaves the task
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LPRPluginCustomUIWizardPage;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.LogServerPlugins;
using VideoOS.Installer.LogServerWarningPlugin;
using VideoOS.Installer.Manager;
using VideoOS.Installer.ServerTaskPlugin;
using VideoOS.Installer.UI;
using VideoOS.Installer.UI.FormsSupport;
using VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage;
using Xunit;

namespace VideoOS.Tests.Installer
{
    [Collection("Installer wizard")]
    public class InstallerPluginLoadingTests
    {
        /// <summary>
        /// Resets GlobalData.Settings before preparing, because InstallerManager.Instance is shared
        /// across the tests of the collection.
        /// </summary>
        private static InstallerManager Prepare()
        {
            GlobalData.Settings = new List<IPackageParameter>();
            var manager = InstallerManager.Instance;
            // The base directory must hold InstallerConfig.xml and the plug-in assemblies it
            // names; failing preparation stops the test here.
            Assert.True(manager.PrepareInstallation(false, false, "en-US", 0, null, false, true, null, false, false,
                AppDomain.CurrentDomain.BaseDirectory, null, "tests"));
            return manager;
        }

        [Fact]
        public void ShippedConfigurationLoadsThePluginsAndTheWizardRoutesThroughTheirPagesInOrder()
        {
            var manager = Prepare();

            Assert.Contains(manager.Plugins, p => p.WizardProvider is LogServerWarningPage);
            Assert.Contains(manager.Plugins, p => p.WizardProvider is LPRPluginCustomUIWizardPageProvider);
            Assert.Contains(manager.Plugins, p => p.WizardProvider is WebView2WarningWizardPageProvider);
            Assert.IsType<LogServerWarningPageActions>(manager.PageSetupActions["LogServerWarningPage"]);
            Assert.IsType<LPRPluginCustomUIPageSetupActions>(manager.PageSetupActions["LPRPluginCustomUIPage"]);
            // Exactly two warning subscriptions must come from the LogServerWarningPage assembly.
            Assert.Equal(2, manager.SubscriptionPlugins.WarningSubscriptions.Count(s => s.GetType().Assembly == typeof(LogServerWarningPage).Assembly));
            Assert.Contains(manager.SubscriptionPlugins.CertificateSubscriptions, s => s is LogServerCertificateSubscriber);
            // Single also proves that the shipped config has exactly one package.
            Assert.IsType<ServerTask>(manager.InstallerConfig.InstallerPackages.Single().InstallationTaskPlugin.InstallationTask);

            // The name resolver returns null for every name; Single fails unless Build gives
            // exactly one track.
            var track = new WizardFlowBuilder(name => null).Build(manager.InstallerConfig, manager.Plugins, false).Single().Value;
            // Steps without an Event are the default Next transitions; ToDictionary throws if two
            // of them leave the same page.
            var next = track.Where(f => f.Event == null).ToDictionary(f => f.Page.PageName, f => f.NextStep);
            var route = new List<string> { "SamplePage" };
            // The walk stops at a page with no default next step; the limit of 10 stops a cycle
            // from looping forever. Here it goes from SamplePage through four pages and stops at
            // WebView2WarningWizardPage, with five entries.
            while (next.ContainsKey(route.Last()) && route.Count < 10)
            {
                route.Add(next[route.Last()]);
            }
            Assert.Equal(new[] { "SamplePage", "RestartWarningWizardPage", "LogServerWarningPage", "LPRPluginCustomUIPage", "WebView2WarningWizardPage" }, route);
        }

        [Fact]
        public void TaskTypeThatItsPluginAssemblyDoesNotHoldIsReported()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // A minimal manifest, so the manifest loads and only the task lookup can fail.
                File.WriteAllText(Path.Combine(dir, "P.xml"), "<Package xmlns='urn:calbevia-systems' />");
                File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                    "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerPackages>" +
                    "<InstallerPackage ID='P'><ProductManifest Filename='P.xml' Format='Ms_Build' />" +
                    "<InstallationTaskPlugin InstallationTask='VideoOS.Installer.ServerTaskPlugin.NoSuchTask'>" +
                    "<PluginAssembly Filename='VideoOS.Installer.ServerTaskPlugin.dll' /></InstallationTaskPlugin></InstallerPackage>" +
                    "</InstallerPackages></InstallerConfig>");
                var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);
                // Plug-in assemblies are looked up in the test output folder, where
                // VideoOS.Installer.ServerTaskPlugin.dll lies.
                var loader = new PluginLoader(config, new PluginTypeLoader(AppDomain.CurrentDomain.BaseDirectory));

                var error = Assert.Throws<InvalidOperationException>(() => loader.LoadInstallationTaskPlugins());

                Assert.Equal("Installation task VideoOS.Installer.ServerTaskPlugin.NoSuchTask was not found in plug-in VideoOS.Installer.ServerTaskPlugin.dll.", error.Message);
                // The failed lookup leaves the package's task unset instead of partly filled.
                Assert.Null(config.InstallerPackages.Single().InstallationTaskPlugin.InstallationTask);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
