using System;
using System.Linq;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Looks at the bytes that arrive from the image server: markers at the start of a range,
	/// printable text, and the first bytes for the log.
	/// </summary>
	internal static class BufferHelper
	{
		/// <summary>
		/// Whether the range starts with the expected bytes.
		/// </summary>
		public static bool AreBytesEqual(byte[] buffer, int offset, int count, byte[] expected)
		{
			if (count < expected.Length) return false;
			for (int i = 0; i < expected.Length; i++)
				if (buffer[offset + i] != expected[i]) return false;
			return true;
		}

		public static bool AreBytesAsciiPrintable(byte[] buffer, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
				if (buffer[i] < 0x20 || buffer[i] > 0x7E) return false;
			return true;
		}

		/// <summary>
		/// At most maxCount leading bytes of the range, in hex.
		/// </summary>
		public static string GetLeadingBytes(byte[] buffer, int offset, int count, int maxCount)
		{
			return BitConverter.ToString(buffer, offset, Math.Min(count, maxCount));
		}
	}
}
