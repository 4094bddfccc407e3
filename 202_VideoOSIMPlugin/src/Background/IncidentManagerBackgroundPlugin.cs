/*
 * Bridges Smart Client events into the incident manager by watching image viewer creation and a
 * set of Smart Client messages, then forwarding them to static calls on
 * IncidentManagerPluginDefinition. Each new image viewer starts a camera interval, and its close
 * event finishes that interval; both calls are tagged with the last selected view held in
 * _currentView. A view change may restart the incident tracker, depending on the workspace id
 * cached by the workspace-state handler and on whether a live incident is active. Playback time
 * messages are stored as local time in a static holder. Init must run before Close, which removes
 * every registration Init made.
 */
using System;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.IM.Plugin.Background
{
    public class IncidentManagerBackgroundPlugin : BackgroundPlugin
    {
        /// <summary>
        /// This field and the other object fields below hold tokens returned by RegisterReceiver;
        /// each is kept only so Close can pass it back to UnRegisterReceiver.
        /// </summary>
        object _selectedViewChanged;
        /// <summary>
        /// Holds the last view from a selected-view message. It stays null until the first such
        /// message arrives, and becomes null if the message data is not a ViewAndLayoutItem. It is
        /// passed with every interval start and finish.
        /// </summary>
        ViewAndLayoutItem _currentView;
        object _selectedViewItemChanged;
        object _workSpaceStateChanged;
        object _getTimelineSelectedIntervalRequestChanged;
        object _playbackTimeInfoChanged;
        /// <summary>
        /// Cached workspace id that ShouldIncidentTrackerBeRestarted compares against; null until a
        /// view-change or workspace-state message sets it.
        /// </summary>
        Guid? _currentWorkSpaceGuid;


        public override Guid Id
        {
            get { return IncidentManagerPluginDefinition.IncidentManagerBackgroundPlugin; }
        }

        public override string Name
        {
            get { return "IncidentManager BackgroundPlugin"; }
        }

        public override void Init()
        {
            VideoOS.Platform.ClientControl.Instance.NewImageViewerControlEvent += new ClientControl.NewImageViewerControlHandler(NewImageViewerControlEvent);

            _selectedViewChanged = EnvironmentManager.Instance.RegisterReceiver(ViewChangedHandler, new MessageIdFilter("SmartClient.SelectedViewChangedIndication"));
            _workSpaceStateChanged = EnvironmentManager.Instance.RegisterReceiver(WorkSpaceStateChanged, new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication));
            _selectedViewItemChanged = EnvironmentManager.Instance.RegisterReceiver(ViewItemChangedHandler, new MessageIdFilter("SmartClient.SelectedViewItemChangedIndication"));
            _getTimelineSelectedIntervalRequestChanged = EnvironmentManager.Instance.RegisterReceiver(GetTimelineSelectedIntervalRequestChangedHandler, new MessageIdFilter("SmartClient.GetTimelineSelectedIntervalRequest"));
            _playbackTimeInfoChanged = EnvironmentManager.Instance.RegisterReceiver(playbackTimeInfoChangedHandler, new MessageIdFilter("SmartClient.PlaybackCurrentTimeIndication")); 
        }

        public override void Close()
        {
            // Removing a new delegate instance works because delegates for the same method and
            // target compare equal.
            VideoOS.Platform.ClientControl.Instance.NewImageViewerControlEvent -= new ClientControl.NewImageViewerControlHandler(NewImageViewerControlEvent);
            EnvironmentManager.Instance.UnRegisterReceiver(_selectedViewChanged);
            EnvironmentManager.Instance.UnRegisterReceiver(_selectedViewItemChanged);
            EnvironmentManager.Instance.UnRegisterReceiver(_getTimelineSelectedIntervalRequestChanged);
            EnvironmentManager.Instance.UnRegisterReceiver(_playbackTimeInfoChanged);
            EnvironmentManager.Instance.UnRegisterReceiver(_workSpaceStateChanged);
        }

        /// <summary>
        /// Paired with UnregisterEvents, which detaches the same three handlers when the viewer
        /// closes.
        /// </summary>
        private void RegisterEvents(ImageViewerAddOn imageViewerAddOn)
        {
            imageViewerAddOn.CloseEvent += ImageViewerAddOn_CloseEvent;
            imageViewerAddOn.StartLiveEvent += ImageViewerAddOn_StartLiveEvent;
            imageViewerAddOn.StopLiveEvent += ImageViewerAddOn_StopLiveEvent;
        }

        private void UnregisterEvents(ImageViewerAddOn imageViewerAddOn)
        {
            imageViewerAddOn.CloseEvent -= ImageViewerAddOn_CloseEvent;
            imageViewerAddOn.StartLiveEvent -= ImageViewerAddOn_StartLiveEvent;
            imageViewerAddOn.StopLiveEvent -= ImageViewerAddOn_StopLiveEvent;
        }

        /// <summary>
        /// Subscribes to the add-on first and then starts an interval for its camera. A null
        /// CameraFQID passes Guid.Empty as the id and a null FQID. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        private void NewImageViewerControlEvent(ImageViewerAddOn imageViewerAddOn)
        {
            try
            {
                EnvironmentManager.Instance.Log(nameof(IncidentManagerBackgroundPlugin), false, "NewImageViewerControlEvent", "starting function");

                if (imageViewerAddOn!=null)
                {
                    RegisterEvents(imageViewerAddOn);

                    VideoOS.IM.Plugin.IncidentManagerPluginDefinition.StartIntervalForCamera(imageViewerAddOn.CameraFQID?.ObjectId ?? Guid.Empty, imageViewerAddOn.CameraFQID, _currentView, imageViewerAddOn.CameraName);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(nameof(IncidentManagerBackgroundPlugin), true, "NewImageViewerControlEvent", "Exception happened", new[] {ex});
            }
        }

        /// <summary>
        /// Unsubscribes before finishing the interval, so the add-on no longer references this
        /// plugin. A sender that is not an ImageViewerAddOn is ignored.
        /// </summary>
        private void ImageViewerAddOn_CloseEvent(object sender, EventArgs e)
        {
            if (sender is ImageViewerAddOn imageViewerAddOn)
            {
                UnregisterEvents(imageViewerAddOn);

                VideoOS.IM.Plugin.IncidentManagerPluginDefinition.FinishIntervalForCamera(imageViewerAddOn.CameraFQID?.ObjectId ?? Guid.Empty, imageViewerAddOn.CameraFQID, _currentView, imageViewerAddOn.CameraName);
            }
        }





        /// <summary>
        /// The workspace id is filled here only if no workspace-state message has set it yet, so
        /// the first view change sets the baseline for ShouldIncidentTrackerBeRestarted.
        /// </summary>
        object ViewChangedHandler(Message message, FQID s, FQID r)
        {
            _currentView = (message.Data as ViewAndLayoutItem);

            _currentWorkSpaceGuid = _currentWorkSpaceGuid ?? ClientControl.Instance.ShownWorkSpace.FQID.ObjectId;

            if (ShouldIncidentTrackerBeRestarted())
            {
                VideoOS.IM.Plugin.IncidentManagerPluginDefinition.RestartIncidentTracker();
            }

            return null;
        }

        /// <summary>
        /// Returns true only when a workspace is shown, no live incident is running, and the shown
        /// workspace id equals the cached one. Example: cached A, shown A, no live incident gives
        /// true; cached A, shown B gives false.
        /// </summary>
        bool ShouldIncidentTrackerBeRestarted()
        {
            if (ClientControl.Instance.ShownWorkSpace == null)
                return false;

            var workSpaceHasChanged = _currentWorkSpaceGuid != ClientControl.Instance.ShownWorkSpace.FQID.ObjectId;
            var liveIncidentActive = IncidentManagerPluginDefinition.LiveIncidentActive;

            return !liveIncidentActive && !workSpaceHasChanged;
        }


        /// <summary>
        /// Recaches the shown workspace id, so later view changes inside this workspace count as
        /// unchanged.
        /// </summary>
        object WorkSpaceStateChanged(Message message, FQID s, FQID r)
        {
            _currentWorkSpaceGuid = ClientControl.Instance.ShownWorkSpace.FQID.ObjectId;
            return null;
        }

        /// <summary>
        /// Registered but returns null with no effect, as does the timeline interval handler below.
        /// </summary>
        object ViewItemChangedHandler(Message message, FQID s, FQID r)
        {
            return null;
        }

        object GetTimelineSelectedIntervalRequestChangedHandler(Message message, FQID s, FQID r)
        {
            return null;
        }

        /// <summary>
        /// Casts the message data to DateTime and converts it from UTC to local time before storing
        /// it; messages with null data are skipped.
        /// </summary>
        object playbackTimeInfoChangedHandler(Message message, FQID s, FQID r)
        {
            if (message?.Data != null)
            {
                var playbackUtcDateTime = (DateTime)message.Data;
                playbackUtcDateTime = playbackUtcDateTime.ToLocalTime();

                //store this localTime in a static holder that is accessible over assemblies to store the playback info
                if (PlaybackInfoHolderClassInstance == null)
                    PlaybackInfoHolderClassInstance = new PlaybackTimeInfoHolderClass();
                PlaybackInfoHolderClassInstance.PlaybackCurrentTime = playbackUtcDateTime;
            }

            return null;
        }



        void ImageViewerAddOn_StopLiveEvent(object sender, PassRequestEventArgs e)
        {
            //do nothing for now

        }

        void ImageViewerAddOn_StartLiveEvent(object sender, PassRequestEventArgs e)
        {
            //do nothing for now
        }





        /// <summary>
        /// Environments in which this plugin is loaded
        /// </summary>
        public override System.Collections.Generic.List<EnvironmentType> TargetEnvironments
        {
            // Returns a new list on each read, naming Smart Client and Administration.
            get
            {
                return new System.Collections.Generic.List<EnvironmentType>
                {
                    EnvironmentType.SmartClient,
                    EnvironmentType.Administration
                };
            }
        }


        /// <summary>
        /// Static, so a single side panel control reference is shared by all code that reads it.
        /// </summary>
        internal static VideoOS.IM.Plugin.Client.IncidentManagerPluginSidePanelWpfUserControl UserControl
        {
            get;
            set;
        }

        /// <summary>
        /// Created when the type initializes, so the null check in the playback handler only
        /// matters if this property is set to null elsewhere.
        /// </summary>
        public static PlaybackTimeInfoHolderClass PlaybackInfoHolderClassInstance { get; set; } = new PlaybackTimeInfoHolderClass();
    }
}
