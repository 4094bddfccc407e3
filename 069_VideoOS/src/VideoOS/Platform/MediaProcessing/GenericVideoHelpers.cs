using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Has no members here and only groups video helpers.
	/// </summary>
	public sealed class GenericVideoHelpers
	{
		private const int JpegCodecType = 1;

		private static readonly DateTime Date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// A video packet of one JPEG key frame, the image shown where video is restricted: the
		/// generic byte data header (sync and picture time both the time) and the JPEG.
		/// </summary>
		public static ReadOnlySharedBuffer CreateRestrictedVideoDataPackage(byte[] lockImage, DateTime time, ushort seqNo)
		{
			byte[] packet = new byte[GenericByteData.VideoHeaderLength + lockImage.Length];
			ulong milliseconds = (ulong)((time.ToUniversalTime() - Date1970).Ticks / TimeSpan.TicksPerMillisecond);
			Write(packet, 0, GenericByteData.VideoDataType, 2);
			Write(packet, 2, (ulong)packet.Length, 4);
			Write(packet, 6, JpegCodecType, 2);
			Write(packet, 8, seqNo, 2);
			Write(packet, 10, 1, 2);
			Write(packet, 12, milliseconds, 8);
			Write(packet, 20, milliseconds, 8);
			Buffer.BlockCopy(lockImage, 0, packet, GenericByteData.VideoHeaderLength, lockImage.Length);
			return new ReadOnlySharedBuffer(packet);
		}

		private static void Write(byte[] target, int offset, ulong value, int count)
		{
			for (int i = count - 1; i >= 0; i--)
			{
				target[offset + i] = (byte)value;
				value >>= 8;
			}
		}
	}
}
