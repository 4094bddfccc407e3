/*
 * Holds batches of change records, one list per kind of change, for VideoWall items, views, view
 * layouts, recordings, edge jobs, manual recording state and hardware moves. The class has no
 * logic of its own: callers add records to the lists and read them back. The nine List properties
 * have public setters, so a caller can swap in a whole new list. The six IList properties are
 * get-only, so those lists stay the instances made when the object is built, and callers can only
 * change their contents. Every list starts empty and is not null unless a setter assigns null.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class AllServiceChannelData
    {
        /// <summary>
        /// These three lists hold the VideoWall change records: the wall itself, its monitors and
        /// its presets.
        /// </summary>
        private List<VideoWallChangedData> _videoWallChanges = new List<VideoWallChangedData>();
        private List<VideoWallMonitorChangedData> _videoWallMonitorChanges = new List<VideoWallMonitorChangedData>();
        private List<VideoWallPresetChangedData> _videoWallPresetChanges = new List<VideoWallPresetChangedData>();

        /// <summary>
        /// This field is exposed as MonitorViewChanges; the field name and the property name
        /// differ.
        /// </summary>
        private List<MonitorViewChangedData> _monitorViewChanged = new List<MonitorViewChangedData>();

        private List<ViewGroupChangedData> _viewGroupChanges = new List<ViewGroupChangedData>();

        private List<ViewChangedData> _viewChanges = new List<ViewChangedData>();

        private List<ViewItemChangedData> _viewItemsChanges = new List<ViewItemChangedData>();

        private List<ViewLayoutGroupChangedData> _viewLayoutGroupChanges = new List<ViewLayoutGroupChangedData>();

        private List<ViewLayoutChangedData> _viewLayoutChanges = new List<ViewLayoutChangedData>();

        /// <summary>
        /// The IList fields from here down have no property setter, so each reference is fixed for
        /// the life of the object.
        /// </summary>
        private IList<RetrievalTaskDataEventArgs> _retrievalTaskChanges = new List<RetrievalTaskDataEventArgs>();

        /// <summary>
        /// This field backs the RecordingsChanges property, even though the field is named for the
        /// timeline.
        /// </summary>
        private IList<RecordingsChangedData> _timelineChanges = new List<RecordingsChangedData>();

        private IList<RecordingServerActivatedData> _recordingServerActivated = new List<RecordingServerActivatedData>();

        private IList<EdgeJobUpdatedData> _edgeJobUpdated = new List<EdgeJobUpdatedData>();

        private IList<ManualRecordingStateChangedData> _manualRecordingStateChanged = new List<ManualRecordingStateChangedData>();

        private IList<HardwareMovedData> _hardwareMoved = new List<HardwareMovedData>();

        public List<VideoWallChangedData> VideoWallChanges
        {
            get { return _videoWallChanges; }
            // Assigning a new list replaces the reference. Code that still holds the old list
            // keeps adding to the old instance and won't see the new one.
            set { _videoWallChanges = value; }
        }

        public List<VideoWallMonitorChangedData> VideoWallMonitorChanges
        {
            get { return _videoWallMonitorChanges; }
            set { _videoWallMonitorChanges = value; }
        }

        public List<VideoWallPresetChangedData> VideoWallPresetChanges
        {
            get { return _videoWallPresetChanges; }
            set { _videoWallPresetChanges = value; }
        }

        public List<MonitorViewChangedData> MonitorViewChanges
        {
            get { return _monitorViewChanged; }
            set { _monitorViewChanged = value; }
        }

        public List<ViewGroupChangedData> ViewGroupChanges
        {
            get { return _viewGroupChanges; }
            set { _viewGroupChanges = value; }
        }

        public List<ViewChangedData> ViewChanges
        {
            get { return _viewChanges; }
            set { _viewChanges = value; }
        }

        public List<ViewItemChangedData> ViewItemsChanges
        {
            get { return _viewItemsChanges; }
            set { _viewItemsChanges = value; }
        }

        public List<ViewLayoutGroupChangedData> ViewLayoutGroupChanges
        {
            get { return _viewLayoutGroupChanges; }
            set { _viewLayoutGroupChanges = value; }
        }

        public List<ViewLayoutChangedData> ViewLayoutChanges
        {
            get { return _viewLayoutChanges; }
            set { _viewLayoutChanges = value; }
        }

        /// <summary>
        /// This property has no setter, so a caller cannot replace the list and can only add to it
        /// or remove from it.
        /// </summary>
        public IList<RetrievalTaskDataEventArgs> RetrievalTaskChanges
        {
            get { return _retrievalTaskChanges; }
        }

        public IList<RecordingsChangedData> RecordingsChanges
        {
            get { return _timelineChanges; }
        }

        public IList<RecordingServerActivatedData> RecordingServerActivated
        {
            get { return _recordingServerActivated; }
        }

        public IList<EdgeJobUpdatedData> EdgeJobUpdated
        {
            get { return _edgeJobUpdated; }
        }

        public IList<ManualRecordingStateChangedData> ManualRecordingStateChanged
        {
            get { return _manualRecordingStateChanged; }
        }

        public IList<HardwareMovedData> HardwareMoved
        {
            get { return _hardwareMoved; }
        }
    }
}
