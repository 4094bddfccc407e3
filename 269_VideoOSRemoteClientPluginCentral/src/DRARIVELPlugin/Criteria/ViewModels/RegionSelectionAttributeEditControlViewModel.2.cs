/*
 * Backs an editor for a smart-search region filter. Initialize runs first: it stores the
 * controller manager that the setters and the reset command use, subscribes to the filter value's
 * Changed event and the smart search controller's grid event, and builds one CameraListItem per
 * camera in the search scope. Each item is bound to a RegionSelection kept in the filter's
 * Selections list. Grid edits flow from the controller back into those selections, and assigning a
 * camera view pushes the selected camera's stored grid to the controller. Threshold and grid
 * changes surface through SelectedCameraValuesChanged, and Dispose removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;
using System.Drawing;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels
{
    internal class RegionSelectionAttributeEditControlViewModel : ViewModelBase, IRegionSelectionAttributeEditControlViewModel, IDisposable
    {
        // Dependencies.
        private IControllerManager _controllerManager;

        // Internally manged.
        private RegionSelectionFilterValue _searchAttributeValue;

        public event EventHandler SelectedCameraValuesChanged;

        // Properties.
        public ICommand ResetCommand { get; }

        private bool _showGrid;

        public bool ShowGrid
        {
            get { return _showGrid; }
            set
            {
                // The value is pushed to the controller even when SetProperty reports no change,
                // so every assignment resyncs the controller.
                SetProperty(ref _showGrid, value);

                // Set the ShowGrid value on the SmartSearchController (and thus update the UI accordingly).
                _controllerManager.SmartSearchController.ShowGrid = _showGrid;
            }
        }

        private bool _includeSearchArea;

        public bool IncludeSearchArea
        {
            get { return _includeSearchArea; }

            set
            {
                // True maps to Include and false to Exclude; Initialize reads the controller's
                // state back into this property, so both start in agreement.
                SetProperty(ref _includeSearchArea, value);

                // Set the state on the SmartSearchController (and thus update the UI accordingly).
                _controllerManager.SmartSearchController.ExcludeRegionsSelectState = _includeSearchArea
                    ? SmartSearchController.ExcludeRegionsSelectStateType.Include
                    : SmartSearchController.ExcludeRegionsSelectStateType.Exclude;
            }
        }

        private CameraViewItem _cameraViewItem;

        public CameraViewItem CameraViewItem
        {
            get => _cameraViewItem;
            set
            {
                // Assigning a view item at once tries to load the selected camera's stored grid
                // into the controller.
                SetProperty(ref _cameraViewItem, value);
                UpdateRegionSelection();
            }
        }

        private DateTime _time;

        public DateTime Time
        {
            get { return _time; }

            set { SetProperty(ref _time, value); }
        }

        public ObservableCollection<CameraListItem> Cameras { get; } = new ObservableCollection<CameraListItem>();

        private CameraListItem _selectedCamera;

        public CameraListItem SelectedCamera
        {
            get => _selectedCamera;
            set
            {
                // Only on an actual change: a camera whose mask lacks '0' forces IncludeSearchArea
                // to true, while a null selection leaves it alone because null?.RegionSelected is
                // null, not false.
                if (SetProperty(ref _selectedCamera, value))
                {
                    if (_selectedCamera?.RegionSelected == false)
                    {
                        IncludeSearchArea = true;
                    }
                }
            }
        }

        public RegionSelectionAttributeEditControlViewModel()
        {
            // The lambda reads _controllerManager when executed, so the command works only after
            // Initialize has set it.
            ResetCommand = new DelegateCommand(_ => _controllerManager.SmartSearchController.ClearExcludeRegion());
        }

        #region Internal

        /// <summary>
        /// Initializes the view model with the cameras to show and the attribute to edit.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
        /// <param name="searchScope">The SearchScope to use.</param>
        /// <param name="searchAttributeValue">The RegionSelectionFilterValue to edit.</param>
        public void Initialize(IControllerManager controllerManager, SearchScope searchScope, RegionSelectionFilterValue searchAttributeValue)
        {
            // Must be assigned before the IncludeSearchArea setter and InitializeCameraList below,
            // which both dereference it.
            _controllerManager = controllerManager ?? throw new ArgumentNullException(nameof(controllerManager));

            searchAttributeValue.Changed += SearchAttributeValue_Changed;

            _controllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent += SmartSearchControllerOnCurrentSmartSearchGridChangedEvent;

            _searchAttributeValue = searchAttributeValue;

            IncludeSearchArea = _controllerManager.SmartSearchController.ExcludeRegionsSelectState ==
                                SmartSearchController.ExcludeRegionsSelectStateType.Include;

            InitializeCameraList(searchScope, searchAttributeValue);

            var first = searchScope.From;
            // Starts at the middle of the scope: From 10:00 and To 12:00 give 11:00, with odd tick
            // spans rounded down by integer division.
            Time = first.AddTicks((searchScope.To - searchScope.From).Ticks / 2);
        }

        #endregion

        #region Private

        private void SearchAttributeValue_Changed(object sender, EventArgs e)
        {
            var addUpdateCameras = false;

            // Captured before the loop so the selection can move to the replacement item at the
            // same position.
            var selectedCameraIndex = SelectedCamera == null ? -1 : Cameras.IndexOf(SelectedCamera);

            for (var i = 0; i < Cameras.Count; i++)
            {
                var camera = Cameras[i];
                // A reference match finds cameras whose selection object was removed or replaced
                // in the filter value; SingleOrDefault throws if the same object is listed twice.
                var regionSelection = _searchAttributeValue.Selections.SingleOrDefault(x => ReferenceEquals(x, camera.RegionSelection));
                if (regionSelection == null)
                {
                    // Replacing the item in place keeps list order and the selected index valid.
                    // The new item gets the same Threshold handler attached in
                    // InitializeCameraList.
                    Cameras.Remove(camera);
                    // GetOrCreateRegionSelection either reuses a selection with the same camera id
                    // or adds a default one to the filter value; Enabled is carried over.
                    var newCamera = new CameraListItem(GetOrCreateRegionSelection(camera.RegionSelection.Item, _searchAttributeValue), camera.Enabled);
                    newCamera.PropertyChanged += (sender, args) =>
                    {
                        if (Equals(args.PropertyName, nameof(CameraListItem.Threshold)))
                        {
                            NotifySelectedCameraValuesChanged();
                        }
                    };
                    Cameras.Insert(i, newCamera);
                    addUpdateCameras = true;
                }
            }

            if (addUpdateCameras)
            {
                if (selectedCameraIndex >= 0)
                {
                    // The old object at this index may have been replaced, so it is assigned
                    // again, which also applies the SelectedCamera setter's IncludeSearchArea
                    // rule.
                    SelectedCamera = Cameras[selectedCameraIndex];
                }

                NotifySelectedCameraValuesChanged();
            }
        }

        private void InitializeCameraList(SearchScope searchScope, RegionSelectionFilterValue attributeValue)
        {
            // Clearing first makes a repeated call rebuild the list instead of appending to it.
            Cameras.Clear();
            // Get the cameras the user has selected to search with and populate camera list
            foreach (var camera in searchScope.Items.ToList())
            {
                var configCamera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camera.FQID.ObjectId);
                // The server configuration's SmartSearch camera access becomes the item's Enabled
                // flag.
                var cameraListItem = new CameraListItem(GetOrCreateRegionSelection(camera, attributeValue), configCamera.CameraAccess.SmartSearch);

                cameraListItem.PropertyChanged += (sender, args) =>
                {
                    if (Equals(args.PropertyName, nameof(CameraListItem.Threshold)))
                    {
                        NotifySelectedCameraValuesChanged();
                    }
                };

                Cameras.Add(cameraListItem);
            }

            // Preselects the first camera whose mask contains '0'; if none does, SelectedCamera
            // stays null.
            SelectedCamera = Cameras.FirstOrDefault(x => x.RegionSelected);
        }

        private RegionSelection GetOrCreateRegionSelection(Item camera, RegionSelectionFilterValue attributeValue)
        {
            // Matches by object id, while SearchAttributeValue_Changed matches by selection reference.
            var regionSelection =
                attributeValue.Selections.FirstOrDefault(s => Equals(s.Item.FQID.ObjectId, camera.FQID.ObjectId));

            if (regionSelection != null)
            {
                return regionSelection;
            }

            // A camera with no selection gets the controller's default grid mask and size and a
            // threshold of 50, and is added to the filter value so later lookups and reference
            // checks find it.
            var result = new RegionSelection
            {
                Item = camera,
                Mask = SmartSearchController.DefaultGridMask,
                Size = new Size { Width = SmartSearchController.DefaultGridWidth, Height = SmartSearchController.DefaultGridHeight },
                Threshold = 50
            };

            attributeValue.Selections.Add(result);

            return result;
        }

        private void SmartSearchControllerOnCurrentSmartSearchGridChangedEvent(object sender, CurrentSmartSearchGridChangedEventArgs e)
        {
            // Grid events for cameras outside this list are ignored.
            var camera = Cameras.FirstOrDefault(c => Equals(c.CameraId, e.CameraViewItem.CameraId));

            if (camera == null)
            {
                return;
            }

            _controllerManager.SmartSearchController.GetCurrentSmartSearchGrid(e.CameraViewItem, out var size, out var mask);

            // Compared before overwriting so the notifications below fire only when size or mask
            // differ; the values are written back either way.
            var regionSelected = !Equals(camera.RegionSelection.Size, size) || !Equals(camera.RegionSelection.Mask, mask);

            camera.RegionSelection.Size = size;
            camera.RegionSelection.Mask = mask;

            // Only take this into account if there is an actual change.
            if (regionSelected)
            {
                NotifySelectedCameraValuesChanged();

                // Raises RegionSelected on the item, since its mask may have gained or lost a '0'.
                camera.NotifyRegionSelectedChanged();
            }
        }

        private void NotifySelectedCameraValuesChanged()
        {
            SelectedCameraValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateRegionSelection()
        {
            // A null CameraViewItem also returns here, since no Guid equals null.
            if (Cameras.FirstOrDefault(c => Equals(c.CameraId, CameraViewItem?.CameraId)) == null)
            {
                // Camera is not in the view list.
                return;
            }

            // Uses the selected camera's stored grid, not a lookup by the view item's camera id; a
            // null or empty mask is not pushed.
            var regionSelection = SelectedCamera?.RegionSelection;

            if (regionSelection != null && !string.IsNullOrEmpty(regionSelection.Mask))
            {
                _controllerManager.SmartSearchController.SetCurrentSmartSearchGrid(CameraViewItem,
                    regionSelection.Size, regionSelection.Mask);
            }
        }

        #endregion Private

        #region IDisposable Support

        private bool _disposed; // To detect redundant calls

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once and only on explicit disposal; the finalizer path does nothing here.
            if (!disposing || _disposed)
            {
                return;
            }

            _disposed = true;

            // Detaches both handlers attached in Initialize, so the controller and the filter
            // value stop calling into this view model.
            _controllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent -= SmartSearchControllerOnCurrentSmartSearchGridChangedEvent;

            _searchAttributeValue.Changed -= SearchAttributeValue_Changed;
        }

        #endregion IDisposable Support
    }
}
