using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Owns the native analyzer, which is freed as a 16 byte block.
	/// </summary>
	public class VideoSizeKeyFrameAnalyzer : IDisposable
	{
		protected unsafe NmMediaProcessing.NativeVideoSizeAnalyzer* m_pAnalyzer;

		private const int JpegCodecType = 1;

		/// <summary>
		/// The size of a JPEG key frame is read from its frame header here; the sizes of other
		/// codecs are read by the native engine's analyzer, which is not created.
		/// </summary>
		public VideoSizeKeyFrameAnalyzer()
		{
		}

		/// <summary>
		/// Reads the picture size of a key frame. False, and a size of 0 by 0, where the frame is
		/// no JPEG or its start-of-frame marker is missing.
		/// </summary>
		public unsafe bool Analyze(GenericByteData data, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (!data.HasHeader || data.HeaderDataType != GenericByteData.VideoDataType || data.HeaderCodecType != JpegCodecType)
			{
				return false;
			}
			Primitives.ReadOnlySharedBuffer body = data.BodyData;
			byte* p = body.Data;
			ulong length = body.Length;
			// Markers follow the start of image (FF D8) each with a two-byte length, up to the
			// start of the scan. A start of frame (C0-CF, less DHT C4, JPG C8 and DAC CC) holds
			// the precision, then the height and the width.
			if (length < 4 || p[0] != 0xFF || p[1] != 0xD8)
			{
				return false;
			}
			ulong pos = 2;
			while (pos + 4 <= length && p[pos] == 0xFF)
			{
				byte marker = p[pos + 1];
				if (marker == 0xFF)
				{
					pos++;
					continue;
				}
				if (marker == 0xD9 || marker == 0xDA)
				{
					break;
				}
				ulong segmentLength = ((ulong)p[pos + 2] << 8) | p[pos + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					if (segmentLength < 7 || pos + 9 > length)
					{
						return false;
					}
					height = (p[pos + 5] << 8) | p[pos + 6];
					width = (p[pos + 7] << 8) | p[pos + 8];
					GC.KeepAlive(data);
					return width > 0 && height > 0;
				}
				pos += 2 + segmentLength;
			}
			GC.KeepAlive(data);
			return false;
		}

		private unsafe void DisposeNative()
		{
			if (m_pAnalyzer != null)
			{
				// The analyzer is released through its base type before its memory is freed.
				Module1.ReleaseKeyFrameAnalyzer((std.NativeAnalyzerBase*)m_pAnalyzer);
				Module1.delete(m_pAnalyzer, 16ul);
			}
			m_pAnalyzer = null;
		}

		public unsafe NmMediaProcessing.NativeVideoSizeAnalyzer* GetNative()
		{
			if (m_pAnalyzer == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.VideoSizeKeyFrameAnalyzer");
			}
			return m_pAnalyzer;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			DisposeNative();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
