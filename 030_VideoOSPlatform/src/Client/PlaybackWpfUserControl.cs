using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
	/// <summary>
	/// User control to display a playback control.
	/// </summary>
	/// <remarks>
	/// This user control class is designed for use in WPF external process applications, and is NOT intended to be loaded by the client.
	/// </remarks>
	public sealed partial class PlaybackWpfUserControl : UserControl
	{
		private PlaybackWpfUserControlInternal _internalControl;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaybackWpfUserControl"/> class.
		/// Default constructor
		/// </summary>
		public PlaybackWpfUserControl() : this(null)
		{
			// We do NOT support usage of this class in XAML.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlaybackWpfUserControl"/> class.
		/// </summary>
		/// <param name="windowInformation">
		/// Window information used to activate this user control.
		/// The window is used to define the owner of activated items e.g. dialogs.
		/// </param>
		public PlaybackWpfUserControl(WindowInformation windowInformation)
		{
			// The factory may return null, in which case no content is set and every later member
			// call on this control throws NullReferenceException; callers get no earlier signal
			// than that.
			_internalControl = ClientControl.Instance.CreatePlaybackWpfUserControlInternal(windowInformation);
			// Only a non-null inner control is hosted; the wrapper keeps no state of its own and
			// forwards every member unchanged.
			if (_internalControl != null)
			{
				// Stretching in both directions lets the hosted control fill whatever size the
				// outer control is given by its layout parent.
				_internalControl.HorizontalAlignment = HorizontalAlignment.Stretch;
				_internalControl.VerticalAlignment = VerticalAlignment.Stretch;
				Content = _internalControl;
			}
		}

		/// <summary>
		/// Used by the surveillance client to initialise the user control
		/// </summary>
		/// <param name="playbackControllerFQID"></param>
		public void Init(FQID playbackControllerFQID)
		{
			// Init is not called by the constructor, so the inner control stays uninitialised
			// until the client calls this explicitly.
			_internalControl.Init(playbackControllerFQID);
		}

		/// <summary>
		/// Used by the surveillance client to Close the user control
		/// </summary>
		public void Close()
		{
			// Close is forwarded only; the wrapper does not clear its reference, so calls after
			// Close still reach the same inner control.
			_internalControl.Close();
		}

		/// <summary>
		/// Used to define the cameras that should be controlled by this playback component
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public void SetCameras(List<FQID> sources)
		{
			// The list is handed over as is; whether the inner control copies it or keeps the
			// reference depends on the implementation supplied by the client.
			_internalControl.SetCameras(sources);
		}

		/// <summary>
		/// Used to enable or disable the playback control.
		/// </summary>
		/// <param name="enable">if true enable the component.  If false the component is enabled but no interaction is possible</param>
		public void SetEnabled(bool enable)
		{
			_internalControl.SetEnabled(enable);
		}

		/// <summary>
		/// Gets / sets if the user control should be tall, i.e. contains two rows of playback controls
		/// </summary>
		public bool ShowTallUserControl
		{
			get
			{
				return _internalControl.ShowTallUserControl;
			}
			set
			{
				_internalControl.ShowTallUserControl = value;
			}
		}

		/// <summary>
		/// Gets / sets if the user control should show playback speed control
		/// </summary>
		public bool ShowSpeedControl
		{
			get
			{
				return _internalControl.ShowSpeedControl;
			}
			set
			{
				_internalControl.ShowSpeedControl = value;
			}
		}

		/// <summary>
		/// Gets / sets if the user control should show the time span input text boxes / selection
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ShowTime")]
		public bool ShowTimeSpanControl
		{
			get
			{
				return _internalControl.ShowTimeSpanControl;
			}
			set
			{
				_internalControl.ShowTimeSpanControl = value;
			}
		}

		/// <summary>
		/// Gets / sets the selection start time for rendering as an underline (used when dragging)
		/// </summary>
		public DateTime SelectionFromTime
		{
			get
			{
				return _internalControl.SelectionFromTime;
			}
			set
			{
				_internalControl.SelectionFromTime = value;
			}
		}

		/// <summary>
		/// Gets / sets the selection end time for rendering as an underline (used when dragging)
		/// </summary>
		public DateTime SelectionToTime
		{
			get
			{
				return _internalControl.SelectionToTime;
			}
			set
			{
				_internalControl.SelectionToTime = value;
			}
		}

		/// <summary>
		/// Update the playback time span.  If the range is outside the current visibility then
		/// the start time is set to the beginning of the display
		/// </summary>
		/// <param name="startTime">Defines the position in time of the sequence</param>
		/// <param name="endTime">Defines the position in time of the sequence</param>
		public void SetSequence(DateTime startTime, DateTime endTime)
		{
			// No check is made here that startTime precedes endTime; ordering and clamping to the
			// visible range are left to the inner control.
			_internalControl.SetSequence(startTime, endTime);
		}

		/// <summary>
		/// How much time should be displayed on the component UI
		/// </summary>
		public TimeSpan TimeSpan
		{
			get
			{
				return _internalControl.TimeSpan;
			}
			set
			{
				// The value is passed through without range checks, so zero or negative spans
				// reach the inner control unchanged.
				_internalControl.TimeSpan = value;
			}
		}
	}

	///<summary>
	/// Internal interface
	///</summary>
	public abstract class PlaybackWpfUserControlInternal : UserControl
	{
		/// <summary>
		/// Used to initialize the user control
		/// </summary>
		/// <param name="playbackControllerFQID"></param>
		public virtual void Init(FQID playbackControllerFQID)
		{
		}

		/// <summary>
		/// Used to Close the user control
		/// </summary>
		public virtual void Close()
		{
		}

		/// <summary>
		/// Used to define the cameras that should be controlled by this playback component
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public virtual void SetCameras(List<FQID> sources)
		{
		}

		/// <summary>
		/// Used to enable or disable the playback control.
		/// </summary>
		/// <param name="enable">if true enable the component.  If false the component is enabled but no interaction is possible</param>
		public virtual void SetEnabled(bool enable)
		{
		}

		/// <summary>
		/// Gets / sets if the user control should be tall, i.e. contains two rows of playback controls
		/// </summary>
		public virtual bool ShowTallUserControl
		{
			get
			{
				// These base defaults apply only when a derived control does not override the
				// member; setters here discard the value, so a get after a set still returns the
				// default.
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets / sets if the user control should show playback speed control
		/// </summary>
		public virtual bool ShowSpeedControl
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets / sets if the user control should show the time span input text boxes / selection
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ShowTime")]
		public virtual bool ShowTimeSpanControl
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets / sets the selection start time for rendering as an underline (used when dragging)
		/// </summary>
		public virtual DateTime SelectionFromTime
		{
			get
			{
				// Each read returns the current time rather than a stored value, so two reads
				// differ and a set value is never returned by this base implementation.
				return DateTime.UtcNow;
			}
			set
			{
			}
		}
		/// <summary>
		/// Gets / sets the selection end time for rendering as an underline (used when dragging)
		/// </summary>
		public virtual DateTime SelectionToTime
		{
			get
			{
				return DateTime.UtcNow;
			}
			set
			{
			}
		}

		/// <summary>
		/// Update the playback time span.  If the range is outside the current visibility then
		/// the start time is set to the beginning of the display
		/// </summary>
		/// <param name="startTime">Defines the position in time of the sequence</param>
		/// <param name="endTime">Defines the position in time of the sequence</param>
		public virtual void SetSequence(DateTime startTime, DateTime endTime)
		{
		}

		/// <summary>
		/// How much time should be displayed on the component UI
		/// </summary>
		public virtual TimeSpan TimeSpan
		{
			get
			{
				// A fixed one-hour span is reported by default regardless of what was last
				// assigned.
				return TimeSpan.FromHours(1);
			}
			set
			{
			}
		}
	}
}
