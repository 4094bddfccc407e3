/*
 * Code-behind for a timeline control shown inside a view. Init builds a SmartClientTimelineHelper
 * around the _timeline control, the workroom and the workroom's browse controller, then applies
 * the current mode. SetCameras gives the helper the selected camera and the camera list. Setting
 * TimelineMode switches the control between a live layout (Minimal) and a playback layout (Full).
 * Speed, span and selection pass straight through to _timeline. SetCameras and Close use the
 * helper, so Init must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.RemoteClient.Application.UI.Timeline.resources;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Extensions;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Interaction logic for EmbeddedViewTimeline.xaml
    /// </summary>
    public partial class EmbeddedViewTimeline
    {
        private VideoOS.Platform.Client.TimelineMode _timelineMode;
        private SmartClientTimelineHelper _smartClientTimelineHelper;

        public VideoOS.Platform.Client.TimelineMode TimelineMode
        {
            get { return _timelineMode; }
            set
            {
                // Setting the same mode again does not reapply the layout.
                if (Equals(_timelineMode, value)) return;
                _timelineMode = value;
                // Uses only _timeline, which exists after InitializeComponent, so the mode can be
                // set before Init; Init applies it again.
                UpdateTimeline();
            }
        }

        public TimeSpan TimelineSpan
        {
            get { return _timeline.Span; }
            set
            {
                if (Equals(_timeline.Span, value)) return;
                _timeline.Span = value;
            }
        }

        internal DateTime SelectionFromTime
        {
            get { return _timeline.SelectionFromTime; }
        }

        internal DateTime SelectionToTime
        {
            get { return _timeline.SelectionToTime; }
        }

        internal Guid SelectedCamera { get; private set; }
        internal IEnumerable<Guid> CameraIds { get; private set; }

        public EmbeddedViewTimeline()
        {
            InitializeComponent();
        }


        internal void Init([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            _smartClientTimelineHelper = new SmartClientTimelineHelper();
            // The feature modes are positional. Unlike IndependentPlaybackTimeline, the fifth
            // argument here is FollowOption rather than Disabled, and the browse controller comes
            // from the workroom.
            _smartClientTimelineHelper.Init(_timeline, workroom, workroom.BrowseController, FeatureMode.FollowOption, FeatureMode.Disabled, FeatureMode.Disabled,
                FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.FollowOption, FeatureMode.Disabled, FeatureMode.FollowOption);

            UpdateTimeline();
        }

        internal void SetCameras(Guid selectedCamera, IEnumerable<Guid> cameraIds)
        {
            // The copy enumerates cameraIds only once. CameraIds exposes the copy, so later
            // changes to the caller's collection do not show here.
            var cameraIdsList = new List<Guid>(cameraIds);
            SelectedCamera = selectedCamera;
            CameraIds = cameraIdsList;

            string allCamerasLabel = string.Empty;
            // With one camera, the label stays empty and the all-cameras feature is Disabled. With
            // two or more, the label is the selected camera's name, or empty if the server
            // configuration does not find that camera.
            if (cameraIdsList.Count() > 1)
            {
                Camera selectedCameraObject = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(selectedCamera);
                if (selectedCameraObject != null)
                {
                    allCamerasLabel = selectedCameraObject.Name;
                }
            }

            // The selected camera is always passed as a one-item list, next to the full list for
            // the all-cameras row.
            _smartClientTimelineHelper.SetDevices(new List<Guid> { selectedCamera }, cameraIdsList, allCamerasLabel, Strings.AllCamerasTimelineLabel, true);
            _smartClientTimelineHelper.AllCamerasTimelineFeatureMode = cameraIdsList.Count() > 1 ? FeatureMode.Available : FeatureMode.Disabled;
        }

        /// <summary>
        /// Minimal is the live timeline and Full the playback timeline; any other mode leaves the timeline settings as they were.
        /// </summary>
        private void UpdateTimeline()
        {
            switch (TimelineMode)
            {
                case Platform.Client.TimelineMode.Minimal:
                    _timeline.TimelineAreaDisplayMode = TimelineAreaDisplayMode.LiveIndicationArea;
                    _timeline.ShowTimelineAreaPlaybackControl = true;
                    _timeline.ShowControlsAreaUpper = _timeline.ShowControlsAreaLower = false;
                    _timeline.ShowSetupControl = false;
                    _timeline.UserSelectionControlEnabled = false;
                    break;
                case Platform.Client.TimelineMode.Full:
                    _timeline.TimelineAreaDisplayMode = TimelineAreaDisplayMode.PlaybackControlsArea;
                    _timeline.ShowTimelineAreaPlaybackControl = false;
                    _timeline.ShowControlsAreaUpper = _timeline.ShowControlsAreaLower = true;
                    _timeline.ShowSetupControl = false;
                    _timeline.UserSelectionControlEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Get or set the current playback speed
        /// </summary>
        public double PlaybackSpeed
        {
            get { return _timeline.PlaybackSpeed; }
            set { _timeline.PlaybackSpeed = value; }
        }

        /// <summary>
        /// Sets the user selection on the timeline to the specified time interval.
        /// Only applies in playback timeline mode.
        /// </summary>
        /// <param name="from">selection start time</param>
        /// <param name="to">selection end time</param>
        public void SetTimeSelection(DateTime from, DateTime to)
        {
            // The selection can only be set in Full mode. SelectionState is enabled after both
            // bounds are set.
            if (_timelineMode != Platform.Client.TimelineMode.Full) return;
            _timeline.SelectionFromTime = from;
            _timeline.SelectionToTime = to;
            _timeline.SelectionState = SelectionState.Enabled;
        }

        public void Close()
        {
            // _smartClientTimelineHelper is null until Init has run.
            _smartClientTimelineHelper.Close();
        }
    }
}
