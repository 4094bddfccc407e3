/*
 * Drives the camera list and grid editing for a region-selection criterion, generic over the
 * adapter and filter value types. Initialize has to run before ShowGrid, IncludeSearchArea or
 * ResetCommand are used, because they go through the smart search controller that it sets.
 * Initialize subscribes to the filter value's Changed event and the controller's grid-changed
 * event, reads the include-area state, fills Cameras from the search scope through the helper, and
 * sets Time. Grid edits in the controller are copied into the matching camera's region selection,
 * and filter changes rebuild list items that lack a selection; both paths raise
 * SelectedCameraValuesChanged. Dispose removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Platform.Search;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
	internal class RegionSelectionAttributeEditControlViewModel<TRegionSelection, TFilterValue> :
		ViewModelBase, IRegionSelectionAttributeEditControlViewModel<TRegionSelection, TFilterValue>
		where TRegionSelection : IRegionSelection
		where TFilterValue : FilterValueBase
	{
		public event EventHandler SelectedCameraValuesChanged;

		private bool __showGrid = false;
		private bool __includeSearchArea = false;
		private CameraViewItem __cameraViewItem = null;
		private DateTime __time = default(DateTime);
		private ICameraListItem<TRegionSelection> __selectedCamera;
		private bool __canEditRegionSelection = true;
		/// <summary>
		/// Supplies the per-type rules: how list items are built, whether a camera is enabled, and
		/// whether more regions may be edited.
		/// </summary>
		private readonly ICameraListItemHelper<TRegionSelection, TFilterValue> _cameraListItemHelper;

		[NotNull]
		private IWorkroom _workroom;
		[NotNull]
		private ISmartSearchController _smartSearchController;
		[NotNull]
		private TFilterValue _searchFilterValue;
		private bool _disposed;

		public ICommand ResetCommand { get; }

		public bool ShowGrid
		{
			get => __showGrid;
			set
			{
				SetProperty(ref __showGrid, value, nameof(ShowGrid));
				// The value is pushed to the controller on every assignment, even when SetProperty
				// saw no change.
				_smartSearchController.ShowGrid = __showGrid;
			}
		}

		public bool IncludeSearchArea
		{
			get => __includeSearchArea;
			set
			{
				SetProperty(ref __includeSearchArea, value, nameof(IncludeSearchArea));
				// True maps to Clear (clicks clear exclude regions) and false to Select, as the client's
				// own smart search does. Initialize reads the state back the same way.
				_smartSearchController.ExcludeRegionsSelectState = value ? ExcludeRegionsSelectStateType.Clear : ExcludeRegionsSelectStateType.Select;
			}
		}

		public CameraViewItem CameraViewItem
		{
			get => __cameraViewItem;
			set
			{
				SetProperty(ref __cameraViewItem, value, nameof(CameraViewItem));
				// Looks up the list entry whose CameraId matches the new view item. When no entry
				// matches, HandleCameraViewItemChanged returns without touching the controller.
				HandleCameraViewItemChanged(CameraViewItem, Cameras.FirstOrDefault(c => Equals(c.CameraId, CameraViewItem?.CameraId)));
			}
		}

		public bool CanEditRegionSelection
		{
			get => __canEditRegionSelection;
			set => SetProperty(ref __canEditRegionSelection, value, nameof(CanEditRegionSelection));
		}

		private void HandleCameraViewItemChanged(
			CameraViewItem cameraViewItem,
			ICameraListItem<TRegionSelection> camera)
		{
			if (camera == null)
			{
				return;
			}

			var regionSelection = camera.RegionSelection;
			// A null or empty mask is not pushed to the controller, so the grid it already shows
			// stays. The edit permission is still recomputed.
			if (!string.IsNullOrEmpty(regionSelection.Mask))
			{
				_smartSearchController.SetCurrentSmartSearchGrid(cameraViewItem, regionSelection.Size, regionSelection.Mask);
			}
			UpdateCanEditRegionSelection();
		}

		public DateTime Time
		{
			get => __time;
			set => SetProperty(ref __time, value, nameof(Time));
		}

		public ObservableCollection<ICameraListItem<TRegionSelection>> Cameras { get; } =	new ObservableCollection<ICameraListItem<TRegionSelection>>();

		public ICameraListItem<TRegionSelection> SelectedCamera
		{
			get => __selectedCamera;
			set
			{
				if (SetProperty(ref __selectedCamera, value, nameof(SelectedCamera)))
				{
					// Only a non-null camera whose mask has no '0' turns IncludeSearchArea on. A
					// null selection leaves it unchanged, and so does assigning the same camera
					// again, because SetProperty then reports no change.
					if (__selectedCamera?.RegionSelection.HasSelectedRegion == false)
					{
						// Set "include search area" when the selected camera has no region selection.
						IncludeSearchArea = true;
					}
				}
			}
		}

		public RegionSelectionAttributeEditControlViewModel(ICameraListItemHelper<TRegionSelection, TFilterValue> cameraListItemHelper)
		{
			cameraListItemHelper.NullCheck();
			_cameraListItemHelper = cameraListItemHelper;

			// The command ignores its argument and clears the exclude regions on the controller
			// that Initialize stored.
			ResetCommand = new DelegateCommand(arg => _smartSearchController.ClearExcludeRegion());
		}

		/// <summary>
		/// Initialize could be called multiple times.
		///
		/// If the user resets the motion search, the WPF controls are replaced and this method
		/// gets executed for the second time. Because of this, the current region selection
		/// could get reset.
		/// </summary>
		/// <param name="workroom">The workroom.</param>
		/// <param name="searchScope">The search scope.</param>
		/// <param name="searchFilterValue">The search filter value.</param>
		public void Initialize(
			[NotNull] IWorkroom workroom,
			[NotNull] SearchScope searchScope,
			[NotNull] TFilterValue searchFilterValue)
		{
			workroom.NullCheck();
			searchScope.NullCheck();
			searchFilterValue.NullCheck();

			searchFilterValue.Changed += SearchFilterValue_Changed;

			_workroom = workroom;
			_smartSearchController = _workroom.SmartSearchController;
			_smartSearchController.CurrentSmartSearchGridChangedEvent += SmartSearchControllerOnCurrentSmartSearchGridChangedEvent;
			_searchFilterValue = searchFilterValue;

			// "Include area" depends on the exclude state of the smart search controller
			IncludeSearchArea = _smartSearchController.ExcludeRegionsSelectState == ExcludeRegionsSelectStateType.Clear;
			// Initialize camera list
			InitializeCameraList(searchScope, searchFilterValue);

			// Time is the midpoint of the scope. For example, From at 1000 ticks and To at 1600
			// ticks gives a half-difference of 300, so Time lands at 1300.
			Time = searchScope.From.AddTicks((searchScope.To - searchScope.From).Ticks / 2);
		}

		private void UpdateCanEditRegionSelection()
		{
			// The result depends on SelectedCamera, so the selection must be set first;
			// InitializeCameraList sets it before calling this.
			CanEditRegionSelection = _cameraListItemHelper.CanMoreRegionsBeAdded(Cameras, SelectedCamera);
		}

		private void SearchFilterValue_Changed(object sender, EventArgs e)
		{
			var needUpdate = false;
			// The position is captured before the loop because replacing items can make the
			// binding drop the selection.
			var selectedIndex = SelectedCamera == null ? -1 : Cameras.IndexOf(SelectedCamera);
			for (var i = 0; i < Cameras.Count; i++)
			{
				var camera = Cameras[i];
				// Each item whose camera has no selection in the filter value is removed and a new
				// item is inserted at the same index. This keeps Count unchanged, so the loop
				// index stays valid. With both helpers shown, building the new item also adds a
				// default selection back into the filter value.
				if (!_cameraListItemHelper.FilterValueHasRegionSelectionForCamera(_searchFilterValue, camera))
				{
					Cameras.Remove(camera);
					var newCamera = _cameraListItemHelper.CreateCameraListItem(camera.Item, _searchFilterValue,
						_cameraListItemHelper.ShouldCameraListItemBeEnabledForCamera(camera.Item));
					Cameras.Insert(i, newCamera);
					needUpdate = true;
				}
			}

			// The SelectedItem is lost due to the data binding in xaml
			// => restore it because it is needed when editing the grid.
			if (needUpdate)
			{
				if (selectedIndex >= 0)
				{
					// The selection is restored by position, which works because each replacement
					// kept its old index.
					SelectedCamera = Cameras[selectedIndex];
				}

				NotifySelectedCameraValuesChanged();
			}
		}

		/// <summary>
		/// Initialize camera list.
		/// </summary>
		private void InitializeCameraList(SearchScope searchScope, TFilterValue attributeValue)
		{
			// Clearing first lets a repeated Initialize rebuild the list instead of appending
			// duplicate cameras.
			Cameras.Clear();
			var items = searchScope.Items.ToList();
			foreach (var item in items)
			{
				var newItem = _cameraListItemHelper.CreateCameraListItem(item, attributeValue,
					_cameraListItemHelper.ShouldCameraListItemBeEnabledForCamera(item));
				Cameras.Add(newItem);
			}

			// Preselects the first camera that already has a region. If no camera has one,
			// SelectedCamera becomes null.
			SelectedCamera = Cameras.FirstOrDefault(x => x.RegionSelection.HasSelectedRegion);
			UpdateCanEditRegionSelection();
		}

		private void SmartSearchControllerOnCurrentSmartSearchGridChangedEvent(object sender,
			CurrentSmartSearchGridChangedEventArgs e)
		{
			// Grid changes for cameras that are not in the list are ignored.
			var camera = Cameras.FirstOrDefault(c => Equals(c.CameraId, e.CameraViewItem.CameraId));
			if (camera == null)
			{
				return;
			}

			_smartSearchController.GetCurrentSmartSearchGrid(e.CameraViewItem, out var size, out var mask);
			var regionSelection = camera.RegionSelection;
			// Size and mask are copied back, and the event raised, only when one of them differs.
			// Each adapter setter then raises its own PropertyChanged.
			if (!Equals(regionSelection.Size, size) || !Equals(regionSelection.Mask, mask))
			{
				regionSelection.Size = size;
				regionSelection.Mask = mask;
				NotifySelectedCameraValuesChanged();
			}
		}

		private void NotifySelectedCameraValuesChanged()
		{
			SelectedCameraValuesChanged?.Invoke(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Cleanup runs only once. Later calls, and any call with disposing false, return at
			// once.
			if (!disposing || _disposed)
			{
				return;
			}

			_disposed = true;

			_smartSearchController.CurrentSmartSearchGridChangedEvent -= SmartSearchControllerOnCurrentSmartSearchGridChangedEvent;
			_searchFilterValue.Changed -= SearchFilterValue_Changed;
		}
	}
}
