/*
 * Backs the portable IBigInteger with System.Numerics.BigInteger. Each operation returns a new
 * wrapper rather than changing this one. Any IBigInteger argument must itself be a
 * BigIntegerImplementer, otherwise GetUnderlyingType throws BigIntegerImplementerException.
 */
using System;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Windows.Encryption
{
    public class BigIntegerImplementerException : Exception
    {
        public BigIntegerImplementerException(string message)
            : base(message)
        {
        }
    }

    internal class BigIntegerImplementer : IBigInteger
    {
        private readonly System.Numerics.BigInteger _implementer;

        public BigIntegerImplementer()
        {
            // Holds zero.
            _implementer = new System.Numerics.BigInteger();
        }

        public BigIntegerImplementer(int value)
        {
            _implementer = new System.Numerics.BigInteger(value);
        }

        public BigIntegerImplementer(byte[] data)
        {
            // Bytes are read little-endian in two's complement, so {0xFF} is -1 while {0xFF, 0x00}
            // is 255.
            _implementer = new System.Numerics.BigInteger(data);
        }

        public BigIntegerImplementer(System.Numerics.BigInteger implementer)
        {
            _implementer = implementer;
        }

        /// <summary>
        /// Copies the value by serializing it to bytes and reading them back into a new BigInteger.
        /// </summary>
        public BigIntegerImplementer(IBigInteger another)
        {
            // We can support only instances of the same class.
            System.Numerics.BigInteger bigIntNumber = GetUnderlyingType(another)._implementer;

            // This ensure a deep copy.
            _implementer = new System.Numerics.BigInteger(bigIntNumber.ToByteArray());
        }

        /// <summary>
        /// Only the cast is checked, so a null argument also ends in
        /// BigIntegerImplementerException.
        /// </summary>
        private BigIntegerImplementer GetUnderlyingType(IBigInteger another)
        {
            var implementation = another as BigIntegerImplementer;
            if (implementation == null)
            {
                throw new BigIntegerImplementerException("Underlying type is not BigIntegerImplementer !");
            }
            return implementation;
        }

        public IBigInteger ModPow(IBigInteger exponent, IBigInteger modulus)
        {
            // BigInteger.ModPow throws for a zero modulus or a negative exponent, and the result
            // takes the sign of the base: base -2, exponent 1, modulus 5 gives -2.
            var bigInteger = System.Numerics.BigInteger.ModPow(_implementer, GetUnderlyingType(exponent)._implementer, GetUnderlyingType((modulus))._implementer);
            return new BigIntegerImplementer(bigInteger);
        }

        public byte[] ToByteArray()
        {
            // Uses the same little-endian two's complement layout that the byte[] constructor
            // reads, so the two round-trip.
            return _implementer.ToByteArray();
        }

        public int Sign
        {
            get
            {
                // Always -1, 0 or 1.
                return _implementer.Sign;
            }
        }

        public IBigInteger Negate()
        {
            var bigInteger = System.Numerics.BigInteger.Negate(_implementer);
            return new BigIntegerImplementer(bigInteger);
        }
    }

}
