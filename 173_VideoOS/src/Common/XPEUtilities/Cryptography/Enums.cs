/*
 * The explicit numbers fix each value; Enum.Parse accepts these numbers as well as the names in
 * configuration XML.
 */
namespace VideoOS.Common.XPEUtilities.Cryptography
{
	public enum AsymmetricAlgorithms
	{
		RSA = 1, DSA = 2
	}

	public enum EncryptionAlgorithms
	{
		DES = 1, RC2 = 2, Rijndael = 3, TripleDES = 4
	}

	public enum CompressionTypes
	{
		None = 0, Deflate = 1
	}
}
