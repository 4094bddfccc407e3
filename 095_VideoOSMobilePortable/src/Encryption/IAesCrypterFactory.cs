/*
 * Declares the factory that builds an AES crypter from a key and an IV.
 */
namespace VideoOS.Mobile.Portable.Encryption
{
	public interface IAesCrypterFactory
	{
		IAesCrypter CreateCrypter(byte[] key, byte[] iv);
	}
}
