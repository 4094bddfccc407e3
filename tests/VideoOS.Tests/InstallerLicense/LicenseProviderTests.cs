/*
 * Tests LicenseProvider.CheckLicense with a licence file signed by a key made on the spot, and
 * with a path that does not exist.
 */
using System.IO;
using System.Text;
using VideoOS.Common.Crypto;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.LicensePlugin;
using Xunit;

namespace VideoOS.Tests.InstallerLicense
{
    public class LicenseProviderTests
    {
        [Fact]
        public void LicenceFileSignedWithAnotherKeyIsRefused()
        {
            // Signed with a key the test makes itself, not the one the checker verifies against.
            var signer = new XmlSignatureHelper(AsymmetricAlgorithms.RSA);
            // A fresh RSA key makes the signature valid in itself, so only the key check can
            // refuse it.
            var licence = signer.SignXmlString("<License><SLC>M01-C01-100-01-ABCDEF</SLC></License>");
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, Encoding.UTF8.GetBytes(licence));

                var status = new LicenseProvider().CheckLicense(file, "LicenseFile", "M01-C01-100-01-ABCDEF");

                Assert.Equal(LicenseStatus.Invalid, status);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingLicenceFileIsReportedAsNotFound()
        {
            // The random folder is never created, so the file cannot exist.
            var missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "license.lic");

            Assert.Equal(LicenseStatus.NotFound, new LicenseProvider().CheckLicense(missing, "LicenseFile", "M01"));
        }
    }
}
