/*
 * Checks that the sequence manager installs packages in InstallExecuteSequence order, not in the
 * order InstallerPackages declares them, and that it stops at the first package that fails. The
 * configuration is built in a temporary folder as in the task plug-in tests, but with no task
 * plug-ins, so only Windows Installer calls happen. MsiHandler records the calls, and the sequence
 * manager's package lists show which packages ran, which failed and which were left out.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Sequencer;
using VideoOS.Installer.Sequencer.ErrorHandling;
using WindowsInstaller;
using Xunit;

namespace VideoOS.Tests.Installer
{
    public class SequenceManagerTests
    {
        [Fact]
        public void InstallRunsPackagesInSequenceOrderAndStopsAtTheFirstThatFails()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                foreach (var id in new[] { "A", "B", "C" })
                {
                    File.WriteAllText(Path.Combine(dir, id + ".xml"),
                        "<Package xmlns='urn:calbevia-systems' DisplayName='Package " + id + "'>" +
                        "<ProductInfo ProductCode='" + id + "' TargetPlatform='ANY'><DisplayName>Package " + id + "</DisplayName></ProductInfo>" +
                        "<PrimaryFile>" + id + ".msi</PrimaryFile></Package>");
                }
                // B's MSI is missing, so Windows Installer cannot install it.
                File.WriteAllText(Path.Combine(dir, "A.msi"), "");
                // C.msi exists, so C's absence from the calls can only come from the sequence
                // stopping at B.
                File.WriteAllText(Path.Combine(dir, "C.msi"), "");
                // Packages are declared as C, A, B but sequenced as A, B, C, so declaration order
                // and sequence order give different results.
                File.WriteAllText(Path.Combine(dir, "InstallerConfig.xml"),
                    "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerPackages>" +
                    "<InstallerPackage ID='C' Name='C'><ProductManifest Filename='C.xml' Format='Ms_Build' /></InstallerPackage>" +
                    "<InstallerPackage ID='A' Name='A'><ProductManifest Filename='A.xml' Format='Ms_Build' /></InstallerPackage>" +
                    "<InstallerPackage ID='B' Name='B'><ProductManifest Filename='B.xml' Format='Ms_Build' /></InstallerPackage>" +
                    "</InstallerPackages><InstallExecuteSequence><Package ID='A' /><Package ID='B' /><Package ID='C' /></InstallExecuteSequence>" +
                    "<InstallerSettings /><UninstallerInfo><UninstallerSequencer /></UninstallerInfo></InstallerConfig>");
                var config = InstallerConfigManager.LoadInstallerConfigFromFile("InstallerConfig.xml", dir, false);
                // Each package gets its own empty parameter list, so the commands carry no
                // properties.
                var parameters = config.InstallerPackages.ToDictionary(p => p.ID, p => new List<IPackageParameter>());
                var windowsInstaller = new MsiHandler();
                var sequencer = new SequenceManagerWrapper(windowsInstaller, new InstallationParams(dir, config, new InstallInfo(), parameters),
                    null, NullLogger.Instance, PlatformType.X64, 0, false).SequenceManager;

                var error = Assert.Throws<InstallerSequencerException>(() => sequencer.Install());

                Assert.Contains("B.msi", error.Message);
                // Each call is cut just after ".msi", so properties appended later do not matter;
                // for example, "install X\A.msi P=\"1\"" becomes "install X\A.msi".
                Assert.Equal(new[] { "install " + Path.Combine(dir, "A.msi"), "install " + Path.Combine(dir, "B.msi") },
                    windowsInstaller.Calls.Select(c => c.Substring(0, c.IndexOf(".msi") + 4)));
                Assert.Equal(new[] { "A" }, sequencer.InstalledPackages);
                // C was never tried: after B failed, the sequence ends and C is listed as not
                // executed.
                Assert.Equal(new[] { "C" }, sequencer.NotExecutedInstallPackages);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
