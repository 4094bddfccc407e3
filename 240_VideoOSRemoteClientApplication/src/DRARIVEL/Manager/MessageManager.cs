/*
 * Bridges the client's internal controller events and the platform message bus in both directions.
 * The constructor subscribes to application, theme, server-command, client-message, connection and
 * multi-window events, and each handler turns one of them into an outgoing indication sent through
 * EnvironmentManager.Instance.SendMessage. SetupDefaultMessageReceivers registers one receiver per
 * incoming command or request id; those receivers call actions, server commands or controllers,
 * and request-style receivers return their answer as the result. Main-window and workroom
 * subscriptions are attached later: the main window manager's creation hooks its workroom and
 * view-selection events, and every workroom switch moves the browse and workspace subscriptions
 * from the old workroom to the new one. Handlers share the current workroom, the hooked camera
 * view item and a lock-guarded map of disconnected servers, and Close must be called to release
 * the constructor's subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using VideoOS.RemoteClient.Common.Drivers;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.OAuth;
using VideoOS.RemoteClient.Application.Actions;
using IAction = VideoOS.RemoteClient.Application.Common.Plugin.IAction;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ActivityLog;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.DRARIVEL.EventArgsTypes;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Toast.Data;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;
using VideoOS.Platform.Toast;
using WorkroomController = VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using TimeEventArgs = VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
	internal partial class MessageManager
	{
        /// <summary>
        /// Source of every controller used below; the constructor rejects a null value before
        /// anything is subscribed, so the field is set for the whole lifetime.
        /// </summary>
        [NotNull] private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Workroom whose workspace and browse events are hooked right now. SwitchWorkroom sets it,
        /// and it stays null until a tab workroom is first selected or after a switch to a non-tab
        /// workroom. The playback time handlers return null when it is null.
        /// </summary>
        [CanBeNull] private ITabWorkroom _currentWorkroom;
        /// <summary>
        /// Camera view item whose CameraIdChangedEvent is hooked, so a camera swap inside the
        /// selected item still produces a SelectedCameraChangedIndication.
        /// GetSelectedCameraFQIDHandler also reads it. It is null when the selected item is not a
        /// camera item.
        /// </summary>
        private CameraViewItem _selectedCameraViewItem;

        /// <summary>
        /// Fixed event id that StartRecordingHandler passes to AsyncEventTriggerWithMetadata,
        /// together with the target-device metadata.
        /// </summary>
        private readonly Guid StartRecordingGuid = new Guid("85867627-B287-4439-9E55-A63701E1715B");
        /// <summary>
        /// Fixed event id that StopRecordingHandler passes to AsyncEventTriggerWithMetadata, with
        /// the same kind of metadata as the start event.
        /// </summary>
        private readonly Guid StopRecordingGuid = new Guid("77B1E70D-BA8D-4bb8-9EE8-43B09746D82A");
        /// <summary>
        /// Client-message id under which the single connection-lost message is added. A fixed id
        /// lets the connection handler drop it with one RemoveMessage call once no channel is left
        /// disconnected.
        /// </summary>
        private readonly string _clientMessageDrarivelChannelErrorId = "DrarivelChannelMessageErrorId";
        /// <summary>
        /// Maps a server's id to its URI text for every message channel seen disconnected while
        /// logged in. Access is guarded by locking on the dictionary itself. It is emptied on
        /// logout, and its values are joined into the connection-lost text.
        /// </summary>
        private readonly Dictionary<Guid, string> _disconnectedDrarivelChannels = new Dictionary<Guid, string>();
        /// <summary>
        /// Identity tag placed on client messages built from SmartClientMessageCommand.
        /// ClientMessageController_ClientMessageRemoved compares tags by reference against this
        /// object, so only those messages produce a removal indication.
        /// </summary>
        private readonly object _drarivelClientMessageTag = new object();

		/// <summary>
		/// Stores the controller manager, subscribes every long-lived handler and sends an initial
		/// theme indication. ViewGroupsLoadedEvent is reached through the concrete
		/// ApplicationController type, so that line casts, and the cast fails if a different
		/// IApplicationController implementation is supplied.
		/// </summary>
		internal MessageManager([NotNull] IControllerManager controllerManager)
		{
			// Checked before storing, because every subscription below dereferences the controller
			// manager and its sub-controllers.
			controllerManager.NullCheck(nameof(controllerManager));
			_controllerManager = controllerManager;

			// Each += in this constructor has a matching -= in Close. A subscription added here
			// without its removal there keeps this instance referenced by the publishing
			// controller after Close.
			_controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
			((Controllers.ApplicationController.ApplicationController) _controllerManager.ApplicationController).ViewGroupsLoadedEvent += ApplicationController_ViewGroupsLoadedEvent;
			_controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
			_controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
			_controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedEvent;
            _controllerManager.ServerCommandController.IdentityTokenCacheChangedEvent += ServerCommandController_IdentityTokenCacheChangedEvent;

            _controllerManager.ClientMessageController.ClientMessageRemoved += ClientMessageController_ClientMessageRemoved;

			// A static event: unless Close removes this handler, the static event keeps this
			// instance reachable for the life of the process.
			MessageCommunicationManager.ConnectionStateChangedEvent += MessageCommunicationManager_ConnectionStateChangedEvent;
            _controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
            _controllerManager.ApplicationController.LoggedInAndReadyEvent += ApplicationController_LoggedInAndReadyEvent;
			_controllerManager.ApplicationController.PtzCommandOccurredEvent += ApplicationController_PtzCommandOccurredEvent;
			_controllerManager.MultiWindowController.DetachedViewWindowChangedEvent += MultiWindowController_DetachedViewWindowChangedEvent;
			_controllerManager.MultiWindowController.SelectedWindowChangedEvent += MultiWindowController_SelectedWindowChangedEvent;
			_controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
			_controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;
			_controllerManager.MultiWindowController.EmbeddedWindowChangedEvent += MultiWindowController_EmbeddedWindowChangedEvent;
			// Privacy-mask lift changes are mirrored into the user context and broadcast; see
			// PrivacyMaskManager_RemovableMasksLiftedChanged.
			_controllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged += PrivacyMaskManager_RemovableMasksLiftedChanged;

            // Sent once at construction so that receivers have the current theme before any
            // ThemeChangedEvent fires. It dereferences ClientControl.Instance, so that instance
            // must already exist when this class is built.
            NotifyThemeChanged();
		}

		/// <summary>
		/// Detaches every handler the constructor attached. Handlers hooked on the main window
		/// manager and on workrooms are not touched here; those are removed by
		/// MultiWindowController_MainUIWindowManagerDestroyedEvent and SwitchWorkroom. Receivers
		/// registered through SetupDefaultMessageReceivers are not unregistered here.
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
		/// Writes the new lift state into the master site's user context when one exists, then
		/// broadcasts RemovableMasksLiftedChangedIndication with the same bool. The broadcast is
		/// sent even when there is no user context.
		/// </summary>
		private void PrivacyMaskManager_RemovableMasksLiftedChanged(object sender, EventArgs e)
		{
			if (EnvironmentManager.Instance.MasterSite.ServerId.UserContext != null)
			{
				EnvironmentManager.Instance.MasterSite.ServerId.UserContext.SetPrivacyMaskLifted(_controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted);
			}

			EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.RemovableMasksLiftedChangedIndication, _controllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted));
		}

		/// <summary>
		/// Main window's view selection. It throws InvalidOperationException instead of returning
		/// null while no MainUIWindowManager exists. Callers reached before the main window manager
		/// is created, or after it is destroyed, therefore get an exception.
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
		/// Replays the two view-selection handlers with synthesized arguments when selection
		/// returns to the main window. Those handlers read ViewSelection, which always belongs to
		/// the main window, so the replay reports the main window's current view and item.
		/// </summary>
		private void MultiWindowController_SelectedWindowChangedEvent(object sender, EventArgs e)
		{
			// Each replay below is skipped when its selection is null, so no empty-selection
			// indication is sent from this path.
			if (_controllerManager.ApplicationController.GlobalViewSelection.SelectedWindowManager is IMainWindowManager)
			{
				// Assuming that nothing should be notified from the view selection if a floating window is activated, as
				// the floating window is hiding the main window anyway.
				// The purpose of this is that ViewSelector_SelectedViewChangedEvent should only send notification when the main
				// window is active. If anybody else than the main window is active when the ViewSelector_SelectedViewChangedEvent occurs,
				// no notification is sent.
				if (ViewSelection.SelectedView != null)
				{
					ViewSelector_SelectedViewChangedEvent(this, EventArgs.Empty);
				}

				if (ViewSelection.SelectedViewItem != null)
				{
					ViewSelector_SelectedViewItemChangedEvent(this, new SelectedViewItemChangedEventArgs(ViewSelection.SelectedViewItem));
				}
			}
		}

		/// <summary>
		/// Reports stream-click and key PTZ on the globally selected camera as
		/// PtzCommandOccurredIndication. Digital zoom PTZ is filtered out, and nothing is sent when
		/// no camera is selected.
		/// </summary>
		private void ApplicationController_PtzCommandOccurredEvent(object sender, PtzOccurredEventArgs e)
		{
			if (!e.DigitalZoomPtz)
			{
				// Notify about a PTZCommand has occurred for the selected camera.
				// This is one of PTZ controlled by clicking on stream/pressing key. Not the digital pt enabled by key.

				Shared.ServerAPI.Camera camera = _controllerManager.ApplicationController.GlobalViewSelection.SelectedCamera;
				if (camera != null)
				{
					// ConvertCameraToFQID returns null for a camera without a recorder, and the
					// message is still sent, carrying that null.
					Message message = new Message(MessageId.SmartClient.PtzCommandOccurredIndication, ConvertCameraToFQID(camera));
					EnvironmentManager.Instance.SendMessage(message);
				}
			}
		}

		/// <summary>
		/// Builds the camera's FQID from its recorder. The ServerId takes the recorder type from
		/// ConfigurationAsync.IdentifyRecorderType and takes the scheme, host and port from the
		/// recorder's WebServerUri, plus the recorder id. ObjectId is the device id, ParentId is
		/// the recorder id and Kind is Camera. GetActiveCameraFQID builds the same shape, so keep
		/// the two in step if the layout changes.
		/// </summary>
		private FQID ConvertCameraToFQID(Shared.ServerAPI.Camera camera)
		{
			Shared.ServerAPI.Recorder recorder = camera.Recorder;
			if (recorder != null)
			{
				FQID fqid = new FQID(new ServerId(ConfigurationAsync.IdentifyRecorderType(recorder), recorder.WebServerUri.Scheme, recorder.WebServerUri.Host, recorder.WebServerUri.Port, recorder.RecorderId))
				{
					ObjectId = camera.DeviceId,
					ParentId = recorder.RecorderId,
					Kind = Kind.Camera
				};
				return fqid;
			}
			// A camera with no recorder has no server to address, so the caller gets null.
			return null;
		}

		/// <summary>
		/// Forwards detached-window changes to the client control, calling DetachedWindowClosing
		/// when the event reports Closing and DetachedWindowChanging otherwise. Nothing happens
		/// when sender is null or no client control instance exists. The hard cast requires the
		/// instance to be an SCClientControl.
		/// </summary>
		private void MultiWindowController_DetachedViewWindowChangedEvent(object sender, DetachedViewWindowChangedEventArgs multiWindowChangedEventArgs)
		{
			if (sender != null && ClientControl.Instance != null)
			{
				IDetachedWindowManager windowManager = multiWindowChangedEventArgs.DetachedWindowInfo.DetachedViewWindow.WindowManager;
				if (multiWindowChangedEventArgs.Closing)
				{
					((SCClientControl)ClientControl.Instance).DetachedWindowClosing(windowManager);
				}
				else
				{
					((SCClientControl)ClientControl.Instance).DetachedWindowChanging(windowManager);
				}
			}
		}

		/// <summary>
		/// Hooks the new main window manager's window-state, workroom-selection and view-selection
		/// events. The destroyed handler removes the same four, so a recreated main window manager
		/// is hooked once and the destroyed one is released.
		/// </summary>
		private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, Controllers.MultiWindowController.MainUIWindowManagerCreatedEventArgs e)
		{
			e.MainWindowManager.WindowStateChangedEvent += WindowManager_WindowStateChangedEvent;
			e.MainWindowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
			e.MainWindowManager.WindowViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChangedEvent;
			e.MainWindowManager.WindowViewSelection.SelectedViewItemChanged += ViewSelector_SelectedViewItemChangedEvent;
		}

		/// <summary>
		/// Mirror of the created handler. It must remove exactly the handlers added there, or the
		/// destroyed window manager keeps this instance referenced.
		/// </summary>
		private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, Controllers.MultiWindowController.MainUIWindowManagerDestroyedEventArgs e)
		{
			e.MainWindowManager.WindowStateChangedEvent -= WindowManager_WindowStateChangedEvent;
			e.MainWindowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
			e.MainWindowManager.WindowViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChangedEvent;
			e.MainWindowManager.WindowViewSelection.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChangedEvent;
		}

		/// <summary>
		/// Only the closing of an embedded window is forwarded; opening or other changes of
		/// embedded windows produce nothing here.
		/// </summary>
		private void MultiWindowController_EmbeddedWindowChangedEvent(object sender, Controllers.MultiWindowController.EmbeddedWindowChangedEventArgs e)
		{
			if (ClientControl.Instance != null && e.Closing)
			{
				((SCClientControl)ClientControl.Instance).EmbeddedWindowClosing(e.WindowManager);
			}
		}

		/// <summary>
		/// Translates the sender's window state into a WindowStateChangedIndication string.
		/// FullScreen is reported as "MaximizeWindow", the same as Maximized, so receivers see only
		/// three values. The sender must be an IWindowManager.
		/// </summary>
		private void WindowManager_WindowStateChangedEvent(object sender, EventArgs e)
		{
			Message message;
			switch (((IWindowManager)sender).WindowState)
			{
				case WindowStates.Normal:
					message = new Message(MessageId.SmartClient.WindowStateChangedIndication, "RestoreWindow");
					break;
				case WindowStates.Minimized:
					message = new Message(MessageId.SmartClient.WindowStateChangedIndication, "MinimizeWindow");
					break;
				case WindowStates.Maximized:
					message = new Message(MessageId.SmartClient.WindowStateChangedIndication, "MaximizeWindow");
					break;
				case WindowStates.FullScreen:
					message = new Message(MessageId.SmartClient.WindowStateChangedIndication, "MaximizeWindow");
					break;
				default:
					// A WindowStates value not listed above throws ArgumentOutOfRangeException
					// from inside the event handler, so a newly added state needs its own case.
					throw new ArgumentOutOfRangeException();
			}

			EnvironmentManager.Instance.SendMessage(message);
		}

		/// <summary>
		/// SwitchWorkroom runs first so that _currentWorkroom and the browse and workspace
		/// subscriptions already point at the new workroom when the three indications read the
		/// shown workspace, state and mode. A workroom that is not an ITabWorkroom becomes null
		/// through the as cast, and switching to it only unhooks the old one.
		/// </summary>
		private void WorkroomController_SelectedWorkroomChanged(object sender, WorkroomController.SelectedWorkroomChangedEventArgs e)
		{
			SwitchWorkroom(e.NewWorkroom as ITabWorkroom, e.OldWorkroom as ITabWorkroom);

			SendShownWorkSpaceChangedIndication();
			SendWorkSpaceStateChangedIndication();
			SendModeChangedIndication();
		}

		/// <summary>
		/// Reacts to live/playback mode switches inside the main view workspace. Workspace state
		/// changes are reported separately, by WorkSpaceController_WorkSpaceStateChangedEvent.
		/// </summary>
		private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
		{
			// Only handle workspace mode changes for the MainWindow, as the detached workspaces are fixed in mode and don't need to notify about it.
			if (e.WorkSpaceItem.Id == WorkSpaceController.WsViewId)
			{
				SendShownWorkSpaceChangedIndication();
				SendModeChangedIndication();
			}
		}

		/// <summary>
		/// Hooks the nine browse and playback events only when the workroom's workspace is live or
		/// playback. Other workspaces produce no PlaybackIndication or
		/// PlaybackCurrentTimeIndication.
		/// </summary>
		private void SubscribeBrowseController(ITabWorkroom workroom)
		{
			if (workroom.WorkSpaceController.IsLiveOrPlayback)
			{
				// Hook up to browse controller for playback messages
				workroom.BrowseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;
				workroom.BrowseController.BrowseBeginEvent += BrowseController_BrowseBeginEvent;
				workroom.BrowseController.BrowseEndEvent += BrowseController_BrowseEndEvent;
				workroom.BrowseController.BrowseNextEvent += BrowseController_BrowseNextEvent;
				workroom.BrowseController.BrowseNextSequenceEvent += BrowseController_BrowseNextSequenceEvent;
				workroom.BrowseController.BrowsePreviousEvent += BrowseController_BrowsePreviousEvent;
				workroom.BrowseController.BrowsePreviousSequenceEvent += BrowseController_BrowsePreviousSequenceEvent;
				workroom.BrowseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
				workroom.BrowseController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
			}
		}

		/// <summary>
		/// Mirror of SubscribeBrowseController with the same IsLiveOrPlayback condition.
		/// SwitchWorkroom calls it for the outgoing workroom before hooking the new one.
		/// </summary>
		private void UnsubscribeBrowseController(ITabWorkroom workroom)
		{
			if (workroom.WorkSpaceController.IsLiveOrPlayback)
			{
				// Unhook browse controller events
				workroom.BrowseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
				workroom.BrowseController.BrowseBeginEvent -= BrowseController_BrowseBeginEvent;
				workroom.BrowseController.BrowseEndEvent -= BrowseController_BrowseEndEvent;
				workroom.BrowseController.BrowseNextEvent -= BrowseController_BrowseNextEvent;
				workroom.BrowseController.BrowseNextSequenceEvent -= BrowseController_BrowseNextSequenceEvent;
				workroom.BrowseController.BrowsePreviousEvent -= BrowseController_BrowsePreviousEvent;
				workroom.BrowseController.BrowsePreviousSequenceEvent -= BrowseController_BrowsePreviousSequenceEvent;
				workroom.BrowseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
				workroom.BrowseController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
			}
		}

		/// <summary>
		/// Moves subscriptions between workrooms. The old workroom is unhooked and _currentWorkroom
		/// cleared, then the new workroom is stored and hooked. Either argument may be null: both
		/// null changes nothing, and old-only leaves _currentWorkroom null.
		/// </summary>
		private void SwitchWorkroom(ITabWorkroom newWorkroom, ITabWorkroom oldWorkroom)
		{
			if (oldWorkroom != null)
			{
				UnsubscribeBrowseController(oldWorkroom);

				// unhook from workspace events
				oldWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
				oldWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;

				// Cleared here rather than only overwritten, so that when newWorkroom is null no
				// handler keeps reading a workroom whose events are no longer hooked.
				_currentWorkroom = null;
			}

			if (newWorkroom != null)
			{
				// Assigned before hooking, so the workspace handlers and the playback time
				// handlers see the new workroom from the first event it raises.
				_currentWorkroom = newWorkroom;
				_currentWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
				_currentWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

				SubscribeBrowseController(newWorkroom);
			}
		}

		/// <summary>
		/// Sends the FQID of the shown workspace item together with the item itself. Both are null
		/// when no workspace is shown, so receivers get an explicit "none".
		/// </summary>
		private void SendShownWorkSpaceChangedIndication()
		{
			Item workSpaceItem = ClientControl.Instance.ShownWorkSpace;
			FQID fqid = workSpaceItem?.FQID;

			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.ShownWorkSpaceChangedIndication, fqid, workSpaceItem));
		}

		private void SendWorkSpaceStateChangedIndication()
		{
			// The state travels as the message data, with a null FQID, because a workspace state
			// has no FQID of its own.
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.WorkSpaceStateChangedIndication, null, ClientControl.Instance.WorkSpaceState));
		}

		/// <summary>
		/// Reports EnvironmentManager.Instance.Mode as the data. Its callers send it after workroom
		/// switches, workspace mode changes and workspace state changes.
		/// </summary>
		private void SendModeChangedIndication()
		{
			Message message = new Message(MessageId.System.ModeChangedIndication);
			message.Data = EnvironmentManager.Instance.Mode;
			EnvironmentManager.Instance.SendMessage(message);
		}

		/// <summary>
		/// Registers one receiver per incoming message id; the constructor does not call this, so
		/// it must be called separately. Each handler returns object: request handlers return their
		/// answer, and command handlers return null. The registration results are not kept, so
		/// nothing in this class unregisters these receivers.
		/// </summary>
		internal void SetupDefaultMessageReceivers()
		{
			EnvironmentManager.Instance.RegisterReceiver(
				TriggerHandler,
				new MessageIdFilter(MessageId.Control.TriggerCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				StartRecordingHandler,
				new MessageIdFilter(MessageId.Control.StartRecordingCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				StopRecordingHandler,
				new MessageIdFilter(MessageId.Control.StopRecordingCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZCenterCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZCenterCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZRectangleCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZRectangleCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZMoveCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZMoveCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZMoveStartCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZMoveStartCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZMoveStopCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZMoveStopCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZMoveAbsoluteCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZMoveAbsoluteCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZGetAbsoluteRequestHandler,
				new MessageIdFilter(MessageId.Control.PTZGetAbsoluteRequest));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PTZAUXCommandHandler,
				new MessageIdFilter(MessageId.Control.PTZAUXCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				LensCommandHandler,
				new MessageIdFilter(MessageId.Control.LensCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ClientPlaybackCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.PlaybackCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				PlaybackTimeInformationHandler,
				new MessageIdFilter(MessageId.SmartClient.PlaybackDeviceInformation));
			
			EnvironmentManager.Instance.RegisterReceiver(
				GetCurrentPlaybackTimeRequestHandler,
				new MessageIdFilter(MessageId.SmartClient.GetCurrentPlaybackTimeRequest));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ClearIndicatorCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.ClearIndicatorCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ApplicationControlCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.ApplicationControlCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ChangeModeHandler,
				new MessageIdFilter(MessageId.SmartClient.ChangeModeCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ShowWorkSpaceHandler,
				new MessageIdFilter(MessageId.SmartClient.ShowWorkSpaceCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ChangeWorkSpaceStateHandler,
				new MessageIdFilter(MessageId.SmartClient.ChangeWorkSpaceStateCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ChangeThemeHandler,
				new MessageIdFilter(MessageId.SmartClient.ChangeThemeCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				ViewItemControlCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.ViewItemControlCommand));
			
			EnvironmentManager.Instance.RegisterReceiver(
				GetSelectedCameraFQIDHandler,
				new MessageIdFilter(MessageId.SmartClient.GetSelectedCameraRequest));

			EnvironmentManager.Instance.RegisterReceiver(
				MultiWindowCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.MultiWindowCommand));

            EnvironmentManager.Instance.RegisterReceiver(
				SmartClientMessageHandler,
				new MessageIdFilter(MessageId.SmartClient.SmartClientMessageCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				SetCameraInViewHandler,
				new MessageIdFilter(MessageId.SmartClient.SetCameraInViewCommand));
            
			EnvironmentManager.Instance.RegisterReceiver(
				CameraCommandGetCommandHandler,
				new MessageIdFilter(MessageId.Control.CameraCommandGet));

			EnvironmentManager.Instance.RegisterReceiver(
				CameraCommandPostCommandHandler,
				new MessageIdFilter(MessageId.Control.CameraCommandPost));

			EnvironmentManager.Instance.RegisterReceiver(
				SetSelectedViewItemHandler,
				new MessageIdFilter(MessageId.SmartClient.SetSelectedViewItemCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				TalkToSpeakerHandler,
				new MessageIdFilter(MessageId.SmartClient.TalkToSpeakerCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				SelectSpeakerHandler,
				new MessageIdFilter(MessageId.SmartClient.SelectSpeakerCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				SelectMicrophoneHandler,
				new MessageIdFilter(MessageId.SmartClient.SelectMicrophoneCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				ReloadConfigurationHandler,
				new MessageIdFilter(MessageId.SmartClient.ReloadConfigurationCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				ShowCamerasInFloatingWindowHandler,
				new MessageIdFilter(MessageId.SmartClient.ShowCamerasInFloatingWindowCommand));

			// This receiver and the four internal ones near the end are registered by literal id
			// strings rather than MessageId constants. A sender must use exactly the same string
			// for the receiver to match.
			EnvironmentManager.Instance.RegisterReceiver(
				GetReportSettingsHandler,
				new MessageIdFilter("SmartClient.Report.GetReportSettings"));

			EnvironmentManager.Instance.RegisterReceiver(
				GetTimelineSelectedIntervalRequestHandler,
				new MessageIdFilter(MessageId.SmartClient.GetTimelineSelectedIntervalRequest));

			EnvironmentManager.Instance.RegisterReceiver(
				DriverCommandHandler,
				new MessageIdFilter(MessageId.Control.DriverCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				RefreshTimeLineHandler,
				new MessageIdFilter(MessageId.SmartClient.RefreshTimelineRequest));

			EnvironmentManager.Instance.RegisterReceiver(
				GetCurrentWorkspaceHandler,
				new MessageIdFilter(MessageId.SmartClient.GetCurrentWorkspaceRequest));

			EnvironmentManager.Instance.RegisterReceiver(
				OutputActivateHandler,
				new MessageIdFilter(MessageId.Control.OutputActivate));

			EnvironmentManager.Instance.RegisterReceiver(
				OutputDeactivateHandler,
				new MessageIdFilter(MessageId.Control.OutputDeactivate));

			EnvironmentManager.Instance.RegisterReceiver(
				ToastShowCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.ToastShowCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				ToastHideCommandHandler,
				new MessageIdFilter(MessageId.SmartClient.ToastHideCommand));

			EnvironmentManager.Instance.RegisterReceiver(
				AddToExportHandler,
				new MessageIdFilter(MessageId.SmartClient.AddToExportCommand));

			// The internal commands below return values produced by actions, such as picked camera
			// ids or a bool, so their senders treat the send result as the reply.
			EnvironmentManager.Instance.RegisterReceiver(
				ShowCameraPicker,
				new MessageIdFilter("SmartClient.Internal.ShowCameraPickerCommand"));

			EnvironmentManager.Instance.RegisterReceiver(
				EnablePlaybackTimelineSelectionModeAndDisplayToast,
				new MessageIdFilter("SmartClient.Internal.EnablePlaybackTimelineSelectionModeAndDisplayToastCommand"));

			EnvironmentManager.Instance.RegisterReceiver(
				GetCheckedCamerasFromViewItems,
				new MessageIdFilter("SmartClient.Internal.GetCheckedCamerasFromViewItemsCommand"));

			EnvironmentManager.Instance.RegisterReceiver(
				DisablePlaybackTimelineSelectionMode,
				new MessageIdFilter("SmartClient.Internal.DisablePlaybackTimelineSelectionModeCommand"));
		}

		/// <summary>
		/// On logout the disconnected-channel map is emptied. The connection handler only adds
		/// entries while logged in, so the next login starts with no stale servers in the
		/// connection-lost text.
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

		private void ApplicationController_LoggedInAndReadyEvent(object sender, EventArgs e)
		{
			Message readyMessage = new Message(MessageId.SmartClient.WorkSpaceReadyIndication);
			EnvironmentManager.Instance.SendMessage(readyMessage);
		}

		/// <summary>
		/// Keeps one connection-lost client message in step with the set of disconnected servers.
		/// For example, if servers A and B drop, the text lists "uriA,uriB". When B reconnects it
		/// is rebuilt with uriA only, and when A reconnects the count is 0 and the message is
		/// removed.
		/// </summary>
		private void MessageCommunicationManager_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs connectionStateChangedEventArgs)
		{
			ServerId serverId = connectionStateChangedEventArgs.ServerId;
			MessageCommunication messageCommunication = MessageCommunicationManager.Get(serverId);
			int disconnectedDrarivelChannelsCount;

			lock (_disconnectedDrarivelChannels)
			{
				// A server with no MessageCommunication object counts as disconnected, the same as
				// one whose IsConnected is false.
				if (messageCommunication == null || !messageCommunication.IsConnected)
				{
					// Disconnects seen while logged out are not recorded, so tearing down channels
					// during logout does not raise a connection-lost message.
					if (_controllerManager.ApplicationController.LoggedIn)
					{
						_disconnectedDrarivelChannels[serverId.Id] = serverId.Uri.ToString();
					}
				}
				else
				{
					_disconnectedDrarivelChannels.Remove(serverId.Id);
				}

				// The count is taken inside the lock, so the add-or-remove decision below matches
				// the map state left by this event.
				disconnectedDrarivelChannelsCount = _disconnectedDrarivelChannels.Count;
			}

			if (disconnectedDrarivelChannelsCount > 0)
			{
				string disconnectedDrarivelChannels = string.Join(",", _disconnectedDrarivelChannels.Values);
				// The resource string receives the comma-joined URI list as its only format
				// argument and is formatted with the current culture.
				string errorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Manager.resources.Strings.DrarivelConnectionLostErrorMessage, disconnectedDrarivelChannels);
				_controllerManager.ClientMessageController.AddMessage(errorText, ClientMessagePriority.Normal, _clientMessageDrarivelChannelErrorId);
			}
			else
			{
				_controllerManager.ClientMessageController.RemoveMessage(_clientMessageDrarivelChannelErrorId);
			}
		}

		/// <summary>
		/// Raised by client messages created in SmartClientMessageHandler. It reports the click as
		/// SmartClientMessageButtonClickedIndication carrying that message's id, so the original
		/// sender can match the click to its own message.
		/// </summary>
		private void clientMessage_OnButtonClicked(object sender, EventArgs eventArgs)
		{
			ClientMessage clientMessage = sender as ClientMessage;

			if (clientMessage != null)
			{
				Message message = new Message(MessageId.SmartClient.SmartClientMessageButtonClickedIndication, clientMessage.MessageId);
				EnvironmentManager.Instance.SendMessage(message);
			}
		}

		/// <summary>
		/// A removal may carry several messages. Each one carrying this instance's tag yields its
		/// own SmartClientMessageRemovedIndication with its message id, and untagged messages are
		/// skipped.
		/// </summary>
		private void ClientMessageController_ClientMessageRemoved(object sender, Controllers.ClientMessageEventArgs args)
		{
			foreach (var clientMessage in args.ClientMessages)
			{
				if (clientMessage.Tag == _drarivelClientMessageTag)
				{
					Message message = new Message(MessageId.SmartClient.SmartClientMessageRemovedIndication, clientMessage.MessageId);
					EnvironmentManager.Instance.SendMessage(message);
				}
			}
		}

		/// <summary>
		/// Reports a playback speed change as a "Speed" command together with the new speed, the
		/// same shape that ClientPlaybackCommandHandler accepts.
		/// </summary>
		private void BrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackSpeedEventArgs e)
		{
			PlaybackCommandData pcdSpeed = new PlaybackCommandData { Command = "Speed", Speed = e.Speed };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcdSpeed));
		}

		/// <summary>
		/// Maps the playback mode to a command string. Custom, Stop and any mode not listed all
		/// yield "PlayStop", because that is the initial value. The strings are the ones
		/// ClientPlaybackCommandHandler accepts, so an indication can be replayed as a command.
		/// </summary>
		private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "PlayStop" };
			switch (e.PlaybackMode)
			{
				case PlaybackModeType.Custom:
					pcd.Command = "PlayStop";
					break;

				case PlaybackModeType.Forward:
					pcd.Command = "PlayForward";
					break;

				case PlaybackModeType.Reverse:
					pcd.Command = "PlayReverse";
					break;

				case PlaybackModeType.Stop:
					pcd.Command = "PlayStop";
					break;
			}

			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		private void BrowseController_PlaybackForwardEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "PlayForward" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		/// <summary>
		/// This handler and the browse handlers after it each send a PlaybackIndication whose
		/// Command string matches the case in ClientPlaybackCommandHandler that invokes the same
		/// browse action.
		/// </summary>
		private void BrowseController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "PreviousSequence" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		private void BrowseController_BrowsePreviousEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "Previous" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		private void BrowseController_BrowseNextSequenceEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "NextSequence" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		private void BrowseController_BrowseNextEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "Next" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		private void BrowseController_BrowseEndEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "End" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		private void BrowseController_BrowseBeginEvent(object sender, EventArgs e)
		{
			PlaybackCommandData pcd = new PlaybackCommandData { Command = "Begin" };
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, pcd));
		}

		/// <summary>
		/// Reads the time from the sending browse controller rather than from the event arguments.
		/// Events from a sender that is not an IBrowseController are dropped. The time is also set
		/// explicitly as Data.
		/// </summary>
		private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
		{
			IBrowseController sendingBrowseController = sender as IBrowseController;

			if (sendingBrowseController != null)
			{
				DateTime t = sendingBrowseController.BrowseTime;
				EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCurrentTimeIndication, t) { Data = t });
			}
		}

		/// <summary>
		/// Any system information change becomes a payload-free
		/// SystemConfigurationChangedIndication, so receivers must re-read the configuration
		/// themselves.
		/// </summary>
		private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
		{
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.SystemConfigurationChangedIndication));
		}

		/// <summary>
		/// A workspace state change is reported both as a state indication and as a mode
		/// indication, in that order.
		/// </summary>
		private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
		{
			SendWorkSpaceStateChangedIndication();
			SendModeChangedIndication();
		}

		private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
		{
			NotifyThemeChanged();
		}

		private void NotifyThemeChanged()
		{
			// The theme type travels as data with a null FQID. ClientControl.Instance must exist
			// here, since the constructor also calls this method.
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.ThemeChangedIndication, null, ClientControl.Instance.Theme.ThemeType));
		}

		/// <summary>
		/// Sends SelectedViewChangedIndication for the main window's view. The item is built with
		/// the view's parent when the view is loaded in the ViewGroupManager, or with no parent
		/// when it is the current workroom's attached view. In every other case, including no
		/// selected view, the indication is still sent with a null item.
		/// </summary>
		private void ViewSelector_SelectedViewChangedEvent(object sender, EventArgs e)
		{
			View view = ViewSelection.SelectedView;
			SCViewAndLayoutItem item = null;
			if (view != null)
			{
				// If the related view is loaded (In the ViewGroupManager), it should be sent forward to the caller
				if (_controllerManager.ApplicationController.Configuration != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(view.FullNameId) != null)
				{
					item = new SCViewAndLayoutItem(view.Parent, view);
				}
				// If the related view is the one attached to the workspace item (even though it is not in the ViewGroupManager), it can also be sent forward.
				// This is how views in live preview works.
				else if (_currentWorkroom?.WorkSpaceController.WorkSpaceItem.AttachedView?.Id == view.Id)
				{
					item = new SCViewAndLayoutItem(null, view);
				}
			}

			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedViewChangedIndication, item));
		}

		private void ApplicationController_ViewGroupsLoadedEvent(object sender, EventArgs e)
		{
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.ViewGroupsLoadedIndication));
		}

		private void ApplicationController_ViewGroupModifiedEvent(object sender, EventArgs e)
		{
			// this message must have the correct setup so the import of views from a view group can occur -- correct filepath
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.ViewGroupModifiedIndication));
		}

		/// <summary>
		/// Re-hooks CameraIdChangedEvent onto the newly selected item, or onto none, and then
		/// reports the selected camera. The camera FQID is null when the item is not a camera item
		/// or its camera cannot be resolved. A second indication for the view item follows only
		/// when the item has a parent.
		/// </summary>
		private void ViewSelector_SelectedViewItemChangedEvent(object sender, SelectedViewItemChangedEventArgs e)
		{
			CameraViewItem cvi = e.ViewItem as CameraViewItem;
			// unhook previous event
			SubscribeToCameraIdChanged(sender, cvi);

			FQID fqid = GetActiveCameraFQID(cvi);
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, fqid));

			if (e.ViewItem != null && e.ViewItem.Parent != null)
			{
				// The view item is identified within the current site, with the parent view's id
				// as ParentId, the item's own id as ObjectId and Kind.ViewItemInstance, and no
				// folder type.
				Platform.FQID fqidSelectedViewItem = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId, e.ViewItem.Parent.Id, e.ViewItem.Id, FolderType.No, Kind.ViewItemInstance);
				EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedViewItemChangedIndication, fqidSelectedViewItem));
			}
		}

		/// <summary>
		/// Runs only after system information exists. It copies the server's new login token into
		/// the cached login settings and broadcasts them. When no settings are cached for the
		/// server, the indication is still sent with null Data.
		/// </summary>
		private void ServerCommandController_LoginTokenChangedEvent(object sender, VideoOS.Common.CommandApi.ServerIdEventArgs e)
		{
			if (_controllerManager.ApplicationController.SystemInformation != null)
			{
				LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(e.ServerId);
				if (loginSettings != null)
				{
					loginSettings.Token = _controllerManager.ServerCommandController.GetLoginToken(e.ServerId);
				}

				Message message = new Message(MessageId.System.LoginTokenChangedIndication) { Data = loginSettings };
				EnvironmentManager.Instance.SendMessage(message);
			}
		}

		/// <summary>
		/// Unlike the token handler, this sends nothing when no cached settings exist. When the
		/// server has no identity token cache, null is stored, which replaces any cache held
		/// earlier. Both handlers reuse LoginTokenChangedIndication.
		/// </summary>
		private void ServerCommandController_IdentityTokenCacheChangedEvent(object sender, VideoOS.Common.CommandApi.ServerIdEventArgs e)
		{
			if (_controllerManager.ApplicationController.SystemInformation != null)
			{
				LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(e.ServerId);
				if (loginSettings != null)
				{
					Platform.Common.OAuth.DrarivelTokenCacheInternal drarivelTokenCacheInternal = null;

					var identityTokenCache = _controllerManager.ServerCommandController.GetIdentityTokenCache(e.ServerId);
					if (identityTokenCache != null)
					{
						drarivelTokenCacheInternal = new Platform.Common.OAuth.DrarivelTokenCacheInternal(identityTokenCache);
					}
					
					loginSettings.IdentityTokenCache = drarivelTokenCacheInternal;

					Message message = new Message(MessageId.System.LoginTokenChangedIndication) { Data = loginSettings };
					EnvironmentManager.Instance.SendMessage(message);
				}
			}
		}

		/// <summary>
		/// Resolves the camera an item shows, preferring CameraId and falling back to
		/// DefaultCameraId. For example, with CameraId empty and DefaultCameraId G, camera G is
		/// looked up. It returns null when both ids are empty, the camera is unknown or it has no
		/// recorder. System information must be loaded, because the lookup dereferences it.
		/// </summary>
		private FQID GetActiveCameraFQID(CameraViewItem cameraViewItem)
		{
			if (cameraViewItem == null ||
				cameraViewItem.CameraId == Guid.Empty && cameraViewItem.DefaultCameraId == Guid.Empty)
			{
				return null;
			}

			Guid cameraId = cameraViewItem.CameraId != Guid.Empty ? cameraViewItem.CameraId : cameraViewItem.DefaultCameraId;

			Shared.ServerAPI.Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
			if (camera != null)
			{
				Shared.ServerAPI.Recorder recorder = camera.Recorder;
				if (recorder != null)
				{
					FQID fqid = new FQID(new ServerId(ConfigurationAsync.IdentifyRecorderType(recorder), recorder.WebServerUri.Scheme, recorder.WebServerUri.Host, recorder.WebServerUri.Port, recorder.RecorderId))
					{
						ObjectId = camera.DeviceId,
						ParentId = recorder.RecorderId,
						Kind = Kind.Camera
					};
					return fqid;
				}
			}

			return null;
		}

		/// <summary>
		/// Unhooks the previous item before hooking the new one, so at most one camera view item is
		/// subscribed. Reselecting the same item unhooks it and hooks it again, and does not
		/// subscribe it twice.
		/// </summary>
		private void SubscribeToCameraIdChanged(object sender, CameraViewItem cvi)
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
		/// Re-resolves the camera from the hooked item, because the item's camera changed while it
		/// stayed selected.
		/// </summary>
		private void _selectedCameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
		{
			FQID fqid = GetActiveCameraFQID(_selectedCameraViewItem);
			EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, fqid));
		}

		/// <summary>
		/// Dispatches on the destination's kind. Preset moves the camera in ParentId to the preset
		/// in ObjectIdString. Matrix shows RelatedFQID's camera on the monitor. Output triggers the
		/// output. TriggerEvent fires the event, with device metadata when any is supplied. A null
		/// destination or any other kind is ignored, and the result is always null.
		/// </summary>
		private object TriggerHandler(Message message, FQID dest, FQID source)
		{
			if (dest != null)
			{
				if (dest.Kind == Kind.Preset)
				{
					_controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(dest.ParentId, dest.ObjectIdString);
				}
				else
					if (dest.Kind == Kind.Matrix)
				{
					// The matrix command needs the camera from RelatedFQID; without it the request
					// is only logged.
					if (message.RelatedFQID != null)
					{
						_controllerManager.ServerCommandController.AsyncMatrixMonitorActivateCamera(dest.ObjectId, message.RelatedFQID.ObjectId);
					}
					else
					{
						EnvironmentManager.Instance.Log(true, "SendMessage(TriggerMessage)", "  Kind.Matrix: Related FQID does not contain a CameraId (is null)");
					}
				}
				else
					if (dest.Kind == Kind.Output)
				{
					_controllerManager.ServerCommandController.AsyncOutputTrigger(dest.ObjectId);
				}
				else
					if (dest.Kind == Kind.TriggerEvent)
				{
					// Data may carry a list of target devices. RelatedFQID, when present, is
					// appended to that same list object, so the sender's list gains the entry too.
					// For example, Data [A,B] with RelatedFQID C puts A, B and C into the
					// metadata.
					List<FQID> relatedFQIDs = message.Data as List<FQID>;

					if (message.RelatedFQID == null && relatedFQIDs == null)
					{
						_controllerManager.ServerCommandController.AsyncEventTrigger(dest.ObjectId, null, true, "Unknown");
						// since this Event does not contain metadata Parameter will be ignored
					}
					else
					{
						if (relatedFQIDs == null)
						{
							relatedFQIDs = new List<FQID>();
						}
						if (message.RelatedFQID != null)
						{
							relatedFQIDs.Add(message.RelatedFQID);
						}
						// Target devices go to the server as a single "TargetDevices" key whose
						// value is the XML fragment from BuildEventMetaData. Group ids are passed
						// as null.
						KeyValue[] metaDataKeyValue = new KeyValue[1];
						metaDataKeyValue[0] = new KeyValue();
						metaDataKeyValue[0].Key = "TargetDevices";
						metaDataKeyValue[0].Value = BuildEventMetaData(relatedFQIDs.ToArray(), null);
						_controllerManager.ServerCommandController.AsyncEventTriggerWithMetadata(dest.ObjectId, metaDataKeyValue, null);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Acts only on a destination of Kind.Output; any other destination, or none, is ignored
		/// without logging.
		/// </summary>
		private object OutputActivateHandler(Message message, FQID dest, FQID source)
		{
			if (dest != null)
			{
				if (dest.Kind == Kind.Output)
				{
					_controllerManager.ServerCommandController.AsyncOutputActivate(dest.ObjectId);
				}
			}

			return null;
		}

		/// <summary>
		/// Same contract as OutputActivateHandler, but deactivates the output.
		/// </summary>
		private object OutputDeactivateHandler(Message message, FQID dest, FQID source)
		{
			if (dest != null)
			{
				if (dest.Kind == Kind.Output)
				{
					_controllerManager.ServerCommandController.AsyncOutputDeactivate(dest.ObjectId);
				}
			}

			return null;
		}

		/// <summary>
		/// Fires the start-recording event on the recorder serving the destination device, with
		/// that device as the only target in the metadata. The recorder is looked up by the
		/// destination's ServerId.Id.
		/// </summary>
		private object StartRecordingHandler(Message message, FQID dest, FQID source)
		{
			if (dest == null)
			{
				// A null destination is raised as a DRARIVELException to the sender rather than being
				// ignored.
				throw new DRARIVELException("Destination FQID is null");
			}
			KeyValue[] metaDataKeyValue = new KeyValue[1];
			metaDataKeyValue[0] = new KeyValue();
			metaDataKeyValue[0].Key = "TargetDevices";
			metaDataKeyValue[0].Value = BuildEventMetaData(new FQID[] { dest }, null);
			VideoOS.Shared.ServerAPI.Recorder recorder = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(dest.ServerId.Id);// Recorder dest.ParentId fails
			_controllerManager.ServerCommandController.AsyncEventTriggerWithMetadata(recorder.ServerId, StartRecordingGuid, metaDataKeyValue);

			return null;
		}

		/// <summary>
		/// Mirror of StartRecordingHandler that fires StopRecordingGuid instead. It also rejects a
		/// null destination with a DRARIVELException.
		/// </summary>
		private object StopRecordingHandler(Message message, FQID dest, FQID source)
		{
			if (dest == null)
			{
				throw new DRARIVELException("Destination FQID is null");
			}
			KeyValue[] metaDataKeyValue = new KeyValue[1];
			metaDataKeyValue[0] = new KeyValue();
			metaDataKeyValue[0].Key = "TargetDevices";
			metaDataKeyValue[0].Value = BuildEventMetaData(new FQID[] { dest }, null);
			VideoOS.Shared.ServerAPI.Recorder recorder = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetRecorder(dest.ServerId.Id);// Recorder dest.ParentId fails
			_controllerManager.ServerCommandController.AsyncEventTriggerWithMetadata(recorder.ServerId, StopRecordingGuid, metaDataKeyValue);

			return null;
        }

        /// <summary>
        /// Adds or removes a client message, keyed by the sender's MessageId. Non-blank text builds
        /// and adds a message tagged with _drarivelClientMessageTag. Blank or whitespace text
        /// removes the message with that id, so a sender reuses one id to show and later clear its
        /// message.
        /// </summary>
        private object SmartClientMessageHandler(Message message, FQID dest, FQID source)
        {
            if (message.Data is SmartClientMessageData smartClientMessageData)
            {
                if (!string.IsNullOrWhiteSpace(smartClientMessageData.Message))
                {
                    ClientMessage clientMessage = new ClientMessage(smartClientMessageData.MessageId);
                    clientMessage.Tag = _drarivelClientMessageTag;
                    clientMessage.Text = smartClientMessageData.Message;
                    clientMessage.ButtonText = smartClientMessageData.ButtonText;
                    clientMessage.CreateTime = DateTime.Now;
                    clientMessage.IsClosable = smartClientMessageData.IsClosable;
                    // Low and High map across directly, and every other priority value falls back
                    // to Normal.
                    clientMessage.Priority = smartClientMessageData.Priority == Platform.Messaging.SmartClientMessageDataPriority.Low ? Controllers.ClientMessagePriority.Low : smartClientMessageData.Priority == Platform.Messaging.SmartClientMessageDataPriority.High ? Controllers.ClientMessagePriority.High : Controllers.ClientMessagePriority.Normal;
                    // Each known platform message type maps to its controller type, and any other
                    // value becomes MessageType.None, which also turns off progress display below.
                    clientMessage.MessageType = smartClientMessageData.MessageType == Platform.Messaging.SmartClientMessageDataType.ConnectionProblems ? Controllers.MessageType.ConnnectionProblem :
                        smartClientMessageData.MessageType == Platform.Messaging.SmartClientMessageDataType.Task ? Controllers.MessageType.Task :
                        smartClientMessageData.MessageType == Platform.Messaging.SmartClientMessageDataType.Warning ? Controllers.MessageType.Warning :
                        smartClientMessageData.MessageType == Platform.Messaging.SmartClientMessageDataType.Info ? Controllers.MessageType.Info :
                        Controllers.MessageType.None;
                    // Task states map one to one, and any other state becomes
                    // ClientMessageTaskState.None.
                    clientMessage.TaskState = smartClientMessageData.TaskState == Platform.Messaging.SmartClientMessageDataTaskState.Running? Controllers.ClientMessageTaskState.Running :
                        smartClientMessageData.TaskState == Platform.Messaging.SmartClientMessageDataTaskState.Finalizing ? Controllers.ClientMessageTaskState.Finalizing :
                        smartClientMessageData.TaskState == Platform.Messaging.SmartClientMessageDataTaskState.Complete ? Controllers.ClientMessageTaskState.Complete :
                        smartClientMessageData.TaskState == Platform.Messaging.SmartClientMessageDataTaskState.Canceled ? Controllers.ClientMessageTaskState.Canceled :
                        Controllers.ClientMessageTaskState.None;
                    // TaskProgress is a fraction scaled to a whole percent and truncated by the
                    // int cast; for example 0.456 becomes 45 and 1.0 becomes 100.
                    clientMessage.Progress = (int) (smartClientMessageData.TaskProgress * 100);
                    clientMessage.ProgressText = smartClientMessageData.TaskText;
                    // A progress bar is shown only for Task messages, whatever progress value was
                    // sent.
                    clientMessage.ShowProgress = clientMessage.MessageType == Controllers.MessageType.Task;
                    // The button click is routed back to the sender through
                    // clientMessage_OnButtonClicked, keyed by this message's id.
                    clientMessage.OnButtonClicked += new EventHandler(clientMessage_OnButtonClicked);
                    _controllerManager.ClientMessageController.AddMessage(clientMessage);
                }
                else
                {
                    _controllerManager.ClientMessageController.RemoveMessage(smartClientMessageData.MessageId);
                }
            }

            return null;
        }

		/// <summary>
		/// Passes the destination through unchanged, as the view to modify, together with the slot
		/// index and stream id. A missing CameraFQID is sent as Guid.Empty.
		/// </summary>
		private object SetCameraInViewHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is SetCameraInViewCommandData data)
			{
				ViewConfigurationManager.SetCameraInView(dest, data.Index, data.CameraFQID != null ? data.CameraFQID.ObjectId : Guid.Empty, data.StreamId);
			}

			return null;
		}

		/// <summary>
		/// Moves or sets the view-item selection from a command string. "Index" selects the item at
		/// LayoutIndex in the globally selected view only when the index lies in 0..Count-1; for
		/// example, LayoutIndex 4 in a four-item view is ignored. Unknown commands are ignored.
		/// </summary>
		private object SetSelectedViewItemHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is SetSelectedViewItemData data)
			{
				switch (data.MoveCommand)
				{
					case "Deselect":
						ActionsManager.Invoke(typeof(DeselectViewItemAction));
						break;

					case "Down":
						ActionsManager.Invoke(typeof(MoveViewItemSelectionDownAction));
						break;

					case "Index":
						IWindowViewSelection windowViewSelection = _controllerManager.ApplicationController.GlobalViewSelection;
						if ((data.LayoutIndex >= 0) && (data.LayoutIndex < windowViewSelection.SelectedView.ViewItems.Count))
						{
							ViewItemBase viewItem = windowViewSelection.SelectedView.ViewItems[data.LayoutIndex];
							ActionsManager.Invoke(typeof(SelectViewItemAction), viewItem);
						}

						break;

					case "Left":
						ActionsManager.Invoke(typeof(MoveViewItemSelectionLeftAction));
						break;

					case "Right":
						ActionsManager.Invoke(typeof(MoveViewItemSelectionRightAction));
						break;

					case "Up":
						ActionsManager.Invoke(typeof(MoveViewItemSelectionUpAction));
						break;
				}
			}

			return null;
        }

		/// <summary>
		/// Sets the active incoming microphones to the one named by RelatedFQID. A null RelatedFQID
		/// or an unknown microphone assigns an empty list. The work goes through the dispatcher, so
		/// the handler can return before the selection is applied.
		/// </summary>
		private object SelectMicrophoneHandler(Message message, FQID dest, FQID source)
		{
			// All access to audio is sent via the UI dispatcher -- this is now the "single" audio thread
			System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() => {
				// set selected microphone based on msg.RelatedFQID
				List<Shared.ServerAPI.Microphone> selectedMicrophones = new List<Shared.ServerAPI.Microphone>();
				if (message.RelatedFQID != null)
				{
					Shared.ServerAPI.Microphone microphone = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(message.RelatedFQID.ObjectId);
					if (microphone != null)
					{
						selectedMicrophones.Add(microphone);
					}
				}

				_controllerManager.AudioController.ActiveIncomingMicrophones = selectedMicrophones;
			});

			return null;
		}

		/// <summary>
		/// Applies one speaker to both the outgoing and the incoming selections. The outgoing
		/// property takes an ArrayList copy of the same list. As with microphones, a missing or
		/// unknown speaker assigns empty selections.
		/// </summary>
		private object SelectSpeakerHandler(Message message, FQID dest, FQID source)
		{
			// All access to audio is sent via the UI dispatcher -- this is now the "single" audio thread
			System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() => {
				// set selected speaker based on msg.RelatedFQID
				List<Shared.ServerAPI.Speaker> selectedSpeakers = new List<Shared.ServerAPI.Speaker>();
				if (message.RelatedFQID != null) // This way if RelatedFQID is null the list of selectedSpeakers are empty!?
				{
					Shared.ServerAPI.Speaker speaker = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(message.RelatedFQID.ObjectId);
					if (speaker != null)
					{
						selectedSpeakers.Add(speaker);
					}
				}

				_controllerManager.AudioController.ActiveOutgoingSpeakers = new System.Collections.ArrayList(selectedSpeakers);
				_controllerManager.AudioController.ActiveIncomingSpeakers = selectedSpeakers; 
			});

			return null;
		}

		/// <summary>
		/// Talk true calls Invoke on the transmit action and Talk false calls Invoke2 on the same
		/// action, so start and stop go through one action type. Data of any other type is ignored.
		/// </summary>
		private object TalkToSpeakerHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is TalkToSpeakerData data)
			{
				if (data.Talk)
				{
					ActionsManager.Invoke(typeof(AudioOutgoingTransmitAction));
				}
				else
				{
					ActionsManager.Invoke2(typeof(AudioOutgoingTransmitAction));
				}
			}

			return null;
		}

		private object ReloadConfigurationHandler(Message message, FQID dest, FQID source)
		{
			// The reload action runs through the application dispatcher, as the audio handlers do,
			// and the handler returns null without waiting for the reload.
			System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() => ActionsManager.Invoke(typeof(ReloadConfigurationAction)));

			return null;
		}

		/// <summary>
		/// Opens a floating window showing the given cameras. Only items of Kind.Camera that are
		/// not folders are kept; for example, a list with one camera and one camera folder yields a
		/// one-camera view. If nothing remains, no window opens. Alarm mode opens the window in
		/// Alarm workspace mode and then moves its view workspace to BrowseTime, and any other mode
		/// opens it live.
		/// </summary>
		private object ShowCamerasInFloatingWindowHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is ShowCamerasInFloatingWindowData data)
			{
				if (data.Cameras.Any())
				{
					List<Guid> cameraData = new List<Guid>();

					foreach (Item item in data.Cameras)
					{
						if (item.FQID.Kind == Kind.Camera && item.FQID.FolderType == FolderType.No)
						{
							cameraData.Add(item.FQID.ObjectId);
						}
					}

					if (cameraData.Any())
					{
						View tempView = _controllerManager.MultiWindowController.CreateView(cameraData, true);

						Guid windowGuid = _controllerManager.MultiWindowController.OpenFloatingWindow(tempView, WorkSpaceController.WsViewId, data.Mode == Mode.Alarm ? WorkSpaceMode.Alarm : WorkSpaceMode.Live, false);

						IRegularWindowManager wm = _controllerManager.MultiWindowController.GetWindowManager(windowGuid);
						if ((wm != null) && (data.Mode == Mode.Alarm))
						{
							ITabWorkroom wkroom = wm.WorkroomController.GetWorkroom(WorkSpaceController.WsViewId);
							// The browse time is applied only in Alarm mode, and only when the new
							// window manager and its view workroom can be found.
							wkroom?.BrowseController.SetBrowseTime(data.BrowseTime, true, true);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a two-element array holding the cover-page value and then the footer value, read
		/// through the static Application.ControllerManager. It returns null unless both options
		/// exist as CustomOption.
		/// </summary>
		private object GetReportSettingsHandler(Message message, FQID dest, FQID source)
		{
			CustomOption reportCoverPage = Application.ControllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.ReportCoverPage) as CustomOption;
			CustomOption reportFooter = Application.ControllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.ReportFooter) as CustomOption;

			if (reportCoverPage != null && reportFooter != null)
			{
				return new object[] { reportCoverPage.Value.Value, reportFooter.Value.Value };
			}
			return null;
		}

		/// <summary>
		/// Switches a window's view workspace between live and playback. Data must be a Mode,
		/// otherwise nothing happens, and nothing happens until system information is loaded.
		/// ClientLive needs the SmartClientLive permission and Alarm needs SmartClientBrowse.
		/// Either switch is skipped for a detached window whose live/playback navigation is
		/// disabled, or when the workspace state is not Normal.
		/// </summary>
		private object ChangeModeHandler(Message message, FQID dest, FQID source)
		{
			if (!(message.Data is Mode))
			{
				return null;
			}

			if (_controllerManager.ApplicationController.SystemInformation != null)
			{
				IRegularWindowManager windowManager;

				// A destination that is null, has an empty ObjectId, or has ObjectId equal to
				// Kind.Window addresses the main window. GetCurrentWorkspaceHandler and the
				// multi-window commands use the same convention.
				if ((dest == null) || (dest.ObjectId == Kind.Window) || (dest.ObjectId == Guid.Empty))
				{
					windowManager = _controllerManager.MultiWindowController.MainUIWindowManager;
				}
				else
				{
					windowManager = _controllerManager.MultiWindowController.GetWindowManager(dest.ObjectId);
				}

				bool isDisabled = false;
				// Only detached windows can have navigation disabled, so the main window is never
				// blocked by this check.
				if (windowManager is IDetachedWindowManager manager)
				{
					isDisabled = manager.IsLivePlaybackNavigationDisabled;
				}

				switch ((Mode)message.Data)
				{
					// There should not be any case for Setup mode.
					case Mode.Normal:
						break;

					case Mode.ClientLive:
						if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientLive && !isDisabled)
						{
							ITabWorkroom workroom = windowManager.WorkroomController.SwitchWorkroom(WorkSpaceController.WsViewId);
							if (workroom != null && workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
							{
								workroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Live, true);
							}
						}

						break;

					// Alarm is served by switching the view workspace to Playback mode, not to a
					// separate alarm mode.
					case Mode.Alarm:
						if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse && !isDisabled)
						{
							ITabWorkroom workroom = windowManager.WorkroomController.SwitchWorkroom(WorkSpaceController.WsViewId);
							if (workroom != null && workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
							{
								workroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
							}
						}

						break;

					default:
						EnvironmentManager.Instance.Log(true, "MessageHandler", "Mode not valid in SmartClient", message.Data);
						break;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the shown workspace item for the main window, or asks the client control for the
		/// workspace item of the detached window named by the destination id. It returns null
		/// before system information is loaded.
		/// </summary>
		private object GetCurrentWorkspaceHandler(Message message, FQID destination, FQID sender)
		{
			if (_controllerManager.ApplicationController.SystemInformation != null)
			{
				if ((destination == null) || (destination.ObjectId == Kind.Window) || (destination.ObjectId == Guid.Empty))
				{
					return ClientControl.Instance.ShownWorkSpace;
				}

				return ((SCClientControl)ClientControl.Instance).GetDetachedWindowWorkspaceItem(destination.ObjectId);
			}

			return null;
		}

		/// <summary>
		/// Shows the first workspace item whose FQID equals RelatedFQID. When none matches,
		/// ShownWorkSpace is set to null instead of leaving the current workspace.
		/// </summary>
		private object ShowWorkSpaceHandler(Message message, FQID dest, FQID source)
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
			return null;
		}

		private object ChangeWorkSpaceStateHandler(Message message, FQID dest, FQID source)
		{
			// Fully qualified because the WorkSpaceState name in this file is aliased to the
			// controllers' type, while the message carries the platform enum.
			if (message.Data is VideoOS.Platform.WorkSpaceState)
			{
				ClientControl.Instance.WorkSpaceState = (VideoOS.Platform.WorkSpaceState)message.Data;
			}

			return null;
		}

		/// <summary>
		/// Only a platform ThemeType value changes the theme. The change then comes back through
		/// ThemeChangedEvent as a ThemeChangedIndication.
		/// </summary>
		private object ChangeThemeHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is VideoOS.Platform.Client.ThemeType)
			{
				ClientControl.Instance.Theme.ThemeType = (VideoOS.Platform.Client.ThemeType)message.Data;
			}

			return null;
		}

		/// <summary>
		/// Maps a fixed command string to a view-item action. The two digital-zoom strings call the
		/// same action, passing true or false, and unknown strings are ignored.
		/// </summary>
		private object ViewItemControlCommandHandler(Message message, FQID dest, FQID source)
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

			return null;
		}

		/// <summary>
		/// Answers with the FQID of the hooked camera view item. The answer is also written into
		/// the request's Data and RelatedFQID, so callers reading either the result or the message
		/// fields see it. It is null when no camera item is selected or its camera cannot be
		/// resolved.
		/// </summary>
		private object GetSelectedCameraFQIDHandler(Message message, FQID dest, FQID source)
		{
			FQID fqid = GetActiveCameraFQID(_selectedCameraViewItem);
			message.Data = fqid;
			message.RelatedFQID = fqid;
			return fqid;
		}

		/// <summary>
		/// Only an undirected request (null destination) is answered, and the answer is the current
		/// workroom's browse time. With no current workroom, or with a destination, the result is
		/// null.
		/// </summary>
		private object GetCurrentPlaybackTimeRequestHandler(Message message, FQID dest, FQID source)
		{
			if (dest == null) // any playable
			{
				if (_currentWorkroom != null)
				{
					return _currentWorkroom.BrowseController.BrowseTime;
				}
			}

			return null;
		}

		/// <summary>
		/// Reads the timeline selection of the selected workroom in the globally selected window.
		/// When there is no workroom or no selection, it returns TimeInterval.Zero rather than
		/// null, so callers always get an interval. The result is converted to the platform
		/// TimeInterval type.
		/// </summary>
		private object GetTimelineSelectedIntervalRequestHandler(Message message, FQID destination, FQID sender)
		{
			if (destination == null)
			{
				TimeInterval interval = _controllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom?.TimelineSelection.Interval;

				return interval == null ? Platform.Util.TimeInterval.Zero : new Platform.Util.TimeInterval(interval.BeginTime, interval.EndTime);
			}

			return null;
		}

		/// <summary>
		/// Runs the whole dispatch on the application dispatcher and returns null at once. Only
		/// undirected commands with PlaybackCommandData act. "Play" and "PlayForward" behave the
		/// same, and unknown command strings are ignored.
		/// </summary>
		private object ClientPlaybackCommandHandler(Message message, FQID dest, FQID source)
		{
			System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(() => {

				if (dest == null) // any playable
				{
					if (message.Data is PlaybackCommandData data)
					{
						switch (data.Command)
						{
							case "Play":
								// A positive speed is applied before the play action starts; zero
								// or a negative speed leaves the current playback speed as it is.
								if (data.Speed > 0)
								{
									ActionsManager.Invoke(typeof(SetPlayBackSpeedAction), data.Speed);
								}

								ActionsManager.Invoke(typeof(BrowsePlayForwardAction));
								break;
							
							case "PlayForward":
								if (data.Speed > 0)
								{
									ActionsManager.Invoke(typeof(SetPlayBackSpeedAction), data.Speed);
								}

								ActionsManager.Invoke(typeof(BrowsePlayForwardAction));
								break;
							
							case "PlayReverse":
								if (data.Speed > 0)
								{
									ActionsManager.Invoke(typeof(SetPlayBackSpeedAction), data.Speed);
								}

								ActionsManager.Invoke(typeof(BrowsePlayReverseAction));
								break;
							
							case "Speed":
								if (data.Speed > 0)
								{
									ActionsManager.Invoke(typeof(SetPlayBackSpeedAction), data.Speed);
								}

								break;

							case "PlayStop":
								ActionsManager.Invoke(typeof(BrowsePlayStopAction));
								break;

							case "Previous":
								ActionsManager.Invoke(typeof(BrowsePreviousAction));
								break;
							
							case "PreviousSequence":
								ActionsManager.Invoke(typeof(BrowsePreviousSequenceAction));
								break;

							case "Next":
								ActionsManager.Invoke(typeof(BrowseNextAction));
								break;
							
							case "NextSequence":
								ActionsManager.Invoke(typeof(BrowseNextSequenceAction));
								break;
							
							case "Begin":
								ActionsManager.Invoke(typeof(BrowseBeginAction));
								break;

							case "End":
								ActionsManager.Invoke(typeof(BrowseEndAction));
								break;
							
							case "Goto":
								// Goto moves the browse position to the DateTime carried in the
								// command data.
								ActionsManager.Invoke(typeof(BrowseGotoAction), data.DateTime);
								break;
						}
					}
				}
			});

			return null;
		}
		
		/// <summary>
		/// Feeds a device's reported image times into the current workroom's browse controller. The
		/// device instance is registered first, even when the times are later rejected. The times
		/// must satisfy Previous &lt;= Current &lt;= Next, otherwise they are logged and dropped.
		/// </summary>
		private object PlaybackTimeInformationHandler(Message message, FQID dest, FQID sender)
		{
			if (dest == null) // any playable
			{
				if (_currentWorkroom != null)
				{
					if (message.Data is PlaybackTimeInformationData data) // ReceiveMessage of type PlaybackDeviceInformation
					{
						// The client id comes from the sender's ObjectId when a sender is given,
						// and otherwise from the item's own id.
						Guid clientId = sender != null ? sender.ObjectId : data.Item.ObjectId;
						_currentWorkroom.BrowseController.RegisterDeviceInstanceCheck(data.Item.ObjectId, clientId);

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

						// DateTime.MinValue for the previous image and DateTime.MaxValue for the
						// next one mean "no neighbour" and collapse to the current time. For
						// example, MinValue, T and T+5s become T, T and T+5s.
						DateTime previousTime = data.PreviousTime;
						if (previousTime == DateTime.MinValue)
						{
							previousTime = data.CurrentTime;
						}

						DateTime nextTime = data.NextTime;
						if (nextTime == DateTime.MaxValue)
						{
							nextTime = data.CurrentTime;
						}

						_currentWorkroom.BrowseController.SetBrowseImageTime(data.Item.ObjectId, previousTime, data.CurrentTime, nextTime);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Maps a clear-indicator string to the matching action, either for all cameras in the
		/// selected view or for the selected camera only. Unknown strings and non-string data are
		/// ignored.
		/// </summary>
		private object ClearIndicatorCommandHandler(Message message, FQID dest, FQID source)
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

			return null;
		}

		/// <summary>
		/// Maps an application-control string to a main-window action. The full-screen entries
		/// enter, exit or toggle full screen, and unknown strings are ignored.
		/// </summary>
		private object ApplicationControlCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is string)
			{
				switch ((string)message.Data)
				{
					case "Activate":
						ActionsManager.Invoke(typeof(ActivateAction));
						break;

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
				}
			}

			return null;
		}

		/// <summary>
		/// Runs a multi-window command and returns an FQID only for the open-window commands.
		/// Argument checks throw DRARIVELException, which reaches the sender. Any other exception
		/// is passed to ExceptionHandler, and the result then stays null.
		/// </summary>
		private object MultiWindowCommandHandler(Message message, FQID dest, FQID source)
		{
			object result = null;

			// DRARIVELExceptions are rethrown to the sender as argument errors. Any other exception is
			// reported and the result stays null.
			try
			{
				if (message.Data is MultiWindowCommandData data)
				{
					switch (data.MultiWindowCommand)
					{
						case "CloseAllWindows":
							ActionsManager.Invoke(typeof(MultiWindowCloseAllWindowsAction));
							break;

						case "CloseSelectedWindow":
							{
								if (data.Window == null)
								{
									throw new DRARIVELException("MultiWindowCommand.CloseSelectedWindow: Window must be filled");
								}

								ActionsManager.Invoke(typeof(MultiWindowCloseWindowAction), data.Window.ObjectId.ToString());
							}

							break;

						case "MaximizeWindow":
							// The main-window convention applies here too: a missing Window, an
							// empty id or Kind.Window acts on the main window, and any other id
							// acts on that floating window.
							if ((data.Window == null) || (data.Window.ObjectId == Kind.Window) || (data.Window.ObjectId == Guid.Empty))
							{
								ActionsManager.Invoke(typeof(MaximizeAction));
							}
							else
							{
								ActionsManager.Invoke(typeof(MultiWindowMaximizeFloatingWindowAction), data.Window.ObjectId.ToString());
							}

							break;

						case "MinimizeWindow":
							if ((data.Window == null) || (data.Window.ObjectId == Kind.Window) || (data.Window.ObjectId == Guid.Empty))
							{
								ActionsManager.Invoke(typeof(MinimizeAction));
							}
							else
							{
								ActionsManager.Invoke(typeof(MultiWindowMinimizeFloatingWindowAction), data.Window.ObjectId.ToString());
							}

							break;

						case "OpenFloatingWindow":
							{
								if ((data.View == null) || (data.Window == null))
								{
									throw new DRARIVELException("MultiWindowCommand.OpenFloatingWindow: View and Window must be filled");
								}

								// Screen arrives as the ObjectIdString of an FQID. A missing
								// Screen, or text that is not an integer, leaves 0; for example
								// "2" gives screen 2 and "x" gives 0.
								int screen = 0;
								if (data.Screen != null)
								{
									int.TryParse(data.Screen.ObjectIdString, out screen);
								}

								// The action returns the new window's id as a string. The caller
								// gets a clone of its own Window FQID with that id, or the
								// unchanged clone when the string is empty. A string that is not a
								// Guid makes new Guid throw, and the general catch then reports it
								// with a null result.
								string newWin = (string)ActionsManager.Invoke(typeof(MultiWindowOpenFloatingWindowAction), data.View.ObjectId.ToString(),
									data.X, data.Y, data.Width, data.Height, data.PlaybackSupportedInFloatingWindow, screen);
								FQID returnedWin = data.Window.Clone();
								if (!string.IsNullOrEmpty(newWin))
								{
									returnedWin.ObjectId = new Guid(newWin);
								}

								result = returnedWin;
							}
							break;

						case "OpenFullScreenWindow":
							{
								// Full screen needs an explicit Screen, unlike OpenFloatingWindow,
								// but a Screen id that does not parse still falls back to 0.
								if ((data.View == null) || (data.Window == null) || (data.Screen == null))
								{
									throw new DRARIVELException("MultiWindowCommand.OpenFullScreenWindow: View, Screen and Window must be filled");
								}

								int screen = 0;
								int.TryParse(data.Screen.ObjectIdString, out screen);
								string newWin = (string)ActionsManager.Invoke(typeof(MultiWindowOpenFullScreenWindowAction), data.View.ObjectId.ToString(), screen);
								FQID returnedWin = data.Window.Clone();
								if (!string.IsNullOrEmpty(newWin))
								{
									returnedWin.ObjectId = new Guid(newWin);
								}

								result = returnedWin;
							}
							break;

						case "RestoreWindow":
							if ((data.Window == null) || (data.Window.ObjectId == Kind.Window) || (data.Window.ObjectId == Guid.Empty))
							{
								ActionsManager.Invoke(typeof(RestoreAction));
							}
							else
							{
								ActionsManager.Invoke(typeof(MultiWindowRestoreFloatingWindowAction), data.Window.ObjectId.ToString());
							}

							break;

						case "SetViewInWindow":
							{
								if (data.View == null)
								{
									throw new DRARIVELException("MultiWindowCommand.SetViewInWindow: View must be filled");
								}

								// For the main window, the view is looked up in the
								// ViewGroupManager and set through the global view selection at
								// Application level; a view not found there is ignored. For a
								// floating window, the action sets the displayed view.
								if ((data.Window == null) || (data.Window.ObjectId == Kind.Window) || (data.Window.ObjectId == Guid.Empty))
								{
									Controllers.ApplicationController.IApplicationController ac = Application.ControllerManager.ApplicationController;
									View view = ac.Configuration.ViewGroupManager.GetView(data.View.ObjectId.ToString());
									if (view != null)
									{
										ac.GlobalViewSelection.SelectedViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Application);
									}
								}
								else
								{
									ActionsManager.Invoke(typeof(MultiWindowSetDisplayedViewAction), data.Window.ObjectId.ToString(), data.View.ObjectId.ToString());
								}
							}

							break;

						// Works also when the main window is active (which it is normally).
						case "SetNextViewInWindow":
							ActionsManager.Invoke(typeof(NextViewAction));
							break;

						// Works also when the main window is active (which it is normally).
						case "SetPreviousViewInWindow":
							ActionsManager.Invoke(typeof(PreviousViewAction));
							break;

						case "SetWindowLocation":
							{
								if (data.Window == null)
								{
									throw new DRARIVELException("MultiWindowCommand.SetWindowLocation: Window must be filled");
								}

								ActionsManager.Invoke(typeof(MultiWindowSetFloatingWindowLocationAction), data.Window.ObjectId.ToString(), data.X, data.Y);
							}

							break;

						case "SetWindowSize":
							{
								if (data.Window == null)
								{
									throw new DRARIVELException("MultiWindowCommand.SetWindowLocation: Window must be filled");
								}

								ActionsManager.Invoke(typeof(MultiWindowSetFloatingWindowSizeAction), data.Window.ObjectId.ToString(), data.Width, data.Height);
							}

							break;

						case "SelectWindow":
							// A missing Window passes Guid.Empty to SelectWindow.
							_controllerManager.MultiWindowController.SelectWindow(data.Window != null ? data.Window.ObjectId : Guid.Empty);
							break;

						case "LinkWindow":
							// Only a Window id equal to Kind.Window is rejected here. SetLink then
							// ignores any id that does not resolve to a detached window.
							if ((data.Window == null) || (data.Window.ObjectId == Kind.Window))
							{
								throw new DRARIVELException("MultiWindowCommand.LinkWindow: Window must be filled with an id for a floating window");
							}

							SetLink(data.Window.ObjectId, true);
							break;

						case "UnlinkWindow":
							if ((data.Window == null) || (data.Window.ObjectId == Kind.Window))
							{
								throw new DRARIVELException("MultiWindowCommand.UnlinkWindow: Window must be filled with an id for a floating window");
							}

							SetLink(data.Window.ObjectId, false);
							break;
					}
				}
			}
			catch (DRARIVELException)
			{
				throw;
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("MultiWindowCommandHandler", ex);
			}

			return result;
		}

		/// <summary>
		/// Only detached window managers have a link flag. The main window, or an id that resolves
		/// to no window (null fails the is test), is left unchanged.
		/// </summary>
		private void SetLink(Guid windowGuid, bool linked)
		{
			IWindowManager windowManager = _controllerManager.MultiWindowController.GetWindowManager(windowGuid);
			if (windowManager is IDetachedWindowManager)
			{
				((IDetachedWindowManager)windowManager).IsLinkedWindow = linked;
			}
		}

		/// <summary>
		/// Moves the target camera to absolute pan, tilt and zoom values. All three values are
		/// passed through, including NaN, but the common Speed is set only on axes that are not
		/// NaN, so a NaN axis carries no speed. The camera is the destination, or the selected view
		/// item's camera when there is no destination.
		/// </summary>
		private object PTZMoveAbsoluteCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is PTZMoveAbsoluteCommandData data)
			{
				Shared.ServerAPI.Camera camera = GetCamera(dest);
				if (camera != null)
				{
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

					_controllerManager.ServerCommandController.AsyncPtzMoveAbsolute(camera.DeviceId, args, data.AllowRepeats);
				}
			}

			return null;
		}

		/// <summary>
		/// Always returns a PTZGetAbsoluteRequestData, never null. When no camera resolves or the
		/// server reports no position, its pan, tilt and zoom stay at the values a new instance
		/// holds.
		/// </summary>
		private object PTZGetAbsoluteRequestHandler(Message message, FQID dest, FQID source)
		{
			PTZGetAbsoluteRequestData data = new PTZGetAbsoluteRequestData();

			Shared.ServerAPI.Camera camera = GetCamera(dest);

			if (camera != null)
			{
				IPTZArgs ptzPosition = _controllerManager.ServerCommandController.PTZGetAbsolutePosition(camera.DeviceId);
				if (ptzPosition != null)
				{
					data.Pan = ptzPosition.Pan;
					data.Tilt = ptzPosition.Tilt;
					data.Zoom = ptzPosition.Zoom;
				}
			}

			return data;
		}

		/// <summary>
		/// Sends the data string as a camera driver command prefixed with "CGI:GET:", so "abc" goes
		/// out as "CGI:GET:abc". It needs an explicit destination, unlike the PTZ handlers that
		/// fall back to the selected camera. The focus values set on args are sent along with the
		/// command.
		/// </summary>
		private object CameraCommandGetCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is string)
			{
				string command = (string)message.Data;

				Shared.ServerAPI.Camera camera = GetCamera(dest);

				if (camera != null && dest != null)
				{
					IPTZArgs args = new PTZArgs();

					args.SetMovement("focus", 0.0);
					args.SetSpeed("focus", 0.0);
					args.SetAuto("focus", true);

					_controllerManager.ServerCommandController.AsyncPtzSendDriverCommand(camera.DeviceId, args, "CGI:GET:" + command);
				}
			}

			return null;
		}

		/// <summary>
		/// Same as CameraCommandGetCommandHandler, except the prefix is "CGI:POST:", so the data
		/// string is sent as a POST-type driver command.
		/// </summary>
		private object CameraCommandPostCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is string)
			{
				string command = (string)message.Data;

				Shared.ServerAPI.Camera device = GetCamera(dest);

				if (device != null && dest != null)
				{
					IPTZArgs args = new PTZArgs();

					args.SetMovement("focus", 0.0);
					args.SetSpeed("focus", 0.0);
					args.SetAuto("focus", true);

					_controllerManager.ServerCommandController.AsyncPtzSendDriverCommand(device.DeviceId, args, "CGI:POST:" + command);
				}
			}

			return null;
		}

		/// <summary>
		/// Maps a lens command string to PTZ arguments on one named axis. Brightness, gain, iris
		/// and shutter use a relative move of -1, 0 for reset or +1, at speed 1. Focus uses a
		/// continuous move start with auto focus off. Unknown strings send nothing.
		/// </summary>
		private object LensCommandHandler(Message message, FQID dest, FQID source)
		{
			if ((message.Data != null) && message.Data is string)
			{
				string command = (string)message.Data;

				Shared.ServerAPI.Camera camera = GetCamera(dest);

				if (camera != null)
				{
					Guid deviceId = camera.DeviceId;

					IPTZArgs args = new PTZArgs();

					switch (command)
					{
						case "BrightnessDown":
							args.SetMovement("brightness", -1.0);
							args.SetSpeed("brightness", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "BrightnessReset":
							args.SetMovement("brightness", 0.0);
							args.SetSpeed("brightness", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "BrightnessUp":
							args.SetMovement("brightness", 1.0);
							args.SetSpeed("brightness", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						// FocusAuto sends zero movement and zero speed with auto on, turning focus
						// control over to the camera.
						case "FocusAuto":
							args.SetMovement("focus", 0.0);
							args.SetSpeed("focus", 0.0);
							args.SetAuto("focus", true);

							_controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
							break;

						// For focus, "Down" moves +1 and "Up" moves -1, the opposite sign from the
						// other lens axes. Each plain and "Start" variant sends identical
						// arguments.
						case "FocusDown":
							args.SetMovement("focus", 1);
							args.SetSpeed("focus", 1.0);
							args.SetAuto("focus", false);

							_controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
							break;

						case "FocusDownStart":
							args.SetMovement("focus", 1);
							args.SetSpeed("focus", 1.0);
							args.SetAuto("focus", false);

							_controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
							break;

						// FocusStop is a move start with zero movement and zero speed, with auto
						// focus left off.
						case "FocusStop":
							args.SetMovement("focus", 0.0);
							args.SetSpeed("focus", 0.0);
							args.SetAuto("focus", false);

							_controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
							break;

						case "FocusUp":
							args.SetMovement("focus", -1);
							args.SetSpeed("focus", 1.0);
							args.SetAuto("focus", false);

							_controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
							break;

						case "FocusUpStart":
							args.SetMovement("focus", -1);
							args.SetSpeed("focus", 1.0);
							args.SetAuto("focus", false);

							_controllerManager.ServerCommandController.AsyncPtzMoveStart(deviceId, args);
							break;

						case "GainDown":
							args.SetMovement("gain", -1.0);
							args.SetSpeed("gain", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "GainReset":
							args.SetMovement("gain", 0.0);
							args.SetSpeed("gain", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "GainUp":
							args.SetMovement("gain", 1.0);
							args.SetSpeed("gain", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "IrisDown":
							args.SetMovement("iris", -1.0);
							args.SetSpeed("iris", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "IrisReset":
							args.SetMovement("iris", 0.0);
							args.SetSpeed("iris", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "IrisUp":
							args.SetMovement("iris", 1.0);
							args.SetSpeed("iris", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "ShutterDown":
							args.SetMovement("shutter", -1.0);
							args.SetSpeed("shutter", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "ShutterReset":
							args.SetMovement("shutter", 0.0);
							args.SetSpeed("shutter", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;

						case "ShutterUp":
							args.SetMovement("shutter", 1.0);
							args.SetSpeed("shutter", 1.0);

							_controllerManager.ServerCommandController.AsyncPtzMoveRelative(deviceId, args, null, true);
							break;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Centres the camera on a point given in a RefWidth by RefHeight reference frame. With an
		/// explicit destination it always runs. Without one, it runs only when the main window's
		/// selected workspace is in Normal state and live, and the selected view item is not in
		/// async browse mode. Data must be PTZCenterCommandData, because it is cast directly.
		/// </summary>
		private object PTZCenterCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data != null)
			{
				Shared.ServerAPI.Camera camera = GetCamera(dest);
				if (camera != null)
				{
					PTZCenterCommandData data = (PTZCenterCommandData)message.Data;
					if (dest != null)
					{
						ExecuteCameraPtzCenterAction(camera, data);
					}
					else
					{
						IWorkSpaceController workSpaceController = _controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom.WorkSpaceController;

						if ((workSpaceController.WorkSpaceState == WorkSpaceState.Normal) && workSpaceController.IsLive && (!IsViewItemInAsyncBrowseMode(ViewSelection.SelectedViewItem)))
						{
							ExecuteCameraPtzCenterAction(camera, data);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Same gating as PTZCenterCommandHandler, but zooms to a rectangle given by Left, Top,
		/// Right and Bottom in the RefWidth by RefHeight frame.
		/// </summary>
		private object PTZRectangleCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data != null)
			{
				Shared.ServerAPI.Camera camera = GetCamera(dest);
				if (camera != null)
				{
					PTZRectangleCommandData data = (PTZRectangleCommandData)message.Data;
					if (dest != null)
					{
						ExecuteCameraPtzRectangleAction(camera, data);
					}
					else
					{
						IWorkSpaceController workSpaceController = _controllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.SelectedWorkroom.WorkSpaceController;

						if ((workSpaceController.WorkSpaceState == WorkSpaceState.Normal) && workSpaceController.IsLive && (!IsViewItemInAsyncBrowseMode(ViewSelection.SelectedViewItem)))
						{
							ExecuteCameraPtzRectangleAction(camera, data);
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Maps a direction string to its PTZ move action. The destination's ObjectId, or null, is
		/// passed together with a flag that is true only when a destination was given. A non-string
		/// or unknown direction invokes nothing.
		/// </summary>
		private object PTZMoveCommandHandler(Message message, FQID dest, FQID source)
		{
			IAction action = null;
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
				ActionsManager.Invoke(action, dest?.ObjectId, dest?.ObjectId != null);
			}

			return null;
		}

		/// <summary>
		/// Starts continuous PTZ movement in one of two formats. PTZMoveStartCommandData gives
		/// signed per-axis amounts: each sign becomes a direction of -1, 0 or +1, and the axis
		/// speed is the absolute value of amount times Speed. For example, Pan -0.5 with Speed 0.8
		/// gives direction -1 and speed 0.4, while Tilt 0 gives direction 0 and speed 0.
		/// PTZMoveStartCommandData2 passes its directions and speeds through unchanged.
		/// </summary>
		private object PTZMoveStartCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data != null)
			{
				Shared.ServerAPI.Camera camera = GetCamera(dest);
				if (camera != null)
				{
					if (message.Data is PTZMoveStartCommandData data)
					{
						IPTZArgs args = new PTZArgs();
						args.Pan = 0;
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

						args.Zoom = 0;
						if (data.Zoom < 0)
						{
							args.Zoom = -1.0;
						}
						else if (data.Zoom > 0)
						{
							args.Zoom = 1.0;
						}

						args.ZoomSpeed = Math.Abs(data.Zoom * data.Speed);

						_controllerManager.ServerCommandController.AsyncPtzMoveStart(camera.DeviceId, args);
					}
					else if (message.Data is PTZMoveStartCommandData2 data2)
					{
						IPTZArgs args = new PTZArgs();
						args.Pan = data2.Pan;
						args.PanSpeed = data2.PanSpeed;
						args.Tilt = data2.Tilt;
						args.TiltSpeed = data2.TiltSpeed;
						args.Zoom = data2.Zoom;
						args.ZoomSpeed = data2.ZoomSpeed;

						_controllerManager.ServerCommandController.AsyncPtzMoveStart(camera.DeviceId, args);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Stops PTZ movement on the destination camera, or on the selected view item's camera when
		/// there is no destination. Nothing is sent when neither resolves to a known camera.
		/// </summary>
		private object PTZMoveStopCommandHandler(Message message, FQID dest, FQID source)
		{
			Shared.ServerAPI.Camera camera = GetCamera(dest);
			if (camera != null)
			{
				_controllerManager.ServerCommandController.AsyncPtzMoveStop(camera.DeviceId);
			}

			return null;
		}

		/// <summary>
		/// Asks timelines to refresh one camera by raising the system-information-changed event
		/// with just that camera id. The event is reached through the concrete
		/// ApplicationController. A null RelatedFQID is ignored.
		/// </summary>
		private object RefreshTimeLineHandler(Message message, FQID dest, FQID source)
		{
			if (message.RelatedFQID != null)
			{
				Guid[] camIds = new Guid[] { message.RelatedFQID.ObjectId };
				((Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).FireSystemInformationChangedEvent(camIds);
			}

			return null;
		}

		/// <summary>
		/// Sends a driver command to the destination device and answers later with a DriverResponse
		/// message, posted with PostMessage, that carries the caller's SyncObject. A reply counts
		/// as success when it is not null and does not start with "ERROR". For example, "ERROR:
		/// busy" yields Success false, an empty Response and that text as ErrorText.
		/// </summary>
		private object DriverCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is DriverCommandData data && dest != null)
			{
				// The command data is passed as the callback state, so the callback gets it back
				// and can copy its SyncObject into the response.
				_controllerManager.ServerCommandController.AsyncSendDriverCommandWithResponse(dest.ObjectId, data.Command, data.Parameter, 
					(string response, object callBackData) =>
				    {
					    if (callBackData is DriverCommandData driverCommandData)
					    {
						    bool success = response != null && !response.StartsWith("ERROR");
						    EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverResponse,
							    new DriverResponseData()
							    {
								    Response = success ? response : string.Empty,
								    SyncObject = driverCommandData.SyncObject,
								    Success = success,
								    ErrorText = success ? string.Empty : response
							    }));
					    }
				    }, data);
			}
			else
			{
				// Missing data or a missing destination is answered at once with a failed
				// response. The SyncObject is still copied when the data is a DriverCommandData.
				EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverResponse,
					new DriverResponseData()
					{
						Response = null,
						SyncObject = (message.Data as DriverCommandData)?.SyncObject,
						Success = false,
						ErrorText = "Incorrect arguments"
					}));
			}

			return null;
		}

		/// <summary>
		/// Shows a toast built from the message data. Data that is not a supported toast type
		/// yields null from CreateToast, and nothing is shown.
		/// </summary>
		private object ToastShowCommandHandler(Message message, FQID dest, FQID source)
		{
			ToastBase toast = CreateToast(message.Data as SmartClientToastData);

			if (toast != null)
			{
				_controllerManager.ApplicationController.ToastManager.AddToast(toast);
			}

			return null;
		}

		/// <summary>
		/// Builds a toast only for SmartClientTextToastData; a null value or any other subtype
		/// returns null. A negative Toast_FixedToastDurationSeconds keeps the sender's Duration,
		/// and a value of zero or more overrides it, so 5 shows every toast for 5 seconds. The
		/// dismissed, activated and expired callbacks call the sender's delegates, when set, with
		/// the toast data.
		/// </summary>
		private static ToastBase CreateToast(SmartClientToastData toastData)
		{
			if (toastData == null)
			{
				return null;
			}

			TimeSpan timeout = Shared.ClientApplicationConfiguration.Toast_FixedToastDurationSeconds < 0
				? toastData.Duration
				: TimeSpan.FromSeconds(Shared.ClientApplicationConfiguration.Toast_FixedToastDurationSeconds);

			if (toastData is SmartClientTextToastData textToastData)
			{
				return new TextToast(textToastData.Id, timeout,
					() => { textToastData.Dismissed?.Invoke(textToastData); },
					() => { textToastData.Activated?.Invoke(textToastData); },
					() => { textToastData.Expired?.Invoke(textToastData); },
					textToastData.Icon, textToastData.PrimaryText, textToastData.SecondaryText, textToastData.CountText);
			}

			return null;
		}

		/// <summary>
		/// Removes the toast whose id arrives as a Guid in Data; data of any other type is ignored.
		/// </summary>
		private object ToastHideCommandHandler(Message message, FQID dest, FQID source)
		{
			if (message.Data is Guid data)
			{
				_controllerManager.ApplicationController.ToastManager.RemoveToast(data);
			}

			return null;
		}

		/// <summary>
		/// Adds device time intervals to the export list. Each FQID is resolved to a device by its
		/// ObjectId, and each interval is converted to UTC first. Data of the wrong type is logged
		/// and ignored.
		/// </summary>
		private object AddToExportHandler(Message message, FQID destination, FQID sender)
		{
			if (!(message.Data is AddToExportCommandData addToExportData))
			{
				EnvironmentManager.Instance.Log(true, "AddToExportHandler", string.Format("Message data for {0} needs to be of type {1}", nameof(MessageId.SmartClient.AddToExportCommand), typeof(AddToExportCommandData)));
				return null;
			}

			Shared.ServerAPI.IServerConfiguration serverConfig = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
			List<(Device, Platform.Util.TimeInterval)> itemsToAdd = new List<(Device, Platform.Util.TimeInterval)>();
			foreach ((FQID, Platform.Util.TimeInterval) item in addToExportData.ItemsToExport)
			{
				var device = serverConfig.GetDevice(item.Item1.ObjectId);
				itemsToAdd.Add((device, item.Item2.ToUniversalTime()));
			}

			// Materialized once with ToList, so the three toast helpers below all work on the same
			// results.
			List<AddToExportResult> results = _controllerManager.ApplicationController.ExportManager.AddToExport(itemsToAdd).ToList();

			// Toasts are shown only on request; success and already-added toasts can navigate to
			// the export workspace, and permission-denied toasts cannot.
			if (addToExportData.ShowConfirmationToasts)
			{
				ExportResultsNotificationHelper.ShowSuccessToasts(results, _controllerManager, null, _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace);
				ExportResultsNotificationHelper.ShowAlreadyAddedToasts(results, _controllerManager, null, _controllerManager.ApplicationController.ExportManager.NavigateToExportWorkSpace);
				ExportResultsNotificationHelper.ShowPermissionDeniedToasts(results, _controllerManager);
			}

			return null;
		}

		/// <summary>
		/// Opens the camera picker, pre-filled from a list of camera id strings. Each string is
		/// parsed with Guid.Parse, which throws on text that is not a Guid. The mapping is lazy and
		/// runs only when the action enumerates it, and null Data passes null. The reply is the
		/// chosen cameras' device ids as strings, also lazy, or null when the action returns no
		/// camera sequence.
		/// </summary>
		private object ShowCameraPicker(Message message, FQID destination, FQID sender)
		{
			IEnumerable<string> camArr = message.Data as IEnumerable<string>;

			IEnumerable<Shared.ServerAPI.Camera> cams = camArr?.Select(c => _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(Guid.Parse(c)));

			var actionResult = ActionsManager.Invoke(typeof(ShowEvidenceLockCameraSelectorAction), cams);
			if (!(actionResult is IEnumerable<Shared.ServerAPI.Camera> camsChosen))
				return null;
			return camsChosen.Select(c => c.DeviceId.ToString());
		}

		/// <summary>
		/// The action must return a bool, because the cast has no fallback; the bool is returned
		/// boxed as the reply.
		/// </summary>
		private object EnablePlaybackTimelineSelectionModeAndDisplayToast(Message message, FQID destination, FQID sender)
		{
			var result = (bool)ActionsManager.Invoke(typeof(EnablePlaybackTimelineSelectionModeAndDisplayToastAction));

			return result;
		}

		/// <summary>
		/// Same contract as the enable handler: the action's bool result is cast and returned as
		/// the reply.
		/// </summary>
		private object DisablePlaybackTimelineSelectionMode(Message message, FQID destination, FQID sender)
		{
			return (bool)ActionsManager.Invoke(typeof(DisablePlaybackTimelineSelectionModeAction));
		}

		/// <summary>
		/// Returns the action's result only when it is a sequence of Guids, and otherwise null.
		/// </summary>
		private object GetCheckedCamerasFromViewItems(Message message, FQID destination, FQID sender)
		{
			var actionResult = ActionsManager.Invoke(typeof(GetCheckedCamerasFromViewItemsAction));

			return actionResult as IEnumerable<Guid>;
		}

		/// <summary>
		/// True only when the item's main-window content holder is a CameraContentHolder in async
		/// browse mode. Every other content reports false.
		/// </summary>
		private bool IsViewItemInAsyncBrowseMode(ViewItemBase viewItem)
		{
			bool asyncBrowseMode = false;

			if (viewItem.GetMainWindowContentHolder() is CameraContentHolder cameraContentHolder)
			{
				asyncBrowseMode = cameraContentHolder.AsyncBrowseMode;
			}

			return asyncBrowseMode;
		}

		/// <summary>
		/// The reference size and centre point are forwarded unchanged, together with the zoom
		/// value.
		/// </summary>
		private void ExecuteCameraPtzCenterAction(Shared.ServerAPI.Camera device, PTZCenterCommandData data)
		{
			_controllerManager.ServerCommandController.AsyncPtzCenter(device.DeviceId, data.RefWidth, data.RefHeight, data.CenterX, data.CenterY, data.Zoom);
		}

		/// <summary>
		/// The reference size and rectangle corners are forwarded unchanged.
		/// </summary>
		private void ExecuteCameraPtzRectangleAction(Shared.ServerAPI.Camera device, PTZRectangleCommandData data)
		{
			_controllerManager.ServerCommandController.AsyncPtzRectangle(device.DeviceId, data.RefWidth, data.RefHeight, data.Left, data.Top, data.Right, data.Bottom);
		}

		/// <summary>
		/// Resolves the target camera from the destination's ObjectId, or from the globally
		/// selected view item when there is no destination. When neither yields an id, Guid.Empty
		/// is looked up. System information must be loaded, because it is dereferenced for the
		/// lookup.
		/// </summary>
		private Shared.ServerAPI.Camera GetCamera(FQID dest)
		{
			Guid cameraId = Guid.Empty;

			if (dest != null)
			{
				cameraId = dest.ObjectId;
			}
			else
			{
				cameraId = GetViewItemCameraId(_controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem);
			}

			return _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
		}

		/// <summary>
		/// Non-camera items and a missing system information both give Guid.Empty. Otherwise it
		/// prefers the item's CameraId and falls back to DefaultCameraId, the same preference as
		/// GetActiveCameraFQID.
		/// </summary>
		private Guid GetViewItemCameraId(ViewItemBase viewItem)
		{
			Guid cameraId = Guid.Empty;

			if (viewItem is CameraViewItem && _controllerManager.ApplicationController.SystemInformation != null)
			{
				// Determine Camera selected for current viewitem
				cameraId = ((CameraViewItem)viewItem).CameraId;

				if (cameraId == Guid.Empty)
				{
					cameraId = ((CameraViewItem)viewItem).DefaultCameraId;
				}
			}

			return cameraId;
		}

		/// <summary>
		/// Builds the TargetDevices metadata as XML. The document is written into memory, parsed
		/// back, and the inner XML of the root is returned, so the result is a targetDevices
		/// element without the rootUnused wrapper or XML declaration. A null array gives an empty
		/// list. Any exception is reported and an empty string is returned.
		/// </summary>
		private string BuildEventMetaData(FQID[] cameraFQID, FQID[] groupFQID)
		{
			try
			{
				using (MemoryStream ms = new MemoryStream())
				{
					XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.UTF8);
					// The element name differs by server type: "deviceIds" for MeltaLioExpert and
					// "devicesIds" otherwise. The receiving server expects its own spelling.
					bool XpPlus = _controllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == ServerTypes.MeltaLioExpert;
					xtw.WriteStartDocument(true);
					xtw.WriteStartElement("rootUnused");
					xtw.WriteStartElement("targetDevices");
					if (XpPlus)
					{
						// The device list element is spelled "deviceIds" only when the login
						// server type is MeltaLioExpert, and "devicesIds" for every other server
						// type.
						xtw.WriteStartElement("deviceIds");
					}
					else
					{
						xtw.WriteStartElement("devicesIds");
					}
					if (cameraFQID != null)
					{
						// One deviceId element per FQID, holding its ObjectId; for example,
						// cameras G1 and G2 give two deviceId children in that order.
						foreach (FQID deviceId in cameraFQID)
						{
							xtw.WriteElementString("deviceId", deviceId.ObjectId.ToString());
						}
					}
					// Closes the device list; the three end calls below close deviceGroupIds,
					// targetDevices and rootUnused in that order.
					xtw.WriteEndElement();
					xtw.WriteStartElement("deviceGroupIds");
					if (groupFQID != null)
					{
						foreach (FQID deviceGroupId in groupFQID)
						{
							xtw.WriteElementString("deviceGroupId", deviceGroupId.ObjectId.ToString());
						}
					}
					xtw.WriteEndElement();
					xtw.WriteEndElement();
					xtw.WriteEndElement();
					xtw.WriteEndDocument();
					// Flushed so the stream holds the complete document before it is rewound and
					// loaded.
					xtw.Flush();
					// Rewound to the start; without this, Load would read from the end of the
					// stream.
					ms.Position = 0;
					XmlDocument doc = new XmlDocument();
					doc.Load(ms);
					xtw.Close();
					// InnerXml of the root element returns only its children, which is why the
					// root is named rootUnused.
					return doc.DocumentElement.InnerXml;
				}
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("BuildEventMetadata", ex);
			}

			return "";
		}

    }
}
