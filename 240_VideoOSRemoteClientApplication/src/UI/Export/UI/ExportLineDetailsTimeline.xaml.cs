/*
 * Keeps a timeline element and a set of dependency properties in step for an export line. The
 * static change callbacks push StartTime, EndTime and Span into the timeline's selection and span.
 * When the user moves the selection, the timeline event writes it back into StartTime and EndTime,
 * where a binding can pick it up. Camera ids go through a SmartClientTimelineHelper whose life
 * follows the control: Invalidate creates it on Loaded once ControllerManager is set and closes it
 * on Unloaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
	/// <summary>
	/// Interaction logic for ExportLineDetailsTimeline.xaml
	/// </summary>
	public partial class ExportLineDetailsTimeline : UserControl
	{
		#region Private fields
		/// <summary>
		/// Non-null only from a Loaded with ControllerManager set until the next Unloaded;
		/// SetCameras does nothing while it is null.
		/// </summary>
		private SmartClientTimelineHelper _smartClientTimelineHelper;
		#endregion

		#region Life cycle

		public ExportLineDetailsTimeline()
		{
			InitializeComponent();
		}

		#endregion

		#region Dependency properties

		#region public static readonly DependencyProperty ControllerManagerProperty

		/// <summary>
		/// Gets or sets the controller manager.
		/// </summary>
		/// <value>The controller manager.</value>
		public IControllerManager ControllerManager
		{
			get { return (IControllerManager)GetValue(ControllerManagerProperty); }
			set { SetValue(ControllerManagerProperty, value); }
		}
		/// <summary>
		/// Has no change callback, so setting ControllerManager after the control has loaded does
		/// not by itself create the timeline helper; it must be set before a Loaded.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Cannot make this as constant or non-public")]
		public static DependencyProperty ControllerManagerProperty = DependencyProperty.Register("ControllerManager", typeof(ControllerManager), typeof(ExportLineDetailsTimeline), new PropertyMetadata(null));
		#endregion

		#region public static readonly DependencyProperty StartTimeProperty

		/// <summary>
		/// Gets or sets the start time.
		/// </summary>
		/// <value>
		/// The start time.
		/// </value>
		public DateTime StartTime
		{
			get { return (DateTime)GetValue(StartTimeProperty); }
			set { SetValue(StartTimeProperty, value); }
		}
		/// <summary>
		/// The change callback copies each new value to the timeline's SelectionFromTime; WPF calls
		/// it only when the stored value actually changes.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Cannot make this as constant or non-public")]
		public static DependencyProperty StartTimeProperty =
		DependencyProperty.Register("StartTime", typeof(DateTime), typeof(ExportLineDetailsTimeline), new PropertyMetadata(DateTime.UtcNow, StartTimeChangedCallback));

		#endregion

		#region public static readonly DependencyProperty EndTimeProperty
		/// <summary>
		/// Gets or sets the end time.
		/// </summary>
		/// <value>
		/// The end time.
		/// </value>
		public DateTime EndTime
		{
			get { return (DateTime)GetValue(EndTimeProperty); }
			set { SetValue(EndTimeProperty, value); }
		}
		/// <summary>
		/// The change callback copies each new value to the timeline's SelectionToTime.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Cannot make this as constant or non-public")]
		public static DependencyProperty EndTimeProperty =
		DependencyProperty.Register("EndTime", typeof(DateTime), typeof(ExportLineDetailsTimeline), new PropertyMetadata(DateTime.UtcNow, EndTimeChangedCallback));

		#endregion

		#region public static readonly DependencyProperty SpanProperty

		/// <summary>
		/// Gets or sets the span.
		/// </summary>
		/// <value>
		/// The span.
		/// </value>
		public TimeSpan Span
		{
			get { return (TimeSpan)GetValue(SpanProperty); }
			set { SetValue(SpanProperty, value); }
		}
		/// <summary>
		/// The one-minute default is not pushed to the timeline, since WPF raises no change
		/// callback for a default value; later values go through SetSpan.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Cannot make this as constant or non-public")]
		public static readonly DependencyProperty SpanProperty =
		DependencyProperty.Register("Span", typeof(TimeSpan), typeof(ExportLineDetailsTimeline), new PropertyMetadata(TimeSpan.FromMinutes(1), SpanChangedCallback));

		#endregion

		#region public static readonly DependencyProperty CamerasProperty

		/// <summary>
		/// Gets or sets the cameras.
		/// </summary>
		/// <value>
		/// The cameras.
		/// </value>
		public IEnumerable<Guid> Cameras
		{
			get { return (IEnumerable<Guid>)GetValue(CamerasProperty); }
			set { SetValue(CamerasProperty, value); }
		}
		/// <summary>
		/// SetCameras turns a null value into an empty device list, so clearing Cameras clears the
		/// helper's devices.
		/// </summary>
		public static readonly DependencyProperty CamerasProperty =
		DependencyProperty.Register("Cameras", typeof(IEnumerable<Guid>), typeof(ExportLineDetailsTimeline), new PropertyMetadata(null, CamerasChangedCallback));

		#endregion

		#endregion

		#region View() propertychange

		#region private void SetStartTime (DateTime startTime)
		/// <summary>
		/// Sets the Selection start time to timeline
		/// </summary>
		/// <param name="startTime"> Selection start time</param>
		private void SetStartTime(DateTime startTime)
		{
			// Without the timeline element the value stays only in StartTime; this code does not
			// replay it later.
			if (_timeline != null)
			{
				_timeline.SelectionFromTime = startTime;
			}
		}
		#endregion

		#region private void SetEndTime(DateTime endTime)
		/// <summary>
		/// Sets the Selection end time to timeline.
		/// </summary>
		/// <param name="endTime"> Selection end time</param>
		private void SetEndTime(DateTime endTime)
		{
			if (_timeline != null)
			{
				_timeline.SelectionToTime = endTime;
			}
		}
		#endregion

		#region private void SetSpan (TimeSpan span)
		/// <summary>
		/// Sets the time line span time.
		/// </summary>
		/// <param name="span">The length of the time line</param>
		private void SetSpan(TimeSpan span)
		{
			if (_timeline != null)
			{
				_timeline.Span = span;
			}
		}
		#endregion

		#region private void SetCameras(IEnumerable<Guid> cameras)

		/// <summary>
		/// Sets the cameras.
		/// </summary>
		/// <param name="cameras">The cameras.</param>
		private void SetCameras(IEnumerable<Guid> cameras)
		{
			// Cameras arriving before the helper exists are ignored here; Invalidate calls
			// SetCameras again right after creating the helper.
			if (_smartClientTimelineHelper != null)
			{
				IEnumerable<Guid> devices = cameras;
				// Null is replaced by an empty list so that SetDevices always receives a sequence.
				if (devices == null)
					devices = new List<Guid>();

				_smartClientTimelineHelper.SetDevices(devices, null, string.Empty, string.Empty, true);
			}
		}
		#endregion

		#region private void invalidate()
		/// <summary>
		/// Invalidate and update the timeline.
		/// </summary>
		private void Invalidate()
		{
			// IsLoaded is already true when Loaded is raised and false when Unloaded is raised,
			// which lets this one method serve both handlers.
			if (IsLoaded)
			{
				// The null check on the helper stops a repeated Loaded from building a second
				// helper on top of the first.
				if (ControllerManager != null && _smartClientTimelineHelper == null)
				{
					_smartClientTimelineHelper = new SmartClientTimelineHelper();
					// Binds the helper to the timeline element and the manager's browse
					// controller; the FeatureMode arguments are positional, so their order matters
					// when changing one.
					_smartClientTimelineHelper.Init(_timeline,
						ControllerManager,
						ControllerManager.BrowseController,
						FeatureMode.FollowOption,
						FeatureMode.FollowOption,
						FeatureMode.FollowOption,
						FeatureMode.Disabled,
						FeatureMode.Disabled,
						FeatureMode.FollowOption,
						FeatureMode.FollowOption,
						FeatureMode.Disabled
						);

					// Applies the current Cameras value, which SetCameras dropped while the helper
					// was still null.
					SetCameras(this.Cameras);
				}
			}
			else
			{
				// Closing and clearing the helper means the next Loaded creates a new one.
				if (_smartClientTimelineHelper != null)
				{
					_smartClientTimelineHelper.Close();
					_smartClientTimelineHelper = null;
				}
			}
		}

		#endregion
		#endregion

		#region Events

		#region private void ExportLineDetailsTimeline_Loaded(object sender, RoutedEventArgs e)
		/// <summary>
		/// Handles the Loaded event of the ExportLineDetailsTimeline control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ExportLineDetailsTimeline_Loaded(object sender, RoutedEventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region private void ExportLineDetailsTimeline_Unloaded(object sender, RoutedEventArgs e)
		/// <summary>
		/// Handles the Unloaded event of the ExportLineDetailsTimeline control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ExportLineDetailsTimeline_Unloaded(object sender, RoutedEventArgs e)
		{
			Invalidate();
		}
		#endregion

		#region The Timeline changed
		/// <summary>
		/// Copies the user's selection back; each assignment runs its change callback, which writes
		/// the same value to the timeline again.
		/// </summary>
		private void _timeline_SelectionTimesChanged(object sender, EventArgs e)
		{
			StartTime = _timeline.SelectionFromTime;
			EndTime = _timeline.SelectionToTime;
		}
		#endregion

		#region PropertyChangedCallback

		#region private static void StartTimeChangedCallback(DependencyObject dependencyObject,DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		private static void StartTimeChangedCallback(DependencyObject dependencyObject,
													 DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			// The as-cast skips any other DependencyObject, and the boxed NewValue is unboxed to
			// DateTime.
			ExportLineDetailsTimeline exportLineDetailsTimeline = dependencyObject as ExportLineDetailsTimeline;
			if (exportLineDetailsTimeline != null)
			{
				exportLineDetailsTimeline.SetStartTime((DateTime)dependencyPropertyChangedEventArgs.NewValue);
			}
		}
		#endregion

		#region private static void EndTimeChangedCallback(DependencyObject dependencyObject,DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		private static void EndTimeChangedCallback(DependencyObject dependencyObject,
													 DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			ExportLineDetailsTimeline exportLineDetailsTimeline = dependencyObject as ExportLineDetailsTimeline;
			if (exportLineDetailsTimeline != null)
			{
				exportLineDetailsTimeline.SetEndTime((DateTime)dependencyPropertyChangedEventArgs.NewValue);
			}
		}
		#endregion

		#region private static void SpanChangedCallback(DependencyObject dependencyObject,DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		private static void SpanChangedCallback(DependencyObject dependencyObject,
													DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			ExportLineDetailsTimeline exportLineDetailsTimeline = dependencyObject as ExportLineDetailsTimeline;
			if (exportLineDetailsTimeline != null)
			{
				exportLineDetailsTimeline.SetSpan((TimeSpan)dependencyPropertyChangedEventArgs.NewValue);
			}
		}
		#endregion

		#region private static void CamerasChangedCallback(DependencyObject dependencyObject,DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		private static void CamerasChangedCallback(DependencyObject dependencyObject,
													 DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			ExportLineDetailsTimeline exportLineDetailsTimeline = dependencyObject as ExportLineDetailsTimeline;
			if (exportLineDetailsTimeline != null)
			{
				exportLineDetailsTimeline.SetCameras((IEnumerable<Guid>)dependencyPropertyChangedEventArgs.NewValue);
			}
		}
		#endregion

		#endregion
		#endregion
	}
}
