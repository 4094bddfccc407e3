namespace VideoOS.Mobile.Portable.Common
{
	/// <summary>
	/// Platform hook that carries the real arithmetic; BigInteger only forwards to it.
	/// </summary>
	public interface IBigInteger
	{
		IBigInteger ModPow(IBigInteger exponent, IBigInteger modulus);
		byte[] ToByteArray();
		int Sign { get; }
		IBigInteger Negate();
	}

	/// <summary>
	/// Each platform sets one of these into BigInteger.Factory before any BigInteger is built from
	/// a value.
	/// </summary>
	public interface IBigIntegerFactory
	{
		IBigInteger Create();
		IBigInteger Create(int value);
		IBigInteger Create(byte[] data);
		IBigInteger Create(IBigInteger another);
	}

	/// <summary>
	/// Wrapper that forwards every operation to a platform implementer, so portable code never
	/// touches a platform big number type.
	/// </summary>
	public class BigInteger
	{
		/// <summary>
		/// Static and shared by all instances; the three value constructors throw
		/// BigIntegerException while it is null.
		/// </summary>
		public static IBigIntegerFactory Factory;

		private readonly IBigInteger _implementer;

		/// <summary>
		/// Initializes a new instance of the <see cref="BigInteger"/> class.
		/// </summary>
		public BigInteger()
		{
			CheckFactory();
			_implementer = Factory.Create();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BigInteger"/> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public BigInteger(int value)
		{
			CheckFactory();
			_implementer = Factory.Create(value);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BigInteger"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public BigInteger(byte[] data)
		{
			CheckFactory();
			_implementer = Factory.Create(data);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BigInteger"/> class.
		/// </summary>
		/// <param name="implementer">The implementer.</param>
		public BigInteger(IBigInteger implementer)
		{
			// Skips CheckFactory, so wrapping an existing implementer works even when no factory
			// is set; a null implementer is stored as given.
			_implementer = implementer;
		}

		/// <summary>
		/// Checks the factory.
		/// </summary>
		private void CheckFactory()
		{
			if (Factory == null)
			{
				throw new BigIntegerException("BigInteger Factory is not set for the target platform !");
			}
		}

		/// <summary>
		/// Pows the specified exponent.
		/// </summary>
		/// <param name="exponent">The exponent.</param>
		/// <param name="modulus">The modulus.</param>
		public BigInteger ModPow(BigInteger exponent, BigInteger modulus)
		{
			// Both arguments must be BigIntegers whose implementer comes from the same platform,
			// because their implementers are passed straight through.
			return new BigInteger(_implementer.ModPow(exponent._implementer, modulus._implementer));
		}

		/// <summary>
		/// Pows the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="exponent">The exponent.</param>
		/// <param name="modulus">The modulus.</param>
		public static BigInteger ModPow(BigInteger value, BigInteger exponent, BigInteger modulus)
		{
			return value.ModPow(exponent, modulus);
		}

		/// <summary>
		/// To the byte array.
		/// </summary>
		public byte[] ToByteArray()
		{
			return _implementer.ToByteArray();
		}

		/// <summary>
		/// Gets the sign value.
		/// </summary>
		public int Sign
		{
			get
			{
				return _implementer.Sign;
			}
		}

		/// <summary>
		/// Negates this instance.
		/// </summary>
		public BigInteger Negate()
		{
			// Returns a new wrapper and leaves this instance unchanged.
			return new BigInteger(_implementer.Negate());
		}

		/// <summary>
		/// Negates the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		public static BigInteger Negate(BigInteger value)
		{
			return value.Negate();
		}
	}
}
