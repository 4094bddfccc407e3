using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace VideoOS.Platform.Client
{
	///<summary>
	/// A playback control that the host program supplies through ClientControl.GeneratePlaybackUserControl;
	/// the Windows Forms counterpart of PlaybackWpfUserControlInternal.
	///</summary>
	public class PlaybackUserControl : UserControl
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
