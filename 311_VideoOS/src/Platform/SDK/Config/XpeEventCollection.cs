using System;
using System.Collections.Generic;
using System.Xml;

using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// A collection of XpeEvent
	/// </summary>
	public class XpeEventCollection : IList<XpeEvent>
	{
		#region Private fields
		private ISystemInfo _systemInfo;
		private List<XpeEvent> _list = new List<XpeEvent>();
		private Dictionary<System.Guid, XpeEvent> _events = new Dictionary<System.Guid, XpeEvent>();
		
		internal Dictionary<System.Guid, InputEvent> InputEvents = new Dictionary<Guid, InputEvent>();
		#endregion

		#region Internal constructors
		internal XpeEventCollection()
		{
		}

		internal XpeEventCollection(ISystemInfo systemInfo)
		{
			_systemInfo = systemInfo;
			// Without configuration data the collection stays empty.
			if (_systemInfo.ConfigurationInfo != null)
			{
				CreateXpeEventCollection();
			}
		}

		internal XpeEventCollection(ISystemInfo systemInfo, XmlElement node)
		{
			_systemInfo = systemInfo;
			XmlNodeList eventList = node.SelectNodes(".//event");

			foreach (XmlElement eventNode in eventList)
			{
				// Check if the user has permission to events
				XmlNode nd = eventNode.ParentNode.ParentNode;
				if (nd != null)
				{
					XmlNode userRights = nd.SelectSingleNode("userrights");
					// Events whose grandparent has no userrights element are skipped entirely, not
					// treated as allowed.
					if (userRights != null)
					{
						bool allowed = true;
						XmlElement events = userRights["events"];
						if (events != null)
						{
							// Any text other than "yes" (case-insensitive) denies access; a
							// missing events element leaves access allowed.
							allowed = events.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
						}

						if (allowed)
						{
							IRecorder recorder = null;
							// For a camera owner the recorder comes from the camera looked up by
							// the owner's guid; for any other owner that guid is taken as a
							// recorder id.
							if (nd.Name == "camera")
							{
								ICamera cam = systemInfo.Cameras[new System.Guid(nd.SelectSingleNode("guid").InnerText)];
								recorder = cam.Recorder;
							}
							else
							{
								XmlNode nodeInput = eventNode.ParentNode.ParentNode;
								System.Guid id = new System.Guid(nodeInput.SelectSingleNode("guid").InnerText);
								recorder = _systemInfo.Recorders[id];
							}
							// Events whose recorder cannot be resolved are logged and dropped
							// rather than added.
							if (recorder != null)
							{
								XpeEvent xpeEvent = new XpeEvent(_systemInfo, eventNode, recorder);
								AddEvent(xpeEvent);
							}
							else
							{
								EnvironmentManager.Instance.Log(true, "EventCollection", "Unable to add event, unknown Recorder for:" + eventNode.InnerText);
							}
						}
					}
				}
			}
		}

		internal XpeEventCollection(ISystemInfo systemInfo, XmlElement node, IRecorder recorder)
		{
			_systemInfo = systemInfo;
			XmlNodeList eventList = node.SelectNodes(".//event");

			foreach (XmlElement eventNode in eventList)
			{
				XpeEvent xpeEvent = new XpeEvent(_systemInfo, eventNode, recorder);

				// Only events whose own recorder matches the given recorder are kept, even when
				// the XML holds events of other recorders.
				if (xpeEvent.Recorder != null && xpeEvent.Recorder.Guid == recorder.Guid)
				{
					// Check if the user has permission to events
					XmlNode nesting = eventNode.ParentNode.ParentNode;
					if (nesting != null)
					{
						XmlNode userRights = nesting.SelectSingleNode("userrights");
						if (userRights != null)
						{
							bool allowed = true;
							XmlElement events = userRights["events"];
							if (events != null)
							{
								allowed = events.InnerText.Equals("yes", StringComparison.InvariantCultureIgnoreCase);
							}

							if (allowed)
							{
								AddEvent(xpeEvent);
							}
						}
					}
				}
			}
		}

		internal XpeEventCollection(ISystemInfo systemInfo, XmlElement node, ICamera camera)
		{
			_systemInfo = systemInfo;
			// Only events directly under this node's events child are read, and no user-rights
			// check is made here.
			XmlNodeList eventList = node.SelectNodes("./events/event");

			foreach (XmlElement eventNode in eventList)
			{
				XpeEvent xpeEvent = new XpeEvent(_systemInfo, eventNode, camera.Recorder);

				AddEvent(xpeEvent);
			}
		}

		internal XpeEventCollection(ISystemInfo systemInfo, IRecorderInfo recorderInfo)
		{
			_systemInfo = systemInfo;
			foreach (IEventTypeInfo eventType in _systemInfo.ConfigurationInfo.EventTypes)
			{
				XpeEvent xpeEvent = new XpeEvent(_systemInfo, eventType);
				// From configuration, only manual events of the given recorder are kept; every
				// input of that recorder is still registered.
				if (xpeEvent.Recorder != null &&
					xpeEvent.Recorder.Guid == recorderInfo.RecorderId &&
					xpeEvent.EventType == "Manual")
				{
					AddEvent(xpeEvent);
				}
			}

			foreach (IInputInfo inputInfo in recorderInfo.Inputs)
			{
				// Inputs are keyed by device id, so a repeated id keeps the last input seen.
				InputEvents[inputInfo.DeviceId] = new InputEvent(inputInfo.DeviceId, inputInfo.Name, inputInfo.RecorderId);
			}
		}
		#endregion

		#region Internal methods
		internal void CreateXpeEventCollection()
		{
			// Every configured event type is added, with no recorder or permission filter.
			foreach (IEventTypeInfo eventType in _systemInfo.ConfigurationInfo.EventTypes)
			{
				XpeEvent xpeEvent = new XpeEvent(_systemInfo, eventType);
				AddEvent(xpeEvent);
			}

			// Inputs of all recorders share one map, so a device id seen on two recorders keeps
			// the later one.
			foreach (IRecorderInfo recorderInfo in _systemInfo.ConfigurationInfo.Recorders)
			{
				foreach (IInputInfo inputInfo in recorderInfo.Inputs)
				{
					InputEvents[inputInfo.DeviceId] = new InputEvent(inputInfo.DeviceId, inputInfo.Name, inputInfo.RecorderId);
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown id instead of throwing.
		/// </summary>
		internal InputEvent InputEvent(System.Guid id)
		{
			if (InputEvents.ContainsKey(id))
				return InputEvents[id];

			return null;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Duplicates by Guid are not fully replaced: the old entry leaves only the id map, while
		/// _list keeps both. So Count and enumeration include every added event, but this[Guid]
		/// returns only the last one added with that Guid.
		/// </summary>
		private void AddEvent(XpeEvent even)
		{
			// Overwrite events with the same guid
			if (_events.ContainsKey(even.Guid))
			{
				_events.Remove(even.Guid);
			}
			_list.Add(even);
			_events[even.Guid] = even;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1"></see>.
		/// </summary>
		/// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.IList`1"></see>.</param>
		/// <returns>
		/// The index of item if found in the list; otherwise, -1.
		/// </returns>
		public int IndexOf(XpeEvent item)
		{
			// IndexOf and Contains search the list, so they can find an event that an event with
			// the same Guid has hidden from this[Guid].
			return _list.IndexOf(item);
		}

		/// <summary>
		/// This operation is not supported for this collection
		/// </summary>
		void IList<XpeEvent>.Insert(int index, XpeEvent item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This operation is not supported for this collection
		/// </summary>
		void IList<XpeEvent>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		public XpeEvent this[int index]
		{
			get { return _list[index]; }
			// The collection is read-only; setters, Insert, Add, Clear and Remove all throw
			// NotSupportedException.
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Get an event by its guid
		/// </summary>
		public XpeEvent this[Guid id]
		{
			// Throws KeyNotFoundException for an unknown id; use ContainsKey first when the id may
			// be absent.
			get { return _events[id]; }
		}
		#endregion

		#region ICollection<XpeEvent> Members

		void ICollection<XpeEvent>.Add(XpeEvent item)
		{
			throw new NotSupportedException();
		}

		void ICollection<XpeEvent>.Clear()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"></see> contains a specific value.
		/// </summary>
		/// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.</param>
		/// <returns>
		/// true if item is found in the <see cref="T:System.Collections.Generic.ICollection`1"></see>; otherwise, false.
		/// </returns>
		public bool Contains(XpeEvent item)
		{
			return _list.Contains(item);
		}

		/// <summary>
		/// Check if there is an XpeEvent for this key
		/// </summary>
		internal bool ContainsKey(Guid id)
		{
			return _events.ContainsKey(id);
		}

		void ICollection<XpeEvent>.CopyTo(XpeEvent[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}
		#endregion

		#region Public Count, IsReadOnly, Remove

		/// <summary>
		/// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
		/// </summary>
		/// <returns>
		/// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
		/// </returns>
		public int Count
		{
			get { return _list.Count; }
		}

		bool ICollection<XpeEvent>.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection<XpeEvent>.Remove(XpeEvent item)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region IEnumerable<XpeEvent> Members

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
		/// </returns>
		public IEnumerator<XpeEvent> GetEnumerator()
		{
			return _list.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.
		/// </returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}
		#endregion
	}
}
