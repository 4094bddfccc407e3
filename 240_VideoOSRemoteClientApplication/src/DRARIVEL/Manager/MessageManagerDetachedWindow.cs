/*
 * Forwards a detached window's selection, workspace and playback events to platform listeners as
 * `EnvironmentManager` messages. `Init` subscribes to the multi-window controller, to this
 * window's view selection and to its workroom controller. It then replays the current view, view
 * item and workroom, so listeners start with the present state. View, camera, workspace and mode
 * indications go to the window FQID, while browse events from the current workroom's browse
 * controller go to the playback FQID. The current workroom and the selected camera view item are
 * swapped by detaching from the old one before attaching to the new one, and `Dispose` runs
 * `Close` once to detach what was attached.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Detached window manager for window communication
    /// </summary>
    internal class MessageManagerDetachedWindow : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Source of the view selection and the workroom controller, and of the controller manager
        /// cached below.
        /// </summary>
        [NotNull]
        private readonly IDetachedWindowManager _windowManager;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        /// <summary>
        /// Destination of the playback indications built by the browse-controller handlers.
        /// </summary>
        [NotNull]
        private readonly FQID _playbackFQID;
        /// <summary>
        /// Destination of the selection, workspace and mode messages, and also the id compared
        /// against the globally selected window to decide whether this window's selection is
        /// re-announced.
        /// </summary>
        [NotNull]
        private readonly FQID _windowFQID;

        /// <summary>
        /// Currently active workroom
        /// </summary>
        [CanBeNull]
        private ITabWorkroom _currentWorkroom;

        /// <summary>
        /// The selected camera view item
        /// </summary>
        private CameraViewItem _selectedCameraViewItem;

        /// <summary>
        /// Set by the first disposing call, so `Close` and its unsubscriptions run once.
        /// </summary>
        private bool _disposed;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        internal MessageManagerDetachedWindow([NotNull] IDetachedWindowManager windowManager, [NotNull] FQID playbackControllerFQID, [NotNull] FQID windowFQID)
        {
            // The checks run before any field is set, because the constructor reads
            // `windowManager.ControllerManager` right after them.
            windowManager.NullCheck(nameof(windowManager));
            playbackControllerFQID.NullCheck(nameof(playbackControllerFQID));
            windowFQID.NullCheck(nameof(windowFQID));

            _windowManager = windowManager;
            _controllerManager = _windowManager.ControllerManager;
            _playbackFQID = playbackControllerFQID;
            _windowFQID = windowFQID;
        }

        /// <summary>
        /// Gets the active (detached) window view selector.
        /// </summary>
        [NotNull]
        private IWindowViewSelection ViewSelection => _windowManager.WindowViewSelection;

        /// <summary>
        /// Subscriptions happen here, not in the constructor, so `Init` is called after
        /// construction and before `Dispose`. Handlers are attached before the replay below, so a
        /// change raised after this point still reaches the listeners.
        /// </summary>
        internal void Init()
        {
            _controllerManager.MultiWindowController.SelectedWindowChangedEvent += MultiWindowController_SelectedWindowChangedEvent;
            ViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChangedEvent;
            ViewSelection.SelectedViewItemChanged += ViewSelector_SelectedViewItemChangedEvent;

            _windowManager.WorkroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
            // The current view is replayed through the same handler a real change uses; without a
            // selected view nothing is sent here.
            if (ViewSelection.SelectedView != null)
            {
                ViewSelector_SelectedViewChangedEvent(this, EventArgs.Empty);
            }
            if (ViewSelection.SelectedViewItem != null)
            {
                // The current item is wrapped in new event args so the normal path runs. That path
                // also attaches to the item's `CameraIdChangedEvent` and sends the camera and
                // view-item indications.
                ViewSelector_SelectedViewItemChangedEvent(this, new SelectedViewItemChangedEventArgs(ViewSelection.SelectedViewItem));
            }

            // Passing null as the old workroom means nothing is detached. The selected workroom is
            // then attached and its shown-workspace and workspace-state indications are sent.
            SwitchWorkroom(_windowManager.WorkroomController.SelectedWorkroom, null);
        }

        private void MultiWindowController_SelectedWindowChangedEvent(object sender, SelectedWindowChangedEventArgs e)
        {
            // Acts only when the globally selected window is this detached window. Its view and
            // view item are then re-sent, so listeners see this window's selection once it becomes
            // the selected one.
            if (_controllerManager.ApplicationController.GlobalViewSelection.SelectedWindowManager.WindowId == _windowFQID.ObjectId)
            {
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

        private void ViewSelector_SelectedViewItemChangedEvent(object sender, SelectedViewItemChangedEventArgs e)
        {
            // Re-targets the camera-id subscription first, so later camera changes on the new item
            // are reported, and clears it when the new item is not a camera item.
            SubscribeToCameraIdChanged(sender, e);
            var selectedCameraFQID = GetSelectedCameraFQID();

            // Sent even when the FQID is null, which tells listeners that no resolvable camera is
            // selected.
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, selectedCameraFQID), null, _windowFQID);

            // An item without a parent gets no view-item indication, because its FQID needs the
            // parent id.
            if (e.ViewItem != null && e.ViewItem.Parent != null)
            {
                // Built on the current site's server id, with the parent's id as parent and the
                // item's own id as object id.
                var viewItemFQID = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId,
                    e.ViewItem.Parent.Id,
                    e.ViewItem.Id,
                    FolderType.No,
                    Kind.ViewItemInstance);

                EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedViewItemChangedIndication, viewItemFQID), null, _windowFQID);
            }
        }

        /// <summary>
        /// Gets the FQID of the selected camera
        /// </summary>
        /// <returns>Returns null in case that no camera is selected or the camera resp. the camera's recorder is unknown to the client (might be in a different site).</returns>
        private FQID GetSelectedCameraFQID()
        {
            // Reads the selection from the view selection itself rather than from event args, so
            // the camera-id handler can reuse this method.
            var cameraViewItem = ViewSelection.SelectedViewItem as CameraViewItem;
            // `&&` binds tighter than `||`, so null is returned for no item, a non-camera item, or
            // a camera item whose `CameraId` and `DefaultCameraId` are both empty.
            if (ViewSelection.SelectedViewItem == null || cameraViewItem == null || cameraViewItem.CameraId == Guid.Empty && cameraViewItem.DefaultCameraId == Guid.Empty)
            {
                return null;
            }

            // An explicit `CameraId` wins. For example, `CameraId` empty with `DefaultCameraId`
            // set resolves to the default; both set resolves to `CameraId`.
            var uid = cameraViewItem.CameraId != Guid.Empty ? cameraViewItem.CameraId : cameraViewItem.DefaultCameraId;
            // Null when the server configuration does not know the id, which ends in the null
            // return below.
            var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(uid);
            if (camera != null)
            {
                var recorder = camera.Recorder;
                if (recorder != null)
                {
                    // The server id combines the recorder type with the scheme, host and port of
                    // the recorder's web server URI and the recorder id. The camera's device id
                    // becomes the object id and the recorder id the parent id.
                    var result = new FQID(
                        new ServerId(ConfigurationAsync.IdentifyRecorderType(recorder), recorder.WebServerUri.Scheme, recorder.WebServerUri.Host, recorder.WebServerUri.Port, recorder.RecorderId))
                        {
                            ObjectId = camera.DeviceId,
                            ParentId = recorder.RecorderId,
                            Kind = Kind.Camera
                        };
                    return result;
                }
            }

            return null;
        }

        private void ViewSelector_SelectedViewChangedEvent(object sender, EventArgs e)
        {
            // The item stays null unless one of the two branches below recognises the view; the
            // message is sent either way.
            var view = ViewSelection.SelectedView;
            SCViewAndLayoutItem item = null;
            if (view != null)
            {
                // A view found in the configured view groups keeps its parent, and the
                // `Configuration` null check guards that lookup. A view that is only the current
                // workspace's attached view is sent with a null parent instead.
                if (_controllerManager.ApplicationController.Configuration != null && _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(view.FullNameId) != null)
                {
                    // The selection is a configured view
                    item = new SCViewAndLayoutItem(view.Parent, view);
                }
                else if (_currentWorkroom?.WorkSpaceController.WorkSpaceItem.AttachedView?.Id == view.Id)
                {
                    // The selection belongs to the "empty" workspace
                    item = new SCViewAndLayoutItem(null, view);
                }
            }
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedViewChangedIndication, item), null, _windowFQID);
        }

        /// <summary>
        /// Updates the internal camera view item reference (so the windows can know the selected camera view item).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectedViewItemChangedEventArgs" /> instance containing the event data.</param>
        private void SubscribeToCameraIdChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            // Detaches from the previously selected item before replacing it, so an item no longer
            // selected does not keep triggering camera indications.
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;
            }

            // Any non-camera item, or a null one, leaves the field null with no subscription.
            var newItem = e.ViewItem as CameraViewItem;
            if (newItem != null)
            {
                _selectedCameraViewItem = newItem;
                _selectedCameraViewItem.CameraIdChangedEvent += CameraViewItem_CameraIdChangedEvent;
            }
            else
            {
                _selectedCameraViewItem = null;
            }
        }

        private void CameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            // Recomputes from the current selection instead of using the sender, so a cleared or
            // unknown camera id sends a null FQID.
            var selectedCameraFQID = GetSelectedCameraFQID();

            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.SelectedCameraChangedIndication, selectedCameraFQID), null, _windowFQID);
        }

        private void Close()
        {
            // Undoes each subscription that `Init` and the selection handlers made, in the reverse
            // direction.
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;
            }

            _controllerManager.MultiWindowController.SelectedWindowChangedEvent -= MultiWindowController_SelectedWindowChangedEvent;
            ViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChangedEvent;
            ViewSelection.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChangedEvent;

            _windowManager.WorkroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
            // Passing null as the new workroom detaches the current workroom's handlers and clears
            // `_currentWorkroom` without sending any indication.
            SwitchWorkroom(null, _currentWorkroom);
        }

        private void SubscribeBrowseController(ITabWorkroom workroom)
        {
            // Browse events are attached only while the workspace is in live or playback.
            // `UnsubscribeBrowseController` tests the same property before detaching.
            if (workroom.WorkSpaceController.IsLiveOrPlayback)
            {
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

        private void UnsubscribeBrowseController(ITabWorkroom workroom)
        {
            if (workroom.WorkSpaceController.IsLiveOrPlayback)
            {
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
        /// Detaches the old workroom before attaching the new one, and `_currentWorkroom` is null
        /// in between. A null new workroom leaves it null.
        /// </summary>
        private void SwitchWorkroom(ITabWorkroom newWorkroom, ITabWorkroom oldWorkroom)
        {
            if (oldWorkroom != null)
            {
                UnsubscribeBrowseController(oldWorkroom);
                oldWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                oldWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;

                _currentWorkroom = null;
            }

            if (newWorkroom != null)
            {
                _currentWorkroom = newWorkroom;
                _currentWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                _currentWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;
                SubscribeBrowseController(newWorkroom);
                // After attaching, the shown-workspace and workspace-state indications are sent,
                // so listeners learn about the newly active workroom at once.
                SendShownWorkSpaceChangedIndication(_currentWorkroom);
                SendWorkSpaceStateChangedIndication();
            }
        }

        private void SendShownWorkSpaceChangedIndication(ITabWorkroom workroom)
        {
            // The item may be null, and the message then carries a null FQID and a null related
            // object.
            VideoOS.Platform.Item item = SCClientControl.GetDrarivelWorkSpaceItem(workroom.WorkSpaceItem);
            FQID wu = item == null ? null : item.FQID;
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.ShownWorkSpaceChangedIndication, wu, item), null, _windowFQID);
        }

        private void SendWorkSpaceStateChangedIndication()
        {
            // The state comes from `ClientControl.Instance`, not from a workroom, so this method
            // needs no workroom argument.
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.WorkSpaceStateChangedIndication, (FQID)null, ClientControl.Instance.WorkSpaceState), null, _windowFQID);
        }

        private void SendModeChangedIndication(ITabWorkroom workroom)
        {
            Mode mode;
            // Setup is checked first, so a workspace in setup reports `ClientSetup` even if it is
            // also live. Otherwise live gives `ClientLive` and anything else `ClientPlayback`.
            if (workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                mode = Mode.ClientSetup;
            }
            else if (workroom.WorkSpaceController.IsLive)
            {
                mode = Mode.ClientLive;
            }
            else
            {
                mode = Mode.ClientPlayback;
            }
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ModeChangedIndication, (FQID)null, mode), null, _windowFQID);
        }

        private void BrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackSpeedEventArgs e)
        {
            // The browse-controller handlers below each turn one event into a
            // `PlaybackCommandData` command for the playback FQID. Only this handler also carries
            // a value, the new speed.
            var data = new PlaybackCommandData
            {
                Command = "Speed",
                Speed = e.Speed
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            // The initial `PlayStop` covers any mode not listed below; `Custom` and `Stop` both
            // map to it as well.
            var data = new PlaybackCommandData
            {
                Command = "PlayStop"
            };
            switch (e.PlaybackMode)
            {
                case PlaybackModeType.Custom:
                    data.Command = "PlayStop";
                    break;
                case PlaybackModeType.Forward:
                    data.Command = "PlayForward";
                    break;
                case PlaybackModeType.Reverse:
                    data.Command = "PlayReverse";
                    break;
                case PlaybackModeType.Stop:
                    data.Command = "PlayStop";
                    break;
            }
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
        {
            var data = new PlaybackCommandData
            {
                Command = "PreviousSequence"
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowsePreviousEvent(object sender, EventArgs e)
        {
            var data = new PlaybackCommandData
            {
                Command = "Previous"
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowseNextSequenceEvent(object sender, EventArgs e)
        {
            var data = new PlaybackCommandData
            {
                Command = "NextSequence"
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowseNextEvent(object sender, EventArgs e)
        {
            var data = new PlaybackCommandData
            {
                Command = "Next"
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowseEndEvent(object sender, EventArgs e)
        {
            var data = new PlaybackCommandData
            {
                Command = "End"
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowseBeginEvent(object sender, EventArgs e)
        {
            var data = new PlaybackCommandData
            {
                Command = "Begin"
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackIndication, data), null, _playbackFQID);
        }

        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            // The time is read from the sender, so events from a sender that is not an
            // `IBrowseController` send nothing.
            var bc = sender as IBrowseController;
            if (bc != null)
            {
                var message = new Message(MessageId.SmartClient.PlaybackCurrentTimeIndication, bc.BrowseTime)
                {
                    Data = bc.BrowseTime
                };
                EnvironmentManager.Instance.SendMessage(message, null, _playbackFQID);
            }
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            SendWorkSpaceStateChangedIndication();
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Only mode changes of the workspace item whose id equals
            // `WorkSpaceController.WsViewId` re-send the shown workspace and the mode.
            if (e.WorkSpaceItem.Id == WorkSpaceController.WsViewId)
            {
                SendShownWorkSpaceChangedIndication(_currentWorkroom);
                SendModeChangedIndication(_currentWorkroom);
            }
        }

        private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
        {
            // Trigger a ModeChanged message to all listeners so they switch playback/live
            var message = new Message(MessageId.System.ModeChangedIndication);
            // The mode is chosen from `IsLive` alone, so a workroom switch reports only live or
            // playback, never setup. The message is sent before the switch below.
            message.Data = e.NewWorkroom.WorkSpaceController.IsLive ? Mode.ClientLive : Mode.ClientPlayback;
            EnvironmentManager.Instance.SendMessage(message, null, _windowFQID);

            // The `as` casts turn a workroom that is not an `ITabWorkroom` into null. A non-tab
            // new workroom therefore only detaches the old one and leaves no current workroom.
            SwitchWorkroom(e.NewWorkroom as ITabWorkroom, e.OldWorkroom as ITabWorkroom);
        }

        /// <summary>
        /// Computed on each read from the current workroom's workspace item. With no current
        /// workroom, null is passed to the lookup.
        /// </summary>
        internal VideoOS.Platform.Item WorkspaceItem => SCClientControl.GetDrarivelWorkSpaceItem(_currentWorkroom?.WorkSpaceItem);

        #region Implementation of IDisposable

        protected virtual void Dispose(bool disposing)
        {
            // Both operands are plain bools, so the non-short-circuit `&` gives the same result as
            // `&&`. `Close` runs only on the first call with `disposing` true.
            if (!_disposed & disposing)
            {
                _disposed = true;
                Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer, because the cleanup has already
            // happened here.
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
