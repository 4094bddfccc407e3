/*
 * Keeps one live preview tile per camera in a scrolling list, and limits video work to the tiles
 * that can be seen. Init stores the controller manager and the preview settings. SetCameras then
 * compares the new camera list with the current one, points the tiles of dropped cameras at added
 * cameras, creates tiles only for the cameras still left, and reorders the collection to match the
 * list. The bound scroll viewer reports its size and scroll offset through the commands, which set
 * each tile's width and its Hidden flag. Hover and click events from the tiles are passed upward
 * as MouseOverCamera changes and CameraClickedEvent.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Annotations;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.Wpf;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using Camera = VideoOS.Shared.ServerAPI.Camera;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews.Wpf
{
	internal class CameraPreviewControlWpfViewModel : ViewModelBase, ICameraPreviewControl
	{
		#region private items

		[NotNull]
		private IControllerManager _controllerManager;

		/// <summary>
		/// Current cameras in display order. SetCameras replaces this with a copy, and
		/// CameraPreviewItems is sorted to the same order.
		/// </summary>
		[NotNull]
		private List<Camera> _cameras = new List<Camera>();

		[NotNull]
		private Camera _mouseOverCamera;

		/// <summary>
		/// These defaults apply until Init or SetPreviewParameters supplies values. Every new tile
		/// is created with the current three settings.
		/// </summary>
		private int _previewFrameRate;
		private int _previewImageQuality = 100;
		private bool _previewMaintainAspectRatio = true;

		private DelegateCommand _scrollViewerLoadedCommand;
		private DelegateCommand _scrollViewerSizeChangedCommand;
		private DelegateCommand _scrollViewerScrollChangedCommand;
		private DelegateCommand _scrollViewerLeftClickCommand;

		/// <summary>
		/// When true, every tile is hidden whatever its scroll position.
		/// </summary>
		private bool _hidden;
		private double _scrollViewerWidth;
		private double _scrollViewerHeight;

		#endregion private items

		public CameraPreviewControlWpfViewModel()
		{
			CameraPreviewItems = new System.Collections.ObjectModel.ObservableCollection<CameraPreviewWpf>();
		}

		[NotNull]
		public System.Collections.ObjectModel.ObservableCollection<CameraPreviewWpf> CameraPreviewItems { get; set; }

		public double ScrollViewerWidth
		{
			get => _scrollViewerWidth;
			set
			{
				// SetProperty reports whether the value changed, so tile widths are recomputed
				// only on a real change. A height change resizes nothing.
				if (SetProperty(ref _scrollViewerWidth, value))
					UpdateCameraPreviewItemsWidth();
			}
		}

		public double ScrollViewerHeight
		{
			get => _scrollViewerHeight;
			set => SetProperty(ref _scrollViewerHeight, value);
		}

		public int CameraCount => _cameras.Count;

		public bool Hidden
		{
			get => _hidden;
			set
			{
				// Ignoring an unchanged value avoids a needless pass over all tiles.
				if (_hidden == value) return;
				_hidden = value;
				// Uses the stacked-height estimate, because no ScrollViewer is at hand here to
				// measure real overlap.
				UpdateCameraPreviewHiddenStates();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Camera MouseOverCamera
		{
			get => _mouseOverCamera;
			set
			{
				// The event fires only on a real change, so repeated hovers on one tile, or
				// repeated nulls, raise nothing.
				if (_mouseOverCamera == value) return;
				_mouseOverCamera = value;
				FireMouseOverCameraChangedEvent();
			}
		}

		public event EventHandler MouseOverCameraChangedEvent;

		private void FireMouseOverCameraChangedEvent()
		{
			MouseOverCameraChangedEvent?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler<CameraClickedEventArgs> CameraClickedEvent;

		private void FireCameraClickedEvent(Camera camera)
		{
			CameraClickedEvent?.Invoke(this, new CameraClickedEventArgs(camera));
		}

		public event EventHandler PreviewControlViewItemSelectionEvent;

		private void FirePreviewControlViewItemSelectionEvent()
		{
			PreviewControlViewItemSelectionEvent?.Invoke(this, EventArgs.Empty);
		}

		#region Action

		public DelegateCommand ScrollViewerLoadedCommand
		{
			get
			{
				// The command is created on first access and cached, so the view always binds to
				// one instance. The parameter must be the ScrollViewer itself, or the cast throws.
				return _scrollViewerLoadedCommand ?? (_scrollViewerLoadedCommand = new DelegateCommand(param =>
				{
					SetScrollViewerSize((ScrollViewer) param);
				}));
			}
		}

		public DelegateCommand ScrollViewerSizeChangedCommand
		{
			get
			{
				return _scrollViewerSizeChangedCommand ?? (_scrollViewerSizeChangedCommand = new DelegateCommand(param =>
				{
					// A resize changes both the tile width and which tiles overlap the viewport,
					// so both updates run.
					SetScrollViewerSize((ScrollViewer) param);
					UpdateHiddenStatesOnScrollViewerChange((ScrollViewer) param);
				}));
			}
		}

		/// <summary>
		/// Scrolling keeps tile sizes but moves tiles in and out of view, so only visibility is
		/// recomputed.
		/// </summary>
		public DelegateCommand ScrollViewerScrollChangedCommand
		{
			get
			{
				return _scrollViewerScrollChangedCommand ?? (_scrollViewerScrollChangedCommand = new DelegateCommand(param =>
				{
					UpdateHiddenStatesOnScrollViewerChange((ScrollViewer) param);
				}));
			}
		}

		/// <summary>
		/// Capture mouse down events so the client entity selection can be changed when the user interact with the virtual client control.
		/// </summary>
		public DelegateCommand ScrollViewerLeftClickCommand
		{
			get
			{
				return _scrollViewerLeftClickCommand ?? (_scrollViewerLeftClickCommand = new DelegateCommand(delegate
				{
					FirePreviewControlViewItemSelectionEvent();
				}));
			}
		}

		#endregion Action

		/// <summary>
		/// Must run before the first SetCameras, because new tiles take _controllerManager and
		/// these settings. Existing tiles are not updated here; SetPreviewParameters pushes changes
		/// to them.
		/// </summary>
		public void Init([NotNull] IControllerManager controllerManager, int previewFrameRate, int previewImageQuality, bool previewMaintainAspectRatio)
		{
			_controllerManager = controllerManager;
			_previewFrameRate = previewFrameRate;
			_previewImageQuality = previewImageQuality;
			_previewMaintainAspectRatio = previewMaintainAspectRatio;
		}

		public void SetPreviewParameters(int previewFrameRate, int previewImageQuality, bool previewMaintainAspectRatio)
		{
			// Values go to the tiles only when at least one of the three differs. Each tile then
			// updates its own viewer.
			if (_previewFrameRate != previewFrameRate || _previewImageQuality != previewImageQuality || _previewMaintainAspectRatio != previewMaintainAspectRatio)
			{
				_previewFrameRate = previewFrameRate;
				_previewImageQuality = previewImageQuality;
				_previewMaintainAspectRatio = previewMaintainAspectRatio;

				foreach (CameraPreviewWpf cameraPreview in CameraPreviewItems)
				{
					CameraPreviewWpfViewModel cameraPreviewWpfViewModel = (CameraPreviewWpfViewModel) cameraPreview.DataContext;
					cameraPreviewWpfViewModel.SetPreviewParameters(previewFrameRate, previewImageQuality, previewMaintainAspectRatio);
				}
			}
		}

		public void SetCameras([NotNull] List<Camera> cameras)
		{
			// Example: with current cameras A, B, C and new cameras B, D, this returns new [D] and
			// discontinued [A, C].
			var newCameras = GetNewCameras(cameras, out var discontinuedCameras);
			// The lookup runs before _cameras changes, while these tiles still show A and C.
			var freeCameraPreviews = discontinuedCameras.Select(GetCameraPreview).ToList();
			// A's tile is pointed at D. Both lists shrink in place, leaving new [] and free [C's
			// tile].
			ReuseFreeCameraPreviews(newCameras, freeCameraPreviews);
			// Only cameras left without a reused tile get a new one; in the example, none.
			var newCameraPreviews = CreateNewCameraPreviews(newCameras);
			_cameras = new List<Camera>(cameras);
			// Only tiles that were not reused are removed.
			RemoveFreeCameraPreviews(freeCameraPreviews);
			AddNewCameraPreviews(newCameraPreviews);
			// Reused tiles keep their old position, so the collection is reordered to the new
			// list: B, D.
			SortCameraPreviewControls();
			// Visibility depends on each tile's place in the stack, so it is computed after
			// sorting.
			UpdateCameraPreviewHiddenStates();
			// The leftover free tiles are unhooked and their viewers closed. Reused tiles stay
			// open.
			CloseUnusedCameraPreviews(freeCameraPreviews);
			// Tiles may have moved or changed camera, so the hover state is cleared. This raises
			// MouseOverCameraChangedEvent if a camera was hovered.
			MouseOverCamera = null;
		}

		public void SetHighlightedCameras([NotNull] List<Camera> highlightedCameras)
		{
			foreach (CameraPreviewWpf cameraPreview in CameraPreviewItems)
			{
				CameraPreviewWpfViewModel cameraPreviewWpfViewModel = (CameraPreviewWpfViewModel) cameraPreview.DataContext;
				// A tile is highlighted exactly when its camera is in the list, so an empty list
				// clears every highlight.
				cameraPreviewWpfViewModel.Highlight = highlightedCameras.Contains(cameraPreviewWpfViewModel.Camera);
			}
		}

		private void AddNewCameraPreviews(List<CameraPreviewWpf> newCameraPreviews)
		{
			foreach (CameraPreviewWpf cameraPreview in newCameraPreviews)
			{
				CameraPreviewItems.Add(cameraPreview);
			}
		}

		private void RemoveFreeCameraPreviews(List<CameraPreviewWpf> freeCameraPreviews)
		{
			foreach (CameraPreviewWpf cameraPreview in freeCameraPreviews)
			{
				CameraPreviewItems.Remove(cameraPreview);
			}
		}

		private void CloseUnusedCameraPreviews(List<CameraPreviewWpf> freeCameraPreviews)
		{
			foreach (CameraPreviewWpf cameraPreview in freeCameraPreviews)
			{
				CameraPreviewWpfViewModel cameraPreviewWpfViewModel = (CameraPreviewWpfViewModel) cameraPreview.DataContext;
				// Detaching both handlers stops a closed tile from reaching this control's events.
				cameraPreviewWpfViewModel.MouseOverStateChangedEvent -= cameraPreview_MouseOverStateChangedEvent;
				cameraPreviewWpfViewModel.CameraClickedEvent -= cameraPreview_CameraClickedEvent;
				cameraPreviewWpfViewModel.Close();
			}
		}

		private void SortCameraPreviewControls()
		{
			// Walks positions in camera order. When position i is reached, slots 0 to i-1 already
			// hold their tiles, so the tile for camera i sits at i or later, and one pass is
			// enough.
			for (int i = 0; i < _cameras.Count; i++)
			{
				CameraPreviewWpf sortCameraPreviewControl = GetCameraPreview(_cameras[i]);
				int currentIndex = CameraPreviewItems.IndexOf(sortCameraPreviewControl);
				if (currentIndex != i)
					CameraPreviewItems.Move(currentIndex, i);
			}
		}

		private List<CameraPreviewWpf> CreateNewCameraPreviews(List<Camera> newCameras)
		{
			List<CameraPreviewWpf> newCameraPreviews = new List<CameraPreviewWpf>();

			foreach (Camera newC in newCameras)
			{
				// Each tile gets its own view model, which opens its viewer in its constructor.
				var controller = new CameraPreviewWpfViewModel(_controllerManager, newC, _previewFrameRate, _previewImageQuality, _previewMaintainAspectRatio);
				CameraPreviewWpf cameraPreview = new CameraPreviewWpf
				{
					DataContext = controller
				};

				controller.MouseOverStateChangedEvent += cameraPreview_MouseOverStateChangedEvent;
				controller.CameraClickedEvent += cameraPreview_CameraClickedEvent;
				// The width leaves room for the system vertical scroll bar. For example, a
				// 300-wide viewer and a 17-pixel bar give 283.
				controller.SetWidth(ScrollViewerWidth - SystemParameters.ScrollWidth);

				newCameraPreviews.Add(cameraPreview);
			}
			return newCameraPreviews;
		}

		private static void ReuseFreeCameraPreviews(List<Camera> newCameras, List<CameraPreviewWpf> freeCameraPreviews)
		{
			// Pairs new cameras with free tiles in order until either list runs out. It consumes
			// both lists, so the caller sees only the leftovers.
			while (newCameras.Count > 0 && freeCameraPreviews.Count > 0)
			{
				Camera c = newCameras[0];
				CameraPreviewWpf cameraPreview = freeCameraPreviews[0];

				CameraPreviewWpfViewModel controller = (CameraPreviewWpfViewModel) cameraPreview.DataContext;
				controller.ChangeCamera(c);
				newCameras.RemoveAt(0);
				freeCameraPreviews.RemoveAt(0);
			}
		}

		private List<Camera> GetNewCameras(List<Camera> cameras, out List<Camera> discontinuedCameras)
		{
			List<Camera> newCameras = new List<Camera>();
			// Starts with every current camera and removes those still present, so what remains
			// was dropped.
			discontinuedCameras = new List<Camera>(_cameras);

			foreach (Camera c in cameras)
			{
				// A camera already shown is neither new nor discontinued, so its tile is left as
				// it is.
				if (_cameras.Contains(c))
				{
					discontinuedCameras.Remove(c);
					continue;
				}

				newCameras.Add(c);
			}

			return newCameras;
		}

		private void cameraPreview_CameraClickedEvent(object sender, EventArgs e)
		{
			FireCameraClickedEvent(((CameraPreviewWpfViewModel) sender).Camera);
		}

		private void cameraPreview_MouseOverStateChangedEvent(object sender, EventArgs e)
		{
			// Leaving a tile sets null, and entering a tile sets that tile's camera.
			MouseOverCamera = ((CameraPreviewWpfViewModel) sender).MouseOverState ? ((CameraPreviewWpfViewModel) sender).Camera : null;
		}

		private void UpdateCameraPreviewItemsWidth()
		{
			if (CameraPreviewItems.Count > 0)
			{
				// Each tile's height follows from the width it is given here.
				DispatcherExtension.InvokeOrCall(Dispatcher.CurrentDispatcher, new Action(() =>
				{
					foreach (CameraPreviewWpf cameraPreview in CameraPreviewItems)
					{
						((CameraPreviewWpfViewModel) cameraPreview.DataContext).SetWidth(ScrollViewerWidth - SystemParameters.ScrollWidth);
					}
				}));
			}
		}

		private CameraPreviewWpf GetCameraPreview([NotNull] Device camera)
		{
			// Returns the first tile whose view model's Camera matches by ==, or null if none
			// matches. Items whose DataContext is not a CameraPreviewWpfViewModel are skipped.
			return CameraPreviewItems.Select(cameraPreview => new { cameraPreview, cameraPreviewWpfViewModel = cameraPreview?.DataContext as CameraPreviewWpfViewModel }).Where(a => a.cameraPreviewWpfViewModel != null && a.cameraPreviewWpfViewModel.Camera == camera).Select(a => a.cameraPreview).FirstOrDefault();
		}

		/// <summary>
		/// Estimates visibility without scroll offsets by stacking tile heights from the top.
		/// </summary>
		private void UpdateCameraPreviewHiddenStates()
		{
			// The summed height of the tiles above the current one.
			double accCameraHeight = 0;
			foreach (CameraPreviewWpf cameraPreview in CameraPreviewItems)
			{
				bool isHidden = false;
				if (_hidden)
				{
					isHidden = true;
				}
				else if (ScrollViewerWidth.Equals(0) || ScrollViewerHeight.Equals(0))
				{
					isHidden = true;
				}
				else if (accCameraHeight > ScrollViewerHeight)
				{
					isHidden = true;
				}

				((CameraPreviewWpfViewModel) cameraPreview.DataContext).Hidden = isHidden;

				// The height is added after the check, so a tile is hidden only when the tiles
				// above it already exceed the viewport. Example: with a 500-high viewport and
				// 300-high tiles, the tiles at 0 and 300 stay visible, and the third, at 600, is
				// hidden.
				accCameraHeight += cameraPreview.ActualHeight;
			}
		}

		/// <summary>
		/// Uses the real layout, including the scroll offset, through IsCameraPreviewVisible.
		/// </summary>
		private void UpdateHiddenStatesOnScrollViewerChange([NotNull] ScrollViewer scrollViewer)
		{
			foreach (CameraPreviewWpf cameraPreview in CameraPreviewItems)
			{
				bool isHidden = false;
				// The control-wide Hidden flag wins first. After it, a zero-size viewer hides
				// every tile.
				if (_hidden)
				{
					isHidden = true;
				}
				else if (scrollViewer.ActualWidth.Equals(0) || scrollViewer.ActualHeight.Equals(0))
				{
					isHidden = true;
				}
				else if (!IsCameraPreviewVisible(cameraPreview, scrollViewer))
				{
					isHidden = true;
				}

				((CameraPreviewWpfViewModel) cameraPreview.DataContext).Hidden = isHidden;
			}
		}

		private void SetScrollViewerSize([NotNull] ScrollViewer scrollViewer)
		{
			ScrollViewerWidth = scrollViewer.ActualWidth;
			ScrollViewerHeight = scrollViewer.ActualHeight;
		}

		private static bool IsCameraPreviewVisible([NotNull] CameraPreviewWpf cameraPreview, [NotNull] ScrollViewer scrollViewer)
		{
			// Maps the tile's own bounds into the scroll viewer's coordinates, where the scroll
			// offset is already applied.
			Rect transformC = cameraPreview.TransformToAncestor(scrollViewer).TransformBounds(new Rect(0, 0, cameraPreview.ActualWidth, cameraPreview.ActualHeight));
			Rect sv = new Rect(0, 0, scrollViewer.ActualWidth, scrollViewer.ActualHeight);

			// Any overlap with the viewport counts as visible, so a tile that is partly scrolled
			// out keeps streaming.
			return sv.IntersectsWith(transformC);
		}
	}
}
