/*
 * Turns an SDK EventData into a flat sequence record. The record serializes through its DataMember
 * properties, and COM clients read it through IRecordingSequence, which exposes both Guid ids as
 * strings via GuidHelper. Any part the event lacks keeps its default value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using VideoOS.Platform.Data;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// A recording sequence of a device as the SDK's sequence data source reports it: its event's id,
	/// name and class, the source, and when it starts, happens and ends.
	/// </summary>
	[ComVisible(true)]
	[Guid("d2b84f17-5e3a-4c69-a8f0-6c1e9b7d3a25")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IRecordingSequence))]
	[DataContract]
	public class RecordingSequence : IRecordingSequence
	{
		/// <summary>
		/// A public parameterless constructor lets COM clients and deserialization create an empty
		/// instance.
		/// </summary>
		public RecordingSequence()
		{
		}

		internal RecordingSequence(EventData data)
		{
			var header = data.EventHeader;
			// Without a header, Id and SourceId stay Guid.Empty, Name and Class stay null, and
			// EventTime stays DateTime.MinValue.
			if (header != null)
			{
				Id = header.ID;
				Name = header.Name;
				Class = header.Class;
				EventTime = header.Timestamp;
				// SourceId is set only when both the source and its FQID exist.
				if (header.Source != null && header.Source.FQID != null)
					SourceId = header.Source.FQID.ObjectId;
			}
			// The sequence times are read independently of the header, so either part can be
			// missing alone.
			if (data.EventSequence != null)
			{
				StartTime = data.EventSequence.StartDateTime;
				EndTime = data.EventSequence.EndDateTime;
			}
		}

		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public String Name { get; set; }

		[DataMember]
		public String Class { get; set; }

		[DataMember]
		public Guid SourceId { get; set; }

		[DataMember]
		public DateTime StartTime { get; set; }

		[DataMember]
		public DateTime EventTime { get; set; }

		[DataMember]
		public DateTime EndTime { get; set; }

		[DataMember]
		public Int32 NumImages { get; set; }

		/// <summary>
		/// COM callers see the Guid as a string, and their string is converted back on set.
		/// </summary>
		string IRecordingSequence.Id
		{
			get { return GuidHelper.ToString(Id); }
			set { Id = GuidHelper.FromString(value); }
		}

		string IRecordingSequence.SourceId
		{
			get { return GuidHelper.ToString(SourceId); }
			set { SourceId = GuidHelper.FromString(value); }
		}
	}
}
