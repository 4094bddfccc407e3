using System;
using NmGenericByteData;
using NmTimeStamp;
using VideoOS.Platform.Primitives;

namespace VideoOS.Platform.MediaProcessing
{
	public sealed partial class GenericMetaDataHelpers
	{
		/// <summary>
		/// A metadata stream packet of the given type around the bytes of data, laid out by the
		/// native engine; the result is a copy that the caller disposes.
		/// </summary>
		public static unsafe ReadOnlySharedBuffer CreateMetaDataStreamPacket(DateTime timeStamp, ushort sequenceNumber, GenericMetaDataStreamPacketTypes packetType, ReadOnlySharedBuffer data)
		{
			// Native time stamps count milliseconds from the Unix epoch, the reverse of
			// Module1.ConvertTimeStampToDateTime.
			CmTimeStamp stamp;
			Module1.CreateTimeStamp(&stamp, timeStamp.ToUniversalTime().Ticks / 10000 - 62135596800000L);
			CmGenericMetaDataStreamPacket* packet = null;
			try
			{
				packet = Module1.CreateMetaDataPacket(&stamp, sequenceNumber, (_GenericMetaDataStreamStreamPacket_Types_e)packetType, data == null ? null : data.Data, data == null ? 0 : data.Length);
				// The packet is header and body: from the start of its buffer to the end of the body.
				CmGenericByteData* byteData = (CmGenericByteData*)packet;
				byte* start = Module1.GetByteDataBuffer(byteData);
				ulong length = (ulong)(Module1.GetByteDataPointer(byteData) - start) + Module1.GetByteDataLength(byteData);
				return new ReadOnlySharedBuffer((IntPtr)start, length);
			}
			finally
			{
				if (packet != null)
				{
					Module1.ReleaseMetaDataPacket(packet);
				}
				Module1.ReleaseTimeStamp(&stamp);
				GC.KeepAlive(data);
			}
		}
	}
}
