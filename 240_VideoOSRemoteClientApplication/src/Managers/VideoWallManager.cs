using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Log.SmartClient_en_US.SmartClient.VideoWall;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.PackType;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using static VideoOS.RemoteClient.Application.Managers.LogServiceManager;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.RemoteClient.Application.Sources.ContentTypeSource;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.EventArgs;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Utilities;
using VideoOS.Utilities.Validation;
using VideoOS.Universal.Utilities.Comparison;
using Action = VideoOS.RemoteClient.Data.ServiceChannelData.Action;
using Monitor = VideoOS.RemoteClient.Data.VideoWall.Monitor;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Manages access to the server and the videowalls.
    /// </summary>
    public class VideoWallManager
    {
		#region Private readonly

		/// <summary>
		/// Fixed id, so the SmartWall group has the same identity every time the manager is
		/// constructed.
		/// </summary>
		private          readonly Guid                  _smartWallViewGroupId = new Guid("4C76A7D0-124C-4831-B906-CE3711A90176");
		/// <summary>
		/// Guards only _delayedMonitorUpdates. It is separate from _lockObject so timer bookkeeping
		/// never waits on wall data.
		/// </summary>
		private          readonly object                _delayedMonitorLock   = new object();
		
		private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

		/// <summary>
		/// Request name compared with ErrorOccuredEventArgs.RequestName to pick out monitor state
		/// failures.
		/// </summary>
		private const string VMORequestName = "SetMonitorState";
		
		#endregion
		
		#region Private objects

		private Dictionary<Guid, TimerUpdateMonitorData> _delayedMonitorUpdates                         = new Dictionary<Guid, TimerUpdateMonitorData>();
		private Dictionary<VideoWallMonitorChanged, int> _videoWallMonitorChangedRegistredEvents        = new Dictionary<VideoWallMonitorChanged, int>();
		private Dictionary<VideoWallChanged, int>        _videoWallChangedRegistredEvents               = new Dictionary<VideoWallChanged, int>();
		private Dictionary<VideoWallPresetChanged, int>  _videoWallPresetChangedRegistredEvents          = new Dictionary<VideoWallPresetChanged, int>();

		#endregion

		#region Private fields

		/// <summary>
		/// Static, so this lock is shared by every instance in the process. It guards _videoWalls
		/// and the monitors and presets inside it.
		/// </summary>
		private static object                             _lockObject = new object();
		private        ServerCommandController            _serverCommandController;
		private        IList<VideoWall>                   _videoWalls    = new List<VideoWall>();
		private        Controllers.ControllerManager.IControllerManager _controllerManager;

        /// <summary>
        /// Needed view entry when activating a SmartWall monitor that isn't contained in any ViewGroup
        /// </summary>
        [NotNull]
        private readonly ViewGroup _smartWallViewGroup;

		#endregion

		#region Constructor

		/// <summary>
		/// Create an instance of VideoWallManager.
		/// </summary>
		/// <param name="serverCommandController">The ServerCommandController that is used to setup the connection with the server.</param>
		/// <param name="controllerManager">The ControllerManager instance</param>
		internal VideoWallManager(
			[NotNull] ServerCommandController serverCommandController,
			[NotNull] Controllers.ControllerManager.IControllerManager controllerManager)
		{
			serverCommandController.NullCheck(nameof(serverCommandController));
			controllerManager.NullCheck(nameof(controllerManager));

			_serverCommandController = serverCommandController;
			_controllerManager = controllerManager;
            _smartWallViewGroup = new ViewGroup(_smartWallViewGroupId, ViewsTreeSortComparer._smartWallName, ViewGroup.ViewGroupTypes.SmartWall, true, 0);
			SubscribeEvents();
        }

        private void SubscribeEvents()
        {
	        _serverCommandController.CommandError += ServerCommandController_OnCommandError;
			_controllerManager.ServiceChannelController.MonitorViewChanged += ServiceChannelController_MonitorViewChanged;
        }

		internal void UnsubscribeEvents()
		{
			_serverCommandController.CommandError -= ServerCommandController_OnCommandError;
			_controllerManager.ServiceChannelController.MonitorViewChanged -= ServiceChannelController_MonitorViewChanged;
		}

		/// <summary>
		/// Handles only failures of SetMonitorState. The SmartWall workroom of the affected
		/// monitor's window is switched back to live mode.
		/// </summary>
		private void ServerCommandController_OnCommandError(object sender, ErrorOccuredEventArgs args)
		{
			if (args.RequestName == VMORequestName)
			{
				var smartWallArgs = args as ErrorOccuredSmartWallEventArgs;

                // The cast assumes errors for this request always carry SmartWallEventArgs; any
                // other type throws here.
                var winMgr = GetWindowManagerForMonitor(smartWallArgs.MonitorId);
                if (winMgr == null) return;
				var workroom = winMgr
					.WorkroomController.GetWorkrooms(WorkSpaceController.WsViewId)
					.FirstOrDefault(i => i.ViewSelector.SelectedView.ViewType == View.ViewTypes.SmartWall);

				if (workroom == null) return;

				var view = workroom.ViewSelector.SelectedView ?? View.NotAnObject;
			    if (view.ViewType == View.ViewTypes.SmartWall &&
			        view.Parent != null)
			    {
                    var monitor = GetMonitorById(smartWallArgs.MonitorId);
                    var targetState = new MonitorViewStateTarget(workroom, monitor.Parent.Id, monitor.Id, false);
                    _controllerManager.MonitorViewState.SetWorkSpaceMode(targetState, WorkSpaceMode.Live);
                }
			}
		}
		
		/// <summary>
		/// Find the window manager responsible for the monitor with given id
		/// </summary>
		private IRegularWindowManager GetWindowManagerForMonitor(Guid monitorId)
		{
			//Check main window
			if((GetMonitorForMainWindow() ?? Monitor.NotAnObject).Id == monitorId)
			{
				return _controllerManager.MultiWindowController.MainUIWindowManager;
			}
			
			var mwc = _controllerManager.MultiWindowController;
			var vwm = _controllerManager.ApplicationController.VideoWallManager;

			//Find in smart wall views in detached windows
			return mwc.GetAllWindowIds()
				.Select(mwc.GetWindow)
				.Where(wnd => wnd != null && wnd.DisplayedView != null &&
				              wnd.DisplayedView.ViewType == View.ViewTypes.SmartWall &&
				              (vwm.GetMonitorByViewId(wnd.DisplayedView.Id) ?? Monitor.NotAnObject).Id == monitorId)
				.Select(wnd => wnd.WindowManager).FirstOrDefault();
		}
		
		/// <summary>
		/// Assume the displayed view in main window is smart wall view.
		/// Find monitor for it.
		/// </summary>
		private Monitor GetMonitorForMainWindow()
		{
			var view = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();
			// A main window not showing a SmartWall view yields NotAnObject, whose id matches no
			// real monitor.
			if (view.ViewType != View.ViewTypes.SmartWall) return Monitor.NotAnObject;
			return GetMonitorByViewId(view.Id);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Checks if a videowall (smartwall) is available.
		/// </summary>
		public bool HasVideoWall
		{
			get
			{
				lock (_lockObject)
				{
					return _videoWalls.Any();
				}
			}
		}

		/// <summary>
		/// Checks if a videowall (smartwall) is available and that it contains monitors.
		/// </summary>
		public bool HasVideoWallAndMonitors
		{
			get
			{
				lock (_lockObject)
				{
					// True as soon as any wall has at least one monitor; a null monitor list
					// counts as empty.
					if (_videoWalls.Any() == false)
						return false;

					foreach (var vw in _videoWalls)
					{
						if (vw.Monitors != null && vw.Monitors.Any())
							return true;
					}
				}
				return false;
			}
		}

		#endregion
		#region Public methods for videowall list operations

		/// <summary>
		/// Returns a list of Monitors belonging to the supplied VideoWall.
		/// </summary>
		/// <param name="videoWallId">The id of the videowall.</param>
		/// <returns>A list of videowall monitors or null if no videowall matching the id is available.</returns>
		public List<Monitor> GetMonitors(Guid videoWallId)
		{
			lock (_lockObject)
			{
				foreach (var vw in _videoWalls)
				{
					if (vw.Id.Equals(videoWallId))
					{
						List<Monitor> monitors = new List<Monitor>();
						foreach (var m in vw.Monitors)
						{
							var monitor = new Monitor(m);
							monitors.Add(monitor);
						}
						return monitors;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a list of Presets belonging to the supplied VideoWall.
		/// </summary>
		/// <param name="videoWallId">The id of the videowall.</param>
		/// <returns>A list of videowall presets or null if no videowall matching the id is available.</returns>
		public List<Preset> GetPresets(Guid videoWallId)
		{
			lock (_lockObject)
			{
				foreach (var vw in _videoWalls)
				{
					if (vw.Id.Equals(videoWallId))
					{
						List<Preset> presets = new List<Preset>();
						foreach (var p in vw.Presets)
						{
							var preset = new Preset(p);
							presets.Add(preset);
						}
						return presets;
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Returns a strongly typed sorted list of Videowalls available on the server
        /// NOTE: Some of the properties can be null in PlatformVideoWall.
        /// NOTE: THe list is sorted by Name
        /// </summary>
        /// <returns>List of VideoWalls</returns>
        public List<VideoWall> GetVideoWalls()
		{
			lock (_lockObject)
			{
				List<VideoWall> videoWalls = new List<VideoWall>();
				foreach (var vw in _videoWalls)
				{
					//no need to return a videowall without any monitors. monitors cannot be added to the videowall in Management Application, it is a server limitation
					if (vw.Monitors.Count > 0)
					{
						var videoWall = new VideoWall(vw);
						videoWalls.Add(videoWall);
					}
				}
                // Logical ordering: "Wall 2" sorts before "Wall 10".
                videoWalls.Sort((x, y) => StringLogicalComparer.Compare(x.Name, y.Name));
				return videoWalls;
			}
		}

		/// <summary>
		/// Returns a list of all the View objects that belongs to each monitor of each videowall loaded from the server. This is used to setup data views and view sources.
		/// </summary>
		/// <returns>A list of all views on all monitors on all videowalls.</returns>
		public List<View> GetMonitorViews()
		{
			List<View> views = new List<View>();
			lock (_lockObject)
			{
				// Returns the cached View objects themselves, not copies, so callers share
				// instances with the UI.
				views.AddRange(_videoWalls.SelectMany(vw => vw.Monitors, (vw, m) => (View) m.View));
			}
			return views;
		}

		/// <summary>
		/// Parses a new View from the monitor's ViewData each call, named after the monitor. Item
		/// types the client does not know become EmptyViewItem, so the item count and indexes still
		/// match the server. Returns null for empty ViewData.
		/// </summary>
		private View GetMonitorView(Monitor monitor)
		{
			if (!string.IsNullOrEmpty(monitor.ViewData))
			{
				var doc = new XmlDocument();
				doc.LoadXml(monitor.ViewData);
				var viewNode = doc.FirstChild;
				View view = new View(viewNode);
                view.DisplayName = monitor.Name;

				var viewItemNodes = viewNode.SelectNodes("viewitems/viewitem");
				foreach (XmlNode viewItemNode in viewItemNodes)
				{
					var viewItem = ViewItemBase.GenerateViewItem(viewItemNode);
					if (viewItem == null) //in case the viewitem is unknown to the client, use an EmptyViewItem instead
						viewItem = new EmptyViewItem();
					view.ViewItems.Add(viewItem);
				}
				return view;
			}
			return null;
		}

	    /// <summary>
	    /// Return the View item displayed on a monitor.
	    /// </summary>
	    /// <param name="monitorId">Monitor id</param>
	    /// <returns>View object or null if no monitor is found.</returns>
	    public object GetViewOnMonitor(Guid monitorId)
		{
			lock (_lockObject)
			{
				foreach (var vw in _videoWalls)
				{
					foreach (var m in vw.Monitors)
					{
						if (monitorId == m.Id)
						{
							return m.View;
						}
					}
				}
			}
			return null;
		}

		#endregion
		#region Public methods for controlling the monitors

		/// <summary>
		/// Activate Preset
		/// </summary>
        /// <param name="videoWallId">Id of the video wall to activate preset on.</param>
		/// <param name="presetId">Id of the preset to activate.</param>
		/// <param name="cancellationToken">Token to use for cancellation</param>
		public async Task ActivatePresetAsync(Guid videoWallId, Guid presetId, CancellationToken cancellationToken)
		{
			await _serverCommandController.ActivatePresetAsync(videoWallId, presetId, cancellationToken).ConfigureAwait(false);
		}

		#region Set(,) View Item

		/// <summary>
		/// Set a specific ViewItem on a monitor
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to set the view item on.</param>
		/// <param name="monitorId">Id of the monitor that should show the item.</param>
		/// <param name="viewItem">Item to show.</param>
		/// <param name="position">Position where the item should be shown (0-based index).</param>
		public void SetViewItem(Guid videoWallId, Guid monitorId, [NotNull] ViewItemBase viewItem, int position)
		{
			// Unknown monitors become NotAnObject so the connection check can reject them without
			// a null test. Commands are only sent to connected monitors.
			var monitor = GetMonitorById(monitorId) ?? Monitor.NotAnObject;
			if (!monitor.IsConnected) return;

			using (var stringStream = new MemoryStream())
			{
				var xmlWriter = new XmlTextWriter(stringStream, Encoding.UTF8);
				
				OfflineSerializationData data = null;

				// Map view items are serialized with IsDragging set, so they are written in the
				// form used for drag and drop. Other items get no offline data.
				if (viewItem.NameId == "GisMapViewItem")
				{
					data = new OfflineSerializationData { IsDragging = true };
				}

				viewItem.Serialize(xmlWriter, data );
				// The writer must be flushed before rewinding the stream, or the XmlDocument reads
				// a truncated buffer.
				xmlWriter.Flush();
				stringStream.Position = 0;
				var doc = new XmlDocument();
				doc.Load(stringStream);
				var viewItemXml = doc.OuterXml;
				var cameraViewItem = viewItem as CameraViewItem;
				if (cameraViewItem != null)
				{
					//Replace serialized uninitialized Guid to be serizialized later when real id is found.
					viewItemXml = viewItemXml.Replace(cameraViewItem.DefaultCameraId.ToString(), cameraViewItem.CameraId.ToString());
					viewItemXml = viewItemXml.Replace(cameraViewItem.DefaultLiveStreamId.ToString(), cameraViewItem.LiveStreamId.ToString());
				}
				DoSetViewItem(videoWallId, monitor, position, viewItemXml);
				xmlWriter.Close();
			}
		}

		/// <summary>
		/// Set a specific ViewItem on a monitor
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to set the view item on.</param>
		/// <param name="monitorId">Id of the monitor that should show the item.</param>
		/// <param name="position">Position where the item should be shown (0-based index).</param>
		/// <param name="viewItemXml">Xml representation of the ViewItem to show.</param>
		public void SetViewItem(Guid videoWallId, Guid monitorId, int position, [NotNull] string viewItemXml)
		{
			var monitor = GetMonitorById(monitorId) ?? Monitor.NotAnObject;
			if (!monitor.IsConnected) return;
			DoSetViewItem(videoWallId, monitor, position, viewItemXml);
		}

		#region Local methods

		/// <summary>
		/// Positions are 0-based and must address an existing item. A monitor whose View is not a
		/// View counts as having 0 items, so every non-negative position is refused. The audit log
		/// receives the position 1-based: position 0 is logged as 1.
		/// </summary>
		internal void DoSetViewItem(Guid videoWallId, Monitor monitor, int position, string viewItemXml)
		{
			var noOfViewItems = (monitor.View as View)?.ViewItems.Count ?? 0;
			if (position > noOfViewItems - 1) return;

			// The audit entry is written before the command is sent, and is written even if the
			// server later rejects the command.
			AuditLogSetViewItem(monitor.Id, position + 1, viewItemXml);
			// Fire and forget: the caller does not wait for the server, and exceptions from the
			// command are not returned to it.
			Task.Run(async () =>
			{
				await _serverCommandController.SetViewItemOnMonitorAsync(videoWallId, monitor.Id, viewItemXml, position, CancellationToken.None).ConfigureAwait(false);
			});
		}

		#endregion

		#endregion

		/// <summary>
		/// Set another view to a monitor. The view will be configured as specified by the server.
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to set.</param>
		/// <param name="monitor">Monitor.</param>
		/// <param name="viewId">The id of the view to show on the monitor.</param>
		public void SetView(Guid videoWallId, [NotNull] Monitor monitor, Guid viewId)
		{
			monitor.NullCheck(nameof(monitor));
			
			if (!monitor.IsConnected) return;
			Task.Run(async () =>
			{
				await _serverCommandController.SetViewAsync(videoWallId, monitor, viewId, CancellationToken.None).ConfigureAwait(false);
			});
		}

		/// <summary>
		/// Change the layout of the items on a monitor. If the new layout has more ViewItems than the old one there will be no video shown at these positions in the new view.
		/// If the new layout has less ViewItems than the old one the superflous ViewItems will be discarded.
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to change.</param>
		/// <param name="monitorId">Id of the monitor to change..</param>
		/// <param name="viewLayoutId">new layout type id</param>
		public void ChangeViewLayout(Guid videoWallId, Guid monitorId, Guid viewLayoutId)
		{
			var monitor = GetMonitorById(monitorId) ?? Monitor.NotAnObject;
			if (!monitor.IsConnected) return;
			Task.Run(async () =>
			{
				await _serverCommandController.ChangeViewLayoutAsync(videoWallId, monitorId, viewLayoutId, CancellationToken.None).ConfigureAwait(false);
			});
		}

		/// <summary>
		/// Removes all the ViewItems on a monitor.
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to clear.</param>
		/// <param name="monitor">The monitor.</param>
		public void ClearView(Guid videoWallId, [NotNull] Monitor monitor)
		{
			monitor.NullCheck(nameof(monitor));
			
			if (!monitor.IsConnected) return;
			Task.Run(async () =>
			{
				await _serverCommandController.ClearViewAsync(videoWallId, monitor, CancellationToken.None).ConfigureAwait(false);
			});
		}

		/// <summary>
		/// Removes the ViewItem on the specified position on a monitor
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to change.</param>
		/// <param name="monitor">The monitor.</param>
		/// <param name="position">The index in the list of ViewItem objects belonging to the views of the monitor.</param>
		public void ClearViewItem(Guid videoWallId, [NotNull] Monitor monitor, int position)
		{
			monitor.NullCheck(nameof(monitor));
			
			if (!monitor.IsConnected) return;
			Task.Run(async () =>
			{
				await _serverCommandController.ClearViewItemAsync(videoWallId, monitor, position, CancellationToken.None).ConfigureAwait(false);
			});
		}

		/// <summary>
		/// Set monitor state. 
		/// </summary>
		/// <param name="videoWallId">Id of the video wall to change.</param>
		/// <param name="monitorId">The id of the monitor to change.</param>
		/// <param name="state">The new monitor state that should be set.</param>
		/// <returns>True if the monitor state was changed, false otherwise.</returns>
		public bool SetMonitorState(Guid videoWallId, Guid monitorId, MonitorState state)
		{
			return DoSetMonitorState(videoWallId, monitorId, state);
		}

		/// <summary>
		/// Compares the new state with the cached one while ignoring SourceId. The caller's
		/// SourceId is swapped in temporarily, and finally puts it back even if the comparison
		/// throws, so the caller's object is never left modified. Returns false for an unknown wall
		/// or monitor, or when nothing besides SourceId differs.
		/// </summary>
		private bool DoSetMonitorState(Guid videoWallId, Guid monitorId, MonitorState state)
		{
			lock (_lockObject)
			{
				var videoWall = _videoWalls.FirstOrDefault(vw => vw.Id == videoWallId);
				if (videoWall == null)
					return false;

				var monitor = videoWall.Monitors.FirstOrDefault(m => m.Id == monitorId);
				if (monitor == null)
					return false;

				var oldSourceId = state.SourceId;
				try
				{
					state.SourceId = monitor.RuntimeState.SourceId;
					// Equality here is the MonitorState == operator, not reference identity.
					if (monitor.RuntimeState == state)
						return false;
				}
				finally
				{
					state.SourceId = oldSourceId;
				}

				// The caller's state object itself is stored, including its own SourceId, not a
				// copy.
				monitor.RuntimeState = state;
			}
			return true;
		}

		/// <summary>
		/// Set the connected state for a monitor. If it is reconnected then the current ViewData is requested from the server.
		/// </summary>
		/// <param name="monitorId">The monitor id</param>
		/// <param name="isConnected">True if the monitor is connected to the video wall, false if not.</param>
		/// <returns>True if the monitor was found and handled, otherwise false.</returns>
		public bool SetMonitorConnectedState(Guid monitorId, bool isConnected)
		{
			lock (_lockObject)
			{
				var monitor = _videoWalls.SelectMany(vw => vw.Monitors).FirstOrDefault(m => m.Id == monitorId);
				if (monitor != null)
				{
					// A repeated report of the same connection state is treated as handled, not as
					// a failure.
					if (monitor.IsConnected == isConnected)
						return true; //this is not a change

					monitor.IsConnected = isConnected;
					// On reconnect, the server view and state are pulled again by replaying
					// Invalidate events locally. The view event is marked ForceChange so it
					// bypasses the throttle timer.
					if (monitor.IsConnected)
					{
						//Getting a new view is the same as getting a MonitorViewChange event from the server.
						//Also update state of monitor (as every action on monitor causes MonitorAdded event, which in turn causes MonitorStateChanged event).
						var view = monitor.View as View;
						// A reconnected monitor without a parsed view or parent cannot be
						// refreshed. It stays marked connected, but the method reports false.
						if (view == null || view.Parent == null) return false;
						
						MonitorViewChangedEventArgs eventMonitorView = new MonitorViewChangedEventArgs(new MonitorViewChangedData(view.Id, monitor.Parent.Id, Action.Invalidate), true);
						ServiceChannelController_MonitorViewChanged(_controllerManager.ServiceChannelController, eventMonitorView);
						VideoWallMonitorChangedEventArgs eventMonitorState = new VideoWallMonitorChangedEventArgs(new VideoWallMonitorChangedData(monitor.Id, monitor.Parent.Id, Action.Invalidate));
						ServiceChannelController_VideoWallMonitorChanged(_controllerManager.ServiceChannelController, eventMonitorState);
					}
					return true;
				}
			}
			return false;
		}

	    /// <summary>
	    /// Get a monitor for a specified MeltaLio Smart Client view id.
	    /// </summary>
	    /// <param name="viewId">MeltaLio Smart Client View id</param>
	    /// <returns>Monitor object or null if no monitor can be found.</returns>
        [CanBeNull]
	    public Monitor GetMonitorByViewId(Guid viewId)
	    {
		    // Returns a copy, so changes to the result do not reach the cache.
		    lock (_lockObject)
		    {
			    foreach (var vw in _videoWalls)
			    {
				    foreach (var m in vw.Monitors)
				    {
						//For compatibility reason when migrating views (Migration 04), the default view from server might be present
						//so we can not trust that the view will be null, even if there is no entry in viewgroup!
					    bool addedFromServer = false;
						if (m.View !=  null)
						{
							var v = m.View as View;
							if (v != null)
							{
								addedFromServer = true;
								if (v.Id == viewId)
								{
									var monitor = new Monitor(m);
									return monitor;
								}
							}
						}

					    // The parsed view is only consulted when the cached View is not a View,
					    // because server-migrated monitors may carry a default view with no group
					    // entry.
					    if (!addedFromServer)
					    {
						    var v = GetMonitorView(m);
						    if (v != null && v.Id == viewId)
						    {
							    var monitor = new Monitor(m);
							    return monitor;                            
						    }
					    }
				    }
			    }
		    }
		    return null;
	    }
        
	    /// <summary>
	    /// Get list of monitor id's containing the view with given id
	    /// </summary>
	    /// <param name="viewId">MeltaLio Smart Client View id</param>
	    /// <returns>List of ids of the monitors showing the view.</returns>
		public List<Guid> GetMonitorIdsByViewId(Guid viewId)
	    {
		    lock (_lockObject)
		    {
			    // Assumes every cached monitor's View is a View; any other value throws.
			    return _videoWalls
				    .SelectMany(vw => vw.Monitors)
				    .Where(m => ((View) m.View).Id == viewId)
				    .Select(m => m.Id)
				    .ToList();
		    }
	    }

	    /// <summary>
	    /// Get a monitor for a specified id. If found the client side representation of the server object is returned
	    /// </summary>
	    /// <param name="monitorId">Monitor id</param>
	    /// <returns>Monitor object or null if no monitor can be found.</returns>
	    public Monitor GetMonitorById(Guid monitorId)
	    {
			Monitor monitor = null;
			lock (_lockObject)
		    {
			    var found = _videoWalls.SelectMany(vw => vw.Monitors).FirstOrDefault(m => m.Id == monitorId);
			    if (found != null)
			    {
				    monitor = new Monitor(found);
			    }
		    }
		    return monitor;
		}
		#endregion

        #region Public methods for internal operations
        #region Videoiwalls

        /// <summary>
        /// Gets the group for SmartWall views
        /// </summary>
        [NotNull]
        internal ViewGroup SmartWallViewGroup
        {
            get { return _smartWallViewGroup; }
        }

        /// <summary>
        /// Replaces the whole cache with the walls from system information; null becomes an empty
        /// list. The SmartWall group is rebuilt: one Group per wall and one view per monitor,
        /// parsed from ViewData and typed SmartWall so UI restrictions apply.
        /// </summary>
        internal void LoadVideoWalls()
		{
			var walls = _controllerManager.ApplicationController.SystemInformation.SmartWalls;
			lock (_lockObject)
			{
				_videoWalls = walls ?? new List<VideoWall>();

                //Populate SmartWall ViewGroup
                _smartWallViewGroup.Groups.Clear();
			    // HasVideoWall takes the same lock; this works because the lock is reentrant on
			    // this thread.
			    if (HasVideoWall)
			    {
                    foreach (VideoWall vw in _videoWalls)
                    {
                        Group g = new Group(vw.Name);
                        _smartWallViewGroup.Groups.Add(g);
                        vw.ViewGroup = g;
                        //the View entry corresponding to the Monitor
                        foreach (Monitor m in vw.Monitors)
                        {
                            var view = GetMonitorView(m);
                            if (view != null)
                            {
                                view.ViewType = View.ViewTypes.SmartWall;
                                m.View = view;
                            }
                            g.Views.Add(view);
                        }
                    }
                    // OnVideoWallLoaded is raised only when at least one wall is loaded, and it
                    // runs while the lock is held.
                    if (OnVideoWallLoaded != null)
                        OnVideoWallLoaded(this, new System.EventArgs());
                }
            }
		}
		#endregion
		#region Audit log

        private void AuditLogSetViewItem(Guid monitorId, int position, string viewItemXml)
        {
            var monitor = GetMonitorById(monitorId);
            if (monitor != null)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(viewItemXml);
                var viewItem = ViewItemBase.GenerateViewItem(xmlDocument.FirstChild);
                if (viewItem != null)
                {
                    var jwt = _controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id);

                    var cameraViewItem = viewItem as CameraViewItem;
                    if (cameraViewItem != null)
                    {
                        var camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                        if (camera != null)
                        {
                            Drop videoWallDropLogger = Application.ControllerManager.ApplicationController.LogServiceManager.GetVideoWallDropLogger(_controllerManager.ServerCommandController.MasterServerInfo.Id);
                            if (videoWallDropLogger != null)
                            {
                                videoWallDropLogger.MonitorLayoutCameraPlaced(jwt, monitor.Id.ToString(), monitor.Name, monitor.Parent.Id.ToString(), monitor.Parent.Name, DateTime.Now, camera.Name, position.ToString(CultureInfo.InvariantCulture));
                            }
                            AuditServerLogsBodySmartWallCameraPlaced logBody = new AuditServerLogsBodySmartWallCameraPlaced(monitor.Id.ToString(), monitor.Name, monitor.Parent.Name, camera.Name, position);
                            _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(logBody);
                        }
                    }
                    else
                    {
                        Drop videoWallDropLogger = Application.ControllerManager.ApplicationController.LogServiceManager.GetVideoWallDropLogger(_controllerManager.ServerCommandController.MasterServerInfo.Id);
                        if (videoWallDropLogger != null)
                        {
                            videoWallDropLogger.MonitorLayoutViewItemPlaced(jwt, monitor.Id.ToString(), monitor.Name, monitor.Parent.Id.ToString(), monitor.Parent.Name, DateTime.Now, viewItem.DisplayName, position.ToString(CultureInfo.InvariantCulture));
                        }
                        AuditServerLogsBodySmartWallViewItemPlaced logBody = new AuditServerLogsBodySmartWallViewItemPlaced(monitor.Id.ToString(), monitor.Name, monitor.Parent.Name, viewItem.DisplayName, position);
                        _controllerManager.ApplicationController.AuditLogServiceManager.LogMessage(logBody);
                    }
                }
            }
        }
		#endregion

		#endregion
		#region Public events

		/// <summary>
		/// Event triggered when a view on a VideoWall montitor changes
		/// </summary>
		public event VideoWallViewChangedEventHandler OnVideoWallViewChanged;

		/// <summary>
		/// On Monitor Changed handler
		/// </summary>
        public delegate void VideoWallMonitorChanged(object sender, VideoWallMonitorChangedEventArgs e);
        private event VideoWallMonitorChanged _onMonitorChanged;
        /// <summary>
		/// On Monitor Changed event. Triggered when a monitor connects or disconnects to the server or when the monitor started or stopped maintenance.
		/// </summary>
		public event VideoWallMonitorChanged OnMonitorChanged
		{
			// The service channel is subscribed once, on the first subscriber, and unsubscribed
			// when the last one leaves. The dictionary counts how many times each delegate was
			// added, so adding the same handler twice needs two removes. When the controller
			// manager or service channel is missing, add and remove do nothing.
			add
			{
				if (_controllerManager != null && _controllerManager.ServiceChannelController != null)
				{
					if (_videoWallMonitorChangedRegistredEvents.Count == 0)
					{
						_controllerManager.ServiceChannelController.VideoWallMonitorChanged += ServiceChannelController_VideoWallMonitorChanged;
					}

					if (!_videoWallMonitorChangedRegistredEvents.ContainsKey(value))
					{
						_videoWallMonitorChangedRegistredEvents.Add(value, 1);
					}
					else
					{
						_videoWallMonitorChangedRegistredEvents[value] += 1;
					}

					_onMonitorChanged += value;
				}
			}

			remove
			{
				if (_controllerManager != null && _controllerManager.ServiceChannelController != null)
				{
					_onMonitorChanged -= value;

					// Removing a handler that was never added changes nothing and keeps the
					// channel subscription.
					if (_videoWallMonitorChangedRegistredEvents.ContainsKey(value))
					{
						if (_videoWallMonitorChangedRegistredEvents[value] == 1)
						{
							_videoWallMonitorChangedRegistredEvents.Remove(value);
						}
						else
						{
							_videoWallMonitorChangedRegistredEvents[value] -= 1;
						}

						if (_videoWallMonitorChangedRegistredEvents.Count == 0)
						{
							_controllerManager.ServiceChannelController.VideoWallMonitorChanged -= ServiceChannelController_VideoWallMonitorChanged;
						}
					}
				}
			}
		}

		/// <summary>
		/// async void: runs as a service channel handler, so exceptions after an await are not seen
		/// by the raiser. OnMonitorChanged is raised only when the cache actually changed.
		/// </summary>
		private async void ServiceChannelController_VideoWallMonitorChanged(object sender, VideoWallMonitorChangedEventArgs e)
		{
			if (!HasVideoWall) {
				return;
			}

			bool changed = false;
			switch (e.Data.Action) {
				case Action.Deleted: {
					// The lookup returns a copy, so removal goes by id on the cached wall, not by
					// reference.
					Monitor monitorToBeRemoved = this.GetMonitorById(e.Data.Id);
					var videoWall = (monitorToBeRemoved == null) ? null : monitorToBeRemoved.Parent;
					lock (_lockObject) {
						if (monitorToBeRemoved != null && videoWall != null) {
							Group videoWallGroup = videoWall.ViewGroup as Group;
							if (videoWallGroup != null) {
								View view = this.GetMonitorView(monitorToBeRemoved);
								
								if (view != null)
									videoWallGroup.Views.RemoveAllById(view.Id);

								ViewGroupEventArgs changedViewGroupEventArg = new ViewGroupEventArgs(videoWallGroup.Parent as ViewGroup);
								changedViewGroupEventArg.CustomData = new ViewGroupChangedInfo(true, ViewChangeType.ViewChange);
								// ViewGroupModified is posted to the UI dispatcher while the lock
								// is held and runs after the lock is released.
								VideoOS.UI.Common.WPF.Utils.Threading.DispatcherExtension.BeginInvoke(System.Windows.Application.Current.Dispatcher, new System.Action(() => _controllerManager.ApplicationController.ViewGroupModified(changedViewGroupEventArg)));
							}
							videoWall.Monitors.RemoveAll(x => x.Id == monitorToBeRemoved.Id);
							changed = true;
						}
					}
					break;
				}
				case Action.Added: {
					Guid videoWallId = e.Data.ParentId;
					// The monitor is fetched before taking the lock, since the lock cannot be held
					// across an await.
					var monitor = await _serverCommandController.GetVideoWallMonitorAsync(videoWallId, e.Data.Id, CancellationToken.None).ConfigureAwait(false);
					if (monitor != null) {
						lock (_lockObject) {
							VideoWall videoWallParentForMonitor = null;
							foreach (var videoWall in _videoWalls) {
								videoWallParentForMonitor = videoWall;
								if (videoWall.Id == videoWallId) {
									monitor.Parent = videoWall;
									videoWall.Monitors.Add(monitor);
									changed = true;
									break;
								}
							}
							if (videoWallParentForMonitor != null) {
								Group videoWallGroup = videoWallParentForMonitor.ViewGroup as Group;
								if (videoWallGroup != null) {
									var view = this.GetMonitorView(monitor);
									if (view != null) {
										view.ViewType = View.ViewTypes.SmartWall;
										monitor.View = view;
									}
									videoWallGroup.Views.Add(view);
									changed = true;
								}
							}
						}
					}
					break;
				}
				case Action.Invalidate: {
					Monitor monitorLocal = GetMonitorById(e.Data.Id);
					if (monitorLocal != null && monitorLocal.IsConnected) {
						Guid videoWallId = e.Data.ParentId;
						Monitor monitorFromServer = new Monitor(monitorLocal);
						await _serverCommandController.UpdateMonitorAsync(videoWallId, monitorFromServer, CancellationToken.None).ConfigureAwait(false);
						// A runtime state change only updates the cache and raises
						// MonitorPlaybackStateChanged; it does not raise OnMonitorChanged. Any
						// other difference updates the cache and the view name, and counts as a
						// change.
						if (!monitorLocal.RuntimeState.Equals(monitorFromServer.RuntimeState)) {
							UpdateMonitor(monitorFromServer);
							OnMonitorPlaybackStateChanged(new VideoWallMonitorChangedEventArgs(e.Data));
						}
						else if (!(monitorFromServer == monitorLocal)) {
							var view = monitorFromServer.View as View;
							if (view != null) {
								// The display name is bound to UI, so it is set on the dispatcher,
								// or directly when already on the UI thread.
								System.Windows.Application.Current.Dispatcher.InvokeOrCall(new System.Action(() => view.DisplayName = monitorFromServer.Name));
							}
							UpdateMonitor(monitorFromServer);
							changed = true;
						}
					}
					break;
				}
			}
			if (changed) {
				FireOnMonitorChanged(sender, e);
			}
		}

		[Conditional("DEBUG")]
		private static void DbgInvariantCheck_MonitorParentIsValid(Monitor monitor, VideoWall videoWallThatHasMonitor)
		{
		}

		/// <summary>
		/// Replaces the cached monitor with the same id under the same parent wall. Returns false
		/// when the wall or monitor is no longer cached, for example after removal during an await.
		/// </summary>
		private bool UpdateMonitor(Monitor monitorToBeUpdated)
		{
			lock (_lockObject)
			{
				foreach (var videoWall in _videoWalls.Where(vw => vw.Id.Equals(monitorToBeUpdated.Parent.Id)))
				{
					for (int i = 0; i < videoWall.Monitors.Count; i++)
					{
						if (videoWall.Monitors[i].Id == monitorToBeUpdated.Id)
						{
							videoWall.Monitors[i] = monitorToBeUpdated;
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

		#region Private methods for controller manager to call
		private async void ServiceChannelController_MonitorViewChanged(object sender, MonitorViewChangedEventArgs e)
		{
			bool hasParentgroup;
			if (!HasVideoWall) {
				return;
			}

			var action = e.Data.Action;
			if (action == Action.Invalidate) {
				var monitor = this.GetMonitorByViewId(e.Data.Id);
				var videoWall = (monitor == null) ? null : monitor.Parent;
				if (monitor != null && monitor.IsConnected) {
					hasParentgroup = false;
					Group g = videoWall.ViewGroup as Group;
					if (g != null) {
						hasParentgroup = true;					
					}



					// With the monitor timer enabled, the first Invalidate for a view reloads at
					// once and opens a throttle window. Further Invalidates inside the window only
					// refresh the stored arguments and push the timer out, so a burst of N events
					// costs at most two reloads instead of N. ForceChange skips the window and
					// always reloads immediately.
					bool delayedUpdateRunning = false;
					if (ClientApplicationConfiguration.EnableMonitorTimer && !e.ForceChange) {
						lock (_delayedMonitorLock) {
							if (_delayedMonitorUpdates.ContainsKey(e.Data.Id)) {

								var delayedMonitorData = _delayedMonitorUpdates[e.Data.Id];
								delayedMonitorData.HasParentGroup = hasParentgroup;
								delayedMonitorData.EventArgs = e;
								delayedMonitorData.RestartTimer();
							}
							else {

								var delayedMonitorData = new TimerUpdateMonitorData(e.Data.ParentId, e.Data.Id, hasParentgroup, e);
								_delayedMonitorUpdates[delayedMonitorData.ViewId] = delayedMonitorData;
								delayedMonitorData.Elapsed += UpdateMonitor_Elapsed;
								delayedMonitorData.RestartTimer();
								delayedUpdateRunning = true;
							}
						}
					}

					// A reload happens here when the timer is off, when this event just opened a
					// new window, or when the change is forced. Repeat events inside an open
					// window fall through without reloading.
					if (!ClientApplicationConfiguration.EnableMonitorTimer || delayedUpdateRunning || e.ForceChange) {

						await ReloadMonitorDataAsync(hasParentgroup, e.Data.Id, e.Data.ParentId, CancellationToken.None).ConfigureAwait(false);
						// Data is fetched off the UI thread. The view objects are then rebuilt on
						// the dispatcher, because they are bound to WPF.
						System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new System.Action(() => UpdateMonitorOnUIThread(hasParentgroup, e.Data.Id, e)));
					}
				}
			}
		}

		/// <summary>
		/// Raised by TimerUpdateMonitorData on the UI thread. Done means no event needs handling
		/// since the last reload, so the entry is removed and disposed, and the next event for that
		/// view starts a fresh window.
		/// </summary>
		private async void UpdateMonitor_Elapsed(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<TimerUpdateMonitorData.TimerUpdateStates> e)
		{
			var timerData = (TimerUpdateMonitorData) sender;

			if (e.Value == TimerUpdateMonitorData.TimerUpdateStates.Done)
			{
				lock (_delayedMonitorLock)
				{
					_delayedMonitorUpdates.Remove(timerData.ViewId);
					timerData.Elapsed -= UpdateMonitor_Elapsed;
					timerData.Dispose();
				}
				return;
			}

			// Running means events arrived after the immediate reload. Reload once more with the
			// most recent stored arguments.
			if (e.Value == TimerUpdateMonitorData.TimerUpdateStates.Running)
			{
				await ReloadMonitorDataAsync(timerData.HasParentGroup, timerData.ViewId, timerData.ParentId, CancellationToken.None).ConfigureAwait(false);
				System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new System.Action(() => UpdateMonitorOnUIThread(timerData.HasParentGroup, timerData.ViewId, timerData.EventArgs)));
			}
		}

		/// <summary>
		/// Fills a copy of the monitor with the server's view and state, then writes the copy back
		/// over the cached monitor.
		/// </summary>
		private async Task ReloadMonitorDataAsync(bool hasParentGroup, Guid viewId, Guid parentId, CancellationToken cancellationToken)
		{
			Monitor updatedMonitor = this.GetMonitorByViewId(viewId);
			await _serverCommandController.UpdateMonitorViewAndStateAsync(parentId, updatedMonitor, cancellationToken).ConfigureAwait(false);
			this.UpdateMonitor(updatedMonitor);
		}

		private delegate void UpdateMonitoronUIThreadHandler(bool hasParentGroup, Guid viewId, MonitorViewChangedEventArgs e);

		/// <summary>
		/// Rebuilds the cached View of a monitor in place from its ViewData, matching items by id.
		/// An item with equal content is updated in place. Otherwise the new item replaces the one
		/// at the same index, keeping that slot's Parent, or is appended past the end. Items
		/// missing from the server data are removed afterwards.
		/// </summary>
		private void UpdateMonitorOnUIThread(bool hasParentGroup, Guid viewId, MonitorViewChangedEventArgs e)
		{
            try
			{
			if (hasParentGroup)
			{
				Monitor monitor = this.GetMonitorByViewId(viewId);
				if (monitor != null && monitor.View != null) {
					View viewUpdatedFromMonitor = monitor.View as View;
					Guid oldViewItemId = Guid.Empty;
					ViewGroup changedViewGroup;

					//Make sure we don't send updates while updating views
					_controllerManager.ApplicationController.GlobalViewSelection.EnableViewUpdate = false;
					try
					{
						XmlDocument viewData = new XmlDocument();
						viewData.LoadXml(monitor.ViewData);
						viewUpdatedFromMonitor.Update(viewData.FirstChild);
						viewUpdatedFromMonitor.DisplayName = monitor.Name; //Not provided by viewitem-update
						viewUpdatedFromMonitor.ViewType = View.ViewTypes.SmartWall;//Set correct type for gui-restrictions in floating windows

						//Fix for XPC-11580 (to update names on viewitems for smart wall monitor views)
						XmlNode viewItemsData = viewData.FirstChild.SelectSingleNode("viewitems");
						// Existing items are indexed by id, first occurrence only. Every id seen
						// in the server data is removed from the map, so whatever remains
						// afterwards is stale.
						Dictionary<Guid, ViewItemBase> viewItemBaseDictionary = new Dictionary<Guid, ViewItemBase>();
						foreach (ViewItemBase viewItemBase in viewUpdatedFromMonitor.ViewItems)
						{
							if (viewItemBase != null && !viewItemBaseDictionary.ContainsKey(viewItemBase.Id))
							{
								viewItemBaseDictionary.Add(viewItemBase.Id, viewItemBase);
							}
						}

						for (int i = 0; i < viewItemsData.ChildNodes.Count; i++)
						{
							XmlNode viewItemNodeData = viewItemsData.ChildNodes[i];
							Guid viewItemId = new Guid(viewItemNodeData.Attributes["id"].InnerText);
							// An item with an empty id is neither matched nor initialized, but its
							// position still advances i.
							if (viewItemId != Guid.Empty)
							{
								ViewItemBase existingViewItem;
								if (viewItemBaseDictionary.TryGetValue(viewItemId, out existingViewItem))
								{
									var viewItemUpdated = ViewItemBase.GenerateViewItem(viewItemNodeData);
									if (viewItemUpdated == null)
									{
										viewItemUpdated = new EmptyViewItem();
									}

									if (existingViewItem.CompareContent(viewItemUpdated))
									{
										existingViewItem.Update(viewItemNodeData);
									}
									else
									{
										if (i < viewUpdatedFromMonitor.ViewItems.Count)
										{
											viewItemUpdated.Parent = (viewUpdatedFromMonitor.ViewItems[i] as ViewItemBase).Parent;
											viewUpdatedFromMonitor.ViewItems[i] = viewItemUpdated;
											// Remembers the replaced slot's new item id so the
											// receiver can reset a selection that pointed at the
											// old item.
											oldViewItemId = viewItemUpdated.Id; //so we can reset selected item in case it is replaced in view
										}
										else
										{
											viewUpdatedFromMonitor.ViewItems.Add(viewItemUpdated);
										}
									}
								}
								else
								{
									existingViewItem = ViewItemBase.GenerateViewItem(viewItemNodeData);
									if (existingViewItem == null) //in case the viewitem is unknown this is used
										existingViewItem = new EmptyViewItem();

									if (i < viewUpdatedFromMonitor.ViewItems.Count)
									{
										existingViewItem.Parent = (viewUpdatedFromMonitor.ViewItems[i] as ViewItemBase).Parent;
										viewUpdatedFromMonitor.ViewItems[i] = existingViewItem;
									}
									else
									{
										viewUpdatedFromMonitor.ViewItems.Add(existingViewItem);
									}
								}

								// Plugin items are initialized with their view id and index after
								// every placement, including updates in place. Items that are not
								// PlatformViewItem are skipped.
								InitializeDrarivel(viewUpdatedFromMonitor.ViewItems[i] as PlatformViewItem, viewUpdatedFromMonitor.Id,
											  i);

							}
							if (viewItemBaseDictionary.ContainsKey(viewItemId))
							{
								viewItemBaseDictionary.Remove(viewItemId);
							}
						}

						foreach (ViewItemBase viewItemBase in viewItemBaseDictionary.Values)
						{
							if (viewUpdatedFromMonitor.ViewItems.Contains(viewItemBase))
							{
								viewUpdatedFromMonitor.ViewItems.Remove(viewItemBase);
							}
						}

						changedViewGroup = viewUpdatedFromMonitor.GetViewGroup();
					}
					finally
					{
						//Reenable view updates
						_controllerManager.ApplicationController.GlobalViewSelection.EnableViewUpdate = true;
					}

				    // A view not attached to a view group raises no ViewGroupModified.
				    // OnVideoWallViewChanged is still raised for every handled event.
				    if (changedViewGroup != null)
				    {
					    ViewGroupEventArgs changedViewGroupEventArg = new ViewGroupEventArgs(changedViewGroup);
					    changedViewGroupEventArg.Views.Add(viewUpdatedFromMonitor);

					    changedViewGroupEventArg.CustomData = new ViewGroupChangedInfo(false,
					                                                                   ViewChangeType.
					                                                                       MonitorViewChange,
					                                                                   viewUpdatedFromMonitor.Id,
					                                                                   oldViewItemId);
					    _controllerManager.ApplicationController.ViewGroupModified(changedViewGroupEventArg);	//<-- Using override taking view group event arg
				    }
				}
			}

			this.FireOnVideoWallViewChanged(this, e);

            }
            catch (Exception ex)
            {
		        // Closing the application is the expected source of these exceptions, so they are
		        // logged without rethrowing.
		        _logger.LogInformation("An exception occured while handling monitor updates, this is most likely due to the program closing. The exception message: {Exception}", ex);
            }
        }

		private void InitializeDrarivel(PlatformViewItem viewItem, Guid viewId, int index)
		{
			if (viewItem != null)
			{
				viewItem.Initialize(viewId, index, true);
			}
		}

		#endregion

		#region Private methods for firing events
		[DebuggerStepThrough]
		private void FireOnVideoWallViewChanged(object sender, MonitorViewChangedEventArgs e)
		{
			VideoWallViewChangedEventHandler handler = this.OnVideoWallViewChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

        /// <summary>
        /// Event triggered when a new view is found on a VideoWall montitor
        /// </summary>
        public delegate void VideoWallViewChangedEventHandler(object sender, MonitorViewChangedEventArgs e);

		[DebuggerStepThrough]
		private void FireOnMonitorChanged(object sender, VideoWallMonitorChangedEventArgs e)
		{
			VideoWallMonitorChanged handler = this._onMonitorChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}
		#endregion

		/// <summary>
		/// Delegate for event triggered when a videowall is loaded.
		/// </summary>
		public delegate void VideoWallLoaded(object sender, System.EventArgs e);

		/// <summary>
		/// Event triggered when a videowall is loaded.
		/// </summary>
		public event VideoWallLoaded OnVideoWallLoaded;

		/// <summary>
		/// Delegate for event triggered when a videowall changes.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">Event arguments providing informaton about the VideoWall that has changed and how it has changed.</param>
		public delegate void VideoWallChanged(object sender, VideoWallChangedEventArgs e);
		private VideoWallChanged _onVideoWallChanged;
		/// <summary>
		/// Event triggered when a videowall changes.
		/// </summary>
		public event VideoWallChanged OnVideoWallChanged
		{
			// Same reference-counted forwarding as OnMonitorChanged, for wall-level changes.
			add
			{
				if (_controllerManager != null && _controllerManager.ServiceChannelController != null)
				{
					if (_videoWallChangedRegistredEvents.Count == 0)
					{
						_controllerManager.ServiceChannelController.VideoWallChanged += ServiceChannelController_VideoWallChanged;
					}
					
					if (!_videoWallChangedRegistredEvents.ContainsKey(value))
					{
						_videoWallChangedRegistredEvents.Add(value, 1);
					}
					else
					{
						_videoWallChangedRegistredEvents[value] += 1;
					}

					_onVideoWallChanged += value;
				}
			}

			remove
			{
				if (_controllerManager != null && _controllerManager.ServiceChannelController != null)
				{
					_onVideoWallChanged -= value;

					if (_videoWallChangedRegistredEvents.ContainsKey(value))
					{
						if (_videoWallChangedRegistredEvents[value] == 1)
						{
							_videoWallChangedRegistredEvents.Remove(value);
						}
						else
						{
							_videoWallChangedRegistredEvents[value] -= 1;
						}

						if (_videoWallChangedRegistredEvents.Count == 0)
						{
							_controllerManager.ServiceChannelController.VideoWallChanged -= ServiceChannelController_VideoWallChanged;
						}
					}
				}
			}
		}

		/// <summary>
		/// The event is forwarded to subscribers for every action, whether or not the cache
		/// changed.
		/// </summary>
		private async void ServiceChannelController_VideoWallChanged(object sender, VideoWallChangedEventArgs e)
		{
            switch (e.Data.Action)
			{
                case Action.Deleted:
                    {
                        lock (_lockObject)
                        {
                            VideoWall videoWallToBeRemoved = null;
                            foreach (var videoWall in _videoWalls)
                            {
                                if (videoWall.Id == e.Data.Id)
                                {
                                    videoWallToBeRemoved = videoWall;
                                    break;
                                }
                            }

                            if (videoWallToBeRemoved != null)
                            {
                                Group videoWallGroup = videoWallToBeRemoved.ViewGroup as Group;
                                if (videoWallGroup != null)
                                {
                                    // The Group's parent is the SmartWall view group, which is
                                    // reported as modified after the wall's monitor views are
                                    // removed.
                                    ViewGroup videoWallViewGroup = videoWallGroup.Parent as ViewGroup;

                                    ViewGroupEventArgs changedViewGroupEventArg = new ViewGroupEventArgs(videoWallViewGroup);
                                    changedViewGroupEventArg.CustomData = new ViewGroupChangedInfo(true, ViewChangeType.ViewChange);

                                    //delete corresponding views
                                    foreach (Monitor monitor in videoWallToBeRemoved.Monitors)
                                    {
                                        if (monitor != null)
                                        {
                                            View view = this.GetMonitorView(monitor) as View;
                                            if (view != null)
                                            {
                                                videoWallGroup.Views.RemoveAllById(view.Id);
                                            }
                                        }
                                    }

                                    VideoOS.UI.Common.WPF.Utils.Threading.DispatcherExtension.BeginInvoke(System.Windows.Application.Current.Dispatcher, new System.Action(() => _controllerManager.ApplicationController.ViewGroupModified(changedViewGroupEventArg)));
                                }
                                _videoWalls.Remove(videoWallToBeRemoved);
                            }    
                        }
                        break;
                    }
                case Action.Added:
					{
						// A newly added wall gets its group immediately, but monitor views are not
						// built here; they arrive through monitor Added events.
						VideoWall videoWallToBeAdded = await _serverCommandController.GetVideoWallAsync(e.Data.Id, CancellationToken.None).ConfigureAwait(false);
						if (videoWallToBeAdded != null)
						{
							lock (_lockObject)
							{
								Group group = new Group(videoWallToBeAdded.Name);
								_smartWallViewGroup.Groups.Add(group);
								videoWallToBeAdded.ViewGroup = group;
								_videoWalls.Add(videoWallToBeAdded);
							}
						}
						break;
					}
				case Action.Invalidate:
					{
						VideoWall videoWallToBeUpdated = null;
						lock (_lockObject)
                        {
                            foreach (var videoWall in _videoWalls)
                            {
                                if (videoWall.Id == e.Data.Id)
                                {
                                    // The server update runs on a copy outside the lock. The copy
                                    // then replaces the cached wall by id, so a wall removed in
                                    // the meantime is not re-added.
                                    videoWallToBeUpdated = new VideoWall(videoWall);
                                    break;
                                }
                            }
                        }

                        if (videoWallToBeUpdated != null)
                        {
                            await _serverCommandController.UpdateVideoWallAsync(videoWallToBeUpdated, CancellationToken.None).ConfigureAwait(false);
                            var group = videoWallToBeUpdated.ViewGroup as Group;
                            if (group != null)
                            {
                                group.DisplayName = videoWallToBeUpdated.Name; //update name
                            }

                            lock (_lockObject)
                            {
                                for (int i = 0; i < _videoWalls.Count; i++)
                                {
                                    var videoWall = _videoWalls[i];
                                    if (videoWall.Id == e.Data.Id)
                                    {
                                        _videoWalls[i] = videoWallToBeUpdated;
                                        break;
                                    }
                                }
                            }
                        }

                        break;
					}
			}

			FireOnVideoWallChanged(sender, e);
		}

		/// <summary>
		/// Fires the OnVideoWallChanged event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e"></param>
		[DebuggerStepThrough]
		private void FireOnVideoWallChanged(object sender, VideoWallChangedEventArgs e)
		{
			VideoWallChanged handler = this._onVideoWallChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		/// <summary>
		/// Delegate for events triggered when a preset changes.
		/// </summary>
		public delegate void VideoWallPresetChanged(object sender, VideoWallPresetChangedEventArgs e);
		private VideoWallPresetChanged _onVideoWallPresetChanged;
		/// <summary>
		/// Triggered when a preset is added, removed or changes
		/// </summary>
		public event VideoWallPresetChanged OnVideoWallPresetChanged
		{
			// Same reference-counted forwarding as OnMonitorChanged, for preset changes.
			add
			{
				if (_controllerManager != null && _controllerManager.ServiceChannelController != null)
				{
					if (_videoWallPresetChangedRegistredEvents.Count == 0)
					{
						_controllerManager.ServiceChannelController.VideoWallPresetChanged += ServiceChannelController_VideoWallPresetChanged;
					}

					if (!_videoWallPresetChangedRegistredEvents.ContainsKey(value))
					{
						_videoWallPresetChangedRegistredEvents.Add(value, 1);
					}
					else
					{
						_videoWallPresetChangedRegistredEvents[value] += 1;
					}

					_onVideoWallPresetChanged += value;
				}
			}

			remove
			{
				if (_controllerManager != null && _controllerManager.ServiceChannelController != null)
				{
					_onVideoWallPresetChanged -= value;

					if (_videoWallPresetChangedRegistredEvents.ContainsKey(value))
					{
						if (_videoWallPresetChangedRegistredEvents[value] == 1)
						{
							_videoWallPresetChangedRegistredEvents.Remove(value);
						}
						else
						{
							_videoWallPresetChangedRegistredEvents[value] -= 1;
						}

						if (_videoWallPresetChangedRegistredEvents.Count == 0)
						{
							_controllerManager.ServiceChannelController.VideoWallPresetChanged -= ServiceChannelController_VideoWallPresetChanged;
						}
					}
				}
			}
		}

		/// <summary>
		/// Preset changes follow the same pattern: look up under the lock, fetch from the server
		/// without it, then write back by id.
		/// </summary>
		private async void ServiceChannelController_VideoWallPresetChanged(object sender, VideoWallPresetChangedEventArgs e)
		{
			if (!HasVideoWall)
				return;

			switch (e.Data.Action)
			{
				case Action.Deleted:
					{
						Preset removedPreset = null;
						VideoWall videoWall = null;

						lock (_lockObject)
						{
							foreach (var vw in _videoWalls)
							{
								if (vw.Id.Equals(e.Data.ParentId))
								{
									videoWall = vw;
									foreach (var p in vw.Presets)
									{
										if (p.Id == e.Data.Id)
										{
											removedPreset = p;
											break;
										}
									}

									break;
								}
							}

							if (removedPreset != null && videoWall != null)
							{
								videoWall.Presets.Remove(removedPreset);
							}
						}
						break;
					}
				case Action.Added:
					{
						Guid videoWallId = e.Data.ParentId;
						VideoWall videoWallToClone = null;

						lock (_lockObject)
						{
							foreach (var vw in _videoWalls)
							{
								if (vw.Id == videoWallId)
								{
									videoWallToClone = new VideoWall(vw);
									break;
								}
							}
						}

						if (videoWallToClone != null)
						{
							// The preset is fetched against a copy of the wall, so the server call
							// never touches cached objects while unlocked.
							var preset = await _serverCommandController.GetVideoWallPresetAsync(videoWallToClone, e.Data.Id, CancellationToken.None).ConfigureAwait(false);

							if (preset != null)
							{
								lock (_lockObject)
								{
									foreach (var videoWall in _videoWalls)
									{
										if (videoWall.Id == videoWallId)
										{
											videoWall.Presets.Add(preset);
											break;
										}
									}
								}
							}
						}

						break;
					}
				case Action.Invalidate:
					{
						Preset presetToBeUpdated = null;
						VideoWall videoWall = null;
						lock (_lockObject)
						{
							foreach (var vw in _videoWalls)
							{
								if (vw.Id.Equals(e.Data.ParentId))
								{
									videoWall = vw;

									foreach (var p in vw.Presets)
									{
										if (p.Id == e.Data.Id)
										{
											presetToBeUpdated = new Preset(p);
											break;
										}
									}
									break;
								}
							}
						}

						if (presetToBeUpdated != null && videoWall != null)
						{
							Guid videoWallId = e.Data.ParentId;
							// If the preset disappears while awaiting, the write-back finds no
							// matching id and the update is dropped.
							await _serverCommandController.UpdatePresetAsync(videoWallId, presetToBeUpdated, CancellationToken.None).ConfigureAwait(false);
							lock (_lockObject)
							{
								foreach (var vw in _videoWalls)
								{
									if (vw.Id == e.Data.ParentId)
									{
										for (int i = 0; i < vw.Presets.Count; i++)
										{
											var p = vw.Presets[i];
											if (p.Id == e.Data.Id)
											{
												vw.Presets[i] = presetToBeUpdated;
												break;
											}
										}
										break;
									}
								}
							}
						}


						break;
					}
			}
			FireOnVideoWallPresetChanged(sender, e);
		}

		/// <summary>
		/// Fires the OnVideoWallPresetChanged event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e"></param>
		[DebuggerStepThrough]
		private void FireOnVideoWallPresetChanged(object sender, VideoWallPresetChangedEventArgs e)
		{
			VideoWallPresetChanged handler = this._onVideoWallPresetChanged;
			if (handler != null)
			{
				handler(sender, e);
			}
		}

		protected virtual void OnMonitorPlaybackStateChanged(VideoWallMonitorChangedEventArgs e)
		{
			MonitorPlaybackStateChanged?.Invoke(this, e);
		}

		internal event EventHandler<VideoWallMonitorChangedEventArgs> MonitorPlaybackStateChanged;

	    /// <summary>
	    /// One pending delayed reload per monitor view, keyed by ViewId in _delayedMonitorUpdates.
	    /// It holds the latest event arguments so the final reload reports the newest change.
	    /// </summary>
	    private class TimerUpdateMonitorData : IDisposable
	    {
			#region Constructors

		    public TimerUpdateMonitorData(Guid parentId, Guid viewId, bool hasParentGroup, MonitorViewChangedEventArgs eventArgs)
		    {
			    ParentId = parentId;
			    ViewId = viewId;
			    HasParentGroup = hasParentGroup;
			    EventArgs = eventArgs;
			    UpdateMonitorTimer.Tick += Timer_Tick;
		    }

			#endregion

			#region Properties

		    public Guid ParentId { get; set; }

		    public Guid ViewId { get; set; }

		    public bool HasParentGroup { get; set; }

		    public MonitorViewChangedEventArgs EventArgs { get; set; }

		    public TimerUpdateStates TimerUpdateState
		    {
			    get { return (TimerUpdateStates) _timerUpdateState; }
		    }

			#endregion

			public event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<TimerUpdateStates>> Elapsed;

			private void FireElapsed(TimerUpdateStates timerUpdateState)
			{
				Elapsed?.Invoke(this, new VideoOS.UI.Common.WPF.Utils.EventArgs<TimerUpdateStates>(timerUpdateState));
			}

			/// <summary>
			/// The timer runs on the application dispatcher, so Tick and Elapsed are raised on the
			/// UI thread. It starts disabled; RestartTimer is the only place that starts it.
			/// </summary>
			private DispatcherTimer UpdateMonitorTimer { get; } = new DispatcherTimer(DispatcherPriority.Normal, System.Windows.Application.Current.Dispatcher) { IsEnabled = false, Interval = ClientApplicationConfiguration.UpdateMonitorTimerInterval };
		    /// <summary>
		    /// The state is kept as an int so Interlocked can swap it atomically. The
		    /// TimerUpdateState property casts it back to the enum.
		    /// </summary>
		    private volatile int _timerUpdateState;
			private bool _disposed = false;

            /// <summary>
            /// The tick reports the state as it was, then forces it to Done. A tick after Running
            /// therefore reloads once, and the next tick reports Done, which lets the owner dispose
            /// the entry. The DispatcherTimer keeps ticking until it is stopped.
            /// </summary>
            private void Timer_Tick(object sender, System.EventArgs e)
            {
                FireElapsed((TimerUpdateStates) _timerUpdateState);
                Interlocked.Exchange(ref _timerUpdateState, (int) TimerUpdateStates.Done);
            }

            /// <summary>
            /// Starts or restarts the timer.
            /// If the timer is running, the interval is increased up to ClientApplicationConfiguration.UpdateMonitorMaxInterval when ClientApplicationConfiguration.UpdateMonitorThrottle
            /// is positive. 
            /// </summary>
            public void RestartTimer()
            {
                // First call moves the state from Init to Done and starts the timer at its base
                // interval. Every later call is a repeat event inside the same window. For those,
                // the interval grows by UpdateMonitorThrottle, up to UpdateMonitorMaxInterval, and
                // the state becomes Running. With a 500 ms interval, a 250 ms throttle and a 1000
                // ms maximum, repeats give 750 ms, then 1000 ms, then 1000 ms again, because 1250
                // exceeds the maximum.
                if (Interlocked.CompareExchange(ref _timerUpdateState, (int) TimerUpdateStates.Done, (int) TimerUpdateStates.Init) ==
                    (int) TimerUpdateStates.Init)
                {
                    UpdateMonitorTimer.Start();
                }
                else
                {
                    // Stop and Start are only called when the interval actually changes. Once the
                    // maximum is reached, a repeat leaves the running countdown untouched and only
                    // marks the state Running.
                    var newInterval = UpdateMonitorTimer.Interval + ClientApplicationConfiguration.UpdateMonitorThrottle;
                    //Set new interval. If bigger than max allowed - keep the current interval.
                    if (newInterval <= ClientApplicationConfiguration.UpdateMonitorMaxInterval)
                    {
                        UpdateMonitorTimer.Stop();
                        UpdateMonitorTimer.Interval = newInterval;
                        UpdateMonitorTimer.Start();
                    }
                    Interlocked.Exchange(ref _timerUpdateState, (int) TimerUpdateStates.Running);
                }
            }

		    protected virtual void Dispose(bool disposing)
			{
				if (!_disposed)
				{
					// Disposing stops the timer and unhooks Tick, so a disposed entry raises no
					// further Elapsed. A second Dispose does nothing.
					if (disposing)
					{
						_disposed = true;
					    UpdateMonitorTimer.Stop();
					    UpdateMonitorTimer.Tick -= Timer_Tick;
					}
				}
			}

			public void Dispose()
			{
				Dispose(disposing: true);
				GC.SuppressFinalize(this);
			}

			#region Enums

            public enum TimerUpdateStates
            {
                Init,
                Running,
                Done
            }

		    #endregion
	    }
		
	}
}
