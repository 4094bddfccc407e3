/*
 * Wraps a timeline control so a parent can bind an export line's workroom, camera list, selection
 * start and end, and visible span as dependency properties. Changes to StartTime, EndTime and Span
 * go straight into the named _timeline, and user edits to the timeline selection flow back into
 * StartTime and EndTime, so the two stay in sync both ways. Cameras and the workroom go through a
 * SmartClientTimelineHelper. Invalidate rebuilds that helper whenever the workroom changes or the
 * control loads or unloads. The helper exists only while the control is loaded and has a non-null
 * workroom.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.RemoteClient.Application.UI.Timeline;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Timeline user control for Export line details.
    /// </summary>
    public partial class ExportLineDetailsTimeline
    {
        /// <summary>
        /// Links _timeline to the workroom and its browse controller. It is null while the control
        /// is unloaded or has no workroom, so every use checks for null first.
        /// </summary>
        private SmartClientTimelineHelper _smartClientTimelineHelper;

        #region Dependency property Dependent Controls

        /// <summary>
        /// A new workroom tears down and rebuilds the helper through ExportWorkroomChangedCallback,
        /// because the helper is initialised against one specific workroom.
        /// </summary>
        public static DependencyProperty ExportWorkroomProperty = DependencyProperty.Register("ExportWorkroom", typeof (IExportEmbeddedWorkroom), typeof (ExportLineDetailsTimeline), new PropertyMetadata(null, ExportWorkroomChangedCallback));

        /// <summary>
        /// The default, like EndTime's, is DateTime.UtcNow read once when the type registers the
        /// property. Every instance shares that same moment until a value is set.
        /// </summary>
        public static DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime", typeof (DateTime), typeof (ExportLineDetailsTimeline), new PropertyMetadata(DateTime.UtcNow, StartTimeChangedCallback));

        public static DependencyProperty EndTimeProperty = DependencyProperty.Register("EndTime", typeof (DateTime), typeof (ExportLineDetailsTimeline), new PropertyMetadata(DateTime.UtcNow, EndTimeChangedCallback));

        /// <summary>
        /// Null is allowed; it becomes an empty camera list before it reaches the helper.
        /// </summary>
        public static readonly DependencyProperty CamerasProperty = DependencyProperty.Register("Cameras",
                                                                                                typeof (IEnumerable<Guid>), typeof(ExportLineDetailsTimeline),
                                                                                                new PropertyMetadata(null, CamerasChangedCallback));
        
        public static readonly DependencyProperty SpanProperty = DependencyProperty.Register("Span", typeof (TimeSpan), typeof (ExportLineDetailsTimeline), new PropertyMetadata(TimeSpan.FromMinutes(1), SpanChangedCallback));

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExportLineDetailsTimeline()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the work room.
        /// </summary>
        /// <value>
        /// The work room.
        /// </value>
        public IExportEmbeddedWorkroom ExportWorkroom
        {
            get { return (IExportEmbeddedWorkroom) GetValue(ExportWorkroomProperty); }
            set { SetValue(ExportWorkroomProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public DateTime StartTime
        {
            get { return (DateTime) GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        public DateTime EndTime
        {
            get { return (DateTime) GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the span.
        /// </summary>
        /// <value>
        /// The span.
        /// </value>
        public TimeSpan Span
        {
            get { return (TimeSpan) GetValue(SpanProperty); }
            set { SetValue(SpanProperty, value); }
        }

        /// <summary>
        /// Gets or sets the cameras.
        /// </summary>
        /// <value>
        /// The cameras.
        /// </value>
        public IEnumerable<Guid> Cameras
        {
            get
            {
                return (IEnumerable<Guid>) GetValue(CamerasProperty);
            }
            set
            {
                SetValue(CamerasProperty, value);
            }
        }

        /// <summary>
        /// _timeline is created by InitializeComponent. The null check covers callbacks raised
        /// before it exists; in that case the value stays only in the dependency property.
        /// </summary>
        private void SetStartTime(DateTime startTime)
        {
            if (_timeline != null)
                _timeline.SelectionFromTime = startTime;                
        }
        
        private void SetEndTime(DateTime endTime)
        {
            if (_timeline != null)
                _timeline.SelectionToTime = endTime;
        }

        private void SetSpan(TimeSpan span)
        {
            if (_timeline != null)
                _timeline.Span = span;
        }

        /// <summary>
        /// Hands the camera set to the helper, with null replaced by an empty list. If no helper
        /// exists yet, nothing is lost, because Invalidate reads Cameras again after it creates
        /// one.
        /// </summary>
        private void SetCameras(IEnumerable<Guid> cameras)
        {
            if (_smartClientTimelineHelper != null)
                _smartClientTimelineHelper.SetDevices(cameras ?? new List<Guid>(), null, string.Empty, string.Empty, true);
        } 

        /// <summary>
        /// Always closes the current helper first. It builds a new one only when the control is
        /// loaded and has a workroom, so a call made while unloaded or with a null workroom leaves
        /// no helper at all.
        /// </summary>
        private void Invalidate()
        {
            if (_smartClientTimelineHelper != null)
            {
                _smartClientTimelineHelper.Close();
                _smartClientTimelineHelper = null;
            }

            if (IsLoaded && ExportWorkroom != null)
            {
                _smartClientTimelineHelper = new SmartClientTimelineHelper();
                _smartClientTimelineHelper.Init(_timeline, ExportWorkroom, ExportWorkroom.BrowseController,
                                                  FeatureMode.FollowOption, 
                                                  FeatureMode.FollowOption, 
                                                  FeatureMode.FollowOption, 
                                                  FeatureMode.Disabled, 
                                                  FeatureMode.Disabled,
                                                  FeatureMode.FollowOption, 
                                                  FeatureMode.FollowOption, 
                                                  FeatureMode.Disabled);
                // A fresh helper has no devices, so the current Cameras value is applied right
                // after Init.
                SetCameras(Cameras);
            }
        }

        /// <summary>
        /// IsLoaded is already true when Loaded fires, so Invalidate can create the helper if a
        /// workroom is set.
        /// </summary>
        private void ExportLineDetailsTimeline_Loaded(object sender, RoutedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// IsLoaded is false during Unloaded, so Invalidate only closes the helper and leaves the
        /// field null.
        /// </summary>
        private void ExportLineDetailsTimeline_Unloaded(object sender, RoutedEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Copies the user's selection into the dependency properties so bindings see it. The
        /// change callbacks then write the same values back to _timeline.
        /// </summary>
        private void _timeline_SelectionTimesChanged(object sender, EventArgs e)
        {
            StartTime = _timeline.SelectionFromTime;
            EndTime = _timeline.SelectionToTime;
        }

        #region Dependency property callbacks

        /// <summary>
        /// Each static callback checks the sender type and forwards the new value to the matching
        /// instance setter. The unboxing cast relies on the type the property was registered with.
        /// </summary>
        private static void StartTimeChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is ExportLineDetailsTimeline ctrl)
                ctrl.SetStartTime((DateTime)dependencyPropertyChangedEventArgs.NewValue);
        }

        private static void EndTimeChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is ExportLineDetailsTimeline ctrl)
                ctrl.SetEndTime((DateTime)dependencyPropertyChangedEventArgs.NewValue);
        }

        private static void SpanChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is ExportLineDetailsTimeline ctrl)
                ctrl.SetSpan((TimeSpan)dependencyPropertyChangedEventArgs.NewValue);
        }

        private static void CamerasChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is ExportLineDetailsTimeline ctrl)
                ctrl.SetCameras((IEnumerable<Guid>) dependencyPropertyChangedEventArgs.NewValue);
        }
        
        /// <summary>
        /// Any workroom change rebuilds the helper, including a change to null. With null, the old
        /// helper is closed and nothing replaces it.
        /// </summary>
        private static void ExportWorkroomChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is ExportLineDetailsTimeline ctrl)
                ctrl.Invalidate();
        }

        #endregion
    }
}
