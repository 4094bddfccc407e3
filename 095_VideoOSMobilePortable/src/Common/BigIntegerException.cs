using System;

namespace VideoOS.Mobile.Portable.Common
{
	/// <summary>
	/// Raised when a BigInteger is built before the platform has set BigInteger.Factory.
	/// </summary>
	public class BigIntegerException : Exception 
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="BigIntegerException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public BigIntegerException(string message) 
			: base(message)
		{
		}
	}
}
