using System;
using System.Collections.Generic;
using EventServerDatabasePlugin;
using VideoOS.Installer.Common;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using Xunit;

namespace VideoOS.Tests.EventServer
{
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
        public void DatabaseTaskEndsWithTheInstallationFailureWhereNoSqlServerAnswers()
        {
            using (var server = new NotASqlServer())
            {
                var task = new DatabaseInstallerTask { RunOnlyPlugin = true };
                task.Install("EventServer.msi", SetupParameters(server.DataSource, "Corporate"));

                // Creating the database is tried twice, ten seconds apart.
                Assert.Equal(TaskResult.Error, task.Start());

                Assert.Equal("Installation of database failed.", task.LastError.Message);
                Assert.StartsWith("AddDatabase(): Failed to add database to database engine with error message: ", task.LastError.InnerException.Message);
                Assert.Equal(task.MaximumProgress, task.CurrentProgress);
            }
        }

        [Fact]
        public void ServiceAccountIsAddedOnTheChosenDatabaseServer()
        {
            using (var server = new NotASqlServer())
            {
                var messages = new List<string>();
                var addUser = new UpdateProviderFactory().GetAddDbUserAction(SetupParameters(server.DataSource, "Corporate"));
                addUser.UpdateNotification += (sender, e) => messages.Add(e.Message);

                var error = Assert.Throws<Exception>(() => addUser.Update());

                Assert.StartsWith("AddUserToDatabase(): Failed adding user to database with error message: ", error.Message);
                Assert.StartsWith("AddUserToDatabase(): ConnectionString = Data Source=" + server.DataSource + ";", messages[0]);
            }
        }

        [Fact]
        public void AdvancedSystemRestartsItsLocalEngineFirstAndSetupStopsWhereItCannot()
        {
            var task = new DatabaseInstallerTask { RunOnlyPlugin = true };
            task.Install("EventServer.msi", SetupParameters(@"localhost\SQLEXPRESS", "Advanced"));

            Assert.Equal(TaskResult.Error, task.Start());

            Assert.Equal("Restart of database engine failed.", task.LastError.Message);
            Assert.StartsWith("DatabaseEngineRestart(): Failed to stop service: MSSQL$SQLEXPRESS with error message: ", task.LastError.InnerException.Message);
        }
    }
}
