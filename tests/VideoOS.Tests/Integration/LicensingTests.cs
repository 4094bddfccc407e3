/*
 * Exercises the licensing entry points. A feature manager initialised without a license reports no
 * feature as licensed and no parameter values. The license loader, fed the bytes of a file,
 * refuses three inputs and gives each its own error number: text that is no license, an unsigned
 * license, and a license signed with a key other than the one it checks against. Every refused
 * case goes through ReadLicenseFile, so all three see the same encoding and the same file
 * handling.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class LicensingTests
    {
        private const string License =
            "<License><SLC>M01-C21-111-01-ABCDEF</SLC><Issued>2024-01-01 00:00:00Z</Issued>" +
            "<Software><Product Name=\"Product\" Version=\"26.1\" SKU=\"XPCO\"/>" +
            "<Features><Feature Name=\"ChannelLicensing\"/></Features></Software></License>";

        /// <summary>
        /// Adds an enveloped XML-DSig signature made with a fresh RSA key on every call. The result
        /// is well-formed signed XML, which the loader still refuses, with InvalidSignature instead
        /// of InvalidSignatureXml.
        /// </summary>
        private static string SignedWithThrowawayKey(string xml)
        {
            // PreserveWhitespace keeps the text exactly as it was loaded. The digest covers that
            // text, so reformatting it after signing would change what the signature verifies.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(xml);
            using (RSA key = RSA.Create())
            {
                var signedXml = new SignedXml(document) { SigningKey = key };
                // An empty reference URI signs the whole document. The enveloped transform leaves
                // the Signature element out of the digest, which lets it be appended to the root
                // afterwards.
                var reference = new Reference(string.Empty);
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signedXml.AddReference(reference);
                signedXml.ComputeSignature();
                document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            }
            return document.OuterXml;
        }

        private static LicenseException ReadLicenseFile(string licenseXml)
        {
            // The license goes through a real temporary file and is read back as bytes. The
            // finally block deletes the file whether or not the expected exception was thrown.
            string file = Path.GetTempFileName();
            try
            {
                // The text is stored as UTF-16 (Encoding.Unicode) bytes, so the loader receives
                // that encoding in every refused case.
                File.WriteAllBytes(file, Encoding.Unicode.GetBytes(licenseXml));
                ILicenseLoader loader = LicenseFactory.CreateLicenseLoader();
                return Assert.Throws<LicenseException>(() => loader.CreateLicenseDocument(File.ReadAllBytes(file)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WithoutALicenseNoFeatureIsLicensed()
        {
            var featureManager = new FeatureManager();
            // Null is the no-license input. After it, every lookup answers false or null instead
            // of throwing.
            featureManager.Initialize(null);

            Assert.False(featureManager.IsFeatureLicensed("ChannelLicensing"));
            Assert.False(featureManager.IsFeatureLicensed("FederatedSites"));
            Assert.Null(featureManager.GetFeatureParameterValue("ChannelLicensing", "Count"));
        }

        [Fact]
        public void UnsignedLicenseFileIsRefused()
        {
            LicenseException refused = ReadLicenseFile(License);

            Assert.Equal((int)LicenseErrorNumber.InvalidSignatureXml, refused.ErrorNumber);
        }

        [Fact]
        public void LicenseSignedWithAnotherKeyIsRefused()
        {
            LicenseException refused = ReadLicenseFile(SignedWithThrowawayKey(License));

            Assert.Equal((int)LicenseErrorNumber.InvalidSignature, refused.ErrorNumber);
        }

        [Fact]
        public void TextThatIsNoLicenseIsRefused()
        {
            Assert.Equal((int)LicenseErrorNumber.InvalidLicenseFile, ReadLicenseFile("not a licence").ErrorNumber);
        }
    }
}
