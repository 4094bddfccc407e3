using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.Shared;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using PlaybackSpeedEventArgs = VideoOS.UI.Common.WPF.Timeline.Events.PlaybackSpeedEventArgs;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager;

/// <summary>
/// Specialized playback user control for PRIBEZO in the Smart Client.
/// </summary>
internal class SCPlaybackWpfUserControl : PlaybackWpfUserControlInternal, IComponentConnector
{
	private List<Guid> cameraGuids = new List<Guid>();

	private Timeline _timeline;

	private BookmarkInvalidationCoalescer _bookmarkInvalidation;

	private SCPlaybackController _playbackController;

	private IControllerManager _controllerManager;

	private bool _skipGaps = true;

	private bool _incomingAudioVisible;

	private bool _outgoingAudioVisible;

	private string _upperTimelineLabel = "";

	private string _lowerTimelineLabel = "";

	private bool _showTallUserControl;

	private bool _showSpeedControl;

	private bool _showTimeSpanControl;

	private bool _contentLoaded;

	/// <inheritdoc cref="P:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.ShowTallUserControl" />
	public override bool ShowTallUserControl
	{
		get
		{
			return _showTallUserControl;
		}
		set
		{
			_showTallUserControl = value;
			if (_timeline != null)
			{
				UpdateTimelineState();
			}
		}
	}

	/// <inheritdoc cref="P:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.ShowSpeedControl" />
	public override bool ShowSpeedControl
	{
		get
		{
			return _showSpeedControl;
		}
		set
		{
			_showSpeedControl = value;
			if (_timeline != null)
			{
				UpdateTimelineState();
			}
		}
	}

	/// <inheritdoc cref="P:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.ShowTimeSpanControl" />
	public override bool ShowTimeSpanControl
	{
		get
		{
			return _showTimeSpanControl;
		}
		set
		{
			_showTimeSpanControl = value;
			if (_timeline != null)
			{
				UpdateTimelineState();
			}
		}
	}

	/// <inheritdoc cref="P:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.SelectionFromTime" />
	public override DateTime SelectionFromTime
	{
		get
		{
			return _timeline.SelectionFromTime;
		}
		set
		{
			_timeline.SelectionFromTime = value;
		}
	}

	/// <inheritdoc cref="P:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.SelectionToTime" />
	public override DateTime SelectionToTime
	{
		get
		{
			return _timeline.SelectionToTime;
		}
		set
		{
			_timeline.SelectionToTime = value;
		}
	}

