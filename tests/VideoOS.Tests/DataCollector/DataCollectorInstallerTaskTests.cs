using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Sequencer.ErrorHandling;
using VideoOS.Tests.Installer;
using WindowsInstaller;
using Xunit;

namespace VideoOS.Tests.DataCollector
{
    /// <summary>
    /// The data collector's installer task plug-in (027), configured on a package and loaded by the
    /// installer's plug-in loader, run by the sequencer over Windows Installer's test double.
    /// </summary>
    [Collection("Installer wizard")]
    public class DataCollectorInstallerTaskTests
    {
        private const string TaskPlugin =
            "<InstallationTaskPlugin InstallationTask='VideoOS.DataCollector.Plugin.DataCollectorTaskInstall' UninstallationTask='VideoOS.DataCollector.Plugin.DataCollectorTaskUninstall'>" +
            "<PluginAssembly Filename='VideoOS.DataCollector.Plugin.dll' /></InstallationTaskPlugin>";

        [Fact]
        public void TaskInstallsItsPackageThenNeedsTheSignedBrandingToConfigureTheService()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "D.msi"), "");
                var parameters = new List<IPackageParameter> { new PackageParameter("INSTALLDIR", dir), new PackageParameter("ACCOUNTNAME", "NT AUTHORITY\\NetworkService") };

                // After its MSI the task secures the service's folder under the product's branding,
                // whose shipped package is unsigned: the package fails at its signature.
                GlobalData.Settings = new List<IPackageParameter>();
                var windowsInstaller = new MsiHandler();
                var sequencer = InstallerTaskPluginTests.Sequence(dir, windowsInstaller, TaskPlugin, parameters, "D");
                var error = Assert.Throws<InstallerSequencerException>(() => sequencer.Install());
                Assert.StartsWith("install " + Path.Combine(dir, "D.msi"), Assert.Single(windowsInstaller.Calls));
                Assert.Equal("An error has occurred while running the DataCollector plugin during installation", error.Message);
                Assert.Equal("The OEM resource file is signed with an invalid signature.", Assert.IsType<System.Security.SecurityException>(error.GetBaseException()).Message);
            }
            finally
            {
                GlobalData.Settings = new List<IPackageParameter>();
                Directory.Delete(dir, true);
            }
        }
    }
}
