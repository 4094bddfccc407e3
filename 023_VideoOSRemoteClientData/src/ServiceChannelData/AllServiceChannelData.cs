/*
 * Collects service-channel change notifications into one container, with one list per kind of
 * change: video walls, their monitors and presets, monitor views, view groups, views, view items,
 * view layouts and layout groups, retrieval tasks, recordings, recording server activation, edge
 * jobs, manual recording state and hardware moves. Every list starts empty, so a new instance can
 * be read and iterated without null checks. Except for RetrievalTaskDataEventArgs, each element
 * type derives from BaseChangedData, so most entries can be read through Id, ParentId and Action.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class AllServiceChannelData
    {
        /// <summary>
        /// The first nine lists have public setters, so a caller may swap in a whole list or assign
        /// null. Code that reads them after such an assignment cannot assume a non-null list.
        /// </summary>
        private List<VideoWallChangedData> _videoWallChanges = new List<VideoWallChangedData>();

        public List<VideoWallChangedData> VideoWallChanges
        {
            get { return _videoWallChanges; }
            set { _videoWallChanges = value; }
        }


        private List<VideoWallMonitorChangedData> _videoWallMonitorChanges = new List<VideoWallMonitorChangedData>();

        public List<VideoWallMonitorChangedData> VideoWallMonitorChanges
        {
            get { return _videoWallMonitorChanges; }
            set { _videoWallMonitorChanges = value; }
        }

        private List<VideoWallPresetChangedData> _videoWallPresetChanges = new List<VideoWallPresetChangedData>();

        public List<VideoWallPresetChangedData> VideoWallPresetChanges
        {
            get { return _videoWallPresetChanges; }
            set { _videoWallPresetChanges = value; }
        }

        /// <summary>
        /// Backs MonitorViewChanges; each entry keeps the view id as Id and the owning video wall
        /// id as ParentId.
        /// </summary>
        private List<MonitorViewChangedData> _monitorViewChanged = new List<MonitorViewChangedData>();

        public List<MonitorViewChangedData> MonitorViewChanges
        {
            get { return _monitorViewChanged; }
            set { _monitorViewChanged = value; }
        }

        private List<ViewGroupChangedData> _viewGroupChanges = new List<ViewGroupChangedData>();

        public List<ViewGroupChangedData> ViewGroupChanges
        {
            get { return _viewGroupChanges; }
            set { _viewGroupChanges = value; }
        }

        private List<ViewChangedData> _viewChanges = new List<ViewChangedData>();

        public List<ViewChangedData> ViewChanges
        {
            get { return _viewChanges; }
            set { _viewChanges = value; }
        }

        private List<ViewItemChangedData> _viewItemsChanges = new List<ViewItemChangedData>();

        public List<ViewItemChangedData> ViewItemsChanges
        {
            get { return _viewItemsChanges; }
            set { _viewItemsChanges = value; }
        }

        private List<ViewLayoutGroupChangedData> _viewLayoutGroupChanges = new List<ViewLayoutGroupChangedData>();

        public List<ViewLayoutGroupChangedData> ViewLayoutGroupChanges
        {
            get { return _viewLayoutGroupChanges; }
            set { _viewLayoutGroupChanges = value; }
        }

        private List<ViewLayoutChangedData> _viewLayoutChanges = new List<ViewLayoutChangedData>();

        public List<ViewLayoutChangedData> ViewLayoutChanges
        {
            get { return _viewLayoutChanges; }
            set { _viewLayoutChanges = value; }
        }

        /// <summary>
        /// From here on the lists are get-only properties over one fixed instance. Callers add to
        /// or clear the returned IList, and the reference does not change for the lifetime of the
        /// object.
        /// </summary>
        private IList<RetrievalTaskDataEventArgs> _retrievalTaskChanges = new List<RetrievalTaskDataEventArgs>();

        public IList<RetrievalTaskDataEventArgs> RetrievalTaskChanges
        {
            get { return _retrievalTaskChanges; }
        }

        /// <summary>
        /// Backs RecordingsChanges despite the field name; each entry carries the Updated action
        /// with a start and end time.
        /// </summary>
        private IList<RecordingsChangedData> _timelineChanges = new List<RecordingsChangedData>();

        public IList<RecordingsChangedData> RecordingsChanges
        {
            get { return _timelineChanges; }
        }

        private IList<RecordingServerActivatedData> _recordingServerActivated = new List<RecordingServerActivatedData>();

        public IList<RecordingServerActivatedData> RecordingServerActivated
        {
            get { return _recordingServerActivated; }
        }

        private IList<EdgeJobUpdatedData> _edgeJobUpdated = new List<EdgeJobUpdatedData>();

        public IList<EdgeJobUpdatedData> EdgeJobUpdated
        {
            get { return _edgeJobUpdated; }
        }

        private IList<ManualRecordingStateChangedData> _manualRecordingStateChanged = new List<ManualRecordingStateChangedData>();

        public IList<ManualRecordingStateChangedData> ManualRecordingStateChanged
        {
            get => _manualRecordingStateChanged;
        }

        private IList<HardwareMovedData> _hardwareMoved = new List<HardwareMovedData>();

        public IList<HardwareMovedData> HardwareMoved
        {
            get => _hardwareMoved;
        }
    }
}
