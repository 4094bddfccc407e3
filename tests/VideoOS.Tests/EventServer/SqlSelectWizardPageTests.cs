/*
 * Writes an installer configuration into a fresh temporary directory and loads it. Plugins are
 * then loaded from the test's base directory and wizard flow tracks are built from the
 * configuration. The test checks that the one plugin's provider creates SQLSelectWizardPage and
 * that both steps of the Typical track point to that same page instance. The directory is removed
 * afterwards, whatever the outcome.
 */
using System;
using System.IO;
using System.Linq;
using EventServerSQLSelectWizardPage;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI.FormsSupport;
using VideoOS.Installer.UI.Framework;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class SqlSelectWizardPageTests
    {
        [Fact]
        public void SqlSelectPageIsLoadedFromTheInstallerConfigurationIntoItsTrack()
        {
            // A random name under the temp path, so parallel runs do not share a configuration
            // file.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // The Typical track has two steps for the same page, one plain and one for the
                // ErrorOccured event. The single plugin entry names the assembly that holds the
                // page.
                File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                    "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerSettings><FlowSettings20><AdvancePageSettings><FlowTrecks>" +
                    "<FlowTreck Id='Typical'><Step Name='SQLSelectWizardPage' NextStep='ErrorMessagePage' />" +
                    "<Step Name='SQLSelectWizardPage' Event='ErrorOccured' NextStep='ErrorMessagePage' /></FlowTreck>" +
                    "</FlowTrecks></AdvancePageSettings></FlowSettings20></InstallerSettings>" +
                    "<InstallerPlugins><InstallerPlugin><PluginAssembly Filename='EventServerSQLSelectWizardPage.dll' /></InstallerPlugin></InstallerPlugins>" +
                    "<InstallerPackages /><InstallExecuteSequence /><UninstallerInfo><UninstallerSequencer /></UninstallerInfo></InstallerConfig>");
                var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);

                var plugins = new PluginLoader(config, new PluginTypeLoader(AppDomain.CurrentDomain.BaseDirectory)).LoadPlugins().ToList();
                // The page factory returns a page only for ErrorMessagePage, the target of both
                // steps. Every other name gets null.
                var tracks = new WizardFlowBuilder(name => name == "ErrorMessagePage" ? new WizardPageBase() : null).Build(config, plugins, false);

                var provider = Assert.IsType<EventServerSQLWizardPageProvider>(Assert.Single(plugins).WizardProvider);
                var page = provider.CreateInstance("SQLSelectWizardPage");
                Assert.IsType<SQLSelectWizardPage>(page);
                var track = Assert.Single(tracks);
                Assert.Equal("Typical", track.Key);
                // A step with no Event attribute has a null Event, which is mapped here to
                // "NextPage" so the list can be compared.
                Assert.Equal(new[] { "NextPage", "ErrorOccured" }, track.Value.Select(step => step.Event ?? "NextPage"));
                // Both steps share the page instance created above, so the provider hands out one
                // page per name.
                Assert.All(track.Value, step => Assert.Same(page, step.Page));
                Assert.Null(provider.GetWizardPagesUninstallation());
            }
            finally
            {
                // Deletes recursively, so the directory goes even though it still contains the
                // configuration file.
                Directory.Delete(dir, true);
            }
        }
    }
}
