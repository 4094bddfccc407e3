/*
 * Returns a new RandomGenerator, each with its own provider, on every call.
 */
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Windows.Encryption
{
    public class RandomGeneratorFactory : IRandomGeneratorFactory
    {
        public IRandomGenerator CreateGenerator()
        {
            return new RandomGenerator();
        }
    }
}
