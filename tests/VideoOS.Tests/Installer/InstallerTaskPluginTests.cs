/*
 * Tests installation-task plug-ins, both run through the sequence manager and called directly. The
 * Sequence helper writes package manifests and an InstallerConfig.xml into a temporary folder,
 * loads that configuration as the manager does, loads the task plug-in assemblies it names, and
 * wraps everything in a sequence manager. MsiHandler records each Windows Installer call as a text
 * line in Calls, and the tests inspect these lines. GlobalData.Settings is static, so each test
 * that depends on it sets it first and resets it in finally. The "Installer wizard" collection
 * keeps these tests from running alongside the wizard tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Sequencer;
using VideoOS.Installer.Sequencer.ErrorHandling;
using VideoOS.Installer.SQLExpressAdapter;
using VideoOS.Installer.VCRedistributableInstallPlugin;
using VideoOS.Utilities.Database;
using WindowsInstaller;
using Xunit;

namespace VideoOS.Tests.Installer
{
    [Collection("Installer wizard")]
    public class InstallerTaskPluginTests
    {
        /// <summary>
        /// A configuration in a folder of its own whose packages name the plug-in task, loaded as
        /// the manager loads it, and the sequence manager over Windows Installer's test double.
        /// </summary>
        internal static ISequenceManager Sequence(string dir, MsiHandler windowsInstaller, string taskPlugin, List<IPackageParameter> parameters, params string[] ids)
        {
            // Every id gets a manifest named after it: "A" becomes A.xml, with ProductCode A and
            // primary file A.msi. The MSI files are not written here, so the caller decides which
            // ones exist.
            foreach (var id in ids)
            {
                File.WriteAllText(Path.Combine(dir, id + ".xml"),
                    "<Package xmlns='urn:calbevia-systems' DisplayName='Package " + id + "'>" +
                    "<ProductInfo ProductCode='" + id + "' TargetPlatform='ANY'><DisplayName>Package " + id + "</DisplayName></ProductInfo>" +
                    "<PrimaryFile>" + id + ".msi</PrimaryFile></Package>");
            }
            // The taskPlugin fragment is pasted verbatim into every package, so all packages share
            // one task plug-in. InstallExecuteSequence lists the packages in the order the ids
            // were given.
            File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerPackages>" +
                string.Concat(ids.Select(id => "<InstallerPackage ID='" + id + "' Name='" + id + "'><ProductManifest Filename='" + id + ".xml' Format='Ms_Build' />" + taskPlugin + "</InstallerPackage>")) +
                "</InstallerPackages><InstallExecuteSequence>" + string.Concat(ids.Select(id => "<Package ID='" + id + "' />")) + "</InstallExecuteSequence>" +
                "<InstallerSettings /><UninstallerInfo><UninstallerSequencer /></UninstallerInfo></InstallerConfig>");
            var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);
            // Plug-in assemblies are looked up in the test's base directory, so the DLL named in
            // taskPlugin must sit in the test output folder.
            new PluginLoader(config, new PluginTypeLoader(AppDomain.CurrentDomain.BaseDirectory)).LoadInstallationTaskPlugins();
            // Every package id maps to the same parameters list, so all packages receive identical
            // parameters.
            return new SequenceManagerWrapper(windowsInstaller, new InstallationParams(dir, config, new InstallInfo(), config.InstallerPackages.ToDictionary(p => p.ID, p => parameters)),
                null, NullLogger.Instance, PlatformType.X64, 0, false).SequenceManager;
        }

        [Fact]
        public void ServerTaskPluginInstallsItsPackageAndAMissingMsiEndsTheSequenceWith1603()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // The "yes" under this INSTALL: key is what later shows up as
                // <enabled>yes</enabled> in the settings passed to A's MSI.
                GlobalData.Settings = new List<IPackageParameter> { new PackageParameter("INSTALL:5F0DF842-CDD1-4382-8FE2-EF320E1C7D28", "yes") };
                // Only A.msi is written; B.msi never exists, so the second package must fail.
                File.WriteAllText(Path.Combine(dir, "A.msi"), "");
                var windowsInstaller = new MsiHandler();
                var sequencer = Sequence(dir, windowsInstaller,
                    "<InstallationTaskPlugin InstallationTask='VideoOS.Installer.ServerTaskPlugin.ServerTask'><PluginAssembly Filename='VideoOS.Installer.ServerTaskPlugin.dll' /></InstallationTaskPlugin>",
                    new List<IPackageParameter> { new PackageParameter("PARTNER_ID", "partner7") }, "A", "B");

                // The sequence reports B's failure by throwing, after A has already gone through.
                var error = Assert.Throws<InstallerSequencerException>(() => sequencer.Install());

                // A is installed with the settings that the server task hands the product.
                Assert.Equal(new[] { "A" }, sequencer.InstalledPackages);
                // Calls[0] is A's command line, of the form "install <path> NAME=\"value\" ...",
                // with package properties appended after the path.
                var installA = windowsInstaller.Calls[0];
                Assert.StartsWith("install " + Path.Combine(dir, "A.msi") + " PARTNER_ID=\"partner7\" INSTALLSETTINGS=", installA);
                Assert.Contains("<enabled>yes</enabled>", installA);
                // In the pattern id=\"+partner7\"+ each quote may repeat, so both id="partner7"
                // and the doubled quotes of an escaped property value match.
                Assert.Matches("<partners><partner id=\"+partner7\"+ /></partners>", installA);
                // B's MSI is missing: Windows Installer ends it with 1603 and its message.
                Assert.StartsWith("install " + Path.Combine(dir, "B.msi"), windowsInstaller.Calls[1]);
                Assert.Contains("The installation package '" + Path.Combine(dir, "B.msi") + "' could not be opened.", error.Message);
            }
            finally
            {
                GlobalData.Settings = new List<IPackageParameter>();
                Directory.Delete(dir, true);
            }
        }
            [Fact]
        public void LogServerTaskInstallsItsPackageAndStoresItsDatabaseConnectionThenNeedsTheSignedBranding()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // This reads back the connection string stored for the log server server type, so the
            // test can see what the task saved.
            var storage = new SqlConnectionStorageConfigurator(SqlConnectionServerType.LogServer);
            // Without the product's signed branding file the certificate model's first use reports
            // it in the installer's message box; the user closes it.
            var user = new Timer { Interval = 100 };
            // The box is matched by type name because its type is not referenced here.
            user.Tick += (sender, e) =>
                Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.GetType().Name == "InstallerMessageBox" && f.Visible)?.Close();
            try
            {
                GlobalData.Settings = new List<IPackageParameter>();
                File.WriteAllText(Path.Combine(dir, "L.msi"), "");
                var windowsInstaller = new MsiHandler();
                var sequencer = Sequence(dir, windowsInstaller,
                    "<InstallationTaskPlugin InstallationTask='VideoOS.Installer.LogServerPlugins.LogServerInstallTask' UninstallationTask='VideoOS.Installer.LogServerPlugins.LogServerUninstallTask'>" +
                    "<PluginAssembly Filename='VideoOS.Installer.LogServerPlugins.dll' /></InstallationTaskPlugin>",
                    new List<IPackageParameter>
                    {
                        new PackageParameter("INSTALLDIR", dir), new PackageParameter("SQLINSTANCENAME", @"localhost\LOGS"),
                        new PackageParameter("SQLDATABASENAME", "LogDb"), new PackageParameter("SQL_CONNECTION_STRING_LOG", "")
                    }, "L");

                user.Start();
                // Unlike the server task test, this Install does not throw; the package failure is
                // recorded in FailedInstallPackages instead.
                sequencer.Install();
                user.Stop();

                // Assert.Single also proves that the MSI ran exactly once.
                Assert.StartsWith("install " + Path.Combine(dir, "L.msi"), Assert.Single(windowsInstaller.Calls));
                // No connection string is given, so it is built from the instance and the database.
                var stored = new SqlConnectionStringBuilder(storage.RetrieveConnectionString());
                Assert.Equal(@"localhost\LOGS", stored.DataSource);
                Assert.Equal("LogDb", stored.InitialCatalog);
                // IntegratedSecurity true means Windows authentication: no user name or password
                // is stored.
                Assert.True(stored.IntegratedSecurity);
                // The log server's certificates are configured under the product's branding, which
                // is not here: the package fails there.
                Assert.Equal(new[] { "L" }, sequencer.FailedInstallPackages.Keys);
                Assert.Empty(sequencer.InstalledPackages);
            }
            finally
            {
                user.Dispose();
                Directory.Delete(dir, true);
            }
        }
            [Fact]
        public void VcRedistributableTaskRunsOnlyConfiguredPackagesAndReportsOneThatCannotRun()
        {
            // A task with no vcredisttorun parameters has nothing to run.
            var nothingConfigured = new VCRedistributableInstallTask();
            // With nothing configured, the prerequisite check passes, even with a null first
            // argument.
            Assert.True(nothingConfigured.CheckPrequisite(null, new List<IPackageParameter>()));
            nothingConfigured.Install(null, new List<IPackageParameter>());
            // Start with nothing to run must not end in Error.
            Assert.NotEqual(TaskResult.Error, nothingConfigured.Start());

            // GetTempFileName creates an empty file, so the path exists but is not a program that
            // can run.
            var notAProgram = Path.GetTempFileName();
            try
            {
                var task = new VCRedistributableInstallTask();
                var parameters = new List<IPackageParameter> { new PackageParameter("vcredisttorunx64", notAProgram) };
                // Once a file is named under vcredisttorunx64, the check returns false and the
                // task has work to do.
                Assert.False(task.CheckPrequisite(null, parameters));
                task.Install(null, parameters);

                Assert.Equal(TaskResult.Error, task.Start());
                var error = Assert.IsType<InstallationAdapterException>(task.LastError);
                // The message is "Error while installing <path>: " followed by the cause.
                Assert.StartsWith("Error while installing " + notAProgram + ": ", error.Message);
            }
            finally
            {
                File.Delete(notAProgram);
            }
        }

        [Fact]
        public void SqlExpressIsNeededOnlyForALocalInstanceThatIsNotThere()
        {
            var task = new SQLExpressInstallationTask();
            // The helper fixes the instance name at VIDEOOSDB and varies only SQL-SERVER-LOCAL.
            Func<string, List<IPackageParameter>> parameters = local => new List<IPackageParameter>
            {
                new PackageParameter("SQL-INSTANCE-NAME", "VIDEOOSDB"), new PackageParameter("SQL-SERVER-LOCAL", local)
            };

            // A remote server ("no") never needs SQL Express, so the check passes.
            Assert.True(task.CheckPrequisite(null, parameters("no")));
            // A local instance named VIDEOOSDB gives false; the expectation assumes no such
            // instance is installed.
            Assert.False(task.CheckPrequisite(null, parameters("yes")));
            // Without SQL-INSTANCE-NAME, the check gives false even for a remote server.
            Assert.False(task.CheckPrequisite(null, new List<IPackageParameter> { new PackageParameter("SQL-SERVER-LOCAL", "no") }));
        }
    }
}
