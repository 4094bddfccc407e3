using System;
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Class representing a list of Sequences
	/// </summary>
	public class SequenceCollection : IList<Sequence>
	{
		private List<Sequence> _list = new List<Sequence>();

		internal void CreateSequenceCollection(VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceEntry[] sequences)
		{
			// A null array throws here; an empty one leaves the collection unchanged, and repeated
			// calls append rather than replace.
			foreach (VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceEntry sequenceEntry in sequences)
			{
				// All three times are forced to UTC before storage, so consumers can compare them
				// without checking Kind.
				Sequence sequence = new Sequence(EnsureUtc(sequenceEntry.TimeBegin), EnsureUtc(sequenceEntry.TimeTrigged), EnsureUtc(sequenceEntry.TimeEnd));

				_list.Add(sequence);
			}
		}

		/// <summary>
		/// A Local or Unspecified value is shifted from local time by ToUniversalTime; only a value
		/// already marked Utc keeps its ticks unchanged.
		/// </summary>
		private static DateTime EnsureUtc(DateTime time)
		{
			if (time.Kind == DateTimeKind.Utc)
				return new DateTime(time.Ticks, DateTimeKind.Utc);

			return new DateTime(time.ToUniversalTime().Ticks, DateTimeKind.Utc);
		}

		#region IList<Sequence> Members

		/// <summary>
		/// Returns the index of the item in the list
		/// </summary>
		/// <param name="item">the sequence {VideoOS.Platform.SDK.Config.Sequence}</param>
		/// <returns>the sequence index</returns>
		public int IndexOf(Sequence item)
		{
			return _list.IndexOf(item);
		}

		void IList<Sequence>.Insert(int index, Sequence item)
		{
			throw new NotSupportedException();
		}

		void IList<Sequence>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns or sets the sequence at the specified
		/// </summary>
		/// <param name="index">sequence index</param>
		/// <returns>the sequence {VideoOS.Platform.SDK.Config.Sequence}</returns>
		public Sequence this[int index]
		{
			get { return _list[index]; }

			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Adds a sequence to the list
		/// </summary>
		/// <param name="item">the sequence {VideoOS.Platform.SDK.Config.Sequence}</param>
		void ICollection<Sequence>.Add(Sequence item)
		{
			_list.Add(item);
		}

		void ICollection<Sequence>.Clear()
		{
			_list.Clear();
		}

		internal void AddRange(List<Sequence> range)
		{
			_list.AddRange(range);
		}

		/// <summary>
		/// Checks wather a sequence exist or not
		/// </summary>
		/// <param name="item">the sequence {VideoOS.Platform.SDK.Config.Sequence}</param>
		/// <returns>true if exist</returns>
		public bool Contains(Sequence item)
		{
			return _list.Contains(item);
		}

		void ICollection<Sequence>.CopyTo(Sequence[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns the number of sequences
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// Claims read-only even though the interface Add, Clear and the internal AddRange and
		/// Remove still change the list.
		/// </summary>
		bool ICollection<Sequence>.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection<Sequence>.Remove(Sequence item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Removes by position; an index outside the list throws ArgumentOutOfRangeException.
		/// </summary>
		internal void Remove(int index)
		{
			_list.RemoveAt(index);
		}

		/// <summary>
		/// Returns a IEnumerator
		/// </summary>
		/// <returns>IEnumerator</returns>
		public IEnumerator<Sequence> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion
	}
}