	/// <inheritdoc cref="P:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.TimeSpan" />
	public override TimeSpan TimeSpan
	{
		get
		{
			return _timeline.Span;
		}
		set
		{
			_timeline.Span = value;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:VideoOS.RemoteClient.Application.DRARIVEL.Manager.SCPlaybackWpfUserControl" /> class.
	/// </summary>
	/// <param name="controllerManager">The controller manager.</param>
	public SCPlaybackWpfUserControl(IControllerManager controllerManager)
	{
		InitializeComponent();
		_controllerManager = controllerManager;
	}

	/// <inheritdoc cref="M:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.Init(VideoOS.Platform.FQID)" />
	public override void Init(FQID playbackControllerFQID)
	{
		_playbackController = ((SCClientControl)ClientControl.Instance).GetBrowseController(playbackControllerFQID);
		_timeline = new Timeline();
		VideoOS.RemoteClient.Application.UI.Timeline.SmartClientTimelineHelper.InitTheme(_controllerManager, _timeline);
		_timeline.Time = _playbackController.BrowseTime;
		_timeline.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
		RegisterEvents();
		TimelineCacheSettings timelineCacheSettings = new TimelineCacheSettings(ClientApplicationConfiguration.Timeline_BlockLength, ClientApplicationConfiguration.Timeline_PrefetchRatio, ClientApplicationConfiguration.Timeline_KeepRatio, ClientApplicationConfiguration.Timeline_LiveViewsRefreshSpan, ClientApplicationConfiguration.Timeline_DatabaseStartRefreshSpan, ClientApplicationConfiguration.Timeline_UnusedDataKeepSpan);
		_timeline.InitCacheSettings(timelineCacheSettings);
		_timeline.AnimationDuration = ClientApplicationConfiguration.Timeline_AnimateDuration;
		_timeline.PlaybackSliderMaxSpeed = ClientApplicationConfiguration.Timeline_PlaybackSliderMax;
		UpdateTimelineState();
		UpdateBrowseControllerState();
		((FrameworkElement)_timeline).VerticalAlignment = VerticalAlignment.Stretch;
		((FrameworkElement)_timeline).HorizontalAlignment = HorizontalAlignment.Stretch;
		base.Content = _timeline;
	}

	/// <inheritdoc cref="M:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.SetCameras(System.Collections.Generic.List{VideoOS.Platform.FQID})" />
	public override void SetCameras(List<FQID> sources)
	{
		List<ISequenceSource> list = new List<ISequenceSource>();
		cameraGuids = new List<Guid>();
		foreach (FQID s in sources)
		{
			cameraGuids.Add(s.ObjectId);
			list.AddRange(SequenceSourceFactory.CreateSequenceSourceFromCamera(_controllerManager, s.ObjectId, includeMotion: true, includeIncomingAudio: true, includeOutgoingAudio: false, includeBookmarks: true, includeUnknownRetrivals: false, includeInProgressRetrivals: false));
		}
		_timeline.SetSequenceSources(list, new List<ISequenceSource>());
	}

	/// <inheritdoc cref="M:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.Close" />
	public override void Close()
	{
		UnRegisterEvents();
		base.Close();
	}

	/// <inheritdoc cref="M:VideoOS.Platform.Client.PlaybackWpfUserControlInternal.SetSequence(System.DateTime,System.DateTime)" />
	public override void SetSequence(DateTime startTime, DateTime endTime)
	{
		_playbackController.SetSequence(startTime, endTime);
	}

	private void RegisterEvents()
	{
		_timeline.TimeChanged += _timeline_TimeChanged;
		_timeline.PlaybackNavigationOccurred += _timeline_PlaybackNavigationOccurred;
		_timeline.PlaybackStateChanged += _timeline_PlaybackStateChanged;
		_timeline.PlaybackSpeedChanged += _timeline_PlaybackSpeedChanged;
		_timeline.SelectionStateChanged += _timeline_SelectionStateChanged;
		_timeline.PreviewMouseDown += _timeline_PreviewMouseDown;
		_controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
		_bookmarkInvalidation = new BookmarkInvalidationCoalescer(InvalidateBookmarkRange);
		_controllerManager.ApplicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;
		_playbackController.PlaybackTimeChangedEvent += PlaybackController_PlaybackTimeChangedEvent;
		_playbackController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
		_playbackController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
	}

	private void UnRegisterEvents()
	{
		_timeline.TimeChanged -= _timeline_TimeChanged;
		_timeline.PlaybackNavigationOccurred -= _timeline_PlaybackNavigationOccurred;
		_timeline.PlaybackStateChanged -= _timeline_PlaybackStateChanged;
		_timeline.PlaybackSpeedChanged -= _timeline_PlaybackSpeedChanged;
		_timeline.SelectionStateChanged -= _timeline_SelectionStateChanged;
		_timeline.PreviewMouseDown -= _timeline_PreviewMouseDown;
		_controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
		_controllerManager.ApplicationController.BookmarkChangeEvent -= ApplicationController_BookmarkChangeEvent;
		if (_bookmarkInvalidation != null)
		{
			_bookmarkInvalidation.Stop();
			_bookmarkInvalidation = null;
		}
		_playbackController.PlaybackTimeChangedEvent -= PlaybackController_PlaybackTimeChangedEvent;
		_playbackController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
		_playbackController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
	}

	private void PlaybackController_PlaybackTimeChangedEvent(object sender, PlaybackController.TimeEventArgs e)
	{
		_timeline.Time = e.Time;
	}

	private void UpdateTimelineState()
	{
		_timeline.ShowUpperTimelineBottomLine = _incomingAudioVisible || _outgoingAudioVisible;
		_timeline.ShowUpperTimelineTopLine = true;
		_timeline.ShowLowerTimelineTopLine = false;
		_timeline.ShowLowerTimelineBottomLine = false;
		_timeline.UpperTimelineLabel = _upperTimelineLabel;
		_timeline.LowerTimelineLabel = _lowerTimelineLabel;
		_timeline.UserPlaybackNavigationControlEnabled = true;
		_timeline.ShowTimelineAreaPlaybackControl = !_showTallUserControl;
		_timeline.ShowSecondaryNavigationControl = true;
		_timeline.ShowPlaybackSpeedControl = _showTallUserControl;
		_timeline.ShowPrimaryNavigationControl = true;
		_timeline.ShowControlsAreaUpper = _showTallUserControl;
		_timeline.ShowPlaybackSpeedControl = _showSpeedControl;
		_timeline.ShowSpanControl = _showTimeSpanControl;
		_timeline.ShowSetupControl = false;
		_timeline.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
	}

	private void UpdateBrowseControllerState()
	{
		_playbackController.SkipGapsWhenPlaying = _skipGaps;
	}

	private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
	{
		UpdateTimelineState();
	}

	private void ApplicationController_BookmarkChangeEvent(object sender, BookmarkChangeEventArgs e)
	{
		if (_bookmarkInvalidation != null)
		{
			_bookmarkInvalidation.Add(e.DeviceId, e.TimeBegin, e.TimeEnd);
			if (e.PreviousTimeBegin.HasValue && e.PreviousTimeEnd.HasValue)
			{
				_bookmarkInvalidation.Add(e.DeviceId, e.PreviousTimeBegin.Value, e.PreviousTimeEnd.Value);
			}
		}
	}

	private void InvalidateBookmarkRange(Guid deviceId, DateTime timeBegin, DateTime timeEnd)
	{
		List<ISequenceSource> sequenceSources = SequenceSourceFactory.CreateSequenceSourceFromCamera(_controllerManager, deviceId, includeMotion: false, includeIncomingAudio: false, includeOutgoingAudio: false, includeBookmarks: true, includeUnknownRetrivals: false, includeInProgressRetrivals: false).ToList();
		_timeline.InvalidateSequences(sequenceSources, timeBegin, timeEnd);
	}

	/// <summary>
	/// Playback mode changed event
	/// </summary>
	/// <param name="sender">The origin of the event (PlaybackController)</param>
	/// <param name="e">Arguments for the event.</param>
	private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackController.PlaybackModeEventArgs e)
	{
		switch (e.PlaybackMode)
		{
		case PlaybackController.PlaybackModeType.Forward:
			_timeline.PlaybackState = PlaybackState.Forward;
			break;
		case PlaybackController.PlaybackModeType.Reverse:
			_timeline.PlaybackState = PlaybackState.Backward;
			break;
		default:
			_timeline.PlaybackState = PlaybackState.Stopped;
			break;
		}
	}

	/// <summary>
	/// Speed changed event
	/// </summary>
	/// <param name="sender">The origin of the event (PlaybackController)</param>
	/// <param name="e">Arguments for the event.</param>
	private void BrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackController.PlaybackSpeedEventArgs e)
	{
		_timeline.PlaybackSpeed = e.Speed;
	}

