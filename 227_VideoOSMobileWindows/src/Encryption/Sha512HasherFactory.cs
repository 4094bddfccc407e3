/*
 * Creates a separate Sha512Hasher, and so a separate SHA512 instance, per call.
 */
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Windows.Encryption
{
    class Sha512HasherFactory : ISha512HasherFactory
    {
        public ISha512Hasher CreateHasher()
        {
            return new Sha512Hasher();
        }
    }
}
