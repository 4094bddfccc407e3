using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.Audio;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Telemetry;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.MapContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.SignBoardContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.ExportDialog;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Application.DRARIVEL.Browser;
using VideoOS.RemoteClient.Application.DRARIVEL.Messaging;
using VideoOS.RemoteClient.Application.Managers.Authentication;
using VideoOS.RemoteClient.Application.Managers.ContentType.ContentTreeManager;
using VideoOS.RemoteClient.Application.Managers.ContentType.ContentTypeManager;
using VideoOS.RemoteClient.Application.Managers.DialogManager;
using VideoOS.RemoteClient.Application.Managers.IntegratedInputDeviceManager;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.OuputControlManager;
using VideoOS.RemoteClient.Application.Managers.PatrollingManager;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.UI.ShortcutEditor;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Common.Data;
using VideoOS.RemoteClient.Common.Data.Audio;
using VideoOS.RemoteClient.UI.Common.WPF.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.UI.Common.WPF.WSJsonApi;
using VideoOS.RemoteClient.Universal.Utilities.Wpf;
using WorkSpaceItemNS = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceItem;
using ImageViewerControl = VideoOS.Platform.Client.ImageViewerControl;
using ViewGroup = VideoOS.RemoteClient.Application.Data.Configuration.ViewGroup;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = global::VideoOS.Platform.Configuration;
    //Represents a reference to the client control in smart client
    public class SCClientControl : ClientControl
    {
        private readonly IControllerManager _controllerManager;
        private const int AlarmManagerEnableDesktopNotificationsSettingKey = 10000;
        private const int AlarmManagerEnableSoundNotificationsSettingKey = 10001;
        private const int ShowAccessRequestNotificationsSettingKey = 137;
        private TimeZoneManager _timeZoneManager;
        private SCTelemetryClient _scTelemetryClient;

        public override TimeZoneInfo SelectedTimeZoneInfo
        {
            get => _selectedTimeZone;
            set
            {
                if (_selectedTimeZone != value)
                {
                    var optionManager = _controllerManager.ApplicationController.OptionManager;

                    var timeZoneIsForcedInServer = (optionManager.GetOption(OptionId.TimeInCameraAlarmManager) as OptionBase)?.FollowServer == OptionBase.FollowServerType.Forced;

                    var timeZoneIsForcedInLoginSettings = (optionManager.GetOption(OptionId.DisplayLastUsedTimeZoneLogin) as OptionBase)?.FollowServer == OptionBase.FollowServerType.Forced;

                    if (timeZoneIsForcedInServer || timeZoneIsForcedInLoginSettings)
                    {
                        EnvironmentManager.Instance.Log(
                            "ClientControl",
                            true,
                            nameof(SelectedTimeZoneInfo),
                            "Time Zone setting locked in profile");
                    }
                    else
                    {
                        _selectedTimeZone = value;
                        _timeZoneManager.SelectedTimeZone = value;
                        var message =
                            new Message("SmartClient.SmartClientTimeZoneChangedIndication", value);
                        EnvironmentManager.Instance.SendMessage(message);
                    }
                }
            }
        }

        public override FlowDirection FlowDirection => _flowDirection;

        public void SetFlowDirection(System.Windows.FlowDirection flowDirection)
        {
            _flowDirection = flowDirection;
            RaiseFlowDirectionChanged();
        }

        public override VideoOS.Platform.Client.Theme Theme => _theme;
        public override bool Initialized => true;

        public override VideoOS.Platform.Item ShownWorkSpace
        {
            get
            {
                IWorkSpaceItem workSpaceItem = _controllerManager.MultiWindowController.MainUIWindowManager != null
                                               && _controllerManager.MultiWindowController.MainUIWindowManager
                                                                    .WorkroomController.Workrooms.Any()
                    ? _controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom
                      .WorkSpaceItem
                    : null;

                return GetDrarivelWorkSpaceItem(workSpaceItem);
            }
            set
            {
                if (value != null)
                {
                    var (smartClientWorkroom, workroomMode) = GetSmartClientWorkroomAndMode(value.FQID);

                    if (smartClientWorkroom != null)
                    {
                        var workroom = _controllerManager.MultiWindowController.MainUIWindowManager
                           ?.WorkroomController.SwitchWorkroom(smartClientWorkroom);

                        workroom?.WorkSpaceItem.SwitchMode(workroomMode, true);
                    }
                }
            }
        }

        static readonly Dictionary<(Guid WorkspaceId, WorkSpaceMode mode), Guid> _mapWorkspaceId = new()
                                                                                                    {
                                                                                                        {
                                                                                                            (
                                                                                                                WorkSpaceController.WsViewId, WorkSpaceMode.Live),
                                                                                                            LiveBuildInWorkSpaceId
                                                                                                        },
                                                                                                        {
                                                                                                            (
                                                                                                                WorkSpaceController.WsViewId, WorkSpaceMode.Playback),
                                                                                                            PlaybackBuildInWorkSpaceId
                                                                                                        },
                                                                                                        {
                                                                                                            (
                                                                                                                WorkSpaceController.AccessControlWorkSpaceId,
                                                                                                                WorkSpaceMode.Unspecificed), AccessControlBuildInWorkSpaceId
                                                                                                        },
                                                                                                        {
                                                                                                            (
                                                                                                                WorkSpaceController.TransactWorkSpaceId,
                                                                                                                WorkSpaceMode.Unspecificed), TransactBuildInWorkSpaceId},
                                                                                                        {
                                                                                                            (
                                                                                                                WorkSpaceController.AlarmManagementWorkSpaceId,
                                                                                                                WorkSpaceMode.Unspecificed), AlarmManagementBuildInWorkSpaceId
                                                                                                        },
                                                                                                        {
                                                                                                            (
                                                                                                                WorkSpaceController.WsReportingId, WorkSpaceMode.Unspecificed),
                                                                                                            SystemMonitorBuildInWorkSpaceId
                                                                                                        },
                                                                                                    };

        public override VideoOS.Platform.WorkSpaceState WorkSpaceState
        {
            get
            {
                switch (_controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController
                   .SelectedWorkroom?.WorkSpaceController.WorkSpaceState)
                {
                    case Controllers.WorkSpace.WorkSpaceState.Normal:
                        break;
                    case Controllers.WorkSpace.WorkSpaceState.Setup:
                        return VideoOS.Platform.WorkSpaceState.Setup;
                }

                return VideoOS.Platform.WorkSpaceState.Normal;
            }
            set
            {
                var workroom = _controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController
                                                 .SelectedWorkroom;
                if (workroom != null && workroom.WorkSpaceController.WorkSpaceItem.IsSetupSupported &&
                    workroom.WindowManager.WindowState != WindowStates.FullScreen &&
                    _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess
                                      .SmartClientSecurity.SmartClientSetup)
                {
                    switch (value)
                    {
                        case VideoOS.Platform.WorkSpaceState.Normal:
                            workroom.WorkSpaceController.WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Normal;
                            break;
                        case VideoOS.Platform.WorkSpaceState.Setup:
                            workroom.WorkSpaceController.WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup;
                            break;
                        default:
                            EnvironmentManager.Instance.Log(true, "WorkSpaceState", "WorkSpaceState not valid in SmartClient", value);
                            break;
                    }
                }
            }
        }

        internal override TelemetryClient TelemetryClient => _scTelemetryClient;

        public static Guid ToPlatformWorkspaceId([NotNull]IWorkSpaceItem workSpaceItem)
        {
            workSpaceItem.NullCheck();

            if (_mapWorkspaceId.TryGetValue((workSpaceItem.Id, workSpaceItem.WorkSpaceMode), out var platformWorkspaceId))
            {
                return platformWorkspaceId;
            }

            if (_mapWorkspaceId.TryGetValue((workSpaceItem.Id, WorkSpaceMode.Unspecificed), out platformWorkspaceId))
            {
                return platformWorkspaceId;
            }

            return workSpaceItem.Id;
        }

        public static VideoOS.Platform.WorkSpaceState ToPlatformWorkspaceState(Controllers.WorkSpace.WorkSpaceState workSpaceState)
        {
            return workSpaceState != Controllers.WorkSpace.WorkSpaceState.Normal
                ? VideoOS.Platform.WorkSpaceState.Setup
                : VideoOS.Platform.WorkSpaceState.Normal;
        }

        internal RegisteredTimelineSequenceSourcesManager RegisteredTimelineSequenceSourcesManager { get; private set; }

        public SCClientControl([NotNull]IControllerManager controllerManager)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;

            Application.ApplicationClosedEvent += Application_ApplicationClosedEvent;

            ImageViewerFactory.InitializationEvent += ImageViewer_InitializationEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowControllerOnMainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowControllerOnMainUIWindowManagerDestroyedEvent;
            _scTelemetryClient = new SCTelemetryClient();
            _timeZoneManager = _controllerManager.ApplicationController.TimeZoneManager;
            _timeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
        }

        private void MultiWindowControllerOnMainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            var mainWindowManager = e.MainWindowManager;

            foreach (var workroom in mainWindowManager.WorkroomController.Workrooms)
            {
                CreatePlaybackController(workroom);
            }

            mainWindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
            mainWindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;

            var windowId = new FQID(ViewConfigurationManager.ServerId, Guid.Empty,
                mainWindowManager.WindowId, FolderType.No, Kind.Window);

            var mainWindowMessageManager =
                new MainWindowMessageManager(mainWindowManager, windowId);

            mainWindowMessageManager.Init();

            _messageManagers[mainWindowManager.WindowId] = mainWindowMessageManager;
        }

        private void MultiWindowControllerOnMainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            var mainWindowManager = e.MainWindowManager;
            foreach (var workroom in mainWindowManager.WorkroomController.Workrooms)
            {
                RemovePlaybackController(workroom);
            }

            mainWindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
            mainWindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;

            if (_messageManagers.TryGetValue(mainWindowManager.WindowId, out var mainWindowMessageManager))
            {
                mainWindowMessageManager.Dispose();
                _messageManagers.Remove(mainWindowManager.WindowId);
            }
        }

        public override void Init()
        {
            RegisteredTimelineSequenceSourcesManager = new RegisteredTimelineSequenceSourcesManager();
            RegisterReceivers();
        }

        private void RegisterReceivers()
        {
            // Main windows opened before the plug-in environment started get their message managers (and with them
            // their message receivers) here; the ones opened later get them as they are created.
            foreach (var mainWindowManager in _controllerManager.MultiWindowController.GetAllWindowManagers().OfType<IMainWindowManager>())
            {
                if (!_messageManagers.ContainsKey(mainWindowManager.WindowId))
                {
                    MultiWindowControllerOnMainUIWindowManagerCreatedEvent(this, new MainUIWindowManagerCreatedEventArgs(mainWindowManager));
                }
            }
        }

        private void ImageViewer_InitializationEvent(object sender, System.EventArgs e)
        {
            if (NewImageViewerControlEvent != null)
            {
                if (sender is IImageViewer imageViewer)
                {
                    VideoOS.Platform.Client.ImageViewerType imageViewerType;

                    switch (imageViewer.ImageViewerType)
                    {
                        case Data.ImageViewer.ImageViewerType.BookmarkEditDialog:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.BookmarkEditDialog;
                            break;
                        case Data.ImageViewer.ImageViewerType.CameraViewItem:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.CameraViewItem;
                            break;
                        case Data.ImageViewer.ImageViewerType.CarouselViewItem:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.CarouselViewItem;
                            break;
                        case Data.ImageViewer.ImageViewerType.HotspotViewItem:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.HotspotViewItem;
                            break;
                        case Data.ImageViewer.ImageViewerType.MatrixViewItem:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.MatrixViewItem;
                            break;
                        case Data.ImageViewer.ImageViewerType.DRARIVEL:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.DRARIVEL;
                            break;
                        case Data.ImageViewer.ImageViewerType.RecordingPreview:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.RecordingPreview;
                            break;
                        case Data.ImageViewer.ImageViewerType.Export:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.Export;
                            break;
                        case Data.ImageViewer.ImageViewerType.ManagePresets:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.ManagePresets;
                            break;
                        case Data.ImageViewer.ImageViewerType.CentralizedSearchPreview:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.SearchResultPreview;
                            break;
                        case Data.ImageViewer.ImageViewerType.SmartSearchSelection:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.SmartSearchSelection;
                            break;
                        
                        default:
                            imageViewerType = VideoOS.Platform.Client.ImageViewerType.General;
                            break;
                    }

                    var platformImageViewerAddOn = new PlatformImageViewerAddOn(imageViewer, imageViewerType, RegisteredTimelineSequenceSourcesManager);

                    try
                    {
                        NewImageViewerControlEvent(platformImageViewerAddOn);
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.ExceptionDialog("ClientControl", "NewImageViewerControlEvent", ex);
                    }
                }
            }
        }

        public override ImageViewerControl GenerateImageViewerControl()
        {
            return new PlatformImageViewerControl();
        }

        public override ImageViewerControl GenerateImageViewerControl(WindowInformation windowInformation)
        {
            return windowInformation == null
                ? GenerateImageViewerControl()
                : new PlatformImageViewerControl(windowInformation);
        }

        public override ImageViewerWpfControlInternal CreateImageViewerWpfControlInternal(WindowInformation windowInformation)
        {
            var result = new PlatformImageViewerWpfControl(windowInformation);
            result.Disposed += PlatformImageViewerWpfControl_Disposed;
            _imageViewerWpfControls.Add(result.Id, new WeakReference<PlatformImageViewerWpfControl>(result));
            return result;
        }

        internal void ReleaseAllImageViewerWpfControls()
        {
            if (_imageViewerWpfControls.Count > 0)
            {
                EnvironmentManager.Instance.Log(false, "ClientControl.ReleaseAllImageViewerWpfControls", "Found un-released image viewer controls, a plugin should call Close() and Dipose() on all generated image viewer controls.");
                foreach (var weak in _imageViewerWpfControls.Values)
                {
                    if (weak.TryGetTarget(out var imageViewer))
                    {
                        imageViewer.Disposed -= PlatformImageViewerWpfControl_Disposed;
                        imageViewer.Dispose();
                    }
                }
                _imageViewerWpfControls.Clear();
            }
        }

        public override PlaybackWpfUserControlInternal CreatePlaybackWpfUserControlInternal(WindowInformation windowInformation)
        {
            return windowInformation == null
                ? new SCPlaybackWpfUserControl(((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager)
                : new SCPlaybackWpfUserControl(((PlatformWindowInformation)windowInformation).ControllerManager);
        }

        public override IAudioRecorder GeneratePcAudioRecorder()
        {
            // The client's own PC microphone recorder (mono, the configured recording frequency).
            return new PlatformAudioRecorder();
        }

        public override VideoControl GenerateVideoControl()
        {
            var videoControl = new PlatformVideoControl();
            _videoControls.Add(videoControl.WindowId, new WeakReference<PlatformVideoControl>(videoControl));
            return videoControl;
        }

        internal void ReleaseAllVideoControls()
        {
            if (_videoControls.Count > 0)
            {
                EnvironmentManager.Instance.Log(false, "ClientControl.ReleaseAllVideoControls", "Found un-released video controls, a plugin should call Close() on all generated video controls.");
                for (int i = _videoControls.Count - 1; i >= 0; i--)
                {
                    var weak = _videoControls.ElementAt(i).Value;
                    if (weak.TryGetTarget(out var videoControl))
                    {
                        videoControl.Close();
                    }
                }
                _videoControls.Clear();
            }
        }

        public override ViewControl GenerateViewControl(List<ViewControlItem> items,
                                                                  List<System.Drawing.Rectangle> viewLayout,
                                                                  WindowInformation windowInformation)
        {
            var viewItemManager = new PlatformViewControl(items, viewLayout, windowInformation);
            _viewControls.Add(viewItemManager.WindowId, new WeakReference<PlatformViewControl>(viewItemManager));
            return viewItemManager;
        }

        public override ViewControl GenerateViewControl(List<ViewControlItem> items,
                                                                  List<System.Drawing.Rectangle> viewLayout)
        {
            var viewItemManager = new PlatformViewControl(items, viewLayout, null);
            _viewControls.Add(viewItemManager.WindowId, new WeakReference<PlatformViewControl>(viewItemManager));
            return viewItemManager;
        }

        internal void ReleaseAllViewControls()
        {
            if (_viewControls.Count > 0)
            {
                EnvironmentManager.Instance.Log(false, "ClientControl.ReleaseAllViewControls", "Found un-released view controls, a plugin should call Close() on all generated view controls.");
                for (int i = _viewControls.Count - 1; i >= 0; i--)
                {
                    var weak = _viewControls.ElementAt(i).Value;
                    if (weak.TryGetTarget(out var viewControl))
                    {
                        viewControl.Close();
                    }
                }
                _viewControls.Clear();
            }
        }

        public override AudioPlayerControl GenerateAudioPlayerControl()
        {
            var viewItemManager = new PlatformAudioControl();
            return viewItemManager;
        }

        public override AudioPlayerControl GenerateAudioPlayerControl(WindowInformation windowInformation)
        {
            var viewItemManager = new PlatformAudioControl(windowInformation);
            return viewItemManager;
        }

        public override FQID GeneratePlaybackController()
        {
            var windowManager = _controllerManager.MultiWindowController.CreateEmbeddedWindowManager();
            ((IWorkroomController)windowManager.WorkroomController).InitializeWorkrooms(new HashSet<Guid>{WorkSpaceController.WsViewId});
            var workroom = windowManager.WorkroomController.GetWorkrooms(WorkSpaceController.WsViewId).First();
            var fqid = new FQID(_browseServerId, Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.PlaybackController);
            var browseController = new BrowseControllerForAsyncPlayback(workroom);
            browseController.Initialize();
            var browseControllerForSC = new SCPlaybackController(workroom, fqid, browseController, false);
            _extraPlaybackControllers[fqid.ObjectId] = new WeakReference<SCPlaybackController>(browseControllerForSC);
            browseControllerForSC.Init();

            new TrackPageViewData(typeof(PlaybackController), false, "SC GeneratePlaybackController").Send(false);
            return fqid;
        }

        static readonly ServerId _browseServerId = new ("BR", "localhost", 0, Guid.NewGuid());

        internal SCPlaybackController GetBrowseController(FQID fqid)
        {
            if (fqid != null)
            {
                if (_extraPlaybackControllers.ContainsKey(fqid.ObjectId))
                {
                    var weak = _extraPlaybackControllers[fqid.ObjectId];
                    if (weak.TryGetTarget(out var playbackControllerForDrarivel))
                    {
                        return playbackControllerForDrarivel;
                    }
                    else
                    {
                        _extraPlaybackControllers.Remove(fqid.ObjectId);
                    }
                }
            }

            return null;
        }

        public override PlaybackController GetPlaybackController(FQID fqid)
        {
            new TrackPageViewData(typeof(PlaybackController), false, "SC GetPlaybackController").Send(false);
            return GetBrowseController(fqid);
        }

        public override FQID GetPlaybackController(WindowInformation windowInformation)
        {
            if (windowInformation is PlatformWindowInformation platformWindowInformation)
            {
                if (platformWindowInformation.Workroom is ITabWorkroom tabWorkroom &&
                    tabWorkroom.IsMasterWorkroom(WorkSpaceController.WsViewId))
                {
                    return null;
                }
                return CreatePlaybackControllerFqid(platformWindowInformation.Workroom);
            }
            return null;
        }

        internal void ReleaseAllPlaybackControllers()
        {
            bool containsUnreleasedControllers = false;

            if (_extraPlaybackControllers.Count > 0)
            {
                foreach (var weak in _extraPlaybackControllers.Values.ToList())
                {
                    if (weak.TryGetTarget(out var playbackControllerForDrarivel))
                    {
                        if (!playbackControllerForDrarivel.BelongsToWorkroom)
                        {
                            if (!containsUnreleasedControllers)
                            {
                                EnvironmentManager.Instance.Log(false, "ClientControl.ReleaseAllPlaybackControllers", "Found un-released playback controllers, a plugin should call ReleasePlaybackController when it is not used anymore.");
                                containsUnreleasedControllers = true;
                            }
                            var browseController = playbackControllerForDrarivel.GetBrowseController();
                            var windowManager = (IEmbeddedWindowManager)browseController.Workroom.WindowManager;
                            _controllerManager.MultiWindowController.CloseEmbeddedWindowManager(windowManager);
                            browseController.Close();
                            browseController.Dispose();
                        }
                        else
                            playbackControllerForDrarivel.Close();
                    }
                }
                _extraPlaybackControllers.Clear();
            }
        }

        public override void ReleasePlaybackController(FQID fqid)
        {
            if (fqid != null)
            {
                if (_extraPlaybackControllers.TryGetValue(fqid.ObjectId, out var weak))
                {
                    if(weak.TryGetTarget(out var playbackControllerForDrarivel))
                    {
                        //Workroom owned
                        if (playbackControllerForDrarivel.BelongsToWorkroom)
                        {
                            EnvironmentManager.Instance.Log(true, "ClientControl.ReleasePlaybackController",
                                "The playback controller is owned by the application. Only release playback controllers created by the GeneratePlaybackController() method.");
                            return;
                        }
                        var browseController = playbackControllerForDrarivel.GetBrowseController();
                        var windowManager = (IEmbeddedWindowManager)browseController.Workroom.WindowManager;
                        playbackControllerForDrarivel.Close();
                        _controllerManager.MultiWindowController.CloseEmbeddedWindowManager(windowManager);
                        browseController.Close();
                        browseController.Dispose();
                    }
                    else
                    {
                        _extraPlaybackControllers.Remove(fqid.ObjectId);
                    }
                }
            }
        }

        Dictionary<Guid, WeakReference<SCPlaybackController>> _extraPlaybackControllers = new Dictionary<Guid, WeakReference<SCPlaybackController>>();
        Dictionary<Guid, WeakReference<PlatformVideoControl>> _videoControls = new();
        Dictionary<Guid, WeakReference<PlatformViewControl>> _viewControls = new();
        Dictionary<Guid, WeakReference<PlatformImageViewerWpfControl>> _imageViewerWpfControls = new();
        Dictionary<Guid, IMessageManager> _messageManagers = new();
        VideoOS.Platform.Client.Theme _theme = new SCTheme();
        TimeZoneInfo _selectedTimeZone = TimeZoneInfo.Local;
        System.Windows.FlowDirection _flowDirection = CultureInfo.CurrentCulture.TextInfo.IsRightToLeft
            ? System.Windows.FlowDirection.RightToLeft
            : System.Windows.FlowDirection.LeftToRight;

        public override PlaybackUserControl GeneratePlaybackUserControl()
        {
            return new SCPlaybackUserControl(((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager);
        }

        public override PlaybackUserControl GeneratePlaybackUserControl(WindowInformation windowInformation)
        {
            return windowInformation == null
                ? GeneratePlaybackUserControl()
                : new SCPlaybackUserControl(((PlatformWindowInformation)windowInformation).ControllerManager);
        }

        public override List<Item> GetViewGroupItems()
        {
            List<Item> result = ViewConfigurationManager.GetViews();

            result.AddRange(ViewConfigurationManager.GetSmartWallGroups());

            return result;
        }

        public override List<Item> GetSmartWallItems()
        {
            return Configuration.Instance.GetItemsByKind(Kind.SmartWall);
        }

        /// <returns>All available workspaces in the client. The workspaces are either WSID or one of the build in ones, LIVE and PLAYBACK</returns>
        public override List<Item> GetWorkSpaceItems()
        {
            var buildInItems = new List<Item>();

            // Add current workrooms
            buildInItems.AddRange(_controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController.Workrooms
                                                    .Where(x =>
                                                           {
                                                               if (x is ViewsTabWorkroom viewsTabWorkroom)
                                                               {
                                                                   if (!viewsTabWorkroom.IsMasterWorkroom())
                                                                   {
                                                                       return false;
                                                                   }
                                                               }

                                                               return x.WorkSpaceItem.Enabled;
                                                           })
                                                    .Select(x => GetDrarivelWorkSpaceItem(x.WorkSpaceItem)) ??
                                   Array.Empty<Item>());

            Item liveOrPlaybackItem = buildInItems.FirstOrDefault(i => i.FQID.ObjectId == ClientControl.LiveBuildInWorkSpaceId
                                                                      || i.FQID.ObjectId == ClientControl.PlaybackBuildInWorkSpaceId);
            if (liveOrPlaybackItem?.FQID.ObjectId == ClientControl.PlaybackBuildInWorkSpaceId &&
                (_controllerManager.ApplicationController.SystemInformation?.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity
                                   .SmartClientLive ?? false))
            {
                buildInItems.Insert(0,GetDrarivelWorkSpaceItem(_dummyLiveWorkSpaceItem));
            }
            else if (liveOrPlaybackItem?.FQID.ObjectId == ClientControl.LiveBuildInWorkSpaceId &&
                (_controllerManager.ApplicationController.SystemInformation?.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity
                                   .SmartClientBrowse ?? false))
            {
                buildInItems.Insert(1, GetDrarivelWorkSpaceItem(_dummyPlaybackWorkSpaceItem));
            }

            return buildInItems;
        }
        
        static WorkSpaceItemNS _dummyLiveWorkSpaceItem =
            new WorkSpaceItemNS(WorkSpaceMode.Live, new List<IPanelDescriptor>(), new List<IPanelDescriptor>(),
                                new List<IPanelDescriptor>())
            {
                Id = WorkSpaceController.WsViewId,
                Title = "LIVE"
            };

        
        static WorkSpaceItemNS _dummyPlaybackWorkSpaceItem =
            new WorkSpaceItemNS(WorkSpaceMode.Playback, new List<IPanelDescriptor>(), new List<IPanelDescriptor>(),
                                new List<IPanelDescriptor>())
            {
                Id = WorkSpaceController.WsViewId,
                Title = "PLAYBACK"
            };
        public override Item CreateTemporaryGroupItem(string name)
        {
            var viewGroup = new ViewGroup(Guid.NewGuid(), name, ViewGroup.ViewGroupTypes.Normal, true, 0);
            var groupItem = new SCViewGroupItem(viewGroup, Kind.View, true);

            return groupItem;
        }

        public override void DeleteTemporaryGroupItem(Item groupItem)
        {
            if (groupItem is SCViewGroupItem item)
            {
                item.UnregisterTemporaryViewGroup();
            }
        }

        public override void RegisterUIControlForAutoTheming(object uiControl)
        {
            if (uiControl is System.Windows.Forms.Control winFormsControl)
            {
                _controllerManager.ThemeController.AddWinFormControl(winFormsControl);
                return;
            }
            if (uiControl is FrameworkElement frameworkElementControl)
            {
                _controllerManager.ThemeController.AddWpfControl(frameworkElementControl, true);
                return;
            }
            EnvironmentManager.Instance.Log(true, "RegisterUIControlForAutoTheming", "Auto theming not supported for the specified type", uiControl.GetType());
        }

        public override void RegisterUIControlForAutoTheming(FrameworkElement uiControl)
        {
            if (uiControl != null)
            {
                _controllerManager.ThemeController.AddWpfControl(uiControl, true);
                return;
            }

            EnvironmentManager.Instance.Log(true, "RegisterUIControlForAutoTheming", "Auto theming parameter FrameworkElement was null");
        }

        public override void ShowHelp(System.Windows.Forms.Control control, int id)
        {
            ApplicationController.ShowHelp(id);
        }

        public override void ShowHelp(int topicId)
        {
            ApplicationController.ShowHelp(topicId);
        }

        public override void RaiseKeyDownEvent(System.Windows.Forms.KeyEventArgs e)
        {
            _controllerManager.ApplicationController.KeyboardEvents.SignalKeyDown(e);
        }

        public override void Print(Bitmap bitmap, string name, string extraInformation, string cameraName)
        {
            nint hBitmap = bitmap.GetHbitmap();
            try
            {
                Print(Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                                                            BitmapSizeOptions.FromEmptyOptions()),
                      name, extraInformation, cameraName);
            }
            finally
            {
                NativeMethods.DeleteObject(hBitmap);
            }
        }

        public override void Print(Bitmap bitmap, string name, string extraInformation)
        {
            Print(bitmap, name, extraInformation, "");
        }

        public override void Print(ImageSource imageSource, string name, string extraInformation,
                                   string cameraName)
        {
            Message msg = new Message(MessageId.SmartClient.GetCurrentPlaybackTimeRequest);
            var currentPlaybackTimes = EnvironmentManager.Instance.SendMessage(msg);

            DateTime captureDateTime = currentPlaybackTimes == null || currentPlaybackTimes[0] == null
                ? DateTime.Now
                : (DateTime)currentPlaybackTimes[0];

            SmartClientPrintDialogViewModel event_viewModel =
                new SmartClientPrintDialogViewModel(
                    ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager)
                {
                    ProductNameText = OemResourceController.Instance.ProductNameWithVersionDisplayString,
                    CompanyNameText = OemResourceController.Instance.CompanyNameString,
                    FooterText = OemResourceController.Instance.CopyrightString,

                    CustomDataText = resources.Strings.PrintFormCameraNameLabelText,
                    CustomDataValue = name,
                    ImageDateTime = captureDateTime,

                    ImageSource = imageSource,
                    CameraName = cameraName,
                    Details = extraInformation,
                };

            SmartClientPrintDialog printDialog =
                new SmartClientPrintDialog(event_viewModel, System.Windows.Application.Current.MainWindow);
            printDialog.ShowDialog();
        }

        public override void Print(ImageSource imageSource, string name, string extraInformation)
        {
            Print(imageSource, name, extraInformation, "");
        }

        private (IWorkroom workroom, WorkSpaceMode mode) GetSmartClientWorkroomAndMode(FQID drarivelWorkSpaceFQID)
        {
            if (drarivelWorkSpaceFQID == null)
            {
                return (null, WorkSpaceMode.Unspecificed);
            }

            Guid? smartClientWorkspaceId = null;
            var workroomMode = WorkSpaceMode.Unspecificed;
            if (drarivelWorkSpaceFQID.ObjectId == LiveBuildInWorkSpaceId)
            {
                smartClientWorkspaceId = WorkSpaceController.WsViewId;
                workroomMode = WorkSpaceMode.Live;
            }
            else if (drarivelWorkSpaceFQID.ObjectId == PlaybackBuildInWorkSpaceId)
            {
                smartClientWorkspaceId = WorkSpaceController.WsViewId;
                workroomMode = WorkSpaceMode.Playback;
            }
            else if (drarivelWorkSpaceFQID.ObjectId == SystemMonitorBuildInWorkSpaceId)
            {
                smartClientWorkspaceId = WorkSpaceController.WsReportingId;
            }
            else
            {
                smartClientWorkspaceId = drarivelWorkSpaceFQID.ObjectId;
            }
            var smartClientWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager
                                                        ?.WorkroomController.TryGetMasterWorkroom(
                                                            smartClientWorkspaceId.Value);

            if (smartClientWorkroom != null && workroomMode == WorkSpaceMode.Unspecificed)
            {
                workroomMode = smartClientWorkroom.WorkSpaceItem.WorkSpaceMode;
            }
            return (smartClientWorkroom, workroomMode);
        }

        public Item GetDetachedWindowWorkspaceItem(Guid windowId)
        {
            if(_messageManagers.ContainsKey(windowId))
            {
                return _messageManagers[windowId].CurrentWorkspaceItem;
            }
            return null;
        }

        public static Item GetDrarivelWorkSpaceItem(IWorkSpaceItem workSpaceItem)
        {
            if (workSpaceItem == null)
            {
                return null;//Not using default, since invalid id in plugin is a bug and should be noticed
            }

            Guid drarivelBuildinWorkSpaceId;
            string title;
            if (workSpaceItem.Id == WorkSpaceController.WsViewId
                && workSpaceItem.WorkSpaceMode == Controllers.WorkSpace.WorkSpaceMode.Live)
            {
                drarivelBuildinWorkSpaceId = ClientControl.LiveBuildInWorkSpaceId;
                title = "Live";
            }
            else if (workSpaceItem.Id == WorkSpaceController.WsViewId
                     && workSpaceItem.WorkSpaceMode == Controllers.WorkSpace.WorkSpaceMode.Playback)
            {
                drarivelBuildinWorkSpaceId = ClientControl.PlaybackBuildInWorkSpaceId;
                title = "Playback";
            }
            else if (workSpaceItem.Id == WorkSpaceController.WsReportingId)
            {
                drarivelBuildinWorkSpaceId = ClientControl.SystemMonitorBuildInWorkSpaceId;
                title = workSpaceItem.Title;
            }
            else
            {
                drarivelBuildinWorkSpaceId = workSpaceItem.Id;
                title = workSpaceItem.Title;
            }

            var item = new Item(ViewConfigurationManager.ServerId, Guid.Empty, drarivelBuildinWorkSpaceId, title,
                                FolderType.No, Kind.WorkSpace)
                       {
                           HasChildren = HasChildren.Yes,
                           HasRelated = HasRelated.Yes
                       };
            return item;
        }

        public override void CallOnUiThread(Action actionToBeInvoked)
        {
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(actionToBeInvoked);
            }
        }

        public override VideoOS.Platform.Data.SmartClientProfileSetting GetSmartClientProfileSetting(int smartClientProfileSettingKey)
        {
            IOptionManager optionManager = ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ApplicationController.OptionManager;

            switch (smartClientProfileSettingKey)
            {
                #region ExportFolder
                case 0:
                    StringOption stringOption = (StringOption)optionManager.GetOption(OptionId.ExportPath);
                    bool exportFolderForced = stringOption.FollowServer == OptionBase.FollowServerType.Forced;
                    string value = string.Empty;
                    if (exportFolderForced)
                        value = stringOption.Value;
                    else
                        value = ExportDataHelper.GetDefaultExportPath();
                    return new SmartClientProfileSetting(smartClientProfileSettingKey, exportFolderForced, value);
                #endregion ExportFolder
                #region EnableDesktopNotificationsSetting
                case AlarmManagerEnableDesktopNotificationsSettingKey:
                    EnumOption enableDesktopNotificationsEnumOption = (EnumOption)optionManager.GetOption(OptionId.AlarmManagerEnableDesktopNotifications);
                    if (enableDesktopNotificationsEnumOption == null)
                        return null;
                    bool enableDesktopNotificationsSettingForced = enableDesktopNotificationsEnumOption.FollowServer == OptionBase.FollowServerType.Forced;
                    var enableDesktopNotificationsStringValue = !enableDesktopNotificationsEnumOption.AvailableOnServer ? "Unsupported"
                            : (OptionYesNo)enableDesktopNotificationsEnumOption.Value == OptionYesNo.Yes ? bool.TrueString : bool.FalseString;

                    return new SmartClientProfileSetting(smartClientProfileSettingKey, enableDesktopNotificationsSettingForced, enableDesktopNotificationsStringValue);
                #endregion EnableDesktopNotificationsSetting
                #region EnablelSoundNotificationsSetting
                case AlarmManagerEnableSoundNotificationsSettingKey:
                    EnumOption enableSoundNotificationsEnumOption = (EnumOption)optionManager.GetOption(OptionId.AlarmManagerEnableSoundNotifications);
                    if (enableSoundNotificationsEnumOption == null)
                        return null;
                    bool enableSoundNotificationsForced = enableSoundNotificationsEnumOption.FollowServer == OptionBase.FollowServerType.Forced;
                    var enableSoundNotificationsStringValue = !enableSoundNotificationsEnumOption.AvailableOnServer ? "Unsupported"
                            : (OptionYesNo)enableSoundNotificationsEnumOption.Value == OptionYesNo.Yes ? bool.TrueString : bool.FalseString;

                    return new SmartClientProfileSetting(smartClientProfileSettingKey, enableSoundNotificationsForced, enableSoundNotificationsStringValue);
                #endregion EnableSoundNotificationsSetting
                #region ShowAccessRequestNotificationsSetting
                case ShowAccessRequestNotificationsSettingKey:
                    EnumOption showAccessRequestNotificationsEnumOption = (EnumOption)optionManager.GetOption(OptionId.ShowAccessRequestNotifications);
                    if (showAccessRequestNotificationsEnumOption == null)
                        return null;
                    bool showAccessRequestNotificationsForced = showAccessRequestNotificationsEnumOption.FollowServer == OptionBase.FollowServerType.Forced;
                    var showAccessRequestNotificationsStringValue = !showAccessRequestNotificationsEnumOption.AvailableOnServer ? "Unsupported"
                            : (OptionYesNo)showAccessRequestNotificationsEnumOption.Value == OptionYesNo.Yes ? bool.TrueString : bool.FalseString;

                    return new SmartClientProfileSetting(smartClientProfileSettingKey, showAccessRequestNotificationsForced, showAccessRequestNotificationsStringValue);
                #endregion ShowAccessRequestNotificationsSetting
                default:
                    EnumOption enumOption = (EnumOption)optionManager.GetOption((OptionId)smartClientProfileSettingKey);
                    if (enumOption == null)
                        return base.GetSmartClientProfileSetting(smartClientProfileSettingKey);
                    bool forced = enumOption.FollowServer == OptionBase.FollowServerType.Forced;
                    var stringValue = !enumOption.AvailableOnServer ? "Unsupported"
                            : (OptionYesNo)enumOption.Value == OptionYesNo.Yes ? bool.TrueString : bool.FalseString;

                    return new SmartClientProfileSetting(smartClientProfileSettingKey, forced, stringValue);
            }
        }

        public override IAudioPlayerInternal CreateAudioPlayerInternal(FQID playbackControllerFQID)
        {
            PlatformAudioPlayerInternal result = new PlatformAudioPlayerInternal(playbackControllerFQID);
            return result;
        }

        public override WindowState GetWindowState(FQID window)
        {
            window.NullCheck();//Argument exception

            if (window.Kind != Kind.Window)
                throw new DRARIVELException("The requested Kind must be Kind.Window.");

            if (window.ObjectId == Guid.Empty || window.ObjectId == Kind.Window)
            {
                return System.Windows.Application.Current.MainWindow.WindowState;
            }

            var multiWindowController = _controllerManager.MultiWindowController;
            DetachedViewWindow detachedWindow = multiWindowController.GetWindow(window.ObjectId);
            if (detachedWindow != null)
                return detachedWindow.WindowState;

            throw new DRARIVELException("The requested window does not exist.");
        }

        public override event NewImageViewerControlHandler NewImageViewerControlEvent;

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            SelectedTimeZoneInfo = e.NewTimeZone;
        }

        internal void DetachedWindowClosing([NotNull]IDetachedWindowManager windowManager)
        {
            windowManager.NullCheck();

            if (_messageManagers.TryGetValue(windowManager.WindowId, out var imageMessageManager))
            {
                imageMessageManager.Dispose();
                _messageManagers.Remove(windowManager.WindowId);
            }

            foreach (var workroom in windowManager.WorkroomController.Workrooms)
            {
                RemovePlaybackController(workroom);
            }

            windowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
            windowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
        }


        internal void DetachedWindowOpening([NotNull]IDetachedWindowManager windowManager)
        {
            windowManager.NullCheck();

            foreach (var workroom in windowManager.WorkroomController.Workrooms)
            {
                CreatePlaybackController(workroom);
            }

            windowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
            windowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;

            var windowId = new FQID(ViewConfigurationManager.ServerId, Guid.Empty,
                windowManager.WindowId, FolderType.No, Kind.Window);

            var detachedWindowMessageManager =
                new DetachedWindowMessageManager(windowManager, windowId);

            detachedWindowMessageManager.Init();

            _messageManagers[windowManager.WindowId] = detachedWindowMessageManager;
        }

        internal void EmbeddedWindowClosing([NotNull]IEmbeddedWindowManager windowManager)
        {
            windowManager.NullCheck();

            if (_messageManagers.TryGetValue(windowManager.WindowId, out var imageMessageManager))
            {
                imageMessageManager.Dispose();
                _messageManagers.Remove(windowManager.WindowId);
            }

            foreach (var workroom in windowManager.WorkroomController.Workrooms)
            {
                RemovePlaybackController(workroom);
            }

            windowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
            windowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;

            if (_videoControls.ContainsKey(windowManager.WindowId))
            {
                _videoControls.Remove(windowManager.WindowId);
            }

            if (_viewControls.ContainsKey(windowManager.WindowId))
            {
                _viewControls.Remove(windowManager.WindowId);
            }
        }
        internal void EmbeddedWindowOpening([NotNull]IEmbeddedWindowManager windowManager)
        {
            windowManager.NullCheck();

            foreach (var workroom in windowManager.WorkroomController.Workrooms)
            {
                CreatePlaybackController(workroom);
            }

            windowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
            windowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;

            var windowId = new FQID(ViewConfigurationManager.ServerId, Guid.Empty,
                windowManager.WindowId, FolderType.No, Kind.Window);

            var embeddedWindowMessageManager =
                new EmbeddedWindowMessageManager(windowManager, windowId);

            embeddedWindowMessageManager.Init();

            _messageManagers[windowManager.WindowId] = embeddedWindowMessageManager;
        }

        private void WorkroomController_WorkroomAdded(object sender, WorkroomAddedEventArgs e)
        {
            CreatePlaybackController(e.AddedWorkroom);
        }

        private void WorkroomController_WorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
        {
            RemovePlaybackController(e.RemovedWorkroom);
        }

        internal static FQID CreatePlaybackControllerFqid([NotNull]IWorkroom workroom)
        {
            return new FQID(_browseServerId, Guid.Empty, workroom.Id, FolderType.No, Kind.PlaybackController);
        }

        private SCPlaybackController CreatePlaybackController([NotNull]IWorkroom workroom)
        {
            if (workroom is ITabWorkroom tabWorkroom && tabWorkroom.IsMasterWorkroom(WorkSpaceController.WsViewId))
            {
                return null;
            }

            RemovePlaybackController(workroom);

            var fqid = CreatePlaybackControllerFqid(workroom);
            var browseControllerForSC = new SCPlaybackController(workroom, fqid, workroom.BrowseController, true);
            _extraPlaybackControllers.Add(workroom.Id, new WeakReference<SCPlaybackController>(browseControllerForSC));
            browseControllerForSC.Init();

            return browseControllerForSC;
        }

        private bool RemovePlaybackController([NotNull]IWorkroom workroom)
        {
            if (_extraPlaybackControllers.TryGetValue(workroom.Id, out var weak))
            {
                if (weak.TryGetTarget(out var playbackControllerForDrarivel))
                {
                    playbackControllerForDrarivel.Close();
                }
                return _extraPlaybackControllers.Remove(workroom.Id);
            }
            return false;
        }

        public override event System.EventHandler ApplicationCloseEvent;
        private void Application_ApplicationClosedEvent(object sender, System.EventArgs e)
        {
            ImageViewerFactory.InitializationEvent -= ImageViewer_InitializationEvent;

            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent -= MultiWindowControllerOnMainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent -= MultiWindowControllerOnMainUIWindowManagerDestroyedEvent;
            Application.ApplicationClosedEvent -= Application_ApplicationClosedEvent;

            try
            {
                ApplicationCloseEvent?.Invoke(sender, System.EventArgs.Empty);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "WindowManager_ClosingEvent", "Plugin threw exception during shutdown: " + ex.Message);
            }
        }

        private void PlatformImageViewerWpfControl_Disposed(object sender, System.EventArgs e)
        {
            if (sender is PlatformImageViewerWpfControl control)
            {
                control.Disposed -= PlatformImageViewerWpfControl_Disposed;
                _imageViewerWpfControls.Remove(control.Id);
            }
        }
    }
}
