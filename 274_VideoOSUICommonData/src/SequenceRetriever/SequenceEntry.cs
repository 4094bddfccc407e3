/*
 * Holds immutable time records: a camera's recorded sequence, a device entry, and a plain interval
 * with begin, trigger and end times. Sequence entries decide duplication through their entries
 * when both have one, and otherwise through their own begin times.
 */
using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
	public class SequenceEntry : ISequenceEntry
	{
		public SequenceEntry(Guid cameraId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, IEntry entry)
		{
			CameraId = cameraId;
			TimeBegin = timeBegin;
			TimeTrigged = timeTrigged;
			TimeEnd = timeEnd;
			Entry = entry;
		}

		public Guid CameraId { get; private set; }
		public DateTime TimeBegin { get; private set; }
		public DateTime TimeTrigged { get; private set; }
		public DateTime TimeEnd { get; private set; }
		public IEntry Entry { get; private set; }
		public virtual bool IsDuplicate(ISequenceEntry sequenceEntry)
		{
			// This check only applies when both sides carry an entry; the entry's own, possibly
			// overridden, IsDuplicate then decides. Otherwise two sequences count as duplicates
			// when their begin times are equal.
			if (this.Entry != null && sequenceEntry.Entry != null)
				return this.Entry.IsDuplicate(sequenceEntry.Entry);
			return this.TimeBegin == sequenceEntry.TimeBegin;
		}
	}

	public class Entry : IEntry
	{
		public Entry(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd)
		{
			DeviceId = deviceId;
			TimeBegin = timeBegin;
			TimeTrigged = timeTrigged;
			TimeEnd = timeEnd;
		}

		public Guid DeviceId { get; private set; }
		public DateTime TimeBegin { get; private set; }
		public DateTime TimeTrigged { get; private set; }
		public DateTime TimeEnd { get; private set; }
		public virtual bool IsDuplicate(IEntry entry)
		{
			// Only TimeBegin is compared, so entries from different devices that start at the same
			// instant count as duplicates.
			return TimeBegin == entry.TimeBegin;
		}
	}

	public class Interval : IInterval
	{
		public Interval(DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd)
		{
			TimeBegin = timeBegin;
			TimeTrigged = timeTrigged;
			TimeEnd = timeEnd;
		}
		/// <summary>
		/// Copies the entry's three times; the entry's DeviceId is not kept.
		/// </summary>
		public Interval(IEntry entry) : this(entry.TimeBegin, entry.TimeTrigged, entry.TimeEnd)
		{
		}

		public DateTime TimeBegin { get; private set; }
		public DateTime TimeTrigged { get; private set; }
		public DateTime TimeEnd { get; private set; }
	}
}
