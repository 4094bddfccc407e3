using System;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Interface;
namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Collection of speakers.
	/// </summary>
	class SpeakerCollection
	{
		private ISystemInfo _systemInfo;
		/// <summary>
		/// The list keeps insertion order for enumeration and the dictionary gives lookup by Guid.
		/// Every change must update both.
		/// </summary>
		private List<Speaker> _list = new List<Speaker>();
		private Dictionary<Guid, Speaker> _speakers = new Dictionary<Guid, Speaker>();

		/// <summary>
		/// Create a new empty collection.
		/// </summary>
		internal SpeakerCollection()
		{

		}

		/// <summary>
		/// Used to create a Speaker Collection from the recorder information
		/// </summary>
		/// <param name="systemInfo">The SystemInfo object</param>
		/// <param name="recorder">The recorder.</param>
		/// <param name="recorderInfo">The recoder info.</param>
		internal SpeakerCollection(ISystemInfo systemInfo, IRecorder recorder, IRecorderInfo recorderInfo)
		{
			_systemInfo = systemInfo;
			foreach (ISpeakerInfo o in recorderInfo.Speakers)
			{
				Speaker input = new Speaker(_systemInfo, recorder, o);
				// Duplicate Guids from the recorder are dropped, and the first occurrence is the
				// one kept.
				if (!_speakers.ContainsKey(input.Guid))
				{
					_list.Add(input);
					_speakers[input.Guid] = input;
				}
			}
		}

		/// <summary>
		/// Remove the specified item from the collection.
		/// </summary>
		/// <param name="item">The item.</param>
		internal void Remove(Speaker item)
		{
			// Removing a Speaker that isn't in the collection is a no-op for both containers.
			_list.Remove(item);
			_speakers.Remove(item.Guid);
		}

		/// <summary>
		/// Gets the <see cref="Speaker" /> object with the specified id.
		/// </summary>
		/// <value>Object whose Guid is the same as the id specified, or null if not present</value>
		public Speaker this[Guid id]
		{
			get
			{
				Speaker o;
				if (_speakers.TryGetValue(id, out o))
					return o;
				return null;
			}
		}

		/// <summary>
		/// Check if a specified Guid is contained in the collection.
		/// </summary>
		/// <param name="id">Guid to be checked.</param>
		/// <returns>true if contained in the collection.</returns>
		internal bool ContainsKey(Guid id)
		{
			return _speakers.ContainsKey(id);
		}
		/// <summary>
		/// Add a Speaker object.
		/// </summary>
		/// <param name="obj">The object to add.</param>
		internal void Add(Speaker obj)
		{
			// Unlike the constructor, Add does not check for duplicates. A repeated Guid appears
			// twice in the list, while the dictionary keeps only the newest object, and Remove
			// would drop only one list entry.
			_list.Add(obj);
			_speakers[obj.Guid] = obj;
		}

		/// <summary>
		/// Add objects from a SpeakerCollection object.
		/// </summary>
		/// <param name="collection">SpeakerCollection to take objects from.</param>
		internal void AddRange(SpeakerCollection collection)
		{
			// A null collection is ignored. Duplicates are added as in Add.
			if (collection != null)
				foreach (Speaker entry in collection)
				{
					_list.Add(entry);
					_speakers[entry.Guid] = entry;
				}
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An <see cref="IEnumerator{T}"/> object that can be used to iterate through the collection.</returns>
		public IEnumerator<Speaker> GetEnumerator()
		{
			// The enumerator comes from the live list, so adding or removing items while
			// enumerating throws.
			return _list.GetEnumerator();
		}
	}
}
