using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Class representing a list of recorders
	/// </summary>
	internal class RecorderCollection : IList<IRecorder>
	{
		ISystemInfo _systemInfo;
		List<IRecorder> _list = new List<IRecorder>();
		Dictionary<Guid, IRecorder> _recorders = new Dictionary<Guid, IRecorder>();

		internal RecorderCollection()
		{
		}

		internal RecorderCollection(ISystemInfo systemInfo)
		{
			_systemInfo = systemInfo;
			// With no configuration info the collection stays empty; CreateRecorderCollection
			// reads ConfigurationInfo without a null check, so calling it later needs the same
			// guard.
			if (_systemInfo.ConfigurationInfo != null)
				CreateRecorderCollection();
		}

		internal void CreateRecorderCollection()
		{
			foreach (VideoOS.Platform.SDK.Interface.IRecorderInfo recorderInfo in _systemInfo.ConfigurationInfo.Recorders)
			{
				IRecorder recorder = new Recorder(_systemInfo, recorderInfo);
				// A configuration listing the same recorder Guid twice keeps only the last entry,
				// placed at the end of the list, so the list and the Guid lookup stay one-to-one.
				if (_recorders.TryGetValue(recorder.Guid, out var old))
				{
					_list.Remove(old);
				}
				_list.Add(recorder);
				_recorders[recorder.Guid] = recorder;
			}
		}

		#region IList<IRecorder> Members

		// IList Members
		/// <summary>
		/// Returns the index of the item in the list
		/// </summary>
		/// <param name="item">the recorder {VideoOS.Platform.SDK.Config.IRecorder}</param>
		/// <returns>the recorder index</returns>
		public int IndexOf(IRecorder item)
		{
			return _list.IndexOf(item);
		}

		void IList<IRecorder>.Insert(int index, IRecorder item)
		{
			throw new NotSupportedException();
		}

		void IList<IRecorder>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns or sets the recorder at the specified
		/// </summary>
		/// <param name="index">sequence index</param>
		/// <returns>the recorder {VideoOS.Platform.SDK.Config.IRecorder}</returns>
		public IRecorder this[int index]
		{
			get { return _list[index]; }

			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Returns the recorder with specific id
		/// </summary>
		/// <param name="guid">recorder id</param>
		/// <returns>the recorder {VideoOS.Platform.SDK.Config.Recorder}</returns>
		public IRecorder this[Guid guid]
		{
			get
			{
				// An unknown Guid is logged and yields null rather than throwing, so callers must
				// check the result.
				if (_recorders.TryGetValue(guid, out var recorder))
				{
					return recorder;
				}

				EnvironmentManager.Instance.Log(true, "RecorderCollection", "Unknown recorder Guid: " + guid.ToString());
				return null;
			}
		}

		internal bool ContainsKey(Guid guid)
		{
			return _recorders.ContainsKey(guid);
		}

		// ICollection members
		/// <summary>
		/// Adds a recorder to the list
		/// </summary>
		/// <param name="recorder">the recorder {VideoOS.Platform.SDK.Config.Recorder}</param>
		public void Add(IRecorder recorder)
		{
			// Unlike CreateRecorderCollection, this does not remove an existing entry with the
			// same Guid: the list then holds both while the lookup points only to the new one.
			_list.Add(recorder);
			_recorders[recorder.Guid] = recorder;
		}

		void ICollection<IRecorder>.Clear()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Checks wather a recorder exist or not
		/// </summary>
		/// <param name="item">the recorder {VideoOS.Platform.SDK.Config.IRecorder}</param>
		/// <returns>true if exist</returns>
		public bool Contains(IRecorder item)
		{
			return _list.Contains(item);
		}

		void ICollection<IRecorder>.CopyTo(IRecorder[] array, int arrayIndex)
		{
			// Copies in list order, which is the order recorders were added or last replaced.
			_list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns the number of recorders
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// Reported as read-only to callers through the interface, although the public Add still
		/// appends.
		/// </summary>
		bool ICollection<IRecorder>.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection<IRecorder>.Remove(IRecorder item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns a IEnumerator
		/// </summary>
		/// <returns>IEnumerator</returns>
		public IEnumerator<IRecorder> GetEnumerator()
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
