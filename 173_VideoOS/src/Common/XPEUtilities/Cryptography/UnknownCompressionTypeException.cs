/*
 * Raised by EncryptionHelper when a configuration's Compression element names no CompressionTypes
 * value; the constructors follow the usual Exception pattern.
 */
using System;

namespace VideoOS.Common.XPEUtilities.Cryptography
{
	public class UnknownCompressionTypeException : Exception
	{
		public UnknownCompressionTypeException() : base() {}
		public UnknownCompressionTypeException(string message) : base(message) {}
		public UnknownCompressionTypeException(string message, Exception innerException) : base(message, innerException) {}
	}
}
