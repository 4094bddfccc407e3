/*
 * Keeps the user-defined events of a whole system or of one recorder, together with an index of
 * input events. Events are held twice: in _list for order and indexing, and in _events for lookup
 * by Guid. AddEvent and Remove keep both stores in step, and InputEvents maps each input device id
 * to an InputEvent. The public IList and ICollection mutators throw NotSupportedException, so
 * changes go through the internal AddEvent, AddRange and Remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Interface;
#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Config
{
    class UserDefinedEventCollection : IList<UserDefinedEvent>, ICollection<UserDefinedEvent>
    {
        /// <summary>
        /// Stays null after the parameterless constructor, which leaves every store empty.
        /// </summary>
        private ISystemInfo _systemInfo;

        private List<UserDefinedEvent> _list = new List<UserDefinedEvent>();
        private Dictionary<Guid, UserDefinedEvent> _events = new Dictionary<Guid, UserDefinedEvent>();

        /// <summary>
        /// Keyed by input DeviceId. A later input with the same id overwrites the earlier one.
        /// </summary>
        internal Dictionary<Guid, InputEvent> InputEvents = new Dictionary<Guid, InputEvent>();

        #region internal methods

        internal UserDefinedEventCollection()
        {
        }

        internal UserDefinedEventCollection(ISystemInfo systemInfo)
        {
            _systemInfo = systemInfo;

            // Without ConfigurationInfo nothing is loaded, not even InputEvents.
            if (_systemInfo.ConfigurationInfo != null)
                CreateUserDefinedEventCollection();
            
        }

        /// <summary>
        /// Each argument is checked first, and a null one throws ArgumentNullException before any
        /// state is set.
        /// </summary>
        internal UserDefinedEventCollection(ISystemInfo systemInfo, IRecorder recorder, Interface.IRecorderInfo recorderInfo)
        {
            if (systemInfo == null)
                throw new ArgumentNullException("systemInfo");
            if (recorder == null)
                throw new ArgumentNullException("recorder");
            if (recorderInfo == null)
                throw new ArgumentNullException("recorderInfo");

            _systemInfo = systemInfo;

            if (_systemInfo.ConfigurationInfo != null)
            {
                foreach (IEventTypeInfo eventTypeInfo in _systemInfo.ConfigurationInfo.EventTypes)
                {
                    UserDefinedEvent uEvent = new UserDefinedEvent(_systemInfo, recorder, eventTypeInfo);
                    // UserDefinedEvent always sets EventType to "Manual" and Recorder to the
                    // recorder passed in. This test therefore comes down to recorder.Guid matching
                    // recorderInfo.RecorderId, which admits every event type or none.
                    if (uEvent.Recorder != null && uEvent.Recorder.Guid == recorderInfo.RecorderId && uEvent.EventType == "Manual")
                        AddEvent(uEvent);
                }
            }
            // Inputs come from recorderInfo itself, so they load even without ConfigurationInfo. A
            // null Inputs is skipped.
            if (recorderInfo.Inputs != null)
            {
                foreach (Interface.IInputInfo inputInfo in recorderInfo.Inputs)
                {
                    InputEvents[inputInfo.DeviceId] = new InputEvent(inputInfo.DeviceId, inputInfo.Name, inputInfo.RecorderId);
                }
            }
        }

        /// <summary>
        /// Adds every event type with no recorder attached, then the inputs of every recorder in
        /// the configuration.
        /// </summary>
        private void CreateUserDefinedEventCollection()
        {
            foreach (IEventTypeInfo eventTypeInfo in _systemInfo.ConfigurationInfo.EventTypes)
            {
                UserDefinedEvent uEvent = new UserDefinedEvent(_systemInfo, null, eventTypeInfo); 
                AddEvent(uEvent);
            }
            foreach (IRecorderInfo recorderInfo in _systemInfo.ConfigurationInfo.Recorders)
            {
                foreach (IInputInfo inputInfo in recorderInfo.Inputs)
                {
                    InputEvents[inputInfo.DeviceId] = new InputEvent(inputInfo.DeviceId, inputInfo.Name, inputInfo.RecorderId);
                }
            }
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown id.
        /// </summary>
        internal InputEvent InputEvent(Guid id)
        {
            if (InputEvents.TryGetValue(id, out var result))
                return result;
            return null;
        }


        /// <summary>
        /// Replaces any event with the same Guid: the old one is removed from both stores and the
        /// new one appended. A replaced event therefore moves to the end of _list.
        /// </summary>
        internal void AddEvent(UserDefinedEvent even)
        {
            if (_events.Remove(even.Guid))
            {
                foreach (UserDefinedEvent i in _list)
                {
                    if (i.Guid == even.Guid)
                    {
                        _list.Remove(i);
                        break;
                    }
                }
            }
            _list.Add(even);
            _events[even.Guid] = even;
        }

        /// <summary>
        /// Unlike AddEvent, this appends without replacing. An event whose Guid is already present
        /// is added to _list again, and _events then maps that Guid to the newer one.
        /// </summary>
        internal void AddRange(UserDefinedEventCollection collection)
        {
            foreach (UserDefinedEvent i in collection)
            {
                _list.Add(i);
                _events[i.Guid] = i;
            }
        }
        #endregion

        #region IList<UserDefinedEvent> Members

        public int IndexOf(UserDefinedEvent item)
        {
            return _list.IndexOf(item);
        }

        void IList<UserDefinedEvent>.Insert(int index, UserDefinedEvent item)
        {
            throw new NotSupportedException();
        }

        void IList<UserDefinedEvent>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the item from _list and its Guid from _events. An item not in _list leaves _list
        /// unchanged.
        /// </summary>
        internal void Remove(UserDefinedEvent item)
        {
            _list.Remove(item);
            _events.Remove(item.Guid);
        }

        public UserDefinedEvent this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Lookup goes through _events, and an unknown id gives null. The int indexer instead
        /// throws for an index out of range.
        /// </summary>
        public UserDefinedEvent this[Guid id]
        {
            get
            {
                if (_events.TryGetValue(id, out var result))
                    return result;
                return null;
            }
        }

        #endregion

        #region ICollection<UserDefinedEvent> Members

        /// <summary>
        /// These explicit mutators throw. Use AddEvent, AddRange or Remove instead.
        /// </summary>
        void ICollection<UserDefinedEvent>.Add(UserDefinedEvent item)
        {
            throw new NotSupportedException();
        }

        void ICollection<UserDefinedEvent>.Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(UserDefinedEvent item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Checks the Guid index only, not _list.
        /// </summary>
        internal bool ContainsKey(Guid id)
        {
            return _events.ContainsKey(id);
        }

        void ICollection<UserDefinedEvent>.CopyTo(UserDefinedEvent[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        bool ICollection<UserDefinedEvent>.IsReadOnly
        {
            get { return true; }
        }

        bool ICollection<UserDefinedEvent>.Remove(UserDefinedEvent item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<UserDefinedEvent> Members

        /// <summary>
        /// Yields events in _list order, with replaced events at the end.
        /// </summary>
        public IEnumerator<UserDefinedEvent> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }
}
