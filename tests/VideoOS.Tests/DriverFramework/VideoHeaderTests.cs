/*
 * Checks that a video header written to its byte form reads back with every field unchanged, and
 * that this byte form is 32 bytes long. It also checks that the VideoHeader constructor refuses an
 * audio header's bytes with ArgumentException.
 */
using System;
using VideoOS.Platform.DriverFramework.Data;
using Xunit;

namespace VideoOS.Tests.DriverFramework
{
	public class VideoHeaderTests
	{
		[Fact]
		public void HeaderWrittenAndReadBackFromItsBytesKeepsItsFields()
		{
			// The time includes milliseconds, so the round trip must keep millisecond precision.
			// The frame timestamp is 40 ms after the sync timestamp.
			var sync = new DateTime(2023, 5, 24, 10, 5, 24, 125, DateTimeKind.Utc);
			var written = new VideoHeader
			{
				CodecType = VideoCodecType.H264,
				SequenceNumber = 40000,
				Length = 123456,
				SyncFrame = true,
				TimestampSync = sync,
				TimestampFrame = sync.AddMilliseconds(40)
			};

			var read = new VideoHeader(written.HeaderData);

			Assert.Equal(32, written.HeaderData.Length);
			Assert.Equal(VideoCodecType.H264, read.CodecType);
			Assert.Equal(40000, read.SequenceNumber);
			Assert.Equal(123456UL, read.Length);
			Assert.True(read.SyncFrame);
			Assert.Equal(sync, read.TimestampSync);
			Assert.Equal(sync.AddMilliseconds(40), read.TimestampFrame);
		}

		[Fact]
		public void BytesOfAnotherHeaderTypeAreNotReadAsVideo()
		{
			// The bytes come from a default audio header. The video constructor must tell them
			// apart by their content.
			Assert.Throws<ArgumentException>(() => new VideoHeader(new AudioHeader().HeaderData));
		}
	}
}
