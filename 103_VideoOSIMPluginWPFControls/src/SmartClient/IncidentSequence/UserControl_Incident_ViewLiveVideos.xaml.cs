/*
 * Shows one incident's details and a sorted list of its video clips, and plays back the recorded
 * video of whichever clip is current in an image viewer driven by a playback controller. Assigning
 * the clip list rebinds a resource-defined collection view, sorts it and subscribes to its
 * current-item changes. Each change reconfigures the viewer for the clip's camera, switches the
 * environment to playback mode, marks the clip's time range and jumps to its start. The viewer and
 * the playback bar share one controller, identified by _playbackFQID, until ReleaseResources frees
 * both. Property setters raise PropertyChanged so XAML bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.Enums;
using VideoOS.IM.Plugin.WPFControls.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using JetBrains.Annotations;
using Component = System.ComponentModel.Component;
using EnvironmentManager = VideoOS.Platform.EnvironmentManager;
using Mode = VideoOS.Platform.Mode;
using Path = System.IO.Path;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentSequence {
    /// <summary>
    /// Interaction logic for UserControl_Incident_ViewLiveVideos.xaml
    /// </summary>
    public partial class UserControl_Incident_ViewLiveVideos : UserControl, INotifyPropertyChanged {
        private CollectionViewSource _activeIncidentCollectionViewSource;

        public CollectionViewSource ActiveIncidentCollectionViewSource {
            get => _activeIncidentCollectionViewSource;
            set {
                if (_activeIncidentCollectionViewSource != value) {
                    _activeIncidentCollectionViewSource = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DtoIncident _activeIncident;

        public DtoIncident ActiveIncident {
            get => _activeIncident;
            set {
                if (_activeIncident != value) {
                    _activeIncident = value;

                    // The view source is looked up in the control's resources on every change; if
                    // the key is missing, the indexer yields null and only the property
                    // notification below runs.
                    ActiveIncidentCollectionViewSource = (CollectionViewSource)Resources["dtoIncidentViewSource"];

                    if (ActiveIncidentCollectionViewSource != null) {
                        // A null incident hides the details box and binds an empty list rather
                        // than null, so the bound view shows no stale incident.
                        if (_activeIncident == null) {
                            this.groupBox_incidentDetails.Visibility = Visibility.Hidden;
                            ActiveIncidentCollectionViewSource.Source = new List<DtoIncident>();
                        } else {
                            this.groupBox_incidentDetails.Visibility = Visibility.Visible;
                            // The single incident is wrapped in a one-element list because the
                            // view source needs a collection; the view's current item is then that
                            // incident.
                            ActiveIncidentCollectionViewSource.Source = new List<DtoIncident>() { _activeIncident };
                        }
                    }

                    NotifyPropertyChanged();

                }
            }
        }

        private CollectionViewSource _videoClipsCollectionView;

        public CollectionViewSource VideoClipsCollectionView {
            get => _videoClipsCollectionView;
            set {
                if (_videoClipsCollectionView != value) {
                    _videoClipsCollectionView = value;
                    NotifyPropertyChanged();

                }
            }
        }

        private List<DtoIncidentSequence> _activeVideoClips;

        public List<DtoIncidentSequence> ActiveVideoClips {
            get => _activeVideoClips;
            set {
                if (_activeVideoClips != value) {
                    _activeVideoClips = value;
                    // The handler is detached before rebinding because the same resource view
                    // source is fetched again; without this, each assignment would add one more
                    // subscription and every selection would reload the camera repeatedly.
                    if (VideoClipsCollectionView?.View != null) {
                        VideoClipsCollectionView.View.CurrentChanged -= View_CurrentChanged;
                    }
                    VideoClipsCollectionView = (CollectionViewSource)Resources["dtoIncidentSequenceViewSource"];

                    if (VideoClipsCollectionView != null) {
                        // A null list is bound as an empty list, so the sort and current-item code
                        // below always has a View to work on.
                        VideoClipsCollectionView.Source = _activeVideoClips ?? new List<DtoIncidentSequence>();

                        // Sorts are cleared first so repeated assignments do not stack duplicates.
                        // Id breaks ties: clips (Order 2, Id 5), (1, 9), (2, 3) sort as (1, 9),
                        // (2, 3), (2, 5).
                        VideoClipsCollectionView.View.SortDescriptions.Clear();
                        VideoClipsCollectionView.View.SortDescriptions.Add(new SortDescription("OrderNumber", ListSortDirection.Ascending));
                        VideoClipsCollectionView.View.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));

                        VideoClipsCollectionView.View.Refresh();

                        VideoClipsCollectionView.View.CurrentChanged += View_CurrentChanged;
                        // Called directly so the clip the view already points at after rebinding
                        // is loaded immediately instead of waiting for the user to change
                        // selection.
                        View_CurrentChanged(VideoClipsCollectionView.View, null);
                    }

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// These hold state from the last camera selection and the shared controller id; a null
        /// _playbackFQID means no controller is currently allocated.
        /// </summary>
        private IList<DataType> _streams;
        private FQID _playbackFQID;
        private Item _selectItem;

        /// <summary>
        /// Only a current item that is a DtoIncidentSequence triggers loading; a null or other
        /// current item leaves the viewer as it is.
        /// </summary>
        private void View_CurrentChanged(object sender, EventArgs e) {
            if (VideoClipsCollectionView?.View?.CurrentItem is DtoIncidentSequence selectedClip) {
                SelectCameraManually(selectedClip);
            }
        }


        public UserControl_Incident_ViewLiveVideos() {
            InitializeComponent();
            SetupControls();
            View_CurrentChanged(this,null);
        }

        /// <summary>
        /// This must be the last call on the control: _imageViewerControl becomes null, so a later
        /// SetupControls or clip selection would throw. The controller is released only if one was
        /// generated.
        /// </summary>
        public void ReleaseResources() {
            _imageViewerControl.Disconnect();
            _imageViewerControl.Close();
            _imageViewerControl.Dispose();
            _imageViewerControl = null;

            if (_playbackFQID != null) {
                ClientControl.Instance.ReleasePlaybackController(_playbackFQID);
                _playbackUserControl.Close();
                _playbackFQID = null;
            }
        }

        /// <summary>
        /// The setter compares references, so passing the same list again after editing it in place
        /// does not re-sort or reload anything.
        /// </summary>
        public void SetActiveVideoClips(List<DtoIncidentSequence> inActiveIncidentVideoClips) {
            ActiveVideoClips = inActiveIncidentVideoClips;
        }


        #region SETUP

        /// <summary>
        /// Runs at construction and before every camera switch. The viewer is disconnected first so
        /// the previous feed stops. A controller is generated only when none exists, so repeated
        /// calls reuse it, and the NoSkip mode is sent just once per controller.
        /// </summary>
        private void SetupControls() {
            _imageViewerControl.Disconnect();
            _imageViewerControl.EnableDigitalZoom = true;
            _imageViewerControl.MaintainImageAspectRatio = true;
            _imageViewerControl.EnableVisibleHeader = true;
            _imageViewerControl.EnableVisibleCameraName = true;
            _imageViewerControl.EnableVisibleLiveIndicator = true;
            _imageViewerControl.EnableVisibleTimestamp = true;

            if (_playbackFQID == null) {
                _playbackFQID = ClientControl.Instance.GeneratePlaybackController();
                _playbackUserControl.Init(_playbackFQID);

                var message = new Message(MessageId.SmartClient.PlaybackSkipModeCommand, PlaybackSkipModeData.Noskip);
                EnvironmentManager.Instance.SendMessage(message, _playbackFQID);
            }
        }

        #endregion SETUP

        /// <summary>
        /// A clip is loaded only if it has start and end times, a non-empty camera id and a camera
        /// found in configuration; otherwise nothing changes and the previous camera stays on
        /// screen.
        /// </summary>
        private void SelectCameraManually(DtoIncidentSequence inSelectedClip) {
            if (inSelectedClip != null) {
                if (inSelectedClip.StartTime != null) {
                    if (inSelectedClip.EndTime != null) {
                        if (inSelectedClip.CameraId != Guid.Empty) {
                            Item item = VideoOS.Platform.Configuration.Instance.GetItem(inSelectedClip.CameraId, Kind.Camera);

                            if (item != null) {
                                SetupControls();

                                _selectItem = item;

                                // Get the default stream
                                DataType defaultStream = null;
                                var streamDataSource = new StreamDataSource(_selectItem);
                                _streams = streamDataSource.GetTypes();
                                // The loop keeps the last stream marked Default = "Yes". If none
                                // is marked, StreamId is not assigned and keeps its earlier value.
                                foreach (var stream in _streams) {
                                    if (stream.Properties.ContainsKey("Default") && stream.Properties["Default"] == "Yes")
                                    {
                                        defaultStream = stream;
                                    }
                                }

                                // The camera and controller are set before Initialize and Connect,
                                // so the viewer connects to the new camera under the shared
                                // controller.
                                _playbackUserControl.SetCameras(new List<FQID>() { _selectItem.FQID });
                                _imageViewerControl.CameraFQID = _selectItem.FQID;
                                _imageViewerControl.PlaybackControllerFQID = _playbackFQID;
                                if (defaultStream != null)
                                    _imageViewerControl.StreamId = defaultStream.Id;
                                _imageViewerControl.Initialize();
                                _imageViewerControl.Connect();
                                _imageViewerControl.Selected = true;

                                // Switch to playback mode
                                EnvironmentManager.Instance.Mode = Mode.ClientPlayback;

                                // Enable Playback Control + PlaybackImageViewer
                                EnablePlayback(inSelectedClip);

                                // Goto selected time
                                if (inSelectedClip.StartTime != null) {
                                    PlaybackGotoTime(inSelectedClip.StartTime.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region PLAYBACK MODE COMMANDS FUNCTIONS

        /// <summary>
        /// The playback bar is shown and its selection is set from the clip's start to its end, so
        /// the clip's span is marked on the timeline. Each bound is skipped if its time is missing.
        /// </summary>
        private void EnablePlayback(DtoIncidentSequence inSelectedClip) {
            _playbackUserControl.Visibility = Visibility.Visible;
            _playbackUserControl.SetEnabled(true);
            _imageViewerControl.StartBrowse();
            _playbackUserControl.ShowTallUserControl = true;
            _playbackUserControl.ShowSpeedControl = true;
            _playbackUserControl.ShowTimeSpanControl = true;

            if (inSelectedClip != null) {
                if (inSelectedClip.StartTime != null) {
                    _playbackUserControl.SelectionFromTime = inSelectedClip.StartTime.Value;
                }
            }

            if (inSelectedClip != null) {
                if (inSelectedClip.EndTime != null) {
                    _playbackUserControl.SelectionToTime = inSelectedClip.EndTime.Value;
                }
            }
        }

        /// <summary>
        /// The stop command is sent before Goto, and both are addressed only to this control's
        /// controller. No play command follows, so the view shows the clip's start time until the
        /// user plays.
        /// </summary>
        private void PlaybackGotoTime(DateTime inTime) {
            var commandData = new PlaybackCommandData {
                Command = "PlayStop"
            };
            var message = new Message(MessageId.SmartClient.PlaybackCommand, commandData);
            EnvironmentManager.Instance.SendMessage(message, _playbackFQID);

            commandData = new PlaybackCommandData {
                Command = "Goto",
                DateTime = inTime
            };

            message = new Message(MessageId.SmartClient.PlaybackCommand, commandData);
            EnvironmentManager.Instance.SendMessage(message, _playbackFQID);
        }
        #endregion PLAYBACK MODE COMMANDS FUNCTIONS


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling setter's name, so each property raises its own
        /// change without passing a string.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "") {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
