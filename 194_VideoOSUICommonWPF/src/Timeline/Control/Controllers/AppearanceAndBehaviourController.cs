/*
 * Holds the display and playback settings for a timeline control and announces each change through
 * INotifyPropertyChanged, so bound views can refresh. The constructor fills fixed catalogues of
 * zoom spans and playback speeds and publishes all of them. UpdateTimelineSpans and
 * UpdatePlaybackSpeeds later narrow the published lists to an inclusive range. Nearly every setter
 * writes its field and raises PropertyChanged only when the value differs, passing a PropertyNames
 * member to OnPropertyChanged. Get-only height properties combine several of these settings into
 * pixel sizes, with TimelineTotalHeight summing three of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers.resources;

namespace VideoOS.UI.Common.WPF.Timeline.Control.Controllers
{
    /// <summary>
    /// Instances are mutable settings objects shared with listeners through the PropertyChanged
    /// event. Raised property names are always the ToString of a PropertyNames member.
    /// </summary>
    public class AppearanceAndBehaviourController : INotifyPropertyChanged
    {
        /// <summary>
        /// Each member's name is the text placed in PropertyChangedEventArgs. Most names equal a
        /// public property, so bindings by property name refresh. Listeners can compare
        /// e.PropertyName against PropertyNames.X.ToString().
        /// </summary>
        public enum PropertyNames
        {
            /// <summary>
            /// Has no matching property. SetSequenceSources raises it once for both
            /// UpperSequenceSources and LowerSequenceSources.
            /// </summary>
            SequenceSources,
            TimelineSpans,
            PlaybackSpeeds,
            PlaybackState,
            PlaybackSpeed,
            PlaybackPrimaryNavigationSpeed,
            TimeZone,
            UpperTimelineLabel,
            LowerTimelineLabel,
            TimelineAreaDisplayMode,
            ShowLegend,
            ShowUpperTimelineTopLine,
            ShowUpperTimelineBottomLine,
            ShowUpperTimelineCustomDataLine,
            ShowLowerTimelineTopLine,
            ShowLowerTimelineBottomLine,
            ShowLowerTimelineCustomDataLine,
            ShowControlsAreaUpper,
            ShowControlsAreaLower,
            ShowTimeSelectionControl,
            ShowPlaybackSpeedControl,
            ShowPrimaryNavigationControl,
            ShowSecondaryNavigationControl,
            ShowSpanControl,
            ShowSetupControl,
            ShowTimelineAreaPlaybackControl,
            ShowSpanContextMenuItem,
            ShowPlaybackPlayPauseControls,
            UserSelectionMarkerTimeChangeEnabled,
            UserSelectionControlEnabled,
            UserPlaybackNavigationControlEnabled,
            TimelineLineBackgroundBrush,
            SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush,
            SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush,
            SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush,
            SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush,
            SequenceSourceVisualAppearanceMarkerImage,
            SequenceSourceVisualAppearanceFillExtraZOrder1Brush,
            SequenceSourceVisualAppearanceFillExtraZOrder2Brush,
            SelectionInfoAvailable,
            NoDataDisplayText,
            PlaybackSliderMaxSpeed,
        }

        /// <summary>
        /// Stored and returned only; setting it raises no PropertyChanged.
        /// </summary>
        private ITimelineStyles _timelineStyles;
        /// <summary>
        /// Full span catalogue built in the constructor, ordered from 1 minute up to 28 days.
        /// UpdateTimelineSpans filters it and never changes it.
        /// </summary>
        private List<TimelineSpan> _availableTimelineSpans = new List<TimelineSpan>();
        /// <summary>
        /// Full speed catalogue built in the constructor, ordered from 0.1 up to 32.
        /// UpdatePlaybackSpeeds filters it and never changes it.
        /// </summary>
        private List<PlaybackSpeed> _availablePlaybackSpeeds = new List<PlaybackSpeed>();
        /// <summary>
        /// Empty until SetSequenceSources replaces both this and the lower list.
        /// </summary>
        private IEnumerable<ISequenceSource> _upperSequenceSources = new List<ISequenceSource>();
        private IEnumerable<ISequenceSource> _lowerSequenceSources = new List<ISequenceSource>();
        /// <summary>
        /// Published subset of _availableTimelineSpans. It is replaced by a new list, never edited
        /// in place.
        /// </summary>
        private List<TimelineSpan> _timelineSpans = new List<TimelineSpan>();
        /// <summary>
        /// Published subset of _availablePlaybackSpeeds. It is filled in the constructor before
        /// index 3 is read.
        /// </summary>
        private List<PlaybackSpeed> _playbackSpeeds = new List<PlaybackSpeed>();
        private PlaybackState _playbackState = PlaybackState.Stopped;
        /// <summary>
        /// Set directly in the constructor, so the first value raises no event.
        /// </summary>
        private PlaybackSpeed _playbackSpeed;
        /// <summary>
        /// Starts at 0 and has no range check.
        /// </summary>
        private double _playbackPrimaryNavigationSpeed;
        /// <summary>
        /// Starts as the machine's local zone.
        /// </summary>
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;
        private string _upperTimelineLabel = "";
        private string _lowerTimelineLabel = "";
        /// <summary>
        /// Starts at the enum's default value. TimelineAreaRulerSectionHeight is 26 only when this is
        /// Normal.
        /// </summary>
        private TimelineAreaDisplayMode _timelineAreaDisplayMode;
        /// <summary>
        /// Starts false, unlike most of the Show flags below.
        /// </summary>
        private bool _ShowLegend;
        /// <summary>
        /// The four top and bottom line flags below feed TimelineAreaTracksSectionHeight. The two
        /// custom data line flags do not.
        /// </summary>
        private bool _showUpperTimelineTopLine = true;
        private bool _showUpperTimelineBottomLine = true;
        private bool _showUpperTimelineCustomDataLine = true;
        private bool _showLowerTimelineTopLine = true;
        private bool _showLowerTimelineBottomLine = true;
        private bool _showLowerTimelineCustomDataLine = true;
        /// <summary>
        /// Only this flag, not _showControlsAreaLower, decides whether ControlsAreaHeight is 43 or
        /// 0.
        /// </summary>
        private bool _showControlsAreaUpper = true;
        private bool _showControlsAreaLower = true;
        private bool _showTimeSelectionControl = true;
        private bool _showPlaybackSpeedControl = true;
        private bool _showPrimaryNavigationControl = true;
        private bool _showSecondaryNavigationControl = true;
        private bool _showSpanControl = true;
        private bool _showSetupControl = true;
        /// <summary>
        /// Starts false, unlike its neighbours.
        /// </summary>
        private bool _showTimelineAreaPlaybackControl;
        private bool _showSpanContextMenuItem = true;
        private bool _showPlaybackPlayPauseControls = true;
        private bool _userSelectionMarkerTimeChangeEnabled = true;
        private bool _userSelectionControlEnabled = true;
        private bool _userPlaybackNavigationControlEnabled = true;
        /// <summary>
        /// Brushes and the marker image start null until a caller sets them.
        /// </summary>
        private Brush _timelineLineBackgroundBrush;
        private Brush _sequenceSourceVisualAppearanceFillTopLineLowZOrderBrush;
        private Brush _sequenceSourceVisualAppearanceFillTopLineHighZOrderBrush;
        private Brush _sequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush;
        private Brush _sequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush;
        private BitmapImage _sequenceSourceVisualAppearanceMarkerImage;
        private Brush _sequenceSourceVisualAppearanceFillExtraZOrder1Brush;
        private Brush _sequenceSourceVisualAppearanceFillExtraZOrder2Brush;
        private bool _selectionInfoAvailable = true;
        /// <summary>
        /// Starts null.
        /// </summary>
        private string _noDataDisplayText;
        /// <summary>
        /// Independent of PlaybackSpeeds; narrowing that list does not change this value.
        /// </summary>
        private double _playbackSliderMaxSpeed = 4.0;

        /// <summary>
        /// Raised by OnPropertyChanged only. Subscribers added after construction never see the
        /// constructor's initial assignments.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Order matters here. Each catalogue must be filled before its Update call, and the speed
        /// list must be published before _playbackSpeeds[3] is read. No subscriber can exist yet,
        /// so the events raised here reach nobody.
        /// </summary>
        public AppearanceAndBehaviourController()
        {
            // Spans are added in ascending order, so index 0 holds the smallest span and the last
            // index holds the largest.
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(1), Strings.SpanLabel1Minute));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(2), Strings.SpanLabel2Minutes));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(5), Strings.SpanLabel5Minutes));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(10), Strings.SpanLabel10Minutes));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(30), Strings.SpanLabel30Minutes));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(60), Strings.SpanLabel1Hour));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(2 * 60), Strings.SpanLabel2Hours));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(4 * 60), Strings.SpanLabel4Hours));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(8 * 60), Strings.SpanLabel8Hours));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(12 * 60), Strings.SpanLabel12Hours));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(16 * 60), Strings.SpanLabel16Hours));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromMinutes(20 * 60), Strings.SpanLabel20Hours));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromDays(1), Strings.SpanLabel1Day));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromDays(2), Strings.SpanLabel2Days));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromDays(4), Strings.SpanLabel4Days));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromDays(7), Strings.SpanLabel1Week));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromDays(14), Strings.SpanLabel2Weeks));
            _availableTimelineSpans.Add(new TimelineSpan(TimeSpan.FromDays(28), Strings.SpanLabel4Weeks));
            // Passing the first and last spans as the bounds publishes all 18 spans, because both
            // bounds are inclusive.
            UpdateTimelineSpans(_availableTimelineSpans[0].TimeSpan, _availableTimelineSpans[_availableTimelineSpans.Count - 1].TimeSpan);

            // Speeds are added in ascending order: 0.1, 0.25, 0.5, 1, 2, 4, 8, 16, 32.
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(0.1, Strings.SpeedLabelp10));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(0.25, Strings.SpeedLabelp25));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(0.5, Strings.SpeedLabelp50));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(1, Strings.SpeedLabel1));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(2, Strings.SpeedLabel2));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(4, Strings.SpeedLabel4));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(8, Strings.SpeedLabel8));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(16, Strings.SpeedLabel16));
            _availablePlaybackSpeeds.Add(new PlaybackSpeed(32, Strings.SpeedLabel32));
            // Bounds 0.1 and 32 keep all nine speeds.
            UpdatePlaybackSpeeds(_availablePlaybackSpeeds[0].Speed, _availablePlaybackSpeeds[_availablePlaybackSpeeds.Count - 1].Speed);

            // Index 3 of the full list is speed 1. The same object becomes both the starting speed
            // and NormalPlaybackSpeed. Writing the field skips the setter and its event.
            _playbackSpeed = NormalPlaybackSpeed = _playbackSpeeds[3];
        }

        /// <summary>
        /// Plain holder with no change notification. Listeners must read it when they need it.
        /// </summary>
        public ITimelineStyles TimelineStyles
        {
            get { return _timelineStyles; }
            set { _timelineStyles = value; }
        }

        /// <summary>
        /// Returns the enumerable exactly as passed to SetSequenceSources, or the initial empty
        /// list.
        /// </summary>
        public IEnumerable<ISequenceSource> UpperSequenceSources
        {
            get { return _upperSequenceSources; }
        }

        public IEnumerable<ISequenceSource> LowerSequenceSources
        {
            get { return _lowerSequenceSources; }
        }

        /// <summary>
        /// Stores both arguments without checks, so null or a lazily evaluated sequence is kept as
        /// given. It always raises the single SequenceSources event, even when the same sources are
        /// passed again.
        /// </summary>
        public void SetSequenceSources(IEnumerable<ISequenceSource> upperSequenceSources, IEnumerable<ISequenceSource> lowerSequenceSources)
        {
            _upperSequenceSources = upperSequenceSources;
            _lowerSequenceSources = lowerSequenceSources;
            OnPropertyChanged(PropertyNames.SequenceSources);
        }

        /// <summary>
        /// The private setter is reached only through UpdateTimelineSpans. That method always
        /// builds a new list, so an update with at least one match always raises TimelineSpans.
        /// </summary>
        public List<TimelineSpan> TimelineSpans
        {
            get { return _timelineSpans;}
            private set
            {
                // This is a reference comparison, because List does not overload !=.
                if (_timelineSpans != value)
                {
                    _timelineSpans = value;
                    OnPropertyChanged(PropertyNames.TimelineSpans);
                }
            }
        }

        /// <summary>
        /// The private setter is reached only through UpdatePlaybackSpeeds. A new list is built
        /// each time, so any update with at least one match raises PlaybackSpeeds.
        /// </summary>
        public List<PlaybackSpeed> PlaybackSpeeds
        {
            get { return _playbackSpeeds; }
            private set
            {
                if (_playbackSpeeds != value)
                {
                    _playbackSpeeds = value;
                    OnPropertyChanged(PropertyNames.PlaybackSpeeds);
                }
            }
        }

        /// <summary>
        /// Raises only on an actual state change. Setting Stopped again while already Stopped is
        /// silent.
        /// </summary>
        public PlaybackState PlaybackState
        {
            get { return _playbackState; }
            set
            {
                if (_playbackState != value)
                {
                    _playbackState = value;
                    OnPropertyChanged(PropertyNames.PlaybackState);
                }
            }
        }

        /// <summary>
        /// Any PlaybackSpeed can be assigned, including one not in PlaybackSpeeds. Narrowing
        /// PlaybackSpeeds later does not reset this value.
        /// </summary>
        public PlaybackSpeed PlaybackSpeed
        {
            get { return _playbackSpeed; }
            set
            {
                // Uses PlaybackSpeed's != operator. Unless that type defines one, this compares
                // references, so an equal but separate object still raises the event.
                if (_playbackSpeed != value)
                {
                    _playbackSpeed = value;
                    OnPropertyChanged(PropertyNames.PlaybackSpeed);
                }
            }
        }

        /// <summary>
        /// A get-only auto-property, so only the constructor can set it. It stays the speed-1 entry
        /// for the object's lifetime.
        /// </summary>
        public PlaybackSpeed NormalPlaybackSpeed { get; }

        /// <summary>
        /// A double compared with !=. A NaN value would never equal the stored value and so would
        /// raise the event on every set.
        /// </summary>
        public double PlaybackPrimaryNavigationSpeed
        {
            get { return _playbackPrimaryNavigationSpeed; }
            set
            {
                if (_playbackPrimaryNavigationSpeed != value)
                {
                    _playbackPrimaryNavigationSpeed = value;
                    OnPropertyChanged(PropertyNames.PlaybackPrimaryNavigationSpeed);
                }
            }
        }

        /// <summary>
        /// A null value is stored as given. Readers that convert times with this zone must handle
        /// null themselves.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get { return _timeZone; }
            set
            {
                if (_timeZone != value)
                {
                    _timeZone = value;
                    OnPropertyChanged(PropertyNames.TimeZone);
                }
            }
        }

        /// <summary>
        /// String != compares text, so assigning a different instance with the same characters
        /// raises nothing.
        /// </summary>
        public string UpperTimelineLabel
        {
            get { return _upperTimelineLabel;}
            set
            {
                if (_upperTimelineLabel != value)
                {
                    _upperTimelineLabel = value;
                    OnPropertyChanged(PropertyNames.UpperTimelineLabel);
                }
            }
        }

        public string LowerTimelineLabel
        {
            get { return _lowerTimelineLabel;}
            set
            {
                if (_lowerTimelineLabel != value)
                {
                    _lowerTimelineLabel = value;
                    OnPropertyChanged(PropertyNames.LowerTimelineLabel);
                }
            }
        }

        /// <summary>
        /// Feeds TimelineAreaRulerSectionHeight (Normal or not) and TimelineAreaTracksMargin
        /// (Narrow or not).
        /// </summary>
        public TimelineAreaDisplayMode TimelineAreaDisplayMode
        {
            get
            {
                return _timelineAreaDisplayMode;
            }
            set
            {
                if (_timelineAreaDisplayMode != value)
                {
                    _timelineAreaDisplayMode = value;
                    OnPropertyChanged(PropertyNames.TimelineAreaDisplayMode);
                }
            }
        }

        /// <summary>
        /// Defaults to false, so a legend appears only after a caller sets this.
        /// </summary>
        public bool ShowLegend
        {
            get
            {
                return _ShowLegend;
            }
            set
            {
                if( _ShowLegend != value)
                {
                    _ShowLegend = value;
                    OnPropertyChanged(PropertyNames.ShowLegend);
                }
            }
        }

        /// <summary>
        /// This flag and the other three top and bottom line flags determine whether
        /// TimelineAreaTracksSectionHeight is 36 or 20.
        /// </summary>
        public bool ShowUpperTimelineTopLine
        {
            get { return _showUpperTimelineTopLine;}
            set
            {
                if (_showUpperTimelineTopLine != value)
                {
                    _showUpperTimelineTopLine = value;
                    OnPropertyChanged(PropertyNames.ShowUpperTimelineTopLine);
                }
            }
        }

        public bool ShowUpperTimelineBottomLine
        {
            get { return _showUpperTimelineBottomLine;}
            set
            {
                if (_showUpperTimelineBottomLine != value)
                {
                    _showUpperTimelineBottomLine = value;
                    OnPropertyChanged(PropertyNames.ShowUpperTimelineBottomLine);
                }
            }
        }

        /// <summary>
        /// Not part of any height calculation, so toggling it does not change TimelineTotalHeight.
        /// </summary>
        public bool ShowUpperTimelineCustomDataLine
        {
            get { return _showUpperTimelineCustomDataLine;}
            set
            {
                if (_showUpperTimelineCustomDataLine != value)
                {
                    _showUpperTimelineCustomDataLine = value;
                    OnPropertyChanged(PropertyNames.ShowUpperTimelineCustomDataLine);
                }
            }
        }

        public bool ShowLowerTimelineTopLine
        {
            get { return _showLowerTimelineTopLine;}
            set
            {
                if (_showLowerTimelineTopLine != value)
                {
                    _showLowerTimelineTopLine = value;
                    OnPropertyChanged(PropertyNames.ShowLowerTimelineTopLine);
                }
            }
        }

        public bool ShowLowerTimelineBottomLine
        {
            get { return _showLowerTimelineBottomLine;}
            set
            {
                if (_showLowerTimelineBottomLine != value)
                {
                    _showLowerTimelineBottomLine = value;
                    OnPropertyChanged(PropertyNames.ShowLowerTimelineBottomLine);
                }
            }
        }

        public bool ShowLowerTimelineCustomDataLine
        {
            get { return _showLowerTimelineCustomDataLine;}
            set
            {
                if (_showLowerTimelineCustomDataLine != value)
                {
                    _showLowerTimelineCustomDataLine = value;
                    OnPropertyChanged(PropertyNames.ShowLowerTimelineCustomDataLine);
                }
            }
        }

        /// <summary>
        /// When false, ControlsAreaHeight drops from 43 to 0. Listeners relying on
        /// TimelineTotalHeight must recompute when this event arrives.
        /// </summary>
        public bool ShowControlsAreaUpper
        {
            get { return _showControlsAreaUpper; }
            set
            {
                if (_showControlsAreaUpper != value)
                {
                    _showControlsAreaUpper = value;
                    OnPropertyChanged(PropertyNames.ShowControlsAreaUpper);
                }
            }
        }

        /// <summary>
        /// Has no effect on ControlsAreaHeight or TimelineTotalHeight; only the upper flag is read
        /// there.
        /// </summary>
        public bool ShowControlsAreaLower
        {
            get { return _showControlsAreaLower; }
            set
            {
                if (_showControlsAreaLower != value)
                {
                    _showControlsAreaLower = value;
                    OnPropertyChanged(PropertyNames.ShowControlsAreaLower);
                }
            }
        }

        public bool ShowTimeSelectionControl
        {
            get { return _showTimeSelectionControl; }
            set
            {
                if (_showTimeSelectionControl != value)
                {
                    _showTimeSelectionControl = value;
                    OnPropertyChanged(PropertyNames.ShowTimeSelectionControl);
                }
            }
        }

        public bool ShowPlaybackSpeedControl
        {
            get { return _showPlaybackSpeedControl; }
            set
            {
                if (_showPlaybackSpeedControl != value)
                {
                    _showPlaybackSpeedControl = value;
                    OnPropertyChanged(PropertyNames.ShowPlaybackSpeedControl);
                }
            }
        }

        public bool ShowPrimaryNavigationControl
        {
            get { return _showPrimaryNavigationControl; }
            set
            {
                if (_showPrimaryNavigationControl != value)
                {
                    _showPrimaryNavigationControl = value;
                    OnPropertyChanged(PropertyNames.ShowPrimaryNavigationControl);
                }
            }
        }

        public bool ShowSecondaryNavigationControl
        {
            get { return _showSecondaryNavigationControl; }
            set
            {
                if (_showSecondaryNavigationControl != value)
                {
                    _showSecondaryNavigationControl = value;
                    OnPropertyChanged(PropertyNames.ShowSecondaryNavigationControl);
                }
            }
        }

        public bool ShowSpanControl
        {
            get { return _showSpanControl; }
            set
            {
                if (_showSpanControl != value)
                {
                    _showSpanControl = value;
                    OnPropertyChanged(PropertyNames.ShowSpanControl);
                }
            }
        }

        public bool ShowSetupControl
        {
            get { return _showSetupControl; }
            set
            {
                if (_showSetupControl != value)
                {
                    _showSetupControl = value;
                    OnPropertyChanged(PropertyNames.ShowSetupControl);
                }
            }
        }

        /// <summary>
        /// The one control flag whose default is false.
        /// </summary>
        public bool ShowTimelineAreaPlaybackControl
        {
            get { return _showTimelineAreaPlaybackControl; }
            set
            {
                if (_showTimelineAreaPlaybackControl != value)
                {
                    _showTimelineAreaPlaybackControl = value;
                    OnPropertyChanged(PropertyNames.ShowTimelineAreaPlaybackControl);
                }
            }
        }

        public bool ShowSpanContextMenuItem
        {
            get { return _showSpanContextMenuItem; }
            set
            {
                if (_showSpanContextMenuItem != value)
                {
                    _showSpanContextMenuItem = value;
                    OnPropertyChanged(PropertyNames.ShowSpanContextMenuItem);
                }
            }
        }

        public bool ShowPlaybackPlayPauseControls
        {
            get { return _showPlaybackPlayPauseControls; }
            set
            {
                if (_showPlaybackPlayPauseControls != value)
                {
                    _showPlaybackPlayPauseControls = value;
                    OnPropertyChanged(PropertyNames.ShowPlaybackPlayPauseControls);
                }
            }
        }

        /// <summary>
        /// The three User…Enabled flags default to true, and only store and announce their value.
        /// </summary>
        public bool UserSelectionMarkerTimeChangeEnabled
        {
            get { return _userSelectionMarkerTimeChangeEnabled; }
            set
            {
                if (_userSelectionMarkerTimeChangeEnabled != value)
                {
                    _userSelectionMarkerTimeChangeEnabled = value;
                    OnPropertyChanged(PropertyNames.UserSelectionMarkerTimeChangeEnabled);
                }
            }
        }



        public bool UserSelectionControlEnabled
        {
            get { return _userSelectionControlEnabled; }
            set
            {
                if (_userSelectionControlEnabled != value)
                {
                    _userSelectionControlEnabled = value;
                    OnPropertyChanged(PropertyNames.UserSelectionControlEnabled);
                }
            }
        }

        public bool UserPlaybackNavigationControlEnabled
        {
            get { return _userPlaybackNavigationControlEnabled; }
            set
            {
                if (_userPlaybackNavigationControlEnabled != value)
                {
                    _userPlaybackNavigationControlEnabled = value;
                    OnPropertyChanged(PropertyNames.UserPlaybackNavigationControlEnabled);
                }
            }
        }
        /// <summary>
        /// Brush != compares references unless the brush type defines its own operator. Reassigning
        /// the same instance is silent, and changing a brush's colour in place raises nothing here.
        /// </summary>
        public Brush TimelineLineBackgroundBrush
        {
            get { return _timelineLineBackgroundBrush; }
            set
            {
                if (_timelineLineBackgroundBrush != value)
                {
                    _timelineLineBackgroundBrush = value;
                    OnPropertyChanged(PropertyNames.TimelineLineBackgroundBrush);
                }
            }
        }

        /// <summary>
        /// The appearance brushes and marker image below all start null and follow the same
        /// pattern: store, then raise under their own PropertyNames member.
        /// </summary>
        public Brush SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush
        {
            get
            {
                return _sequenceSourceVisualAppearanceFillTopLineLowZOrderBrush;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceFillTopLineLowZOrderBrush != value)
                {
                    _sequenceSourceVisualAppearanceFillTopLineLowZOrderBrush = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush);
                }
            }
        }

        public Brush SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush
        {
            get
            {
                return _sequenceSourceVisualAppearanceFillTopLineHighZOrderBrush;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceFillTopLineHighZOrderBrush != value)
                {
                    _sequenceSourceVisualAppearanceFillTopLineHighZOrderBrush = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush);
                }
            }
        }


        public Brush SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush
        {
            get
            {
                return _sequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush != value)
                {
                    _sequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush);
                }
            }
        }

        public Brush SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush
        {
            get
            {
                return _sequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush != value)
                {
                    _sequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush);
                }
            }
        }

        /// <summary>
        /// The image is held by reference. Replacing it with a different object raises the event,
        /// even when the two images look the same.
        /// </summary>
        public BitmapImage SequenceSourceVisualAppearanceMarkerImage
        {
            get
            {
                return _sequenceSourceVisualAppearanceMarkerImage;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceMarkerImage != value)
                {
                    _sequenceSourceVisualAppearanceMarkerImage = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceMarkerImage);
                }
            }
        }
        /// <summary>
        /// Same store-and-raise pattern as the other appearance brushes, under its own
        /// PropertyNames member.
        /// </summary>
        public Brush SequenceSourceVisualAppearanceFillExtraZOrder1Brush
        {
            get
            {
                return _sequenceSourceVisualAppearanceFillExtraZOrder1Brush;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceFillExtraZOrder1Brush != value)
                {
                    _sequenceSourceVisualAppearanceFillExtraZOrder1Brush = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceFillExtraZOrder1Brush);
                }
            }
        }
        public Brush SequenceSourceVisualAppearanceFillExtraZOrder2Brush
        {
            get
            {
                return _sequenceSourceVisualAppearanceFillExtraZOrder2Brush;
            }
            set
            {
                if (_sequenceSourceVisualAppearanceFillExtraZOrder2Brush != value)
                {
                    _sequenceSourceVisualAppearanceFillExtraZOrder2Brush = value;
                    OnPropertyChanged(PropertyNames.SequenceSourceVisualAppearanceFillExtraZOrder2Brush);
                }
            }
        }

        /// <summary>
        /// One of the few non-Show flags that starts true.
        /// </summary>
        public bool SelectionInfoAvailable
        {
            get { return _selectionInfoAvailable; }
            set
            {
                if (_selectionInfoAvailable != value)
                {
                    _selectionInfoAvailable = value;
                    OnPropertyChanged(PropertyNames.SelectionInfoAvailable);
                }
            }
        }

        /// <summary>
        /// Starts null. Assigning an empty string counts as a change from null and raises the
        /// event.
        /// </summary>
        public string NoDataDisplayText
        {
            get { return _noDataDisplayText; }
            set
            {
                if (_noDataDisplayText != value)
                {
                    _noDataDisplayText = value;
                    OnPropertyChanged(PropertyNames.NoDataDisplayText);
                }
            }
        }

        /// <summary>
        /// Starts at 4.0. It is stored without checking that it matches any entry in
        /// PlaybackSpeeds.
        /// </summary>
        public double PlaybackSliderMaxSpeed
        {
            get { return _playbackSliderMaxSpeed; }
            set
            {
                if (_playbackSliderMaxSpeed != value)
                {
                    _playbackSliderMaxSpeed = value;
                    OnPropertyChanged(PropertyNames.PlaybackSliderMaxSpeed);
                }
            }
        }

        /// <summary>
        /// None of the height properties raise PropertyChanged themselves. A listener must
        /// recompute them when TimelineAreaDisplayMode, ShowControlsAreaUpper or the top and bottom line
        /// flags change.
        /// </summary>
        public int TimelineAreaRulerSectionHeight
        {
            get
            {
                // Normal gives 26. Every other display mode, including the enum's default if that
                // is not Normal, gives 18.
                return TimelineAreaDisplayMode == TimelineAreaDisplayMode.Normal? 26 : 18;
            }
        }

        /// <summary>
        /// Returns the hight for the bottom area of the timeline area based on how many upper and lower timeline top & bottom lines are shown.
        /// </summary>
        public int TimelineAreaTracksSectionHeight
        {
            get
            {
                // Both groups must each show at least one line to reach 36. With all four flags
                // false, the result falls through to 20 as well.
                if (ShowUpperTimelineTopLine || ShowUpperTimelineBottomLine)
                {
                    if (ShowLowerTimelineTopLine || ShowLowerTimelineBottomLine)
                    {
                        return 36; // Upper and lower.
                    }
                }
                // For example, when only the upper top line is shown, the upper test passes, the
                // lower test fails, and the result is 20.
                return 20; // Upper or lower.
            }
        }

        /// <summary>
        /// The space above the first track in the tracks section, as the sliced timeline draws it.
        /// </summary>
        public int TimelineAreaTracksMargin
        {
            get
            {
                // This is kept separate from the other heights and is not added into
                // TimelineTotalHeight.
                return TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow ? 4 : 6;
            }
        }

        /// <summary>
        /// Reads only ShowControlsAreaUpper, giving 0 or 43 and nothing in between.
        /// </summary>
        public int ControlsAreaHeight
        {
            get
            {
                if (!ShowControlsAreaUpper)
                    return 0;
                int controlPanelheight = 43; // All the elements currently have a height of 43px.
                return controlPanelheight;
            }
        }

        /// <summary>
        /// Example: Normal mode, lines shown in both groups and upper controls shown give 26 + 36 +
        /// 43 = 105. Example: a non-Normal mode with only upper lines and hidden controls gives 18
        /// + 20 + 0 = 38.
        /// </summary>
        public int TimelineTotalHeight
        {
            get
            {
                // Each term is read afresh on every call, so the sum always reflects the current
                // flags. No event announces a change in it.
                return TimelineAreaRulerSectionHeight + TimelineAreaTracksSectionHeight + ControlsAreaHeight;
            }
        }

        /// <summary>
        /// Both bounds are inclusive and filtering keeps catalogue order. For example, minSpeed 0.5
        /// and maxSpeed 8 give 0.5, 1, 2, 4 and 8. When minSpeed exceeds maxSpeed, or the range
        /// holds no catalogue speed, nothing changes and no event is raised.
        /// </summary>
        public void UpdatePlaybackSpeeds(double minSpeed, double maxSpeed)
        {
            // The exact catalogue values are compared, so bounds such as 0.25 match their entries
            // exactly.
            List<PlaybackSpeed> playbackSpeeds = _availablePlaybackSpeeds.Where(playbackSpeed => playbackSpeed.Speed >= minSpeed && playbackSpeed.Speed <= maxSpeed).ToList();
            // An empty result is dropped, so PlaybackSpeeds always keeps at least one entry after
            // construction.
            if (playbackSpeeds.Count > 0)
            {
                PlaybackSpeeds = playbackSpeeds;
            }
        }

        /// <summary>
        /// Bounds are inclusive. For example, a 1 hour minimum and a 1 day maximum keep 1, 2, 4, 8,
        /// 12, 16 and 20 hours plus 1 day, which is eight spans. A range with no catalogue span
        /// leaves TimelineSpans untouched.
        /// </summary>
        public void UpdateTimelineSpans(TimeSpan minSpan, TimeSpan maxSpan)
        {
            // TimeSpan comparisons are exact tick comparisons, so a bound must match a catalogue
            // span exactly to include it.
            List<TimelineSpan> timelineSpans = _availableTimelineSpans.Where(timelineSpan => timelineSpan.TimeSpan >= minSpan && timelineSpan.TimeSpan <= maxSpan).ToList();
            // An empty result is ignored, so TimelineSpans is never left empty.
            if (timelineSpans.Count > 0)
            {
                TimelineSpans = timelineSpans;
            }
        }

        /// <summary>
        /// Takes any Enum, but every caller passes a PropertyNames member. The raised name is that
        /// member's ToString().
        /// </summary>
        private void OnPropertyChanged(Enum fieldName)
        {
            // With no subscribers, nothing is raised. This is the case for every call made during
            // construction.
            if (PropertyChanged != null)
            {
                // The sender is this controller, so one handler can serve several controllers and
                // tell them apart.
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName.ToString()));
            }
        }
    }
}
