using System;
using System.IO;
using System.Security.Cryptography;

namespace VideoOS.Common.Integration.Extensions
{
	/// <summary>
	/// Extensions methods for the <see cref="Stream"/> class.
	/// </summary>
	public static class StreamExtensions
	{
		/// <summary>
		/// Gets the Sha256 hash of the stream contents.
		/// </summary>
		/// <param name="stream">A readable <see cref="Stream"/>.</param>
		/// <returns><see cref="Stream"/> contents hash.</returns>
		public static byte[] GetSHA256Hash(this Stream stream)
		{
			// Null is rejected before Position is read.
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));

			// The stream must also be seekable. Position and Seek throw on streams that are not.
			if (!stream.CanRead)
				throw new ArgumentException("The stream is not readable.", nameof(stream));

			// The caller's position is saved so that it can be restored after hashing reads to the
			// end.
			var position = stream.Position;
			// The whole content is hashed from the start, whatever the current position.
			stream.Seek(0, SeekOrigin.Begin);

			using (var hasher = SHA256.Create())
			{
				var hash = hasher.ComputeHash(stream);

				// The position is restored only when it was before the end. Otherwise the stream
				// is left at the end, where hashing put it.
				if (position < stream.Length)
					stream.Seek(position, SeekOrigin.Begin);

				return hash;
			}
		}
	}
}
