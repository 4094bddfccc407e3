/*
 * Builds a restricted metadata packet by passing the time stamp, the sequence number, the onvif
 * packet type and the stored template to CreateMetaDataStreamPacket.
 */
using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Platform.MediaProcessing
{
	public sealed partial class GenericMetaDataHelpers
	{
		private static ReadOnlySharedBuffer RestrictedMetadataPacketTemplate;

		public static ReadOnlySharedBuffer CreateRestrictedMetaDataPacket(DateTime timeStamp, ushort sequenceNumber)
		{
			return CreateMetaDataStreamPacket(timeStamp, sequenceNumber, GenericMetaDataStreamPacketTypes.onvif, RestrictedMetadataPacketTemplate);
		}
	}
}
