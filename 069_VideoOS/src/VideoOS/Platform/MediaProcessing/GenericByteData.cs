using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// A generic byte data packet read from its buffer: a big-endian header (data type, total
	/// length, codec, sequence number, flags, sync and picture time stamps in milliseconds since
	/// 1970) and the body after it.
	/// </summary>
	public partial class GenericByteData
	{
		internal const ushort VideoDataType = 0x0010;

		internal const ushort AudioDataType = 0x0020;

		internal const int VideoHeaderLength = 32;

		internal const int AudioHeaderLength = 42;

		private static readonly DateTime Date1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Holds its own share of the packet's bytes, so the caller's buffer stays the caller's to
		/// dispose. A buffer too short for a header, or whose header gives another length, holds no
		/// packet: the header fields throw.
		/// </summary>
		public unsafe GenericByteData(ReadOnlySharedBuffer data)
		{
			if ((object)data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}
			m_data = new ReadOnlySharedBuffer(data);
			int headerLength = HeaderLengthOf(m_data);
			if (headerLength > 0)
			{
				m_dataBody = new ReadOnlySharedBuffer(m_data, m_data.Data + headerLength, m_data.Length - (ulong)headerLength);
			}
		}

		internal bool HasHeader => (object)m_dataBody != null;

		/// <summary>
		/// The header's data type: 0x10 video, 0x20 audio, 0x30 metadata.
		/// </summary>
		internal ushort HeaderDataType => (ushort)ReadHeader(0, 2);

		internal int HeaderCodecType => (int)ReadHeader(6, 2);

		internal ushort HeaderSequenceNumber => (ushort)ReadHeader(8, 2);

		internal bool HeaderSyncFrame => (ReadHeader(11, 1) & 0x01) != 0;

		/// <summary>
		/// The picture time of a video packet; the time of an audio or metadata packet.
		/// </summary>
		internal DateTime HeaderTimeStamp => Date1970.AddMilliseconds(ReadHeader(HeaderDataType == VideoDataType ? 20 : 12, 8));

		/// <summary> Access indicates if the picture is coded upside down. Only for video data. </summary>
		public bool FlippedVertically
		{
			// Not supported: the coded picture's orientation is read by the native engine.
			get { throw new NotSupportedException(); }
		}

		/// <summary> Access indicates if the picture is coded mirrored. Only for video data. </summary>
		public bool FlippedHorizontally
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary> Access indicates if the picture is coded turned 90 degrees right. Only for video data. </summary>
		public bool Rotated90Right
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The header length of the packet in data, or 0 when data holds no whole packet.
		/// </summary>
		private static unsafe int HeaderLengthOf(ReadOnlySharedBuffer data)
		{
			if (data.Data == null || data.Length < VideoHeaderLength)
			{
				return 0;
			}
			byte* p = data.Data;
			ulong totalLength = ((ulong)p[2] << 24) | ((ulong)p[3] << 16) | ((ulong)p[4] << 8) | p[5];
			int headerLength = (p[1] == AudioDataType) ? AudioHeaderLength : VideoHeaderLength;
			if (p[0] != 0 || totalLength != data.Length || data.Length < (ulong)headerLength)
			{
				return 0;
			}
			return headerLength;
		}

		private unsafe ulong ReadHeader(int offset, int count)
		{
			byte* p = GetData().Data;
			if ((object)m_dataBody == null)
			{
				throw new InvalidOperationException("No generic byte data header");
			}
			ulong value = 0;
			for (int i = 0; i < count; i++)
			{
				value = (value << 8) | p[offset + i];
			}
			return value;
		}
	}
}
