/*
 * Keeps a hashtable of recorder entries keyed by each entry's Guid, as a serializable state
 * object. AddRecorder and RemoveRecorder both bump the inherited SequenceNumber before they change
 * the table, so every change made through them shows up in sequence-number comparisons.
 */
using System;
using System.Collections;

namespace VideoOS.Common.Integration.ServiceController
{
    [Serializable]
    public class RecorderEntry
    {
        Guid _guid;

        public Guid Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        } // Guid

        string _uri;
        public string Uri
        {
            get
            {
                return _uri;
            }
            set
            {
                _uri = value;
            }
        } // Uri

        string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        } // DisplayName
    } // RecorderEntry

    [Serializable]
    public class RecorderStatistics : StateObjectBase
    {
        Hashtable _recorders = new Hashtable();

        /// <summary>
        /// Returns the live table; changes made directly through it do not bump SequenceNumber.
        /// </summary>
        public Hashtable Recorders
        {
            get
            {
                return _recorders;
            }
        } // Recorders

        public void AddRecorder(RecorderEntry entry)
        {
            if(entry == null)
                throw new ArgumentNullException("entry");
            SequenceNumber++;
            // Indexer assignment replaces an existing entry with the same Guid, where
            // Hashtable.Add would throw.
            _recorders[entry.Guid] = entry;
        } // AddRecorder

        public void RemoveRecorder(RecorderEntry entry)
        {
            if(entry == null)
                throw new ArgumentNullException("entry");
            // Bumped even when no entry with that Guid exists, because Hashtable.Remove silently
            // ignores missing keys.
            SequenceNumber++;
            _recorders.Remove(entry.Guid);
        } // RemoveRecorder
    }
}
