/*
 * Draws the body of a camera marker and drives its in-place editors. It tracks the CameraMapItem
 * it is given: a change to the icon recomputes the tile diameter from the icon's diagonal plus
 * padding and redraws the outlines, an outline change redraws them, and the view-zone edit flag
 * shows or hides a lazily created view-zone editor. Edit mode is a popup added to MainGrid that
 * removes itself when closed. Closing it clears the item's edit flag, restores opacity, puts the
 * camera back into the layer's index if it was hidden on the current level, and asks the map to
 * refresh. The tile diameter also sets the alarm animation sizes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    public partial class CameraMarkerContent : UserControl, INotifyPropertyChanged, IChangeableOpacity, ISourceAlarmAnimable, IRelatedAlarmNotificable, IDisposable
    {
        /// <summary>
        /// Non-null only while the edit popup is open; the Closed handler sets it back to null.
        /// </summary>
        private Popup _editMarkerPopup;
        private IThinkGeoMapExtentManager _mapExtentManager;
        private CameraMapItem _cameraMapItem;
        private double _tileDiameter;
        private double _tilePadding;
        private ImageSource _iconImage;

        /// <summary>
        /// Updated from the edit view model; read when the popup closes to decide whether the
        /// camera must go back into the layer's index.
        /// </summary>
        private bool _isVisibleOnCurrentLevel = true;

        public CameraMarkerContent(CameraMapItem cameraMapItem, IThinkGeoMapExtentManager mapExtentManager)
        {
            // Must run before IconImage is set, because that setter draws into the named
            // _itemOutlines element.
            InitializeComponent();
            DataContext = _cameraMapItem = cameraMapItem;
            cameraMapItem.PropertyChanged += CameraMapItemOnPropertyChanged;
            // This can run CalculateTileDiameter, which creates the view-zone editor while
            // _mapExtentManager is still null; StartViewZoneEditMode therefore assigns the manager
            // to the editor again.
            IconImage = cameraMapItem.IconImage;
            _mapExtentManager = mapExtentManager;


            if (_cameraMapItem.IsViewZoneEditMode)
            {
                StartViewZoneEditMode();
            }
        }

        public double TileDiameter
        {
            get => _tileDiameter;
            set
            {
                _tileDiameter = value;
                OnPropertyChanged(nameof(TileDiameter));
            }
        }

        public double TilePadding
        {
            get => _tilePadding;
            set
            {
                _tilePadding = value;
                // No notification is raised here; changes surface through the TileDiameter
                // assignment inside CalculateTileDiameter.
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
            }
        }

        public ImageSource IconImage
        {
            get => _iconImage;
            set
            {
                _iconImage = value;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
                OnPropertyChanged(nameof(IconImage));
            }
        }

        private ViewZoneEditControl _viewZoneEditor;

        /// <summary>
        /// Created on first access and never reset, so every read returns a non-null editor.
        /// </summary>
        public ViewZoneEditControl ViewZoneEditor
        {
            get
            {
                if (_viewZoneEditor == null)
                {
                    _viewZoneEditor = new ViewZoneEditControl
                    {
                        MapExtentManager = _mapExtentManager,
                        Visibility = System.Windows.Visibility.Hidden,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center
                    };
                    // Inserted at index 1 so it sits above the first child of MainGrid and below
                    // later ones in drawing order.
                    MainGrid.Children.Insert(1, _viewZoneEditor);
                }

                return _viewZoneEditor;
            }
        }

        private void CameraMapItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CameraMapItem.IsViewZoneEditMode))
            {
                // The item is re-read from the sender, so the flag's current value decides whether
                // editing starts or ends.
                if ((sender as CameraMapItem).IsViewZoneEditMode)
                {
                    StartViewZoneEditMode();
                }
                else
                {
                    EndViewZoneEditMode();
                }
            }
            if (e.PropertyName == nameof(CameraMapItem.IconImage))
            {
                IconImage = _cameraMapItem.IconImage;

                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
            }
            if (e.PropertyName == nameof(CameraMapItem.ItemOutlines))
            {
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter );
            }
        }

        public void StartViewZoneEditMode()
        {
            // The editor gets the same radius the marker draws with, so the view zone starts at
            // the edge of the tile.
            ViewZoneEditor.SetCameraMarkerRadius(TileDiameter / 2);
            ViewZoneEditor.MapExtentManager = _mapExtentManager;

            // While editing, the camera icon binds to the editor instead of the map item;
            // EndViewZoneEditMode restores the original binding.
            CameraIconImage.DataContext = ViewZoneEditor;
            ViewZoneEditor.DataContext = ViewZoneEditor;
            ViewZoneEditor.StartEdit(_cameraMapItem.ActiveViewZone);
            ViewZoneEditor.Visibility = System.Windows.Visibility.Visible;
        }

        private void EndViewZoneEditMode()
        {

            CameraIconImage.DataContext = DataContext;
            ViewZoneEditor.Visibility = System.Windows.Visibility.Hidden;
            ViewZoneEditor.EndEdit();
        }

        private void CalculateTileDiameter()
        {
            // With no icon there is nothing to size, so the previous diameter and animation radii
            // are kept.
            if (_cameraMapItem.IconImage == null)
            {
                return;
            }

            var width = _cameraMapItem.IconImage.Width;
            var height = _cameraMapItem.IconImage.Height;
            // The diameter is the icon's diagonal plus padding on both sides; a 30×40 icon with
            // padding 5 gives sqrt(900+1600)+10 = 60.
            TileDiameter = Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2)) + TilePadding * 2;

            ViewZoneEditor?.SetCameraMarkerRadius(TileDiameter / 2);

            // These three properties are derived from TileDiameter, so bindings to them are told
            // to re-read it.
            OnPropertyChanged(nameof(SourceAnimationInitialRadius));
            OnPropertyChanged(nameof(SourceAnimationEndRadius));
            OnPropertyChanged(nameof(RelatedAnimationReferenceDiameter));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void OpenEditControl()
        {
            // Tooltips on the canvas are turned off while the edit popup is open and turned back
            // on when it closes.
            ToolTipService.SetIsEnabled(MainCanvas, false);
            CameraEditControl cameraEditControl = new CameraEditControl();
            var mapItemEditViewModel = new MapItemEditViewModel(_cameraMapItem);
            mapItemEditViewModel.PropertyChanged += EditViewModel_PropertyChanged;
            cameraEditControl.DataContext = mapItemEditViewModel;
            _editMarkerPopup = new Popup
            {
                AllowsTransparency = true,
                PlacementTarget = this,
                Placement = PlacementMode.Relative,
                VerticalOffset = (-10 - (BackgroundCircle.ActualHeight / 2)),
                HorizontalOffset = -(cameraEditControl.Width / 2),
                StaysOpen = false,
                Child = cameraEditControl,
                FlowDirection = LanguageControl.SelectedFlowDirection
            };

            _editMarkerPopup.Closed += _editMarkerPopup_Closed;
            _editMarkerPopup.IsOpen = true;
            // The popup is also added to MainGrid as a child; the Closed handler removes it again.
            MainGrid.Children.Add(_editMarkerPopup);

            cameraEditControl.ParentPopup = _editMarkerPopup;
        }

        private void EditViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapItemEditViewModel.IsVisibleOnCurrentLevel))
            {
                var mapItemEditViewModel = (MapItemEditViewModel)sender;
                _isVisibleOnCurrentLevel = mapItemEditViewModel.IsVisibleOnCurrentLevel;
                // Hiding the camera on the current level dims the background circle to 0.6 while
                // the editor is open; closing the popup resets it to 1.
                SetOpacity(_isVisibleOnCurrentLevel ? 1 : 0.6);
            }
        }

        internal Popup OpenCameraSelector(UIElement parent)
        {
            var cameraSelectorControl = new CameraSelectorTreeControl();

            // The popup is opened immediately and returned unattached; the caller is responsible
            // for closing it.
            var relatedFromDevicePopup = new Popup
            {
                AllowsTransparency = true,
                PlacementTarget = parent,
                Placement = PlacementMode.Right,
                Child = cameraSelectorControl,
                FlowDirection = LanguageControl.SelectedFlowDirection,
                IsOpen = true
            };
            return relatedFromDevicePopup;
        }

        internal void CloseEditControl()
        {

            // Closing only flips IsOpen; cleanup happens in _editMarkerPopup_Closed.
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.IsOpen = false;
            }
        }

        public void SetOpacity(double opacity)
        {
            BackgroundCircle.Opacity = opacity;
        }

        private void _editMarkerPopup_Closed(object sender, EventArgs e)
        {
            // Guards against running the removal twice, since the handler unhooks itself and
            // clears the field.
            if (_editMarkerPopup != null)
            {
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }
            ToolTipService.SetIsEnabled(MainCanvas, true);

            if (!_isVisibleOnCurrentLevel)
            {
                // A camera hidden on the current level is added back to the layer's index.
                UpdateBuildingIndex();
            }

            ((IEditableMapItem)DataContext).IsEditMode = false;
            SetOpacity(1);
            _mapExtentManager.RequestRefresh();
        }

        private void UpdateBuildingIndex()
        {
            ((IIndexerHost)_cameraMapItem.Layer).Indexer.IncludeExcludedItem(_cameraMapItem);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If the item is already in edit mode when the control loads, the edit popup is opened
            // at once.
            if (_cameraMapItem.IsEditMode)
            {
                OpenEditControl();
            }
        }

        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            // Set first so that a repeated call returns early.
            _disposed = true;
            // Reading ViewZoneEditor creates the editor if none exists, so one may be built only
            // to be disposed.
            ViewZoneEditor?.Dispose();
            _cameraMapItem.PropertyChanged -= CameraMapItemOnPropertyChanged;
            // Clearing the references means no method that uses the item or the extent manager may
            // run after disposal.
            _cameraMapItem = null;
            _mapExtentManager = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public double SourceAnimationInitialRadius
        {
            get { return TileDiameter / 2; }
        }

        public double SourceAnimationEndRadius
        {
            // The alarm ring grows from the tile radius to 1.68 times it; a 60-pixel tile goes
            // from 30 to 50.4.
            get { return SourceAnimationInitialRadius * 1.68; }
        }

        public double RelatedAnimationReferenceDiameter
        {
            get { return TileDiameter; }
        }

        public double RelatedAnimationScaleDiameter
        {
            // A fixed scale factor that does not depend on the tile size.
            get { return 1.45; }
        }
    }
}
