using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
	public class ByteDataHeaderAnalyzer : IDisposable
	{
		private unsafe NmMediaProcessing.NativeByteDataStreamAnalyzer* m_StreamAnalyzer;

		private streamAnalyserErrorCode_t m_ErrorCode;

		/// <summary>
		/// Reads packet headers in managed code; the native stream analyzer is not created.
		/// </summary>
		public ByteDataHeaderAnalyzer()
		{
			m_ErrorCode = streamAnalyserErrorCode_t.noError;
		}

		/// <summary>
		/// Reads the data type, time stamp, sequence number and sync point of a generic byte data
		/// packet. False, with the invalid frame error code, where the buffer holds no whole packet.
		/// </summary>
		public bool Analyze(Primitives.ReadOnlySharedBuffer data, out ByteDataHeaderAnalysisResult result)
		{
			result = new ByteDataHeaderAnalysisResult();
			using (GenericByteData byteData = new GenericByteData(data))
			{
				if (!byteData.HasHeader)
				{
					m_ErrorCode = streamAnalyserErrorCode_t.invalidFrame;
					return false;
				}
				switch (byteData.HeaderDataType)
				{
				case GenericByteData.VideoDataType:
					result.DataType = ByteDataHeaderAnalysisResult.dataType_t.video;
					break;
				case GenericByteData.AudioDataType:
					result.DataType = ByteDataHeaderAnalysisResult.dataType_t.audio;
					break;
				default:
					result.DataType = ByteDataHeaderAnalysisResult.dataType_t.metadata;
					break;
				}
				result.TimeStamp = byteData.HeaderTimeStamp;
				result.SequenceNumber = byteData.HeaderSequenceNumber;
				result.SyncPoint = byteData.HeaderSyncFrame;
			}
			m_ErrorCode = streamAnalyserErrorCode_t.noError;
			return true;
		}

		/// <summary>
		/// This does the same as DisposeNative, and both clear the pointer, so a second call does
		/// nothing.
		/// </summary>
		private unsafe void DisposeManaged()
		{
			if (m_StreamAnalyzer != null)
			{
				Module1.ReleaseTimeSpanBlock(m_StreamAnalyzer, 1u);
			}
			m_StreamAnalyzer = null;
		}

		private unsafe void DisposeNative()
		{
			if (m_StreamAnalyzer != null)
			{
				Module1.ReleaseTimeSpanBlock(m_StreamAnalyzer, 1u);
			}
			m_StreamAnalyzer = null;
		}

		/// <summary>
		/// Returns the error code from the last analysis as an int.
		/// </summary>
		public int GetErrorCode()
		{
			return (int)m_ErrorCode;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				DisposeNative();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
