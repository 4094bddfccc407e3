/*
 * Checks that NullCheck returns the very instance it was called on, and that on a null receiver it
 * throws ArgumentNullException carrying the name it was given.
 */
using System;
using VideoOS.Utilities.Validation;
using Xunit;

namespace VideoOS.Tests.Utilities
{
	public class ValidationExtensionsTests
	{
		[Fact]
		public void NullCheckReturnsItsArgumentAndThrowsWithTheParameterNameOnNull()
		{
			var model = new object();
			Assert.Same(model, model.NullCheck(nameof(model)));

			string missing = null;
			var ex = Assert.Throws<ArgumentNullException>(() => missing.NullCheck(nameof(missing)));
			Assert.Equal("missing", ex.ParamName);
		}
	}
}
