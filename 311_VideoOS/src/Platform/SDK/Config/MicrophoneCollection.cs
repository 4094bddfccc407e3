using System;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Collection of microphones, in the order they were added and by id.
	/// </summary>
	internal class MicrophoneCollection
	{
		private List<IMicrophone> _list = new List<IMicrophone>();
		private Dictionary<Guid, IMicrophone> _microphones = new Dictionary<Guid, IMicrophone>();

		/// <summary>
		/// Create a new empty collection.
		/// </summary>
		internal MicrophoneCollection()
		{
		}

		/// <summary>
		/// Gets the microphone with the specified id, or null if not present.
		/// </summary>
		public IMicrophone this[Guid id]
		{
			get
			{
				IMicrophone o;
				if (_microphones.TryGetValue(id, out o))
					return o;
				return null;
			}
		}

		internal bool ContainsKey(Guid id)
		{
			return _microphones.ContainsKey(id);
		}

		internal void Add(IMicrophone obj)
		{
			_list.Add(obj);
			_microphones[obj.Guid] = obj;
		}

		internal void Remove(IMicrophone item)
		{
			_list.Remove(item);
			_microphones.Remove(item.Guid);
		}

		public IEnumerator<IMicrophone> GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}
}
