/*
 * Tests SetupIisTask and VirtualDirectory against a throwaway applicationHost.config. RunInIis
 * writes the file under inetsrv\config in a new temporary folder and makes that folder the current
 * directory while the job runs. It then returns the file as reloaded, and always restores the
 * directory and deletes the folder. Each test asserts on the returned XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Server.Admin;
using VideoOS.Server.Admin.Tasks;
using VideoOS.Server.Admin.Utilities;
using Xunit;

namespace VideoOS.Tests.ServerAdmin
{
    /// <summary>
    /// DisableParallelization stops this collection from running alongside any other, because its
    /// tests change the process-wide current directory.
    /// </summary>
    [CollectionDefinition(nameof(SetupIisTaskTests), DisableParallelization = true)]
    public class SetupIisTaskCollection
    {
    }

    /// <summary>
    /// The IIS setup of the management server over an applicationHost.config in a temporary folder
    /// (the IIS stand-in reads it from inetsrv\config under the system folder, which Mono leaves empty,
    /// so the current folder).
    /// </summary>
    [Collection(nameof(SetupIisTaskTests))]
    public class SetupIisTaskTests
    {
        /// <summary>
        /// Site id 1 has a root application and an /IDP application with its own pool, plus a
        /// location element for the IDP settings. Uninstall is expected to remove every IDP part
        /// and leave DefaultAppPool.
        /// </summary>
        private const string Config =
            "<configuration><system.applicationHost>" +
            "<applicationPools><add name='DefaultAppPool' /><add name='VideoOS IDP AppPool' /></applicationPools>" +
            "<sites><site name='Default Web Site' id='1'><application path='/'><virtualDirectory path='/' physicalPath='C:\\inetpub' /></application>" +
            "<application path='/IDP' applicationPool='VideoOS IDP AppPool'><virtualDirectory path='/' physicalPath='C:\\IDP' /></application>" +
            "<bindings><binding protocol='http' bindingInformation='*:80:' /></bindings></site></sites>" +
            "</system.applicationHost><location path='Default Web Site/IDP'><system.webServer /></location></configuration>";

        private static XDocument RunInIis(Action<string> job) => RunInIis(Config, job);

        /// <summary>Runs the job with the configuration in IIS's place; the configuration after it.</summary>
        internal static XDocument RunInIis(string config, Action<string> job)
        {
            // A new GUID per call gives every run its own folder.
            var folder = Path.Combine(Path.GetTempPath(), "iis-" + Guid.NewGuid().ToString("N"));
            var configFile = Path.Combine(folder, "inetsrv", "config", "applicationHost.config");
            Directory.CreateDirectory(Path.GetDirectoryName(configFile));
            File.WriteAllText(configFile, config);
            var current = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(folder);
                job(folder);
                // The file is loaded before the finally block deletes the folder.
                return XDocument.Load(configFile);
            }
            finally
            {
                // Runs even if the job throws, so a failing test does not leave later tests in a
                // deleted folder.
                Directory.SetCurrentDirectory(current);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void UninstallRemovesTheVirtualDirectoriesTheirSettingsAndThePools()
        {
            // "1" is the site ID, matching the site's id attribute in Config.
            var config = RunInIis(_ => new SetupIisTask(new NullLogger()).Uninstall("1"));

            Assert.Equal(new[] { "/" }, config.Descendants("application").Select(a => (string)a.Attribute("path")));
            Assert.Empty(config.Root.Elements("location"));
            Assert.Equal(new[] { "DefaultAppPool" }, config.Descendants("applicationPools").Elements().Select(p => (string)p.Attribute("name")));
        }

        [Fact]
        public void AVirtualDirectoryIsAddedWithItsPoolFolderAndAuthentication()
        {
            var config = RunInIis(folder =>
            {
                var directory = new VirtualDirectory("1", "VideoOS IM AppPool", "IncidentManager", Path.Combine(folder, "IM"));
                directory.Authorization = AuthorizationTypes.Ntlm | AuthorizationTypes.Anonymous;
                directory.CommitChanges();
                // Committing the directory also creates its physical folder.
                Assert.True(Directory.Exists(Path.Combine(folder, "IM")));
            });

            var application = config.Descendants("application").Single(a => (string)a.Attribute("path") == "/IncidentManager");
            Assert.Equal("VideoOS IM AppPool", (string)application.Attribute("applicationPool"));
            var authentication = config.Root.Elements("location").Single(l => (string)l.Attribute("path") == "Default Web Site/IncidentManager")
                .Descendants("authentication").Single();
            // The Ntlm flag appears as enabled Windows authentication, while basic authentication
            // stays disabled.
            Assert.Equal("true", (string)authentication.Element("windowsAuthentication").Attribute("enabled"));
            Assert.Equal("false", (string)authentication.Element("basicAuthentication").Attribute("enabled"));
        }

        [Fact]
        public void InstallRefusesAMissingServiceAccountBeforeChangingIis()
        {
            var config = RunInIis(folder =>
            {
                // A null service account fails the argument check with ArgumentException.
                var error = Assert.Throws<ArgumentException>(() => new SetupIisTask(new NullLogger()).Install(folder, "1", 80, null, false, null, null));
                Assert.StartsWith("Service account is null", error.Message);
            });

            // Both applications, the root and /IDP, are still present, so the refusal came before
            // any change to the configuration.
            Assert.Equal(2, config.Descendants("application").Count());
        }
    }
}
