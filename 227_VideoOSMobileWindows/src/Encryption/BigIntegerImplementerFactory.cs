/*
 * Gives the portable library its way to create BigIntegerImplementer values. Each overload
 * forwards to the matching constructor, and Create(IBigInteger) throws when the argument comes
 * from another implementation.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Windows.Encryption
{
    internal class BigIntegerImplementerFactory : IBigIntegerFactory
    {
        public IBigInteger Create()
        {
            return new BigIntegerImplementer();
        }

        public IBigInteger Create(int value)
        {
            return new BigIntegerImplementer(value);
        }
        public IBigInteger Create(byte[] data)
        {
            return new BigIntegerImplementer(data);
        }

        public IBigInteger Create(IBigInteger another)
        {
            return new BigIntegerImplementer(another);
        }
    }
}
