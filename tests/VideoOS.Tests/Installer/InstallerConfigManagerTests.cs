/*
 * Checks that LoadInstallerConfigFromFile drops a package whose product manifest fails to load,
 * both from the package list and from the execute sequence. The remaining packages keep their
 * order in each list. The config and one shared manifest are written to a random temporary folder,
 * which the finally block deletes.
 */
using System.IO;
using System.Linq;
using VideoOS.Installer.Configuration;
using Xunit;

namespace VideoOS.Tests.Installer
{
    public class InstallerConfigManagerTests
    {
        [Fact]
        public void PackageWhoseManifestFailsToLoadIsDroppedFromPackagesAndSequence()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                // A minimal manifest that both A and C point to.
                File.WriteAllText(Path.Combine(dir, "Good.xml"), "<Package xmlns='urn:calbevia-systems' />");
                File.WriteAllText(Path.Combine(dir, "Config.xml"),
                    "<InstallerConfig xmlns='urn:calbevia-systems'><InstallerPackages>" +
                    "<InstallerPackage ID='A'><ProductManifest Filename='Good.xml' Format='Ms_Build' /></InstallerPackage>" +
                    "<InstallerPackage ID='B'><ProductManifest Filename='Missing.xml' Format='Ms_Build' /></InstallerPackage>" +
                    "<InstallerPackage ID='C'><ProductManifest Filename='Good.xml' Format='Ms_Build' /></InstallerPackage>" +
                    "</InstallerPackages><InstallExecuteSequence><Package ID='C' /><Package ID='B' /><Package ID='A' />" +
                    "</InstallExecuteSequence></InstallerConfig>");

                // The file name is resolved inside dir.
                var config = InstallerConfigManager.LoadInstallerConfigFromFile("Config.xml", dir, false);

                Assert.Equal(new[] { "A", "C" }, config.InstallerPackages.Select(p => p.ID));
                // Only B is removed, so C still comes before A.
                Assert.Equal(new[] { "C", "A" }, config.InstallExecuteSequence.Select(p => p.ID));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
