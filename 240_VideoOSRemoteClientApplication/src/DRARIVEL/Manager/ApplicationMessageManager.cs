/*
 * Bridges the client's internal controllers and the platform message bus in both directions. The
 * constructor subscribes to controller and window events, and Close removes exactly those
 * subscriptions. Most event handlers turn a state change into an indication message sent through
 * EnvironmentManager.Instance. SetupDefaultMessageReceivers registers the command and request
 * handlers through which other code drives PTZ, playback, workspaces, windows, toasts, export and
 * recording by message; most of them return null and send a TrackEventData telemetry record.
 * Shared state is the set of disconnected message channels, the camera view item currently watched
 * for camera changes, and a tag object that marks client messages created here. The main window's
 * view-selection and workroom handlers are attached only once MainUIWindowManagerCreatedEvent
 * fires, and the ViewSelection property throws while no main window manager exists.
 */
extern alias SCClientControl;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using VideoOS.Common.UITelemetry;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Adapters.ViewGroup;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaces;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager.resources;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Common.Login;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ClientPluginsProtocols;
using VideoOS.Utilities.Validation;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Toast;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.UI.Common.Data.ServerId;
using VideoOS.RemoteClient.UI.Common.WPF.Toast.ToastData;
using VideoOS.Shared.ServerAPI;
using SC = VideoOS.Platform;
using VideoOS.WebService.Common;
using VideoOS.Platform.Data;
using VideoOS.Platform.Telemetry;
using VideoOS.Common.Login;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Application.Data.Configuration;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    partial class ApplicationMessageManager
    {
        /// <summary>
        /// Source of every controller this class listens to or commands. It is set once in the
        /// constructor and, being readonly, is never replaced afterwards.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Every subscription made here has a matching removal in Close. A handler added here
        /// without that removal would keep this instance reachable from the publishing controller
        /// after Close.
        /// </summary>
        internal ApplicationMessageManager([NotNull] IControllerManager controllerManager)
        {
            // The argument is validated before any subscription is made, so a bad argument leaves
            // no handler half-attached.
            controllerManager.NullCheck(nameof(controllerManager));

            _controllerManager = controllerManager;

            // The line after this one reaches ViewGroupsLoadedEvent through a cast to the concrete
            // ApplicationController class. An ApplicationController of any other type makes that
            // cast throw here, and the same cast appears again in Close.
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            ((Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).ViewGroupsLoadedEvent += ApplicationController_ViewGroupsLoadedEvent;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedEvent;
            _controllerManager.ServerCommandController.IdentityTokenCacheChangedEvent += ServerCommandController_IdentityTokenCacheChangedEvent;
            _controllerManager.ClientMessageController.ClientMessageRemoved += ClientMessageController_ClientMessageRemoved;
            // Connection state comes from MessageCommunicationManager rather than from the
            // controller manager. Its handler keeps the disconnected-channel set and the client
            // banner that lists lost channels in step with it.
            MessageCommunicationManager.ConnectionStateChangedEvent += MessageCommunicationManager_ConnectionStateChangedEvent;
            _controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
            _controllerManager.ApplicationController.LoggedInAndReadyEvent += ApplicationController_LoggedInAndReadyEvent;
            _controllerManager.ApplicationController.PtzCommandOccurredEvent += ApplicationController_PtzCommandOccurredEvent;

            // Nothing subscribes here to the main window's view selection or workroom events.
            // Instead, the created and destroyed events attach and detach those per-window
            // handlers, because a main window manager may not exist yet when this constructor
            // runs.
            _controllerManager.MultiWindowController.DetachedViewWindowChangedEvent += MultiWindowController_DetachedViewWindowChangedEvent;
            _controllerManager.MultiWindowController.SelectedWindowChangedEvent += MultiWindowController_SelectedWindowChangedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;
            _controllerManager.MultiWindowController.EmbeddedWindowChangedEvent += MultiWindowController_EmbeddedWindowChangedEvent;

            // Privacy-mask lifting is relayed both into the master site's user context and onto
            // the message bus.
            _controllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged += PrivacyMaskManager_RemovableMasksLiftedChanged;

            // Sends one ThemeChangedIndication right away, so receivers learn the current theme
            // without waiting for the first change. This relies on ClientControl.Instance already
            // being set when the manager is built.
            NotifyThemeChanged();
        }

        /// <summary>
        /// Removes only the subscriptions made by the constructor, in the same grouping.
        /// Main-window handlers are detached separately by
        /// MultiWindowController_MainUIWindowManagerDestroyedEvent.
        /// </summary>
        internal void Close()
        {
            _controllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            ((Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).ViewGroupsLoadedEvent -= ApplicationController_ViewGroupsLoadedEvent;
            _controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            _controllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedEvent;
            _controllerManager.ServerCommandController.IdentityTokenCacheChangedEvent -= ServerCommandController_IdentityTokenCacheChangedEvent;
            _controllerManager.ClientMessageController.ClientMessageRemoved -= ClientMessageController_ClientMessageRemoved;
            MessageCommunicationManager.ConnectionStateChangedEvent -= MessageCommunicationManager_ConnectionStateChangedEvent;
            _controllerManager.ApplicationController.LoginStateChangedEvent -= ApplicationController_LoginStateChangedEvent;
            _controllerManager.ApplicationController.LoggedInAndReadyEvent -= ApplicationController_LoggedInAndReadyEvent;
            _controllerManager.ApplicationController.PtzCommandOccurredEvent -= ApplicationController_PtzCommandOccurredEvent;

            _controllerManager.MultiWindowController.DetachedViewWindowChangedEvent -= MultiWindowController_DetachedViewWindowChangedEvent;
            _controllerManager.MultiWindowController.SelectedWindowChangedEvent -= MultiWindowController_SelectedWindowChangedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent -= MultiWindowController_MainUIWindowManagerCreatedEvent;
            _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent -= MultiWindowController_MainUIWindowManagerDestroyedEvent;
            _controllerManager.MultiWindowController.EmbeddedWindowChangedEvent -= MultiWindowController_EmbeddedWindowChangedEvent;

            _controllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged -= PrivacyMaskManager_RemovableMasksLiftedChanged;
        }

        /// <summary>
        /// Copies the privacy mask manager's lifted flag onto the master site's user context, when
        /// one exists. It then broadcasts the same flag as the data of
        /// RemovableMasksLiftedChangedIndication.
        /// </summary>
        private void PrivacyMaskManager_RemovableMasksLiftedChanged(object sender, EventArgs e)
        {
            // Without a user context the property update is skipped, but the indication on the
            // next statement is still sent.
            if (EnvironmentManager.Instance.MasterSite.ServerId.UserContext != null)
                EnvironmentManager.Instance.MasterSite.ServerId.UserContext.PrivacyMaskLifted =
                    _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted;
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(
                    MessageId.System.RemovableMasksLiftedChangedIndication,
                    _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted));
        }

        /// <summary>
        /// Event ids passed as the second argument to AsyncEventTriggerWithMetadata, by
        /// StartRecordingHandler and StopRecordingHandler respectively.
        /// </summary>
        private Guid StartRecordingGuid = new Guid("85867627-B287-4439-9E55-A63701E1715B");
        private Guid StopRecordingGuid = new Guid("77B1E70D-BA8D-4bb8-9EE8-43B09746D82A");
        /// <summary>
        /// Fixed id of the client banner that lists lost message channels. Adding and removing by
        /// this one id lets the connection handler update or clear that banner without tracking a
        /// message object.
        /// </summary>
        private string _clientMessageDrarivelChannelErrorId = "DrarivelChannelMessageErrorId";
        /// <summary>
        /// Maps ServerId.Id to the URI text of each message channel seen as disconnected while
        /// logged in. Access to it locks on the dictionary itself, and it is emptied on logout.
        /// </summary>
        private Dictionary<Guid, string> _disconnectedDrarivelChannels = new Dictionary<Guid, string>();
        /// <summary>
        /// Identity-only marker set on client messages built from plugin SmartClientMessageData.
        /// ClientMessageController_ClientMessageRemoved compares tags by reference against it, so
        /// an equal-looking object from elsewhere never matches.
        /// </summary>
        private object _drarivelClientMessageTag = new object();
        /// <summary>
        /// The camera view item whose CameraIdChangedEvent is currently subscribed.
        /// SubscribeToCameraIdChanged swaps it, and GetSelectedCameraFQIDHandler and the camera-id
        /// handler read it. It tracks main-window selections only, because its sole writer is the
        /// main window's selection path.
        /// </summary>
        private VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem _selectedCameraViewItem;

        /// <summary>
        /// View selection of the main window, never of a detached one. It throws
        /// InvalidOperationException while the main window manager is null, so callers must run
        /// only while the main UI exists.
        /// </summary>
        [NotNull]
        private IViewSelection ViewSelection
        {
            get
            {
                if (_controllerManager.MultiWindowController.MainUIWindowManager == null)
                {
                    throw new InvalidOperationException("Invalid state, MainUIWindowManager is only null at startup or showdown");
                }
                return _controllerManager.MultiWindowController.MainUIWindowManager.WindowViewSelection;
            }
        }

        /// <summary>
        /// When focus returns to the main window, its selected view and view item are announced
        /// again by calling the same handlers the view-selection events use, so receivers see the
        /// main window's selection once more. Nothing is sent when a detached or other non-main
        /// window becomes selected, and each announcement is skipped if its selection is null.
        /// </summary>
        private void MultiWindowController_SelectedWindowChangedEvent(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.GlobalViewSelection.SelectedWindowManager is IMainWindowManager)
            {
                if (ViewSelection.SelectedView != null)
                {
                    ViewSelector_SelectedViewChanged(this, EventArgs.Empty);
                }
                if (ViewSelection.SelectedViewItem != null)
                {
                    // The handler called here reads only ViewItem from these event args.
                    ViewSelector_SelectedViewItemChanged(this, new SelectedViewItemChangedEventArgs(ViewSelection.SelectedViewItem, true));
                }
            }
        }

        /// <summary>
        /// PTZ commands flagged as digital zoom are filtered out. Any other PTZ command is
        /// announced with the FQID of the globally selected camera as its data.
        /// </summary>
        private void ApplicationController_PtzCommandOccurredEvent(object sender, PtzOccurredEventArgs e)
        {
            if (!e.DigitalZoomPtz)
            {
                Camera camera = _controllerManager.ApplicationController.GlobalViewSelection.SelectedCamera;
                // With no selected camera nothing is sent. A selected camera without a recorder is
                // still announced, with null as data.
                if (camera != null)
                {
                    Message message = new Message(MessageId.SmartClient.PtzCommandOccurredIndication, ConvertCameraToFQID(camera));
                    EnvironmentManager.Instance.SendMessage(message);
                }
            }
        }

        /// <summary>
        /// Builds a camera FQID whose ServerId comes from the camera's recorder: the type string
        /// from ConfigurationAsync.IdentifyRecorderType, the scheme, host and port of the
        /// recorder's web server URI, and the recorder id. ParentId repeats the recorder id and
        /// ObjectId is the camera's DeviceId. It returns null when the camera has no recorder.
        /// GetActiveCameraFQID builds the same layout, so a change to one should be made to both.
        /// </summary>
        private FQID ConvertCameraToFQID(Camera camera)
        {
            Recorder recorder = camera.Recorder;
            if (recorder != null)
            {
                string recType = ConfigurationAsync.IdentifyRecorderType(recorder);
                FQID fqid = new FQID(new ServerId(recType, recorder.WebServerUri.Scheme, recorder.WebServerUri.Host, recorder.WebServerUri.Port, recorder.RecorderId));
                fqid.ObjectId = camera.DeviceId;
                fqid.ParentId = recorder.RecorderId;
                fqid.Kind = Kind.Camera;

                return fqid;
            }
            return null;
        }

        /// <summary>
        /// Keeps the window-state handler attached to each open detached window and tells
        /// ClientControl when such a window opens or closes. Nothing at all happens while
        /// ClientControl.Instance is null, including the subscription.
        /// </summary>
        private void MultiWindowController_DetachedViewWindowChangedEvent(object sender, DetachedViewWindowChangedEventArgs multiWindowChangedEventArgs)
        {
            if (ClientControl.Instance != null)
            {
                IDetachedWindowManager mgr = multiWindowChangedEventArgs.DetachedWindowInfo.DetachedViewWindow.WindowManager;
                // On close, the state handler is detached first, then
                // SelectedViewChangedIndication is sent for that window, and only then is
                // ClientControl told the window is closing.
                if (multiWindowChangedEventArgs.Closing)
                {
                    mgr.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
                    DrarivelNotifyWindowClose(mgr);
                    ((SCClientControl)ClientControl.Instance).DetachedWindowClosing(mgr);
                }
                else
                {
                    // Removing before adding keeps at most one subscription per manager. If the
                    // opening notification arrives twice for the same window, its state changes
                    // are still sent only once.
                    mgr.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
                    mgr.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
                    ((SCClientControl)ClientControl.Instance).DetachedWindowOpening(mgr);
                }
            }
        }

        /// <summary>
        /// Embedded windows only forward their opening and closing to ClientControl. Unlike
        /// detached windows, no window-state handler is attached to them.
        /// </summary>
        private void MultiWindowController_EmbeddedWindowChangedEvent(object sender, Controllers.MultiWindowController.EmbeddedWindowChangedEventArgs e)
        {
            if (ClientControl.Instance != null)
            {
                if (e.Closing)
                {
                    ((SCClientControl)ClientControl.Instance).EmbeddedWindowClosing(e.WindowManager);
                }
                else
                {
                    ((SCClientControl)ClientControl.Instance).EmbeddedWindowOpening(e.WindowManager);
                }
            }
        }

        /// <summary>
        /// Announces a detached window's closing as a data-less SelectedViewChangedIndication,
        /// aimed at the window's FQID when ViewConfigurationManager can find it. When the lookup
        /// fails, the failure is logged and the message is still sent, with a null destination.
        /// </summary>
        private void DrarivelNotifyWindowClose(IDetachedWindowManager detachedWindowManager)
        {
            Item windowInfo = ViewConfigurationManager.FindWindow(detachedWindowManager.WindowId);
            if (windowInfo == null)
            {
                EnvironmentManager.Instance.Log(false, "DrarivelNotifyWindowClose::MessageId.SmartClient.SelectedViewChangedIndication", "Unable to locate window info by WindowId.", detachedWindowManager.WindowId);
            }
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.SelectedViewChangedIndication), null, windowInfo != null ? windowInfo.FQID : null);
        }

        /// <summary>
        /// Attaches the main window's window-state, workroom and view-selection handlers once its
        /// manager exists. These four must stay symmetric with the removals in
        /// MultiWindowController_MainUIWindowManagerDestroyedEvent. The workspace handlers for the
        /// selected workroom are added later, by SwitchWorkroom, when the selected workroom
        /// changes.
        /// </summary>
        private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
        {
            e.MainWindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
            e.MainWindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
            e.MainWindowManager.WindowViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            e.MainWindowManager.WindowViewSelection.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

        }

        /// <summary>
        /// Detaches exactly the four handlers added when the main window manager was created, from
        /// the manager carried in the event args.
        /// </summary>
        private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
        {
            e.MainWindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
            e.MainWindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
            e.MainWindowManager.WindowViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
            e.MainWindowManager.WindowViewSelection.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
        }

        /// <summary>
        /// Maps the sending window's state to the string data of WindowStateChangedIndication.
        /// Normal gives "RestoreWindow", Minimized gives "MinimizeWindow", and both Maximized and
        /// FullScreen give "MaximizeWindow", so receivers cannot tell full screen from maximized.
        /// Any other state throws ArgumentOutOfRangeException before anything is sent.
        /// </summary>
        private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
        {
            VideoOS.Platform.Messaging.Message message;
            // The sender must be an IWindowManager. Both the main window manager and detached
            // window managers route their WindowStateChangedEvent to this one handler.
            IWindowManager wm = (IWindowManager)sender;
            switch (wm.WindowState)
            {
                case WindowStates.Normal:
                    message = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.WindowStateChangedIndication, "RestoreWindow");
                    break;
                case WindowStates.Minimized:
                    message = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.WindowStateChangedIndication, "MinimizeWindow");
                    break;
                case WindowStates.Maximized:
                    message = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.WindowStateChangedIndication, "MaximizeWindow");
                    break;
                case WindowStates.FullScreen:
                    message = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.WindowStateChangedIndication, "MaximizeWindow");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The message is sent to the window's FQID when the window is found. Otherwise the
            // failure is logged and the message goes out with a null destination.
            Item windowInfo = ViewConfigurationManager.FindWindow(wm.WindowId);
            if (windowInfo == null)
            {
                EnvironmentManager.Instance.Log(false, "WindowManager_WindowStateChangedEvent::MessageId.SmartClient.WindowStateChangedIndication", "Unable to locate window info by WindowId.", wm.WindowId);
            }
            EnvironmentManager.Instance.SendMessage(message, null, windowInfo != null ? windowInfo.FQID : null);
        }

        /// <summary>
        /// Moves the workspace subscriptions from the old workroom to the new one. It then
        /// announces the shown workspace, the workspace state and the mode, in that order.
        /// </summary>
        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            // A workroom that is not an ITabWorkroom becomes null through the as-cast, and
            // SwitchWorkroom then skips that side.
            SwitchWorkroom(e.NewWorkroom as ITabWorkroom, e.OldWorkroom as ITabWorkroom);
            SendShownWorkSpaceChangedIndication();
            SendWorkSpaceStateChangedIndication();
            SendModeChangedIndication();
        }

        /// <summary>
        /// Only mode changes of the workspace whose id equals WorkSpaceController.WsViewId are
        /// announced. Mode switches in any other workspace send nothing.
        /// </summary>
        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            if (e.WorkSpaceItem.Id == WorkSpaceController.WsViewId)
            {
                SendShownWorkSpaceChangedIndication();
                SendModeChangedIndication();
            }
        }

        /// <summary>
        /// Unsubscribes from the old workroom before subscribing to the new one, so the two
        /// workspace handlers follow whichever workroom is selected. A null on either side is
        /// skipped, which covers the first selection, when there is no old workroom.
        /// </summary>
        private void SwitchWorkroom(ITabWorkroom newWorkroom, ITabWorkroom oldWorkroom)
        {
            if (oldWorkroom != null)
            {
                oldWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                oldWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;
            }

            if (newWorkroom != null)
            {
                newWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                newWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;
            }
        }

        /// <summary>
        /// The shown workspace item is sent as data and its FQID as the related FQID. Both are null
        /// when no workspace is shown.
        /// </summary>
        private void SendShownWorkSpaceChangedIndication()
        {
            Item si = ClientControl.Instance.ShownWorkSpace;
            FQID fqid = (si == null) ? null : si.FQID;

            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ShownWorkSpaceChangedIndication, fqid, si));
        }

        /// <summary>
        /// Carries ClientControl.Instance.WorkSpaceState as data with no related FQID, and sends it
        /// with a null destination and a null sender.
        /// </summary>
        private void SendWorkSpaceStateChangedIndication()
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.WorkSpaceStateChangedIndication,
                                             null, ClientControl.Instance.WorkSpaceState), null, null);
        }

        /// <summary>
        /// The mode is read from EnvironmentManager.Instance.Mode at send time rather than from any
        /// event args, so this reports whatever mode is current when it is called.
        /// </summary>
        private void SendModeChangedIndication()
        {
            Platform.Messaging.Message modeMessage = new Platform.Messaging.Message(MessageId.System.ModeChangedIndication);
            modeMessage.Data = EnvironmentManager.Instance.Mode;
            EnvironmentManager.Instance.SendMessage(modeMessage);
        }

        /// <summary>
        /// Registers one receiver per message id, each routed to one handler below. Command
        /// handlers return null; request handlers return their answer object, such as a camera
        /// FQID, a browse time, a TimeInterval or a PTZGetAbsoluteRequestData. Four filters use
        /// literal ids under "SmartClient.Internal" and one uses
        /// "SmartClient.Report.GetReportSettings" instead of MessageId constants, so senders must
        /// use those exact strings.
        /// </summary>
        internal void SetupDefaultMessageReceivers()
        {
            EnvironmentManager.Instance.RegisterReceiver(TriggerHandler, new MessageIdFilter(MessageId.Control.TriggerCommand));
            EnvironmentManager.Instance.RegisterReceiver(StartRecordingHandler, new MessageIdFilter(MessageId.Control.StartRecordingCommand));
            EnvironmentManager.Instance.RegisterReceiver(StopRecordingHandler, new MessageIdFilter(MessageId.Control.StopRecordingCommand));

            EnvironmentManager.Instance.RegisterReceiver(PTZCenterCommandHandler, new MessageIdFilter(MessageId.Control.PTZCenterCommand));
            EnvironmentManager.Instance.RegisterReceiver(PTZRectangleCommandHandler, new MessageIdFilter(MessageId.Control.PTZRectangleCommand));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveCommandHandler, new MessageIdFilter(MessageId.Control.PTZMoveCommand));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveStartCommandHandler, new MessageIdFilter(MessageId.Control.PTZMoveStartCommand));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveStopCommandHandler, new MessageIdFilter(MessageId.Control.PTZMoveStopCommand));
            EnvironmentManager.Instance.RegisterReceiver(PTZMoveAbsoluteCommandHandler, new MessageIdFilter(MessageId.Control.PTZMoveAbsoluteCommand));
            EnvironmentManager.Instance.RegisterReceiver(PTZGetAbsoluteRequestHandler, new MessageIdFilter(MessageId.Control.PTZGetAbsoluteRequest));
            EnvironmentManager.Instance.RegisterReceiver(PTZAUXCommandHandler, new MessageIdFilter(MessageId.Control.PTZAUXCommand));
            EnvironmentManager.Instance.RegisterReceiver(LensCommandHandler, new MessageIdFilter(MessageId.Control.LensCommand));
            EnvironmentManager.Instance.RegisterReceiver(ClientPlaybackCommandHandler, new MessageIdFilter(MessageId.SmartClient.PlaybackCommand));
            EnvironmentManager.Instance.RegisterReceiver(PlaybackTimeInformationHandler, new MessageIdFilter(MessageId.SmartClient.PlaybackTimeInformation));
            EnvironmentManager.Instance.RegisterReceiver(GetCurrentPlaybackTimeRequestHandler, new MessageIdFilter(MessageId.SmartClient.GetCurrentPlaybackTimeRequest));
            EnvironmentManager.Instance.RegisterReceiver(ClearIndicatorCommandHandler, new MessageIdFilter(MessageId.SmartClient.ClearIndicatorCommand));
            EnvironmentManager.Instance.RegisterReceiver(ApplicationControlCommandHandler, new MessageIdFilter(MessageId.SmartClient.ApplicationControlCommand));
            EnvironmentManager.Instance.RegisterReceiver(ChangeModeHandler, new MessageIdFilter(MessageId.SmartClient.ChangeModeCommand));
            EnvironmentManager.Instance.RegisterReceiver(ShowWorkSpaceHandler, new MessageIdFilter(MessageId.SmartClient.ShowWorkSpaceCommand));
            EnvironmentManager.Instance.RegisterReceiver(ChangeWorkSpaceStateHandler, new MessageIdFilter(MessageId.SmartClient.ChangeWorkSpaceStateCommand));
            EnvironmentManager.Instance.RegisterReceiver(ChangeThemeHandler, new MessageIdFilter(MessageId.SmartClient.ChangeThemeCommand));
            EnvironmentManager.Instance.RegisterReceiver(ViewItemControlCommandHandler, new MessageIdFilter(MessageId.SmartClient.ViewItemControlCommand));

            EnvironmentManager.Instance.RegisterReceiver(GetSelectedCameraFQIDHandler, new MessageIdFilter(MessageId.SmartClient.GetSelectedCameraRequest));
            EnvironmentManager.Instance.RegisterReceiver(GetSelectedViewItemFQIDHandler, new MessageIdFilter(MessageId.SmartClient.GetSelectedViewItemRequest));

            EnvironmentManager.Instance.RegisterReceiver(MultiWindowCommandHandler, new MessageIdFilter(MessageId.SmartClient.MultiWindowCommand));

            EnvironmentManager.Instance.RegisterReceiver(SmartClientMessageHandler, new MessageIdFilter(MessageId.SmartClient.SmartClientMessageCommand));

            EnvironmentManager.Instance.RegisterReceiver(SetCameraInViewHandler, new MessageIdFilter(MessageId.SmartClient.SetCameraInViewCommand));
            EnvironmentManager.Instance.RegisterReceiver(SetSelectedViewItemHandler, new MessageIdFilter(MessageId.SmartClient.SetSelectedViewItemCommand));
            EnvironmentManager.Instance.RegisterReceiver(TalkToSpeakerHandler, new MessageIdFilter(MessageId.SmartClient.TalkToSpeakerCommand));
            EnvironmentManager.Instance.RegisterReceiver(SelectSpeakerHandler, new MessageIdFilter(MessageId.SmartClient.SelectSpeakerCommand));
            EnvironmentManager.Instance.RegisterReceiver(SelectMicrophoneHandler, new MessageIdFilter(MessageId.SmartClient.SelectMicrophoneCommand));
            EnvironmentManager.Instance.RegisterReceiver(ReloadConfigurationHandler, new MessageIdFilter(MessageId.SmartClient.ReloadConfigurationCommand));
            EnvironmentManager.Instance.RegisterReceiver(ShowCamerasInFloatingWindowHandler, new MessageIdFilter(MessageId.SmartClient.ShowCamerasInFloatingWindowCommand));
            EnvironmentManager.Instance.RegisterReceiver(GetReportSettingsHandler, new MessageIdFilter("SmartClient.Report.GetReportSettings"));
            EnvironmentManager.Instance.RegisterReceiver(GetTimelineSelectedIntervalRequestHandler, new MessageIdFilter(MessageId.SmartClient.GetTimelineSelectedIntervalRequest));
            EnvironmentManager.Instance.RegisterReceiver(DriverCommandHandler, new MessageIdFilter(MessageId.Control.DriverCommand));
            EnvironmentManager.Instance.RegisterReceiver(RefreshTimeLineHandler, new MessageIdFilter(MessageId.SmartClient.RefreshTimelineRequest));
            EnvironmentManager.Instance.RegisterReceiver(GetCurrentWorkspaceHandler, new MessageIdFilter(MessageId.SmartClient.GetCurrentWorkspaceRequest));
            EnvironmentManager.Instance.RegisterReceiver(OutputActivateHandler, new MessageIdFilter(MessageId.Control.OutputActivate));
            EnvironmentManager.Instance.RegisterReceiver(OutputDeactivateHandler, new MessageIdFilter(MessageId.Control.OutputDeactivate));
            EnvironmentManager.Instance.RegisterReceiver(ToastShowCommandHandler, new MessageIdFilter(MessageId.SmartClient.ToastShowCommand));
            EnvironmentManager.Instance.RegisterReceiver(ToastHideCommandHandler, new MessageIdFilter(MessageId.SmartClient.ToastHideCommand));
            EnvironmentManager.Instance.RegisterReceiver(AddToExportHandler, new MessageIdFilter(MessageId.SmartClient.AddToExportCommand));
            EnvironmentManager.Instance.RegisterReceiver(ShowCameraPicker, new MessageIdFilter("SmartClient.Internal.ShowCameraPickerCommand"));
            EnvironmentManager.Instance.RegisterReceiver(EnablePlaybackTimelineSelectionModeAndDisplayToast, new MessageIdFilter("SmartClient.Internal.EnablePlaybackTimelineSelectionModeAndDisplayToastCommand"));
            EnvironmentManager.Instance.RegisterReceiver(GetCheckedCamerasFromViewItems, new MessageIdFilter("SmartClient.Internal.GetCheckedCamerasFromViewItemsCommand"));
            EnvironmentManager.Instance.RegisterReceiver(DisablePlaybackTimelineSelectionMode, new MessageIdFilter("SmartClient.Internal.DisablePlaybackTimelineSelectionModeCommand"));
            EnvironmentManager.Instance.RegisterReceiver(ShowSettingsDialogHandler, new MessageIdFilter(MessageId.SmartClient.ShowSettingsDialogCommand));
            EnvironmentManager.Instance.RegisterReceiver(MfeTelemetryTrackEventHandler, new MessageIdFilter(MessageId.MfeHost.TelemetryTrackEvent));
        }

        /// <summary>
        /// On logout the disconnected-channel set is emptied under its lock, so the next login
        /// starts without entries from the previous session.
        /// </summary>
        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            if (!e.LoggedIn)
            {
                lock (_disconnectedDrarivelChannels)
                {
                    _disconnectedDrarivelChannels.Clear();
                }
            }
        }

        /// <summary>
        /// Sends WorkSpaceReadyIndication, without data, when the application controller reports
        /// that login is complete and the client is ready.
        /// </summary>
        private void ApplicationController_LoggedInAndReadyEvent(object sender, EventArgs e)
        {
            VideoOS.Platform.Messaging.Message message = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.WorkSpaceReadyIndication);
            EnvironmentManager.Instance.SendMessage(message);
        }

        /// <summary>
        /// Tracks which message channels are down and keeps one client banner naming them. A
        /// channel counts as down when MessageCommunicationManager has no communication for the
        /// server or it is not connected, and it is recorded only while logged in. A reconnect
        /// removes its entry. Example: servers A and B drop while logged in, the count is 2 and the
        /// banner lists both URIs joined by a comma; A reconnects, the count is 1 and the banner
        /// lists only B; B reconnects, the count is 0 and the banner is removed.
        /// </summary>
        private void MessageCommunicationManager_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs connectionStateChangedEventArgs)
        {
            ServerId serverId = connectionStateChangedEventArgs.ServerId;
            MessageCommunication messageCommunication = MessageCommunicationManager.Get(serverId);

            int count;
            // The count is taken inside the same lock as the add or remove, so the decision and
            // the size belong to one consistent update.
            lock (_disconnectedDrarivelChannels)
            {
                //Add or remove, check number of disconnected channels
                if (messageCommunication == null || !messageCommunication.IsConnected)
                {
                    if (_controllerManager.ApplicationController.LoggedIn)
                    {
                        // Indexer assignment rather than Add, so a repeated disconnect for the
                        // same server overwrites its entry instead of throwing.
                        _disconnectedDrarivelChannels[serverId.Id] = serverId.Uri.ToString();
                    }
                }
                else
                {
                    _disconnectedDrarivelChannels.Remove(serverId.Id);
                }
                count = _disconnectedDrarivelChannels.Count;
            }

            if (count > 0)
            {
                string disconnectedChannelsString = String.Join(",", _disconnectedDrarivelChannels.Values);
                string messageString = String.Format(CultureInfo.CurrentCulture, Strings.DrarivelConnectionLostErrorMessage, disconnectedChannelsString);
                // Strings.DrarivelConnectionLostErrorMessage receives the joined URIs as its only
                // format argument. The fixed id makes each call address the same banner.
                _controllerManager.ClientMessageController.AddMessage(messageString, ClientMessagePriority.Normal, _clientMessageDrarivelChannelErrorId);
            }
            else
            {
                _controllerManager.ClientMessageController.RemoveMessage(_clientMessageDrarivelChannelErrorId);
            }

        }

        /// <summary>
        /// Attached to every client message built from plugin data. It reports a button click back
        /// on the bus as SmartClientMessageButtonClickedIndication, carrying the message's own id
        /// so the sender can tell which message was clicked.
        /// </summary>
        private void clientMessage_OnButtonClicked(object sender, EventArgs eventArgs)
        {
            ClientMessage clientMessage = sender as ClientMessage;
            if (clientMessage != null)
            {
                VideoOS.Platform.Messaging.Message msg = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.SmartClientMessageButtonClickedIndication, clientMessage.MessageId);
                EnvironmentManager.Instance.SendMessage(msg);
            }
        }

        /// <summary>
        /// Only messages created by this manager carry _drarivelClientMessageTag; plugins are told about
        /// removals of those alone, identified by reference equality of the tag.
        /// </summary>
        private void ClientMessageController_ClientMessageRemoved(object sender, Controllers.ClientMessageEventArgs args)
        {
            foreach (var clientMsg in args.ClientMessages)
            {
                if (clientMsg.Tag == _drarivelClientMessageTag)
                {
                    VideoOS.Platform.Messaging.Message msg = new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.SmartClientMessageRemovedIndication, clientMsg.MessageId);
                    EnvironmentManager.Instance.SendMessage(msg);
                }
            }
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.System.SystemConfigurationChangedIndication), null, null);
        }

        /// <summary>
        /// Sends the workspace state and then the mode. WorkroomController_SelectedWorkroomChanged
        /// also ends with this pair of indications.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            SendWorkSpaceStateChangedIndication();
            SendModeChangedIndication();
        }

        private void ThemeController_ThemeChangedEvent(object sender, Controllers.Theme.ThemeChangedEventArgs e)
        {
            NotifyThemeChanged();
        }

        /// <summary>
        /// Also called once from the constructor. The theme type is read from
        /// ClientControl.Instance and carried as data, with no related FQID, destination or sender.
        /// </summary>
        private void NotifyThemeChanged()
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ThemeChangedIndication, null,
                            ClientControl.Instance.Theme.ThemeType), null, null);
        }

        /// <summary>
        /// Decides which view to announce. A view that the configuration's ViewGroupManager finds
        /// by FullNameId is sent together with its parent. Otherwise, if the main window's selected
        /// workroom has this view attached to its workspace item, it is sent with a null parent. A
        /// view that passes neither check, or no view at all, is announced with a null
        /// SCViewAndLayoutItem.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, EventArgs e)
        {
            Data.Configuration.View view = ViewSelection.SelectedView;

            SCViewAndLayoutItem messageObject = null;

            if (view != null)
            {
                if (_controllerManager.ApplicationController.Configuration != null
                    && _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(view.FullNameId) != null)
                {
                    messageObject = new SCViewAndLayoutItem(view.Parent, view);
                }
                else if (_controllerManager.MultiWindowController.MainUIWindowManager != null)
                {
                    // The null-conditional on AttachedView means a workspace item with no attached
                    // view never matches, so such a view falls through to a null message object.
                    if (_controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom.WorkSpaceItem.AttachedView?.Id == view.Id)
                    {
                        messageObject = new SCViewAndLayoutItem(null, view);
                    }
                }
            }

            Platform.Messaging.Message message = new Platform.Messaging.Message(MessageId.SmartClient.SelectedViewChangedIndication, messageObject);

            EnvironmentManager.Instance.SendMessage(message);
        }

        private void ApplicationController_ViewGroupsLoadedEvent(object sender, EventArgs e)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ViewGroupsLoadedIndication));
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, EventArgs e)
        {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.ViewGroupModifiedIndication));
        }

        /// <summary>
        /// Runs for the main window's own selection event and for the re-announcement from
        /// MultiWindowController_SelectedWindowChangedEvent. It first moves the camera-id
        /// subscription to the new item, so a later camera swap inside that same item is also
        /// reported. SelectedCameraChangedIndication is sent every time, with null when the item is
        /// not a camera item or its camera cannot be resolved. SelectedViewItemChangedIndication is
        /// sent only for an item that has a parent view.
        /// </summary>
        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem cviNew = e.ViewItem as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;
            SubscribeToCameraIdChanged(sender, cviNew);
            FQID fqid = GetActiveCameraFQID(cviNew);

            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.SelectedCameraChangedIndication, fqid));

            if (e.ViewItem != null && e.ViewItem.Parent != null)
            {
                // The view item FQID uses the current site's server id, the parent view id as
                // ParentId, the item id as ObjectId and Kind.ViewItemInstance.
                // GetSelectedViewItemFQIDHandler builds the same shape.
                FQID selectedViewItem = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId, e.ViewItem.Parent.Id, e.ViewItem.Id, FolderType.No, Kind.ViewItemInstance);
                EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.SelectedViewItemChangedIndication, selectedViewItem));
            }
        }

        /// <summary>
        /// Copies the server's refreshed login token into the cached LoginSettings for that server,
        /// then broadcasts LoginTokenChangedIndication with those settings as data. Nothing happens
        /// until SystemInformation is loaded. If the cache has no entry for the server, the
        /// indication is still sent, with null data.
        /// </summary>
        private void ServerCommandController_LoginTokenChangedEvent(object sender, VideoOS.Common.CommandApi.ServerIdEventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                VideoOS.Platform.Login.LoginSettings ls = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(e.ServerId);
                if (ls != null)
                {
                    ls.Token = _controllerManager.ServerCommandController.GetLoginToken(e.ServerId);
                }
                VideoOS.Platform.Messaging.Message loginMessage = new VideoOS.Platform.Messaging.Message(MessageId.System.LoginTokenChangedIndication)
                {
                    Data = ls
                };
                EnvironmentManager.Instance.SendMessage(loginMessage);
            }
        }

        /// <summary>
        /// Wraps the server's identity token cache in DrarivelTokenCacheInternal, stores it on the
        /// cached LoginSettings and sends the same LoginTokenChangedIndication as a token change.
        /// Unlike the login-token handler, nothing is sent when the cache has no settings for the
        /// server. A null token cache sets IdentityTokenCache to null instead of keeping the
        /// previous wrapper.
        /// </summary>
        private void ServerCommandController_IdentityTokenCacheChangedEvent(object sender, VideoOS.Common.CommandApi.ServerIdEventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                var ls = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(e.ServerId);

                if (ls != null)
                {
                    Platform.Common.OAuth.DrarivelTokenCacheInternal drarivelTokenCache = null;
                    ITokenCache tokenCache = _controllerManager.ServerCommandController.GetIdentityTokenCache(e.ServerId);
                    if (tokenCache != null)
                    {
                        drarivelTokenCache = new Platform.Common.OAuth.DrarivelTokenCacheInternal(tokenCache);
                    }

                    ls.IdentityTokenCache = drarivelTokenCache;
                    VideoOS.Platform.Messaging.Message loginMessage = new VideoOS.Platform.Messaging.Message(MessageId.System.LoginTokenChangedIndication)
                    {
                        Data = ls
                    };
                    EnvironmentManager.Instance.SendMessage(loginMessage);
                }
            }
        }

        /// <summary>
        /// Resolves the camera shown by a camera view item, with CameraId taking precedence and
        /// DefaultCameraId as the fallback. Example: an empty CameraId with DefaultCameraId set
        /// resolves the default camera. A null item, both ids empty, an id unknown to the server
        /// configuration, or a camera without a recorder all give null. The FQID layout matches
        /// ConvertCameraToFQID.
        /// </summary>
        private FQID GetActiveCameraFQID(VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem cameraViewItem)
        {
            if (cameraViewItem == null || (cameraViewItem.CameraId == Guid.Empty && cameraViewItem.DefaultCameraId == Guid.Empty))
            {
                return null;
            }
            Guid camGuid = cameraViewItem.CameraId != Guid.Empty ? cameraViewItem.CameraId : cameraViewItem.DefaultCameraId;
            Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camGuid);
            if (camera != null)
            {
                Recorder recorder = camera.Recorder;
                if (recorder != null)
                {
                    string recType = ConfigurationAsync.IdentifyRecorderType(recorder);
                    FQID fqid = new FQID(new ServerId(recType, recorder.WebServerUri.Scheme, recorder.WebServerUri.Host, recorder.WebServerUri.Port, recorder.RecorderId));
                    fqid.ObjectId = camera.DeviceId;
                    fqid.ParentId = recorder.RecorderId;
                    fqid.Kind = Kind.Camera;

                    return fqid;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps exactly one CameraIdChangedEvent subscription. The previous item is unsubscribed
        /// before the new one is stored, and a null item clears the field. Selecting the same item
        /// again unsubscribes and resubscribes it, so it still ends up with a single handler.
        /// </summary>
        private void SubscribeToCameraIdChanged(object sender, VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem cvi)
        {
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent -= _selectedCameraViewItem_CameraIdChangedEvent;
            }

            if (cvi != null)
            {
                _selectedCameraViewItem = cvi;
                _selectedCameraViewItem.CameraIdChangedEvent += _selectedCameraViewItem_CameraIdChangedEvent;
            }
            else
            {
                _selectedCameraViewItem = null;
            }
        }

        /// <summary>
        /// Fires when the watched item switches camera without any change of selection. It sends
        /// SelectedCameraChangedIndication again, with the new camera's FQID or null.
        /// </summary>
        private void _selectedCameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            FQID fqid = GetActiveCameraFQID(_selectedCameraViewItem);
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.SmartClient.SelectedCameraChangedIndication, fqid));
        }

        /// <summary>
        /// Routes a trigger by destination kind. A preset calls AsyncPtzPresetMoveTo with the
        /// destination's ParentId and ObjectIdString; a matrix shows the related camera on the
        /// monitor; an output is triggered; a trigger event is fired, with target-device metadata
        /// when cameras are given. A kind outside these four does nothing and records no telemetry.
        /// A null destination only records a telemetry entry noting that.
        /// </summary>
        private object TriggerHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (dest != null)
            {
                if (dest.Kind == Kind.Preset)
                {
                    _controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(dest.ParentId, dest.ObjectIdString);
                    new TrackEventData(MessageId.Control.TriggerCommand, false, "Kind.Preset").Send();
                }
                else if (dest.Kind == Kind.Matrix)
                {
                    // A matrix trigger needs the camera in RelatedFQID. Without it, the problem is
                    // logged and nothing is sent to the matrix, though telemetry is still
                    // recorded.
                    if (message.RelatedFQID != null)
                    {
                        _controllerManager.ServerCommandController.AsyncMatrixMonitorActivateCamera(dest.ObjectId, message.RelatedFQID.ObjectId);
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "SendMessage(TriggerMessage)", "  Kind.Matrix: Related FQID does not contain a CameraId (is null)", null);
                    }
                    new TrackEventData(MessageId.Control.TriggerCommand, false, "Kind.Matrix").Send();
                }
                else if (dest.Kind == Kind.Output)
                {
                    _controllerManager.ServerCommandController.AsyncOutputTrigger(dest.ObjectId);
                    new TrackEventData(MessageId.Control.TriggerCommand, false, "Kind.Output").Send();
                }
                else if (dest.Kind == Kind.TriggerEvent)
                {
                    // Target cameras can come from a List<FQID> in Data, from RelatedFQID, or from
                    // both. With neither, the event is triggered without metadata, and that path
                    // records no telemetry.
                    List<FQID> cameraFQIDs = message.Data as List<FQID>;
                    if (message.RelatedFQID == null && cameraFQIDs == null)
                    {
                        _controllerManager.ServerCommandController.AsyncEventTrigger(dest.ObjectId, null, true, "Unknown");
                    }
                    else
                    {
                        // When Data held a list, RelatedFQID is appended to that same list object,
                        // so the sender's list gains the entry. Example: Data with cameras C1 and
                        // C2 plus RelatedFQID C3 produces metadata listing C1, C2 and C3.
                        if (cameraFQIDs == null)
                        {
                            cameraFQIDs = new List<FQID>();
                        }
                        if (message.RelatedFQID != null)
                        {
                            cameraFQIDs.Add(message.RelatedFQID);
                        }
                        // The metadata is a single TargetDevices key whose value is the inner XML
                        // from BuildEventMetaData, with no device groups.
                        KeyValue[] keys = new KeyValue[]
                                     {
                                         new KeyValue {
                                             Key="TargetDevices",
                                             Value=BuildEventMetaData(cameraFQIDs.ToArray(), null)
                                         }
                                     };
                        _controllerManager.ServerCommandController.AsyncEventTriggerWithMetadata(dest.ObjectId, keys, null);

                        new TrackEventData(MessageId.Control.TriggerCommand, false, "Kind.TriggerEvent").Send();
                    }
                }
            }
            else
            {
                new TrackEventData(MessageId.Control.TriggerCommand, false, dest == null ? "Destination is null" : $"Destination contains invalid guid: {dest.Kind}").Send();
            }
            return null;
        }

        /// <summary>
        /// Only Kind.Output destinations are activated. Any other kind, or a null destination, is
        /// ignored, but telemetry is sent in every case.
        /// </summary>
        private object OutputActivateHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (dest != null)
            {
                if (dest.Kind == Kind.Output)
                {
                    _controllerManager.ServerCommandController.AsyncOutputActivate(dest.ObjectId);
                }
            }
            new TrackEventData(VideoOS.Platform.Messaging.MessageId.Control.OutputActivate, false).Send();
            return null;
        }

        /// <summary>
        /// Counterpart of OutputActivateHandler, with the same Kind.Output-only rule and telemetry
        /// sent in every case.
        /// </summary>
        private object OutputDeactivateHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (dest != null)
            {
                if (dest.Kind == Kind.Output)
                {
                    _controllerManager.ServerCommandController.AsyncOutputDeactivate(dest.ObjectId);
                }
            }
            new TrackEventData(VideoOS.Platform.Messaging.MessageId.Control.OutputDeactivate, false).Send();
            return null;
        }

        /// <summary>
        /// Fires StartRecordingGuid as an event on the recorder that owns the destination device,
        /// passing that device as TargetDevices metadata. The recorder is looked up by
        /// dest.ServerId.Id, so the destination must carry the recorder id as its server id, as the
        /// FQIDs built by GetActiveCameraFQID do. A null destination throws DRARIVELException back
        /// to the sender.
        /// </summary>
        private object StartRecordingHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (dest == null)
            {
                throw new DRARIVELException("Destination FQID is null");
            }
            KeyValue[] metadataKeys = new KeyValue[]{
                                         new KeyValue {
                                             Key="TargetDevices",
                                             Value=BuildEventMetaData(new[] {dest}, null)}
                                     };
            Recorder rec = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(dest.ServerId.Id);
            _controllerManager.ServerCommandController.AsyncEventTriggerWithMetadata(rec.ServerId, StartRecordingGuid, metadataKeys, null);
            new TrackEventData(MessageId.Control.StartRecordingCommand).Send();
            return null;
        }

        /// <summary>
        /// Mirror of StartRecordingHandler using StopRecordingGuid. The same destination rules
        /// apply, including the exception on a null destination.
        /// </summary>
        private object StopRecordingHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (dest == null)
            {
                throw new DRARIVELException("Destination FQID is null");
            }
            KeyValue[] metadataKeys = new KeyValue[]{
                                         new KeyValue {
                                             Key="TargetDevices",
                                             Value=BuildEventMetaData(new[] {dest}, null)}
                                     };
            Recorder rec = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(dest.ServerId.Id);
            _controllerManager.ServerCommandController.AsyncEventTriggerWithMetadata(rec.ServerId, StopRecordingGuid, metadataKeys, null);
            new TrackEventData(MessageId.Control.StopRecordingCommand).Send();
            return null;
        }

        /// <summary>
        /// Shows, updates or removes a client banner for a plugin. Non-blank text builds a
        /// ClientMessage tagged with _drarivelClientMessageTag and adds it. Blank or whitespace
        /// text instead removes the message with that id, and records no telemetry. Data that is
        /// not SmartClientMessageData is ignored.
        /// </summary>
        private object SmartClientMessageHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            SmartClientMessageData smc = message.Data as SmartClientMessageData;
            if (smc != null)
            {
                if (!String.IsNullOrWhiteSpace(smc.Message))
                {
                    ClientMessage clientMessage = new ClientMessage(smc.MessageId);
                    clientMessage.Tag = _drarivelClientMessageTag;
                    clientMessage.Text = smc.Message;
                    clientMessage.ButtonText = smc.ButtonText;
                    clientMessage.CreateTime = DateTime.Now;
                    clientMessage.IsClosable = smc.IsClosable;
                    // Warning maps to High and Normal to Normal; every other priority value
                    // becomes Low.
                    clientMessage.Priority =
                        smc.Priority == SmartClientMessageDataPriority.Warning
                            ? ClientMessagePriority.High
                            : (smc.Priority == SmartClientMessageDataPriority.Normal
                                ? ClientMessagePriority.Normal
                                : ClientMessagePriority.Low);

                    // Info, Warning, Error and Task map to the same-named types; any other value
                    // falls through to MessageType.None.
                    clientMessage.MessageType =
                        smc.MessageType == SmartClientMessageDataType.Info
                            ? MessageType.Info
                            : (smc.MessageType == SmartClientMessageDataType.Warning
                               ? MessageType.Warning
                               : (smc.MessageType == SmartClientMessageDataType.Error
                                  ? MessageType.Error
                                  : (smc.MessageType == SmartClientMessageDataType.Task
                                     ? MessageType.Task : MessageType.None)));

                    clientMessage.TaskState =
                        smc.TaskState == SmartClientMessageDataTaskState.Running
                            ? ClientMessageTaskState.Running
                            : (smc.TaskState == SmartClientMessageDataTaskState.Canceled
                                ? ClientMessageTaskState.Canceled
                                : (smc.TaskState == SmartClientMessageDataTaskState.Failed
                                    ? ClientMessageTaskState.Failed
                                    : (smc.TaskState == SmartClientMessageDataTaskState.Complete
                                        ? ClientMessageTaskState.Complete : ClientMessageTaskState.None)));

                    // TaskProgress is scaled by 100 and truncated toward zero by the int cast, so
                    // 0.456 becomes 45 and 1.0 becomes 100. Values outside 0 to 1 are scaled the
                    // same way without clamping.
                    clientMessage.Progress = (int)(smc.TaskProgress * 100d);
                    clientMessage.ProgressText = smc.TaskText;
                    clientMessage.ShowProgress = clientMessage.MessageType == MessageType.Task;

                    // Clicks come back through clientMessage_OnButtonClicked and are reported on
                    // the bus as SmartClientMessageButtonClickedIndication.
                    clientMessage.OnButtonClicked += clientMessage_OnButtonClicked;
                    _controllerManager.ClientMessageController.AddMessage(clientMessage);
                    new TrackEventData(MessageId.SmartClient.SmartClientMessageCommand).Send();
                }
                else
                {
                    _controllerManager.ClientMessageController.RemoveMessage(smc.MessageId);
                }
            }
            return null;
        }

        /// <summary>
        /// Places a camera into one slot of a view: dest identifies the view, setdata.Index the
        /// slot and StreamId the stream. A null CameraFQID passes Guid.Empty as the camera id.
        /// Telemetry is sent even when Data has the wrong type.
        /// </summary>
        private object SetCameraInViewHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            SetCameraInViewCommandData setdata = message.Data as SetCameraInViewCommandData;
            if (setdata != null)
            {
                ViewConfigurationManager.SetCameraInView(dest, setdata.Index,
                    setdata.CameraFQID != null ? setdata.CameraFQID.ObjectId : Guid.Empty, setdata.StreamId);
            }
            new TrackEventData(MessageId.SmartClient.SetCameraInViewCommand).Send();
            return null;
        }

        /// <summary>
        /// Direction commands invoke the matching selection-move action and "Deselect" clears the
        /// selection. "Index" selects ViewItems[LayoutIndex] of the globally selected view, in its
        /// window, passing -1 when no window manager is selected. An unrecognised MoveCommand
        /// invokes nothing but is still recorded in telemetry.
        /// </summary>
        private object SetSelectedViewItemHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            SetSelectedViewItemData data = message.Data as SetSelectedViewItemData;
            if (data != null)
            {
                bool succeeded = true;
                switch (data.MoveCommand)
                {
                    case "Up":
                        ActionsManager.Invoke(typeof(MoveViewItemSelectionUpAction));
                        break;
                    case "Down":
                        ActionsManager.Invoke(typeof(MoveViewItemSelectionDownAction));
                        break;
                    case "Left":
                        ActionsManager.Invoke(typeof(MoveViewItemSelectionLeftAction));
                        break;
                    case "Right":
                        ActionsManager.Invoke(typeof(MoveViewItemSelectionRightAction));
                        break;
                    case "Index":
                        var appSelection = _controllerManager.ApplicationController.GlobalViewSelection;
                        if (appSelection.SelectedView != null)
                        {
                            // An out-of-range index is skipped without any action but still counts
                            // as succeeded; only a missing selected view suppresses telemetry. For
                            // a four-item view, LayoutIndex 3 selects the last item, while 4 or -1
                            // does nothing.
                            if (data.LayoutIndex >= 0 && data.LayoutIndex < appSelection.SelectedView.ViewItems.Count)
                            {
                                ActionsManager.Invoke(typeof(SelectViewItemAction),
                                    appSelection.SelectedView.ViewItems[data.LayoutIndex],
                                    appSelection.SelectedWindowManager?.WindowNumber ?? -1);
                            }
                        }
                        else
                        {
                            succeeded = false;
                        }
                        break;
                    case "Deselect":
                        ActionsManager.Invoke(typeof(DeselectViewItemAction));
                        break;
                }
                if (succeeded)
                {
                    new TrackEventData(MessageId.SmartClient.SetSelectedViewItemCommand, false, data.MoveCommand).Send();
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the active incoming microphones with the one named by RelatedFQID. A null or
        /// unknown RelatedFQID yields an empty list. The assignment is handed to the application
        /// dispatcher through BeginInvokeOrCall, while telemetry is sent from the calling thread.
        /// </summary>
        private object SelectMicrophoneHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            System.Action action = () =>
            {
                List<Microphone> microphones = new List<Microphone>();
                if (message.RelatedFQID != null)
                {
                    Microphone m = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(message.RelatedFQID.ObjectId);
                    if (m != null)
                    {
                        microphones.Add(m);
                    }
                }

                _controllerManager.AudioController.ActiveIncomingMicrophones = microphones;
            };
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(action);

            new TrackEventData(MessageId.SmartClient.SelectMicrophoneCommand).Send();
            return null;
        }

        /// <summary>
        /// Follows the same pattern as SelectMicrophoneHandler. The single chosen speaker, or none,
        /// becomes both the outgoing speakers, as a non-generic ArrayList, and the incoming
        /// speakers.
        /// </summary>
        private object SelectSpeakerHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            System.Action action = () =>
            {
                List<Speaker> speakers = new List<Speaker>();
                if (message.RelatedFQID != null)
                {
                    Speaker s = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(message.RelatedFQID.ObjectId);
                    if (s != null)
                    {
                        speakers.Add(s);
                    }
                }
                // The outgoing speakers are set before the incoming ones. Both receive the same
                // speaker objects, in different collection types.
                _controllerManager.AudioController.ActiveOutgoingSpeakers = new System.Collections.ArrayList(speakers);
                _controllerManager.AudioController.ActiveIncomingSpeakers = speakers;
            };
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(action);

            new TrackEventData(MessageId.SmartClient.SelectSpeakerCommand).Send();
            return null;
        }

        /// <summary>
        /// Talk set to true calls Invoke on AudioOutgoingTransmitAction; false calls Invoke2 on the
        /// same action. Telemetry is sent only when Data is TalkToSpeakerData.
        /// </summary>
        private object TalkToSpeakerHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            TalkToSpeakerData data = message.Data as TalkToSpeakerData;
            if (data != null)
            {
                if (data.Talk)
                {
                    ActionsManager.Invoke(typeof(AudioOutgoingTransmitAction));
                }
                else
                {
                    ActionsManager.Invoke2(typeof(AudioOutgoingTransmitAction));
                }
                new TrackEventData(MessageId.SmartClient.TalkToSpeakerCommand).Send();
            }
            return null;
        }

        /// <summary>
        /// Only queues ReloadConfigurationAction on the application dispatcher; the reload itself
        /// runs there, and telemetry does not wait for it.
        /// </summary>
        private object ReloadConfigurationHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            System.Action action = () =>
            {
                ActionsManager.Invoke(typeof(ReloadConfigurationAction));
            };
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(action);

            new TrackEventData(MessageId.SmartClient.ReloadConfigurationCommand).Send();
            return null;
        }

        /// <summary>
        /// Opens a floating window that shows the given cameras. Only items whose FQID is a camera
        /// and not a folder are kept; if none remain, no window opens, but telemetry is still sent.
        /// Playback mode opens the window in Playback and sets its selected workroom's browse time
        /// to data.BrowseTime. Any other mode opens it in Live.
        /// </summary>
        private object ShowCamerasInFloatingWindowHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            ShowCamerasInFloatingWindowData data = message.Data as ShowCamerasInFloatingWindowData;
            if (data != null && data.Cameras.Any())
            {
                List<Guid> selectedCameraList = new List<Guid>();
                foreach (Item item in data.Cameras)
                {
                    if (item.FQID.Kind == Kind.Camera && item.FQID.FolderType == FolderType.No)
                    {
                        selectedCameraList.Add(item.FQID.ObjectId);
                    }
                }
                if (selectedCameraList.Any())
                {
                    // Create anonymous view 
                    View view = _controllerManager.MultiWindowController.CreateView(selectedCameraList);
                    Guid windowId = _controllerManager.MultiWindowController.OpenFloatingWindow(view, WorkSpaceController.WsViewId,
                        (data.Mode == SC.Mode.ClientPlayback) ? WorkSpaceMode.Playback : WorkSpaceMode.Live);
                    IRegularWindowManager windowManager = _controllerManager.MultiWindowController.GetWindowManager(windowId);
                    if (windowManager != null && data.Mode == SC.Mode.ClientPlayback)
                    {
                        ITabWorkroom workroom = windowManager.WorkroomController.SelectedWorkroom;
                        workroom.BrowseController.SetBrowseTime(data.BrowseTime, true, true);
                    }
                }
                new TrackEventData(MessageId.SmartClient.ShowCamerasInFloatingWindowCommand).Send();
            }
            return null;
        }

        /// <summary>
        /// Returns the report title and header text as a two-string array, or null if either option
        /// is missing or is not a CustomOption. The options are read through the static
        /// Application.ControllerManager rather than the injected manager. No telemetry is sent.
        /// </summary>
        private object GetReportSettingsHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            CustomOption titleOption = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ReportTitleCustomOption) as CustomOption;
            CustomOption headerTextOption = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ReportHeaderCustomOption) as CustomOption;
            if (titleOption != null && headerTextOption != null)
            {
                return new[] { titleOption.Value.Value, headerTextOption.Value.Value };
            }
            return null;
        }

        /// <summary>
        /// Switches a window between live and playback. Data must be a Mode value, or the command
        /// is ignored without telemetry. A null destination, Guid.Empty or the Kind.Window id
        /// targets the main window; any other ObjectId names a window. ClientSetup is accepted and
        /// does nothing, and nothing is switched before SystemInformation is loaded.
        /// </summary>
        private object ChangeModeHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (!(message.Data is SC.Mode))
            {
                return null;
            }
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                IRegularWindowManager windowManager;
                if (dest == null || dest.ObjectId == Kind.Window || dest.ObjectId == Guid.Empty)
                {
                    windowManager = _controllerManager.MultiWindowController.MainUIWindowManager;
                }
                else
                {
                    windowManager = _controllerManager.MultiWindowController.GetWindowManager(dest.ObjectId);
                }
                SC.Mode mode = (SC.Mode)message.Data;
                switch (mode)
                {
                    case SC.Mode.ClientSetup:
                        break;
                    case SC.Mode.ClientLive:
                        // Live needs the SmartClientLive right in the master server's security
                        // settings; without it the command is dropped. In the main window, the
                        // master workroom for WsViewId is selected first if another workroom was
                        // showing. The mode then switches only if that workroom's workspace is
                        // WsViewId, supports the live/playback selector and is in Normal state.
                        if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientLive)
                        {
                            ITabWorkroom tabWorkroom = windowManager.WorkroomController.SelectedWorkroom;
                            if (windowManager is IMainWindowManager && tabWorkroom.IsMasterWorkroom(WorkSpaceController.WsViewId) == false)
                            {
                                tabWorkroom = windowManager.WorkroomController.TrySwitchMasterWorkroom(WorkSpaceController.WsViewId);
                            }
                            if (tabWorkroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId
                                && tabWorkroom.WorkSpaceItem.IsLivePlaybackSelectorSupported
                                && tabWorkroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                            {
                                tabWorkroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Live, true);
                            }
                        }
                        break;
                    case SC.Mode.ClientPlayback:
                        // Playback follows the same steps as Live but is gated on the
                        // SmartClientBrowse right.
                        if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse)
                        {
                            ITabWorkroom tabWorkroom = windowManager.WorkroomController.SelectedWorkroom;
                            if (windowManager is IMainWindowManager && tabWorkroom.IsMasterWorkroom(WorkSpaceController.WsViewId) == false)
                            {
                                tabWorkroom = windowManager.WorkroomController.TrySwitchMasterWorkroom(WorkSpaceController.WsViewId);
                            }
                            if (tabWorkroom.WorkSpaceItem.Id == WorkSpaceController.WsViewId
                                && tabWorkroom.WorkSpaceItem.IsLivePlaybackSelectorSupported
                                && tabWorkroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
                            {
                                tabWorkroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
                            }
                        }
                        break;
                    default:
                        // Any other mode value is logged with the value as context and otherwise
                        // ignored; telemetry is still sent afterwards.
                        EnvironmentManager.Instance.Log(true, "MessageHandler", "Mode not valid in SmartClient", message.Data);
                        break;
                }
            }
            new TrackEventData(MessageId.SmartClient.ChangeModeCommand).Send();
            return null;
        }

        /// <summary>
        /// For a null or Guid.Empty destination, or the Kind.Window id, returns the main window's
        /// shown workspace item. Otherwise it returns the workspace item of the detached window
        /// whose id is dest.ObjectId. It returns null before SystemInformation is loaded.
        /// </summary>
        private object GetCurrentWorkspaceHandler(Message message, FQID dest, FQID source)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                if (dest == null || dest.ObjectId == Kind.Window || dest.ObjectId == Guid.Empty)
                {
                    return ClientControl.Instance.ShownWorkSpace;
                }
                else
                {
                    return ((SCClientControl)ClientControl.Instance).GetDetachedWindowWorkspaceItem(dest.ObjectId);
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the workspace whose FQID equals RelatedFQID and returns at once. With no match,
        /// including a null RelatedFQID, the shown workspace is set to null. Telemetry is recorded
        /// only on that no-match path.
        /// </summary>
        private object ShowWorkSpaceHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            foreach (Item item in ClientControl.Instance.GetWorkSpaceItems())
            {
                if (item.FQID.Equals(message.RelatedFQID))
                {
                    ClientControl.Instance.ShownWorkSpace = item;
                    return null;
                }
            }
            ClientControl.Instance.ShownWorkSpace = null;
            new TrackEventData(MessageId.SmartClient.ShowWorkSpaceCommand).Send();
            return null;
        }

        /// <summary>
        /// Data must be VideoOS.Platform.WorkSpaceState, not the controller WorkSpaceState aliased
        /// at the top of the file. Any other payload changes nothing, though telemetry is still
        /// sent.
        /// </summary>
        private object ChangeWorkSpaceStateHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is VideoOS.Platform.WorkSpaceState)
            {
                ClientControl.Instance.WorkSpaceState = (VideoOS.Platform.WorkSpaceState)message.Data;
            }
            new TrackEventData(MessageId.SmartClient.ChangeWorkSpaceStateCommand).Send();
            return null;
        }

        /// <summary>
        /// Setting ThemeType on ClientControl.Instance.Theme is the whole effect. A payload that is
        /// not a ThemeType changes nothing, but telemetry is still sent.
        /// </summary>
        private object ChangeThemeHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is ThemeType)
            {
                ClientControl.Instance.Theme.ThemeType = (ThemeType)message.Data;
            }
            new TrackEventData(MessageId.SmartClient.ChangeThemeCommand).Send();
            return null;
        }

        /// <summary>
        /// The four recognised strings maximise or restore the selected view item, or turn digital
        /// zoom on or off for it. Unrecognised strings are ignored but reported to telemetry, with
        /// the string as detail.
        /// </summary>
        private object ViewItemControlCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is string)
            {
                switch ((string)message.Data)
                {
                    case "MaximizeSelectedViewItem":
                        ActionsManager.Invoke(typeof(MaximizeSelectedViewItemAction));
                        break;
                    case "RestoreSelectedViewItem":
                        ActionsManager.Invoke(typeof(RestoreSelectedViewItemAction));
                        break;
                    case "EnableDigitalZoomOnSelectedViewItem":
                        ActionsManager.Invoke(typeof(PtzEnableDigitalZoomAction), true);
                        break;
                    case "DisableDigitalZoomOnSelectedViewItem":
                        ActionsManager.Invoke(typeof(PtzEnableDigitalZoomAction), false);
                        break;
                }
            }
            new TrackEventData(MessageId.SmartClient.ViewItemControlCommand, false, (message.Data is string) ? (string)message.Data : null).Send();
            return null;
        }

        /// <summary>
        /// Answers from _selectedCameraViewItem, the camera item last selected in the main window,
        /// rather than from the global selection. The FQID is also written into the request's Data
        /// and RelatedFQID, so a caller holding the message object sees the answer there too.
        /// </summary>
        private object GetSelectedCameraFQIDHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            FQID fqid = GetActiveCameraFQID(_selectedCameraViewItem);
            message.Data = fqid;
            message.RelatedFQID = fqid;
            new TrackEventData(MessageId.SmartClient.GetSelectedCameraRequest, false).Send();
            return fqid;
        }

        /// <summary>
        /// Uses the global selection across windows, unlike GetSelectedCameraFQIDHandler. It
        /// returns null when nothing is selected or the item has no parent view.
        /// </summary>
        private object GetSelectedViewItemFQIDHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            FQID fqid = null;
            var viewItem = _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem;
            if (viewItem != null && viewItem.Parent != null)
            {
                fqid = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId, viewItem.Parent.Id, viewItem.Id, FolderType.No, Kind.ViewItemInstance);
            }
            return fqid;
        }

        /// <summary>
        /// With no destination, returns the browse time of the main window's master workroom for
        /// WsViewId, or null when the main window or that workroom is missing; this path records no
        /// telemetry. A non-null destination returns null and only records telemetry.
        /// </summary>
        private object GetCurrentPlaybackTimeRequestHandler(Message message, FQID dest, FQID source)
        {
            if (dest == null)
            {
                var masterWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsViewId);
                return masterWorkroom?.BrowseController.BrowseTime;
            }
            else
                new TrackEventData(MessageId.SmartClient.GetCurrentPlaybackTimeRequest, false).Send();
            return null;
        }

        /// <summary>
        /// Answers only for a null destination. It returns the master workroom's timeline interval,
        /// converted to VideoOS.Platform.Util.TimeInterval, or TimeInterval.Zero when there is no
        /// interval, workroom or main window. Any destination returns null.
        /// </summary>
        private object GetTimelineSelectedIntervalRequestHandler(Message message, FQID destination, FQID sender)
        {
            if (destination == null)
            {
                var masterWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsViewId);
                VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval selectedInterval = masterWorkroom?.TimelineState.Interval;

                new TrackEventData(MessageId.SmartClient.GetTimelineSelectedIntervalRequest).Send();

                return selectedInterval == null ? VideoOS.Platform.Util.TimeInterval.Zero : new VideoOS.Platform.Util.TimeInterval(selectedInterval.BeginTime, selectedInterval.EndTime);
            }
            return null;
        }

        /// <summary>
        /// Drives playback of the main window's master workroom. The whole body is handed to the
        /// dispatcher, so this receiver returns null without waiting. Commands are ignored when a
        /// destination is given, when no master workroom exists or when Data is not
        /// PlaybackCommandData. Telemetry is recorded only for a null destination.
        /// </summary>
        private object ClientPlaybackCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            System.Action action = () =>
            {
                if (dest == null)
                {
                    var masterWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsViewId);

                    PlaybackCommandData data = message.Data as PlaybackCommandData;
                    if (masterWorkroom != null && data != null)
                    {
                        switch (data.Command)
                        {
                            case "Begin":
                                BrowseBeginAction.Begin(masterWorkroom);
                                break;
                            case "End":
                                BrowseEndAction.End(masterWorkroom);
                                break;
                            case "Goto":
                                BrowseGotoAction.Goto(masterWorkroom, data.DateTime);
                                break;
                            case "Next":
                                BrowseNextAction.Next(masterWorkroom);
                                break;
                            case "NextSequence":
                                BrowseNextSequenceAction.NextSequence(masterWorkroom);
                                break;
                            // Play and PlayForward behave the same way: a positive Speed is
                            // applied first, then forward playback starts. A zero or negative
                            // Speed keeps the current rate, and "Speed" on its own changes the
                            // rate without starting playback.
                            case "Play":
                                if (data.Speed > 0)
                                {
                                    SetPlayBackSpeedAction.SetPlayBackSpeed(masterWorkroom, data.Speed);
                                }
                                BrowsePlayForwardAction.PlayForward(masterWorkroom);
                                break;
                            case "PlayForward":
                                if (data.Speed > 0)
                                {
                                    SetPlayBackSpeedAction.SetPlayBackSpeed(masterWorkroom, data.Speed);
                                }
                                BrowsePlayForwardAction.PlayForward(masterWorkroom);
                                break;
                            case "PlayReverse":
                                if (data.Speed > 0)
                                {
                                    SetPlayBackSpeedAction.SetPlayBackSpeed(masterWorkroom, data.Speed);
                                }
                                BrowsePlayReverseAction.PlayReverse(masterWorkroom);
                                break;
                            case "Speed":
                                if (data.Speed > 0)
                                {
                                    SetPlayBackSpeedAction.SetPlayBackSpeed(masterWorkroom, data.Speed);
                                }
                                break;
                            case "PlayStop":
                                BrowsePlayStopAction.PlayStop(masterWorkroom);
                                break;
                            case "Previous":
                                BrowsePreviousAction.Previous(masterWorkroom);
                                break;
                            case "PreviousSequence":
                                BrowsePreviousSequenceAction.PreviousSequence(masterWorkroom);
                                break;
                        }
                    }
                    new TrackEventData(MessageId.SmartClient.PlaybackCommand, false, (message.Data is PlaybackCommandData) ? ((PlaybackCommandData)message.Data).Command : null).Send();
                }
            };
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(action);
            return null;
        }

        /// <summary>
        /// Feeds a plugin-supplied image time into the master workroom's browse controller. A
        /// device instance check is registered first, keyed by data.Item and by the sender's
        /// ObjectId, or the item itself when there is no sender. The times must satisfy
        /// PreviousTime &lt;= CurrentTime &lt;= NextTime; otherwise the data is logged and dropped.
        /// DateTime.MinValue as previous and DateTime.MaxValue as next are replaced by CurrentTime,
        /// so Min, 10:00, Max becomes 10:00, 10:00, 10:00.
        /// </summary>
        private object PlaybackTimeInformationHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender)
        {
            if (dest == null)
            {
                PlaybackTimeInformationData data = message.Data as PlaybackTimeInformationData;
                if (data != null)
                {
                    var masterWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager?.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsViewId);

                    var dataSource = sender != null ? sender.ObjectId : data.Item.ObjectId;
                    if (masterWorkroom != null)
                    {
                        masterWorkroom.BrowseController.RegisterDeviceInstanceCheck(data.Item.ObjectId, dataSource);
                    }

                    if (data.PreviousTime > data.CurrentTime)
                    {
                        EnvironmentManager.Instance.Log(true, "MessageManager.PlaybackTimeInformationHandler", "PreviousTime cannot be after CurrentTime", data.PreviousTime, data.CurrentTime);
                        return null;
                    }
                    if (data.CurrentTime > data.NextTime)
                    {
                        EnvironmentManager.Instance.Log(true, "MessageManager.PlaybackTimeInformationHandler", "NextTime cannot be before CurrentTime", data.CurrentTime, data.NextTime);
                        return null;
                    }
                    DateTime previousTime = data.PreviousTime;
                    // MinValue passes the ordering check because it is never later than
                    // CurrentTime, so it reaches this substitution. MaxValue likewise passes the
                    // second check.
                    if (previousTime == DateTime.MinValue)
                    {
                        previousTime = data.CurrentTime;
                    }
                    DateTime nextTime = data.NextTime;
                    if (nextTime == DateTime.MaxValue)
                    {
                        nextTime = data.CurrentTime;
                    }
                    if (masterWorkroom != null)
                    {
                        masterWorkroom.BrowseController.SetBrowseImageTime(data.Item.ObjectId, previousTime, data.CurrentTime, nextTime);
                    }                }
            }
            return null;
        }

        /// <summary>
        /// Clears either every signal or only motion signals, on all cameras of the selected view
        /// or on the selected camera. Other strings invoke nothing and only reach telemetry.
        /// </summary>
        private object ClearIndicatorCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is string)
            {
                switch ((string)message.Data)
                {
                    case "ClearAllIndicatorsInView":
                        ActionsManager.Invoke(typeof(ClearAllSignalsOnAllCamerasInSelectedViewAction));
                        break;
                    case "ClearAllIndicatorsOnSelectedCamera":
                        ActionsManager.Invoke(typeof(ClearAllSignalsOnSelectedCameraAction));
                        break;
                    case "ClearMotionOccurredInView":
                        ActionsManager.Invoke(typeof(ClearMotionOccurredSignalOnAllCamerasInSelectedViewAction));
                        break;
                    case "ClearMotionOccurredOnSelectedCamera":
                        ActionsManager.Invoke(typeof(ClearMotionOccurredSignalOnSelectedCameraAction));
                        break;
                }
            }
            new TrackEventData(MessageId.SmartClient.ClearIndicatorCommand, false, (message.Data is string) ? (string)message.Data : null).Send();
            return null;
        }

        /// <summary>
        /// Maps each recognised string to one window action: close, maximise, minimise, restore,
        /// side pane, full screen or activate. Unrecognised strings invoke nothing. Any payload is
        /// still tracked, with a null detail when it is not a string.
        /// </summary>
        private object ApplicationControlCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is string)
            {
                switch ((string)message.Data)
                {
                    case "Close":
                        ActionsManager.Invoke(typeof(CloseAction));
                        break;
                    case "Maximize":
                        ActionsManager.Invoke(typeof(MaximizeAction));
                        break;
                    case "Minimize":
                        ActionsManager.Invoke(typeof(MinimizeAction));
                        break;
                    case "Restore":
                        ActionsManager.Invoke(typeof(RestoreAction));
                        break;
                    case "ShowSidePanel":
                        ActionsManager.Invoke(typeof(ShowSidePaneAction));
                        break;
                    case "HideSidePanel":
                        ActionsManager.Invoke(typeof(HideSidePaneAction));
                        break;
                    case "EnterFullScreenMode":
                        ActionsManager.Invoke(typeof(ShowFullscreenViewAction));
                        break;
                    case "ExitFullScreenMode":
                        ActionsManager.Invoke(typeof(HideFullscreenViewAction));
                        break;
                    case "ToggleFullScreenMode":
                        ActionsManager.Invoke(typeof(ToggleFullscreenViewAction));
                        break;
                    case "Activate":
                        ActionsManager.Invoke(typeof(ActivateAction));
                        break;
                }
            }
            new TrackEventData(MessageId.SmartClient.ApplicationControlCommand, false, (message.Data is string) ? (string)message.Data : null).Send();
            return null;
        }

        /// <summary>
        /// The same main-window test that ChangeModeHandler and GetCurrentWorkspaceHandler apply to
        /// their destination: a null window, Guid.Empty or the Kind.Window id.
        /// </summary>
        private static bool IsMainWindow(MultiWindowCommandData data)
        {
            return data.Window == null || data.Window.ObjectId == Kind.Window || data.Window.ObjectId == Guid.Empty;
        }

        /// <summary>
        /// Changes linking only when the manager found for the id is an IDetachedWindowManager. Any
        /// other manager, or a null from an unknown id, is left untouched.
        /// </summary>
        private void SetLink(Guid windowGuid, bool linked)
        {
            IRegularWindowManager windowManager = _controllerManager.MultiWindowController.GetWindowManager(windowGuid);
            if (windowManager is IDetachedWindowManager)
            {
                ((IDetachedWindowManager)windowManager).IsLinkedWindow = linked;
            }
        }

        /// <summary>
        /// Moves the camera to an absolute position. GetCamera falls back to the selected camera
        /// when dest is null. NaN values are still copied into args, but their axis speed is left
        /// unset, and every other axis gets the shared Speed. Example: Pan 0.5, Tilt NaN, Zoom NaN
        /// with Speed 1 sets only PanSpeed, to 1.
        /// </summary>
        private object PTZMoveAbsoluteCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is PTZMoveAbsoluteCommandData)
            {
                Camera device = GetCamera(dest);
                if (device != null)
                {
                    PTZMoveAbsoluteCommandData data = (PTZMoveAbsoluteCommandData)message.Data;

                    IPTZArgs args = new PTZArgs();
                    args.Pan = data.Pan;
                    args.Tilt = data.Tilt;
                    args.Zoom = data.Zoom;
                    if (!double.IsNaN(data.Pan))
                    {
                        args.PanSpeed = data.Speed;
                    }
                    if (!double.IsNaN(data.Tilt))
                    {
                        args.TiltSpeed = data.Speed;
                    }
                    if (!double.IsNaN(data.Zoom))
                    {
                        args.ZoomSpeed = data.Speed;
                    }
                    _controllerManager.ServerCommandController.AsyncPtzMoveAbsolute(device.DeviceId, args, data.AllowRepeats, null);
                }
            }
            new TrackEventData(MessageId.Control.PTZMoveAbsoluteCommand).Send(true); // Log as selective
            return null;
        }

        /// <summary>
        /// Returns a PTZGetAbsoluteRequestData on every path. Its Pan, Tilt and Zoom keep their
        /// default values when the camera cannot be resolved or PTZGetAbsolutePosition returns
        /// null. The position call's result is used directly, so the receiver waits for it.
        /// </summary>
        private object PTZGetAbsoluteRequestHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            PTZGetAbsoluteRequestData res = new PTZGetAbsoluteRequestData();
            Camera device = GetCamera(dest);
            if (device != null)
            {
                IPTZArgs args = _controllerManager.ServerCommandController.PTZGetAbsolutePosition(device.DeviceId);
                if (args != null)
                {
                    res.Pan = args.Pan;
                    res.Tilt = args.Tilt;
                    res.Zoom = args.Zoom;
                }
            }
            new TrackEventData(MessageId.Control.PTZGetAbsoluteRequest).Send();
            return res;
        }

        /// <summary>
        /// Sends the driver command "PTZ_AUX_" plus AuxNumber plus "_ON" or "_OFF"; AuxNumber 2
        /// with On false gives "PTZ_AUX_2_OFF". With an explicit destination it is always sent.
        /// Without one, it targets the selected camera, and only while the main window's selected
        /// workspace is in Normal state and live. The fixed focus fields in args travel alongside
        /// the command.
        /// </summary>
        private object PTZAUXCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is PTZAUXCommandData)
            {
                PTZAUXCommandData data = (PTZAUXCommandData)message.Data;
                int auxNo = data.AuxNumber;
                string onoff = data.On ? "_ON" : "_OFF";
                Camera device = GetCamera(dest);
                if (device != null)
                {
                    IWorkSpaceController workSpaceController = _controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom.WorkSpaceController;
                    bool isWorkSpaceLive = workSpaceController.WorkSpaceState == WorkSpaceState.Normal && workSpaceController.IsLive;
                    if (dest != null || isWorkSpaceLive)
                    {
                        IPTZArgs args = new PTZArgs();
                        args.SetMovement(PTZArgsProperty.Focus, 0);
                        args.SetSpeed(PTZArgsProperty.Focus, 0.0);
                        args.SetAuto(PTZArgsProperty.Focus, true);
                        _controllerManager.ServerCommandController.AsyncPtzSendDriverCommand(device.DeviceId, args, "PTZ_AUX_" + auxNo + onoff);
                    }
                }
            }
            new TrackEventData(MessageId.Control.PTZAUXCommand).Send();
            return null;
        }

        /// <summary>
        /// Adjusts one lens or image property of the target camera. Brightness, gain, iris and
        /// shutter use relative moves of -1, 0 or +1 at speed 1. Focus commands use move-start,
        /// with auto focus on for FocusAuto and off otherwise; FocusDown moves +1, FocusUp moves
        /// -1, and the Start variants share those cases. Unknown strings send nothing but are still
        /// tracked, and telemetry is skipped when Data is not a string.
        /// </summary>
        private object LensCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data != null && message.Data is string)
            {
                string data = (string)message.Data;
                Camera device = GetCamera(dest);
                if (device != null)
                {
                    Guid deviceId = device.DeviceId;
                    IPTZArgs args = new PTZArgs();
                    switch (data)
                    {
                        case "BrightnessDown":
                            args.SetMovement(PTZArgsProperty.Brightness, -1);
                            args.SetSpeed(PTZArgsProperty.Brightness, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "BrightnessReset":
                            args.SetMovement(PTZArgsProperty.Brightness, 0);
                            args.SetSpeed(PTZArgsProperty.Brightness, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "BrightnessUp":
                            args.SetMovement(PTZArgsProperty.Brightness, 1);
                            args.SetSpeed(PTZArgsProperty.Brightness, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "FocusAuto":
                            args.SetMovement(PTZArgsProperty.Focus, 0);
                            args.SetSpeed(PTZArgsProperty.Focus, 0);
                            args.SetAuto(PTZArgsProperty.Focus, true);
                            _controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
                            break;
                        case "FocusDown":
                        case "FocusDownStart":
                            args.SetMovement(PTZArgsProperty.Focus, 1);
                            args.SetSpeed(PTZArgsProperty.Focus, 1);
                            args.SetAuto(PTZArgsProperty.Focus, false);
                            _controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
                            break;
                        case "FocusStop":
                            args.SetMovement(PTZArgsProperty.Focus, 0);
                            args.SetSpeed(PTZArgsProperty.Focus, 0);
                            args.SetAuto(PTZArgsProperty.Focus, false);
                            _controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
                            break;
                        case "FocusUp":
                        case "FocusUpStart":
                            args.SetMovement(PTZArgsProperty.Focus, -1);
                            args.SetSpeed(PTZArgsProperty.Focus, 1);
                            args.SetAuto(PTZArgsProperty.Focus, false);
                            _controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
                            break;
                        case "GainDown":
                            args.SetMovement(PTZArgsProperty.Gain, -1);
                            args.SetSpeed(PTZArgsProperty.Gain, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "GainReset":
                            args.SetMovement(PTZArgsProperty.Gain, 0);
                            args.SetSpeed(PTZArgsProperty.Gain, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "GainUp":
                            args.SetMovement(PTZArgsProperty.Gain, 1);
                            args.SetSpeed(PTZArgsProperty.Gain, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "IrisDown":
                            args.SetMovement(PTZArgsProperty.Iris, -1);
                            args.SetSpeed(PTZArgsProperty.Iris, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "IrisReset":
                            args.SetMovement(PTZArgsProperty.Iris, 0);
                            args.SetSpeed(PTZArgsProperty.Iris, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "IrisUp":
                            args.SetMovement(PTZArgsProperty.Iris, 1);
                            args.SetSpeed(PTZArgsProperty.Iris, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "ShutterDown":
                            args.SetMovement(PTZArgsProperty.Shutter, -1);
                            args.SetSpeed(PTZArgsProperty.Shutter, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "ShutterReset":
                            args.SetMovement(PTZArgsProperty.Shutter, 0);
                            args.SetSpeed(PTZArgsProperty.Shutter, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                        case "ShutterUp":
                            args.SetMovement(PTZArgsProperty.Shutter, 1);
                            args.SetSpeed(PTZArgsProperty.Shutter, 1);
                            _controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args);
                            break;
                    }
                }
                new TrackEventData(MessageId.Control.LensCommand, false, (message.Data is string) ? (string)message.Data : null).Send();
            }
            return null;
        }

        /// <summary>
        /// Centres the camera on a point given against a RefWidth by RefHeight reference frame.
        /// With an explicit destination the command always goes through. Without one, the selected
        /// camera is used, and only while the selected workroom is live in Normal state and its
        /// selected view item is not in async browse mode. Data must be PTZCenterCommandData, since
        /// the direct cast throws on any other non-null payload.
        /// </summary>
        private object PTZCenterCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data != null)
            {
                Camera device = GetCamera(dest);
                if (device != null)
                {
                    PTZCenterCommandData data = (PTZCenterCommandData)message.Data;
                    if (dest != null)
                    {
                        ExecuteCameraPtzCenterAction(device, data);
                    }
                    else
                    {
                        ITabWorkroom selectedWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom;
                        bool isWorkSpaceLive = selectedWorkroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && selectedWorkroom.WorkSpaceController.IsLive;
                        if (isWorkSpaceLive && !IsViewItemInAsyncBrowseMode(selectedWorkroom.ViewSelector.SelectedViewItem))
                        {
                            ExecuteCameraPtzCenterAction(device, data);
                        }
                    }
                }
            }
            new TrackEventData(MessageId.Control.PTZCenterCommand).Send();
            return null;
        }

        /// <summary>
        /// Same gating as PTZCenterCommandHandler, for a rectangle given by Left, Top, Right and
        /// Bottom in the reference frame. Data must be PTZRectangleCommandData.
        /// </summary>
        private object PTZRectangleCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data != null)
            {
                Camera device = GetCamera(dest);
                if (device != null)
                {
                    PTZRectangleCommandData data = (PTZRectangleCommandData)message.Data;
                    if (dest != null)
                    {
                        ExecuteCameraPtzRectangleAction(device, data);
                    }
                    else
                    {
                        ITabWorkroom selectedWorkroom = _controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom;
                        bool isWorkSpaceLive = selectedWorkroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && selectedWorkroom.WorkSpaceController.IsLive;
                        if (isWorkSpaceLive && !IsViewItemInAsyncBrowseMode(selectedWorkroom.ViewSelector.SelectedViewItem))
                        {
                            ExecuteCameraPtzRectangleAction(device, data);
                        }
                    }
                }
            }
            new TrackEventData(MessageId.Control.PTZRectangleCommand).Send();
            return null;
        }

        /// <summary>
        /// Looks up the move action for the direction string and invokes it with the destination's
        /// ObjectId, or null. The third argument is true only for a destination with a non-empty
        /// ObjectId. Unknown or non-string Data invokes nothing, though telemetry is still sent.
        /// </summary>
        private object PTZMoveCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            VideoOS.RemoteClient.Application.Common.Plugin.IAction action = null;
            switch (message.Data as string)
            {
                case "Down":
                    action = ActionsManager.GetAction(typeof(PtzMoveDownAction));
                    break;
                case "DownLeft":
                    action = ActionsManager.GetAction(typeof(PtzMoveDownLeftAction));
                    break;
                case "DownRight":
                    action = ActionsManager.GetAction(typeof(PtzMoveDownRightAction));
                    break;
                case "Home":
                    action = ActionsManager.GetAction(typeof(PtzMoveHomeAction));
                    break;
                case "Left":
                    action = ActionsManager.GetAction(typeof(PtzMoveLeftAction));
                    break;
                case "Right":
                    action = ActionsManager.GetAction(typeof(PtzMoveRightAction));
                    break;
                case "Up":
                    action = ActionsManager.GetAction(typeof(PtzMoveUpAction));
                    break;
                case "UpLeft":
                    action = ActionsManager.GetAction(typeof(PtzMoveUpLeftAction));
                    break;
                case "UpRight":
                    action = ActionsManager.GetAction(typeof(PtzMoveUpRightAction));
                    break;
                case "ZoomIn":
                    action = ActionsManager.GetAction(typeof(PtzMoveZoomInAction));
                    break;
                case "ZoomOut":
                    action = ActionsManager.GetAction(typeof(PtzMoveZoomOutAction));
                    break;
            }
            if (action != null)
            {
                ActionsManager.Invoke(action, dest?.ObjectId, dest != null && dest.ObjectId != Guid.Empty);
            }
            new TrackEventData(MessageId.Control.PTZMoveCommand).Send(true); // Log as selective
            return null;
        }

        /// <summary>
        /// Starts continuous movement. For PTZMoveStartCommandData only the sign of each axis picks
        /// the direction, and the absolute value of the axis times Speed becomes that axis's speed.
        /// Example: Pan -0.5, Tilt 0, Zoom 0.2 with Speed 0.8 gives Pan -1 at speed 0.4, Tilt 0 at
        /// speed 0, and Zoom +1 at speed 0.16. PTZMoveStartCommandData2 is copied into args
        /// unchanged.
        /// </summary>
        private object PTZMoveStartCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data != null)
            {
                Camera device = GetCamera(dest);
                if (device != null)
                {
                    if (message.Data is PTZMoveStartCommandData)
                    {
                        PTZMoveStartCommandData data = (PTZMoveStartCommandData)message.Data;
                        IPTZArgs args = new PTZArgs();
                        {
                            args.Pan = 0.0;
                            if (data.Pan < 0)
                            {
                                args.Pan = -1.0;
                            }
                            else if (data.Pan > 0)
                            {
                                args.Pan = 1.0;
                            }
                            args.PanSpeed = Math.Abs(data.Pan * data.Speed);
                            args.Tilt = 0.0;
                            if (data.Tilt < 0)
                            {
                                args.Tilt = -1.0;
                            }
                            else if (data.Tilt > 0)
                            {
                                args.Tilt = 1.0;
                            }
                            args.TiltSpeed = Math.Abs(data.Tilt * data.Speed);
                            args.Zoom = 0.0;
                            if (data.Zoom < 0)
                            {
                                args.Zoom = -1.0;
                            }
                            else if (data.Zoom > 0)
                            {
                                args.Zoom = 1.0;
                            }
                            args.ZoomSpeed = Math.Abs(data.Zoom * data.Speed);
                        }
                        _controllerManager.ServerCommandController.AsyncPtzMoveStart(device.DeviceId, args);
                    }
                    else if (message.Data is PTZMoveStartCommandData2)
                    {
                        PTZMoveStartCommandData2 data = (PTZMoveStartCommandData2)message.Data;
                        IPTZArgs args = new PTZArgs();
                        {
                            args.Pan = data.Pan;
                            args.PanSpeed = data.PanSpeed;
                            args.Tilt = data.Tilt;
                            args.TiltSpeed = data.TiltSpeed;
                            args.Zoom = data.Zoom;
                            args.ZoomSpeed = data.ZoomSpeed;
                        }
                        _controllerManager.ServerCommandController.AsyncPtzMoveStart(device.DeviceId, args);
                    }
                }
            }
            new TrackEventData(MessageId.Control.PTZMoveStartCommand).Send(true); // Log as selective
            return null;
        }

        /// <summary>
        /// Stops movement on the destination camera or, without a destination, on the selected
        /// camera. Telemetry is sent even when no camera resolves.
        /// </summary>
        private object PTZMoveStopCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            Camera device = GetCamera(dest);
            if (device != null)
            {
                _controllerManager.ServerCommandController.AsyncPtzMoveStop(device.DeviceId);
            }
            new TrackEventData(MessageId.Control.PTZMoveStopCommand).Send();
            return null;
        }

        /// <summary>
        /// Calls FireSystemInformationChangedEvent with the single device id from RelatedFQID. It
        /// needs the concrete ApplicationController type, does nothing without RelatedFQID and
        /// records no telemetry.
        /// </summary>
        private object RefreshTimeLineHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.RelatedFQID != null)
            {
                ((Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).FireSystemInformationChangedEvent(new[] { message.RelatedFQID.ObjectId });
            }
            return null;
        }

        /// <summary>
        /// Sends a raw driver command to the destination device and answers later with a posted
        /// DriverResponse message, not through the return value. The request's DriverCommandData
        /// travels as callback data, and its SyncObject is copied into the response. Missing data
        /// or a missing destination posts a failure at once, with ErrorText "Incorrect arguments".
        /// </summary>
        private object DriverCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            DriverCommandData data = message.Data as DriverCommandData;
            if (data != null && dest != null)
            {
                _controllerManager.ServerCommandController.AsyncSendDriverCommandWithResponse(dest.ObjectId, data.Command, data.Parameter, (response, callBackData) =>
                {
                    DriverCommandData dcd = callBackData as DriverCommandData;
                    if (dcd != null)
                    {
                        // A reply that is null or starts with "ERROR" counts as failure. For
                        // "ERROR timeout", Response is empty and ErrorText is "ERROR timeout"; for
                        // "OK", Response is "OK" and ErrorText is empty.
                        bool success = response != null && !response.StartsWith("ERROR");
                        EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverResponse,
                            new DriverResponseData()
                            {
                                Response = success ? response : string.Empty,
                                SyncObject = dcd.SyncObject,
                                Success = success,
                                ErrorText = success ? string.Empty : response
                            }
                        ));
                    }
                }, data);
            }
            else
            {
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverResponse,
                    new DriverResponseData()
                    {
                        Response = null,
                        SyncObject = data?.SyncObject,
                        Success = false,
                        ErrorText = "Incorrect arguments"
                    }
                ));
            }

            new TrackEventData(MessageId.Control.DriverCommand).Send();
            return null;
        }

        /// <summary>
        /// Adds the toast built by CreateToast. Data that is null or not a supported toast type
        /// adds nothing, and telemetry is sent either way.
        /// </summary>
        private object ToastShowCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            var toast = CreateToast(message.Data as SmartClientToastData);
            if (toast != null)
            {
                _controllerManager.ApplicationController.ToastManager.AddToast(toast);
            }

            new TrackEventData(MessageId.SmartClient.ToastShowCommand).Send();
            return null;
        }

        /// <summary>
        /// Only SmartClientTextToastData becomes a toast; any other subclass yields null. A
        /// configured fixed duration of zero or more overrides the plugin's Duration, so a setting
        /// of 5 gives every toast 5 seconds, while a negative setting keeps toastData.Duration. The
        /// dismiss, activate and expire callbacks invoke the plugin's delegates with the data
        /// object, and an icon, when set, is converted to a WPF bitmap source.
        /// </summary>
        private static ToastBase CreateToast(SmartClientToastData toastData)
        {
            if (toastData == null)
            {
                return null;
            }

            var duration = VideoOS.Shared.ClientApplicationConfiguration.Toast_FixedToastDurationSeconds >= 0
                ? TimeSpan.FromSeconds(VideoOS.Shared.ClientApplicationConfiguration.Toast_FixedToastDurationSeconds)
                : toastData.Duration;

            if (toastData is SmartClientTextToastData textToast)
            {
                return new TextToast(toastData.Id, duration,
                    () => textToast.Dismissed?.Invoke(textToast),
                    () => textToast.Activated?.Invoke(textToast),
                    () => textToast.Expired?.Invoke(textToast),
                    textToast.Icon == null ? null : new VideoOS.Platform.UI.Controls.VideoOSIconBitmapSource { BitmapSource = VideoOS.UI.Common.WPF.Utils.Converters.BitmapConverter.ConvertImageToBitmapSource(textToast.Icon.ToBitmap()) },
                    textToast.PrimaryText, textToast.SecondaryText, textToast.CountText);
            }

            return null;
        }

        /// <summary>
        /// Data must be the toast's Guid; any other payload only produces telemetry.
        /// </summary>
        private object ToastHideCommandHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            if (message.Data is Guid toastGuid)
            {
                _controllerManager.ApplicationController.ToastManager.RemoveToast(toastGuid);
            }

            new TrackEventData(MessageId.SmartClient.ToastHideCommand).Send();
            return null;
        }

        /// <summary>
        /// Queues recordings for export. Each entry's device is looked up by ObjectId and its
        /// interval converted to UTC before ExportManager.AddToExport is called. The results are
        /// materialised once with ToList, so the three toast helpers all read the same list.
        /// Success and already-added toasts receive NavigateToExportWorkSpace as an argument, and
        /// permission-denied toasts do not.
        /// </summary>
        private object AddToExportHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            // A payload of the wrong type is logged, and nothing is exported or tracked.
            if (!(message.Data is VideoOS.Platform.Messaging.AddToExportCommandData data))
            {
                EnvironmentManager.Instance.Log(true, nameof(AddToExportHandler), $"Message data for {nameof(MessageId.SmartClient.AddToExportCommand) } needs to be of type {typeof(VideoOS.Platform.Messaging.AddToExportCommandData)}");
                return null;
            }


            var serverConfig = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
            List<(Device device, Platform.Util.TimeInterval interval)> itemsToExport = new();
            foreach (var item in data.ItemsToExport)
            {
                var device = serverConfig.GetDevice(item.fqid.ObjectId);
                itemsToExport.Add((device, item.interval.ToUniversalTime()));
            }

            var results = _controllerManager.ApplicationController.ExportManager.AddToExport(itemsToExport).ToList();

            if (data.ShowConfirmationToasts)
            {
                ExportResultsNotificationHelper.ShowSuccessToasts(results, _controllerManager,
                    null,
                    _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace,
                    null);

                ExportResultsNotificationHelper.ShowAlreadyAddedToasts(results, _controllerManager,
                    null,
                    _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace,
                    null);

                ExportResultsNotificationHelper.ShowPermissionDeniedToasts(results, _controllerManager, null, null, null);
            }

            new TrackEventData(MessageId.SmartClient.AddToExportCommand).Send();
            return null;
        }

        /// <summary>
        /// Opens the camera selector action with cameras identified by string ids. It returns the
        /// chosen cameras' DeviceIds as strings, or null when the action returns anything other
        /// than IEnumerable&lt;Camera&gt;. The lookup sequence is lazy, so Guid.Parse runs, and can
        /// throw on malformed text, only when the action enumerates it.
        /// </summary>
        private object ShowCameraPicker(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            var cameraIds = message.Data as IEnumerable<string>;
            var cameraSequence = cameraIds?.Select(c => _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(Guid.Parse(c)));
            object result = ActionsManager.Invoke(typeof(ShowEvidenceLockCameraSelectorAction), cameraSequence);
            return result is not IEnumerable<Camera> selectedCameras ? null : selectedCameras.Select(c => c.DeviceId.ToString());
        }

        /// <summary>
        /// Unboxes the action's result as bool, so a null or non-bool result makes the cast throw.
        /// </summary>
        private object EnablePlaybackTimelineSelectionModeAndDisplayToast(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            var result = ActionsManager.Invoke(typeof(EnablePlaybackTimelineSelectionModeAndDisplayToastAction));
            return (bool)result;
        }

        /// <summary>
        /// Same unboxing rule as EnablePlaybackTimelineSelectionModeAndDisplayToast: the action
        /// must return a bool.
        /// </summary>
        private object DisablePlaybackTimelineSelectionMode(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            var result = ActionsManager.Invoke(typeof(DisablePlaybackTimelineSelectionModeAction));
            return (bool)result;
        }

        /// <summary>
        /// Returns null when the action's result is not an IEnumerable&lt;Guid&gt;.
        /// </summary>
        private object GetCheckedCamerasFromViewItems(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            var result = ActionsManager.Invoke(typeof(GetCheckedCamerasFromViewItemsAction));
            return result as IEnumerable<Guid>;
        }

        /// <summary>
        /// Opens the settings dialog modally, with the Guid naming the content to show. ShowDialog
        /// blocks this receiver until the dialog closes. Any payload other than a Guid is ignored.
        /// </summary>
        private object ShowSettingsDialogHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {      
            if (message.Data is not Guid openOptionsPageWithContentGuid)
            {
                return null;
            }

            var settingsDialog = new SettingsDialog(_controllerManager, openOptionsPageWithContentGuid);
            settingsDialog.ShowDialog();
                        
            return null;
        }

        /// <summary>
        /// Forwards an MfeHost telemetry event. Data is a string dictionary whose "EventName" entry
        /// names the event; every other entry becomes a property. The copy leaves the sender's
        /// dictionary intact when "EventName" is removed. For example, entries EventName=Opened and
        /// Page=Search track Opened with Page=Search, and a dictionary without "EventName" is
        /// dropped.
        /// </summary>
        private object MfeTelemetryTrackEventHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            if (message.Data is Dictionary<string, string> data)
            {
                if (data.TryGetValue("EventName", out string eventName))
                {
                    Dictionary<string, string> properties = new Dictionary<string, string>(data);
                    properties.Remove("EventName");
                    ClientControl.Instance.TelemetryClient.TrackEvent(eventName, properties, null);
                }
            }

            return null;
        }

        /// <summary>
        /// True only when the item's main-window content holder is a CameraContentHolder with
        /// AsyncBrowseMode set; any other holder counts as not in async browse mode.
        /// </summary>
        private bool IsViewItemInAsyncBrowseMode(ViewItemBase viewItem)
        {
            bool isAsyncBrowseMode = false;
            CameraContentHolder hasMainWindowholder = viewItem.GetMainWindowContentHolder() as CameraContentHolder;
            if (hasMainWindowholder != null)
            {
                isAsyncBrowseMode = hasMainWindowholder.AsyncBrowseMode;
            }
            return isAsyncBrowseMode;
        }

        /// <summary>
        /// Both branches of PTZCenterCommandHandler go through here, so they send identical
        /// arguments; the point is passed together with the RefWidth by RefHeight frame it was
        /// measured in.
        /// </summary>
        private void ExecuteCameraPtzCenterAction(Camera device, PTZCenterCommandData data)
        {
            _controllerManager.ServerCommandController.AsyncPtzCenter(device.DeviceId, data.RefWidth, data.RefHeight, data.CenterX, data.CenterY, data.Zoom);
        }

        private void ExecuteCameraPtzRectangleAction(Camera device, PTZRectangleCommandData data)
        {
            _controllerManager.ServerCommandController.AsyncPtzRectangle(device.DeviceId, data.RefWidth, data.RefHeight, data.Left, data.Top, data.Right, data.Bottom);
        }

        /// <summary>
        /// Resolves the target camera from the destination's ObjectId when a destination is given.
        /// Otherwise it uses the CameraId of the globally selected view item, when that item is a
        /// camera item. Unlike GetActiveCameraFQID, DefaultCameraId is not consulted. With neither
        /// source, Guid.Empty is looked up, and callers treat a null result as having no camera.
        /// </summary>
        private Camera GetCamera(FQID dest)
        {
            Guid deviceId = Guid.Empty;
            if (dest != null)
            {
                deviceId = dest.ObjectId;
            }
            else
            {
                VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem cvi = _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;
                if (cvi != null)
                {
                    deviceId = cvi.CameraId;
                }
            }
            return _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(deviceId);
        }

        /// <summary>
        /// Builds the TargetDevices metadata by writing XML to a stream, reloading it into an
        /// XmlDocument and returning the root element's inner XML. The result is a targetDevices
        /// element holding the device container, with one deviceId per camera, followed by a
        /// deviceGroupIds element, which stays empty when no groups are given. Any exception goes
        /// to the exception handler, and an empty string is returned.
        /// </summary>
        private string BuildEventMetaData(FQID[] cameraFQID, FQID[] groupFQID)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    XmlTextWriter xmlw = new XmlTextWriter(ms, Encoding.UTF8);
                    // Corporate servers get the container name "deviceIds" and every other server
                    // type gets "devicesIds"; each spelling is emitted exactly as written for its
                    // server type.
                    bool isCorporate = _controllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == VideoOS.Shared.ServerAPI.ServerTypes.Corporate;

                    xmlw.WriteStartDocument(true);
                    xmlw.WriteStartElement("rootUnused");
                    xmlw.WriteStartElement("targetDevices");

                    if (isCorporate)
                    {
                        xmlw.WriteStartElement("deviceIds");
                    }
                    else
                    {
                        xmlw.WriteStartElement("devicesIds");
                    }
                    if (cameraFQID != null && cameraFQID.Length > 0)
                    {
                        foreach (FQID id in cameraFQID)
                        {
                            xmlw.WriteElementString("deviceId", id.ObjectId.ToString());
                        }
                    }
                    xmlw.WriteEndElement();

                    xmlw.WriteStartElement("deviceGroupIds");
                    if (groupFQID != null && groupFQID.Length > 0)
                    {
                        foreach (FQID id in groupFQID)
                        {
                            xmlw.WriteElementString("deviceGroupId", id.ObjectId.ToString());
                        }
                    }
                    xmlw.WriteEndElement();

                    xmlw.WriteEndElement();
                    xmlw.WriteEndElement();
                    xmlw.WriteEndDocument();

                    xmlw.Flush();
                    // Rewinds the stream so that XmlDocument.Load reads from the start; otherwise
                    // Load would begin at the end of what was just written.
                    ms.Position = 0;

                    XmlDocument resultsDocument = new XmlDocument();
                    resultsDocument.Load(ms);
                    xmlw.Close();

                    // Taking InnerXml of the root drops both the XML declaration and the
                    // rootUnused wrapper, leaving only the targetDevices element.
                    return resultsDocument.DocumentElement.InnerXml;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("BuildEventMetadata", ex);
                return "";
            }
        }
    }
}
