/*
 * Checks two crypto helpers. RSA encryption with OAEP-SHA1 padding must round-trip with its own
 * key, and XML signatures must verify with the signer's public key.
 */
using System.Security;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Common.Crypto;
using Xunit;

namespace VideoOS.Tests.Crypto
{
	public class CryptoTests
	{
		[Fact]
		public void EncryptedDataDecryptsWithItsKeyAndFailsWithAnother()
		{
			byte[] data = Encoding.UTF8.GetBytes("master key");
			using (var encryption = new RsaCngAsymmetricEncryption(RSAEncryptionPadding.OaepSHA1))
			using (var otherKey = new RsaCngAsymmetricEncryption(RSAEncryptionPadding.OaepSHA1))
			{
				byte[] encrypted = encryption.Encrypt(data);

				Assert.Equal(data, encryption.Decrypt(encrypted));
				// ThrowsAny accepts CryptographicException or any type derived from it, whichever
				// the second instance's decryption raises.
				Assert.ThrowsAny<CryptographicException>(() => otherKey.Decrypt(encrypted));
			}
		}

		[Fact]
		public void SignedXmlVerifiesWithPublicKeyAndFailsOnceChanged()
		{
			var signer = new XmlSignatureHelper(AsymmetricAlgorithms.RSA);
			string signed = signer.SignXmlString("<License><Cameras>8</Cameras></License>");
			var verifier = new XmlSignatureHelper(signer.PublicKeyXml);

			verifier.VerifyXmlString(signed);
			// The unchanged string passes simply by not throwing. Changing one element value after
			// signing must make verification throw SecurityException.
			Assert.Throws<SecurityException>(() => verifier.VerifyXmlString(signed.Replace("<Cameras>8<", "<Cameras>80<")));
		}
	}
}