	private void _timeline_TimeChanged(object sender, DateTimeEventArgs e)
	{
		DateTime dateTime = EnsureUtcTime(e.DateTime);
		if (dateTime != _playbackController.BrowseTime)
		{
			_playbackController.SetBrowseTime(dateTime, stopPlayback: true);
		}
	}

	private void _timeline_PlaybackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
	{
		_playbackController.PlaybackMode = PlaybackController.PlaybackModeType.Stop;
		switch (e.PlaybackNavigation)
		{
		case PlaybackNavigationEventArgs.PlaybackNavigationType.First:
			_playbackController.BrowseBegin();
			break;
		case PlaybackNavigationEventArgs.PlaybackNavigationType.PreviousSequence:
			_playbackController.BrowsePreviousSequence();
			break;
		case PlaybackNavigationEventArgs.PlaybackNavigationType.Previous:
			_playbackController.BrowsePrevious();
			break;
		case PlaybackNavigationEventArgs.PlaybackNavigationType.Next:
			_playbackController.BrowseNext();
			break;
		case PlaybackNavigationEventArgs.PlaybackNavigationType.NextSequence:
			_playbackController.BrowseNextSequence();
			break;
		case PlaybackNavigationEventArgs.PlaybackNavigationType.Last:
			_playbackController.BrowseEnd();
			break;
		}
	}

	private void _timeline_PlaybackStateChanged(object sender, PlaybackStateEventArgs e)
	{
		if (e.PlaybackState == PlaybackState.Stopped)
		{
			_playbackController.PlaybackMode = PlaybackController.PlaybackModeType.Stop;
			return;
		}
		if (_timeline.SelectionState == SelectionState.Enabled && _playbackController.BrowseTime >= _timeline.SelectionFromTime && _playbackController.BrowseTime <= _timeline.SelectionToTime)
		{
			_playbackController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
		}
		if (e.PlaybackState == PlaybackState.Forward)
		{
			_playbackController.PlaybackMode = PlaybackController.PlaybackModeType.Forward;
		}
		else
		{
			_playbackController.PlaybackMode = PlaybackController.PlaybackModeType.Reverse;
		}
	}

	private void _timeline_PlaybackSpeedChanged(object sender, PlaybackSpeedEventArgs e)
	{
		_playbackController.PlaybackSpeed = e.PlaybackSpeed;
	}

	private void _timeline_SelectionStateChanged(object sender, EventArgs e)
	{
		if (_timeline.SelectionState == SelectionState.Disabled)
		{
			_playbackController.ClearPlaybackLoopInterval();
		}
		else
		{
			_playbackController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
		}
	}

	private void _timeline_PreviewMouseDown(object sender, MouseButtonEventArgs e)
	{
		OnPreviewMouseDown(e);
	}

	private static DateTime EnsureUtcTime(DateTime time)
	{
		if (time.Kind != DateTimeKind.Utc)
		{
			return time.ToUniversalTime();
		}
		return time;
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "10.0.0.0")]
	public void InitializeComponent()
	{
		if (!_contentLoaded)
		{
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/VideoOS.RemoteClient.Application;component/drarivel/manager/scplaybackwpfusercontrol.xaml", UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}
	}

	[DebuggerNonUserCode]
	[GeneratedCode("PresentationBuildTasks", "10.0.0.0")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	void IComponentConnector.Connect(int connectionId, object target)
	{
		_contentLoaded = true;
	}
}
