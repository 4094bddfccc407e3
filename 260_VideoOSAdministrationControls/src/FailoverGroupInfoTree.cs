using System;
using Microsoft.Extensions.Logging;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Management.Common.Licensing;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.WpfControls;
using VideoOS.Utilities.Sorting;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// VMO info tree
	/// </summary>
	public sealed class FailoverGroupInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// Icon for recorders with failover group but no group assigned to it
		/// </summary>
		public static Bitmap ExpandedIcon;

		/// <summary>
		/// Icon for a collapsed failover group
		/// </summary>
		public static Bitmap CollapsedIcon;

		/// <summary>
		/// failoverGroup
		/// </summary>
		public FailoverServerGroup FailoverGroup { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FailoverGroupInfoTree"/> class.
		/// </summary>
		/// <param name="failoverServerGroup">The failover server group.</param>
		public FailoverGroupInfoTree(FailoverServerGroup failoverServerGroup)
		{
			FailoverGroup = failoverServerGroup;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="expanded">if set to <c>true</c> [expanded].</param>
		/// <returns></returns>
		public Bitmap RenderIcon(bool expanded)
		{
			// A new Bitmap copy is returned, so the caller can dispose or draw on it without
			// touching the shared static icon.
			return new Bitmap(expanded ? ExpandedIcon : CollapsedIcon);
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return FailoverGroup.Description; }
		}

		int ITreeSortComparable.SortOrderGroup
		{
			get { return 0; }
		}

		string ITreeSortComparable.SortKey
		{
			get { return FailoverGroup.Name; }
		}

		int ITreeSortComparable.CompareTo(object other)
		{
			FailoverGroupInfoTree fgi = other as FailoverGroupInfoTree;
			if (fgi != null)
				return AlphanumericComparatorFast.CompareStrings(FailoverGroup.Name, fgi.FailoverGroup.Name);
			// Failover groups sort before hot standby groups. HotStandbyGroupInfoTree.CompareTo
			// returns the opposite (1), which keeps the pair consistent.
			if (other is HotStandbyGroupInfoTree)
				return -1;
			return 0;
		}
		#endregion
	}

	/// <summary>
	/// Provide icons for failover groups with failover recorders assigned
	/// </summary>
	public sealed class HotStandbyGroupInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// Icon for recorders with failover group and group assigned to it
		/// </summary>
		public static Bitmap ExpandedIcon { get; set; }

		/// <summary>
		/// Icon for a collapsed hot standby group
		/// </summary>
		public static Bitmap CollapsedIcon { get; set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="HotStandbyGroupInfoTree"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public HotStandbyGroupInfoTree(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="expanded">if set to <c>true</c> [expanded].</param>
		/// <returns></returns>
		public Bitmap RenderIcon(bool expanded)
		{
			// A copy is returned, as in FailoverGroupInfoTree, so the shared static icon stays
			// untouched.
			return new Bitmap(expanded ? ExpandedIcon : CollapsedIcon);
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return string.Empty; }
		}

		int ITreeSortComparable.SortOrderGroup
		{
			get { return 0; }
		}

		string ITreeSortComparable.SortKey
		{
			get { return Name; }
		}

		int ITreeSortComparable.CompareTo(object other)
		{
			HotStandbyGroupInfoTree hbgi = other as HotStandbyGroupInfoTree;
			if (hbgi != null)
				return AlphanumericComparatorFast.CompareStrings(Name, hbgi.Name);
			// This mirrors FailoverGroupInfoTree.CompareTo, which returns -1 against this type, so
			// the two group kinds always compare in opposite directions.
			if (other is FailoverGroupInfoTree)
				return 1;
			return 0;
		}

		#endregion
	}

	/// <summary>
	/// Info tree for failover recorders
	/// </summary>
	public sealed class FailoverServerInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		private Common.Integration.ServiceController.RecorderFailoverServiceState _status;

		/// <summary>
		/// Icon for recorders
		/// </summary>
		public static Bitmap PrimaryIcon { get; set; }

		/// <summary>
		/// Overlay for a failover server in a good state
		/// </summary>
		public static Bitmap FailoverStatusOk { get; set; }

		/// <summary>
		/// Overlay for a failover server that needs attention
		/// </summary>
		public static Bitmap FailoverStatusAttention { get; set; }

		/// <summary>
		/// The failover recorder
		/// </summary>
		public FailoverServer FailoverServer { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FailoverServerInfoTree"/> class.
		/// </summary>
		/// <param name="failoverRecorder">The failover recorder.</param>
		public FailoverServerInfoTree(FailoverServer failoverRecorder)
		{
			FailoverServer = failoverRecorder;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The e.</param>
		/// <returns></returns>
		public override Bitmap RenderIcon(EventArgs e)
		{
			return RenderIcon(e, true);
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		/// <param name="showStatusOverlay">if set to <c>true</c> [show status overlay].</param>
		/// <returns></returns>
		public Bitmap RenderIcon(EventArgs e, bool showStatusOverlay)
		{
			// A disabled failover server gets the disabled overlay without querying the status
			// watcher, and _status is left at its previous value.
			if (!FailoverServer.Enabled)
				return Overlay(PrimaryIcon, DisabledOverlay);

			// Without the overlay no status is fetched, so ToolTip keeps describing the status
			// from the last render that used the overlay.
			if (!showStatusOverlay)
				return PrimaryIcon;

			// The status is cached in _status so that ToolTip describes the same state as the last
			// rendered icon. ToolTip reads no status of its own, so until a render with the
			// overlay runs, _status stays null and the tooltip reports a connection error.
			_status = Administration.Client.StaticApp.App.FailoverStatusWatcher.GetFailoverStatus(FailoverServer.Id);
			if (_status == null)
				return Overlay(PrimaryIcon, ErrorOverlay);

			switch (_status.WatchingState)
			{
				case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerStarting:
				case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerBackInUse:
				case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerIsStarted:
				case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerStartedExternally:
				case Common.Integration.ServiceController.WatchingState.FailoverStartUpError:
				case Common.Integration.ServiceController.WatchingState.OkFailoverServerNotInUse:

					{
						// An SSL or authorization error on any watched recorder overrides every
						// "OK" watching state and shows the error overlay instead of the OK
						// overlay.
						if (_status.RecorderWatchItems.Where(rw => rw.Errors.HasFlag(Common.Integration.ServiceController.RecorderWatchItemErrors.SslCommunication) || rw.Errors.HasFlag(Common.Integration.ServiceController.RecorderWatchItemErrors.Authorization)).Any())
							return Overlay(PrimaryIcon, ErrorOverlay);
						if (_status.HasAuthorizationErrorWithLocalRecorder)
							return Overlay(PrimaryIcon, ErrorOverlay);
						return Overlay(PrimaryIcon, FailoverStatusOk);
					}

				case Common.Integration.ServiceController.WatchingState.FailoverServerInUse:
				case Common.Integration.ServiceController.WatchingState.FailoverServerInUseBackInUse:
					return Overlay(PrimaryIcon, FailoverStatusAttention);

				case Common.Integration.ServiceController.WatchingState.Unknown:
				default:
					return Overlay(PrimaryIcon, ErrorOverlay);
			}

		}

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get
			{
				if (!FailoverServer.Enabled)
					return FailoverServer.Description;
				if (_status == null)
					return Properties.Forms.IconTipErrorConnection;

				switch (_status.WatchingState)
				{
					case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerStarting:
					case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerBackInUse:
						return Properties.Forms.IconTipRecorderStarting;
					case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerIsStarted:
					case Common.Integration.ServiceController.WatchingState.FailoverServerOkRecoveryServerStartedExternally:
					case Common.Integration.ServiceController.WatchingState.OkFailoverServerNotInUse:
					case Common.Integration.ServiceController.WatchingState.FailoverStartUpError:
						return WaitingWatchingStateToolTipText();
					case Common.Integration.ServiceController.WatchingState.FailoverServerInUse:
					case Common.Integration.ServiceController.WatchingState.FailoverServerInUseBackInUse:
						RecordingServer fr = null;
						// Guid.Empty means no failing recorder is known. The lookup is skipped and
						// the tooltip falls back to the description.
						if (_status.FailingRecorderId != Guid.Empty)
							fr = Administration.Client.StaticApp.App.VmoClient.ManagementServer.RecordingServers[_status.FailingRecorderId];
						if (fr == null)
							return FailoverServer.Description;
						return string.Format(CultureInfo.CurrentCulture, Properties.Forms.IconTipFailoverActive, fr.Name);
					case Common.Integration.ServiceController.WatchingState.NoStatusFromFailoverServer:
						return Properties.Forms.IconTipErrorConnection;
					case Common.Integration.ServiceController.WatchingState.Unknown:
						// For an Unknown state the local recorder problems are reported in a fixed
						// order: startup error, then SSL, then authorization. Only the first one
						// that applies is shown.
						if (_status.LocalRecorderStartupError)
							return Properties.Forms.IconTipFailoverRecorderStartupError;
						if (_status.HasSslErrorWithLocalRecorder)
							return Properties.Forms.IconTipFailoverLocalSslError;
						if (_status.HasAuthorizationErrorWithLocalRecorder)
							return Properties.Forms.IconTipFailoverLocalAuthorizationError;
						return Properties.Forms.IconTipErrorGeneral;
					default:
						return Properties.Forms.IconTipErrorGeneral;
				}
			}
		}

		private string WaitingWatchingStateToolTipText()
		{
			// An authorization error with the local recorder replaces the whole per-recorder error
			// list.
			if (_status.HasAuthorizationErrorWithLocalRecorder)
				return Properties.Forms.IconTipFailoverLocalAuthorizationError;
			StringBuilder errorInformation = new StringBuilder();

			// Recorders that the management server does not list are skipped. The query is lazy
			// and is evaluated again by Any and by ForEach.
			var sslRecorders = _status.RecorderWatchItems.Where(rw => rw.Errors.HasFlag(Common.Integration.ServiceController.RecorderWatchItemErrors.SslCommunication) && FailoverServer.ManagementServer.RecordingServers[rw.RecorderId] != null).Select(rw => new { recorderName = FailoverServer.ManagementServer.RecordingServers[rw.RecorderId].Name });
			if (sslRecorders.Any())
			{
				errorInformation.AppendFormat(CultureInfo.CurrentCulture, Properties.Forms.IconTipFailoverSslError).AppendLine();
				sslRecorders.ForEach(r =>
				{
					errorInformation.AppendFormat(CultureInfo.CurrentCulture, Properties.Forms.RecorderNameListItem, r.recorderName);
				});
			}

			var authorizationErrorRecorders = _status.RecorderWatchItems.Where(rw => rw.Errors.HasFlag(Common.Integration.ServiceController.RecorderWatchItemErrors.Authorization) && FailoverServer.ManagementServer.RecordingServers[rw.RecorderId] != null).Select(rw => new { recorderName = FailoverServer.ManagementServer.RecordingServers[rw.RecorderId].Name });
			if (authorizationErrorRecorders.Any())
			{
				// A blank line separates the authorization section from the SSL section, and is
				// only added when the SSL section exists.
				if (errorInformation.Length != 0)
					errorInformation.AppendLine();
				errorInformation.AppendFormat(CultureInfo.CurrentCulture, Properties.Forms.IconTipFailoverAuthorizationError).AppendLine();
				authorizationErrorRecorders.ForEach(r =>
				{
					errorInformation.AppendFormat(CultureInfo.CurrentCulture, Properties.Forms.RecorderNameListItem, r.recorderName).AppendLine();
				});
			}
			if (errorInformation.Length != 0)
				return errorInformation.ToString();
			// With no listed errors the tooltip falls back to the description.
			return FailoverServer.Description;
		}
		#region ITreeSortComparable

		int ITreeSortComparable.SortOrderGroup { get { return 0; } }
		string ITreeSortComparable.SortKey { get { return FailoverServer.Name; } }
		int ITreeSortComparable.CompareTo(object other)
		{
			FailoverServerInfoTree fsi = other as FailoverServerInfoTree;

			// Any other type compares as equal (0).
			return fsi == null ? 0 : AlphanumericComparatorFast.CompareStrings(FailoverServer.Name, fsi.FailoverServer.Name);
		}

		#endregion
	}

	/// <summary>
	/// Info tree for recording servers (Recorder Legacy)
	/// </summary>
	public sealed class RecordingServerInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// The recording server
		/// </summary>
		public RecordingServer RecordingServer { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingServerInfoTree"/> class.
		/// </summary>
		/// <param name="recordingServer">The recording server.</param>
		public RecordingServerInfoTree(RecordingServer recordingServer)
		{
			RecordingServer = recordingServer;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		/// <returns></returns>
		public override Bitmap RenderIcon(EventArgs e)
		{
			// The recorder's primary icon is reused, so legacy recording servers look like
			// recorders with no status overlay.
			return new Bitmap(RecorderInfoTree.PrimaryIcon);
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return RecordingServer.Description; }
		}
		#endregion

		#region ITreeSortComparable

		/// <summary>
		/// This is the same sort group value as RecorderInfoTree (7), so legacy and new recorders
		/// fall into the same group.
		/// </summary>
		int ITreeSortComparable.SortOrderGroup { get { return 7; } }
		string ITreeSortComparable.SortKey { get { return RecordingServer.Name; } }
		int ITreeSortComparable.CompareTo(object other)
		{
			RecordingServerInfoTree rsi = other as RecordingServerInfoTree;

			// Any other type compares as equal (0).
			return rsi == null ? 0 : AlphanumericComparatorFast.CompareStrings(RecordingServer.Name, rsi.RecordingServer.Name);
		}

		#endregion
	}

	/// <summary>
	/// VMO info tree
	/// </summary>
	public class ManagementServerInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// icon for ManagementServer
		/// </summary>
		public static Bitmap ServerIcon { get; set; }

		/// <summary>
		/// id
		/// </summary>
		public Guid Id { get; private set; }

		/// <summary>
		/// name
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ManagementServerInfoTree"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		public ManagementServerInfoTree(Guid id, string name)
		{
			Id = id;
			Name = name;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The e.</param>
		/// <returns></returns>
		public override Bitmap RenderIcon(EventArgs e)
		{
			// Unlike most RenderIcon methods here, this returns the shared static bitmap itself,
			// not a copy.
			return ServerIcon;
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return Name; }
		}

		///<summary>
		/// Sort order
		///</summary>
		public int SortOrderGroup
		{
			get { return 24; }
		}

		///<summary>
		/// Sort key
		///</summary>
		public string SortKey
		{
			get { return Name; }
		}

		///<summary>
		/// Compare to another instance
		///</summary>
		///<param name="other"></param>
		///<returns></returns>
		public int CompareTo(object other)
		{
			ManagementServerInfoTree i = other as ManagementServerInfoTree;

			// Any other type compares as equal (0).
			return i == null ? 0 : AlphanumericComparatorFast.CompareStrings(Name, i.Name);
		}

		#endregion
	}

	/// <summary>
	/// VMO info tree
	/// </summary>
	public class ServerGroupInfoTree : IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// id
		/// </summary>
		public Guid Id { get; private set; }

		/// <summary>
		/// name
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerGroupInfoTree"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		public ServerGroupInfoTree(Guid id, string name)
		{
			Id = id;
			Name = name;
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return Name; }
		}

		///<summary>
		/// Sort order
		///</summary>
		public int SortOrderGroup
		{
			get { return 22; }
		}

		///<summary>
		/// Sort key
		///</summary>
		public string SortKey
		{
			get { return Name; }
		}

		///<summary>
		/// Compare to another instance
		///</summary>
		///<param name="other"></param>
		///<returns></returns>
		public int CompareTo(object other)
		{
			ServerGroupInfoTree i = other as ServerGroupInfoTree;

			return i == null ? 0 : AlphanumericComparatorFast.CompareStrings(Name, i.Name);
		}

		#endregion
	}

	/// <summary>
	/// VMO info tree
	/// </summary>
	public class RegisteredServerInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// icon for ManagementServer
		/// </summary>
		public static Bitmap ServerIcon { get; set; }

		/// <summary>
		/// id
		/// </summary>
		public Guid Id { get; private set; }

		/// <summary>
		/// name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RegisteredServerInfoTree"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		/// <param name="serverType">The server type.</param>
		public RegisteredServerInfoTree(Guid id, string name, Guid serverType)
		{
			Id = id;
			// The stored name already includes the server type text, so the tooltip, sort key and
			// comparison all use the combined string.
			Name = Common.Integration.Localization.MapServiceTypeToNameWithType(name, serverType);
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The event data</param>
		/// <returns></returns>
		public override Bitmap RenderIcon(EventArgs e)
		{
			// This returns the shared static bitmap itself, not a copy.
			return ServerIcon;
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return Name; }
		}

		///<summary>
		/// Sort order
		///</summary>
		public int SortOrderGroup
		{
			// This is the same sort group value as ServerGroupInfoTree (22).
			get { return 22; }
		}

		///<summary>
		/// Sort key
		///</summary>
		public string SortKey
		{
			get { return Name; }
		}

		///<summary>
		/// Compare to another instance
		///</summary>
		///<param name="other"></param>
		///<returns></returns>
		public int CompareTo(object other)
		{
			RegisteredServerInfoTree i = other as RegisteredServerInfoTree;

			return i == null ? 0 : AlphanumericComparatorFast.CompareStrings(Name, i.Name);
		}

		#endregion
	}

	/// <summary>
	/// Info tree for recording server (recorder 'new').
	/// In fail-over scenarios the Recorder represents a Fail-over Recorder
	/// i.e. the <see cref="ServiceId"/> will be the Fail-over ID.
	/// </summary>
	public sealed class RecorderInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// The icon for the directly connected recorders
		/// </summary>
		public static Bitmap PrimaryIcon;

		/// <summary>
		/// The icon for fail-over recorders
		/// </summary>
		public static Bitmap FailoverIcon;

		/// <summary>
		/// The image used to show in-active recorders
		/// </summary>
		public static Bitmap ActivateOverlay;

		/// <summary>
		/// The status overlay image
		/// </summary>
		public static Bitmap StatusOverlay;

		/// <summary>
		/// The status of the Recording Server, if any.
		/// </summary>
		private Common.Integration.Command.RecorderStatusInfo _status;

		/// <summary>
		/// The recorder
		/// </summary>
		public Common.Integration.Configuration.Recorder Recorder { get; private set; }

		/// <summary>
		/// Have all child elements been loaded?
		/// </summary>
		public bool ChildrenLoaded { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RecorderInfoTree"/> class.
		/// This constructor creates the tree info and set ChildrenLoaded = false!
		/// </summary>
		/// <param name="recorder">The recorder.</param>
		public RecorderInfoTree(Common.Integration.Configuration.Recorder recorder)
		{
			Recorder = recorder;
			// Children are loaded later, and this flag records whether that has been done.
			ChildrenLoaded = false;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		/// <returns></returns>
		public override Bitmap RenderIcon(EventArgs e)
		{
			return RenderIcon(e, true);
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		/// <param name="showOverlay">if set to <c>true</c> [show overlay].</param>
		/// <returns></returns>
		public Bitmap RenderIcon(EventArgs e, bool showOverlay)
		{
			// The status is cleared before each render, so without a LiveStream the icon shows a
			// connection error rather than a stale state. ToolTip later reads whatever this render
			// stored.
			_status = null;
			if (LiveStream != null)
				_status = LiveStream.GetRecorderStatus(Recorder.ID);

			MainIcon mainIcon;
			StateOverlay stateOverlay;
			AnalyzeStatus(out mainIcon, out stateOverlay);

			// The version flag is added after AnalyzeStatus, so it can be combined with any state,
			// including a connection error. Even so, it only shows as an overlay when Activate and
			// DbRepair are not set.
			if (IsNewVersionRequired())
				stateOverlay |= StateOverlay.NewRecorderVersionRequired;

			Bitmap map;
			if (mainIcon != MainIcon.Failover)
				map = new Bitmap(PrimaryIcon);
			else
				map = new Bitmap(FailoverIcon);

			if (showOverlay)
			{
				// The overlays are exclusive and ranked: Activate first, then DbRepair, then any
				// error flag. Only one overlay is drawn even when several flags are set, while
				// ToolTip lists every flag.
				if (stateOverlay.HasFlag(StateOverlay.Activate))
					map = Overlay(map, ActivateOverlay);
				else if (stateOverlay.HasFlag(StateOverlay.DbRepair))
					map = Overlay(map, RepairDbOverlay);
				else if (stateOverlay.HasFlag(StateOverlay.ErrorConnection) ||
						 stateOverlay.HasFlag(StateOverlay.ErrorDbStorageOffline) ||
						 stateOverlay.HasFlag(StateOverlay.ErrorArchiveStorageOffline) ||
						 stateOverlay.HasFlag(StateOverlay.NewRecorderVersionRequired))
					map = Overlay(map, ErrorOverlay);
			}
			return map;
		}

		/// <summary>
		/// Analyzes the status.
		/// </summary>
		/// <param name="mainIcon">The main icon.</param>
		/// <param name="stateOverlay">The state overlay.</param>
		private void AnalyzeStatus(out MainIcon mainIcon, out StateOverlay stateOverlay)
		{
			mainIcon = MainIcon.Recorder;
			stateOverlay = StateOverlay.None;
			// A missing status or a failed connection returns early. Activation, repair, storage
			// and failover flags are then never set, so ErrorConnection is the only flag and the
			// main icon stays Recorder.
			if (_status == null || _status.ConnectionStatus != Common.Integration.Command.RecorderConnectionStatus.Connected)
			{
				stateOverlay = StateOverlay.ErrorConnection;
				return;
			}
			if (_status.AttachStatus == Common.Integration.Command.RecorderAttachStatus.AttachedPending)
			{
				stateOverlay = StateOverlay.Activate;
				return;
			}

			if (_status.Status.HasFlag(Common.Integration.Command.RecorderStatuses.RepairingDatabase))
				stateOverlay |= StateOverlay.DbRepair;
			if (_status.Status.HasFlag(Common.Integration.Command.RecorderStatuses.StorageOffline))
				stateOverlay |= StateOverlay.ErrorDbStorageOffline;
			if (_status.Status.HasFlag(Common.Integration.Command.RecorderStatuses.ArchivingStorageOffline))
				stateOverlay |= StateOverlay.ErrorArchiveStorageOffline;
			if (_status.Status.HasFlag(Common.Integration.Command.RecorderStatuses.Failover))
				mainIcon = MainIcon.Failover;
		}

		/// <summary>
		/// Determines whether the recording server has the newest version.
		/// Will return 'true' when SMC and RS does not have same version.
		/// </summary>
		/// <returns>
		///   <c>true</c> if [is new version required]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsNewVersionRequired()
		{
			// We do this to avoid mismatch of version between SMC and RS.
			try
			{
				Version managementServerVersion = Administration.Client.StaticApp.App.VmoClient.ManagementServer.Version;
				var v = Administration.Client.StaticApp.App.ServerConfigurationManager.ConfigurationManager.Dataset.RecordingServerService
					.Rows.Cast<Common.Integration.Configuration.ConfigurationDataSet.RecordingServerServiceRow>()
					.SingleOrDefault(r => Recorder.MasterServiceId == new Guid(r.pkid));
				if (v == null)
					return false;
				Version recorderServerVersion;
				recorderServerVersion = new Version(v.version);
				// A recorder version whose Major, Minor and Revision are all zero or less is
				// treated as unknown and never flags a mismatch.
				if (recorderServerVersion.Major <= 0 && recorderServerVersion.Minor <= 0 && recorderServerVersion.Revision <= 0)
					return false;//No information about version

				return recorderServerVersion.Major != managementServerVersion.Major || recorderServerVersion.Minor != managementServerVersion.Minor || recorderServerVersion.Revision != managementServerVersion.Revision;
			}
			catch (Common.Integration.Configuration.ConfigurationItemNotFoundException ex)
			{
				Administration.Client.App.Logger.LogWarning("Failed to find MasterServiceId value: {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get
			{
				MainIcon mainIcon;
				StateOverlay stateOverlay;
				AnalyzeStatus(out mainIcon, out stateOverlay);

				if (IsNewVersionRequired())
					stateOverlay |= StateOverlay.NewRecorderVersionRequired;

				StringBuilder text = new StringBuilder();

				if (mainIcon == MainIcon.Failover)
				{
					FailoverServer failoverServer = null;
					try
					{
						// _status is non-null here, because the Failover main icon is only chosen
						// after a successful connection status.
						failoverServer = Administration.Client.StaticApp.App.VmoClient.ManagementServer.FailoverServers[_status.ServiceId];
					}
					catch (VmoException ex)
					{
						Administration.Client.App.Logger.LogWarning("Failed to get failover server name for tooltip: {0}", ex.Message);
					}
					if (failoverServer != null)
						text.AppendFormat(CultureInfo.CurrentCulture, Properties.Forms.IconTipFailover, failoverServer.Name);
				}

				if (stateOverlay.HasFlag(StateOverlay.Activate))
					text.AppendLine(Properties.Forms.IconTipRecorderNotActivated);

				if (stateOverlay.HasFlag(StateOverlay.ErrorConnection))
					text.AppendLine(Properties.Forms.IconTipErrorConnection);

				if (stateOverlay.HasFlag(StateOverlay.DbRepair))
					text.AppendLine(Properties.Forms.IconTipErrorDbRepair);

				if (stateOverlay.HasFlag(StateOverlay.ErrorDbStorageOffline))
					text.AppendLine(Properties.Forms.IconTipErrorDbStorageOffline);

				if (stateOverlay.HasFlag(StateOverlay.ErrorArchiveStorageOffline))
					text.AppendLine(Properties.Forms.IconTipErrorDbArchiveStorageOffline);

				if (stateOverlay.HasFlag(StateOverlay.NewRecorderVersionRequired))
					text.AppendLine(Properties.Forms.IconTipErrorNewVersionRequired);

				// The description is shown only when no state line was added. A failover recorder
				// with a resolved failover server name therefore shows that name instead of its
				// description.
				if (text.Length == 0)
					text.Append(Recorder.Description);

				return text.ToString();
			}
		}

		#region ITreeSortComparable

		int ITreeSortComparable.SortOrderGroup { get { return 7; } }
		string ITreeSortComparable.SortKey { get { return Recorder.Name; } }
		int ITreeSortComparable.CompareTo(object other)
		{
			RecorderInfoTree ri = other as RecorderInfoTree;

			// Any other type compares as equal (0). The comparison uses the recorder name only,
			// not ServiceId.
			return ri == null ? 0 : AlphanumericComparatorFast.CompareStrings(Recorder.Name, ri.Recorder.Name);
		}

		/// <summary>
		/// These are bit flags, so several states can be combined in one value. Each member must
		/// keep a distinct single bit.
		/// </summary>
		[Flags]
		private enum StateOverlay
		{
			None = 0,

			Activate = 0x0001,

			DbRepair = 0x0002,

			ErrorConnection = 0x0004,

			ErrorDbStorageOffline = 0x0008,

			ErrorArchiveStorageOffline = 0x0010,

			NewRecorderVersionRequired = 0x0020
		}

		private enum MainIcon
		{
			Recorder,

			Failover
		}
		#endregion
	}

	/// <summary>
	/// Tree info for device hardware
	/// </summary>
	public sealed class HardwareInfoTree : IconInfo, IInfoTreeToolTip, ITreeSortComparable
	{
		/// <summary>
		/// Icon for hardware
		/// </summary>
		public static Bitmap PrimaryIcon;

		/// <summary>
		/// Icon for interconnected hardware ('Bridge')
		/// </summary>
		public static Bitmap InterconnectedIcon { get; set; }

		/// <summary>
		/// Has all child elements been loaded?
		/// </summary>
		public bool ChildrenLoaded { get; set; }

		/// <summary>
		/// The ip hardware
		/// </summary>
		public Common.Integration.Configuration.IPHardware Hardware { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="HardwareInfoTree"/> class.
		/// </summary>
		/// <param name="hardware">The hardware.</param>
		public HardwareInfoTree(Common.Integration.Configuration.IPHardware hardware)
		{
			Hardware = hardware;
			// Children are loaded later, and this flag records whether that has been done.
			ChildrenLoaded = false;
		}

		/// <summary>
		/// Renders the icon.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		/// <returns></returns>
		public override Bitmap RenderIcon(EventArgs e)
		{
			// Interconnected hardware gets its own icon, and disabled hardware gets the disabled
			// overlay on top of either icon.
			Bitmap map = Hardware.IsInterconnectedProduct ? new Bitmap(InterconnectedIcon) : new Bitmap(PrimaryIcon);
			if (!Hardware.Enabled)
			{
				map = Overlay(map, DisabledOverlay);
			}
			return map;
		}

		#region IInfoTreeToolTip Members

		/// <summary>
		/// Gets the tool tip.
		/// </summary>
		/// <value>The tool tip.</value>
		public string ToolTip
		{
			get { return Hardware.Description; }
		}
		#endregion

		#region ITreeSortComparable

		int ITreeSortComparable.SortOrderGroup { get { return 8; } }
		string ITreeSortComparable.SortKey { get { return Hardware.Name; } }
		int ITreeSortComparable.CompareTo(object other)
		{
			HardwareInfoTree i = other as HardwareInfoTree;
			if (i == null)
				return 0;
			int c = AlphanumericComparatorFast.CompareStrings(Hardware.Name, i.Hardware.Name);
			// Hardware with equal names is ordered next by MAC address, or by URI when this item
			// has no hosted hardware. The choice is made from this item's HasHostedHardware only,
			// not the other item's.
			if (c == 0)
			{
				if (Hardware.HasHostedHardware)
					c = AlphanumericComparatorFast.CompareStrings(Hardware.SettingUtilities.MacAddress, i.Hardware.SettingUtilities.MacAddress);
				else
					c = AlphanumericComparatorFast.CompareStrings(Hardware.Uri.AbsoluteUri, i.Hardware.Uri.AbsoluteUri);
			}
			return c;
		}

		#endregion
	}
}//Namespace
