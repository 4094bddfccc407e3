/*
 * Builds a new AesCrypter for each key and IV pair the portable library asks for.
 */
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Windows.Encryption
{
    public class AesCrypterFactory : IAesCrypterFactory
    {
        public IAesCrypter CreateCrypter(byte[] key, byte[] iv)
        {
            return new AesCrypter(key, iv);
        }
    }
}
