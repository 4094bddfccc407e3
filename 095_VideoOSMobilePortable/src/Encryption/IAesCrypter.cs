namespace VideoOS.Mobile.Portable.Encryption
{
	/// <summary>
	/// AES (CBC, PKCS7 padding) with the key and IV given to IAesCrypterFactory.CreateCrypter;
	/// implemented for each platform.
	/// </summary>
	public interface IAesCrypter
	{
		byte[] Encrypt(byte[] input);
		byte[] Decrypt(byte[] input);
	}
}
