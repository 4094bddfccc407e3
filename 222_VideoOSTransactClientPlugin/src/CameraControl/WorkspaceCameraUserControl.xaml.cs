/*
 * Plays back recorded video for the cameras of one transaction line inside a grid. Init creates
 * the platform video control, with live mode and automatic camera selection off, and must run
 * before any line is shown. After that, setting the bound ShownLineVideo property flows through
 * the setter into UpdateUI, and Close removes and closes the control.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Transact.ClientPlugin.WorkspaceViewItem.ViewModels;

namespace VideoOS.Transact.ClientPlugin.CameraControl
{
	/// <summary>
	/// Interaction logic for WorkspaceCameraUserControl.xaml
	/// </summary>
	internal partial class WorkspaceCameraUserControl : UserControl
	{
		/// <summary>
		/// A binding reaches the field only through this change callback, which calls the
		/// write-only setter.
		/// </summary>
		public static readonly DependencyProperty ShownLineVideoProperty =
			DependencyProperty.Register("ShownLineVideo", typeof(LineVideoViewModel), typeof(WorkspaceCameraUserControl),
				new UIPropertyMetadata(null, ShownLineVideoChangedCallBack));

		VideoControl _videoControl;
		LineVideoViewModel _shownLineVideo;

		private static void ShownLineVideoChangedCallBack(DependencyObject control, DependencyPropertyChangedEventArgs args)
		{
			((WorkspaceCameraUserControl)control).ShownLineVideo = (LineVideoViewModel)args.NewValue;
		}

		public WorkspaceCameraUserControl()
		{
			InitializeComponent();
		}

		public LineVideoViewModel ShownLineVideo
		{
			set
			{
				_shownLineVideo = value;
				UpdateUI();
			}
		}

		internal void Init( TransactWorkspaceViewModel workspaceViewModel )
		{
			DataContext = workspaceViewModel;
			_videoControl = ClientControl.Instance.GenerateVideoControl();
			_videoControl.AutoSelectFirstCamera = false;
			_videoControl.Live = false;
			_videoPlayerGrid.Children.Add(_videoControl);
			_shownLineVideo = null;
			UpdateUI();
		}

		/// <summary>
		/// Rebuilds the camera list on each call. With no line, the empty list clears the player
		/// and collapses the grid; otherwise playback moves to the line's start time.
		/// </summary>
		internal void UpdateUI()
		{
			var cameras = new System.Collections.Generic.List<FQID>();
			if (_shownLineVideo != null)
			{
				cameras.AddRange(_shownLineVideo.TransactionCameras.Select(l => l.FQID));
				_videoControl.PlaybackTime = _shownLineVideo.LineStartTime;
			}
			_videoControl.Cameras = cameras;
			_videoPlayerGrid.Visibility = cameras.Any() ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Clears the grid before closing, and the null check makes any later call do nothing.
		/// </summary>
		internal void Close()
		{
			if (_videoControl != null)
			{
				_videoPlayerGrid.Children.Clear();
				_videoControl.Close();
				_videoControl = null;
			}
		}
	}
}
