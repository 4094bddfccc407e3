/*
 * Drives the event server's database installer plug-in against a database address where no SQL
 * Server answers, and checks how each entry point fails: the full install sequence built from
 * package and installer XML files, the add-user action from UpdateProviderFactory, and
 * DatabaseInstallerTask on an Advanced system that first restarts its local engine.
 * SetupParameters gives all three the same installer parameters, with the base system passed as
 * the Sku. The Collection attribute puts this class in the "Installer wizard" xUnit collection, so
 * its tests do not run in parallel with other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EventServerDatabasePlugin;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Sequencer;
using WindowsInstaller;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    [Collection("Installer wizard")]
    public class EventServerDatabasePluginTests
    {
        /// <summary>
        /// The parameters the installer hands the plug-in: no connection string, so the database
        /// server and name chosen in setup are used.
        /// </summary>
        private static List<IPackageParameter> SetupParameters(string databaseServer, string baseSystem)
        {
            return new List<IPackageParameter>
            {
                new PackageParameter(InstallationParmeters.ConnectionString, ""),
                new PackageParameter(InstallationParmeters.DatabaseSource, databaseServer),
                new PackageParameter(InstallationParmeters.DatabseName, "Surveillance"),
                new PackageParameter(InstallationParmeters.Sku, baseSystem),
                new PackageParameter(InstallationParmeters.UserAccount, "true"),
                new PackageParameter(InstallationParmeters.ServiceAccount, "eventserver"),
            };
        }

        [Fact]
        public void DatabaseTaskFromThePackageConfigurationEndsTheSequenceWhereNoSqlServerAnswers()
        {
            // A random folder under the temp path holds the two XML files, and the finally block
            // deletes it.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            using (var server = new NotASqlServer())
            {
                try
                {
                    // The package manifest names product code ESDB and the MSI it would install.
                    File.WriteAllText(Path.Combine(dir, "EventServerDatabase.xml"),
                        "<Package xmlns='urn:calbevia-systems' DisplayName='Event Server database'>" +
                        "<ProductInfo ProductCode='ESDB' TargetPlatform='ANY'><DisplayName>Event Server database</DisplayName></ProductInfo>" +
                        "<PrimaryFile>EventServerDatabase.msi</PrimaryFile></Package>");
                    // The installer configuration registers package ESDB with that manifest and
                    // with DatabaseInstallerTask from EventServerDatabasePlugin.dll as its task
                    // plug-in, and the execute sequence holds only ESDB.
                    File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                        "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerPackages>" +
                        "<InstallerPackage ID='ESDB' Name='ESDB'><ProductManifest Filename='EventServerDatabase.xml' Format='Ms_Build' />" +
                        "<InstallationTaskPlugin InstallationTask='EventServerDatabasePlugin.DatabaseInstallerTask'><PluginAssembly Filename='EventServerDatabasePlugin.dll' /></InstallationTaskPlugin>" +
                        "</InstallerPackage></InstallerPackages><InstallExecuteSequence><Package ID='ESDB' /></InstallExecuteSequence>" +
                        "<InstallerSettings /><UninstallerInfo><UninstallerSequencer /></UninstallerInfo></InstallerConfig>");
                    var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);
                    // Loads the configured installation-task plug-ins, with the test's base
                    // directory given to the type loader.
                    new PluginLoader(config, new PluginTypeLoader(AppDomain.CurrentDomain.BaseDirectory)).LoadInstallationTaskPlugins();
                    // Parameters are keyed by the package id, so the key must match the ID in
                    // InstallerConfig.xml.
                    var parameters = new Dictionary<string, List<IPackageParameter>> { { "ESDB", SetupParameters(server.DataSource, "Corporate") } };
                    var windowsInstaller = new MsiHandler();
                    var sequencer = new SequenceManagerWrapper(windowsInstaller, new InstallationParams(dir, config, new InstallInfo(), parameters),
                        null, NullLogger.Instance, PlatformType.X64, 0, false).SequenceManager;

                    // Creating the database is tried twice, ten seconds apart.
                    sequencer.Install();

                    // The plug-in's failure is recorded under the package id with the database
                    // error text.
                    Assert.Equal("Installation of database failed.", sequencer.FailedInstallPackages["ESDB"]);
                    Assert.Empty(sequencer.InstalledPackages);
                    // The sequence stopped at the database task, so Windows Installer was never
                    // asked to install the MSI.
                    Assert.Empty(windowsInstaller.Calls);
                }
                finally
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void ServiceAccountIsAddedOnTheChosenDatabaseServer()
        {
            using (var server = new NotASqlServer())
            {
                var messages = new List<string>();
                // The add-user action reads the same parameters; with an empty connection string
                // it builds one from the chosen source.
                var addUser = new UpdateProviderFactory().GetAddDbUserAction(SetupParameters(server.DataSource, "Corporate"));
                addUser.UpdateNotification += (sender, e) => messages.Add(e.Message);

                // The SQL failure comes back wrapped in a plain Exception whose message names the
                // failed step.
                var error = Assert.Throws<Exception>(() => addUser.Update());

                Assert.StartsWith("AddUserToDatabase(): Failed adding user to database with error message: ", error.Message);
                // The first notification shows the connection string built from the chosen
                // database source.
                Assert.StartsWith("AddUserToDatabase(): ConnectionString = Data Source=" + server.DataSource + ";", messages[0]);
            }
        }

        [Fact]
        public void AdvancedSystemRestartsItsLocalEngineFirstAndSetupStopsWhereItCannot()
        {
            // RunOnlyPlugin is set, Install only hands over the package name and parameters, and
            // Start does the work.
            var task = new DatabaseInstallerTask { RunOnlyPlugin = true };
            task.Install("EventServer.msi", SetupParameters(@"localhost\SQLEXPRESS", "Advanced"));

            // Start reports Error instead of throwing, and the cause is kept in LastError.
            Assert.Equal(TaskResult.Error, task.Start());

            Assert.Equal("Restart of database engine failed.", task.LastError.Message);
            // The named instance localhost\SQLEXPRESS maps to the Windows service
            // MSSQL$SQLEXPRESS, the usual name SQL Server gives a named instance's service.
            Assert.StartsWith("DatabaseEngineRestart(): Failed to stop service: MSSQL$SQLEXPRESS with error message: ", task.LastError.InnerException.Message);
        }
    }
}
